/*
 * Wraps a ProductSupplierReference entity as a model; the constructors add no logic, only
 * forwarding to the base, with a null entity turned into a new ProductSupplierReference.
 */
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class ProductSupplierReferenceModel : BaseModel<ProductSupplierReference, IGenericTable<ITableField>>
    {
        public ProductSupplierReferenceModel() : base() { }
        public ProductSupplierReferenceModel(ProductSupplierReference entity) : base(entity ?? new ProductSupplierReference()) { }
        public ProductSupplierReferenceModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public ProductSupplierReferenceModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
