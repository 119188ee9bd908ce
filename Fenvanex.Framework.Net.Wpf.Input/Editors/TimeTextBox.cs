/*
 * Provides a text box for editing a time of day as a five-character "hh:mm" mask, with '_' marking
 * blank digits, and holds the result in a nullable DateTime Value. Keystrokes are intercepted:
 * OnPreviewTextInput rebuilds the mask for each digit or separator, and OnPreviewKeyDown turns
 * deletions into '_' blanks. Each text change restarts a DispatcherTimer, so parsing waits until
 * typing pauses. Validation then parses the text and merges the hour and minute into Value's date,
 * or today's date when Value is null. Writing Value calls DisplayValue, which renders the mask
 * again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace Fenvanex.Framework.Net.Wpf.Input.Editors;

public class TimeTextBox : TextBox
{
    #region Handler

    public delegate void HandlerValueModified(object sender,
        DateTime? Valeur);

    /// <summary>
    /// Raised with the current Value after validation runs on a timer tick or on focus loss.
    /// </summary>
    public event HandlerValueModified ValueModified;

    #endregion /Handler

    /// <summary>
    /// Which half of the mask the caret edits; GetCurrentInputZone decides it from the caret and
    /// the colon position.
    /// </summary>
    private enum InputZone
    {
        Hours,
        Minutes
    }

    #region Properties

    /// <summary>
    /// Text captured on focus; Escape and failed parses restore it. Validation resets it to an
    /// empty string each time it runs.
    /// </summary>
    private string _inputValue = "";

    private readonly string _numericChars = "0123456789";

    /// <summary>
    /// Typing any of these characters moves the caret to the other zone instead of inserting it.
    /// </summary>
    private readonly string _changeZoneChars = ".:,-/";

    /// <summary>
    /// Debounce timer: each change stops and restarts it, so Validation fires only after a pause of
    /// one interval.
    /// </summary>
    private readonly DispatcherTimer _validationTimer;

    /// <summary>
    /// Set by every text change, paste or deletion and cleared only on focus; Validation skips
    /// parsing while it is false.
    /// </summary>
    private bool _valueChanged;

    /// <summary>
    /// 500 ms by default, using TimeSpan's (days, hours, minutes, seconds, milliseconds) overload.
    /// </summary>
    private TimeSpan _validationTick = new(0, 0, 0, 0, 500);

    /// <summary>
    /// Binds two-way by default and pushes to the source on LostFocus, so a bound source sees only
    /// the validated value.
    /// </summary>
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(DateTime?),
            typeof(TimeTextBox),
            new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.Journal |
                FrameworkPropertyMetadataOptions
                    .BindsTwoWayByDefault,
                ValueChanged, ValueCoerceText, true,
                UpdateSourceTrigger.LostFocus));

    /// <summary>
    /// Returns the incoming value unchanged, so any DateTime or null is accepted.
    /// </summary>
    private static object? ValueCoerceText(DependencyObject d,
        object? baseValue)
    {
        return baseValue;
    }

    /// <summary>
    /// Each change to Value, whether from a binding or from Validation, rewrites Text through
    /// DisplayValue.
    /// </summary>
    private static void ValueChanged(DependencyObject sender,
        DependencyPropertyChangedEventArgs args)
    {
        if (sender is TimeTextBox control)
        {
            control.DisplayValue();
        }
    }

    public DateTime? Value
    {
        get => (DateTime?)GetValue(ValueProperty);

        set => SetValue(ValueProperty, value);
    }

    /// <summary>
    /// Changing this after construction also updates the running timer's interval.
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

    #endregion /Properties
    #region Constructor

    public TimeTextBox()
    {
        _validationTimer = new DispatcherTimer();

        // Routes paste, copy and data-setting operations through handlers that block drag-drop and
        // schedule validation.
        DataObject.AddPastingHandler(this, OnPaste);
        DataObject.AddCopyingHandler(this, OnCopy);
        DataObject.AddSettingDataHandler(this, OnSetting);

        _validationTimer.Stop();
        _validationTimer.Tick += ValidationTimerTick;
        _validationTimer.Interval = _validationTick;
    }

    #endregion /Constructor
    #region Methods

    #region Items for Validation

    /// <summary>
    /// Validation returns true on every path, so callers that test it raise ValueModified each
    /// time.
    /// </summary>
    private bool Validation()
    {
        if (_valueChanged)
        {
            var inputTime = InputValueTest(); // Input time (hh:mm)

            if (inputTime.HasValue)
            {
                // If Value is null, it starts from today at midnight, so only the time part comes
                // from the input. Example: a null Value and the text "9:5" produce today at
                // 09:05:00.
                if (Value.HasValue == false)
                {
                    Value = new DateTime(DateTime.Now.Year,
                        DateTime.Now.Month, DateTime.Now.Day);
                }

                Value = new DateTime(Value.Value.Year,
                    Value.Value.Month, Value.Value.Day,
                    inputTime.Value.Hour, inputTime.Value.Minute, 0);

                DisplayValue();
            }
            else
            {
                // An unparsable or out-of-range entry puts back the text captured on focus.
                Text = _inputValue;
            }
        }
        _inputValue = "";
        return true;
    }

    /// <summary>
    /// Splits at the first ':' and strips '_' from each side before parsing. Example: "1_:3_" gives
    /// 1 and 3, so 01:03. A side that fails to parse counts as 0 when the other side parses. If
    /// neither side parses, as with "__:__", the result is null.
    /// </summary>
    private DateTime? InputValueTest()
    {
        var separatorIndex = Text.IndexOf(':');
        var minutesText = "";
        string hoursText;
        if (separatorIndex == -1)
        {
            hoursText = Text;
        }
        else
        {
            hoursText = Text[..separatorIndex];
            minutesText = Text[(separatorIndex + 1)..];
        }

        int? hours = null, minutes = null;
        if (int.TryParse(hoursText.Replace("_", ""), out var parsedHours))
        {
            hours = parsedHours;
        }

        if (int.TryParse(minutesText.Replace("_", ""), out var parsedMinutes))
        {
            minutes = parsedMinutes;
        }

        // A value outside 0–23 or 0–59, including a negative one that int.TryParse accepts,
        // rejects the whole entry.
        if (hours is < 0 or > 23 || minutes is < 0 or > 59)
        {
            return null;
        }

        // The year 2000 date only carries the time; Validation reads nothing from it except Hour
        // and Minute.
        return hours.HasValue && minutes.HasValue ? new DateTime(2000, 1, 1, hours.Value, minutes.Value, 0)
            : hours.HasValue ? new DateTime(2000, 1, 1, hours.Value, 0, 0)
            : minutes.HasValue ? new DateTime(2000, 1, 1, 0, minutes.Value, 0) : null;
    }

    #endregion /Items for Validation

    /// <summary>
    /// A null Value shows the blank mask "__:__"; otherwise the time is shown as zero-padded hours
    /// and minutes.
    /// </summary>
    private void DisplayValue()
    {
        if (Value.HasValue)
        {
            // The selection is saved and restored around the Text rewrite so the caret keeps its
            // place.
            var selectionStart = SelectionStart;
            var selectionLength = SelectionLength;
            Text = Value.Value.Hour.ToString("D2") + ":" +
                   Value.Value.Minute.ToString("D2");
            SelectionStart = selectionStart;
            SelectionLength = selectionLength;
        }
        else
        {
            Text = "__:__";
        }
    }

    #region EventsTextBox

    private void ValidationTimerTick(object? sender, EventArgs e)
    {
        _validationTimer.Stop();
        if (Validation())
        {
            ValueModified?.Invoke(this, Value);
        }
    }

    /// <summary>
    /// Stops any pending validation and snapshots the text for Escape; the entry is only parsed
    /// again after a new change.
    /// </summary>
    protected override void OnGotFocus(RoutedEventArgs e)
    {
        _validationTimer.Stop();
        _valueChanged = false;
        _inputValue = Text;
        SelectAll();
        base.OnGotFocus(e);
    }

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
    /// Stop followed by Start resets the countdown, so rapid typing keeps postponing Validation.
    /// Programmatic Text writes also land here.
    /// </summary>
    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        _validationTimer.Stop();
        _validationTimer.Start();
        _valueChanged = true;
        base.OnTextChanged(e);
    }

    #region Keyboard Management OnKeyDown

    /// <summary>
    /// Delete and Backspace never remove characters; they overwrite mask positions with '_'. The
    /// cases assume the five-character "hh:mm" layout, with the colon at index 2.
    /// </summary>
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        if (e.Key is Key.Delete or Key.Back)
        {
            if (SelectionLength <= 1)
            {
                // With a caret or a one-character selection, the character at SelectionStart is
                // blanked and the caret moves past it. Example: "12:34" with the caret at 0
                // becomes "_2:34" with the caret at 1. A caret at 2 skips the colon and blanks
                // index 3, giving "12:_4".
                switch (SelectionStart)
                {
                    case 0:
                        Text = string.Concat("_", Text.AsSpan(Math.Min(1, Text.Length)));
                        SelectionStart = 1;
                        break;

                    case 1:
                        Text = $"{Text[0]}_{Text[2..]}";
                        SelectionStart = 2;
                        break;

                    case 2 or 3:
                        Text = $"{Text[..3]}_{Text[4]}";
                        SelectionStart = 4;
                        break;

                    case 4:
                        Text = $"{Text.AsSpan(0, 4)}_";
                        SelectionStart = 5;
                        break;
                }
            }
            else // Pour les cas mult-cararctres
            {
                // Each selected digit becomes '_' while the colon is kept. Example: start 1 with
                // length 3 on "12:34" gives "1_:_4". Start and length combinations not listed
                // leave the text unchanged.
                switch (SelectionStart) // cases de l' insertion
                {
                    case 0:
                        switch (SelectionLength) // cases nb de caractÃ¨res saisis
                        {
                            case 2:
                                Text = "__" + Text[2..5];
                                SelectionStart = 0;
                                break;

                            case 3:
                                Text = "__" + Text[2..5];
                                SelectionStart = 0;
                                break;

                            case 4:
                                Text = $"__:_{Text[4]}";
                                SelectionStart = 0;
                                break;

                            case 5:
                                Text = "__:__";
                                SelectionStart = 0;
                                break;
                        }

                        break;

                    case 1:
                        switch (SelectionLength)
                        {
                            case 2:
                                Text = $"{Text[0]}_{Text[2..5]}";
                                SelectionStart = 1;
                                break;

                            case 3:
                                Text = $"{Text[0]}_:_{Text[4]}";
                                SelectionStart = 1;
                                break;

                            case 4:
                                Text = $"{Text[0]}_:__";
                                SelectionStart = 1;
                                break;
                        }

                        break;

                    case 2:
                        switch (SelectionLength)
                        {
                            case 2:
                                Text = $"{Text[..3]}_{Text[4]}";
                                SelectionStart = 3;
                                break;

                            case 3:
                                Text = $"{Text[..3]}__";
                                SelectionStart = 3;
                                break;
                        }

                        break;

                    case 3:
                        Text = $"{Text[..3]}__";
                        SelectionStart = 3;
                        break;
                }
            }

            // Marking the key handled stops the TextBox's own deletion from running after the mask
            // has been rewritten.
            e.Handled = true;
        }

        base.OnPreviewKeyDown(e);
    }

    /// <summary>
    /// Enter, Return and Space validate at once. Unlike the timer tick and focus loss, this path
    /// does not raise ValueModified, and Space is never inserted.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        if (e.Key is Key.Enter or Key.Return or Key.Space)
        {
            _validationTimer.Stop();
            Validation();
            e.Handled = true;
        }
        else if (e.Key == Key.Escape)
        {
            // Escape restores the snapshot without parsing it.
            Text = _inputValue;
            e.Handled = true;
        }
        else if (e.Key is Key.Delete or Key.Back)
        {
            // A deletion restarts the debounce timer the same way a text change does.
            base.OnKeyDown(e);
            _validationTimer.Stop();
            _validationTimer.Start();
            _valueChanged = true;
            return;
        }

        base.OnKeyDown(e);
    }

    #endregion /Keyboard Management OnKeyDown

    /// <summary>
    /// Digits are placed into the mask here rather than inserted, separators jump zones, and every
    /// other character is swallowed.
    /// </summary>
    protected override void OnPreviewTextInput(TextCompositionEventArgs e)
    {
        var s1 = e.Text;

        if (_changeZoneChars.Contains(s1)) // if it's : , . - /
        {
            var pos = Text.IndexOf(':');
            // A caret sitting right on the colon counts as Hours, so a separator moves it just
            // past the colon.
            var cZone = pos == SelectionStart ? InputZone.Hours : GetCurrentInputZone();
            if (cZone == InputZone.Hours)
            {
                if (pos != -1)
                {
                    SelectionStart = pos + 1;
                }
            }
            else
            {
                SelectionStart = 0;
            }

            e.Handled = true;
        }
        else if (_numericChars.Contains(s1)) // If it's numbers
        {
            var s2Hour = "";
            var s2Min = "";
            var iActiveCaret = 0;
            var pos = Text.IndexOf(':');

            // The hour half is rebuilt from the digit at the caret. Example: "12" with a 5 at
            // caret 0 gives "52", and with a 5 at caret 1 gives "15".
            if (GetCurrentInputZone() == InputZone.Hours)
            {
                var s1Hour = "";
                if (pos != -1)
                {
                    s1Hour = Text[..pos];
                }

                try
                {
                    s2Min = Text[(pos + 1)..];
                }
                catch
                {
                    s2Min = "";
                }

                switch (SelectionStart)
                {
                    case 0:
                        s2Hour = s1Hour.Length < 2 ? e.Text + s1Hour : e.Text + s1Hour[1];
                        iActiveCaret = 1;
                        break;

                    case 1:
                        s2Hour = s1Hour.Length < 2 ? s1Hour + e.Text : s1Hour[0] + e.Text;
                        iActiveCaret = 2;
                        break;

                    // With the colon at index 2, GetCurrentInputZone reports Hours at caret 2 only
                    // while an hour digit is still '_'. A trailing blank is then filled, as in
                    // "1_" to "15", or the digit shifts left, as in "_1" to "15".
                    case 2:
                        if (s1Hour[1] == '_')
                        {
                            s2Hour = s1Hour[0] + e.Text;
                            iActiveCaret = 2;
                        }
                        else if (s1Hour[0] == '_')
                        {
                            s2Hour = s1Hour[1] + e.Text;
                            iActiveCaret = 2;
                        }

                        break;
                }

                // Hours above 23 are clamped. Example: "38" becomes "23".
                if (int.TryParse(s2Hour.Replace("_", ""), out var hours) && hours > 23)
                {
                    s2Hour = "23";
                }
            }
            else // Minutes
            {
                var s1Min = Text[(pos + 1)..];
                try
                {
                    s2Hour = Text[..pos];
                }
                catch
                {
                    s2Hour = "__";
                }

                // The caret offset from the colon selects the minute slot: 0 or 1 is the first
                // digit, 2 is the second, and 3 is past the end.
                switch (SelectionStart - pos)
                {
                    // If the second minute digit is blank, the typed digit goes in front and the
                    // old first digit shifts right. Example: "3_" with a 4 becomes "43".
                    case 0 or 1:
                        if (s1Min.Length < 2)
                        {
                            s2Min = e.Text + s1Min;
                        }
                        else if (s1Min[0] == '_')
                        {
                            s2Min = e.Text + s1Min[1];
                        }
                        else if (s1Min[1] == '_')
                        {
                            s2Min = e.Text + s1Min[0];
                        }
                        else
                        {
                            s2Min = e.Text + s1Min[1];
                        }

                        iActiveCaret = pos + 2;
                        break;

                    // A blank second digit is filled, as in "3_" to "34". If only the first digit
                    // is blank, the typed digit goes in front, as in "_3" to "43", and the caret
                    // stays between the two.
                    case 2:
                        if (s1Min.Length < 2)
                        {
                            s2Min = s1Min + e.Text;
                            iActiveCaret = pos + 3;
                        }
                        else if (s1Min[1] == '_')
                        {
                            s2Min = s1Min[0] + e.Text;
                            iActiveCaret = pos + 3;
                        }
                        else if (s1Min[0] == '_')
                        {
                            s2Min = e.Text + s1Min[1];
                            iActiveCaret = pos + 2;
                        }
                        else
                        {
                            s2Min = s1Min[0] + e.Text;
                            iActiveCaret = pos + 3;
                        }

                        break;

                    // At the end, a blank first digit makes the existing digit shift left.
                    // Example: "_3" with a 4 becomes "34".
                    case 3:
                        if (s1Min[0] == '_')
                        {
                            s2Min = s1Min[1] + e.Text;
                            iActiveCaret = pos + 3;
                        }
                        else
                        {
                            s2Min = s1Min[0] + e.Text;
                            iActiveCaret = pos + 3;
                        }

                        break;
                }

                // Minutes of 60 or more carry into the hour. Example: "10:7_" with a 5 gives 75,
                // which becomes "11:15". A carry past 23 pins the time at 23:59, and an unparsable
                // hour becomes "01".
                if (int.TryParse(s2Min.Replace("_", ""), out var minutes) && minutes >= 60)
                {
                    var iReste = minutes - 60;
                    s2Min = iReste.ToString("D2");

                    if (int.TryParse(s2Hour.Replace("_", ""), out var hours))
                    {
                        hours += 1;
                        if (hours > 23)
                        {
                            hours = 23;
                            s2Min = "59";
                        }

                        s2Hour = hours.ToString("D2");
                    }
                    else
                    {
                        s2Hour = "01";
                    }
                }
            }

            Text = s2Hour + ":" + s2Min;
            SelectionStart = iActiveCaret;
            e.Handled = true;
        }
        else
        {
            e.Handled = true;
        }

        base.OnPreviewTextInput(e);
    }

    /// <summary>
    /// With no colon the zone is Hours, and a caret after the colon is Minutes. A caret at or
    /// before the colon is Hours, with one exception: when the colon is at index 2 and the caret is
    /// exactly there, a fully filled hour such as "12:__" moves input into Minutes.
    /// </summary>
    private InputZone GetCurrentInputZone()
    {
        var iPosSplit = Text.IndexOf(':');
        var returnValue = InputZone.Hours;
        if (iPosSplit == -1)
        {
            returnValue = InputZone.Hours;
        }
        else
        {
            if (SelectionStart <= iPosSplit)
            {
                switch (iPosSplit)
                {
                    case 0:
                        returnValue = InputZone.Hours;
                        break;

                    case 1:
                        returnValue = InputZone.Hours;
                        break;

                    case 2:
                        if (SelectionStart < 2)
                        {
                            returnValue = InputZone.Hours;
                        }
                        else if (Text[..2].Contains('_'))
                        {
                            returnValue = InputZone.Hours;
                        }
                        else
                        {
                            returnValue = InputZone.Minutes;
                        }

                        break;

                    default:
                        returnValue = InputZone.Hours;
                        break;
                }
            }
            else
            {
                returnValue = InputZone.Minutes;
            }
        }

        return returnValue;
    }

    #endregion /EventsTextBox

    #region Drag & Drop and copy Management

    /// <summary>
    /// Refuses all drops, so dragged text never lands in the mask.
    /// </summary>
    protected override void OnPreviewDragOver(DragEventArgs e)
    {
        e.Effects = DragDropEffects.None;
        e.Handled = true;
    }

    /// <summary>
    /// This handler and the two below share one rule: they cancel drag-drop data operations, mark
    /// the value changed and restart the debounce timer. The text is then parsed by Validation
    /// after the pause.
    /// </summary>
    private void OnPaste(object? sender, DataObjectPastingEventArgs e)
    {
        if (e.IsDragDrop)
        {
            e.CancelCommand();
        }

        _validationTimer.Stop();
        _valueChanged = true;
        _validationTimer.Start();
    }

    private void OnCopy(object? sender, DataObjectCopyingEventArgs e)
    {
        if (e.IsDragDrop)
        {
            e.CancelCommand();
        }

        _validationTimer.Stop();
        _valueChanged = true;
        _validationTimer.Start();
    }

    private void OnSetting(object sender, DataObjectSettingDataEventArgs e)
    {
        if (e.IsDragDrop)
        {
            e.CancelCommand();
        }

        _validationTimer.Stop();
        _valueChanged = true;
        _validationTimer.Start();
    }

    #endregion /Drag & Drop and copy management

    #endregion /Methods
}
