/*
 * Modal dialog that asks for the name and description of a new module in a given flow, prefilling
 * the name with the flow's next module name. The caller must open it with ShowDialog, because the
 * buttons set DialogResult, which WPF allows only on modal windows. After it returns true, the
 * caller reads the trimmed ModulName and ModulDesc.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using CIRUI;
using ZalteVex;
using FensaNia;
using CIRComm;

namespace Designer
{
    public class NewModulFromSelectedTextDialog : CIRWindowBase
    {
        public string ModulName
        {
            get
            {
                return userControl.mTextBoxNewItemName.Text.Trim();
            }
        }

        public string ModulDesc
        {
            get
            {
                return userControl.mTextBoxNewItemDesc.Text.Trim();
            }
        }

        UserControlNewModulFromSelectedText userControl = new UserControlNewModulFromSelectedText();

        public NewModulFromSelectedTextDialog(CData_Flow flow)
            : base("新建模块")
        {
            this.Height = 180;
            this.Width = 460;

            this.Content = userControl;

            //执行
            userControl.mTextBoxNewItemName.Text = flow.DataContainer_Modul.GetNewName();

            //消息绑定
            userControl.btnCancel.Click += new RoutedEventHandler(BtnCancel_Click);
            userControl.btnOk.Click += new RoutedEventHandler(BtnOk_Click);
        }

        void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            Close();
        }

        void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }

    }
}
