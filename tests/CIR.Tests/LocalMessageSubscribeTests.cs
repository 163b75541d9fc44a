/*
 * Runs the message-subscription adapters in Local mode against a throwaway directory. The
 * constructor points LocalIOControl.etcFileDir at a new temp folder and selects the Local adapter
 * type, and Dispose restores the old directory and deletes the folder. The test writes
 * messages.xml there, so 8063 lists exactly its two types. 8065 then saves one own entry for a
 * user, and 8064 reads it back together with the other type.
 */
using System;
using System.IO;
using System.Linq;
using CIRComm;
using FensaNia;
using ZalteVex;
using Xunit;

namespace CIR.Tests
{
    // Message subscriptions in Local mode (the Monitor's subscription dialog): what 8065 keeps under CIRGlobal.EnvPath\taskctl is what 8064 returns.
    [Collection("CIRComm")]
    public class LocalMessageSubscribeTests : IDisposable
    {
        /// <summary>
        /// The GUID keeps each instance in its own folder. The trailing separator is needed because
        /// file paths are built by plain concatenation, as with messages.xml below.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "localmsg" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        /// <summary>
        /// The static path is captured at construction so Dispose can put it back.
        /// </summary>
        private readonly string mOldDir = LocalIOControl.etcFileDir;

        public LocalMessageSubscribeTests()
        {
            LocalIOControl.etcFileDir = mDir;
            Directory.CreateDirectory(mDir);
            // AdapterType.Type is static, so each instance sets Local again before its test runs.
            AdapterType.Type = EAdapterType.Local;
        }

        public void Dispose()
        {
            LocalIOControl.etcFileDir = mOldDir;
            Directory.Delete(mDir, true);
        }

        // Message subscriptions: the types come from messages.xml; a user's own channels are saved and read back.
        [Fact]
        public void OwnMessageChannelsAreReadBackWithTheTypes()
        {
            File.WriteAllText(mDir + "messages.xml", "<messages><types><msg id=\"101\" type=\"1\" range=\"2\" level=\"2\" weixin=\"Y\" mobile=\"Y\" email=\"N\">失败作业</msg>"
                + "<msg id=\"201\" type=\"2\" range=\"2\" level=\"1\" weixin=\"Y\" mobile=\"N\" email=\"N\">超时作业</msg></types></messages>", System.Text.Encoding.Default);
            CIRAdapters.MAdapter8063.Run(false);
            Assert.Equal(2, CommInfo.mRecvInfo8063.MessageContainer.List.Count);
            // The first type has email="N" in messages.xml, which reads back as a default email
            // flag of False.
            Assert.Equal(ECtlBool.False, CommInfo.mRecvInfo8063.MessageContainer.List[0].Default_email);

            var own = new CDataMessageSubscribe { Msgid = EMsgID.M_UMSG_MSGID_Excp_JobFailed, Issubscribe = ECtlBool.False };
            own.Define_weixin = ECtlBool.False;
            own.Define_email = ECtlBool.True;
            CommInfo.mSendInfo8065.username = "bob";
            CommInfo.mSendInfo8065.MessageContainer = new CDataMessageContainer();
            CommInfo.mSendInfo8065.MessageContainer.Add(own);
            CIRAdapters.MAdapter8065.Run(false);
            Assert.Equal(ERetCode.success, CommInfo.mRecvInfo8065.XYM);

            CommInfo.mSendInfo8064.username = "bob";
            CIRAdapters.MAdapter8064.Run(false);
            var list = CommInfo.mRecvInfo8064.MessageContainer.List;
            CDataMessageSubscribe back = list.Single(m => m.Msgid == EMsgID.M_UMSG_MSGID_Excp_JobFailed);
            Assert.Equal(ECtlBool.False, back.Issubscribe);
            // Define_mobile was not set on the saved entry but reads back True. The other type,
            // which has no saved entry, reads back as subscribed.
            Assert.Equal(new[] { ECtlBool.False, ECtlBool.True, ECtlBool.True }, new[] { back.Define_weixin, back.Define_mobile, back.Define_email });
            Assert.Equal(ECtlBool.True, list.Single(m => m.Msgid != EMsgID.M_UMSG_MSGID_Excp_JobFailed).Issubscribe);
        }
    }
}
