using System.Linq;
using System.Xml.Linq;
using FensaNia;
using ZalteVex;

//交易码8051用户登录验证
namespace CIRComm
{
    public class LocalDeal8051 : ILocalDeal
    {
        public void run()
        {
            // 页面送来的用户组XML不带密码：已有用户沿用groupuser.xml中的密码
            CommInfo.mRecvInfo8051.XYM = ERetCode.failed;
            XElement groupuser = XElement.Parse(CommInfo.mSendInfo8051.userInfoXML);
            XElement old = LocalIOControl.ReadEtcXml("groupuser", LocalDeal8030.UserInfo);
            foreach (XElement user in groupuser.Elements("users").Elements("user"))
            {
                XElement olduser = old.Elements("users").Elements("user").FirstOrDefault(c => (string)c.Element("username") == (string)user.Element("username"));
                if (olduser != null)
                    user.SetElementValue("password", (string)olduser.Element("password"));
            }
            if (LocalIOControl.SaveEtcXml("groupuser", groupuser))
                CommInfo.mRecvInfo8051.XYM = ERetCode.success;
        }
    }
}
