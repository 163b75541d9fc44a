namespace ZalteVex
{
    /// <summary>
    /// 编译信息的显示级别，取值即 CData_CompileInfo.Add 的 delay（界面每条信息停留 delay*10 毫秒）
    /// </summary>
    public static class EDebugLevel
    {
        public const int Info = 1;
        public const int InfoEx2 = 2;
        public const int InfoEx3 = 3;
    }
}
