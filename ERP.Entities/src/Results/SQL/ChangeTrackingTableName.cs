/*
 * Carries a single table name as a plain settable string property.
 */
namespace ERP.Entities.Results.SQL
{
    public class ChangeTrackingTableName
    {
        public string tablename { get; set; }
    }
}
