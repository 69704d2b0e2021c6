/*
 * Checks whether a record of a given entity may be opened by asking the domain lock helper for its
 * lock state on a fresh database context built from the selected connection string. LockedAlert
 * wraps that check and shows an error notification carrying the localized reason when opening is
 * refused.
 */
using ERP.Database;
using ERP.Domain;
using Notification.Wpf;
using System;
using System.Data.Entity;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core
{
    public static class LockHelpers
    {

        public static async Task<bool> LockedAlert(int id, string entityName)
        {
            var (canOpen, reason) = await CanOpen(id, entityName);

            if (!canOpen)
            {
                // The notification's text is the reason built by CanOpen, under the default
                // warning label.
                ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send(ERP.Core.Properties.Resources.Default_Messages_Warning_Label, reason, NotificationType.Error, "");
            }
            return canOpen;
        }

        public static async Task<Tuple<bool, string>> CanOpen(int id, string entityName)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                string reason = string.Empty;

                // The domain helper returns the lock state together with a user, and that user is
                // only used to fill the Locked message.
                var (log, user) = await Domain.Helpers.LockHelpers.IsLocked(id, entityName, dbContext);

                if (log == Domain.Helpers.LockHelpers.LockStates.UnLocked)
                {
                    // For the UnLocked state, reason gets the text keyed DocumentBlockedByMe, so
                    // the result is false.
                    reason = App.Resources.GetByKey("AlertNotification.ViewReasons." + ProductTransactionHelpers.ViewReasons.DocumentBlockedByMe.ToString());
                }
                if (log == Domain.Helpers.LockHelpers.LockStates.Locked)
                {
                    reason = string.Format(App.Resources.GetByKey("AlertNotification.ViewReasons." + ProductTransactionHelpers.ViewReasons.DocumentBlocked.ToString()), user);
                }

                // True only when neither state matched and reason stayed empty; any other outcome
                // returns false with the localized text.
                return new Tuple<bool, string>(reason == string.Empty, reason);
            }

        }
    }
}
