/*
 * Keeps a nullable decimal Value and the TextBox text in step, showing the number with group
 * separators and a configurable count of decimals. Typing, deleting and clipboard actions mark the
 * text as edited and restart a debounce timer. When the timer fires, focus is lost, or Enter or
 * Space is pressed, Validation parses the text in the current culture, clamps it into
 * MinValue..MaxValue, reformats it and writes Value, and ValueModified is then raised. In the
 * other direction, changes to Value, MinValue or MaxValue rewrite the text through DisplayValue,
 * using the format string that UpdateNumberFormatting builds from DigitsMinQty and DigitsMaxQty.
 * _inputValue holds the last accepted text, which is restored after a failed parse or Escape.
 */
using Fenvanex.Framework.Net.Wpf.Input.Extensions;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace Fenvanex.Framework.Net.Wpf.Input.Editors;

public class DecimalTextBox : TextBox
{
    #region --- PROPERTIES

    #region ---Value
    /// <summary>
    /// value Default Property
    /// </summary>
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
        "Value",
        typeof(decimal?),
        typeof(DecimalTextBox),
        new FrameworkPropertyMetadata(default,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault |
            FrameworkPropertyMetadataOptions.Journal,
            ValueChanged,
            ValueCoerceText,
            true,
            UpdateSourceTrigger.LostFocus));

    /// <summary>
    /// The value passes through unchanged, so a Value set from code or a binding is shown as it is;
    /// only Validation and the MinValue and MaxValue callbacks clamp it.
    /// </summary>
    private static object ValueCoerceText(DependencyObject d, object baseValue)
        => baseValue;

    /// <summary>
    /// Every change of Value, including those made by Validation and the bound callbacks, rewrites
    /// Text, so the shown text follows the formatted value.
    /// </summary>
    private static void ValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
        if (sender is DecimalTextBox decimalText)
            decimalText.DisplayValue();
    }

    /// <summary>
    /// Get or Set the Value
    /// </summary>
    public decimal? Value
    {
        get => (decimal?)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }
    #endregion

    #region ---MaxValue
    /// <summary>
    /// MaxValue Default Property
    /// </summary>
    public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(
    "MaxValue",
    typeof(decimal?),
    typeof(DecimalTextBox),
    new FrameworkPropertyMetadata(default,
        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault |
        FrameworkPropertyMetadataOptions.Journal,
        MaxValueChanged,
        MaxValueCoerceText,
        true,
        UpdateSourceTrigger.LostFocus));

    private static object MaxValueCoerceText(DependencyObject d, object baseValue)
    => baseValue;

    private static void MaxValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
        if (sender is DecimalTextBox decimalText)
        {
            if (decimalText.MaxValue != null && decimalText.Value != null)
            {
                if (decimalText.Value.Value > decimalText.MaxValue.Value)
                {
                    // Assigning Value re-enters ValueChanged and redisplays the text; for example,
                    // with Value 150 and MaxValue set to 100, Value becomes 100 and the text
                    // "100.00" in an en-US culture with the default format.
                    decimalText.Value = decimalText.MaxValue;
                }
            }
            // This also runs when no clamping was needed, so the text is refreshed whatever the
            // new bound is.
            decimalText.DisplayValue();
        }
    }

    /// <summary>
    /// Get or Set the MaxValue
    /// </summary>
    public decimal? MaxValue
    {
        get => (decimal?)GetValue(MaxValueProperty);
        set => SetValue(MaxValueProperty, value);
    }
    #endregion

    #region ---MinValue
    /// <summary>
    /// MinValue Default Property
    /// </summary>
    public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(
        "MinValue",
        typeof(decimal?),
        typeof(DecimalTextBox),
        new FrameworkPropertyMetadata(default,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault |
            FrameworkPropertyMetadataOptions.Journal,
            MinValueChanged,
            MinValueCoerceText,
            true,
            UpdateSourceTrigger.LostFocus));

    private static object MinValueCoerceText(DependencyObject d, object baseValue)
    => baseValue;

    private static void MinValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
        if (sender is DecimalTextBox decimalText)
        {
            if (decimalText.MinValue != null && decimalText.Value != null)
            {
                if (decimalText.Value.Value < decimalText.MinValue.Value)
                {
                    // Mirrors the maximum case, so after either bound changes Value lies within
                    // the bounds that are set.
                    decimalText.Value = decimalText.MinValue;
                }
            }
            decimalText.DisplayValue();
        }
    }

    /// <summary>
    /// Get or Set the MinValue
    /// </summary>
    public decimal? MinValue
    {
        get => (decimal?)GetValue(MinValueProperty);
        set => SetValue(MinValueProperty, value);
    }
    #endregion

    #region ---IsNegativeAvailable
    /// <summary>
    /// IsNegativeAvailable Default Property
    /// </summary>
    public static readonly DependencyProperty IsNegativeAvailableProperty = DependencyProperty.Register(
    "IsNegativeAvailable",
    typeof(bool),
    typeof(DecimalTextBox),
    new FrameworkPropertyMetadata(true,
        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault |
        FrameworkPropertyMetadataOptions.Journal,
        IsNegativeAvailableChanged,
        IsNegativeAvailableCoerceText,
        true,
        UpdateSourceTrigger.LostFocus));

    /// <summary>
    /// A null base value falls back to true, the same as the registered default.
    /// </summary>
    private static object IsNegativeAvailableCoerceText(DependencyObject d, object baseValue)
    {
        if (baseValue == null)
            return true;

        return baseValue;
    }

    private static void IsNegativeAvailableChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {

    }

    /// <summary>
    /// Get or Set the IsNegativeAvailable
    /// </summary>
    public bool IsNegativeAvailable
    {
        // Read only in OnTextInput; when it is false, a typed '-' reaches the non-digit check and
        // is discarded.
        get => (bool)GetValue(IsNegativeAvailableProperty);
        set => SetValue(IsNegativeAvailableProperty, value);
    }
    #endregion

    #region ---DigitsMinQty
    /// <summary>
    /// DigitsMinQty Default Property
    /// </summary>
    public static readonly DependencyProperty DigitsMinQtyProperty = DependencyProperty.Register(
    "DigitsMinQty",
    typeof(int),
    typeof(DecimalTextBox),
    new FrameworkPropertyMetadata(digitsMinQtyDefaultValue,
        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault |
        FrameworkPropertyMetadataOptions.Journal,
        DigitsMinQtyChanged,
        DigitsMinQtyCoerceText,
        true,
        UpdateSourceTrigger.LostFocus));

    /// <summary>
    /// Null falls back to 0; negative counts are corrected later in UpdateNumberFormatting, not
    /// here.
    /// </summary>
    private static object DigitsMinQtyCoerceText(DependencyObject d, object baseValue)
    {
        if (baseValue == null)
            return 0;

        return baseValue;
    }

    private static void DigitsMinQtyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
        if (sender is DecimalTextBox decimalText)
        {
            // Changing either digit count rebuilds the format string and redisplays Value with it.
            decimalText.UpdateNumberFormatting();
        }
    }

    /// <summary>
    /// Get or Set the DigitsMinQty
    /// </summary>
    public int DigitsMinQty
    {
        get => (int)GetValue(DigitsMinQtyProperty);
        set => SetValue(DigitsMinQtyProperty, value);
    }
    #endregion

    #region ---DigitsMaxQty
    /// <summary>
    /// DigitsMaxQty Default Property
    /// </summary>
    public static readonly DependencyProperty DigitsMaxQtyProperty = DependencyProperty.Register(
    "DigitsMaxQty",
    typeof(int),
    typeof(DecimalTextBox),
    new FrameworkPropertyMetadata(digitsMaxQtyDefaultValue,
        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault |
        FrameworkPropertyMetadataOptions.Journal,
        DigitsMaxQtyChanged,
        DigitsMaxQtyCoerceText,
        true,
        UpdateSourceTrigger.LostFocus));

    private static object DigitsMaxQtyCoerceText(DependencyObject d, object baseValue)
    {
        if (baseValue == null)
            return 0;

        return baseValue;
    }

    private static void DigitsMaxQtyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
        if (sender is DecimalTextBox decimalText)
        {
            decimalText.UpdateNumberFormatting();
        }
    }

    /// <summary>
    /// Get or Set the DigitsMaxQty
    /// </summary>
    public int DigitsMaxQty
    {
        get => (int)GetValue(DigitsMaxQtyProperty);
        set => SetValue(DigitsMaxQtyProperty, value);
    }

    #endregion
    #region Method
    /// <summary>
    /// Two fixed decimals for both counts match the initial _numberFormatting value.
    /// </summary>
    private const int digitsMinQtyDefaultValue = 2;
    private const int digitsMaxQtyDefaultValue = 2;
    /// <summary>
    /// Normalises the counts so that 0 &lt;= DigitsMinQty &lt;= DigitsMaxQty, then builds a
    /// composite format with DigitsMinQty '0' placeholders, which are always shown, followed by '#'
    /// placeholders up to DigitsMaxQty, which are shown only when non-zero. For example, a minimum
    /// of 1 and a maximum of 3 give "{0:#,0.0##}", so in an en-US culture 12.5 shows as "12.5" and
    /// 1234.5678 as "1,234.568".
    /// </summary>
    private void UpdateNumberFormatting()
    {
        if (DigitsMinQty < 0)
        {
            // Assigning the property re-enters DigitsMinQtyChanged and therefore this method; the
            // nested call builds the format with the corrected value before the outer call
            // continues.
            DigitsMinQty = 0;
        }
        if(DigitsMaxQty < 0)
        {
            DigitsMaxQty = 0;
        }
        if (DigitsMaxQty < DigitsMinQty)
        {
            // A maximum below the minimum is raised to it; a minimum of 4 with a maximum of 2
            // gives "{0:#,0.0000}".
            DigitsMaxQty = DigitsMinQty;
        }
        _numberFormatting = "{0:#,0.";
        for (int i = 0; i < DigitsMinQty; i++)
        {
            _numberFormatting += "0";
        }
        for (int i = DigitsMinQty; i < DigitsMaxQty; i++)
        {
            _numberFormatting += "#";
        }
        _numberFormatting += "}";
        DisplayValue();
    }
    #endregion
    #endregion

    #region --- CONSTANTS

    /// <summary>
    /// Debounces validation: each edit stops and restarts it, so Validation runs once typing pauses
    /// for ValidationTick, which is 500 ms unless changed.
    /// </summary>
    private readonly DispatcherTimer _validationTimer;
    /// <summary>
    /// Set by each edit path and cleared by Validation and OnGotFocus; Validation does nothing
    /// while it is false.
    /// </summary>
    private bool _valueChanged;

    #endregion

    #region --- FIELDS

    /// <summary>
    /// Last text accepted by Validation or present when focus arrived; it is restored after a
    /// failed parse or Escape.
    /// </summary>
    private string _inputValue = "";
    private string _numberFormatting = "{0:#,0.00}";
    private TimeSpan _validationTick = new(0, 0, 0, 0, 500); // 500ms

    #endregion

    #region --- EVENTS

    /// <summary>
    /// Raised with Value as it stands after Validation has handled a pending edit, including an
    /// edit that was rejected and reverted.
    /// </summary>
    public delegate void HandlerValueModified(object sender, decimal? value);
    public event HandlerValueModified ValueModified;

    #endregion

    #region --- PROPERTIES

    public TimeSpan ValidationTick
    {
        get => _validationTick;
        // Setting the property also applies the new interval to the existing timer at once.
        set
        {
            _validationTick = value;
            if (_validationTimer != null)
                _validationTimer.Interval = _validationTick;
        }
    }

    #endregion

    #region --- CONSTRUCTOR

    public DecimalTextBox()
    {
        // The constructor right-aligns the text and hooks the clipboard events. The timer stays
        // stopped until the first edit, and UpdateNumberFormatting runs last so that the format
        // matches the digit defaults; Text starts empty because Value starts null.
        SetValue(TextAlignmentProperty, TextAlignment.Right);

        DataObject.AddPastingHandler(this, OnPaste);
        DataObject.AddCopyingHandler(this, OnCopy);
        DataObject.AddSettingDataHandler(this, OnSetting);

        _validationTimer = new DispatcherTimer();
        _validationTimer.Stop();
        _validationTimer.Tick += ValidationTimerTick;
        _validationTimer.Interval = _validationTick;
        UpdateNumberFormatting();
    }

    #endregion

    #region --- METHODS

    /// <summary>
    /// Returns false when no edit is pending. Otherwise it parses Text, treating empty text as
    /// null, clamps the result into the set bounds, reformats it and restores the caret, then takes
    /// Value from the formatted text. For example, with MaxValue 100 and the default format, the
    /// text "250.456" becomes "100.00" and Value becomes 100. Any parse failure restores
    /// _inputValue. Both outcomes return true, so callers raise ValueModified.
    /// </summary>
    private bool Validation()
    {
        // if our value has changed, update underlying property and resend event
        if (_valueChanged)
        {
            // The flag is cleared before parsing, so a failed parse is not retried on the next
            // tick.
            _valueChanged = false;
            try
            {
                decimal? inputValue = default;
                if (Text.Length > 0)
                {
                    // The default number style accepts a leading or trailing sign, group
                    // separators and one decimal separator of the current culture; other text
                    // throws and goes to the catch.
                    inputValue = decimal.Parse(Text, CultureInfo.CurrentCulture);
                }

                // The caret position is captured before Text is replaced and is converted back at
                // the SelectionStart assignment after reformatting, using the paired extension
                // methods.
                var index = this.CursorPositionExcludingSpaces();
                if (inputValue.HasValue)
                {
                    // inhibit invalid resultat presentation text
                    if (MaxValue != null && inputValue > MaxValue)
                        inputValue = MaxValue;
                    if (MinValue != null && inputValue < MinValue)
                        inputValue = MinValue;

                    Text = string.Format(CultureInfo.CurrentCulture, _numberFormatting, inputValue.Value);
                }
                else
                {
                    // Emptied text clears Value and returns early, without restoring the caret or
                    // updating _inputValue, so a later Escape brings back the previous text.
                    Text = "";
                    Value = null;
                    return true;
                }

                this.SelectionStart = this.NewCursorPositionExcludingSpaces(index);
                // update saved value
                Value = decimal.Parse(Text, CultureInfo.CurrentCulture);

                // Value was just taken by parsing the formatted text back, so it keeps only the
                // shown decimals: a typed 1.239 with two decimals becomes the text "1.24" and the
                // Value 1.24.
                _inputValue = Text;
            }
            catch
            {
                // invalid input restore last one
                Text = _inputValue;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Formats Value with the current format string, or empties the text for null; it leaves
    /// _inputValue and _valueChanged untouched.
    /// </summary>
    private void DisplayValue()
    {
        if (Value.HasValue)
        {
            Text = string.Format(CultureInfo.CurrentCulture, _numberFormatting, Value.Value);
        }
        else
        {
            Text = "";
        }
    }

    #endregion

    #region --- Event Handlers

    /// <summary>
    /// Manage validation
    /// </summary>
    /// <param name="sender">objet ............</param>
    /// <param name="e">parametres  ................</param>
    private void ValidationTimerTick(object sender, EventArgs e)
    {
        // Stopping first makes each tick a single shot until the next edit restarts the timer.
        _validationTimer.Stop();

        if (Validation())
            ValueModified?.Invoke(this, Value);
    }

    protected override void OnGotFocus(RoutedEventArgs e)
    {
        _validationTimer.Stop();
        // Focus drops any pending edit flag and snapshots the current text as the restore point;
        // SelectAll lets the first keystroke replace the whole value.
        _valueChanged = false;
        _inputValue = Text;
        SelectAll();
        base.OnGotFocus(e);
    }

    protected override void OnLostFocus(RoutedEventArgs e)
    {
        _validationTimer.Stop();
        // A pending edit is committed before the base handler runs.
        if (Validation())
            ValueModified?.Invoke(this, Value);
        base.OnLostFocus(e);
    }

    protected override void OnTextInput(TextCompositionEventArgs e)
    {
        // input only one Char
        if (e.Text.Length == 1)
        {
            // Both ',' and '.' act as the decimal key. If the culture separator is already
            // present, the caret jumps just after it. Otherwise, if a '.' is present, the caret
            // jumps after that '.'. Otherwise, a typed character that differs from the culture
            // separator is replaced by the separator; for example, with ',' as the separator,
            // typing '.' at the end of "12" gives "12,". A typed character that matches the
            // separator falls through to normal insertion.
            string currentSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // specific char before treatement
            if ((e.Text[0] == ',') || (e.Text[0] == '.')) // Decimal
            {
                if (Text.Contains(currentSeparator))
                {
                    SelectionStart = Text.IndexOf(currentSeparator, StringComparison.Ordinal) + 1;
                    e.Handled = true;
                }
                else if (Text.Contains('.'))
                {
                    SelectionStart = Text.IndexOf('.') + 1;
                    e.Handled = true;
                }
                else if (e.Text[0] != currentSeparator[0])
                {
                    int cursorPos = this.SelectionStart;
                    // The separator is inserted at SelectionStart without removing any selected
                    // text.
                    Text = Text.Insert(cursorPos, currentSeparator);
                    SelectionStart = cursorPos + 1;
                    e.Handled = true;
                }
            }
            else if (IsNegativeAvailable && e.Text[0] == '-') // Minus
            {
                // invert sign
                if (!string.IsNullOrEmpty(Text) && Text[0] == '-')
                {
                    // no minus
                    var cursorPos = SelectionStart;
                    // Removing the leading '-' flips the sign, and the caret moves one place left
                    // so it stays beside the same digit.
                    Text = Text[1..];
                    if (cursorPos > 0)
                    {
                        SelectionStart = cursorPos - 1; // cursor to the same place in front of 2 chars
                    }
                    else
                    {
                        SelectionStart = 0;
                    }
                }
                else
                {
                    var cursorPos = SelectionStart;
                    // Prefixing '-' shifts the text right by one, so the caret moves with it.
                    Text = $"-{Text}";
                    SelectionStart = cursorPos + 1; // cursor to the same place in front of 2 chars
                }
                // A sign flip is an edit made here directly, so it restarts the debounce, and
                // Handled stops the base from also inserting '-'.
                _validationTimer.Stop();
                _validationTimer.Start();
                _valueChanged = true;
                e.Handled = true;
            }
            else if (!char.IsDigit(e.Text[0]))
            {
                // Any other single non-digit character is discarded.
                e.Handled = true;
            }
        }

        // don't do anything if event is handled
        if (!e.Handled)
        {
            // Accepted input restarts the debounce before the base inserts it. This covers digits,
            // the separator when none is present, and any multi-character text, which skips the
            // filter above.
            _validationTimer.Stop();
            _validationTimer.Start();
            _valueChanged = true;
            base.OnTextInput(e);
        }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        if (e.Key is Key.Enter or Key.Space)
        {
            // Enter or Space commit at once. Because _inputValue is overwritten with the current
            // text first, a failed parse here leaves the text as it is.
            _validationTimer.Stop();

            _inputValue = Text;
            if (Validation())
                ValueModified?.Invoke(this, Value);

            // we don't want enter to be handled
            e.Handled = true;
        }
        else if (e.Key == Key.Escape)
        {
            // Escape reverts the text but leaves _valueChanged and any running timer as they are,
            // so a pending validation still runs against the restored text.
            Text = _inputValue;

            // we don't want escape to be handled
            e.Handled = true;
        }
        else if (e.Key is Key.Delete or Key.Back)
        {
            // simulate character deletion to trigger update
            base.OnKeyDown(e);

            _validationTimer.Stop();
            _validationTimer.Start();
            _valueChanged = true;
            return;
        }
        base.OnKeyDown(e);
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        if (e.Key is Key.Delete or Key.Back)
        {
            // simulate character deletion to trigger update
            base.OnKeyDown(e);

            // Deletion keys mark an edit and restart the debounce during the preview stage.
            _validationTimer.Stop();
            _validationTimer.Start();
            _valueChanged = true;
        }
        else
        {
            base.OnPreviewKeyDown(e);
        }
    }

    protected override void OnPreviewDragOver(DragEventArgs e)
    {
        // Refusing every drag effect keeps dragged data from being dropped into the box.
        e.Effects = DragDropEffects.None;
        e.Handled = true;
    }

    private void OnPaste(object sender, DataObjectPastingEventArgs e)
    {
        // Drag-and-drop transfers are cancelled; a normal paste goes ahead and is then validated
        // on the next tick.
        if (e.IsDragDrop)
            e.CancelCommand();
        _validationTimer.Stop();
        _valueChanged = true;
        _validationTimer.Start();
    }

    private void OnCopy(object sender, DataObjectCopyingEventArgs e)
    {
        if (e.IsDragDrop)
            e.CancelCommand();
        // Copying does not change the text, but it also marks a pending edit, so the next tick
        // runs Validation and raises ValueModified.
        _validationTimer.Stop();
        _valueChanged = true;
        _validationTimer.Start();
    }

    private void OnSetting(object sender, DataObjectSettingDataEventArgs e)
    {
        // Setting clipboard data follows the same path as copy and paste.
        if (e.IsDragDrop)
            e.CancelCommand();
        _validationTimer.Stop();
        _valueChanged = true;
        _validationTimer.Start();
    }

    #endregion
}
