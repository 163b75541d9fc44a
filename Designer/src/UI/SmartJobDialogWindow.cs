/*
 * Opens the AI smart job creation dialog at 860 by 560 and binds its content to a view model
 * holding the selectable job types and a search icon. The view model copies the job types from the
 * global job type container once, at construction, so later changes to that container do not
 * appear in the dialog.
 */
using System.Windows;
using System.Windows.Media;
using System.Collections.ObjectModel;
using FensaNia;
using ZalteVex;
using CIRComm;
using CIRResources;
using CIRUI.ZalteVexGrid;
using CIRUI;
using Designer.UI.DialogWindow.SmartJob;


namespace Designer.UI
{
    public class SmartJobDialogWindow : CIRWindowBase
    {
        private UserControlSmartJob userControl = null;
        private SmartJobViewModel viewModel = new SmartJobViewModel();

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="modul"></param>
        public SmartJobDialogWindow(CData_Modul modul)
            : base("AI-智能创建作业")
        {
            this.Width = 860;
            this.Height = 560;
            userControl = new UserControlSmartJob();
            this.Content = userControl;
            this.DataContext = viewModel;
        }
    }

    /// <summary>
    /// Supplies the dialog's bindings; it is set as the window's DataContext.
    /// </summary>
    public class SmartJobViewModel
    {
        /// <summary>
        /// 查询图标 
        /// </summary>
        public ImageSource ICONSearch { get; set; }
        /// <summary>
        /// 作业类型
        /// </summary>
        public ObservableCollection<CData_JobType> JobTypes { get; set; }

        public SmartJobViewModel()
        {
            JobTypes = new ObservableCollection<CData_JobType>();
            foreach (CData_JobType type in Global.ZalteVex.DataContainer_JobType.NodeJobTypeList)
            {
                // The begin and end types are left out of the list offered to the user.
                if (type.TypeName == "begin" || type.TypeName == "end")
                    continue;
                JobTypes.Add(type);
            }
            ICONSearch = CIRResources.SImageManager.ImageManager.CommonICON(ECommonICON.BMSearch).Source;
        }
    }
}
