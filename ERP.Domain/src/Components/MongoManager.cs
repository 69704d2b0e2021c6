using System.Configuration;

namespace ERP.Domain.Components
{
    /// <summary>
    /// The document database (notifications) is optional: it is used only where the
    /// configuration names one under the connection string "Mongo".
    /// </summary>
    public static class MongoManager
    {
        public static bool IsThereAnyMongo() =>
            !string.IsNullOrWhiteSpace(ConfigurationManager.ConnectionStrings["Mongo"]?.ConnectionString);
    }
}
