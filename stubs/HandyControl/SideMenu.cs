// Stand-in for the HandyControl package (not served here): only the members the Vellevex files call.

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using HandyControl.Data;

namespace HandyControl.Controls;

/// <summary>
/// Menu of <see cref="SideMenuItem"/>s. A click on an item without sub-items raises <see cref="SelectionChanged"/>
/// with the item as Info; a click on a header opens or closes its sub-items.
/// </summary>
public class SideMenu : ItemsControl
{
    public static readonly DependencyProperty ExpandModeProperty = DependencyProperty.Register(
        nameof(ExpandMode), typeof(ExpandMode), typeof(SideMenu), new PropertyMetadata(ExpandMode.ShowOne, (sender, _) => ((SideMenu)sender).ApplyExpandMode()));

    /// <summary>ShowAll opens every header; ShowOne opens only the selected header, and one header at a time.</summary>
    public ExpandMode ExpandMode
    {
        get => (ExpandMode)GetValue(ExpandModeProperty);
        set => SetValue(ExpandModeProperty, value);
    }

    public event EventHandler<FunctionEventArgs<object>>? SelectionChanged;

    internal void OnItemClicked(SideMenuItem menuItem)
    {
        if (!menuItem.HasItems)
        {
            SelectionChanged?.Invoke(this, new FunctionEventArgs<object>(menuItem));
            return;
        }
        menuItem.IsExpanded = !menuItem.IsExpanded;
        if (menuItem.IsExpanded && ExpandMode == ExpandMode.ShowOne)
        {
            foreach (var item in Items.OfType<SideMenuItem>().Where(i => i != menuItem))
            {
                item.IsExpanded = false;
            }
        }
    }

    private void ApplyExpandMode()
    {
        foreach (var item in Items.OfType<SideMenuItem>())
        {
            item.IsExpanded = ExpandMode == ExpandMode.ShowAll || item.IsSelected;
        }
    }
}

/// <summary>Item of a <see cref="SideMenu"/>: a header line, and its sub-items below it when open.</summary>
public class SideMenuItem : HeaderedItemsControl
{
    public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
        nameof(IsSelected), typeof(bool), typeof(SideMenuItem), new PropertyMetadata(false, (sender, _) => ((SideMenuItem)sender).ShowState()));

    private static readonly ControlTemplate LineTemplate = CreateTemplate();

    private Border? header;
    private ItemsPresenter? subItems;
    private bool isExpanded;

    public SideMenuItem()
    {
        // This stub sets one fixed template locally: a header line with indented sub-items and no
        // icon. A style cannot replace it, unlike HandyControl, whose theme styles draw the items.
        Template = LineTemplate;
    }

    private static ControlTemplate CreateTemplate()
    {
        var headerContent = new FrameworkElementFactory(typeof(ContentPresenter));
        headerContent.SetBinding(ContentPresenter.ContentProperty, new Binding(nameof(Header)) { RelativeSource = RelativeSource.TemplatedParent });
        var headerLine = new FrameworkElementFactory(typeof(Border), "PART_Header");
        headerLine.SetValue(Border.PaddingProperty, new Thickness(8, 4, 8, 4));
        headerLine.AppendChild(headerContent);
        var subItemsPresenter = new FrameworkElementFactory(typeof(ItemsPresenter), "PART_Items");
        subItemsPresenter.SetValue(MarginProperty, new Thickness(12, 0, 0, 0));
        var panel = new FrameworkElementFactory(typeof(StackPanel));
        panel.AppendChild(headerLine);
        panel.AppendChild(subItemsPresenter);
        return new ControlTemplate(typeof(SideMenuItem)) { VisualTree = panel };
    }

    public bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
    }

    /// <summary>Header when the item has sub-items, Item otherwise.</summary>
    public SideMenuItemRole Role => HasItems ? SideMenuItemRole.Header : SideMenuItemRole.Item;

    internal bool IsExpanded
    {
        get => isExpanded;
        set
        {
            isExpanded = value;
            ShowState();
        }
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        header = GetTemplateChild("PART_Header") as Border;
        subItems = GetTemplateChild("PART_Items") as ItemsPresenter;
        if (header is not null)
        {
            header.Background = Brushes.Transparent;
            header.MouseLeftButtonUp += Header_MouseLeftButtonUp;
        }
        ShowState();
    }

    private void Header_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        DependencyObject? parent = this;
        while (parent is not null and not SideMenu)
        {
            parent = LogicalTreeHelper.GetParent(parent);
        }
        if (parent is SideMenu sideMenu)
        {
            sideMenu.OnItemClicked(this);
        }
    }

    private void ShowState()
    {
        if (header is not null)
        {
            header.Background = IsSelected ? SystemColors.HighlightBrush : Brushes.Transparent;
            if (IsSelected)
            {
                TextElement.SetForeground(header, SystemColors.HighlightTextBrush);
            }
            else
            {
                header.ClearValue(TextElement.ForegroundProperty);
            }
        }
        if (subItems is not null)
        {
            subItems.Visibility = IsExpanded ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
