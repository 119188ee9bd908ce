// Stand-in for the HandyControl package ("HandyControls" flavour, not served here): only the members the Vellevex files call.

using System.Windows;
using System.Windows.Media;

namespace HandyControl.Themes;

public enum ApplicationTheme
{
    Light,
    Dark
}

/// <summary>
/// Theme of the application: merged into the application's resources, it becomes <see cref="Current"/>.
/// The dark theme gives windows and inputs a dark background and light text, through the system colour keys.
/// </summary>
public class ThemeResources : ResourceDictionary
{
    private ApplicationTheme requestedTheme;

    public ThemeResources()
    {
        Current = this;
    }

    public static ThemeResources Current { get; private set; } = null!;

    public ApplicationTheme RequestedTheme
    {
        get => requestedTheme;
        set
        {
            requestedTheme = value;
            if (value == ApplicationTheme.Dark)
            {
                this[SystemColors.WindowBrushKey] = new SolidColorBrush(Color.FromRgb(0x2D, 0x2D, 0x30));
                this[SystemColors.WindowTextBrushKey] = Brushes.White;
                this[SystemColors.ControlTextBrushKey] = Brushes.White;
            }
            else
            {
                Remove(SystemColors.WindowBrushKey);
                Remove(SystemColors.WindowTextBrushKey);
                Remove(SystemColors.ControlTextBrushKey);
            }
        }
    }
}
