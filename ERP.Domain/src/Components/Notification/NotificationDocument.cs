/*
 * Stored shape of one notification in MongoDB, used for both inserts and reads; stored fields that
 * the class lacks are ignored when read. The constructor stamps the local creation time and an
 * empty reader list, so ReadBy is never null on a fresh document, while ShouldSendNotification
 * stays false unless it is set.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;

namespace ERP.Domain.Components.Notification
{
    [BsonIgnoreExtraElements]
    public class NotificationDocument
    {
        public ObjectId Id { get; set; }
        public DateTime DateTime { get; set; }
        public int SenderUserId { get; set; }
        public int RecipientUserId { get; set; }
        public int? ActionType { get; set; }
        public int? EntityId { get; set; }
        public string EntityDescription { get; set; }
        public bool IsBroadcast { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string AttachmentPath { get; set; }
        public List<int> ReadBy { get; set; }
        public bool ShouldSendEmail { get; set; }
        public bool ShouldSendNotification { get; set; }

        /// <summary>
        /// Creation day at midnight, for showing or grouping notifications by day.
        /// </summary>
        public DateTime FormattedDateTime => this.DateTime.Date;

        public NotificationDocument()
        {
            DateTime = DateTime.Now;
            ReadBy = new List<int>();
            IsBroadcast = false;
            ShouldSendEmail = false;
            AttachmentPath = string.Empty;
        }
    }
}
