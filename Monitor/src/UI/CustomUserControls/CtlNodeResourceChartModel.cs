/*
 * Builds the data for a three-bar resource chart from CPU, memory and disk percentages clamped to
 * 0–100. Each bar is a CtlNodeResourceChartModelData that raises PropertyChanged when its
 * properties change. Setting Value also picks the bar's brush from threshold bands, so a binding
 * receives both the new value and the new brush.
 */
using System.Collections.ObjectModel;

namespace Monitor.UI.CustomUserControls
{
    public class CtlNodeResourceChartModel
    {
        public ObservableCollection<CtlNodeResourceChartModelData> Data { get; set; }

        public CtlNodeResourceChartModel(float cpu, float rem, float hhd)
        {

            // Clamping here turns out-of-range readings such as -5 or 130 into 0 or 100 before
            // they reach the bars.
            if (cpu < 0.0f) { cpu = 0.0f; }
            if (cpu > 100.0f) { cpu = 100.0f; }
            if (rem < 0.0f) { rem = 0.0f; }
            if (rem > 100.0f) { rem = 100.0f; }
            if (hhd < 0.0f) { hhd = 0.0f; }
            if (hhd > 100.0f) { hhd = 100.0f; }
            // The order of the entries sets the bar order: CPU first, then memory, then disk.
            Data = new ObservableCollection<CtlNodeResourceChartModelData>
            {
                new CtlNodeResourceChartModelData() 
                {
                    Name = "CPU", Value = cpu
                },
                new CtlNodeResourceChartModelData() 
                {
                    Name = "内存", Value = rem
                },
                new CtlNodeResourceChartModelData() 
                {
                    Name = "硬盘", Value = hhd
                }
            };
        }

        public class CtlNodeResourceChartModelData : System.ComponentModel.INotifyPropertyChanged
        {
            private string name;
            private float val;
            private System.Windows.Media.Brush color;

            public float Value
            {
                get
                {
                    return val;
                }
                set
                {
                    if (value > 100.0f) { value = 100.0f; }
                    else if (value < 0.0f) { value = 0.0f; }
                    // Casting to int drops the fraction, so 57.9 is stored as 57. SetColor runs
                    // after this line and reads the stored value, not the raw input.
                    val = (int)value;
                    NotifyPropertyChanged("Value");
                    SetColor();
                }
            }

            public string Name
            {
                get { return name; }
                set
                {
                    name = value;
                    NotifyPropertyChanged("Name");
                }
            }

            public System.Windows.Media.Brush MyColor
            {
                get { return color; }
                set { color = value; NotifyPropertyChanged("MyColor"); }
            }


            /// <summary>
            /// Picks one of three bands from the stored value: below 40 gets the first brush, 40 up
            /// to just under 80 the second, and 80 to 100 the third. For example, 79 falls in the
            /// second band and 80 in the third.
            /// </summary>
            private void SetColor()
            {
                if (this.Value < 40.0f)
                {
                    MyColor = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("#00B150");
                }
                else if (this.Value < 80.0f)
                {
                    MyColor = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("#F17024");
                }
                else
                {
                    MyColor = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("#F93842");
                }
            }

            public CtlNodeResourceChartModelData()
            {
                // Gives a new bar the lowest band's brush so it can be drawn before Value is first
                // set.
                MyColor = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("#00B150");
            }

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            private void NotifyPropertyChanged(string property)
            {
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
                }
            }
        }
    }
}
