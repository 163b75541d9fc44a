/*
 * Shared enums for system roles, object kinds, tree insert positions, input check modes, licence
 * types, login and export modes, exception kinds, and yes/no and success/failure choices. Most
 * members carry a Description text for display.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace FensaNia
{
    public enum ECIRSysType
    {
        [Description("Admin")]
        Admin=0,
        [Description("Designer")]
        Designer=1,
        [Description("Monitor")]
        Monitor=2,
    }

    #region 各种类型的节点
    public enum CIRObjectType
    {
        [Description("控制节点")]
        CtlNode=0,
        [Description("工程")]
        App=1,
        [Description("容器")]
        Tcc=2,
        [Description("模块")]
        Modul=3,
        [Description("作业")]
        Job=4,
        [Description("其他")]
        Other=-1,
    }

    /// <summary>
    /// Used by CTreeList.MoveTo: Top inserts before the target, Center makes the node the target's
    /// last child, and Bottom inserts after the target.
    /// </summary>
    public enum ENodeInsertWay
    {
        Top=0,
        Center=1,
        Bottom=2
    }

    #endregion

    /// <summary>
    /// 输入校验模式
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1720") ]
    public enum EInputMode
    {
        /// <summary>
        /// CustomInput passes these numbers as int to PubBase.base_ValidateUserInput, so they must
        /// keep their values. They are not sequential; for example, MOBILE is 32 while ZRS is 26.
        /// </summary>
        [Description("请输入任意值")] NONE = 0,
        [Description("请输入英文字符")] YWZM = 1,
        [Description("请输入正整数")] ZZS = 2,
        [Description("请输入大于或等于0的整数")] FFZS = 3,
        [Description("不能以数字开头，不含特殊字符")]NAME = 15,
        [Description("请输入邮箱")] MAIL = 16,
        [Description("请输入手机号")] MOBILE=32,
        [Description("请输入自然数")] ZRS = 26,
        [Description("IP地址格式无效")] IPV4 = 24,
        [Description("端口格式无效")] PORT = 25,
        [Description("请输入0~23")] HH = 30,
        [Description("请输入0~59")] mmss = 31,
        [Description("license格式无效")] LICENSE = 33
    }

    /// <summary>
    /// 软件授权类型
    /// </summary>
    public enum ESoftType
    {
        [Description("未授权")]
        UNREGISTERED = 0,
        [Description("试用版")]
        TRIAL = 1,
        [Description("免费版")]
        FREE = 2,
        [Description("商用版")]
        BUSINESS = 23
    }

    /// <summary>
    /// 登录模式
    /// </summary>
    public enum ELoginType
    {
        [Description("本地")]
        Local,
        [Description("服务器")]
        Server
    }

    public enum EExportType
    {
        [Description("只导出工程及其变量")]
        App=1,
        [Description("只导出容器xml")]
        Tcc=2,
        [Description("工程和容器")]
        All=3
    }

    public enum EExcptionType
    {
        /// <summary>
        /// Values are implicit from 0; CTreeList raises CIRException with etyCIRSysErr.
        /// </summary>
        etyDataReDefine,
        etyDataIsNull,
        etyFlowInfoErr,
        etyCIRSysErr,
        etyInitImageErr,
    }

    /// <summary>
    /// 控制方式是否(True False为boolean, true false 是串)
    /// </summary>
    public enum ECtlBool
    {
        /// <summary>
        /// Implicit numbering makes True 0 and False 1, the reverse of converting a bool to an int.
        /// </summary>
        [Description("是")]
        True,
        [Description("否")]
        False,
        
    }
    /// <summary>
    /// 成功与失败
    /// </summary>
    public enum ECtlResult
    {
        [Description("成功")]
        Success,
        [Description("失败")]
        Failed
    }

}
