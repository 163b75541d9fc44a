/*
 * Application exception that carries an EExcptionType alongside the message.
 */
using System;

namespace FensaNia
{
    /// <summary>
    /// 系统自定义异常
    /// </summary>
    public class CIRException : Exception
    {
        /// <summary>
        /// 异常类型
        /// </summary>
        public EExcptionType ExcptionType { get; private set; }

        /// <summary>
        /// Without an explicit type, the exception is classed as etyCIRSysErr.
        /// </summary>
        public CIRException(string message)
            : this(message, EExcptionType.etyCIRSysErr)
        {
        }

        public CIRException(string message, EExcptionType excptionType)
            : base(message)
        {
            ExcptionType = excptionType;
        }
    }
}
