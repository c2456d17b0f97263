// Stands in for AvalonDock 1.x: the docking manager, its panes and contents (tabs), as the Author uses them.
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace AvalonDock
{
    public enum AnchorStyle { Right }

    /// <summary>
    /// Only two states exist here; AvalonDock 1.x also has floating, auto-hide and document states.
    /// </summary>
    public enum DockableContentState { Hidden, Docked }

    /// <summary>Holds the layout (Content); without one, a document pane beside a right-hand pane is made on first Show.</summary>
    public class DockingManager : ContentControl
    {
        private ManagedContent activeContent;

        public event EventHandler ActiveContentChanged;

        public ManagedContent ActiveContent
        {
            get { return activeContent; }
            internal set
            {
                if (activeContent == value) return;
                activeContent = value;
                ActiveContentChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Puts the content in the first pane of its kind (documents in a DocumentPane, others in a DockablePane).</summary>
        internal void Place(ManagedContent content)
        {
            content.Manager = this;
            if (content.Parent is Pane) return;
            if (Content == null)
            {
                var side = new DockablePane { Width = 300 };
                var panel = new DockPanel();
                DockPanel.SetDock(side, Dock.Right);
                panel.Children.Add(side);
                panel.Children.Add(new DocumentPane());
                Content = panel;
            }
            var pane = Find(this, content is DocumentContent ? typeof(DocumentPane) : typeof(DockablePane)) ?? Find(this, typeof(Pane));
            if (pane == null) throw new InvalidOperationException("No pane for " + content.Name);
            pane.Items.Add(content);
        }

        private Pane Find(DependencyObject o, Type kind)
        {
            if (kind.IsInstanceOfType(o)) return (Pane)o;
            if (o is DockingManager && o != this) return null;
            foreach (var child in LogicalTreeHelper.GetChildren(o).OfType<DependencyObject>())
            {
                var pane = Find(child, kind);
                if (pane != null) return pane;
            }
            return null;
        }
    }

    /// <summary>A tab strip of contents; selecting a tab makes it the manager's active content.</summary>
    public class Pane : TabControl
    {
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            var content = SelectedItem as ManagedContent;
            if (content != null && content.Manager != null)
                content.Manager.ActiveContent = content;
        }

        /// <summary>Shows the pane only while it has a visible content, and keeps a visible one selected.</summary>
        internal void Refresh()
        {
            var shown = Items.OfType<ManagedContent>().Where(c => c.Visibility == Visibility.Visible).ToList();
            Visibility = shown.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (!shown.Contains(SelectedItem)) SelectedItem = shown.FirstOrDefault();
        }
    }

    public class DocumentPane : Pane { }

    public class DockablePane : Pane { }

    /// <summary>Lays its children side by side (Horizontal) or stacked, sharing the space equally.</summary>
    public class ResizingPanel : Panel
    {
        public Orientation Orientation { get; set; }

        /// <summary>
        /// No splitters are added between children here, whereas AvalonDock's ResizingPanel inserts
        /// draggable splitters and honours each child's ResizeWidth or ResizeHeight.
        /// </summary>
        protected override Size MeasureOverride(Size available)
        {
            foreach (UIElement child in InternalChildren)
                child.Measure(Part(available));
            return new Size(double.IsInfinity(available.Width) ? 0 : available.Width, double.IsInfinity(available.Height) ? 0 : available.Height);
        }

        protected override Size ArrangeOverride(Size final)
        {
            var part = Part(final);
            for (int i = 0; i < InternalChildren.Count; i++)
                InternalChildren[i].Arrange(Orientation == Orientation.Horizontal
                    ? new Rect(i * part.Width, 0, part.Width, part.Height)
                    : new Rect(0, i * part.Height, part.Width, part.Height));
            return final;
        }

        private Size Part(Size s)
        {
            int n = Math.Max(1, InternalChildren.Count);
            return Orientation == Orientation.Horizontal ? new Size(s.Width / n, s.Height) : new Size(s.Width, s.Height / n);
        }
    }

    /// <summary>A tab shown by a DockingManager: shown, hidden, activated and closed.</summary>
    public abstract class ManagedContent : TabItem
    {
        public DockingManager Manager { get; internal set; }

        public event EventHandler Closed;

        public void Show(DockingManager manager)
        {
            manager.Place(this);
            Visibility = Visibility.Visible;
            (Parent as Pane)?.Refresh();
            SetState(DockableContentState.Docked);
        }

        public void Hide()
        {
            Visibility = Visibility.Collapsed;
            (Parent as Pane)?.Refresh();
            SetState(DockableContentState.Hidden);
        }

        public void Activate()
        {
            IsSelected = true;
            if (Manager != null) Manager.ActiveContent = this;
        }

        /// <summary>Removes the content from its pane unless a Closing handler cancels.</summary>
        public bool Close()
        {
            if (!OnClosing()) return false;
            var pane = Parent as Pane;
            pane?.Items.Remove(this);
            pane?.Refresh();
            if (Manager != null && Manager.ActiveContent == this) Manager.ActiveContent = null;
            Closed?.Invoke(this, EventArgs.Empty);
            return true;
        }

        protected virtual bool OnClosing() { return true; }

        internal virtual void SetState(DockableContentState state) { }
    }

    public class DocumentContent : ManagedContent
    {
        public event EventHandler<CancelEventArgs> Closing;

        /// <summary>The tab's header shows its title and a close button (ApplicationCommands.Close), which closes the document.</summary>
        public DocumentContent()
        {
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, (s, e) => Close()));
            var title = new FrameworkElementFactory(typeof(TextBlock));
            title.SetBinding(TextBlock.TextProperty, new Binding());
            var close = new FrameworkElementFactory(typeof(Button));
            close.SetValue(ContentControl.ContentProperty, "x");
            close.SetValue(ButtonBase.CommandProperty, ApplicationCommands.Close);
            close.SetValue(MarginProperty, new Thickness(6, 0, 0, 0));
            var header = new FrameworkElementFactory(typeof(StackPanel));
            header.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            header.AppendChild(title);
            header.AppendChild(close);
            HeaderTemplate = new DataTemplate { VisualTree = header };
        }

        protected override bool OnClosing()
        {
            var e = new CancelEventArgs();
            Closing?.Invoke(this, e);
            return !e.Cancel;
        }
    }

    public class DockableContent : ManagedContent
    {
        public static readonly RoutedEvent StateChangedEvent = EventManager.RegisterRoutedEvent(
            "StateChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(DockableContent));

        public DockableContentState State { get; private set; } = DockableContentState.Docked;

        public event RoutedEventHandler StateChanged
        {
            add { AddHandler(StateChangedEvent, value); }
            remove { RemoveHandler(StateChangedEvent, value); }
        }

        /// <summary>
        /// The anchor is ignored here, and the content goes into the first dockable pane, whereas
        /// AvalonDock docks it on the side the anchor names.
        /// </summary>
        public void Show(DockingManager manager, AnchorStyle anchor)
        {
            Show(manager);
        }

        internal override void SetState(DockableContentState state)
        {
            if (State == state) return;
            State = state;
            RaiseEvent(new RoutedEventArgs(StateChangedEvent, this));
        }
    }
}
