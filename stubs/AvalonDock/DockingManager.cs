// Stand-in for AvalonDock, written for this project: the docking manager, the resizing panels that
// lay out its panes side by side with splitters, and the panes (tab controls holding contents).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace AvalonDock
{
    /// <summary>Hosts the pane layout and tracks the active content and the active document.</summary>
    public class DockingManager : ContentControl
    {
        private ManagedContent mActiveContent;

        public event EventHandler ActiveContentChanged;

        public ManagedContent ActiveDocument { get; private set; }

        public ManagedContent ActiveContent
        {
            get { return mActiveContent; }
            set
            {
                if (mActiveContent == value) return;
                mActiveContent = value;
                var pane = value == null ? null : value.Parent as Pane;
                if (pane != null && pane.SelectedItem != value) pane.SelectedItem = value;
                if (value is DocumentContent) ActiveDocument = value;
                if (ActiveContentChanged != null) ActiveContentChanged(this, EventArgs.Empty);
            }
        }

        internal void DocumentSelected(ManagedContent doc)
        {
            ActiveDocument = doc;
            if (doc != null || mActiveContent is DocumentContent) ActiveContent = doc;
        }

        /// <summary>The content that receives keyboard focus (or whose pane does) becomes active.</summary>
        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnPreviewGotKeyboardFocus(e);
            ActivateAt(e.NewFocus as DependencyObject);
        }

        /// <summary>So does the content (or pane) pressed with the mouse, focusable or not.</summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            ActivateAt(e.OriginalSource as DependencyObject);
        }

        private void ActivateAt(DependencyObject element)
        {
            for (var d = element; d != null;
                 d = d is Visual ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d))
            {
                if (d is ManagedContent)
                {
                    ActiveContent = (ManagedContent)d;
                    return;
                }
                var pane = d as Pane;
                if (pane != null)
                {
                    if (pane.SelectedItem is ManagedContent) ActiveContent = (ManagedContent)pane.SelectedItem;
                    return;
                }
            }
        }

        internal DocumentPane FindDocumentPane(DependencyObject d)
        {
            if (d is DocumentPane) return (DocumentPane)d;
            foreach (var child in LogicalTreeHelper.GetChildren(d).OfType<DependencyObject>())
            {
                var pane = FindDocumentPane(child);
                if (pane != null) return pane;
            }
            return null;
        }
    }

    /// <summary>
    /// Lays its children out in a row (Horizontal) or a column (Vertical) with splitters between
    /// them; a child that holds the document pane gets three times the room of the others. Hidden
    /// children give up their room, and the panel hides itself when all of them are hidden.
    /// </summary>
    public class ResizingPanel : Grid
    {
        private List<UIElement> mParts;
        private readonly List<GridSplitter> mSplitters = new List<GridSplitter>();
        private readonly List<DefinitionBase> mDefs = new List<DefinitionBase>();
        private readonly Dictionary<int, GridLength> mSaved = new Dictionary<int, GridLength>();

        /// <summary>
        /// A plain property here, so it cannot be bound or styled. In AvalonDock, Orientation is a
        /// dependency property.
        /// </summary>
        public Orientation Orientation { get; set; }

        private bool Horizontal
        {
            get { return Orientation == Orientation.Horizontal; }
        }

        private DependencyProperty LengthProperty
        {
            get { return Horizontal ? ColumnDefinition.WidthProperty : RowDefinition.HeightProperty; }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            mParts = Children.OfType<UIElement>().ToList();
            for (int i = 0; i < mParts.Count; i++)
            {
                if (i > 0)
                {
                    var splitter = new GridSplitter
                    {
                        ResizeBehavior = GridResizeBehavior.PreviousAndNext,
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        VerticalAlignment = VerticalAlignment.Stretch,
                        Background = SystemColors.ControlBrush
                    };
                    if (Horizontal) splitter.Width = 5; else splitter.Height = 5;
                    AddDefinition(GridLength.Auto);
                    Place(splitter, 2 * i - 1);
                    Children.Add(splitter);
                    mSplitters.Add(splitter);
                }
                // In this stub a child's share is fixed when the panel is initialized: 3 star if
                // it holds the document pane, otherwise 1 star. AvalonDock sizes a resizing
                // panel's children by their ResizeWidth and ResizeHeight attached values instead.
                mDefs.Add(AddDefinition(new GridLength(HoldsDocuments(mParts[i]) ? 3 : 1, GridUnitType.Star)));
                Place(mParts[i], 2 * i);
            }
            Relayout();
        }

        private DefinitionBase AddDefinition(GridLength length)
        {
            if (Horizontal)
            {
                var c = new ColumnDefinition { Width = length };
                ColumnDefinitions.Add(c);
                return c;
            }
            var r = new RowDefinition { Height = length };
            RowDefinitions.Add(r);
            return r;
        }

        private void Place(UIElement element, int index)
        {
            element.SetValue(Horizontal ? ColumnProperty : RowProperty, index);
        }

        private static bool HoldsDocuments(UIElement e)
        {
            var panel = e as ResizingPanel;
            return e is DocumentPane || (panel != null && panel.Children.OfType<UIElement>().Any(HoldsDocuments));
        }

        internal void Relayout()
        {
            if (mParts == null) return;
            bool anyBefore = false;
            for (int i = 0; i < mParts.Count; i++)
            {
                bool visible = mParts[i].Visibility != Visibility.Collapsed;
                var length = (GridLength)mDefs[i].GetValue(LengthProperty);
                bool collapsed = length.IsAbsolute && length.Value == 0;
                if (!visible && !collapsed)
                {
                    mSaved[i] = length;
                    mDefs[i].SetValue(LengthProperty, new GridLength(0));
                }
                else if (visible && collapsed)
                {
                    mDefs[i].SetValue(LengthProperty, mSaved.ContainsKey(i) ? mSaved[i] : new GridLength(1, GridUnitType.Star));
                }
                if (i > 0) mSplitters[i - 1].Visibility = visible && anyBefore ? Visibility.Visible : Visibility.Collapsed;
                anyBefore |= visible;
            }
            var own = anyBefore ? Visibility.Visible : Visibility.Collapsed;
            if (Visibility != own)
            {
                Visibility = own;
                var parent = Parent as ResizingPanel;
                if (parent != null) parent.Relayout();
            }
        }
    }

    /// <summary>A tab control holding managed contents, one tab each.</summary>
    public abstract class Pane : TabControl
    {
        internal DockingManager Manager
        {
            get
            {
                DependencyObject d = this;
                while (d != null && !(d is DockingManager)) d = LogicalTreeHelper.GetParent(d);
                return (DockingManager)d;
            }
        }
    }

    /// <summary>Holds dockable contents (tabs at the bottom); it hides itself while none of them is shown.</summary>
    public class DockablePane : Pane
    {
        public DockablePane()
        {
            TabStripPlacement = Dock.Bottom;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            UpdateVisibility();
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            UpdateVisibility();
        }

        internal void UpdateVisibility()
        {
            var shown = Items.OfType<UIElement>().FirstOrDefault(c => c.Visibility != Visibility.Collapsed);
            if (shown != null && (!(SelectedItem is UIElement) || ((UIElement)SelectedItem).Visibility == Visibility.Collapsed))
                SelectedItem = shown;
            var own = shown == null ? Visibility.Collapsed : Visibility.Visible;
            if (Visibility == own) return;
            Visibility = own;
            var panel = Parent as ResizingPanel;
            if (panel != null) panel.Relayout();
        }
    }

    /// <summary>Holds the documents; the selected one is the manager's active document.</summary>
    public class DocumentPane : Pane
    {
        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (SelectedIndex < 0 && Items.Count > 0) SelectedIndex = Items.Count - 1;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            var manager = Manager;
            if (manager != null) manager.DocumentSelected(SelectedItem as ManagedContent);
        }
    }
}
