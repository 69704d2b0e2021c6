using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class PalletTypeDetailModel : BaseModel<PalletTypeDetail, IGenericTable<ITableField>>
    {
        public PalletTypeDetailModel() : base() { }
        public PalletTypeDetailModel(PalletTypeDetail entity) : base(entity ?? new PalletTypeDetail()) { }
        public PalletTypeDetailModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public PalletTypeDetailModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
