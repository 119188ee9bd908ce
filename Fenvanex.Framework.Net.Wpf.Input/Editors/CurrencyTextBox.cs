/*
 * A right-aligned TextBox that edits a nullable decimal currency amount, keeping Text formatted
 * from Value and Value parsed back from Text. Typing, pasting and Delete/Backspace mark the text
 * as changed and restart a DispatcherTimer, so Validation runs once typing pauses, and also at
 * once on Enter, Space or focus loss. Validation strips spaces and the currency symbol, parses
 * with the chosen culture, clamps to MinValue/MaxValue, rewrites Text through FormatCurrencyString
 * and stores the reparsed number in Value before ValueModified is raised. Changes to Value, the
 * limits, the digit counts, the culture or the symbol redraw Text via DisplayValue. _inputValue
 * holds the last accepted text and is the fallback when parsing fails or Escape is pressed.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Fenvanex.Framework.Net.Wpf.Input.Extensions;

namespace Fenvanex.Framework.Net.Wpf.Input.Editors
{
    public class CurrencyTextBox : TextBox
    {
        #region Public properties
        #region Value dependency property
        /// <summary>
        /// Value of currency
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
                       "Value",
                       typeof(decimal?),
                       typeof(CurrencyTextBox),
                       new FrameworkPropertyMetadata(null,
                                                     FrameworkPropertyMetadataOptions.BindsTwoWayByDefault |
                                                     FrameworkPropertyMetadataOptions.Journal,
                                                     ValueChanged,
                                                     ValueCoerceText,
                                                     true,
                                                     UpdateSourceTrigger.LostFocus));

        private static object ValueCoerceText(DependencyObject d, object baseValue)
        {
            return baseValue;
        }

        /// <summary>
        /// Any change of Value, whether from a binding, from Validation or from the limit handlers,
        /// redraws Text; this is how a Value set from outside shows up formatted.
        /// </summary>
        private static void ValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is CurrencyTextBox txt)
            {
                txt.DisplayValue();
            }
        }

        /// <summary>
        /// Value of currency
        /// </summary>
        public decimal? Value
        {
            get { return (decimal?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        #endregion Value dependency property

        #region MaxValue dependency property
        /// <summary>
        /// Max value of currency
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register(
                "MaxValue",
                typeof(decimal?),
                typeof(CurrencyTextBox),
                new FrameworkPropertyMetadata(null,
                                              FrameworkPropertyMetadataOptions.BindsTwoWayByDefault |
                                              FrameworkPropertyMetadataOptions.Journal,
                                              MaxValueChanged,
                                              MaxValueCoerceText,
                                              true,
                                              UpdateSourceTrigger.LostFocus));

        private static object MaxValueCoerceText(DependencyObject d, object baseValue)
        {
            return baseValue;
        }

        /// <summary>
        /// Lowering MaxValue clamps a current Value above it: Value 150 with MaxValue set to 100
        /// becomes 100. That assignment runs ValueChanged and redraws Text before the DisplayValue
        /// call below.
        /// </summary>
        private static void MaxValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is CurrencyTextBox txt)
            {
                if (txt.MaxValue.HasValue)
                {
                    if (txt.Value.HasValue)
                    {
                        if (txt.Value.Value > txt.MaxValue.Value)
                        {
                            txt.Value = txt.MaxValue;
                        }
                    }
                }

                txt.DisplayValue();
            }
        }

        /// <summary>
        /// Max value of currency
        /// </summary>
        public decimal? MaxValue
        {
            get { return (decimal?)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }
        #endregion MaxValue dependency property

        #region MinValue dependency property
        /// <summary>
        /// Min value of currency
        /// </summary>
        public static readonly DependencyProperty MinValueProperty =
                         DependencyProperty.Register(
                         "MinValue",
                         typeof(decimal?),
                         typeof(CurrencyTextBox),
                         new FrameworkPropertyMetadata(null,
                                                       FrameworkPropertyMetadataOptions.BindsTwoWayByDefault |
                                                       FrameworkPropertyMetadataOptions.Journal,
                                                       MinValueChanged,
                                                       MinValueCoerceText,
                                                       true,
                                                       UpdateSourceTrigger.LostFocus));

        private static object MinValueCoerceText(DependencyObject d, object baseValue)
        {
            return baseValue;
        }

        /// <summary>
        /// Counterpart of MaxValueChanged: a Value below the new MinValue is raised to it. Only the
        /// limit that changed is checked here.
        /// </summary>
        private static void MinValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is CurrencyTextBox txt)
            {
                if (txt.MinValue.HasValue)
                {
                    if (txt.Value.HasValue)
                    {
                        if (txt.Value.Value < txt.MinValue.Value)
                        {
                            txt.Value = txt.MinValue;
                        }
                    }
                }
                txt.DisplayValue();
            }
        }

        /// <summary>
        /// Min value of currency
        /// </summary>
        public decimal? MinValue
        {
            get { return (decimal?)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }
        #endregion MinValue dependency property

        #region IsNegativeAvailable dependency property
        /// <summary>
        /// Allow negative input
        /// </summary>
        public static readonly DependencyProperty IsNegativeAvailableProperty =
                         DependencyProperty.Register(
                         "IsNegativeAvailable",
                         typeof(bool),
                         typeof(CurrencyTextBox),
                         new FrameworkPropertyMetadata(true,
                                                       FrameworkPropertyMetadataOptions.BindsTwoWayByDefault |
                                                       FrameworkPropertyMetadataOptions.Journal,
                                                       IsNegativeAvailableChanged,
                                                       IsNegativeAvailableCoerceText,
                                                       true,
                                                       UpdateSourceTrigger.LostFocus));

        /// <summary>
        /// Null falls back to true, the same as the registered default. When the value is false,
        /// OnTextInput drops '-' like any other non-digit.
        /// </summary>
        private static object IsNegativeAvailableCoerceText(DependencyObject d, object baseValue)
        {
            if (baseValue == null) return true;
            return baseValue;
        }

        private static void IsNegativeAvailableChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Allow negative input
        /// </summary>
        public bool IsNegativeAvailable
        {
            get { return (bool)GetValue(IsNegativeAvailableProperty); }
            set { SetValue(IsNegativeAvailableProperty, value); }
        }
        #endregion IsNegativeAvailable dependency property

        #region DigitsMinQty dependency property
        /// <summary>
        /// Min qty of digits for decimals
        /// </summary>
        public static readonly DependencyProperty DigitsMinQtyProperty =
                         DependencyProperty.Register(
                         "DigitsMinQty",
                         typeof(int),
                         typeof(CurrencyTextBox),
                         new FrameworkPropertyMetadata(digitsMinQtyDefaultValue,
                                                       FrameworkPropertyMetadataOptions.BindsTwoWayByDefault |
                                                       FrameworkPropertyMetadataOptions.Journal,
                                                       DigitsMinQtyChanged,
                                                       DigitsMinQtyCoerceText,
                                                       true,
                                                       UpdateSourceTrigger.LostFocus));

        /// <summary>
        /// Only null is replaced here; negative counts, and a maximum below the minimum, are
        /// corrected later inside FormatCurrencyString.
        /// </summary>
        private static object DigitsMinQtyCoerceText(DependencyObject d, object baseValue)
        {
            if (baseValue == null) return 0;
            return baseValue;
        }

        private static void DigitsMinQtyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is CurrencyTextBox txt)
            {
                txt.DisplayValue();
            }
        }

        /// <summary>
        /// Min qty of digits for decimals
        /// </summary>
        public int DigitsMinQty
        {
            get { return (int)GetValue(DigitsMinQtyProperty); }
            set { SetValue(DigitsMinQtyProperty, value); }
        }
        #endregion DigitsMinQty dependency property

        #region DigitsMaxQty dependency property
        /// <summary>
        /// Max qty of digits for decimals
        /// </summary>
        public static readonly DependencyProperty DigitsMaxQtyProperty =
                        DependencyProperty.Register(
                        "DigitsMaxQty",
                        typeof(int),
                        typeof(CurrencyTextBox),
                        new FrameworkPropertyMetadata(digitsMaxQtyDefaultValue,
                                                      FrameworkPropertyMetadataOptions.BindsTwoWayByDefault |
                                                      FrameworkPropertyMetadataOptions.Journal,
                                                      DigitsMaxQtyChanged,
                                                      DigitsMaxQtyCoerceText,
                                                      true,
                                                      UpdateSourceTrigger.LostFocus));

        private static object DigitsMaxQtyCoerceText(DependencyObject d, object baseValue)
        {
            if (baseValue == null) return 0;
            return baseValue;
        }

        private static void DigitsMaxQtyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is CurrencyTextBox txt)
            {
                txt.DisplayValue();
            }
        }

        /// <summary>
        /// Max qty of digits for decimals
        /// </summary>
        public int DigitsMaxQty
        {
            get { return (int)GetValue(DigitsMaxQtyProperty); }
            set { SetValue(DigitsMaxQtyProperty, value); }
        }
        #endregion DigitsMaxQty dependency property

        #region CultureOverride dependency property
        /// <summary>
        /// Cultre override
        /// </summary>
        public static readonly DependencyProperty CultureOverrideProperty =
                DependencyProperty.Register(
                "CultureOverride",
                typeof(CultureInfo),
                typeof(CurrencyTextBox),
                new FrameworkPropertyMetadata(null,
                                              FrameworkPropertyMetadataOptions.BindsTwoWayByDefault |
                                              FrameworkPropertyMetadataOptions.Journal,
                                              CultureOverrideChanged,
                                              CultureOverrideCoerceText,
                                              true,
                                              UpdateSourceTrigger.LostFocus));

        private static object CultureOverrideCoerceText(DependencyObject d, object baseValue)
        {
            return baseValue;
        }

        private static void CultureOverrideChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is CurrencyTextBox txt)
            {
                txt.DisplayValue();
            }
        }

        /// <summary>
        /// Culture override
        /// </summary>
        public CultureInfo CultureOverride
        {
            get { return (CultureInfo)GetValue(CultureOverrideProperty); }
            set { SetValue(CultureOverrideProperty, value); }
        }

        /// <summary>
        /// Resolved on every read: CultureOverride when it is set, otherwise the thread's
        /// CultureInfo.CurrentCulture at that moment. It drives parsing, separators and pattern
        /// choice.
        /// </summary>
        private CultureInfo CultureToUse
        {
            get
            {
                var ret = CultureInfo.CurrentCulture;
                if (CultureOverride != null) ret = CultureOverride;
                return ret;
            }
        }
        #endregion CultureOverride dependency property

        #region CurrencySymbolOverride dependency property
        /// <summary>
        /// Currency symbol override
        /// </summary>
        public static readonly DependencyProperty CurrencySymbolOverrideProperty =
                        DependencyProperty.Register(
                        "CurrencySymbolOverride",
                        typeof(string),
                        typeof(CurrencyTextBox),
                        new FrameworkPropertyMetadata(null,
                                                      FrameworkPropertyMetadataOptions.BindsTwoWayByDefault |
                                                      FrameworkPropertyMetadataOptions.Journal,
                                                      CurrencySymbolOverrideChanged,
                                                      CurrencySymbolOverrideCoerceText,
                                                      true,
                                                      UpdateSourceTrigger.LostFocus));

        private static object CurrencySymbolOverrideCoerceText(DependencyObject d, object baseValue)
        {
            return baseValue;
        }

        private static void CurrencySymbolOverrideChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is CurrencyTextBox txt)
            {
                txt.DisplayValue();
            }
        }

        /// <summary>
        /// CurrencySymbolOverride
        /// </summary>
        public string CurrencySymbolOverride
        {
            get { return (string)GetValue(CurrencySymbolOverrideProperty); }
            set { SetValue(CurrencySymbolOverrideProperty, value); }
        }

        /// <summary>
        /// The override wins even when it is an empty string. With an empty symbol the parse code
        /// replaces spaces instead, which were already stripped, so nothing more is removed.
        /// </summary>
        private string CurrencySymbolToUse
        {
            get
            {
                var ret = CultureToUse.NumberFormat.CurrencySymbol;
                if (CurrencySymbolOverride != null) ret = CurrencySymbolOverride;
                return ret;
            }
        }
        #endregion CurrencySymbolOverride dependency property

        #region Validation tick

        /// <summary>
        /// Debounce delay between the last edit and automatic validation. Each edit restarts the
        /// timer, so Validation runs this long after typing stops.
        /// </summary>
        private TimeSpan _validationTick = TimeSpan.FromMilliseconds(500);

        public TimeSpan ValidationTick
        {
            get { return _validationTick; }
            set
            {
                // Also pushed into the timer built by the constructor, so the new delay applies to
                // later restarts.
                _validationTick = value;
                if (_validationTimer != null)
                    _validationTimer.Interval = _validationTick;
            }
        }

        #endregion Validation tick

        #endregion Public properties

        #region Events

        /// <summary>
        /// Signature for ValueModified: the sender is the text box and the value is the Value after
        /// validation, null when the box was cleared.
        /// </summary>
        public delegate void HandlerValueModified(object sender, decimal? value);

        /// <summary>
        /// Raised whenever a validation pass finds pending changes. This includes the pass where
        /// parsing failed and the text was reverted, so the amount may be unchanged.
        /// </summary>
        public event HandlerValueModified ValueModified;

        #endregion Events

        #region Private fields

        /// <summary>
        /// Defaults for both digit counts, giving exactly two decimals (format #,0.00).
        /// </summary>
        private const int digitsMinQtyDefaultValue = 2;
        private const int digitsMaxQtyDefaultValue = 2;

        /// <summary>
        /// Last accepted text: taken on focus, on Enter/Space and after each successful parse.
        /// Escape restores it, and so does a failed parse.
        /// </summary>
        private string _inputValue = "";
        /// <summary>
        /// Dirty flag set by every edit path and cleared by Validation, so a tick, focus loss or
        /// Enter with nothing pending does nothing and raises no event.
        /// </summary>
        private bool _valueChanged;
        /// <summary>
        /// Single-shot debounce timer: each edit calls Stop then Start, and the tick handler stops
        /// it before validating.
        /// </summary>
        private readonly DispatcherTimer _validationTimer;

        #endregion

        #region negativePatterns

        /// <summary>
        /// Indexed by NumberFormatInfo.CurrencyNegativePattern. '$' marks the place of the symbol
        /// and 'n' the place of the absolute amount; FormatCurrencyString turns both into format
        /// placeholders.
        /// </summary>
        readonly string[] negativePatterns = new[]
        {
            "($n)",
            "-$n",
            "$-n",
            "$n-",
            "(n$)",
            "-n$",
            "n-$",
            "n$-",
            "-n $",
            "-$ n",
            "n $-",
            "$ n-",
            "$ -n",
            "n- $",
            "($ n)",
            "(n $)",
            "$- n)"
        };


        #endregion

        #region positivesPatterns

        /// <summary>
        /// Indexed by CurrencyPositivePattern, with the same markers as the negative table; used
        /// for zero and positive amounts.
        /// </summary>
        readonly string[] positivesPatterns = new[]
        {
            "$n",
            "n$",
            "$ n",
            "n $"
        };

        #endregion

        /// <summary>
        /// Sets up right alignment, the clipboard hooks and the debounce timer. DispatcherTimer
        /// binds to the constructing thread's dispatcher, so its ticks run on that thread.
        /// </summary>
        public CurrencyTextBox()
        {
            SetValue(TextAlignmentProperty, TextAlignment.Right);
            DataObject.AddPastingHandler(this, OnPaste);
            DataObject.AddCopyingHandler(this, OnCopy);
            DataObject.AddSettingDataHandler(this, OnSetting);

            _validationTimer = new DispatcherTimer();
            _validationTimer.Stop();
            _validationTimer.Tick += ValidationTimerTick;
            _validationTimer.Interval = _validationTick;
        }
        #region Private methods

        #region Validation

        /// <summary>
        /// Returns true when pending changes were processed, including the failure path that
        /// reverts Text, and false when nothing was pending. Callers use the result to decide
        /// whether to raise ValueModified.
        /// </summary>
        private bool Validation()
        {
            if (_valueChanged)
            {
                // Cleared before any work, so the exception path also counts as processed and a
                // second pass is not triggered by the same edit.
                _valueChanged = false;
                try
                {
                    decimal? buf = null;
                    // Plain spaces are stripped first, then the symbol; NumberStyles.Currency
                    // still accepts parentheses, signs and group separators. Example with symbol
                    // '$': '($1,234.5)' becomes '(1,234.5)' and parses to -1234.5.
                    if (Text.Length > 0)
                        buf = decimal.Parse(Text.Replace(" ", "").Replace(CurrencySymbolToUse.Length > 0 ? CurrencySymbolToUse : " ", ""),
                        NumberStyles.Currency, CultureToUse);

                    // The caret is measured by an extension helper before Text is rewritten. Its
                    // counterpart below gets this index and the symbol and uses them to place
                    // SelectionStart in the reformatted text.
                    var cursorIndex = this.CursorPositionExcludingSpaces();

                    if (buf.HasValue)
                    {
                        // Max is applied before Min, so if MinValue exceeds MaxValue the result is
                        // MinValue. Example: MaxValue 100 and typed 250 gives 100.
                        if (MaxValue.HasValue && buf.HasValue) if (buf.Value > MaxValue.Value) buf = MaxValue;
                        if (MinValue.HasValue && buf.HasValue) if (buf.Value < MinValue.Value) buf = MinValue;
                        Text = FormatCurrencyString(buf.Value);
                    }
                    else
                    {
                        // Empty input clears Value to null and returns early. The caret placement
                        // is skipped and _inputValue is left unchanged.
                        Text = "";
                        Value = null;
                        return true;
                    }

                    SelectionStart = this.NewCursorPositionExcludingSpaces(cursorIndex, CurrencySymbolToUse);
                    // Value is reparsed from the formatted Text rather than taken from buf, so it
                    // carries the rounding of DigitsMaxQty: with two decimals, typed 1.239 shows
                    // and stores 1.24. Setting Value runs ValueChanged, which writes the formatted
                    // string to Text again.
                    Value = decimal.Parse(Text.Replace(" ", "").Replace(CurrencySymbolToUse.Length > 0 ? CurrencySymbolToUse : " ", ""), NumberStyles.Currency, CultureToUse);

                    _inputValue = Text;
                }
                catch
                {
                    // Any parse or overflow exception restores the last accepted text; Value keeps
                    // its previous content.
                    Text = _inputValue;
                }

                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Builds the display string in two steps. The absolute amount is formatted with grouping
        /// and the digit limits, then placed into the culture's positive or negative pattern
        /// together with the symbol, so the sign comes only from the pattern. Example: pattern
        /// index 1 ('-$n') becomes '-{1}{0}'; with ',' grouping, '.' decimals, digits 2..4 and
        /// symbol '$', value -1234.5 gives '-$1,234.50'.
        /// </summary>
        private string FormatCurrencyString(decimal? valueToFormat)
        {
            if (valueToFormat != null)
            {
                // Out-of-range digit counts are corrected by writing back to the properties. Each
                // write fires a Digits change handler, which calls DisplayValue and so re-enters
                // this method with the corrected values before this call finishes.
                if (DigitsMinQty < 0) DigitsMinQty = 0;

                if (DigitsMaxQty < 0) DigitsMaxQty = 0;

                // A maximum below the minimum is raised to it: min 3 and max 1 become 3 and 3,
                // giving exactly three decimals.
                if (DigitsMaxQty < DigitsMinQty) DigitsMaxQty = DigitsMinQty;

                var pattern = string.Empty;

                if (valueToFormat < 0)
                {
                    // An index outside the table leaves pattern empty, and formatting an empty
                    // pattern yields an empty string.
                    if (CultureToUse.NumberFormat.CurrencyNegativePattern < negativePatterns.Length)
                        pattern = negativePatterns[CultureToUse.NumberFormat.CurrencyNegativePattern]
                            .Replace("n", "{0}")
                            .Replace("$", "{1}");
                }
                else
                {
                    if (CultureToUse.NumberFormat.CurrencyPositivePattern < positivesPatterns.Length)
                        pattern = positivesPatterns[CultureToUse.NumberFormat.CurrencyPositivePattern]
                            .Replace("n", "{0}")
                            .Replace("$", "{1}");
                }

                // Required digits are written as '0' and optional ones as '#'. DigitsMinQty 2 and
                // DigitsMaxQty 4 give {0:#,0.00##}, so 1.5 prints 1.50 and 1.23456 prints 1.2346.
                var decimalsFormat = "{0:#,0.";
                for (int i = 0; i < DigitsMinQty; i++)
                    decimalsFormat += "0";

                for (int i = DigitsMinQty; i < DigitsMaxQty; i++)
                    decimalsFormat += "#";

                decimalsFormat += "}";

                // Formatted with CultureToUse, so grouping and decimal separators follow that
                // culture. The absolute value is used because the pattern supplies the sign.
                var finalDecimals = string.Format(CultureToUse, decimalsFormat, Math.Abs(valueToFormat.Value));

                // Placeholder {0} takes the number and {1} the symbol, matching the replacements
                // made above.
                return string.Format(pattern, finalDecimals, CurrencySymbolToUse);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Display path used by the property-change handlers: null shows an empty box, and any
        /// other value shows the formatted amount. It touches neither _inputValue nor the dirty
        /// flag.
        /// </summary>
        private void DisplayValue()
        {
            if (Value != null)
            {
                Text = FormatCurrencyString(Value.Value);
            }
            else
            {
                Text = "";
            }
        }

        #region Events methods

        /// <summary>
        /// Runs once per pause in editing; stopping first keeps it from ticking again while nothing
        /// new is typed.
        /// </summary>
        private void ValidationTimerTick(object sender, EventArgs e)
        {
            _validationTimer.Stop();
            if (Validation())
            {
                ValueModified?.Invoke(this, Value);
            }
        }

        /// <summary>
        /// Entering the box discards any pending validation, records the current text as the revert
        /// point and selects everything, so typing replaces the whole amount.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            _validationTimer.Stop();
            _valueChanged = false;
            _inputValue = Text;

            SelectAll();

            base.OnGotFocus(e);
        }

        /// <summary>
        /// Pending edits are validated at once, before the base handler, so focus does not leave
        /// with unparsed text still waiting on the timer.
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            _validationTimer.Stop();
            if (Validation())
            {
                ValueModified?.Invoke(this, Value);
            }
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Filters single-character input: decimal keys go to the culture separator, '-' toggles a
        /// leading minus, and other non-digits are dropped. Input longer than one character skips
        /// the filter and is left to Validation.
        /// </summary>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            if (e.Text.Length == 1)
            {
                var separator = CultureToUse.NumberFormat.NumberDecimalSeparator;
                // Both ',' and '.' act as the decimal key. If a separator is already present the
                // caret only jumps past it. Otherwise a key that differs from the culture
                // separator inserts the culture separator: with separator ',', typing '.' into
                // '12' gives '12,'. Typing the separator itself is left to the base class below.
                if (e.Text[0] == ',' || e.Text[0] == '.')
                {
                    if (Text.Contains(separator))
                    {
                        SelectionStart = Text.IndexOf(separator, StringComparison.Ordinal) + 1;
                        e.Handled = true;
                    }
                    else if (Text.Contains('.'))
                    {
                        // A '.' already in the text counts as a separator too, even when the
                        // culture uses another character.
                        SelectionStart = Text.IndexOf('.') + 1;
                        e.Handled = true;
                    }
                    else if (e.Text[0] != separator[0])
                    {
                        var cursorPos = SelectionStart;
                        Text = Text.Insert(cursorPos, separator);
                        SelectionStart = cursorPos + 1;
                        e.Handled = true;
                    }
                }
                else if (IsNegativeAvailable && e.Text[0] == '-')
                {
                    // Removes an existing leading '-' and moves the caret left by one, not below
                    // zero; otherwise adds a leading '-' and moves the caret right by one.
                    if (!string.IsNullOrEmpty(Text) && Text[0] == '-')
                    {
                        var caret = SelectionStart;
                        var curText = Text;
                        Text = curText.Substring(1, curText.Length - 1);
                        if (caret > 0)
                        {
                            SelectionStart = caret - 1;
                        }
                        else
                        {
                            SelectionStart = 0;
                        }
                    }
                    else
                    {
                        var caret = SelectionStart;
                        Text = '-' + Text;
                        SelectionStart = caret + 1;
                    }
                    // The toggle changes Text directly, so it schedules validation itself before
                    // marking the input handled.
                    _validationTimer.Stop();
                    _validationTimer.Start();
                    _valueChanged = true;
                    e.Handled = true;

                }
                else if (!char.IsDigit(e.Text[0]))
                {
                    // Every other non-digit, such as letters or the currency symbol, is discarded.
                    e.Handled = true;
                }
            }
            // Reached for digits, for the culture separator typed directly and for multi-character
            // input. The debounce restarts and the base class inserts the text.
            if (!e.Handled)
            {
                _validationTimer.Stop();
                _validationTimer.Start();
                _valueChanged = true;
                base.OnTextInput(e);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Enter and Space commit at once instead of waiting for the timer. Both are swallowed,
            // so Space never inserts a space.
            if (e.Key == Key.Enter || e.Key == Key.Space)
            {
                _validationTimer.Stop();
                // Taken before validating, so a failed parse leaves the text as typed rather than
                // going back to the text from focus time.
                _inputValue = Text;
                if (Validation())
                {
                    ValueModified?.Invoke(this, Value);
                }
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                // Restores the last accepted text and leaves Value as it is.
                Text = _inputValue;
                e.Handled = true;
            }
            else if ((e.Key == Key.Delete || e.Key == Key.Back))
            {
                // Delete and Backspace change the text without raising TextInput, so they schedule
                // validation here after passing the key to the base handler.
                base.OnKeyDown(e);
                _validationTimer.Stop();
                _validationTimer.Start();
                _valueChanged = true;
                return;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// In the preview phase, Delete and Backspace call the base OnKeyDown and mark the text as
        /// changed, and the base OnPreviewKeyDown is skipped for them. All other keys go to the
        /// base preview handler.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if ((e.Key == Key.Delete || e.Key == Key.Back))
            {
                base.OnKeyDown(e);
                _validationTimer.Stop();
                _validationTimer.Start();
                _valueChanged = true;
                return;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Rejects every drag-over, so nothing can be dropped into the box.
        /// </summary>
        protected override void OnPreviewDragOver(DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        /// <summary>
        /// Pasting skips OnTextInput, so pasted text is not filtered key by key. The scheduled
        /// Validation either reformats it or, if it does not parse, reverts to _inputValue.
        /// Drag-drop pastes are cancelled.
        /// </summary>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            if (e.IsDragDrop) e.CancelCommand();

            _validationTimer.Stop();
            _valueChanged = true;
            _validationTimer.Start();
        }

        /// <summary>
        /// Copying also marks the text as changed, so the next tick reformats the current text and
        /// raises ValueModified.
        /// </summary>
        private void OnCopy(object sender, DataObjectCopyingEventArgs e)
        {
            if (e.IsDragDrop) e.CancelCommand();

            _validationTimer.Stop();
            _valueChanged = true;
            _validationTimer.Start();
        }

        /// <summary>
        /// Same handling for the setting-data stage of the DataObject: drag-drop is cancelled and
        /// validation is scheduled.
        /// </summary>
        void OnSetting(object sender, DataObjectSettingDataEventArgs e)
        {
            if (e.IsDragDrop) e.CancelCommand();

            _validationTimer.Stop();
            _valueChanged = true;
            _validationTimer.Start();
        }

        #endregion

        #endregion
    }
}
