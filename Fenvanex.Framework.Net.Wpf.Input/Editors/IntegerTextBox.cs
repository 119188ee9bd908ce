/*
 * A WPF text box that accepts digits and a sign toggle, and turns its text into a nullable int
 * Value kept within the optional MinValue and MaxValue. Typing, sign toggling, Delete/Backspace
 * and the paste, copy and set-data handlers each set a dirty flag and restart a debounce timer.
 * When the timer ticks, focus leaves, or Enter or Space is pressed, Validation parses the text,
 * clamps it, reformats it, writes Value and raises ValueModified. Any change to Value flows
 * through ValueChanged into DisplayValue, which rewrites Text from the number.
 */
namespace Fenvanex.Framework.Net.Wpf.Input.Editors;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Fenvanex.Framework.Net.Wpf.Input.Extensions;

public class IntegerTextBox : TextBox
{
    /// <summary>
    /// Debounce timer, created in the constructor; the null-forgiving uses elsewhere rely on that.
    /// </summary>
    private readonly DispatcherTimer? _validationTimer;

    /// <summary>
    /// Dirty flag set by every edit path and cleared by Validation and OnGotFocus; Validation does
    /// nothing while it is false.
    /// </summary>
    private bool _valueChanged;

    /// <summary>
    /// Binds two-way by default and pushes to the source on LostFocus; the coerce callback returns
    /// the value unchanged.
    /// </summary>
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(int?), typeof(IntegerTextBox),
            new FrameworkPropertyMetadata((null as int?)!,
                FrameworkPropertyMetadataOptions.Journal |
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                ValueChanged, ValueCoerceText, true, UpdateSourceTrigger.LostFocus));

    /// <summary>
    /// Raising or lowering the limit clamps an existing Value in MaxValueChanged, but nothing
    /// checks it against MinValue.
    /// </summary>
    public static readonly DependencyProperty MaxValueProperty =
        DependencyProperty.Register(nameof(MaxValue), typeof(int?), typeof(IntegerTextBox),
            new FrameworkPropertyMetadata((null as int?)!,
                FrameworkPropertyMetadataOptions.Journal |
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                MaxValueChanged, MaxValueCoerceText, true, UpdateSourceTrigger.LostFocus));

    public static readonly DependencyProperty MinValueProperty =
        DependencyProperty.Register(nameof(MinValue), typeof(int?), typeof(IntegerTextBox),
            new FrameworkPropertyMetadata((null as int?)!,
                FrameworkPropertyMetadataOptions.Journal |
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                MinValueChanged, MinValueCoerceText, true, UpdateSourceTrigger.LostFocus));

    /// <summary>
    /// Defaults to true; when false, '-' falls into the non-digit branch of OnTextInput and is
    /// rejected.
    /// </summary>
    public static readonly DependencyProperty IsNegativeAvailableProperty =
        DependencyProperty.Register(nameof(IsNegativeAvailable), typeof(bool), typeof(IntegerTextBox),
            new FrameworkPropertyMetadata(true,
                FrameworkPropertyMetadataOptions.Journal |
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                IsNegativeAvailableChanged, IsNegativeAvailableCoerceText, true, UpdateSourceTrigger.LostFocus));

    /// <summary>
    /// Text snapshot that Escape and a failed parse restore; taken on focus, on Enter/Space and
    /// after each successful validation.
    /// </summary>
    private string _inputValue = "";
    /// <summary>
    /// Writes the integer with no group separators, e.g. 1234 gives "1234" and -5 gives "-5".
    /// </summary>
    private readonly string _numberFormatting = "{0:0}";
    /// <summary>
    /// Default debounce delay of 500 ms.
    /// </summary>
    private TimeSpan _validationTick = new(0, 0, 0, 0, 500);

    #region "Property"

    private static object ValueCoerceText(DependencyObject d, object baseValue) =>
        baseValue;

    /// <summary>
    /// Runs for bound changes and for the assignment Validation makes, so Text always follows the
    /// number.
    /// </summary>
    private static void ValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
        if (sender is IntegerTextBox obj)
        {
            obj.DisplayValue();
        }
    }

    public int? Value
    {
        get => (int?)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    private static object MaxValueCoerceText(DependencyObject d, object baseValue) =>
        baseValue;

    private static void MaxValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
        if (sender is IntegerTextBox obj)
        {
            // Example: Value 150 with MaxValue set to 100 becomes 100; that assignment itself runs
            // ValueChanged, so DisplayValue runs twice here.
            if (obj.MaxValue.HasValue && obj.Value.HasValue && obj.Value.Value > obj.MaxValue.Value)
            {
                obj.Value = obj.MaxValue;
            }
            obj.DisplayValue();
        }
    }

    public int? MaxValue
    {
        get => (int?)GetValue(MaxValueProperty);
        set => SetValue(MaxValueProperty, value);
    }

    private static object MinValueCoerceText(DependencyObject d, object baseValue) =>
        baseValue;

    private static void MinValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
        if (sender is IntegerTextBox obj)
        {
            if (obj.MinValue.HasValue && obj.Value.HasValue && obj.Value.Value < obj.MinValue.Value)
            {
                obj.Value = obj.MinValue;
            }
            obj.DisplayValue();
        }
    }

    public int? MinValue
    {
        get => (int?)GetValue(MinValueProperty);
        set => SetValue(MinValueProperty, value);
    }

    private static object IsNegativeAvailableCoerceText(DependencyObject d, object baseValue)
    {
        // A null base value is turned into the default true.
        if (baseValue == null)
        {
            return true;
        }
        return baseValue;
    }

    private static void IsNegativeAvailableChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args) { }

    public bool IsNegativeAvailable
    {
        get => (bool)GetValue(IsNegativeAvailableProperty);
        set => SetValue(IsNegativeAvailableProperty, value);
    }

    #endregion

    /// <summary>
    /// Takes effect on the existing timer immediately, not only on its next start.
    /// </summary>
    public TimeSpan Validation_Tick
    {
        get => _validationTick;
        set
        {
            _validationTick = value;
            if (_validationTimer != null)
            {
                _validationTimer.Interval = _validationTick;
            }
        }
    }

    /// <summary>
    /// Text is right-aligned, and the timer is created stopped, so nothing validates before the
    /// first edit.
    /// </summary>
    public IntegerTextBox()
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

    /// <summary>
    /// Returns false when nothing changed; otherwise true, even when parsing fails and the text is
    /// only restored, so callers raise ValueModified with Value unchanged.
    /// </summary>
    private bool Validation()
    {
        if (_valueChanged)
        {
            _valueChanged = false;
            try
            {
                int? validValue = null;
                if (Text.Length > 0)
                {
                    // Spaces are removed before parsing with the current culture; a lone "-" or a
                    // number beyond the int range throws and lands in the catch.
                    validValue = int.Parse(TextBoxUtils.ClearAllSpaces(Text), CultureInfo.CurrentCulture);
                }

                // The caret offset is taken ignoring spaces so it can be restored after the text
                // is rewritten.
                var position = this.CursorPositionExcludingSpaces();
                if (validValue.HasValue)
                {
                    // Max is applied before min, so if MinValue exceeds MaxValue the result is
                    // MinValue. With Min 10 and Max 100, "250" becomes 100 and "3" becomes 10.
                    if (MaxValue.HasValue && validValue.HasValue && validValue.Value > MaxValue.Value)
                    {
                        validValue = MaxValue;
                    }

                    if (MinValue.HasValue && validValue.HasValue && validValue.Value < MinValue.Value)
                    {
                        validValue = MinValue;
                    }

                    Text = string.Format(CultureInfo.CurrentCulture, _numberFormatting, validValue.Value);
                }
                else
                {
                    Text = "";
                }
                // The null argument is passed through as is; the caret returns to the offset
                // measured before reformatting.
                SelectionStart = this.NewCursorPositionExcludingSpaces(position, null);

                // Triggers DisplayValue, which writes the same formatted text again.
                Value = validValue;
                _inputValue = Text;
            }
            catch
            {
                Text = _inputValue;
            }
            return true;
        }
        return false;
    }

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

    #region "Event"

    public delegate void HandlerValueModified(object sender, int? value);

    public event HandlerValueModified? ValueModified;
    #endregion

    private void ValidationTimerTick(object? sender, EventArgs e)
    {
        // Stopping first makes the timer fire once per burst of edits.
        _validationTimer!.Stop();

        if (Validation())
        {
            ValueModified?.Invoke(this, Value);
        }
    }

    protected override void OnGotFocus(RoutedEventArgs e)
    {
        // Focus discards any pending validation, snapshots the text for Escape and selects it all
        // for overtyping.
        _validationTimer!.Stop();

        _valueChanged = false;
        _inputValue = Text;
        SelectAll();

        base.OnGotFocus(e);
    }

    protected override void OnLostFocus(RoutedEventArgs e)
    {
        _validationTimer!.Stop();

        if (Validation())
        {
            ValueModified?.Invoke(this, Value);
        }

        base.OnLostFocus(e);
    }

    protected override void OnTextInput(TextCompositionEventArgs e)
    {
        // Only single-character input is filtered; longer compositions pass through and are
        // checked by Validation.
        if (e.Text.Length == 1)
        {
            if (IsNegativeAvailable && e.Text[0] == '-')
            {
                // The sign toggles at the start whatever the caret position: "42" with caret 2
                // becomes "-42" with caret 3, and "-42" with caret 3 becomes "42" with caret 2.
                if (!string.IsNullOrEmpty(Text) && Text[0] == '-')
                {
                    var position = SelectionStart;
                    Text = Text[1..];
                    SelectionStart = position > 0 ? position - 1 : 0;
                }
                else
                {
                    var position = SelectionStart;
                    Text = string.Concat("-", Text);
                    SelectionStart = position + 1;
                }

                _validationTimer!.Stop();
                _validationTimer.Start();

                _valueChanged = true;
                e.Handled = true;
            }
            else if (!Char.IsDigit(e.Text[0]))
            {
                e.Handled = true;
            }
        }

        // Accepted input restarts the debounce and marks the text dirty before the base inserts
        // it.
        if (!e.Handled)
        {
            _validationTimer!.Stop();
            _validationTimer.Start();
            _valueChanged = true;

            base.OnTextInput(e);
        }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        // Enter and Space validate at once and are swallowed, so Space never inserts a blank.
        if (e.Key == Key.Enter || e.Key == Key.Space)
        {
            _validationTimer!.Stop();

            _inputValue = Text;

            if (Validation())
            {
                ValueModified?.Invoke(this, Value);
            }
            e.Handled = true;
        }
        else if (e.Key == Key.Escape)
        {
            Text = _inputValue;
            e.Handled = true;
        }
        else if (e.Key == Key.Delete || e.Key == Key.Back)
        {
            base.OnKeyDown(e);
            _validationTimer!.Stop();
            _validationTimer.Start();
            _valueChanged = true;
            return;
        }

        base.OnKeyDown(e);
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        // Delete and Backspace also restart the debounce at the preview stage.
        if (e.Key == Key.Delete || e.Key == Key.Back)
        {
            base.OnKeyDown(e);
            _validationTimer!.Stop();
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
        // Refusing every drag-over keeps dropped text out of the box.
        e.Effects = DragDropEffects.None;
        e.Handled = true;
    }

    private void OnPaste(object sender, DataObjectPastingEventArgs e)
    {
        // Drag-and-drop pastes are cancelled; keyboard and menu pastes go ahead and mark the text
        // dirty.
        if (e.IsDragDrop)
        {
            e.CancelCommand();
        }

        _validationTimer!.Stop();
        _valueChanged = true;
        _validationTimer.Start();
    }

    private void OnCopy(object sender, DataObjectCopyingEventArgs e)
    {
        // Cancels copies started by dragging; every copy still marks the text dirty and restarts
        // the debounce.
        if (e.IsDragDrop)
        {
            e.CancelCommand();
        }

        _validationTimer!.Stop();
        _valueChanged = true;
        _validationTimer.Start();
    }

    private void OnSetting(object sender, DataObjectSettingDataEventArgs e)
    {
        // Same handling for setting data: drag operations are cancelled and the debounce restarts.
        if (e.IsDragDrop)
        {
            e.CancelCommand();
        }

        _validationTimer!.Stop();
        _valueChanged = true;
        _validationTimer.Start();
    }
}
