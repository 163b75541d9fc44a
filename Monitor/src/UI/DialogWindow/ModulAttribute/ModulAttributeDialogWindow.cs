/*
 * Shows a module's attributes in a 560 by 300 dialog by making the given CData_Modul the data
 * context of a single ModulAttribute control.
 */
using ZalteVex;
using CIRUI;
using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI.DialogWindow.ModulAttribute
{
    public class ModulAttributeDialogWindow : CIRWindowBase
    {
        private ModulAttribute mModulAttribute = new ModulAttribute();

        public ModulAttributeDialogWindow(CData_Modul modul) : base("模块属性窗口")
        {
            this.Height = 300;
            this.Width = 560;
            this.Content = mModulAttribute;

            mModulAttribute.DataContext = modul;
        }
    }
}
