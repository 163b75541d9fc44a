using System;

namespace CIRUI
{
    /// <summary>
    /// 绘图流程方向
    /// </summary>
    public enum EFlowWay
    {
        /// <summary>
        /// 水平流程
        /// </summary>
        Horiaontal = 1,
        /// <summary>
        /// 垂直流程
        /// </summary>
        Vertical = 2,
    }
    /// <summary>
    /// 绘图方向
    /// </summary>
    public enum EDrowAC
    {
        /// <summary>
        /// 向上绘图
        /// </summary>
        dacUp = 1,
        /// <summary>
        /// 向下绘图
        /// </summary>
        dacDown = 2,
        /// <summary>
        /// 向左绘图
        /// </summary>
        dacLeft = 3,
        /// <summary>
        /// 向右绘图
        /// </summary>
        dacRight = 4
    }
    /// <summary>
    /// 绘图默认定义类
    /// </summary>
    static class CDrawDefaultDefine
    {
        /// <summary>
        /// 任务单元大小宽
        /// </summary>
        public const int JobSize_Width = 36;
        /// <summary>
        /// 任务单元大小高
        /// </summary>
        public const int JobSize_Heigth = 30;
        /// <summary>
        /// 是否显示任务名称(显示设计名称.描述)
        /// </summary>
        public const bool JobIsShowName = true;
        /// <summary>
        /// 垂直间距
        /// </summary>
        public const int JobVerticalSpace = 40;
        /// <summary>
        /// 水平间距
        /// </summary>
        public const int JobHoriaontalSpace = 60;
        /// <summary>
        /// 第一个节点绘制的顶端位置
        /// </summary>
        public const int Top = 140;
        /// <summary>
        /// 第一个节点绘制的左边位置
        /// </summary>
        public const int Left = 100;
    }
    /// <summary>
    /// Fixed pixel size of a node box button, wider and taller than the 36 by 30 job unit drawn in
    /// the flow.
    /// </summary>
    static class CNodeBoxButtonSize
    {
        public const int Width = 104;
        public const int Heigth = 48;
    }
    /// <summary>
    /// Scope a smart job applies to; the members carry no explicit values, so reordering them
    /// changes their numbers, 0 to 3.
    /// </summary>
    public enum ESmartJobScope
    {
        /// <summary>
        /// 服务器域
        /// </summary>
        SvrDomain,
        /// <summary>
        /// 程序域
        /// </summary>
        AppDomain,
        /// <summary>
        /// Tcc域
        /// </summary>
        TccDomain,

        /// <summary>
        /// Module scope, the last member, value 3.
        /// </summary>
        ModulDomain,
    }
}
