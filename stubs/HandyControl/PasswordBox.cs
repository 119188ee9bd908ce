// Stand-in for the HandyControl package (not served here): only the members the Vellevex files call.

using System.Windows;
using System.Windows.Controls;

namespace HandyControl.Controls;

/// <summary>
/// Password input. With IsSafeEnabled false, the typed password is also in UnsafePassword, which binds both ways
/// (setting it, e.g. to empty, sets the input).
/// </summary>
public class PasswordBox : ContentControl
{
    public static readonly DependencyProperty IsSafeEnabledProperty = DependencyProperty.Register(
        nameof(IsSafeEnabled), typeof(bool), typeof(PasswordBox), new PropertyMetadata(true));

    public static readonly DependencyProperty UnsafePasswordProperty = DependencyProperty.Register(
        nameof(UnsafePassword), typeof(string), typeof(PasswordBox),
        new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (sender, _) => ((PasswordBox)sender).ShowUnsafePassword()));

    private readonly System.Windows.Controls.PasswordBox input = new();

    public PasswordBox()
    {
        Content = input;
        input.PasswordChanged += (_, _) =>
        {
            if (!IsSafeEnabled)
            {
                SetCurrentValue(UnsafePasswordProperty, input.Password);
            }
        };
    }

    public bool IsSafeEnabled
    {
        get => (bool)GetValue(IsSafeEnabledProperty);
        set => SetValue(IsSafeEnabledProperty, value);
    }

    public string? UnsafePassword
    {
        get => (string?)GetValue(UnsafePasswordProperty);
        set => SetValue(UnsafePasswordProperty, value);
    }

    private void ShowUnsafePassword()
    {
        if (!IsSafeEnabled && input.Password != (UnsafePassword ?? string.Empty))
        {
            input.Password = UnsafePassword ?? string.Empty;
        }
    }
}
