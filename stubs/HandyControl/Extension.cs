// Stand-in for the HandyControl package (not served here): only the members the Vellevex files call.

using System.Windows;
using HandyControl.Controls;

namespace HandyControl.Tools.Extension;

// Oblivious to nullability, as its implementers declare Result and CloseAction nullable or not.
#nullable disable
/// <summary>View model of a dialog: its result, and the action that closes the dialog.</summary>
public interface IDialogResultable<T>
{
    T Result { get; set; }

    Action CloseAction { get; set; }
}
#nullable restore

public static class DialogExtension
{
    /// <summary>
    /// Completes when the dialog closes, with the Result of the content's view model (its DataContext);
    /// invoking the view model's CloseAction closes the dialog.
    /// </summary>
    public static Task<T> GetResultAsync<T>(this Dialog dialog)
    {
        var completion = new TaskCompletionSource<T>();
        var resultable = (dialog.Content as FrameworkElement)?.DataContext as IDialogResultable<T>;
        if (resultable is not null)
        {
            var closeAction = resultable.CloseAction;
            resultable.CloseAction = () =>
            {
                closeAction?.Invoke();
                dialog.Close();
            };
        }
        dialog.Closed += (_, _) => completion.TrySetResult(resultable is null ? default! : resultable.Result);
        return completion.Task;
    }
}
