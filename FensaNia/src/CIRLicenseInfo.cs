/*
 * License data filled in from the server's login reply, with derived flags for registration,
 * expiry and edition.
 */
using System.ComponentModel;

namespace FensaNia
{
    /// <summary>
    /// 授权类型（CIRLicenseInfo.Lictype），取值同 ESoftType
    /// </summary>
    public enum ELicenseType
    {
        /// <summary>
        /// Register shares its value with ESoftType.BUSINESS, so a Lictype holding BUSINESS
        /// compares equal to it.
        /// </summary>
        [Description("正式注册")] Register = (int)ESoftType.BUSINESS
    }

    /// <summary>
    /// 登录（8030）时服务端返回的授权信息。是否注册、是否超授权许可都由返回的字段算出，什么都没填的授权即未注册。
    /// </summary>
    public class CIRLicenseInfo
    {
        public int Lictype;         //授权类型（ESoftType）
        public int mLicstate;       //授权状态
        public string Client;       //授权客户
        public string Licno;
        public string Instid;       //安装ID
        public string Lickey;       //授权码
        public string LicDescription;
        public string BeginDate;
        public ECtlBool IsAdvance;  //是否开放高级功能
        //有效期限：截止、当前、剩余天数（负数为过期）
        public string Enddate;
        public string Currdate;
        public int Overduedays;
        //作业数、控制节点数、用户数：上限、当前、余量（负数为超授权许可）
        public int Maxjobs, Currjobs, Overduejobs;
        public int Maxctlnodes, Currnodes, Overduenodes;
        public int Maxusers, Currusers, Overdueusers;
        //MA服务期限
        public string EnddateMA;
        public string CurrdateMA;
        public int OverduedaysMA;
        public string MACode;

        public CIRLicenseInfo()
        {
            init();
        }

        public bool IsRegisted
        {
            // Only TRIAL, FREE and BUSINESS count as registered. The UNREGISTERED value set by
            // init, or any other value, does not.
            get { return Lictype == (int)ESoftType.TRIAL || Lictype == (int)ESoftType.FREE || Lictype == (int)ESoftType.BUSINESS; }
        }

        /// <summary>
        /// 过期或任一项超出授权许可
        /// </summary>
        public bool IsExpired
        {
            // Zero counts as within limits. Example: Overduedays 0 with the other margins at 5 is
            // not expired, while Overdueusers -1 is. After init all margins are 0, so a fresh
            // object is not expired.
            get { return Overduedays < 0 || Overduejobs < 0 || Overduenodes < 0 || Overdueusers < 0; }
        }

        /// <summary>
        /// 版本：1 免费版，2 体验（试用）版，0 其他
        /// </summary>
        public int Edition
        {
            // BUSINESS, like UNREGISTERED, maps to 0.
            get { return Lictype == (int)ESoftType.FREE ? 1 : Lictype == (int)ESoftType.TRIAL ? 2 : 0; }
        }

        /// <summary>
        /// 恢复为未注册、无高级功能
        /// </summary>
        public void init()
        {
            // Called by the constructor and usable again to clear a previous login. mLicstate is
            // reset here but none of the derived properties read it.
            Lictype = (int)ESoftType.UNREGISTERED;
            mLicstate = 0;
            Client = Licno = Instid = Lickey = LicDescription = BeginDate = string.Empty;
            IsAdvance = ECtlBool.False;
            Enddate = Currdate = EnddateMA = CurrdateMA = MACode = string.Empty;
            Overduedays = OverduedaysMA = 0;
            Maxjobs = Currjobs = Overduejobs = 0;
            Maxctlnodes = Currnodes = Overduenodes = 0;
            Maxusers = Currusers = Overdueusers = 0;
        }
    }
}
