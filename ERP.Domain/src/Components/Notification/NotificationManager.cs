/*
 * Stores notifications in a MongoDB collection, emails them to employee recipients, and reads them
 * back per user. The argument overloads check the enabled setting, fill a NotificationDocument and
 * hand it to the document overload, which inserts it when ShouldSendNotification is set and emails
 * it when ShouldSendEmail is set. The reading side builds one recipient-or-broadcast filter for
 * paged lists and counts unread items separately. It marks a document read by adding the session
 * user's id to its ReadBy list. The class keeps no state beyond the fixed database and collection
 * names.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using ERP.Database;
using ERP.Database.Authentication;
using MongoDB.Driver;
using Newtonsoft.Json.Linq;

namespace ERP.Domain.Components.Notification
{
    public static class NotificationManager
    {
        /// <summary>
        /// Every read and write here uses these database and collection names, so changing them
        /// moves all methods together.
        /// </summary>
        private static string databaseName = "Jalvovik_Data";
        private static string collectionName = "Notifications";

        /// <summary>
        /// Read from app settings on every access, so a changed setting applies to the next send.
        /// Only the argument overloads check it; a direct call to the document overload skips it.
        /// </summary>
        public static bool AreNotificationsEnabled => AppSettings.GetValue<bool>("Notifications.AreNotificationsEnabled");

        /// <summary>
        /// Only send notification
        /// </summary>
        public static void SendNotification(int senderUserId, int recipientUserId, string subject, string body, bool isBroadcast = false, string attachmentPath = null,  bool shouldSendEmail = false, bool shouldSendNotification = true)
        {
            if (!AreNotificationsEnabled) return;
            var notificationDocument = new NotificationDocument();
            notificationDocument.SenderUserId = senderUserId;
            notificationDocument.RecipientUserId = recipientUserId;
            notificationDocument.Subject = subject;
            notificationDocument.Body = body;
            notificationDocument.IsBroadcast = isBroadcast;
            // A null path replaces the constructor's empty string; the email step tests it with
            // IsNullOrWhiteSpace, so both mean no attachment.
            notificationDocument.AttachmentPath = attachmentPath;
            notificationDocument.ShouldSendEmail = shouldSendEmail;
            notificationDocument.ShouldSendNotification = shouldSendNotification;
            SendNotification(notificationDocument);
        }
        /// <summary>
        /// Only send entity notification
        /// </summary>
        public static void SendNotification(int senderUserId, int recipientUserId, string subject, string body, NotificationActionType actionType, int entityId, string entityDescription, bool shouldSendEmail = false, bool shouldSendNotification = true)
        {
            if (!AreNotificationsEnabled) return;
            var notificationDocument = new NotificationDocument();
            notificationDocument.SenderUserId = senderUserId;
            notificationDocument.RecipientUserId = recipientUserId;
            notificationDocument.Subject = subject;
            notificationDocument.Body = body;
            // ActionType, EntityId and EntityDescription link this notification to a record, while
            // IsBroadcast stays false and AttachmentPath stays empty.
            notificationDocument.ActionType = (int)actionType;
            notificationDocument.EntityId = entityId;
            notificationDocument.EntityDescription = entityDescription;
            notificationDocument.ShouldSendNotification = shouldSendNotification;
            notificationDocument.ShouldSendEmail = shouldSendEmail;
            SendNotification(notificationDocument);
        }
        /// <summary>
        /// Entity notification sent by the program itself (sender 0) for a rule of the given kind;
        /// it is stored to be shown when it is to be shown as a notification or a popup.
        /// </summary>
        public static void SendNotification(NotificationTypes notificationType, int recipientUserId, string subject, string body, NotificationActionType actionType, int entityId, string entityDescription, bool showDevExtremeNotification = false, bool showPopupNotification = false)
        {
            // Sender 0 marks a notification from the program itself, and no email is sent. The
            // document is stored if either display flag is set: for example, popup true and toast
            // false still stores it.
            SendNotification(0, recipientUserId, subject, body, actionType, entityId, entityDescription, shouldSendNotification: showDevExtremeNotification || showPopupNotification);
        }
        public static void SendNotification(NotificationDocument notificationDocument)
        {
            // Insertion and email are independent, so a document can be only stored, only emailed,
            // both or neither.
            if (notificationDocument.ShouldSendNotification)
            {
                // With no Mongo available this returns from the whole method, so a requested email
                // is not sent either.
                if (!MongoManager.IsThereAnyMongo()) return;

                // A new client is built from the "Mongo" connection string on each call; no client
                // is kept between calls.
                var client = new MongoClient(ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
                var database = client.GetDatabase(databaseName);
                var collection = database.GetCollection<NotificationDocument>(collectionName);
                collection.InsertOne(notificationDocument);
            }
            
            if (notificationDocument.ShouldSendEmail)
            {
                // Email
                _buildAndSendEmail(notificationDocument);
            }
        }
        private static void _buildAndSendEmail(NotificationDocument notificationDocument)
        {
            // Get employee email
            using (var dbContext = new AuthenticationDatabaseContainer())
            {
                // Resolves the recipient user to the record that owns its login. The
                // authentication row names a table, whose EntityName becomes a type in
                // ERP.Database.Authentication, and that record is found by TableRecordId.
                var authentication = dbContext.AuthenticationEntities.FirstOrDefault(x => x.UserId == notificationDocument.RecipientUserId);
                var table = dbContext.AuthenticationTables.Find(authentication.TableId);
                var tableRecord = dbContext.Set(Type.GetType($"ERP.Database.Authentication.{table.EntityName}, ERP.Database")).Find(authentication.TableRecordId);
                // Only logins owned by an Employee get an email; other owner types are skipped
                // silently.
                if (tableRecord is Employee employee)
                {
                    // Queried again so that a soft-deleted employee gets no email, even though
                    // Find returned the record.
                    var recipientEmail = dbContext.Employees
                        .Where(x => !x.isDeleted && x.Id == employee.Id)
                        .Select(x => x.Email)
                        .FirstOrDefault();
                    // A missing or blank address means no email. Mail settings are read fresh for
                    // each email, and Port and IsSSLEnabled must parse as int and bool or Convert
                    // throws.
                    if (!string.IsNullOrWhiteSpace(recipientEmail))
                    {
                        // Send Email
                        var mailSender = new MailSender(AppSettings.GetValue("MailSettings.Sender")
                            , AppSettings.GetValue("MailSettings.SMTP"), Convert.ToInt32(AppSettings.GetValue("MailSettings.Port"))
                            , AppSettings.GetValue("MailSettings.User"), AppSettings.GetValue("MailSettings.Password"), Convert.ToBoolean(AppSettings.GetValue("MailSettings.IsSSLEnabled")));
                        var email = new Email(recipientEmail, notificationDocument.Subject, notificationDocument.Body);
                        if (!string.IsNullOrWhiteSpace(notificationDocument.AttachmentPath))
                        {
                            // The attachment file is opened from the stored path on the machine
                            // that sends the mail.
                            email.Attachments.Add(new System.Net.Mail.Attachment(notificationDocument.AttachmentPath));
                        }
                        mailSender.Send(email);
                    }
                }
            }
        }
        public static void ReadNotification(NotificationDocument notificationDocument)
        {
            // Needs both Mongo and a logged-in session, since the reader id comes from the
            // session; otherwise it does nothing.
            if (!MongoManager.IsThereAnyMongo()) return;
            if (SessionHandler.CurrentSession == null) return;

            var client = new MongoClient(ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
            var database = client.GetDatabase(databaseName);
            var collection = database.GetCollection<NotificationDocument>(collectionName);

            // Update
            var updatedNotificationDocument = collection
                .Find(x => x.Id==notificationDocument.Id)
                .First();
            // The stored copy, not the caller's, is extended, so reads by other users recorded
            // since the caller loaded it are kept. First requires the document to still exist.
            updatedNotificationDocument.ReadBy.Add(SessionHandler.CurrentSession.UserId);

            // Update
            var filter = Builders<NotificationDocument>.Filter.Eq(x => x.Id, updatedNotificationDocument.Id);
            var updation = Builders<NotificationDocument>.Update
                .Set(x => x.ReadBy, updatedNotificationDocument.ReadBy);
            // Only ReadBy is overwritten, with the whole extended list; other fields stay as
            // stored.
            collection.UpdateOne(filter, updation);
        }
        public static IMongoCollection<NotificationDocument> GetNotificationsDocumentContext()
        {
            // Returns null when no Mongo is available; both readers below treat that as no
            // notifications.
            if (!MongoManager.IsThereAnyMongo()) return null;

            var client = new MongoClient(ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
            var database = client.GetDatabase(databaseName);
            var collection = database.GetCollection<NotificationDocument>(collectionName);
            return collection;
        }
        public static List<NotificationDocument> GetUserNotifications(int userId, DateTime? startDate, DateTime? endDate, bool showOnlyRead, bool showOnlyUnread, int limit = 10, int skip = 0)
        {
            try
            {
                var collection = GetNotificationsDocumentContext();
                if (collection == null)
                {
                    return new List<NotificationDocument>();
                }
                var filter = _getFilter(userId, startDate, endDate, showOnlyRead, showOnlyUnread);
                // Results are newest first and then paged: skip 10 with limit 10 returns the 11th
                // to 20th newest matches. Any error gives an empty list rather than an exception.
                return collection.Find(filter).SortByDescending(x => x.DateTime).Skip(skip).Limit(limit).ToList();
            }
            catch (Exception e)
            {
                return new List<NotificationDocument>();
            }
        }
        private static FilterDefinition<NotificationDocument> _getFilter(int userId, DateTime? startDate, DateTime? endDate, bool showOnlyRead, bool showOnlyUnread)
        {
            // Base condition: addressed to this user or broadcast. Read state of a broadcast is
            // tracked per user through ReadBy.
            var filter = Builders<NotificationDocument>.Filter.Or(
                Builders<NotificationDocument>.Filter.Eq(x => x.RecipientUserId, userId),
                Builders<NotificationDocument>.Filter.Eq(x => x.IsBroadcast, true));
            // Date range
            if (startDate.HasValue)
            {
                // The start is inclusive and is compared with its time of day as given.
                filter &= Builders<NotificationDocument>.Filter.Gte(x => x.DateTime, startDate);
            }
            // An end at midnight on day D becomes the last tick of D, so the whole day is
            // included. An end that carries a time, say 10:00, reaches 09:59:59.9999999 of the
            // next day.
            if (endDate.HasValue)
            {
                // This to ensure that the date range is inclusive
                endDate=endDate.Value.AddDays(1).AddTicks(-1);
                filter &= Builders<NotificationDocument>.Filter.Lte(x => x.DateTime, endDate);
            }
            // Boolean read
            if (showOnlyRead)
            {
                // Read means this user's id is in ReadBy. With both flags set the two conditions
                // contradict, and nothing matches.
                filter &= Builders<NotificationDocument>.Filter.AnyEq(x => x.ReadBy, userId);
            }
            if (showOnlyUnread)
            {
                filter &= !Builders<NotificationDocument>.Filter.AnyEq(x => x.ReadBy, userId);
            }
            return filter;
        }
        public static int GetUserNotificationsNumber(int userId)
        {
            try
            {
                var collection = GetNotificationsDocumentContext();
                if (collection == null) return 0;
                // Counts unread items with the same recipient-or-broadcast rule but no date range,
                // so it can exceed the size of a dated list.
                var count = collection.CountDocuments(x => (x.RecipientUserId == userId || x.IsBroadcast) && !x.ReadBy.Contains(userId));
                // CountDocuments returns a long; a count beyond int range makes Convert throw, and
                // any error returns 0.
                return Convert.ToInt32(count);
            }
            catch (Exception e)
            {
                return 0;
            }
        }
    }
}
