/*
 * Flat search result row for a product transaction reason, holding its id, code, description and
 * an optional deposit type id.
 */
namespace ERP.Database.DynaSearchs
{
    public class ProductTransactionReasonDynaSearchItem : BaseDynaSearchItem
    {
        #region Genera - 0.1
        public override int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public int? DepositTypeId { get; set; }
        #endregion
    }
}
