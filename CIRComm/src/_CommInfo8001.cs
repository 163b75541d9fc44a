/*
 * Request and reply for transaction 8001, which carries an administrator name and the control
 * configuration XML to save.
 */
using FensaNia;

///  作业：管理员保存用户控制权限
namespace CIRComm
{
    public class SendInfo8001
    {
        protected int JYM = 8001; // 交易码

        public string emname; // 管理员名
        public string ctlconfxml;

        /// <summary>
        /// Leaves both fields unchanged.
        /// </summary>
        public void clear()
        {
        }
    }

    public class RecvInfo8001
    {
        public ERetCode XYM;// 响应码
        public string retmsg; // 响应文本

        /// <summary>
        /// Empty, so the code and message stay from the previous use.
        /// </summary>
        public void clear()
        {
        }
    }

}
