/*
 * Designer is 0 through WeChat at 3, so endvalue is 4.
 */
namespace CIRResources
{
    public enum EWelcomePicture
    {
        Designer,

        Manager,

        Monitor,

        WeChat,

        endvalue
    }
}
