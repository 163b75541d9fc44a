/*
 * Request for 3011 with two strings that start empty; clear() sets both back to empty, so a reused
 * request starts blank.
 */
using ZalteVex;
using FensaNia;
namespace CIRComm
{
    public class SendInfo3011
    {
        protected int JYM = 3011;
        public string bussname = string.Empty;//BUSSNAME   VARCHAR2(64 BYTE),  -- 业务名称
        public string newbussdesc = string.Empty;//NEWDESC                 VARCHAR2(512 BYTE),   --更改备注名称
        public void clear()
        {
            bussname = string.Empty;
            newbussdesc = string.Empty;
        }
    }
}
