/*
 * Wraps UserControlAppVariable in a 720 by 480 window whose title is passed to the base
 * constructor, and hands the current app to that control; the owner can switch the window to
 * read-only through IsReadOnly.
 */
using System.Windows;
using System.Windows.Controls;

using CIRComm;
using CIRUI;

namespace Designer.UI
{
    public class AppVariableDialogWindow : CIRWindowBase
    {
        #region 成员变量
        private UserControlAppVariable mUserControlAppVariable;
        #endregion

        #region 构造函数
        /// <summary>
        /// AppVariableDialogWindow构造函数
        /// </summary>
        /// <param name="currentApp">当前的App</param>
        public AppVariableDialogWindow(ZalteVex.CData_App currentApp)
            : base("工程变量窗口")
        {
            this.Width = 720;
            this.Height = 480;
            this.mUserControlAppVariable = new UserControlAppVariable(currentApp);
            this.Content = mUserControlAppVariable;
        }
        #endregion

        #region 属性
        public bool IsReadOnly
        {
            set
            {
                mUserControlAppVariable.IsReadOnly = value;
                // Setting true adds the read-only suffix to the title; setting false leaves the
                // title as it is.
                if (value)
                {
                    this.Title = "工程变量窗口【只读】";
                }
            }
        }
        #endregion
    }
}
