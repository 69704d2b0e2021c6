/*
 * Model that wraps a CorrugatedSheetWaste entity, with its behaviour inherited from BaseModel.
 */
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class CorrugatedSheetWasteModel : BaseModel<CorrugatedSheetWaste, IGenericTable<ITableField>>
    {
        public CorrugatedSheetWasteModel() : base() { }
        /// <summary>
        /// A null entity is replaced by a new one, so an entity is always present.
        /// </summary>
        public CorrugatedSheetWasteModel(CorrugatedSheetWaste entity) : base(entity ?? new CorrugatedSheetWaste()) { }
        public CorrugatedSheetWasteModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public CorrugatedSheetWasteModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
