// Stand-in for the GongSolutions.Wpf.DragDrop package (not served here): only the members the Vellevex files call.

using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop;

/// <summary>Handler of what is dragged over and dropped on an element.</summary>
public interface IDropTarget
{
    /// <summary>Sets Effects to allow the drop (left at None, it is refused).</summary>
    void DragOver(IDropInfo dropInfo);

    void Drop(IDropInfo dropInfo);
}

/// <summary>What is dragged (Data), the effects the handler allows and the adorner it wants on the target.</summary>
public interface IDropInfo
{
    object Data { get; }

    DragDropEffects Effects { get; set; }

    Type? DropTargetAdorner { get; set; }
}

public static class DropTargetAdorners
{
    public static Type Insert => typeof(DropTargetInsertionAdorner);
}

/// <summary>Frame drawn around the drop target while the drop is allowed.</summary>
public class DropTargetInsertionAdorner : Adorner
{
    public DropTargetInsertionAdorner(UIElement adornedElement) : base(adornedElement)
    {
        IsHitTestVisible = false;
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        drawingContext.DrawRectangle(null, new Pen(SystemColors.HighlightBrush, 2), new Rect(AdornedElement.RenderSize));
    }
}

/// <summary>
/// Attached properties of a drop target: with IsDropTarget set, what is dragged over or dropped on the element
/// goes to the DragOver and Drop of its DropHandler.
/// </summary>
public static class DragDrop
{
    public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
        "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDropTargetChanged));

    public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
        "DropHandler", typeof(IDropTarget), typeof(DragDrop));

    private static readonly DependencyProperty ShownAdornerProperty = DependencyProperty.RegisterAttached(
        "ShownAdorner", typeof(Adorner), typeof(DragDrop));

    public static bool GetIsDropTarget(UIElement element) => (bool)element.GetValue(IsDropTargetProperty);

    public static void SetIsDropTarget(UIElement element, bool value) => element.SetValue(IsDropTargetProperty, value);

    public static IDropTarget? GetDropHandler(UIElement element) => (IDropTarget?)element.GetValue(DropHandlerProperty);

    public static void SetDropHandler(UIElement element, IDropTarget? value) => element.SetValue(DropHandlerProperty, value);

    private static void OnIsDropTargetChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is not UIElement element)
        {
            return;
        }
        element.AllowDrop = (bool)e.NewValue;
        element.PreviewDragEnter -= Element_PreviewDragOver;
        element.PreviewDragOver -= Element_PreviewDragOver;
        element.PreviewDragLeave -= Element_PreviewDragLeave;
        element.PreviewDrop -= Element_PreviewDrop;
        if (element.AllowDrop)
        {
            element.PreviewDragEnter += Element_PreviewDragOver;
            element.PreviewDragOver += Element_PreviewDragOver;
            element.PreviewDragLeave += Element_PreviewDragLeave;
            element.PreviewDrop += Element_PreviewDrop;
        }
    }

    private static void Element_PreviewDragOver(object sender, DragEventArgs e)
    {
        var element = (UIElement)sender;
        if (GetDropHandler(element) is IDropTarget dropHandler)
        {
            var dropInfo = new DropInfo(e.Data);
            dropHandler.DragOver(dropInfo);
            e.Effects = dropInfo.Effects;
            e.Handled = dropInfo.Effects != DragDropEffects.None;
            ShowAdorner(element, e.Handled ? dropInfo.DropTargetAdorner : null);
        }
    }

    private static void Element_PreviewDragLeave(object sender, DragEventArgs e)
    {
        ShowAdorner((UIElement)sender, null);
    }

    private static void Element_PreviewDrop(object sender, DragEventArgs e)
    {
        var element = (UIElement)sender;
        ShowAdorner(element, null);
        if (GetDropHandler(element) is IDropTarget dropHandler)
        {
            var dropInfo = new DropInfo(e.Data);
            dropHandler.Drop(dropInfo);
            e.Effects = dropInfo.Effects;
            e.Handled = true;
        }
    }

    private static void ShowAdorner(UIElement element, Type? adornerType)
    {
        // A window has no adorner layer above it: its content gets the adorner.
        var adorned = element is Window { Content: UIElement content } ? content : element;
        var shown = (Adorner?)element.GetValue(ShownAdornerProperty);
        if (shown?.GetType() == adornerType || AdornerLayer.GetAdornerLayer(adorned) is not AdornerLayer layer)
        {
            return;
        }
        if (shown is not null)
        {
            layer.Remove(shown);
        }
        var adorner = adornerType is null ? null : (Adorner)Activator.CreateInstance(adornerType, adorned)!;
        if (adorner is not null)
        {
            layer.Add(adorner);
        }
        element.SetValue(ShownAdornerProperty, adorner);
    }

    private sealed class DropInfo : IDropInfo
    {
        public DropInfo(IDataObject data)
        {
            Data = data as DataObject ?? new DataObject(data);
        }

        public object Data { get; }

        public DragDropEffects Effects { get; set; }

        public Type? DropTargetAdorner { get; set; }
    }
}
