/*
 * Edits an hour-and-minute duration as "HH:MM" text, with '_' standing for an empty digit slot,
 * and holds it as a nullable TimeSpan Value. OnPreviewTextInput rewrites Text itself for each
 * digit, placing the digit in the hours or minutes zone according to where the caret sits relative
 * to ':' and carrying minutes of 60 or more into the hours. Separator characters move the caret
 * between the zones instead of being inserted. Every Text change marks a pending edit and restarts
 * a debounce timer; on a tick, on lost focus, or on Enter or Space, Validation turns the text into
 * Value through InputValueTest and redisplays it, or falls back to the last accepted text.
 * DisplayValue renders Value with days folded into the hours, and shows "__:__" for null.
 */
using Fenvanex.Framework.Net.Wpf.Input.Extensions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace Fenvanex.Framework.Net.Wpf.Input.Editors;

public class DurationTextBox : TextBox
{
    #region --- PROPERTIES

    #region ---Value
    /// <summary>
    /// value Default Property
    /// </summary>
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
        "Value",
        typeof(TimeSpan?),
        typeof(DurationTextBox),
        new FrameworkPropertyMetadata(default,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault |
            FrameworkPropertyMetadataOptions.Journal,
            ValueChanged,
            ValueCoerceText,
            true,
            UpdateSourceTrigger.LostFocus));

    /// <summary>
    /// The value passes through unchanged; no range is applied to Value.
    /// </summary>
    private static object ValueCoerceText(DependencyObject d, object baseValue)
        => baseValue;

    private static void ValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
        // Every Value change rewrites the text as "HH:MM".
        if (sender is DurationTextBox durationText)
            durationText.DisplayValue();
    }

    /// <summary>
    /// Get or Set the Value
    /// </summary>
    public TimeSpan? Value
    {
        get => (TimeSpan?)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }
    #endregion

    #endregion

    #region --- CONSTANTS

    /// <summary>
    /// Digits that OnPreviewTextInput writes into a zone.
    /// </summary>
    private readonly string _numericChars = "0123456789";
    /// <summary>
    /// Characters that move the caret to the other zone instead of being inserted.
    /// </summary>
    private readonly string _changeZoneChars = ".:,-/";

    /// <summary>
    /// Debounces validation: each text change restarts it, so validation runs after typing pauses
    /// for Validation_Tick.
    /// </summary>
    private readonly DispatcherTimer _validationTimer;
    /// <summary>
    /// Set by each text change and cleared by Validation and OnGotFocus; Validation does nothing
    /// while it is false.
    /// </summary>
    private bool _valueChanged;

    #endregion

    #region --- ENUMERATION

    /// <summary>
    /// The two parts of the text on either side of ':'.
    /// </summary>
    private enum InputZone // conventionned value into Duration Textbox
    {
        Hours = 0,
        Minutes = 1
    }

    #endregion

    #region --- FIELDS

    private string _inputValue = "";
    private TimeSpan _validationTick = new(0, 0, 0, 0, 500); // 500ms

    #endregion

    #region --- EVENTS

    /// <summary>
    /// Raised with the current Value after a timer tick or a loss of focus has handled a pending
    /// edit.
    /// </summary>
    public delegate void HandlerValueModified(object sender, TimeSpan? Valeur);
    public event HandlerValueModified ValueModified;

    #endregion

    #region --- PROPERTIES

    public TimeSpan Validation_Tick
    {
        get => _validationTick;
        set
        {
            // Setting the property also applies the new interval to the existing timer.
            _validationTick = value;
            if (_validationTimer != null)
                _validationTimer.Interval = _validationTick;
        }
    }
    #endregion

    #region --- CONSTRUCTOR

    public DurationTextBox()
    {
        // Text is set before the timer exists, so OnTextChanged skips the timer through its null
        // checks but still sets _valueChanged.
        Text = "__:__";
        // default text alignment
        SetValue(TextAlignmentProperty, TextAlignment.Right);

        DataObject.AddPastingHandler(this, OnPaste);
        DataObject.AddCopyingHandler(this, OnCopy);
        DataObject.AddSettingDataHandler(this, OnSetting);

        _validationTimer = new DispatcherTimer();
        _validationTimer.Stop();
        _validationTimer.Tick += ValidationTimerTick;
        _validationTimer.Interval = _validationTick;
    }

    #endregion

    #region --- METHODS

    /// <summary>
    /// Returns false when no edit is pending. When the text parses, it sets Value and redisplays it
    /// in normalised form, for example "1_:3_" becomes 1:03 and is shown as "01:03". Otherwise, or
    /// if building the TimeSpan throws, it restores _inputValue.
    /// </summary>
    private bool Validation()
    {
        // if our value has changed, update underlying property and resend event
        if (_valueChanged)
        {
            try
            {
                TimeSpan? newValue = InputValueTest();

                if (newValue != null)
                {
                    Value = newValue;
                    DisplayValue();
                }
                else // bad format into Duration Textbox
                {
                    // else : bad format into Duration Textbox
                    // --> prend la dernière valeur valide
                    Text = _inputValue;
                }

                // update saved value
                _inputValue = Text;
            }
            catch
            {
                // invalid input  prend la dernière valeur valide
                Text = _inputValue;
            }

            // The flag is cleared only after the Text assignments above, each of which went
            // through OnTextChanged and set it again; clearing it here means the restarted timer
            // later finds nothing pending.
            _valueChanged = false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Splits the text at the first ':', strips '_' from both halves and parses each half with
    /// int.TryParse. Both halves give hours and minutes, one half gives that part alone, and
    /// neither gives null; for example, "12" is 12 hours. The TimeSpan constructor carries extra
    /// minutes into hours, so "1:75" becomes 2:15, and TryParse accepts a leading sign. An hour
    /// count beyond the TimeSpan range throws, and Validation's catch handles it.
    /// </summary>
    private TimeSpan? InputValueTest()
    {
        TimeSpan? myTimeSpan;

        // récupération de la chaîne extérieure
        // 1. extraiction des valeurs des heures et des minutes
        int sepIndex = Text.IndexOf(':');
        string strHeure = "";
        string strMinutes = "";

        // Cas 1
        // 2. controle des valeurs 
        // Sépar ":" : on controle chaque côté principal
        if (sepIndex == -1)
        {
            strHeure = Text;
        }
        // Sépar ":" : il faut récupérer les valeurs intérieures
        else
        {
            strHeure = Text[..sepIndex];
            strMinutes = Text[(sepIndex + 1)..];
        }

        int? intHeures = null;
        int? intMinutes = null;
        // tenter la conversion preheure
        if (int.TryParse(strHeure.Replace("_", ""), out int i))
        {
            intHeures = i;
        }
        // tenter conversion minutes
        if (int.TryParse(strMinutes.Replace("_", ""), out int j))
        {
            intMinutes = j;
        }

        // 2b. final control controle des heures et minutes

        // conditions
        if ((intHeures != null) && (intMinutes != null))
        {
            // Hours and minutes combined; for example "1_:3_" gives 1 hour 3 minutes.
            myTimeSpan = new TimeSpan((int)intHeures, (int)intMinutes, 0);
        }
        else if (intHeures != null)
        {
            myTimeSpan = new TimeSpan((int)intHeures, 0, 0);
        }
        else if (intMinutes != null)
        {
            myTimeSpan = new TimeSpan(0, (int)intMinutes, 0);
        }
        else
        {
            myTimeSpan = null;
        }
        return myTimeSpan;
    }

    /// <summary>
    /// Shows total hours as days times 24 plus hours, with at least two digits, so 1 day, 3 hours
    /// and 5 minutes appears as "27:05". The caret and selection are saved and set back after the
    /// text is rewritten.
    /// </summary>
    private void DisplayValue()
    {
        if (Value != null)
        {
            int cursorPos = this.SelectionStart;
            int gapCursorPos = this.SelectionLength;
            // ajouter le jour en heure
            Text = ((Value.Value.Days * 24) + Value.Value.Hours).ToString("D2")
                + ":"
                + Value.Value.Minutes.ToString("D2");
            this.SelectionStart = cursorPos;
            this.SelectionLength = gapCursorPos;
        }
        else
        {
            // The empty mask matches the text the constructor starts with.
            Text = "__:__";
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
        // Stopping first makes each tick a single shot.
        _validationTimer.Stop();

        if (Validation())
            ValueModified?.Invoke(this, Value);
    }

    protected override void OnGotFocus(RoutedEventArgs e)
    {
        _validationTimer.Stop();
        // Focus drops any pending edit and snapshots the text as the restore point; SelectAll lets
        // typing replace it.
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

    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        // Every change, including the rewrites made by this class, marks a pending edit; the null
        // checks cover the constructor's Text assignment, which runs before the timer is created.
        _validationTimer?.Stop();
        _validationTimer?.Start();
        _valueChanged = true;
        base.OnTextChanged(e);
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        // Delete and Backspace are done here and marked handled. With a selection of at most one
        // character, the single character after the caret (Delete) or before it (Backspace) is
        // removed, so Backspace with one character selected removes the character before the
        // selection. A single-character removal can also take out the ':'; for example, Backspace
        // with the caret at 3 in "12:30" gives "1230", which InputValueTest reads as 1230 hours.
        // Longer selections go through DeleteSelectionFromDurationText.
        if (e.Key == Key.Delete || e.Key == Key.Back)
        {
            if (SelectionLength <= 1)
            {
                int cursorPos = this.SelectionStart;
                if (e.Key == Key.Delete && this.SelectionStart < Text.Length)
                {
                    // suppress next char
                    Text = Text.Remove(this.SelectionStart, 1);
                    this.SelectionStart = cursorPos;
                }
                else if (e.Key == Key.Back && this.SelectionStart > 0)
                {
                    // suppress preview char
                    Text = Text.Remove(this.SelectionStart - 1, 1);
                    // Example: Backspace with the caret at 5 in "12:30" gives "12:3" with the
                    // caret at 4.
                    this.SelectionStart = cursorPos - 1;
                }
            }
            else
            {
                int cursorPos = this.SelectionStart;
                // Mise à jour du text box du fait du gap de selection
                Text = DeleteSelectionFromDurationText(Text, this.SelectionStart, this.SelectionLength);
                this.SelectionStart = cursorPos;
            }
            e.Handled = true;
        }
        base.OnPreviewKeyDown(e);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        if (e.Key == Key.Enter || e.Key == Key.Enter || e.Key == Key.Space)
        {
            _validationTimer.Stop();
            // Enter and Space commit at once, but unlike the timer and lost-focus paths this call
            // does not raise ValueModified.
            Validation();

            // we don't want enter to be handled
            e.Handled = true;
        }
        else if (e.Key == Key.Escape)
        {
            // Restoring the text goes through OnTextChanged, so it marks a pending edit and
            // restarts the timer.
            Text = _inputValue;

            // we don't want escape to be handled
            e.Handled = true;
        }
        else if (e.Key is Key.Delete or Key.Back)
        {
            // simule caractere suppressino pour déclencher la mise à jour
            base.OnKeyDown(e);
            _validationTimer.Stop();
            _validationTimer.Start();
            _valueChanged = true;
            return;
        }
        base.OnKeyDown(e);
    }

    protected override void OnPreviewTextInput(TextCompositionEventArgs e)
    {
        var myChar = e.Text;

        // A separator key toggles the zone. A caret sitting exactly on ':' counts as hours and
        // jumps just after ':', and so does any caret in the hours zone when ':' exists; in the
        // minutes zone the caret jumps to the start. For example, '.' typed with the caret at 1 in
        // "12:30" moves the caret to 3.
        if (_changeZoneChars.Contains(myChar)) // change the current zone
        {
            // récupépration de l'index du séparateur (s'il existe)
            int sepIndex = Text.IndexOf(':');
            InputZone myZone = InputZone.Hours;
            if (sepIndex != this.SelectionStart)
            {
                myZone = GetCurrentInputZone();
            }
            // hours or no separator
            if (myZone == InputZone.Hours)
            {
                // if separator , go to minutes
                if (sepIndex != -1)
                {
                    SelectionStart = sepIndex + 1;
                }
            }
            else
            {
                SelectionStart = 0;
                // else minute go to hours
            }

            e.Handled = true;
        }
        // test if numeric input char
        else if (_numericChars.Contains(myChar))
        {
            // For a digit, any selection is first removed with the ':' kept, and then the digit is
            // placed in the zone that holds the caret.
            string strHeureRef = "";
            string strMinutesRef = "";

            int cursorMovingStep = 0;

            // treatment cleaning selection 
            if (this.SelectionLength > 0)
            {
                int cursorPos = this.SelectionStart;
                // Mise à jour du text box du fait du gap de selection
                Text = DeleteSelectionFromDurationText(Text, this.SelectionStart, this.SelectionLength);
                this.SelectionStart = cursorPos;
            }
            // get the count of ':' char into text start
            int sepIndex = Text.IndexOf(':');
            // Hours Zone
            if (GetCurrentInputZone() == InputZone.Hours)
            {
                //extract the current values halves     
                if (sepIndex != -1)
                    strHeureRef = Text[..sepIndex];
                else
                    strHeureRef = Text;
                try
                {
                    strMinutesRef = sepIndex != -1 ? Text[(sepIndex + 1)..] : "";
                }
                catch
                {
                    strMinutesRef = "";
                }

                // no extra space before the end
                if (this.SelectionStart >= strHeureRef.Length)
                {
                    // In the hours zone, a caret at or past the end of the hours part appends the
                    // digit, a caret on '_' fills that slot, and otherwise the digit is inserted.
                    // From "__:__" with the caret at 0, typing 4 gives "4_:__"; typing 2 gives
                    // "42:__"; a third digit with the caret at 2 still counts as hours and gives
                    // "423:__".
                    strHeureRef += e.Text;
                }
                // if selection is on a space
                else if (strHeureRef[this.SelectionStart] == '_')
                {
                    //string prototype is not clear
                    strHeureRef = strHeureRef.Substring(0, this.SelectionStart) + e.Text + strHeureRef[(this.SelectionStart + 1)..];
                }
                else // no space into the seleciton
                {
                    //string prototype is not clear
                    strHeureRef = strHeureRef.Insert(this.SelectionStart, e.Text);
                }

                // move of next char 
                cursorMovingStep = this.SelectionStart + 1;
            }
            // Minutes zone
            else
            {
                string strMinutes = Text[(sepIndex + 1)..];
                // if not valid string remake it
                try
                {
                    strHeureRef = Text[..sepIndex];
                }
                catch
                {
                    strHeureRef = "__";
                }

                // get index of selcection
                int relativeSel = this.SelectionStart - sepIndex;
                // case 1 : ex 12_:__
                switch (relativeSel) // insert 3 and add char at index 1
                {
                    // case 1 to 1
                    case 1:
                    case 0:
                        // The digit becomes the first minute digit and one existing digit is kept
                        // as the second, e.g. "12:__" plus 4 at caret 3 gives "12:4_" with the
                        // caret at 4; with no empty slot, ":58" becomes ":N8" where N is the typed
                        // digit.
                        if (strMinutes.Length < 2) // data issue,repair
                            strMinutesRef = e.Text + strMinutes;
                        else if (strMinutes[0] == '_')  //  :_8 and  :_58
                            strMinutesRef = e.Text + strMinutes[1];
                        else if (strMinutes[1] == '_')  //  :8_ and  :58_
                            strMinutesRef = e.Text + strMinutes[0];
                        else //   :12
                            strMinutesRef = e.Text + strMinutes[1];

                        // move selection next Input
                        cursorMovingStep = sepIndex + 2;
                        break;
                    // The digit normally fills the second slot, e.g. "12:4_" plus 5 at caret 4
                    // gives "12:45" with the caret at the end; a leading '_' instead takes the
                    // digit as the first minute digit.
                    case 2:
                        // in case there is no char after
                        if (strMinutes.Length < 2) // :_ and :_5
                        {
                            strMinutesRef = strMinutes + e.Text;
                            cursorMovingStep = sepIndex + 3;
                        }
                        else if (strMinutes[1] == '_') // :5_
                        {
                            strMinutesRef = strMinutes[0] + e.Text;
                            cursorMovingStep = sepIndex + 3;
                        }
                        else if (strMinutes[0] == '_') //  :_8 
                        {
                            strMinutesRef = e.Text + strMinutes[1];
                            cursorMovingStep = sepIndex + 2;
                        }
                        else //   :12
                        {
                            strMinutesRef = strMinutes[0] + e.Text;
                            cursorMovingStep = sepIndex + 3;
                        }
                        break;
                    // At the end of the minutes the second digit is replaced, e.g. "12:45" plus 7
                    // gives "12:47"; a leading '_' shifts the existing digit left.
                    case 3: // insert 3 and add char at index 2 -> 13 increase one hours !
                            //  switch case 1 : ex 12:__
                            // switch case 2 : ex 12:4_
                        if (strMinutes[0] == '_') //  :_8 
                            strMinutesRef = strMinutes[1] + e.Text;
                        else //   :12
                            strMinutesRef = strMinutes[0] + e.Text;
                        cursorMovingStep = sepIndex + 3;
                        break;
                    default:
                        break;
                }

                // test if minutes > 60
                if (int.TryParse(strMinutesRef.Replace("_", ""), out int i))
                {
                    // Two digits are at most 99, so a single carry always leaves minutes below 60;
                    // for example "12:7_" plus 5 gives 75 minutes, which becomes "13:15".
                    if (i >= 60)
                    {
                        // increase on hour
                        strMinutesRef = (i - 60).ToString("D2");
                        if (int.TryParse(strHeureRef.Replace("_", ""), out int j))
                        {
                            j++;
                            strHeureRef = j.ToString("D2");

                        }
                        else
                        {
                            // An hours part with no digits becomes "01" on a carry.
                            strHeureRef = "01";
                        }
                    }
                }
            }
            // update value
            Text = strHeureRef + ":" + strMinutesRef;
            // The rewrite above went through OnTextChanged and marked a pending edit; Handled
            // keeps the base from inserting the character again.
            this.SelectionStart = cursorMovingStep;

            e.Handled = true;
        }
        else
        {
            // Any other character is discarded.
            e.Handled = true;
        }

        base.OnPreviewTextInput(e);
    }

    /// <summary>
    /// Returns Minutes only when ':' exists and the caret is after it; a caret on or before ':' is
    /// Hours in every branch, and so is text without ':'.
    /// </summary>
    private InputZone GetCurrentInputZone()
    {
        int sepIndex = Text.IndexOf(':');
        InputZone myZone = InputZone.Hours;
        if (sepIndex == -1) // no separator, by default hours
            myZone = InputZone.Hours;
        else
        {
            if (SelectionStart <= sepIndex)
            {
                switch (sepIndex)
                {
                    case 0: // 
                        myZone = InputZone.Hours; //  :_0_  0 = char fin chaine
                        break;
                    case 1: //  _:0_  0 = char fin chaine
                        myZone = InputZone.Hours;
                        break;
                    case 2: // __:_0 or 12:_0 
                        if (this.SelectionStart < 2)
                        {
                            myZone = InputZone.Hours;
                        }
                        else // test if first char has char space
                              if (Text[..2].Contains('_'))
                        {
                            myZone = InputZone.Hours;
                        }
                        else
                        {
                            myZone = InputZone.Hours;
                        }
                        break;
                }
                // Zone of hours inpout
            }
            else
            {
                myZone = InputZone.Minutes;
            }
        }
        return myZone;
    }

    /// <summary>
    /// Removes the selected range and puts back a single ':' if the range covered it, so the two
    /// halves stay separated; for example, selecting "2:4" in "12:45" leaves "1:5". The range must
    /// lie within the text, or Substring throws.
    /// </summary>
    private static string DeleteSelectionFromDurationText(string text, int selectionStart, int selectionLength)
    {
        string result;
        string selectedString = text.Substring(selectionStart, selectionLength);
        if (selectedString.Contains(':'))
        {
            result = string.Concat(text.AsSpan(0, selectionStart), ":", text.AsSpan(selectionStart + selectionLength));
        }
        else
        {
            result = string.Concat(text.AsSpan(0, selectionStart), text.AsSpan(selectionStart + selectionLength));
        }
        return result;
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
        // Copying does not change the text but still marks a pending edit and restarts the timer.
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
