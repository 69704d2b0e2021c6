using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;

namespace ERP.Database
{
    /// <summary>
    /// A change to a record, as the audit collection of the document database keeps it: the table,
    /// the record's key, who made the change and when, and the record's values after it.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class Audit
    {
        public ObjectId Id { get; set; }
        public string TableName { get; set; }
        public BsonDocument KeyValues { get; set; }
        public int UserId { get; set; }
        public DateTime DateTime { get; set; }
        public BsonDocument NewValues { get; set; }

        /// <summary>
        /// The time of the change on this machine's clock.
        /// </summary>
        [BsonIgnore]
        public DateTime LocalDate => DateTime.ToLocalTime();

        /// <summary>
        /// The table's name in the user's language, set when the audits are listed.
        /// </summary>
        [BsonIgnore]
        public string TableNameTranslated { get; set; }
    }
}
