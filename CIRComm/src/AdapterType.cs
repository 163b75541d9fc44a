using System;

namespace CIRComm
{
    /// <summary>
    /// 客户端适配器类型
    /// </summary>
    public static class AdapterType
    {
        /// <summary>
        /// This is a process-wide setting that picks the local or remote adapter.
        /// </summary>
        public static EAdapterType Type = EAdapterType.Local;
    }
    /// <summary>
    /// 客户端适配器类型枚举
    /// </summary>
    public enum EAdapterType
    {
        Local,     // 本地
        Server     // 远端
    }
}
