/*
 * Model that wraps an InterventionRow entity; its behaviour comes from BaseModel.
 */
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class InterventionRowModel : BaseModel<InterventionRow, IGenericTable<ITableField>>
    {
        public InterventionRowModel() : base() { }
        /// <summary>
        /// A null entity is replaced by a new one, so the model always has an entity.
        /// </summary>
        public InterventionRowModel(InterventionRow entity) : base(entity ?? new InterventionRow()) { }
        public InterventionRowModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public InterventionRowModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
