/*
 * Holds chart data. ChartItem is one category/value pair that notifies when its number changes.
 * ColumnBarModel turns a key/value list into one item per pair. JobStatePieModel creates a fixed
 * item for each monitor job state and exposes one count property per state, which reads or writes
 * the matching item. The DoubleClickCommand properties are only stored here.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using ZalteVex;

namespace Monitor.Model
{
    /// <summary>
    /// 图表的一项：分类名、数值，Tag 为双击时交给命令的对象
    /// </summary>
    public class ChartItem : INotifyPropertyChanged
    {
        private int mNumber;

        public string Category { get; set; }
        public object Tag { get; set; }

        public int Number
        {
            get { return mNumber; }
            set
            {
                // Raises Number on every set, even when the value is unchanged, so a bound chart
                // updates each time a counter is written.
                mNumber = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Number"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// 柱状图：每个(分类,数值)一根柱
    /// </summary>
    public class ColumnBarModel
    {
        public ObservableCollection<ChartItem> Items { get; private set; }
        public ICommand DoubleClickCommand { get; set; }

        public ColumnBarModel(List<KeyValuePair<string, int>> data)
        {
            Items = new ObservableCollection<ChartItem>();
            // Tag is the key itself. For example, the pair ("A", 5) becomes Category "A", Number 5
            // and Tag "A". Items keep the list's order.
            data.ForEach(c => Items.Add(new ChartItem() { Category = c.Key, Number = c.Value, Tag = c.Key }));
        }
    }

    /// <summary>
    /// 作业状态饼图：每个监控状态一块，Tag 为该状态
    /// </summary>
    public class JobStatePieModel
    {
        public ObservableCollection<ChartItem> Items { get; private set; }
        public ICommand DoubleClickCommand { get; set; }

        public JobStatePieModel()
        {
            Items = new ObservableCollection<ChartItem>();
            // Nine states in fixed order. The display text comes from each enum value's
            // description, and Tag keeps the enum value, which Item uses to find the slice.
            foreach (var state in new[] { EMoniJobStateType.Norun, EMoniJobStateType.WaitingUser, EMoniJobStateType.Waiting, EMoniJobStateType.Running,
                EMoniJobStateType.Error, EMoniJobStateType.Fail, EMoniJobStateType.Success, EMoniJobStateType.IgnoreErr, EMoniJobStateType.Other })
                Items.Add(new ChartItem() { Category = FensaNia.Extensions.GetDescription(state), Tag = state });
        }

        /// <summary>
        /// Scans the nine items linearly, comparing each Tag cast back to EMoniJobStateType. With
        /// the constructor's list, every Count_ property finds its item.
        /// </summary>
        private ChartItem Item(EMoniJobStateType state)
        {
            foreach (var c in Items)
                if ((EMoniJobStateType)c.Tag == state)
                    return c;
            return null;
        }

        public int Count_norun { get { return Item(EMoniJobStateType.Norun).Number; } set { Item(EMoniJobStateType.Norun).Number = value; } }
        public int Count_waitinguser { get { return Item(EMoniJobStateType.WaitingUser).Number; } set { Item(EMoniJobStateType.WaitingUser).Number = value; } }
        public int Count_waiting { get { return Item(EMoniJobStateType.Waiting).Number; } set { Item(EMoniJobStateType.Waiting).Number = value; } }
        public int Count_running { get { return Item(EMoniJobStateType.Running).Number; } set { Item(EMoniJobStateType.Running).Number = value; } }
        public int Count_error { get { return Item(EMoniJobStateType.Error).Number; } set { Item(EMoniJobStateType.Error).Number = value; } }
        public int Count_failed { get { return Item(EMoniJobStateType.Fail).Number; } set { Item(EMoniJobStateType.Fail).Number = value; } }
        public int Count_success { get { return Item(EMoniJobStateType.Success).Number; } set { Item(EMoniJobStateType.Success).Number = value; } }
        /// <summary>
        /// Count_warning maps to IgnoreErr and Count_failed to Fail; these property names differ
        /// from the enum names.
        /// </summary>
        public int Count_warning { get { return Item(EMoniJobStateType.IgnoreErr).Number; } set { Item(EMoniJobStateType.IgnoreErr).Number = value; } }
        public int Count_other { get { return Item(EMoniJobStateType.Other).Number; } set { Item(EMoniJobStateType.Other).Number = value; } }
    }
}
