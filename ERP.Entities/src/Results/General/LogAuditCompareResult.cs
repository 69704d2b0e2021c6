/*
 * Pairs one field's before and after values, typed object, under a LogAuditID.
 */
namespace ERP.Entities.Results.General
{
    public class LogAuditCompareResult
    {
        public long LogAuditID { get; set; }
        public string FieldName { get; set; }
        public object BeforeValue { get; set; }
        public object AfterValue { get; set; }
    }
}
