/*
 * Model that wraps a Finishing entity; its behaviour comes from BaseModel.
 */
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class FinishingModel : BaseModel<Finishing, IGenericTable<ITableField>>
    {
        public FinishingModel() : base() { }
        /// <summary>
        /// A null entity is replaced by a new Finishing, so one is always present.
        /// </summary>
        public FinishingModel(Finishing entity) : base(entity ?? new Finishing()) { }
        public FinishingModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public FinishingModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
