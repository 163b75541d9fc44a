namespace CIRComm
{
    public enum EDataEnvFlag
    {
        /// <summary>
        /// These numbers may be persisted or sent, so the values must stay fixed.
        /// </summary>
        flowcfg = 1,//流程配置库
        work = 2,//本地作业库
        hostory = 3,//流程历史库
        enterp = 4//企业信息库
    }
}
