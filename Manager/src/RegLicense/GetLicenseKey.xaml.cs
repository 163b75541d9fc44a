/*
 * Runs the key-request step of the license wizard. GetKey asks the server for a key through the
 * shared 8041 request and response objects in CommInfo, then lets the user pick a file and writes
 * the key to it encrypted. Next goes on to the license upload page, and Back returns through the
 * navigation history.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using CIRComm;
using FensaNia;

namespace Manager.RegLicense
{
    /// <summary>
    /// GetLicenseKey.xaml 的交互逻辑
    /// </summary>
    public partial class GetLicenseKey : Page
    {
        public GetLicenseKey()
        {
            InitializeComponent();
        }

        private void next_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Source = new Uri("/RegLicense/RegistLicense.xaml", UriKind.Relative);
        }

        private void GetKey(object sender, RoutedEventArgs e)
        {
            var button = sender as CIRUI.CIRButton;
            // The button stays disabled while the request and the dialog block, and each normal
            // return path below re-enables it.
            button.IsEnabled = false;

            //获取注册码
            CommInfo.mSendInfo8041.clear();
            CIRAdapters.MAdapter8041.Run();
            // A failed result code skips the dialog entirely and shows no message, so the user can
            // simply press the button again.
            if (CommInfo.mRecvInfo8041.XYM == ERetCode.success)
            {
                string keystr = CommInfo.mRecvInfo8041.cdkey;
                System.Windows.Forms.SaveFileDialog sf = new System.Windows.Forms.SaveFileDialog();
                sf.Filter = "CIR注册KEY文件(*.key)|*.key";
                sf.DefaultExt = ".key";
                sf.FileName = "taskctl";
                sf.Title = "保存Key文件";
                if (sf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    //记录文件路径                    
                    this.keyFilePath.Text = sf.FileName;
                }

                //只有选择了文件，才能进行下一步操作
                if (this.keyFilePath.Text.Trim() != "")
                {
                    this.next.IsEnabled = true;
                }
                else
                {
                    // With no path recorded, the key is not written and Next keeps its current
                    // state.
                    button.IsEnabled = true;
                    return;
                }
                // EncryFlag.yes matches the flag RegistLicense uses when it reads a license file.
                LocalIODeal.WriteFile(sf.FileName, keystr, EncryFlag.yes);
            }
            button.IsEnabled = true;
        }

        private void last_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.GoBack();
        }
    }
}
