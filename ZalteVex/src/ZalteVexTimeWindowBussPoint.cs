/*
 * Holds one business key point: the TCC and job it refers to, an ECtlBool flag and the point's
 * type.
 */
using FensaNia;

namespace ZalteVex
{
    /// <summary>
    /// 业务关键点
    /// </summary>
    public class ZalteVexTimeWindowBussPoint
    {
        public string Tccname { get; set; }

        public string Jobname { get; set; }

        public ECtlBool Isdef { get; set; }

        public EBussPointType PointType { get; set; }

    }
}
