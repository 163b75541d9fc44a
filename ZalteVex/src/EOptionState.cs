/*
 * Four option states numbered 0 to 3: close, open, modify, lock.
 */
namespace ZalteVex
{
    #region 开关宏


    public enum EOptionState
    {
        ostClose = 0,
        ostOpen = 1,
        ostModify = 2,
        ostLock = 3
    }
    #endregion
}
