/*
 * size8 is 0, size16 is 1, size32 is 2, and endvalue is 3.
 */
namespace CIRResources
{
    /// <summary>
    /// 尺寸来定义
    /// </summary>
    public enum EImageSize
    {
        size8,

        size16,

        size32,

        endvalue
    }
}
