/*
 * Lets the user edit a job's file-transfer parameter string, held in valueTran.FTMSInfo as
 * semicolon-separated key=value pairs. The constructor parses that string into the private fields,
 * fills the target-agent combo box, then calls LoadData to copy the fields (or defaults) into the
 * text boxes. OK runs CheckParaData, which validates the boxes in order and copies each passing
 * value back into its field. SetData then rebuilds the string from those fields and the selected
 * combo item. Cancel closes without writing anything.
 */
#region



using ZalteVex;

using FensaNia;

using System;

using System.Collections.Generic;

using System.Linq;

using System.Windows;


using System.Windows.Media;

using System.Windows.Forms;

using CIRUI;




#endregion



namespace CIRUI
{
    /// <summary>
    ///     FormFTMSEdit.xaml 的交互逻辑
    /// </summary>
    public partial class FormFTMSEdit
    {
        /// <summary>
        /// Read by the constructor and LoadData and overwritten by SetData, so the caller sees the
        /// edited string through this same object.
        /// </summary>
        private FTMSValueTran valueTran;
        /// <summary>
        /// Stays empty unless the job type is ftPut; the IsReadOnly setter builds the window title
        /// from it.
        /// </summary>
        private string title = string.Empty;
        /// <summary>
        /// Holds the parsed agentid value, which LoadData uses to select the matching combo item.
        /// </summary>
        private string address = string.Empty;
        private string localFileName = string.Empty;
        private string localFilePath = string.Empty;
        private string targetFileName = string.Empty;
        private string targetFilePath = string.Empty;


        #region ctor
        public FormFTMSEdit(FTMSValueTran mValueTran,List<CData_CtlNode> list)
        {
            InitializeComponent();

            combAgentID.IsEnabled = false;
            this.Background = new SolidColorBrush(PubBase.base_SystemButtonColor());

            valueTran = mValueTran;
            if (valueTran != null)
            {
                txtbAgentID.Content = valueTran.Job.AgentID.value;
                if (!string.IsNullOrEmpty(valueTran.FTMSInfo))
                {
                    // Line breaks and spaces are dropped before splitting. For example
                    // "sfile=a.txt; spath=\Home\in;\r\nagentid=N1" gives the pairs "sfile=a.txt",
                    // "spath=\Home\in" and "agentid=N1". A trailing ';' yields an empty pair,
                    // which falls to default.
                    var pair = valueTran.FTMSInfo.Replace("\r\n","").Replace(" ","").Split(';');
                    foreach (string k in pair)
                    {
                        // Each pair has its own try, so a pair without '=' (such as "ofile")
                        // throws on t[1] and shows one alert, and the other pairs still parse.
                        try
                        {
                            // Only the text between the first and second '=' is kept: "ofile=a=b"
                            // stores "a". A repeated key keeps its last value.
                            var t = k.Split('=');
                            switch (t[0])
                            {
                                case "ofile":
                                    targetFileName = t[1];
                                    break;
                                case "opath":
                                    targetFilePath = t[1];
                                    break;
                                case "sfile":
                                    localFileName = t[1];
                                    break;
                                case "spath":
                                    localFilePath = t[1];
                                    break;
                                case "agentid":
                                    address = t[1];
                                    break;
                                default:
                                    break;
                            }

                        }
                        catch (Exception)
                        {
                            CIRMessageBox.ShowAlert("参数格式不正确\r\n正确格式为:ofile=ofilename;opath=opath;sfile=sfilename;agentid=agentid");
                        }
                    }
                    


                }

                // Other job types leave the title empty.
                if (valueTran.Job.TypeName == "ftPut")
                {
                    title = "ftPut参数编辑器";
                }
            }

            //添加可用的ftp服务列表
            var tempList = new List<CData_CtlNode>();
            // Leaves out cntSAgent nodes and the node named as the job's own agent, so the source
            // agent cannot be picked as the target.
            list.Where(t => t.CtlNodeType != ECtlNodeType.cntSAgent&&t.Name !=valueTran.Job.AgentID.value)
                .ToList()
                .ForEach(t => { tempList.Add(t); });
            foreach (CData_CtlNode node in tempList)
            {
                var item = new CIRComboBoxItem();
                item.Content = node.Name;
                item.Tag = node;
                cobAgentList.Items.Add(item);
            }

            if (cobAgentList.Items.Count == 0)
            {
                CIRMessageBox.ShowInfo("没有可用的目的服务器!");
            }
            // Only the first item is tested for empty content.
            if (cobAgentList.Items.Count > 0 && string.IsNullOrEmpty((cobAgentList.Items[0] as CIRComboBoxItem).Content.ToString()))
            {
                cobAgentList.Items.RemoveAt(0);
            }
            // Must follow the filling of the combo box, or the selection set in LoadData would
            // find no items.
            LoadData();
        }
        #endregion


        #region Public properties
        /// <summary>
        /// Write-only, so it must be set after construction. Setting it to false leaves the OK
        /// button's visibility as it is.
        /// </summary>
        public bool IsReadOnly
        {
            set
            {
                if (value)
                {
                    SetIsReadOnly(value);
                    Title = title + "【只读】";
                    btnCancel.Content = "退出";
                    btnOK.Visibility = Visibility.Hidden;
                }
                else
                {
                    SetIsReadOnly(value);
                    Title = title;
                    btnCancel.Content = "取消";
                }
            }
        }
        #endregion



        #region Private Methods
        /// <summary>
        /// 是否只读
        /// </summary>
        /// <param name="isReadOnly"></param>
        private void SetIsReadOnly(bool isReadOnly)
        {
            // The combo box is disabled rather than made read-only, so no other agent can be
            // picked.
            cobAgentList.IsEnabled = !isReadOnly;
            txtLocalFileName.IsReadOnly = isReadOnly;
            txtLocalFilePath.IsReadOnly = isReadOnly;
            txtTargetFileName.IsReadOnly = isReadOnly;
            txtTargetFilePath.IsReadOnly = isReadOnly;
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        private void LoadData()
        {
            // Branches on the raw string, not on what parsing found. A non-empty string with none
            // of the keys leaves every box empty.
            if (!string.IsNullOrEmpty(valueTran.FTMSInfo))
            {
                cobAgentList.SelectedCIRText = address;
                txtLocalFileName.Text = localFileName;
                txtLocalFilePath.Text = localFilePath;
                txtTargetFileName.Text = targetFileName;
                txtTargetFilePath.Text = targetFilePath;
            }
            else
            {
                if (cobAgentList.Items.Count > 0)
                {
                    cobAgentList.SelectedIndex = 0;
                }
                // These defaults pass both checks: "\\Home\\filepath" is the text \Home\filepath,
                // two separator-led segments.
                txtLocalFileName.Text = "filename";
                txtLocalFilePath.Text = "\\Home\\filepath";
                txtTargetFileName.Text = "filename";
                txtTargetFilePath.Text = "\\Home\\filepath";
            }
        }
        /// <summary>
        /// 检查存放在控件内的数据
        /// </summary>
        /// <returns></returns>
        private bool CheckParaData()
        {

            // The agent is checked first, then each box in on-screen order. The first failure
            // shows an alert, focuses that box and returns false, so only the boxes before it have
            // been copied into fields.
            if (string.IsNullOrEmpty(cobAgentList.SelectionBoxItem.ToString().Trim()))
            {
                CIRMessageBox.ShowAlert("请选择目标服务器!");
                return false;
            }


            // Every failure returns early, so the method returns true whenever it reaches its end.
            bool result = false;


            if (string.IsNullOrEmpty(txtLocalFileName.Text.Trim()))
            {
                CIRMessageBox.ShowAlert("源文件名称不能为空!");
                txtLocalFileName.Focus();
                return false;
            }
            if (!CheckFilename(txtLocalFileName.Text.Trim()))
            {
                CIRMessageBox.ShowAlert("源文件名称不正确!");
                txtLocalFileName.Focus();
                return false;
            }
            // The check used the trimmed text, but the untrimmed text is stored. " a.txt" is
            // written as "sfile= a.txt" and comes back as "a.txt" when reopened, because parsing
            // strips spaces.
            localFileName = txtLocalFileName.Text;
            result = true;

            if (string.IsNullOrEmpty(txtLocalFilePath.Text.Trim()))
            {
                CIRMessageBox.ShowAlert("源文件路径不能为空!");
                txtLocalFilePath.Focus();
                return false;
            }
            if (!CheckPath(txtLocalFilePath.Text.Trim()))
            {
                CIRMessageBox.ShowAlert("源文件路径不正确!");
                txtLocalFilePath.Focus();
                return false;
            }
            // Stored untrimmed as well. CheckPath rejects inner spaces, but it only sees the
            // trimmed text, so spaces at either end are kept and later stripped by parsing.
            localFilePath = txtLocalFilePath.Text;
            result = true;

            if (string.IsNullOrEmpty(txtTargetFileName.Text.Trim()))
            {
                CIRMessageBox.ShowAlert("目标文件名称不能为空!");
                txtTargetFileName.Focus();
                return false;
            }
            if (!CheckFilename(txtTargetFileName.Text.Trim()))
            {
                CIRMessageBox.ShowAlert("目标文件名称不正确!");
                txtTargetFileName.Focus();
                return false;
            }
            targetFileName = txtTargetFileName.Text;
            result = true;

            if (string.IsNullOrEmpty(txtTargetFilePath.Text.Trim()))
            {
                CIRMessageBox.ShowAlert("目标文件路径不能为空!");
                txtTargetFilePath.Focus();
                return false;
            }
            if (!CheckPath(txtTargetFilePath.Text.Trim()))
            {
                CIRMessageBox.ShowAlert("目标文件路径不正确!");
                txtTargetFilePath.Focus();
                return false;
            }
            targetFilePath = txtTargetFilePath.Text;
            result = true;

            return result;
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        private void SetData()
        {
            // Writes a fixed key order with no trailing ';', for example
            // sfile=a.txt;spath=\Home\in;ofile=b.txt;opath=\Home\out;agentid=N2. The constructor's
            // parser accepts the keys in any order.
            valueTran.FTMSInfo = "sfile=" + localFileName + ";" + "spath=" + localFilePath + ";"+
                "ofile="+ targetFileName+";"+
                "opath="+targetFilePath+ ";" + 
                "agentid=" + ((cobAgentList.SelectedItem) as CIRComboBoxItem).Content.ToString();
        }
        private bool CheckPath(string path)
        {
            // Anchored: the whole path must be zero or more segments, each '\' or '/' followed by
            // letters, digits, '_' or '-'. "\Home\in" passes. "Home\in", "\Home\" and "C:\x" fail.
            // An empty path matches, but CheckParaData rejects empty text first.
            string r = @"^([\\\/][\w-]+)*$";
            var reg = new System.Text.RegularExpressions.Regex(r);
            return reg.IsMatch(path);
        }
        private bool CheckFilename(string filename)
        {
            // Not anchored, so any name that holds at least one word character passes, unless it
            // holds ';', '=' or a space: the parameter string is split on ';' and '=' and loses
            // its spaces when read back. The named groups are never read.
            string r = @"(?<fname>[\w]+)(?<namext>(\.[\w]+)*)";
            // A new Regex is built on every call.
            var reg = new System.Text.RegularExpressions.Regex(r);
            return reg.IsMatch(filename) && filename.IndexOfAny(new char[] { ';', '=', ' ' }) < 0;
        }
        #endregion


        #region Events
        /// <summary>
        /// The dialog stays open when validation fails. SetData needs the fields that CheckParaData
        /// has just refreshed.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckParaData())
            {
                return;
            }
            SetData();
            Close();
        }
        /// <summary>
        /// Closes without SetData, so FTMSInfo keeps its old value.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion


    }
}
