using System.Windows.Media;

namespace Vellevex.ERP.UI.Desktop.Shared.Extensions;

/// <summary>
/// Conversions entre couleurs hexadécimales ("#AARRGGBB" ou "#RRGGBB") et pinceaux
/// </summary>
public static class ColorExtensions
{
    public static SolidColorBrush ToSolidColorBrush(this string hexColor)
    {
        return new SolidColorBrush((Color)ColorConverter.ConvertFromString(hexColor));
    }

    public static string ToHexa(this SolidColorBrush brush)
    {
        // The result is always #AARRGGBB, so "#336699" comes back as "#FF336699".
        return brush.Color.ToString();
    }
}
