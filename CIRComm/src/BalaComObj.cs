/*
 * Shared enums for change kinds, result codes, encryption flags and edit types, plus ILocalDeal,
 * whose run reads a request from CommInfo and writes its result back there.
 */
namespace CIRComm
{
    public enum EChangType
    {
        flowchange = 0x1,//容器状态
        modulechange = 0x2,//模块状态
    }
    public enum ERetCode
    {
        success = 0,
        failed = 1,
        neterr = 50,
        noloadflow = 400,
        nodata =100
    }
    public enum EncryFlag
    {
        yes = 0,
        no = 1
    }
    public enum EModiType
    {
        add = 0,
        delete = 1,
        update = 2
    }

    public interface ILocalDeal
    { 
        void run();
    }
}
