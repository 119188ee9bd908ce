namespace Fenvanex.Framework.Net.Wpf.Input.Extensions;

using System.Linq;
using System.Windows.Controls;

/// <summary>
/// Outils des zones de saisie : gardent le curseur en place quand le texte est reformaté (séparateurs de milliers, symbole).
/// </summary>
public static class TextBoxUtils
{
    /// <summary>
    /// Retire tous les espaces (y compris insécables) du texte
    /// </summary>
    public static string ClearAllSpaces(string text)
    {
        return text == null ? null : new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray());
    }

    /// <summary>
    /// Position du curseur comptée sans les espaces qui le précèdent
    /// </summary>
    public static int CursorPositionExcludingSpaces(this TextBox textBox)
    {
        var text = textBox.Text ?? string.Empty;
        // Counts the non-whitespace characters before the caret, with the caret capped at the text
        // length. For example, "1 234" with the caret at 3 gives 2.
        return text.Take(Math.Min(textBox.SelectionStart, text.Length)).Count(c => !char.IsWhiteSpace(c));
    }

    /// <summary>
    /// Index dans le nouveau texte devant lequel se trouvent <paramref name="position"/> caractères hors espaces
    /// (et hors caractères de <paramref name="ignoredText"/>, ex. le symbole monétaire)
    /// </summary>
    public static int NewCursorPositionExcludingSpaces(this TextBox textBox, int position, string ignoredText = null)
    {
        // The inverse of CursorPositionExcludingSpaces on the reformatted text. It skips
        // whitespace and whole occurrences of ignoredText, and the result never exceeds the text
        // length. For example, "12 345" with position 3 gives 4.
        var text = textBox.Text ?? string.Empty;
        var count = 0;
        var index = 0;
        while (index < text.Length && count < position)
        {
            if (!string.IsNullOrEmpty(ignoredText) && string.CompareOrdinal(text, index, ignoredText, 0, ignoredText.Length) == 0)
            {
                index += ignoredText.Length;
                continue;
            }

            if (!char.IsWhiteSpace(text[index])) count++;
            index++;
        }
        return index;
    }
}
