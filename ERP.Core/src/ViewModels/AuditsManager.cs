using System.Configuration;
using ERP.Database;
using MongoDB.Driver;

namespace ERP.Core.ViewModels
{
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
