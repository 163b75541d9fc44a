/*
 * A WPF user control lets the user register the product in one of two ways: by typing a key in
 * five segments, or by choosing a .lic file. Its view model also shows the current license state.
 * The control builds its view model from CIRGlobal.License and binds it as the DataContext. Button
 * clicks copy the install ID, raise Submit, clear the key segments, or set RegFile, and setting
 * RegFile reads the file at once. A Submit subscriber then reads InputCodes to get either the
 * dashed key or the file text, depending on RegType. The view model also fills a grid of limit
 * rows from the license data and shows very large limits as "无限制".
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media.Animation;

using FensaNia;
using CIRResources;
using ZalteVex;


namespace CIRUI.CIRRegist
{
    /// <summary>
    /// 微信公众号注册码类
    /// </summary>
    public partial class UserControlWeChatRegister : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Computed on each read from the view model's LicenseInfo, so the value depends on the
        /// mode selected at the moment a Submit handler reads it.
        /// </summary>
        public String InputCodes
        {
            get
            {
                return vm.LicenseInfo;
            }
        }
        /// <summary>
        /// Built during field initialization, before the constructor body runs, so it exists when
        /// the constructor assigns it as DataContext.
        /// </summary>
        private WeChatRegisterViewModel vm = new WeChatRegisterViewModel(CIRGlobal.License);
        public UserControlWeChatRegister()
        {
            InitializeComponent();
            imgWeChat.Source = CIRResources.SImageManager.ImageManager.WelcomePicture(EWelcomePicture.WeChat).Source;
            // Set after InitializeComponent, so the XAML bindings resolve against this view model.
            this.DataContext = vm;
        }
        private void UserControlLinkButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Passing false means the install ID is not kept on the clipboard after the
                // application exits. If the clipboard call throws, the error message is shown
                // instead.
                System.Windows.Clipboard.SetDataObject(vm.InstallID, false);
                CIRMessageBox.ShowInfo("已复制到剪贴板！");
            }
            catch (Exception eEx)
            {
                CIRMessageBox.ShowError(String.Format("拷贝出错，原因：{0}", eEx.Message));
            }
        }
        /// <summary>
        /// The control does no validation before raising Submit; subscribers read InputCodes
        /// themselves.
        /// </summary>
        public event EventHandler Submit;  //定义“提交”事件
        private void CIRButton_Click(object sender, RoutedEventArgs e)
        {
            // With no subscribers, the click does nothing.
            if (Submit != null)
            {
                Submit(this, EventArgs.Empty);   //向订阅方传送消息
            }
        }
        private void CIRButton_Click_1(object sender, RoutedEventArgs e)
        {
            // Clears only the five key segments; RegFile and RegFileContent keep their values.
            vm.Reset();
        }

        private void UserControlLinkButton_Click_1(object sender, EventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openfile = new Microsoft.Win32.OpenFileDialog();
            openfile.DefaultExt = ".lic";
            openfile.Filter = "taskctl注册文件 (.lic)|*.lic";
            var bl = openfile.ShowDialog();
            
            // A cancelled dialog returns false and leaves RegFile unchanged.
            if (bl == false) return;

            // The RegFile setter reads the file right away, so the content is loaded as soon as a
            // file is chosen.
            vm.RegFile = openfile.FileName;
        }
    }
    /// <summary>
    /// 微信注册码VM模型类
    /// </summary>
    public class WeChatRegisterViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// A value of 0 selects key-code mode and 1 selects file mode; any other value sets both
        /// IsCode and IsFile to false, and LicenseInfo then returns an empty string.
        /// </summary>
        private int regType; //注册方式
        private string regFile = String.Empty;  //注册文件路径
        private CIRLicenseInfo data;//授权信息
        public int RegType
        {
            get
            {
                return regType;
            }
            set
            {
                regType = value;
                // The flags are derived from regType, and the setter raises change notifications
                // only for IsCode and IsFile, not for RegType itself.
                IsCode = regType == 0;
                IsFile = regType == 1;
                NotifyPropertyChanged("IsCode");
                NotifyPropertyChanged("IsFile");
            }
        }
        private string keyCode1 = String.Empty;
        public string KeyCode1
        {
            get
            {
                return keyCode1;
            }
            set
            {
                keyCode1 = value;
                NotifyPropertyChanged("KeyCode1");
            }
        }
        private string keyCode2 = String.Empty;
        public string KeyCode2
        {
            get
            {
                return keyCode2;
            }
            set
            {
                keyCode2 = value;
                NotifyPropertyChanged("KeyCode2");
            }
        }
        private string keyCode3 = String.Empty;
        public string KeyCode3
        {
            get
            {
                return keyCode3;
            }
            set
            {
                keyCode3 = value;
                NotifyPropertyChanged("KeyCode3");
            }
        }
        private string keyCode4 = String.Empty;
        public string KeyCode4
        {
            get
            {
                return keyCode4;
            }
            set
            {
                keyCode4 = value;
                NotifyPropertyChanged("KeyCode4");
            }
        }
        private string keyCode5 = String.Empty;
        public string KeyCode5
        {
            get
            {
                return keyCode5;
            }
            set
            {
                keyCode5 = value;
                NotifyPropertyChanged("KeyCode5");
            }
        }
        public string RegFile
        {
            get
            {
                return regFile;
            }
            set
            {
                regFile = value;
                // RegFileContent is an auto-property that raises no notification of its own, so
                // this setter raises one for it after loading the file.
                RegFileContent = CIRFileIO.ReadFile(regFile);
                NotifyPropertyChanged("RegFile");
                NotifyPropertyChanged("RegFileContent");
            }
        }
        public string RegFileContent { get; set; }

        /// <summary>
        /// Segments "AB", "CD", "EF", "GH", "IJ" give "AB-CD-EF-GH-IJ"; all-empty segments give
        /// "----". IsCode is checked before IsFile.
        /// </summary>
        public string LicenseInfo
        {
            get
            {
                if (IsCode)
                {
                    return String.Format("{0}-{1}-{2}-{3}-{4}", KeyCode1, KeyCode2, KeyCode3, KeyCode4, KeyCode5);
                }
                if (IsFile)
                {
                    return RegFileContent;
                }
                return string.Empty;
            }
        }
        public bool IsFile { get; set; }
        public bool IsCode { get; set; }
        public String InstallID { get; set; }

        public String HelpCode { get; set; }
        public String HelpTitle { get; set; }

        public bool IsRegisted { get; set; }
        public bool IsNoRegist { get; set; }

        public String LicStatus { get; set; }

        public String ClientMAInfo { get; set; }

        public String BeginDate { get; set; }

        /// <summary>
        /// 解码串
        /// </summary>
        public String License { get; set; }

        public String LicDescription { get; set; }

        public ObservableCollection<RegisterModel> DGItems { get; set; }
        /// <summary>
        /// Starts in key-code mode (RegType = 0) and copies the license values into display
        /// properties once.
        /// </summary>
        public WeChatRegisterViewModel(CIRLicenseInfo value)
        {
            data = value;
            RegType = 0;
            InstallID = data.Instid;
            HelpCode = ((int)CIRHelpCode.LicenceCode).ToString();
            // The help code is turned into a string, parsed back to an int, and cast to
            // CIRHelpCode.Message to get its description.
            HelpTitle = ((CIRHelpCode.Message)(int.Parse(HelpCode))).GetDescription();

            IsRegisted = data.IsRegisted;
            IsNoRegist = !data.IsRegisted;
            RegFileContent = String.Empty;
            // Each ":" becomes a line break, so every part of the description shows on its own
            // line.
            LicDescription = data.LicDescription.Replace(":", "\n");

            // The message is chosen by IsExpired alone.
            LicStatus = data.IsExpired ? "产品超授权许可！" : "恭喜您，产品已注册！";

            License = data.Lickey;

            // Only for ELicenseType.Register licenses; for any other type, BeginDate and
            // ClientMAInfo stay null.
            if (data.Lictype == ((int)ELicenseType.Register))//正式注册
            {
                BeginDate = String.Format("有效开始日期：{0}", data.BeginDate);
                ClientMAInfo = data.Client;
                // The MA code is appended only when both values are non-empty: client "X" with MA
                // code "Y" gives "X | Y".
                if (!String.IsNullOrEmpty(data.Client) && !String.IsNullOrEmpty(data.MACode))
                {
                    ClientMAInfo += " | " + data.MACode;
                }
            }

            LoadLicItemData();
        }

        /// <summary>
        /// Builds the grid rows: three for every license and a fourth for Register licenses.
        /// </summary>
        private void LoadLicItemData()
        {
            DGItems = new ObservableCollection<RegisterModel>();
            DGItems.Clear();

            // When Enddate yields a number of at least 20500101, for example 20991231, the date in
            // data itself is replaced by the display text.
            int? maxdate = PubBase.base_GetInteger(data.Enddate);
            if (maxdate != null && maxdate>= 20500101)
            {
                data.Enddate = "无限制";
            }

            // Same rule as Enddate, applied to the MA service end date.
            int? maxdateMA = PubBase.base_GetInteger(data.EnddateMA);
            if (maxdateMA != null && maxdateMA >= 20500101)
            {
                data.EnddateMA = "无限制";
            }

            string maxJobs = data.Maxjobs.ToString();
            // A job limit of 50000 shows as "无限制"; a limit of 200 shows as "200".
            if (data.Maxjobs >= 49950)
            {
                maxJobs = "无限制";
            }

            string maxUsers = data.Maxusers.ToString();
            // The threshold is inclusive, so a limit of exactly 100 users already shows as "无限制".
            if (data.Maxusers >= 100)
            {
                maxUsers = "无限制";
            }

            // An overdue count of zero or more counts as normal; only a negative value marks the
            // row as expired or over the license limit. The same rule applies to the next two
            // rows.
            DGItems.Add(new RegisterModel()
            {
                Title = "有效期限",
                MaxValue = data.Enddate,
                CurrValue = data.Currdate,
                State = data.Overduedays >= 0 ? "正常" : "过期",
            });

            DGItems.Add(new RegisterModel()
            {
                Title = "作业数",
                MaxValue = maxJobs,
                CurrValue = data.Currjobs.ToString(),
                State = data.Overduejobs >= 0 ? "正常" : "超授权许可",
            });

            DGItems.Add(new RegisterModel()
            {
                Title = "用户数",
                MaxValue = maxUsers,
                CurrValue = data.Currusers.ToString(),
                State = data.Overdueusers >= 0 ? "正常" : "超授权许可",
            });

            // The MA service row appears only for Register licenses, matching the constructor's
            // branch for BeginDate and ClientMAInfo.
            if (data.Lictype == ((int)ELicenseType.Register))//正式注册
            {
                DGItems.Add(new RegisterModel()
                {
                    Title = "MA服务期限",
                    MaxValue = data.EnddateMA,
                    CurrValue = data.CurrdateMA,
                    State = data.OverduedaysMA >= 0 ? "正常" : "过期",
                });
            }
        }

        /// <summary>
        /// Each assignment goes through its property setter, so bound text boxes are cleared
        /// through change notification.
        /// </summary>
        internal void Reset()
        {
            KeyCode1 = String.Empty;
            KeyCode2 = String.Empty;
            KeyCode3 = String.Empty;
            KeyCode4 = String.Empty;
            KeyCode5 = String.Empty;
        }
        /// <summary>
        /// Copies nothing; it raises PropertyChanged only when at least one handler is subscribed.
        /// </summary>
        private void NotifyPropertyChanged(String property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// One row of the license grid. Its values are set through object initializers before the row
    /// is added to DGItems.
    /// </summary>
    public class RegisterModel : INotifyPropertyChanged
    {
        public String Title { get; set; }

        public String MaxValue { get; set; }

        public String CurrValue { get; set; }

        public String State { get; set; }

        private void NotifyPropertyChanged(String property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
