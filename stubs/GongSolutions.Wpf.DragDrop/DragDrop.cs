// Stands in for GongSolutions.Wpf.DragDrop (old API): drag and drop of items handed to view-model handlers.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDragSource
    {
        void StartDrag(DragInfo dragInfo);
    }

    public interface IDropTarget
    {
        void DragOver(DropInfo dropInfo);
        void Drop(DropInfo dropInfo);
    }

    /// <summary>The item under the pointer when the drag began (null if none) and its collection; the
    /// handler sets Data and Effects to start the drag.</summary>
    public class DragInfo
    {
        public DragInfo(object sourceItem, IEnumerable sourceCollection)
        {
            SourceItem = sourceItem;
            SourceCollection = sourceCollection;
        }

        public object SourceItem { get; private set; }
        public IEnumerable SourceCollection { get; private set; }
        public object Data { get; set; }
        // Held as object: under Mono a class with a field of a WPF type fails to load.
        private object effects = DragDropEffects.None;
        public DragDropEffects Effects { get { return (DragDropEffects)effects; } set { effects = value; } }
    }

    /// <summary>The dragged data (the "DragDrop" format, else text) and the item under the pointer;
    /// the handler sets Effects (None by default) to accept.</summary>
    public class DropInfo
    {
        public DropInfo(object data, object targetItem)
        {
            Data = data;
            TargetItem = targetItem;
        }

        public object Data { get; private set; }
        public object TargetItem { get; private set; }
        private object effects = DragDropEffects.None;
        public DragDropEffects Effects { get { return (DragDropEffects)effects; } set { effects = value; } }
        /// <summary>
        /// This is stored but never read in this stub, so no adorner is drawn; the library shows
        /// the chosen adorner over the drop target.
        /// </summary>
        public DropTargetAdorners? DropTargetAdorner { get; set; }
    }

    public enum DropTargetAdorners { Highlight }

    /// <summary>Attached properties: IsDragSource/DragHandler start drags from an element's items,
    /// IsDropTarget/DropHandler take drops on them.</summary>
    public static class DragDrop
    {
        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, IsDragSourceChanged));
        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, IsDropTargetChanged));
        public static readonly DependencyProperty DragHandlerProperty = DependencyProperty.RegisterAttached(
            "DragHandler", typeof(IDragSource), typeof(DragDrop));
        public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
            "DropHandler", typeof(IDropTarget), typeof(DragDrop));

        public static bool GetIsDragSource(UIElement e) { return (bool)e.GetValue(IsDragSourceProperty); }
        public static void SetIsDragSource(UIElement e, bool value) { e.SetValue(IsDragSourceProperty, value); }
        public static bool GetIsDropTarget(UIElement e) { return (bool)e.GetValue(IsDropTargetProperty); }
        public static void SetIsDropTarget(UIElement e, bool value) { e.SetValue(IsDropTargetProperty, value); }
        public static IDragSource GetDragHandler(UIElement e) { return (IDragSource)e.GetValue(DragHandlerProperty); }
        public static void SetDragHandler(UIElement e, IDragSource value) { e.SetValue(DragHandlerProperty, value); }
        public static IDropTarget GetDropHandler(UIElement e) { return (IDropTarget)e.GetValue(DropHandlerProperty); }
        public static void SetDropHandler(UIElement e, IDropTarget value) { e.SetValue(DropHandlerProperty, value); }

        private static Point? dragStart;
        private static object dragItem;

        private static void IsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var el = (UIElement)d;
            el.PreviewMouseLeftButtonDown -= MouseDown;
            el.PreviewMouseMove -= MouseMove;
            if ((bool)e.NewValue)
            {
                el.PreviewMouseLeftButtonDown += MouseDown;
                el.PreviewMouseMove += MouseMove;
            }
        }

        private static void IsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var el = (UIElement)d;
            el.AllowDrop = (bool)e.NewValue;
            el.PreviewDragOver -= DragOver;
            el.PreviewDrop -= Drop;
            if ((bool)e.NewValue)
            {
                el.PreviewDragOver += DragOver;
                el.PreviewDrop += Drop;
            }
        }

        /// <summary>The data context of the element under the pointer, when it is not the source's own.</summary>
        private static object ItemAt(object sender, object originalSource)
        {
            var over = originalSource as FrameworkElement ?? (originalSource as FrameworkContentElement)?.Parent as FrameworkElement;
            var context = over?.DataContext;
            return context == (sender as FrameworkElement)?.DataContext ? null : context;
        }

        /// <summary>A press inside a text box or a document viewer selects text there and starts no drag.</summary>
        private static void MouseDown(object sender, MouseButtonEventArgs e)
        {
            dragStart = e.GetPosition((IInputElement)sender);
            dragItem = ItemAt(sender, e.OriginalSource);
            for (var o = e.OriginalSource as DependencyObject; o != null && o != sender; o = o is Visual ? VisualTreeHelper.GetParent(o) : LogicalTreeHelper.GetParent(o))
                if (o is TextBoxBase || o is FlowDocumentReader) dragStart = null;
        }

        private static void MouseMove(object sender, MouseEventArgs e)
        {
            if (dragStart == null || e.LeftButton != MouseButtonState.Pressed) return;
            var moved = e.GetPosition((IInputElement)sender) - dragStart.Value;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance) return;
            dragStart = null;
            var handler = GetDragHandler((UIElement)sender);
            // Without a DragHandler no drag starts here, whereas the library falls back to its
            // default drag handler.
            if (handler == null) return;
            var info = new DragInfo(dragItem, (sender as ItemsControl)?.Items);
            handler.StartDrag(info);
            if (info.Data != null && info.Effects != DragDropEffects.None)
                System.Windows.DragDrop.DoDragDrop((DependencyObject)sender, info.Data, info.Effects);
        }

        private static DropInfo DropInfoFor(object sender, DragEventArgs e)
        {
            object data = e.Data.GetDataPresent("DragDrop") ? e.Data.GetData("DragDrop")
                : e.Data.GetDataPresent(DataFormats.UnicodeText) ? e.Data.GetData(DataFormats.UnicodeText) : null;
            return new DropInfo(data, ItemAt(sender, e.OriginalSource));
        }

        private static void DragOver(object sender, DragEventArgs e)
        {
            var handler = GetDropHandler((UIElement)sender);
            // Without a DropHandler the drag is left unhandled here, whereas the library falls
            // back to its default drop handler.
            if (handler == null) return;
            var info = DropInfoFor(sender, e);
            handler.DragOver(info);
            e.Effects = info.Effects;
            e.Handled = true;
        }

        private static void Drop(object sender, DragEventArgs e)
        {
            var handler = GetDropHandler((UIElement)sender);
            if (handler == null) return;
            handler.Drop(DropInfoFor(sender, e));
            e.Handled = true;
        }
    }
}
