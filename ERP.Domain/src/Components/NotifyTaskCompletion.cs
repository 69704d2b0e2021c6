using System.ComponentModel;
using System.Threading.Tasks;

namespace ERP.Domain.Components
{
    /// <summary>
    /// A task a view binds to: its result is the type's default until the task has run to
    /// completion, and the change is notified when it ends. A faulted or cancelled task only
    /// leaves it not successfully completed.
    /// </summary>
    public sealed class NotifyTaskCompletion<TResult> : INotifyPropertyChanged
    {
        public NotifyTaskCompletion(Task<TResult> task)
        {
            Task = task;
            if (!task.IsCompleted)
                _ = WatchTaskAsync(task);
        }

        public Task<TResult> Task { get; }

        public TResult Result => IsSuccessfullyCompleted ? Task.Result : default;

        public bool IsSuccessfullyCompleted => Task.Status == TaskStatus.RanToCompletion;

        public event PropertyChangedEventHandler PropertyChanged;

        private async Task WatchTaskAsync(Task task)
        {
            try
            {
                await task;
            }
            catch
            {
                // The task's own state tells how it ended.
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSuccessfullyCompleted)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Result)));
        }
    }
}
