using System.Configuration;
using ERP.Database;
using MongoDB.Driver;

namespace ERP.Domain
{
    /// <summary>
    /// The audit collection of the document database named by the connection string "Mongo" (its
    /// database is the one the connection string names).
    /// </summary>
    public static class AuditsManager
    {
        public const string CollectionName = "Audits";

        public static IMongoDatabase PrettyDb
        {
            get
            {
                var url = new MongoUrl(ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
                return new MongoClient(url).GetDatabase(url.DatabaseName);
            }
        }

        public static IMongoCollection<Audit> collection => PrettyDb.GetCollection<Audit>(CollectionName);
    }
}
