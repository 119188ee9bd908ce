// Stand-in for the HandyControl package (not served here): only the members the Vellevex files call.

namespace HandyControl.Data;

/// <summary>Message shown by <see cref="Controls.Growl"/>.</summary>
public class GrowlInfo
{
    public string? Message { get; set; }

    public string? Token { get; set; }

    public bool StaysOpen { get; set; }
}

/// <summary>Arguments of an event that carries one value.</summary>
public class FunctionEventArgs<T> : EventArgs
{
    /// <summary>
    /// Here an EventArgs; in HandyControl it is a RoutedEventArgs.
    /// </summary>
    public FunctionEventArgs(T info)
    {
        Info = info;
    }

    public T Info { get; }
}

public enum SideMenuItemRole
{
    Header,
    Item
}

public enum ExpandMode
{
    ShowOne,
    ShowAll
}

public enum TitlePlacementType
{
    Left,
    Top
}
