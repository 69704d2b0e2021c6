using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class ProductTransactionRowPalletModel : BaseModel<ProductTransactionRowPallet, IGenericTable<ITableField>>
    {
        public ProductTransactionRowPalletModel() : base() { }
        public ProductTransactionRowPalletModel(ProductTransactionRowPallet entity) : base(entity ?? new ProductTransactionRowPallet()) { }
        public ProductTransactionRowPalletModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public ProductTransactionRowPalletModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
