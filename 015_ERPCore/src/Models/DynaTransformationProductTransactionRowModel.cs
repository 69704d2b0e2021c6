using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class DynaTransformationProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        public DynaTransformationProductTransactionRowModel() : base() { }
        public DynaTransformationProductTransactionRowModel(ProductTransactionRow entity) : base(entity ?? new ProductTransactionRow()) { }
        public DynaTransformationProductTransactionRowModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public DynaTransformationProductTransactionRowModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
