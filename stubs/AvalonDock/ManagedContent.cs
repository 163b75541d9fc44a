// Stand-in for AvalonDock, written for this project: the contents that the panes hold. Each one is
// its pane's tab (icon, title and a close button in the header) and shows its Content when selected.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace AvalonDock
{
    /// <summary>
    /// Only Docked, FloatingWindow and Hidden exist in this stub, so a DockableContent here is
    /// always in one of these three states; AvalonDock's DockableContentState has more values,
    /// among them AutoHide and DockableWindow.
    /// </summary>
    public enum DockableContentState
    {
        Docked,
        FloatingWindow,
        Hidden
    }

    /// <summary>
    /// Derives from TabItem in this stub and builds its own header of icon, title and close button;
    /// AvalonDock's ManagedContent derives from ContentControl instead.
    /// </summary>
    public abstract class ManagedContent : TabItem
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(ManagedContent));
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(ManagedContent));

        protected readonly StackPanel HeaderPanel = new StackPanel { Orientation = Orientation.Horizontal };

        protected ManagedContent()
        {
            var icon = new Image { Width = 16, Height = 16, Margin = new Thickness(0, 0, 4, 0) };
            icon.SetBinding(Image.SourceProperty, new Binding("Icon") { Source = this });
            var title = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            title.SetBinding(TextBlock.TextProperty, new Binding("Title") { Source = this });
            var close = new Button
            {
                Content = "×", Focusable = false, Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(3, 0, 3, 0),
                Background = Brushes.Transparent, BorderThickness = new Thickness(0)
            };
            close.Click += (s, e) => OnCloseButton();
            HeaderPanel.Children.Add(icon);
            HeaderPanel.Children.Add(title);
            HeaderPanel.Children.Add(close);
            Header = HeaderPanel;
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        internal Pane ContainerPane
        {
            get { return Parent as Pane; }
        }

        protected abstract void OnCloseButton();

        public void Show()
        {
            Show(null);
        }

        /// <summary>Makes the content visible and selects it in its pane.</summary>
        public virtual void Show(DockingManager manager)
        {
            Visibility = Visibility.Visible;
            var pane = ContainerPane;
            if (pane == null) return;
            pane.SelectedItem = this;
            if (pane is DockablePane) ((DockablePane)pane).UpdateVisibility();
        }

        /// <summary>Shows and selects the content, makes it the manager's active content and focuses it.</summary>
        public void Activate()
        {
            var pane = ContainerPane;
            if (pane == null) return;
            Show(pane.Manager);
            var manager = pane.Manager;
            if (manager != null) manager.ActiveContent = this;
            Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
            {
                var content = Content as UIElement;
                if (content == null || !(content.Focus() || content.MoveFocus(new TraversalRequest(FocusNavigationDirection.First))))
                    Focus();
            }));
        }
    }

    /// <summary>A tool content in a dockable pane: the close button hides it, Show brings it back.</summary>
    public class DockableContent : ManagedContent
    {
        private Window mFloatingWindow;

        public DockableContentState State { get; private set; }

        protected override void OnCloseButton()
        {
            Hide();
        }

        public void Hide()
        {
            if (mFloatingWindow != null) mFloatingWindow.Close();
            State = DockableContentState.Hidden;
            Visibility = Visibility.Collapsed;
            var pane = ContainerPane as DockablePane;
            if (pane == null) return;
            if (pane.SelectedItem == this) pane.SelectedItem = null;
            pane.UpdateVisibility();
        }

        public override void Show(DockingManager manager)
        {
            if (mFloatingWindow != null)
            {
                mFloatingWindow.Activate();
                return;
            }
            if (ContainerPane == null)
            {
                ShowAsFloatingWindow(manager, false);
                return;
            }
            State = DockableContentState.Docked;
            base.Show(manager);
        }

        /// <summary>Shows the content in a tool window of its own, owned by the manager's window.</summary>
        public void ShowAsFloatingWindow(DockingManager manager, bool dockableOnly)
        {
            if (mFloatingWindow != null)
            {
                mFloatingWindow.Activate();
                return;
            }
            if (ContainerPane != null) Hide();
            var body = Content;
            Content = null;
            mFloatingWindow = new Window
            {
                Title = Title, Content = body, WindowStyle = WindowStyle.ToolWindow, ShowInTaskbar = false,
                SizeToContent = SizeToContent.WidthAndHeight, MinWidth = MinWidth, MinHeight = MinHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = manager == null ? null : Window.GetWindow(manager)
            };
            mFloatingWindow.Closed += (s, e) =>
            {
                mFloatingWindow.Content = null;
                mFloatingWindow = null;
                Content = body;
                State = DockableContentState.Hidden;
            };
            State = DockableContentState.FloatingWindow;
            mFloatingWindow.Show();
        }
    }

    /// <summary>A document in the document pane: the close button and Close remove it (Closing may cancel).</summary>
    public class DocumentContent : ManagedContent
    {
        public static readonly DependencyProperty IsLockedProperty =
            DependencyProperty.Register("IsLocked", typeof(bool), typeof(DocumentContent));

        public event EventHandler<CancelEventArgs> Closing;
        public event EventHandler Closed;

        public DocumentContent()
        {
            // A padlock glyph before the title while the document is locked (read-only).
            var padlock = new TextBlock
            {
                Text = "\uE1F6", FontFamily = new FontFamily("Segoe UI Symbol"), Margin = new Thickness(0, 0, 3, 0),
                VerticalAlignment = VerticalAlignment.Center
            };
            padlock.SetBinding(VisibilityProperty, new Binding("IsLocked") { Source = this, Converter = new BooleanToVisibilityConverter() });
            HeaderPanel.Children.Insert(1, padlock);
        }

        public bool IsLocked
        {
            get { return (bool)GetValue(IsLockedProperty); }
            set { SetValue(IsLockedProperty, value); }
        }

        protected override void OnCloseButton()
        {
            Close();
        }

        public override void Show(DockingManager manager)
        {
            if (ContainerPane == null && manager != null)
            {
                var pane = manager.FindDocumentPane(manager);
                if (pane != null) pane.Items.Add(this);
            }
            base.Show(manager);
        }

        public void Close()
        {
            var e = new CancelEventArgs();
            if (Closing != null) Closing(this, e);
            if (e.Cancel) return;
            var pane = ContainerPane;
            if (pane != null) pane.Items.Remove(this);
            if (Closed != null) Closed(this, EventArgs.Empty);
        }
    }
}
