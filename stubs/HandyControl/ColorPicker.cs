// Stand-in for the HandyControl package (not served here): only the members the Vellevex files call.

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using HandyControl.Data;

namespace HandyControl.Controls;

/// <summary>
/// Colour input: the colour in hexadecimal (#RRGGBB or #AARRGGBB) beside a sample of it. "Valider" sets
/// <see cref="SelectedBrush"/> and raises <see cref="Confirmed"/>; "Annuler" raises <see cref="Canceled"/>.
/// </summary>
public class ColorPicker : ContentControl
{
    public static readonly DependencyProperty SelectedBrushProperty = DependencyProperty.Register(
        nameof(SelectedBrush), typeof(SolidColorBrush), typeof(ColorPicker),
        new FrameworkPropertyMetadata(Brushes.White, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (sender, _) => ((ColorPicker)sender).ShowSelectedBrush()));

    private readonly Border sample = new() { Width = 24, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1) };
    private readonly TextBox hexadecimal = new() { MinWidth = 90, Margin = new Thickness(4, 0, 4, 0) };

    public ColorPicker()
    {
        var confirm = new Button { Content = "Valider" };
        confirm.Click += (_, _) => Confirm();
        var cancel = new Button { Content = "Annuler", Margin = new Thickness(4, 0, 0, 0) };
        cancel.Click += (_, _) => Canceled?.Invoke(this, EventArgs.Empty);
        Content = new StackPanel { Orientation = Orientation.Horizontal, Children = { sample, hexadecimal, confirm, cancel } };
        ShowSelectedBrush();
    }

    public SolidColorBrush SelectedBrush
    {
        get => (SolidColorBrush)GetValue(SelectedBrushProperty);
        set => SetValue(SelectedBrushProperty, value);
    }

    public event EventHandler<FunctionEventArgs<Color>>? Confirmed;

    public event EventHandler? Canceled;

    private void Confirm()
    {
        Color color;
        try
        {
            color = (Color)ColorConverter.ConvertFromString(hexadecimal.Text);
        }
        catch (FormatException)
        {
            return;
        }
        SelectedBrush = new SolidColorBrush(color);
        Confirmed?.Invoke(this, new FunctionEventArgs<Color>(color));
    }

    private void ShowSelectedBrush()
    {
        sample.Background = SelectedBrush;
        hexadecimal.Text = SelectedBrush?.Color.ToString();
    }
}
