/*
 * Hosts group and user management as two tabs, each filled with its own control, created once when
 * the page is built.
 */
using CIRUI;
using System.Windows;
using System.Windows.Controls;
using CIRComm;
using FensaNia;
using ZalteVex;
namespace Manager
{
    /// <summary>
    /// GroupUser.xaml 的交互逻辑
    /// </summary>
    public partial class GroupUser : Page
    {

        UserControlGroup mUserControlGroup = null;
        UserControlUser mUserControlUser = null;
        public GroupUser()
        {
            InitializeComponent();
            // InitializeComponent must run first so that tabGroup and tabUser exist before their
            // content is set.
            mUserControlGroup = new UserControlGroup();
            tabGroup.Content = mUserControlGroup;
            
            mUserControlUser = new UserControlUser();
            tabUser.Content = mUserControlUser;
        }


        
    }
}
