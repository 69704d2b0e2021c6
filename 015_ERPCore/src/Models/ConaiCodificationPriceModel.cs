using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class ConaiCodificationPriceModel : BaseModel<ConaiCodificationPrice, IGenericTable<ITableField>>
    {
        public ConaiCodificationPriceModel() : base() { }
        public ConaiCodificationPriceModel(ConaiCodificationPrice entity) : base(entity ?? new ConaiCodificationPrice()) { }
        public ConaiCodificationPriceModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public ConaiCodificationPriceModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
