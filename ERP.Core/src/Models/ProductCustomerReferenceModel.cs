/*
 * Wraps a ProductCustomerReference entity as a model; the constructors add no logic, only
 * forwarding to the base, with a null entity turned into a new ProductCustomerReference.
 */
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class ProductCustomerReferenceModel : BaseModel<ProductCustomerReference, IGenericTable<ITableField>>
    {
        public ProductCustomerReferenceModel() : base() { }
        public ProductCustomerReferenceModel(ProductCustomerReference entity) : base(entity ?? new ProductCustomerReference()) { }
        public ProductCustomerReferenceModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public ProductCustomerReferenceModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
