using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class DynaTransformationProductTransactionRowPalletModel : BaseModel<ProductTransactionRowPallet, IGenericTable<ITableField>>
    {
        public DynaTransformationProductTransactionRowPalletModel() : base() { }
        public DynaTransformationProductTransactionRowPalletModel(ProductTransactionRowPallet entity) : base(entity ?? new ProductTransactionRowPallet()) { }
        public DynaTransformationProductTransactionRowPalletModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public DynaTransformationProductTransactionRowPalletModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
