/****************************************************************/
using System.Windows.Controls;
using System.Windows.Media;
using AvalonDock;
using ZalteVex;
using CIRResources;
using CIRResources.SImageManager;
using System.Collections.Generic;
using FensaNia;
using System.Windows;

namespace Designer
{
    public class DockableContentNodeBox : DockableContent
    {
        /// <summary>
        /// Same list reference the caller passed in; JobTypeList hands it back without copying.
        /// </summary>
        private List<CData_JobType> jobTypeList;
        private UserControlNodeBox mUserControlNodeBox;
        private bool mIsShowNull = true;
        private UserControl nullUserControl = new UserControl() { Background = Brushes.White };

        public List<CData_JobType> JobTypeList
        {
            get { return jobTypeList; }
        }


        public bool IsShowNull
        {
            get { return mIsShowNull; }
            // True shows the help placeholder and false shows the node toolbox built in the
            // constructor.
            set
            {
                mIsShowNull = value;
                if (mIsShowNull)
                {
                    this.Content = nullUserControl;
                }
                else
                {
                    this.Content = mUserControlNodeBox;
                }
            }
        }

        /// <summary>
        /// Precondition: mJobTypeList must not be null, and the same list also feeds
        /// UserControlNodeBox.
        /// </summary>
        public DockableContentNodeBox(List<CData_JobType> mJobTypeList)
        {
            this.Title = "节点工具箱";
            this.Icon = ImageManager.CommonICON(ECommonICON.BMNodeBox).Source;
            // A null list throws CIRException after Title and Icon are set but before any content
            // exists.
            if (mJobTypeList == null)
                throw new CIRException("作业节点数据为空!");
            this.jobTypeList = mJobTypeList;

            // The placeholder is shown first, and the toolbox appears only once IsShowNull is set
            // to false.
            this.Content = this.nullUserControl;
            StackPanel stackPanel = new StackPanel();
            stackPanel.Margin = new Thickness(10);
            nullUserControl.Content = stackPanel;

            TextBlock tb31 = new TextBlock()
            {
                TextWrapping = TextWrapping.Wrap,
                Text = "此状态节点控件箱无可用节点控件，只有模块图形关系编辑时才有可选用节点控件。"
            };
            stackPanel.Children.Add(tb31);

            TextBlock tb32 = new TextBlock()
            {
                FontSize = 13,
                Text = "帮助提示：",
                Margin=new Thickness(0,10,0,0),
                FontWeight= FontWeights.Bold
                    
            };
            stackPanel.Children.Add(tb32);

            // tb31 is reused for a third text block; the first one is already in the panel, so
            // reassigning the variable does not remove it. The format fills {0} with the help
            // code's description and {1} with its integer value.
            tb31 = new TextBlock()
            {
                TextWrapping = TextWrapping.Wrap,
                Text = string.Format("{0}，关注微信公众号‘ BRABELIX ’输入 {1} 获取相关信息", CIRHelpCode.JobType.JoType_Desc.GetDescription(), (int)CIRHelpCode.JobType.JoType_Desc)
            };
            stackPanel.Children.Add(tb31);

            // Built eagerly from the same list, so setting IsShowNull to false needs no further
            // setup.
            this.mUserControlNodeBox = new UserControlNodeBox(mJobTypeList);

        }
    }//Class End

}//Namespace End
