// Stand-in for the CommunityToolkit.Common package (not served here): only the member the Vellevex files call.

namespace CommunityToolkit.Common;

public static class TaskExtensions
{
    /// <summary>The task's result if it ran to completion, otherwise the default value.</summary>
    public static T? GetResultOrDefault<T>(this Task<T> task)
    {
        return task.Status == TaskStatus.RanToCompletion ? task.Result : default;
    }
}
