using System.Globalization;

namespace Vellevex.ERP.UI.Shared.Extensions;
public static class ColorHelper
{
	/// <summary>
	/// Couleur de texte lisible (noir ou blanc) sur une couleur de fond "#RRGGBB" ou "#AARRGGBB"
	/// </summary>
	public static string IdealTextColor(string hexColor)
	{
		var hex = (hexColor ?? string.Empty).TrimStart('#');
		// Eight digits are read as AARRGGBB, and the alpha pair is dropped.
		if(hex.Length == 8)
			hex = hex.Substring(2);
		if(hex.Length != 6 || !int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var rgb))
			return "Black";

		// Weighted luma from 0 to 255. Example: #FFCC00 gives 255*0.299 + 204*0.587 ≈ 196, and 255
		// − 196 = 59 < 105, so the text is Black.
		var brightness = ((rgb >> 16) & 0xFF) * 0.299 + ((rgb >> 8) & 0xFF) * 0.587 + (rgb & 0xFF) * 0.114;
		return 255 - brightness < 105 ? "Black" : "White";
	}
}
