/*
 * Keeps an observable list of CData_Para rows bound to a grid and provides add, modify, delete and
 * select operations keyed by parameter name. GetByName returns the first row with a matching name
 * by linear scan, and Add and Modify refuse a name that is already present. Setting
 * DataContainer_Para replaces the whole list with new CData_Para objects, each created with a null
 * parent from the container's values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using ZalteVex;
namespace Designer
{
    public partial class VariableGrid : UserControl
    {
        ObservableCollection<CData_Para> mShowList = new ObservableCollection<CData_Para>();

        public VariableGrid()
        {
            InitializeComponent();
            // Binding the grid to the collection means rows added or removed through the methods
            // below appear in the grid without any further refresh call.
            VarialbeTableGrid.DataContext = ShowList;
        }

        CData_Para GetByName(string name)
        {
            for (int i = 0; i < mShowList.Count; i++)
            {
                if (mShowList[i].ParaName == name)
                {
                    return mShowList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// True only when all five fields match; Modify treats that as success with nothing to
        /// change.
        /// </summary>
        bool ComparePara(CData_Para modiobject, StructPara para)
        {
            if (modiobject.IsEncryption == para.IsEncryption
                && modiobject.ParaName == para.ParaName
                && modiobject.ParaValue == para.ParaValue
                && modiobject.Type == para.ParaType
                && modiobject.Desc == para.Desc
                )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false when the new name belongs to another row, or when modiobject is not the
        /// row GetByName finds under its own name, for example when it is not in the list. A
        /// changed value on a comm or date parameter triggers an alert before the update. For
        /// example, renaming row 3 from A to B with no B present removes it, updates its fields,
        /// reinserts it at 3 and selects row 3.
        /// </summary>
        public bool Modify(CData_Para modiobject, StructPara para)
        {
            if (ComparePara(modiobject, para))
            {
                return true;
            }
            CData_Para tempCData_Para = GetByName(modiobject.ParaName);
            if (modiobject.ParaName != para.ParaName)
            {
                if (GetByName(para.ParaName) != null)
                {
                    return false;
                }
            }
            if (tempCData_Para != modiobject)
            {
                return false;
            }
            if (para.ParaType == ParaType.comm || para.ParaType == ParaType.date)
            {
                if (modiobject.ParaValue != para.ParaValue)
                {
                    FensaNia.CIRMessageBox.ShowAlert("请注意！普通变量或逻辑日期一旦被引用运行后，变量值在Designer中修改无效，将由Monitor启动容器时决定！");
                }
            }
            // The index must be taken before Remove; removing and reinserting at the same position
            // makes the bound grid show the updated fields in place.
            int row = mShowList.IndexOf(modiobject);
            mShowList.Remove(modiobject);
            modiobject.ParaName = para.ParaName;
            modiobject.ParaValue = para.ParaValue;
            modiobject.Type = para.ParaType;
            modiobject.IsEncryption = para.IsEncryption;
            modiobject.Desc = para.Desc;
            mShowList.Insert(row, modiobject);
            VarialbeTableGrid.SelectedIndex = row;
            return true;
        }

        public bool Add(StructPara para)
        {
            if (GetByName(para.ParaName) != null)
            {
                return false;
            }
            CData_Para modiobject = new CData_Para(null, para);
            mShowList.Add(modiobject);
            return true;
        }

        /// <summary>
        /// Same duplicate rule as the other Add overload, but returns the created row, or null when
        /// the name is already taken.
        /// </summary>
        public bool Add(StructPara para, out CData_Para mCData_Para)
        {
            if (GetByName(para.ParaName) != null)
            {
                mCData_Para = null;
                return false;
            }
            CData_Para modiobject = new CData_Para(null, para);
            mShowList.Add(modiobject);
            mCData_Para = modiobject;
            return true;
        }

        /// <summary>
        /// After removal the old selected index is restored; if that leaves no selection, the row
        /// before is chosen. For example, with 5 rows and row 4 selected, deleting it leaves no row
        /// 4, so row 3 is selected.
        /// </summary>
        public bool Delete(string paraname)
        {
            int index = VarialbeTableGrid.SelectedIndex;
            CData_Para Tempobject = GetByName(paraname);
            if (Tempobject == null)
            {
                return false;
            }
            mShowList.Remove(Tempobject);
            VarialbeTableGrid.SelectedIndex = index;
            if (VarialbeTableGrid.SelectedIndex == -1 && index > 0)
            {
                VarialbeTableGrid.SelectedIndex = index - 1;
            }
            return true;
        }

        public int SelectedIndex
        {
            get
            {
                return VarialbeTableGrid.SelectedIndex;
            }
            set
            {
                VarialbeTableGrid.SelectedIndex = value;
            }
        }

        public ObservableCollection<CData_Para> ShowList
        {
            get
            {
                return mShowList;
            }
        }

        /// <summary>
        /// Selects the first row whose name matches, and falls back to row 0 when there is none.
        /// </summary>
        public void select(string paraName)
        {
            CData_Para tmp = mShowList.FirstOrDefault(c => c.ParaName == paraName);
            if (tmp != null)
            {
                VarialbeTableGrid.SelectedItem = tmp;
            }
            else
            {
                VarialbeTableGrid.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Setter only: it clears the list and adds one new row per container entry, copying the
        /// five fields through a StructPara.
        /// </summary>
        public CDataContainer_Para DataContainer_Para
        {
            set
            {
                mShowList.Clear();
                StructPara para = new StructPara();
                for (int i = 0; i < value.List.Count; i++)
                {
                    para.IsEncryption = value.List[i].IsEncryption;
                    para.ParaName = value.List[i].ParaName;
                    para.ParaType = value.List[i].Type;
                    para.ParaValue = value.List[i].ParaValue;
                    para.Desc = value.List[i].Desc;
                    CData_Para modiobject = new CData_Para(null, para);
                    mShowList.Add(modiobject);
                }
            }
        }
    }
}
