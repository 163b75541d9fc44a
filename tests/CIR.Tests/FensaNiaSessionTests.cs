/*
 * Checks the flags CIRLicenseInfo derives from its fields, how CIRPrivileges reads a channel
 * privilege string, and how CIRGlobal's login fields survive a round trip through a session
 * string.
 */
using FensaNia;
using Xunit;

namespace CIR.Tests
{
    public class LicenseInfoTests
    {
        [Fact]
        public void EmptyLicenceIsUnregisteredWithoutAdvance()
        {
            var lic = new CIRLicenseInfo();
            Assert.False(lic.IsRegisted);
            Assert.False(lic.IsExpired);
            Assert.Equal(ECtlBool.False, lic.IsAdvance);
        }

        [Fact]
        public void RegistrationAndEditionComeFromLictype()
        {
            // Register, FREE and TRIAL all count as registered, with editions 0, 1 and 2. Lictype
            // 7 does not.
            var lic = new CIRLicenseInfo { Lictype = (int)ELicenseType.Register };
            Assert.True(lic.IsRegisted);
            Assert.Equal(0, lic.Edition);
            lic.Lictype = (int)ESoftType.FREE;
            Assert.True(lic.IsRegisted);
            Assert.Equal(1, lic.Edition);
            lic.Lictype = (int)ESoftType.TRIAL;
            Assert.Equal(2, lic.Edition);
            lic.Lictype = 7;
            Assert.False(lic.IsRegisted);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void AnyNegativeRemainderIsExpired(int field)
        {
            // With all four remainders non-negative the licence is valid. Setting any one of them
            // to -1 makes it expired.
            var lic = new CIRLicenseInfo { Lictype = (int)ELicenseType.Register, Overduedays = 29, Overduejobs = 5, Overduenodes = 1, Overdueusers = 2 };
            Assert.False(lic.IsExpired);
            if (field == 0) lic.Overduedays = -1;
            if (field == 1) lic.Overduejobs = -1;
            if (field == 2) lic.Overduenodes = -1;
            if (field == 3) lic.Overdueusers = -1;
            Assert.True(lic.IsExpired);
        }

        [Fact]
        public void InitClearsWhatTheServerReturned()
        {
            // After init() the licence reads exactly like a newly constructed one: unregistered,
            // not expired, no advance, and an empty MACode.
            var lic = new CIRLicenseInfo { Lictype = (int)ELicenseType.Register, IsAdvance = ECtlBool.True, Overduedays = -3, Client = "c", MACode = "m" };
            lic.init();
            Assert.False(lic.IsRegisted);
            Assert.False(lic.IsExpired);
            Assert.Equal(ECtlBool.False, lic.IsAdvance);
            Assert.Equal(string.Empty, lic.MACode);
        }

        [Fact]
        public void ChannelPrivilegesAreReadInAdminDesignerMonitorOrder()
        {
            var pri = new CIRPrivileges();
            // Letters before the colon are read in order as admin, designer and monitor, with Y
            // granting. The one-letter string then grants admin and leaves monitor off, so flags
            // from the earlier call are not kept.
            pri.loadChannelPrivilege("YNY:YYYY");
            Assert.True(pri.Admin_pri);
            Assert.False(pri.Designer_pri);
            Assert.True(pri.Monitor_pri);
            pri.loadChannelPrivilege("Y");
            Assert.True(pri.Admin_pri);
            Assert.False(pri.Monitor_pri);
        }
    }

    public class LoginSessionTests
    {
        [Fact]
        public void ServerSessionIsReadBackByAnotherProgram()
        {
            CIRGlobal.LoginType = ELoginType.Server;
            CIRGlobal.LoginIP = "127.0.0.1";
            CIRGlobal.LoginPort = 18581;
            CIRGlobal.LoginUser = "admin";
            CIRGlobal.LoginPassword = "p w|d";
            // The session string shows neither spaces nor the user name. SetLoginSession still
            // restores every field exactly, including a password that contains a space and a pipe.
            string session = CIRGlobal.GetLoginSession();
            Assert.DoesNotContain(" ", session);
            Assert.DoesNotContain("admin", session);

            // The fields are cleared first, so the restored values can only come from the session
            // string.
            CIRGlobal.LoginIP = CIRGlobal.LoginUser = CIRGlobal.LoginPassword = null;
            CIRGlobal.LoginPort = 0;
            CIRGlobal.SetLoginSession(session);
            Assert.True(CIRGlobal.IsSessionLogin);
            Assert.Equal("127.0.0.1", CIRGlobal.LoginIP);
            Assert.Equal(18581, CIRGlobal.LoginPort);
            Assert.Equal("admin", CIRGlobal.LoginUser);
            Assert.Equal("p w|d", CIRGlobal.LoginPassword);
        }

        [Fact]
        public void LocalSessionCarriesNoAddress()
        {
            // In Local mode the round trip gives an empty address even though one was set before.
            CIRGlobal.LoginType = ELoginType.Local;
            CIRGlobal.LoginIP = "10.0.0.1";
            CIRGlobal.SetLoginSession(CIRGlobal.GetLoginSession());
            Assert.Equal(string.Empty, CIRGlobal.LoginIP);
        }
    }
}
