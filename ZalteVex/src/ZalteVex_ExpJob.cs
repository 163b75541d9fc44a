/*
 * Enumerations for job insert position, job type driver mode and user handling choices (redo,
 * force pass, none).
 */
using System.ComponentModel;

namespace ZalteVex
{
    public enum EJobInsertWay
    {
        Top = 0,
        Center = 1,
        Bottom = 2,
        Left = 3,
        Right = 4
    }

    /// <summary>
    /// 作业类型驱动模式
    /// </summary>
    public enum JobTypeDriverMode
    {
        /// <summary>
        /// command is 0, and shell, python and C follow as 1, 2 and 3.
        /// </summary>
        command = 0, shell, python, C
    }

    public enum EExpJobUserDealType
    {

        [Description("重跑处理")]
        M_DRPT_MANDELA_FLAG_REDO = 0x01,

        [Description("强制通过")]
        M_DRPT_MANDELA_FLAG_FORCEOK = 0x02,

        [Description("未处理")]
        M_DRPT_MANDELA_FLAG_NODO = 100
    }
}
