/*
 * Hosts a property panel that shows one editor control under a one-line title box, choosing the
 * editor by the runtime type of the selected object. The constructor builds all six editors once
 * and sets each to grid row 1. It then lays out a two-row grid, with the title box in row 0 and
 * the empty-state editor below it. Setting SelectedObject passes the object to the matching
 * editor, rewrites the title and swaps the grid's second child. Refresh repeats that path for the
 * current object.
 */
using System.Windows;
using System.Windows.Controls;
using AvalonDock;
using System.Windows.Media;
using CIRUI;
using ZalteVex;
using CIRResources.SImageManager;
using System.Windows.Controls.Primitives;
using CIRResources;
using SImageManager = CIRResources.SImageManager;
namespace Designer
{
    /// <summary>
    /// 属性对话框
    /// </summary>
    public class DockableContentProperty : DockableContent
    {
        /// <summary>
        /// Each editor is created once in the constructor and reused; selecting a new object only
        /// changes which one is placed in the grid.
        /// </summary>
        private UserControlAppProperty appProperty;
        private UserControlFlowProperty flowProperty;
        private UserControlTimerProperty timerProperty;
        private UserControlModulProperty modulProperty;
        private UserControlJobNodeProperty jobProperty;
        private UserControlNullProperty nullProperty;
        /// <summary>
        /// 当前使用的属性对话框
        /// </summary>
        private System.Windows.Controls.UserControl control;
        /// <summary>
        /// 帮助替换属性对话框内容
        /// </summary>
        private System.Windows.Controls.Grid grid = new Grid();

        /// <summary>
        /// The setter tests types in a fixed order: CData_App, CData_Flow, CData_Job, CData_Modul.
        /// Anything else, including null, falls through to the empty-state editor.
        /// </summary>
        public object SelectedObject
        {
            get { return mSelectedObject; }
            set 
            {
                mSelectedObject = value;
                if (mSelectedObject is CData_App)
                {
                    appProperty.SelectedObject = mSelectedObject as CData_App;
                    box.Text = "应用工程属性-" + (mSelectedObject as CData_App).AppName;
                    if (!(control is UserControlAppProperty))
                        control = appProperty;
                }
                else if (mSelectedObject is CData_Flow)
                {
                    // Flows whose MFlowType is Timer use the timer editor; every other flow type
                    // shares the flow editor.
                    if ((mSelectedObject as CData_Flow).MFlowType == ETCCType.Timer)
                    {
                        timerProperty.SelectedObject = mSelectedObject as CData_Flow;
                        box.Text = "定时器属性-" + (mSelectedObject as CData_Flow).FlowName;
                        control = timerProperty;
                    }
                    else
                    {
                        flowProperty.SelectedObject = mSelectedObject as CData_Flow;
                        box.Text = "流程属性-" + (mSelectedObject as CData_Flow).FlowName;
                        control = flowProperty;
                    }
                }
                else if (mSelectedObject is CData_Job)
                {
                    if ((mSelectedObject as CData_Job) == null)
                        return;
                    jobProperty.SelectedObject = mSelectedObject as CData_Job;
                    // The comparison with "include" is exact and case-sensitive, so only that
                    // spelling gets the Include title prefix.
                    if ((mSelectedObject as CData_Job).TypeName == "include")
                        box.Text = "Include节点属性-" + (mSelectedObject as CData_Job).Name;
                    else
                        box.Text = "作业(组)节点属性-" + (mSelectedObject as CData_Job).Name;
                    if (!(control is UserControlJobNodeProperty))
                        control = jobProperty;
                }
                else if (mSelectedObject is CData_Modul)
                {
                    modulProperty.SelectedObject = mSelectedObject as CData_Modul;
                    box.Text = "流程模块属性-" + (mSelectedObject as CData_Modul).ModulName;
                    if (!(control is UserControlModulProperty))
                        control = modulProperty;
                }
                else
                {
                    // An unsupported object is discarded, so reading SelectedObject after such a
                    // set returns null.
                    mSelectedObject = null;
                    box.Text = "此状态无对象属性可显";
                    control = nullProperty;
                }
                // Index 1 is the editor because the constructor adds the title box first and the
                // editor second. Removing it and adding the chosen control keeps that order, even
                // when the same control is put back.
                grid.Children.RemoveAt(1);
                grid.Children.Add(control);
            }
        }
        private object mSelectedObject;

        PropertyTextBox box;
        public DockableContentProperty()
        {
            //应用工程
            appProperty = new UserControlAppProperty();
            // Row 1 is the star-sized content row below the title.
            appProperty.SetValue(Grid.RowProperty, 1);
            //流程
            flowProperty = new UserControlFlowProperty();
            flowProperty.SetValue(Grid.RowProperty, 1);
            //定时器
            timerProperty = new UserControlTimerProperty();
            timerProperty.SetValue(Grid.RowProperty, 1);
            //流程模块
            modulProperty = new UserControlModulProperty();
            modulProperty.SetValue(Grid.RowProperty, 1);
            //作业(组)
            jobProperty = new UserControlJobNodeProperty();
            jobProperty.SetValue(Grid.RowProperty, 1);
            //无属性显示
            nullProperty = new UserControlNullProperty();
            nullProperty.SetValue(Grid.RowProperty, 1);
            /*整体布局
             *  0|box
             *  1|control
             */

            //grid整体布局
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(33) });
            // Row 0 is a fixed 33 units for the title box, and row 1 takes all remaining height.
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });

            //添加标题栏
            box = new PropertyTextBox();
            box.Margin = new Thickness(2, 4, 3, 2);
            box.SetValue(Grid.RowProperty, 0);
            box.Text = "此状态无对象属性可显";

            control = nullProperty;

            // The order of these two adds matters, because the SelectedObject setter assumes the
            // title box is child 0.
            grid.Children.Add(box);
            grid.Children.Add(control);

            Content = grid;

            Background = Brushes.LightGray;
            Title = "属性窗口";
            Icon = (SImageManager.ImageManager.CommonICON(ECommonICON.BMProperty).Source);
            this.SetValue(Panel.ZIndexProperty, 1);
        }
        /// <summary>
        /// Assigning the property to itself reruns the setter, which pushes the same object into
        /// its editor again and rebuilds the title text, for example after a name change.
        /// </summary>
        public void Refresh()
        {
            SelectedObject = SelectedObject;
        }
        /// <summary>
        /// Returns whichever editor control is currently placed in row 1.
        /// </summary>
        public System.Windows.Controls.UserControl CurrPropertyFormt
        {
            get { return control; }
        }
    }
}
