using System;
using System.Threading.Tasks;
using ERP.Domain.Components.NotificationAlert;
using Notification.Wpf;

namespace ERP.Core
{
    /// <summary>
    /// Tells the user of an error that stopped an action, with its message and that of its cause.
    /// </summary>
    public static class ExceptionHandler
    {
        public static Task ShowAsync(Exception exception)
        {
            NotificationAlertManager.Send(Properties.Resources.Default_Messages_SaveError_Snackbar, $"{exception.Message} {exception.InnerException?.Message}".Trim(), NotificationType.Error);
            return Task.CompletedTask;
        }
    }
}
