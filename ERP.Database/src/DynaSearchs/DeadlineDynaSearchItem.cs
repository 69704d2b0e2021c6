/*
 * Holds one deadline search row for DYNASEARCH_Deadlines, with customer and supplier default
 * flags, an optional FirstPaymentIn value, and a FullName stored as given rather than built from
 * Code and Description.
 */
using System;

namespace ERP.Database.DynaSearchs
{
    public class DeadlineDynaSearchItem : BaseDynaSearchItem
    {
        #region Properties

        public override int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string ExternalCode { get; set; }
        public Boolean IsCustomerDefault { get; set; }
        public Boolean IsSupplierDefault { get; set; }
        public Nullable<int> FirstPaymentIn { get; set; }
        public string FullName { get; set; }
        #endregion
    }
}
