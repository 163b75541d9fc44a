/*
 * Shows a module's job views side by side in a three-column grid: a relation view in column 0, a
 * 5-pixel splitter in column 1 and a node tree in column 2. The constructor builds all three and
 * gives both views one shared job context menu. MModul can then push a module into both views at
 * once. The two write-only visibility properties never remove controls; they only resize the
 * column definitions, and each ignores a value equal to the current one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalteVex;
using CIRComm;
using FensaNia;
using CIRUI;
namespace Monitor.UI
{
    public class GraphMoniPage : UserControl
    {
        ContextMenu mContextMenuGraphJob;
        CIRUI.UserControlModulJobNodeTree mJobNodeTree;
        CIRUI.UserControlModulJobRelation mJobRelation;

        /// <summary>
        /// Created with the default star width, so until MIsShowRelation changes it the relation
        /// column takes whatever space the splitter and tree columns leave.
        /// </summary>
        ColumnDefinition mColumnDefinitionRelation = new ColumnDefinition();
        ColumnDefinition mColumnDefinitionSplider = new ColumnDefinition() { Width = new GridLength(5) };
        ColumnDefinition mColumnDefinitionTree = new ColumnDefinition() { Width = new GridLength(240) };
        Grid grid = new Grid();
        /// <summary>
        /// Both flags start true to match the initial widths; the setters compare against them, so
        /// they must stay in step with the column widths.
        /// </summary>
        bool mIsShowTree = true;
        bool mIsShowRelation = true;
        public bool MIsShowTree
        {
            set
            {
                if (mIsShowTree != value)
                {
                    mIsShowTree = value;
                    // When the tree is shown with the relation hidden, it becomes 240* instead of
                    // 240 pixels; with the relation column at zero, that star width fills the
                    // whole grid.
                    if (mIsShowTree)
                    {
                        if (mIsShowRelation)
                        {
                            mColumnDefinitionSplider.Width = new GridLength(5);
                            mColumnDefinitionTree.Width = new GridLength(240);
                        }
                        else
                        {
                            mColumnDefinitionSplider.Width = new GridLength(0);
                            mColumnDefinitionTree.Width = new GridLength(240, GridUnitType.Star);
                        }
                    }
                    else
                    {
                        // Hiding the tree also zeroes the splitter, leaving only the relation
                        // column with any width.
                        mColumnDefinitionTree.Width = new GridLength(0);
                        mColumnDefinitionSplider.Width = new GridLength(0);
                    }
                }
            }
        }
        public bool MIsShowRelation
        {
            set
            {
                if (mIsShowRelation != value)
                {
                    mIsShowRelation = value;
                    if (mIsShowRelation)
                    {
                        // Only this setter ever resizes the relation column; at 5* next to a
                        // 240-pixel tree it takes the rest of the width.
                        mColumnDefinitionRelation.Width = new GridLength(5, GridUnitType.Star);
                        if (mIsShowTree)
                        {
                            mColumnDefinitionSplider.Width = new GridLength(5);
                            mColumnDefinitionTree.Width = new GridLength(240);
                        }
                        else
                        {
                            // With the tree hidden there is nothing beside the relation view, so
                            // both the splitter and the tree stay at zero.
                            mColumnDefinitionSplider.Width = new GridLength(0);
                            mColumnDefinitionTree.Width = new GridLength(0);
                        }
                    }
                    else
                    {
                        mColumnDefinitionRelation.Width = new GridLength(0);
                        mColumnDefinitionSplider.Width = new GridLength(0);
                        if (mIsShowTree)
                        {
                            
                            mColumnDefinitionTree.Width = new GridLength(240, GridUnitType.Star);
                        }
                        else
                        {
                            mColumnDefinitionTree.Width = new GridLength(0);
                        }
                    }
                }
            }
        }
        public UserControlModulJobRelation MJobRelation { get { return mJobRelation; } }
        public UserControlModulJobNodeTree MJobNodeTree { get { return mJobNodeTree; } }


        CData_Modul mModul;
        /// <summary>
        /// Relies on the constructor having created both views; it does not change the separate
        /// modul field set there.
        /// </summary>
        public CData_Modul MModul
        {
            get { return mModul; }   
            set
            {
                mModul = value;
                mJobNodeTree.MModul = mModul;
                mJobRelation.MModul = mModul;
            }
        }



        CData_Modul modul;
        public GraphMoniPage(CData_Modul modul)
        {
            this.modul = modul;

            this.Content = grid;
            grid.ColumnDefinitions.Add(mColumnDefinitionRelation);
            
            // The relation view gets a designer menu built from the module's parent's parent, so
            // modul and its Parent must not be null.
            ContextMenu designer = new TccCommandContextMenu(modul.Parent.Parent);
            mContextMenuGraphJob = new JobCommandContextMenu();
            mJobRelation = new UserControlModulJobRelation(mContextMenuGraphJob, designer,CIRGlobal.License.IsExpired);
            mJobRelation.SetValue(Grid.ColumnProperty, 0);
            mJobRelation.BorderThickness = new Thickness(1);
            mJobRelation.BorderBrush = Brushes.Gray;
            grid.Children.Add(mJobRelation);

            grid.ColumnDefinitions.Add(mColumnDefinitionSplider);

            // With ShowsPreview off, the columns resize live while the splitter is dragged.
            GridSplitter slip = new GridSplitter();
            slip.Width = 5;
            slip.Focusable = false;
            slip.VerticalAlignment = VerticalAlignment.Stretch;
            slip.HorizontalAlignment = HorizontalAlignment.Stretch;
            slip.Background = Brushes.LightGray;
            slip.ShowsPreview = false;
            slip.SetValue(Grid.ColumnProperty, 1);
            grid.Children.Add(slip);



            grid.ColumnDefinitions.Add(mColumnDefinitionTree);

            ContextMenu designerTree = new ContextMenuDesignerTree();


            // Reuses the same job context menu instance as the relation view.
            mJobNodeTree = new UserControlModulJobNodeTree(mContextMenuGraphJob, designerTree);
          
            mJobNodeTree.SetValue(Grid.ColumnProperty, 2);
            mJobNodeTree.IsAcceptDrag = false;
           

            grid.Children.Add(mJobNodeTree);


        }

      
    }
}
