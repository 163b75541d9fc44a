namespace CIRResources
{
    //标志资源的类型
    public enum EEnumType
    {
        /// <summary>
        /// 图片尺寸(EImageSize)
        /// </summary>
        EImageSize,

        /// <summary>
        /// 节点类型(EJobNodeImageType)
        /// </summary>
        EJobNodeImageType,

        /// <summary>
        /// 作业状态(EJobImageState)
        /// </summary>
        EJobImageState,

        /// <summary>
        /// 通用图标(ECommonICON)
        /// </summary>
        ECommonICON,

        /// <summary>
        /// 树节点(ECtlNode)
        /// </summary>
        ECtlNode,

        /// <summary>
        /// 欢迎画面(EWelcomePicture)
        /// </summary>
        EWelcomePicture
    }
}
