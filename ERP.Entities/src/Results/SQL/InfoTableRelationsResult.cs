
/*
 * Holds one foreign key relation: the referencing table, its column, the key name and the table
 * owner.
 */
namespace ERP.Entities.Results.SQL
{
    public class InfoTableRelationsResult
    {
        public string FKTABLE_NAME { get; set; }
        public string FKCOLUMN_NAME { get; set; }
        public string FK_NAME { get; set; }
        public string FKTABLE_OWNER { get; set; }
    }
}
