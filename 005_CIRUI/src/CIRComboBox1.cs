using FensaNia;
using System.Windows.Controls;

namespace CIRUI
{
    /// <summary>
    /// Adds nothing to ComboBox beyond its own type name.
    /// </summary>
    public class CIRComboBox1 : ComboBox
    {
        public CIRComboBox1()
            : base()
        {

        }
    }
}
