/*
 * A plain list box, plus an item type that can refuse mouse selection and can swap its template
 * for a bare Border around a ContentPresenter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CIRUI
{
    /// <summary>
    /// 列表框
    /// </summary>
    public class CIRListBox : ListBox
    {
    }

    /// <summary>
    /// 列表项：CanSelected 为 false 时单击不选中；IsTransparent 时不画选中与悬停底色，只用 Background
    /// </summary>
    public class CIRListBoxItem : ListBoxItem
    {
        public CIRListBoxItem()
        {
            // Items are selectable by default.
            CanSelected = true;
        }

        public bool CanSelected { get; set; }

        public bool IsTransparent
        {
            set
            {
                // Setting false restores the template from the default style rather than keeping a
                // custom one.
                if (!value)
                {
                    ClearValue(TemplateProperty);
                    return;
                }
                FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
                // The Border takes the item's own Background through a template binding. No
                // triggers are added, so selection and hover produce no color change.
                border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
                border.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
                Template = new ControlTemplate(typeof(ListBoxItem)) { VisualTree = border };
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Skipping the base handler is what stops a left click from selecting the item; code
            // can still select it through IsSelected.
            if (CanSelected)
                base.OnMouseLeftButtonDown(e);
        }
    }
}
