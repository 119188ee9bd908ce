using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.Extensions;

public static class TextBoxExtensions
{
    /// <summary>
    /// Insère le texte à la position du curseur (en remplaçant la sélection) et place le curseur après lui
    /// </summary>
    public static void InsertText(this TextBox textBox, string textToInsert)
    {
        var selectionStart = textBox.SelectionStart;
        textBox.SelectedText = textToInsert;
        // For example, "abcdef" with "cd" selected from 2, inserting "XYZ" gives "abXYZef" with
        // the caret at 5.
        textBox.CaretIndex = selectionStart + textToInsert.Length;
        textBox.Focus();
    }
}
