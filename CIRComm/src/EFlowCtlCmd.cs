/*
 * Flow control commands numbered from 1, so zero matches no command.
 */
namespace CIRComm
{
    public enum EFlowCtlCmd  //流程控制指令
    {
        start = 1,
        stop = 2,
        pause = 3,
        recovery = 4,
        reset = 5
    }
}
