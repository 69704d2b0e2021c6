/*
 * Shows desktop toasts through Notification.Wpf, either for database notes or for free title and
 * message text. Note-based sends open an ErpDatabaseContainer on the selected connection string or
 * reuse one from the caller. Every note toast calls the shared OnNotificationClick callback with
 * its note when clicked. Display time comes from NotificationTime unless a duration is passed. All
 * toasts use message font size 22 and appear only while the window is in the background.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using Notification.Wpf;

namespace ERP.Domain.Components.NotificationAlert
{
    public static class NotificationAlertManager
    {
        /// <summary>
        /// Shared by every note toast; while it is null, a click only closes the toast.
        /// </summary>
        public static Action<Note> OnNotificationClick { get; set; }

        /// <summary>
        /// Maps each of the six NotificationType values to its name, keyed by the enum's integer
        /// value, for use as combo box items.
        /// </summary>
        public static Dictionary<int, string> GetNotificationTypesComboItems()
        {
            Dictionary<int, string> dict = new Dictionary<int, string>();

            dict.Add((int)NotificationType.None, NotificationType.None.ToString());
            dict.Add((int)NotificationType.Information, NotificationType.Information.ToString());
            dict.Add((int)NotificationType.Success, NotificationType.Success.ToString());
            dict.Add((int)NotificationType.Warning, NotificationType.Warning.ToString());
            dict.Add((int)NotificationType.Error, NotificationType.Error.ToString());
            dict.Add((int)NotificationType.Notification, NotificationType.Notification.ToString());

            return dict;
        }
        /// <summary>
        /// With no selected connection string, the setting is not read and 5 seconds is used.
        /// Otherwise "Notifications.NotificationTime" is parsed as whole seconds, so "8" gives 8
        /// seconds. A value that does not parse returns null.
        /// </summary>
        public static TimeSpan? NotificationTime()
        {
            if (DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString == null)
                return TimeSpan.FromSeconds(5);

            int seconds = 0;
            if (int.TryParse(AppSettings.GetValue<string>("Notifications.NotificationTime"), out seconds))
                return TimeSpan.FromSeconds(seconds);

            return null;
        }
        public static TimeSpan? NotificationTime(int seconds)
        {
            return TimeSpan.FromSeconds(seconds);
        }

        /// <summary>
        /// Opens one database context for the whole list and disposes it after the last note.
        /// </summary>
        public static void SendMany(List<Note> notes, string areaName = "WindowArea")
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                foreach (var note in notes)
                    _send(note, dbContext, areaName);
            }
        }
        public static void SendMany(List<Note> notes, ErpDatabaseContainer dbContext, string areaName = "WindowArea")
        {
            foreach (var note in notes)
                _send(note, dbContext, areaName);
        }
        /// <summary>
        /// Skips notes with blank text or no NoteUsage, since the title comes from the usage name.
        /// Unlike the id-based overload, it consults no linking rule and always uses the
        /// Information type.
        /// </summary>
        private static void _send(Note note, ErpDatabaseContainer dbContext, string areaName = "WindowArea")
        {
            if (string.IsNullOrWhiteSpace(note.Text) || note.NoteUsage == null)
                return;

            var notificationManager = new NotificationManager();
            notificationManager.Show(new NotificationContent()
            {
                Title = note.NoteUsage.Name,
                Message = note.Text,
                Type = NotificationType.Information,
                MessageTextSettings = new global::Notification.Wpf.Base.TextContentSettings
                {
                    FontSize = 22
                }
            }, areaName, NotificationAlertManager.NotificationTime(), onClick: () =>
            {
                OnNotificationClick?.Invoke(note);
            }, showOnlyWhenWindowIsInTheBackground: true, closeOnClick: true);
        }


        /// <summary>
        /// Shares one context across all ids; each note is then filtered and shown on its own.
        /// </summary>
        public static void SendMany(List<int> noteIds, string linkedEntityName, string noteEntityName = null, string areaName = "WindowArea")
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                foreach (var noteId in noteIds)
                    _send(noteId, linkedEntityName, dbContext, noteEntityName, areaName);
            }
        }
        public static void Send(int noteId, string linkedEntityName)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                _send(noteId, linkedEntityName, dbContext, null);
            }
        }
        /// <summary>
        /// Include loads the usage and its linking rules in the same query so they can be read
        /// below. First throws if no note has noteId, which also stops the remaining ids in
        /// SendMany.
        /// </summary>
        private static void _send(int noteId, string linkedEntityName, ErpDatabaseContainer dbContext, string noteEntityName = null, string areaName = "WindowArea")
        {
            var note = dbContext.Notes.Where(x => x.Id == noteId).Include("NoteUsage.NoteUsageLinkingRules").First();

            // A null or empty noteEntityName turns off this check; otherwise notes whose usage
            // belongs to another entity are dropped.
            if (!string.IsNullOrEmpty(noteEntityName) && noteEntityName != note.NoteUsage.EntityName)
                return;

            // Only the first non-deleted rule for linkedEntityName counts; if there is no such
            // rule or ShouldNotify is false, nothing is shown.
            NoteUsageLinkingRule noteUsageLinkingRule = note.NoteUsage
                .NoteUsageLinkingRules
                .Where(x => !x.IsDeleted && x.LinkedEntityName == linkedEntityName)
                .FirstOrDefault();
            if (noteUsageLinkingRule != null && noteUsageLinkingRule.ShouldNotify)
            {
                var notificationManager = new NotificationManager();
                // The rule's stored integer is cast to NotificationType, matching the keys built
                // by GetNotificationTypesComboItems.
                notificationManager.Show(new NotificationContent()
                {
                    Title = note.NoteUsage.Name,
                    Message = note.Text,
                    Type = (NotificationType)noteUsageLinkingRule.NotificationType,
                    MessageTextSettings = new global::Notification.Wpf.Base.TextContentSettings
                    {
                        FontSize = 22
                    }
                }, areaName, NotificationAlertManager.NotificationTime(), onClick: () =>
                {
                    OnNotificationClick?.Invoke(note);
                }, showOnlyWhenWindowIsInTheBackground: true, closeOnClick: true);
            }
        }

        /// <summary>
        /// Defaults to an error toast with an empty area name, unlike the note overloads, which use
        /// "WindowArea".
        /// </summary>
        public static void Send(string title, string message, NotificationType notificationType = NotificationType.Error, string areaName = "")
        {
            var notificationManager = new NotificationManager();
            notificationManager.Show(new NotificationContent()
            {
                Title = title,
                Message = message,
                Type = notificationType,
                MessageTextSettings = new global::Notification.Wpf.Base.TextContentSettings
                {
                    FontSize = 22
                }
            }, areaName, NotificationAlertManager.NotificationTime(), showOnlyWhenWindowIsInTheBackground: true, closeOnClick: true);
        }
        /// <summary>
        /// Uses the given duration directly instead of the setting; NotificationTime(int) never
        /// returns null.
        /// </summary>
        public static void Send(string title, string message, int durationInSeconds, NotificationType notificationType = NotificationType.Error, string areaName = "")
        {
            var notificationManager = new NotificationManager();
            notificationManager.Show(new NotificationContent()
            {
                Title = title,
                Message = message,
                Type = notificationType,
                MessageTextSettings = new global::Notification.Wpf.Base.TextContentSettings
                {
                    FontSize = 22
                }
            }, areaName, NotificationAlertManager.NotificationTime(durationInSeconds), showOnlyWhenWindowIsInTheBackground: true, closeOnClick: true);
        }

        /// <summary>
        /// Returns a fixed value that does not depend on settings or the database.
        /// </summary>
        public static int GetDefault()
        {
            return 1;
        }
    }

}
