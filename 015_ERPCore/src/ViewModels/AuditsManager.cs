using System;
using System.Configuration;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Driver;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// One audited change of a record, as the document database keeps it: the table, the record's
    /// key values, the values it was saved with, the user and the time.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class Audit
    {
        public ObjectId Id { get; set; }

        public string TableName { get; set; }

        public BsonDocument KeyValues { get; set; }

        public BsonDocument NewValues { get; set; }

        public int UserId { get; set; }

        public DateTime DateTime { get; set; }

        /// <summary>The time of the change on this machine's clock.</summary>
        [BsonIgnore]
        public DateTime LocalDate => DateTime.ToLocalTime();

        /// <summary>The table's name in the user's language, set when the audits are listed.</summary>
        [BsonIgnore]
        public string TableNameTranslated { get; set; }
    }

    /// <summary>
    /// The audits' collection in the document database named by the "Mongo" connection string.
    /// </summary>
    public static class AuditsManager
    {
        public const string CollectionName = "Audits";

        public static IMongoDatabase PrettyDb =>
            new MongoClient(ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString).GetDatabase("Jalvovik_Data");

        public static IMongoCollection<Audit> collection => PrettyDb.GetCollection<Audit>(CollectionName);
    }
}
