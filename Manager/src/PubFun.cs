using CIRUI;
using System.Windows;
using System.Windows.Controls;

namespace Manager
{
    public enum EDealType
    {
        /// <summary>
        /// 增加
        /// </summary>
        add,
        /// <summary>
        /// 删除
        /// </summary>
        delete,
        /// <summary>
        /// 编辑
        /// </summary>
        edit,
        /// <summary>
        /// 其他
        /// </summary>
        other,
    }
    /// <summary>
    /// The values are explicit, so casts to and from int keep RelationPic as 0 and TreePicture as
    /// 1.
    /// </summary>
    public enum JobPicType
    {
        RelationPic = 0,
        TreePicture = 1,
    }
}
