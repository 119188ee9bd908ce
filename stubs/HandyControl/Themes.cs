// Stand-in for the HandyControl package ("HandyControls" flavour, not served here): only the members the Vellevex files call.

using System.Windows;

namespace HandyControl.Themes;

public enum ApplicationTheme
{
    Light,
    Dark
}

/// <summary>
/// Theme of the application: merged into the application's resources, it becomes <see cref="Current"/>.
/// The dark theme merges Themes/Dark.xaml (dark faces under light text); the light theme removes it.
/// </summary>
public class ThemeResources : ResourceDictionary
{
    private static readonly Uri DarkSource = new("pack://application:,,,/HandyControl;component/Themes/Dark.xaml");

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
            var dark = MergedDictionaries.FirstOrDefault(d => d.Source == DarkSource);
            if (value == ApplicationTheme.Dark && dark == null)
                MergedDictionaries.Add(new ResourceDictionary { Source = DarkSource });
            else if (value == ApplicationTheme.Light && dark != null)
                MergedDictionaries.Remove(dark);
        }
    }
}
