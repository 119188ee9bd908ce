// Stand-in for the HandyControl package (not served here): only the members the Vellevex files call.

using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using HandyControl.Data;

namespace HandyControl.Controls;

/// <summary>Base class of the views' windows.</summary>
public class Window : System.Windows.Window
{
}

/// <summary>Tip that shows its content over the element it belongs to.</summary>
public class Poptip : ToolTip
{
}

/// <summary>Message box shown over the active window; returns the user's answer.</summary>
public static class MessageBox
{
    public static MessageBoxResult Show(string messageBoxText, string caption)
    {
        return Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
    }

    public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
    {
        var owner = Dialog.ActiveWindow();
        return owner is null
            ? System.Windows.MessageBox.Show(messageBoxText, caption, button, icon, defaultResult)
            : System.Windows.MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultResult);
    }
}

/// <summary>
/// Short messages shown at the top right of the screen, without taking the focus; each closes on a click,
/// and after a few seconds unless it stays open. The token names a panel in the package; every caller passes none.
/// </summary>
public static class Growl
{
    private static readonly List<System.Windows.Window> Shown = new();

    public static void Info(GrowlInfo growlInfo) => Show(growlInfo, "Information");

    public static void Warning(GrowlInfo growlInfo) => Show(growlInfo, "Avertissement");

    public static void Error(GrowlInfo growlInfo) => Show(growlInfo, "Erreur");

    private static void Show(GrowlInfo growlInfo, string title) => Application.Current.Dispatcher.Invoke(() =>
    {
        var workArea = SystemParameters.WorkArea;
        var window = new System.Windows.Window
        {
            Title = title,
            Content = new TextBlock { Text = growlInfo.Message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(10) },
            Width = 320,
            SizeToContent = SizeToContent.Height,
            WindowStyle = WindowStyle.ToolWindow,
            ShowInTaskbar = false,
            ShowActivated = false,
            Topmost = true,
            Left = workArea.Right - 330,
            Top = workArea.Top + 10 + 90 * Shown.Count
        };
        var timer = growlInfo.StaysOpen ? null : new DispatcherTimer { Interval = TimeSpan.FromSeconds(6) };
        if (timer is not null)
        {
            timer.Tick += (_, _) => window.Close();
            timer.Start();
        }
        window.MouseLeftButtonUp += (_, _) => window.Close();
        window.Closed += (_, _) =>
        {
            timer?.Stop();
            Shown.Remove(window);
        };
        Shown.Add(window);
        window.Show();
    });
}

/// <summary>
/// Content shown modally over the active window: in a window of its own that the active window owns,
/// the active window being disabled until the dialog closes. The token names a dialog host in the package;
/// every caller passes none.
/// </summary>
public class Dialog
{
    private readonly System.Windows.Window host;
    private bool isClosed;

    private Dialog(object content, System.Windows.Window? owner)
    {
        Content = content;
        host = new System.Windows.Window
        {
            Content = content,
            Owner = owner,
            SizeToContent = SizeToContent.WidthAndHeight,
            MaxWidth = SystemParameters.WorkArea.Width,
            MaxHeight = SystemParameters.WorkArea.Height,
            WindowStartupLocation = owner is null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner,
            WindowStyle = WindowStyle.ToolWindow,
            ShowInTaskbar = false
        };
        host.Closed += (_, _) =>
        {
            isClosed = true;
            if (owner is not null)
            {
                owner.IsEnabled = true;
                owner.Activate();
            }
            Closed?.Invoke(this, EventArgs.Empty);
        };
    }

    internal object Content { get; }

    internal event EventHandler? Closed;

    public static Dialog Show(object content, string token)
    {
        var owner = ActiveWindow();
        var dialog = new Dialog(content, owner);
        if (owner is not null)
        {
            owner.IsEnabled = false;
        }
        dialog.host.Show();
        return dialog;
    }

    public void Close()
    {
        if (!isClosed)
        {
            host.Close();
        }
    }

    internal static System.Windows.Window? ActiveWindow()
    {
        return Application.Current?.Windows.OfType<System.Windows.Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current?.MainWindow;
    }
}
