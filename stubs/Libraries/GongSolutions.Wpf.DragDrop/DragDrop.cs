// Stand-in for GongSolutions.Wpf.DragDrop (as Kies uses it: DragInfo carries the source device's
// name), which no registry serves here. An element with DragDrop.IsDropTarget set hands WPF's
// DragOver and Drop to its IDropTarget (DropHandler, else the element's DataContext) as a
// DropInfo, and gives WPF back the effects the handler chose.
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDropTarget
    {
        void DragOver(DropInfo dropInfo);

        void Drop(DropInfo dropInfo);
    }

    /// <summary>
    /// What an internal drag carries about its source; put into the drag's data under its type.
    /// </summary>
    public class DragInfo
    {
        public object VisualSource { get; set; }

        public string DeviceName { get; set; }
    }

    /// <summary>
    /// Unlike the library's drop info, which also gives the target item, collection and insert
    /// index, this one gives only the data, the drag info and the nearest FrameworkElement under
    /// the pointer.
    /// </summary>
    public class DropInfo
    {
        public DropInfo(DragEventArgs e)
        {
            Data = e.Data;
            DragInfo = e.Data.GetData(typeof(DragInfo)) as DragInfo;
            Effects = DragDropEffects.None;

            DependencyObject target = e.OriginalSource as DependencyObject;
            while (target != null && !(target is FrameworkElement))
            {
                target = System.Windows.Media.VisualTreeHelper.GetParent(target);
            }
            ActualDropTarget = target;
        }

        public object Data { get; set; }

        public DragInfo DragInfo { get; private set; }

        public object ActualDropTarget { get; private set; }

        public DragDropEffects Effects { get; set; }
    }

    public static class DragDrop
    {
        public static readonly DependencyProperty IsDropTargetProperty =
            DependencyProperty.RegisterAttached("IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, IsDropTargetChanged));

        public static readonly DependencyProperty DropHandlerProperty =
            DependencyProperty.RegisterAttached("DropHandler", typeof(IDropTarget), typeof(DragDrop));

        public static bool GetIsDropTarget(UIElement target)
        {
            return (bool)target.GetValue(IsDropTargetProperty);
        }

        public static void SetIsDropTarget(UIElement target, bool value)
        {
            target.SetValue(IsDropTargetProperty, value);
        }

        public static IDropTarget GetDropHandler(UIElement target)
        {
            return (IDropTarget)target.GetValue(DropHandlerProperty);
        }

        public static void SetDropHandler(UIElement target, IDropTarget value)
        {
            target.SetValue(DropHandlerProperty, value);
        }

        private static void IsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = (UIElement)d;
            element.AllowDrop = (bool)e.NewValue;
            element.PreviewDragOver -= DropTarget_PreviewDragOver;
            element.PreviewDrop -= DropTarget_PreviewDrop;
            if ((bool)e.NewValue)
            {
                element.PreviewDragOver += DropTarget_PreviewDragOver;
                element.PreviewDrop += DropTarget_PreviewDrop;
            }
        }

        private static IDropTarget GetHandler(object sender)
        {
            UIElement element = (UIElement)sender;
            IDropTarget handler = GetDropHandler(element);
            if (handler == null)
            {
                FrameworkElement frameworkElement = element as FrameworkElement;
                handler = frameworkElement != null ? frameworkElement.DataContext as IDropTarget : null;
            }
            return handler;
        }

        private static void DropTarget_PreviewDragOver(object sender, DragEventArgs e)
        {
            IDropTarget handler = GetHandler(sender);
            if (handler == null)
            {
                return;
            }

            DropInfo dropInfo = new DropInfo(e);
            handler.DragOver(dropInfo);
            e.Effects = dropInfo.Effects;
            e.Handled = true;
        }

        private static void DropTarget_PreviewDrop(object sender, DragEventArgs e)
        {
            IDropTarget handler = GetHandler(sender);
            if (handler == null)
            {
                return;
            }

            DropInfo dropInfo = new DropInfo(e);
            handler.Drop(dropInfo);
            e.Effects = dropInfo.Effects;
            e.Handled = true;
        }
    }
}
