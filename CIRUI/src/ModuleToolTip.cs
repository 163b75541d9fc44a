/*
 * A control that carries one text string, ContentText, stored in a dependency property so it can
 * take part in styling and binding, and filled from the constructor argument.
 */
namespace CIRUI
{
    using System.Windows;
    using System.Windows.Controls;
    using ZalteVex;

    public class ModuleToolTip : Control
    {
        // Using a DependencyProperty as the backing store for ContentText.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ContentTextProperty =
            DependencyProperty.Register("ContentText", typeof(string), typeof(ModuleToolTip));
        /// <summary>
        /// CLR wrapper over ContentTextProperty; WPF bindings and styles set the property directly
        /// and skip these accessors.
        /// </summary>
        public string ContentText
        {
            get { return (string)this.GetValue(ContentTextProperty); }
            set { this.SetValue(ContentTextProperty, value); }
        }

        public ModuleToolTip(string content)
        {
            this.ContentText = content;
            // Runs after ContentText is set, so a template, if one is found, is built with the
            // text already in place.
            base.ApplyTemplate();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }


    }
}
