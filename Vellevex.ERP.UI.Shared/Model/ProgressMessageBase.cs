/*
 * Immutable progress report: each constructor sets the values once through private setters,
 * choosing indeterminate mode when no numeric value is given and determinate mode otherwise.
 */
namespace Vellevex.ERP.UI.Shared.Model;
public class ProgressMessageBase
{
    public bool IsIndeterminate { get; private set; }
    public int Value { get; private set; }
    public int Maximum { get; private set; }
    public string Message { get; private set; }
    /// <summary>
    /// Comes from the optional isBackWard argument in every constructor except the parameterless
    /// one, where it stays false.
    /// </summary>
    public bool IsBackward { get; private set; }
    /// <summary>
    /// Indeterminate with no message, and Value and Maximum both 0.
    /// </summary>
    public ProgressMessageBase()
    {
        IsIndeterminate = true;
    }
    public ProgressMessageBase(string message, bool isBackWard = false)
    {
        IsBackward = isBackWard;
        IsIndeterminate = true;
        Message = message;
    }
    public ProgressMessageBase(int value, int maximum, bool isBackWard = false)
    {
        IsBackward = isBackWard;
        IsIndeterminate = false;
        Maximum = maximum;
        Value = value;
    }
    /// <summary>
    /// Determinate, yet Maximum keeps its default of 0.
    /// </summary>
    public ProgressMessageBase(int value, string message, bool isBackWard = false)
    {
        IsBackward = isBackWard;
        IsIndeterminate = false;
        Value = value;
        Message = message;
    }
    public ProgressMessageBase(int value, int maximum, string message, bool isBackWard = false)
    {
        IsBackward = isBackWard;
        IsIndeterminate = false;
        Maximum = maximum;
        Value = value;
        Message = message;
    }
}
