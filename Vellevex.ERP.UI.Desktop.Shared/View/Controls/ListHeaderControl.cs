/*
 * A content control that adds a title, an icon shape and two extra content slots, one for actions
 * and one for filters, to its normal Content. Each slot copies ContentControl's own set of
 * content, template, template selector and string format, and the filters set is registered the
 * same way as the actions set. Every public property only wraps GetValue and SetValue on a static
 * DependencyProperty registered at the bottom, so values set in code, by binding or by style all
 * go through the dependency property system.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Vellevex.ERP.UI.Desktop.Shared.View.Controls;

public class ListHeaderControl : ContentControl
{
    /// <summary>
    /// Typed as object so the slot can hold either a UI element or a plain data object; it is null
    /// until set.
    /// </summary>
    public object ActionsPanel
    {
        get => GetValue(ActionsPanelProperty);
        set => SetValue(ActionsPanelProperty, value);
    }

    /// <summary>
    /// Bindable and Category only give information to designers and property grids, and they do not
    /// change how the property works at runtime.
    /// </summary>
    [Bindable(true)]
    [Category("Content")]
    public DataTemplate ActionsPanelTemplate
    {
        // The cast does not throw on the null default, because the registration fixes the type to
        // DataTemplate and only values of that type can be stored.
        get => (DataTemplate) GetValue(ActionsPanelTemplateProperty);
        set => SetValue(ActionsPanelTemplateProperty, value);
    }

    [Bindable(true)]
    [Category("Content")]
    public DataTemplateSelector ActionsPanelTemplateSelector
    {
        get => (DataTemplateSelector)GetValue(ActionsPanelTemplateSelectorProperty);
        set => SetValue(ActionsPanelTemplateSelectorProperty, value);
    }

    [Bindable(true)]
    [Category("Content")]
    public string? ActionsPanelStringFormat
    {
        // Null by default, unlike Title, which is why the wrapper is declared as string?.
        get => (string?) GetValue(ActionsPanelStringFormatProperty);
        set => SetValue(ActionsPanelStringFormatProperty, value);
    }

    public object FiltersPanel
    {
        get => GetValue(FiltersPanelProperty);
        set => SetValue(FiltersPanelProperty, value);
    }

    [Bindable(true)]
    [Category("Content")]
    public DataTemplate FiltersPanelTemplate
    {
        get => (DataTemplate) GetValue(FiltersPanelTemplateProperty);
        set => SetValue(FiltersPanelTemplateProperty, value);
    }

    [Bindable(true)]
    [Category("Content")]
    public DataTemplateSelector FiltersPanelTemplateSelector
    {
        get => (DataTemplateSelector)GetValue(FiltersPanelTemplateSelectorProperty);
        set => SetValue(FiltersPanelTemplateSelectorProperty, value);
    }

    [Bindable(true)]
    [Category("Content")]
    public string? FiltersPanelStringFormat
    {
        get => (string?)GetValue(FiltersPanelStringFormatProperty);
        set => SetValue(FiltersPanelStringFormatProperty, value);
    }

    public Geometry IconGeometry
    {
        get => (Geometry)GetValue(IconGeometryProperty);
        set => SetValue(IconGeometryProperty, value);
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }
    
    /// <summary>
    /// The static fields come after the wrappers but still run before any instance exists; no
    /// registration reads another, so their order does not matter.
    /// </summary>
    public static readonly DependencyProperty ActionsPanelProperty = DependencyProperty.Register(
        nameof(ActionsPanel), typeof(object), typeof(ListHeaderControl), new PropertyMetadata(null));

    public static readonly DependencyProperty ActionsPanelTemplateProperty = DependencyProperty.Register(
        nameof(ActionsPanelTemplate), typeof(DataTemplate), typeof(ListHeaderControl), new PropertyMetadata(null));

    public static readonly DependencyProperty ActionsPanelTemplateSelectorProperty = DependencyProperty.Register(
        nameof(ActionsPanelTemplateSelector), typeof(DataTemplateSelector), typeof(ListHeaderControl), new PropertyMetadata(null));

    public static readonly DependencyProperty ActionsPanelStringFormatProperty = DependencyProperty.Register(
        nameof(ActionsPanelStringFormat), typeof(string), typeof(ListHeaderControl), new PropertyMetadata(null));

    public static readonly DependencyProperty FiltersPanelProperty = DependencyProperty.Register(
        nameof(FiltersPanel), typeof(object), typeof(ListHeaderControl), new PropertyMetadata(null));

    public static readonly DependencyProperty FiltersPanelTemplateProperty = DependencyProperty.Register(
        nameof(FiltersPanelTemplate), typeof(DataTemplate), typeof(ListHeaderControl), new PropertyMetadata(null));

    public static readonly DependencyProperty FiltersPanelTemplateSelectorProperty = DependencyProperty.Register(
        nameof(FiltersPanelTemplateSelector), typeof(DataTemplateSelector), typeof(ListHeaderControl), new PropertyMetadata(null));

    public static readonly DependencyProperty FiltersPanelStringFormatProperty = DependencyProperty.Register(
        nameof(FiltersPanelStringFormat), typeof(string), typeof(ListHeaderControl), new PropertyMetadata(null));

    /// <summary>
    /// Geometry.Empty is the default instead of null, so the getter returns a geometry unless null
    /// is set on purpose; like any metadata default, this one value is shared by every instance.
    /// </summary>
    public static readonly DependencyProperty IconGeometryProperty = DependencyProperty.Register(
        nameof(IconGeometry), typeof(Geometry), typeof(ListHeaderControl), new PropertyMetadata(Geometry.Empty));

    /// <summary>
    /// Defaults to string.Empty, so the non-nullable wrapper returns "" rather than null until a
    /// title is set.
    /// </summary>
    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
        nameof(Title), typeof(string), typeof(ListHeaderControl), new PropertyMetadata(string.Empty));
}
