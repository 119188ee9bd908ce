namespace Fenvanex.Framework.Net.Core.Extensions
{
	public static class StringExtensions
	{
		/// <summary>Vrai si la chaîne n'est ni nulle, ni vide, ni faite que d'espaces.</summary>
		public static bool HasContent(this string? value) => !string.IsNullOrWhiteSpace(value);
	}
}
