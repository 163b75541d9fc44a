/****************************************************************/
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CIRResources.SImageManager;
using CIRResources;
using CIRUI;
using ZalteVex;
using System.Collections.Generic;
using CIRComm;

namespace Designer
{
    /// <summary>
    /// Wrap panel that keeps at most one selected node button among those added through AddNode.
    /// </summary>
    public class MyWrapPanel : WrapPanel
    {
        public void AddNode(UserContrlNodeButton btn)
        {
            this.Children.Add(btn);
            btn.Click += new EventHandler(btn_Click);
        }

        /// <summary>
        /// Last clicked button in this panel. Each panel has its own, so a node in its category
        /// panel and its copy in the all-nodes panel are marked independently.
        /// </summary>
        private UserContrlNodeButton currbut;

        /// <summary>
        /// Deselects the previous button before selecting the sender, so clicking the same button
        /// twice leaves it selected.
        /// </summary>
        void btn_Click(object sender, EventArgs e)
        {
            if (sender is UserContrlNodeButton)
            {
                if (currbut != null)
                {
                    currbut.MNodeBoxButton.IsSelect = false;
                }
                currbut = sender as UserContrlNodeButton;
                currbut.MNodeBoxButton.IsSelect = true;
            }
        }

        public MyWrapPanel(string name)
        {
            this.Name = name;
            this.Margin = new Thickness(10, 10, 10, 10);
            this.Focusable = false;
        }

        void MyWrapPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is UserContrlNodeButton)
            {
                if (currbut != null)
                {
                    currbut.MNodeBoxButton.IsSelect = false;
                }
                currbut = e.Source as UserContrlNodeButton;
                currbut.MNodeBoxButton.IsSelect = true;
            }
        }
    }//Class End

    public class UserControlNodeBox : UserControl
    {
        MyWrapPanel WrapPanelAll = new MyWrapPanel("WrapPanelAll");
        MyWrapPanel WrapPanelGroup = new MyWrapPanel("WrapPanelGroup");
        MyWrapPanel WrapPanelSys = new MyWrapPanel("WrapPanelSys");
        MyWrapPanel WrapPanelUser = new MyWrapPanel("WrapPanelUser");
        /// <summary>
        /// Job types to list. It must not be null because AddJobNode enumerates it without a check;
        /// DockableContentNodeBox rejects null before building this control.
        /// </summary>
        List<CData_JobType> jobType;
        
        /// <summary>
        /// With flag 0, the method adds the button to ufgrid and then recurses once with flag 1 to
        /// put a second, separate button into WrapPanelAll; flags 1 and 2 stop after the first add.
        /// Separate instances are needed because a WPF element can have only one parent. For
        /// example, "serial" ends up in WrapPanelGroup and again in WrapPanelAll.
        /// </summary>
        private void AddOneNode(MyWrapPanel ufgrid, ImageSource source, string name, string tooltip, int flag)
        {
            UserContrlNodeButton btn = new UserContrlNodeButton(source, name);
            btn.MToolTip = tooltip;
            // The node name doubles as the element Name, so type names must be valid WPF element
            // names.
            btn.Name = name;
            ufgrid.AddNode(btn);
            if (flag == 1 || flag == 2)
            {
                return;
            }
            AddOneNode(WrapPanelAll, source, name, tooltip, 1);
        }

        private void AddGroupNode()
        {
            AddOneNode(WrapPanelGroup, ImageManager.GetJobRelationImageDefault(EJobNodeImageType.Serial).Source, "serial", "串行组节点", 0);
            AddOneNode(WrapPanelGroup, ImageManager.GetJobRelationImageDefault(EJobNodeImageType.Parallel).Source, "parallel", "并行组节点", 0);
        }

        private void AddJobNode()
        {
            foreach (CData_JobType one in jobType)
            {
                // Begin and end types are skipped, so they appear in no panel at all.
                if (one.TypeName == "end" || one.TypeName == "begin")//开始和结束不在工具栏显示节点
                    continue;
                // IsSysType picks the category panel, and every kept type also lands in
                // WrapPanelAll through AddOneNode.
                if (one.IsSysType)
                {
                    AddOneNode(WrapPanelSys,
                        one.RelationICONSource,
                        one.TypeName,
                        one.Description,
                        0);
                }
                else
                {
                    AddOneNode(WrapPanelUser,
                        one.RelationICONSource,
                        one.TypeName,
                        one.Description,
                        0);
                }
            }
        }

        public List<CData_JobType> JobTypeList
        {
            get { return jobType; }
        }

        /// <summary>
        /// Stacks four expanders in a vertical scroll area (user, system, group, all), and only the
        /// user expander starts open.
        /// </summary>
        public UserControlNodeBox(List<CData_JobType> mJobType)
        {
            this.jobType = mJobType;
            ScrollViewer scrollViewer = new ScrollViewer();
            scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            StackPanel stackPanel = new StackPanel();
            stackPanel.VerticalAlignment = VerticalAlignment.Stretch;
            scrollViewer.Content = stackPanel;
            scrollViewer.Focusable = false;

            Expander expander = new Expander();
            expander.Header = "自定义";
            expander.IsExpanded = true;
            expander.Focusable = false;
            expander.Content = this.WrapPanelUser;

            stackPanel.Children.Add(expander);

            expander = new Expander();
            expander.Header = "系统缺省";
            expander.Focusable = false;
            expander.Content = this.WrapPanelSys;
            stackPanel.Children.Add(expander);

            expander = new Expander();
            expander.Focusable = false;
            expander.Header = "串并组";
            expander.Content = this.WrapPanelGroup;
            stackPanel.Children.Add(expander);

            expander = new Expander();
            expander.Header = "平台所有节点";
            expander.Content = this.WrapPanelAll;
            expander.Focusable = false;
            stackPanel.Children.Add(expander);
            this.Content = scrollViewer;


            // Group nodes are added before job types, so WrapPanelAll lists serial and parallel
            // first, then the job types in list order.
            this.AddGroupNode();

            this.AddJobNode();
            this.Background = Brushes.White;
        }
    }
}//Namespace End
