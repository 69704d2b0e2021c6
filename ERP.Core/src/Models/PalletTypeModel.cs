/*
 * Wraps a PalletType entity as a model; the constructors only forward to the base, and a null
 * entity becomes a new PalletType.
 */
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class PalletTypeModel : BaseModel<PalletType, IGenericTable<ITableField>>
    {
        public PalletTypeModel() : base() { }
        public PalletTypeModel(PalletType entity) : base(entity ?? new PalletType()) { }
        public PalletTypeModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public PalletTypeModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
