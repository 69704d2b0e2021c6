using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class DynaInboundProductTransactionRowPalletModel : BaseModel<ProductTransactionRowPallet, IGenericTable<ITableField>>
    {
        public DynaInboundProductTransactionRowPalletModel() : base() { }
        public DynaInboundProductTransactionRowPalletModel(ProductTransactionRowPallet entity) : base(entity ?? new ProductTransactionRowPallet()) { }
        public DynaInboundProductTransactionRowPalletModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public DynaInboundProductTransactionRowPalletModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
