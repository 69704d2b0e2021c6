/*
 * Model that wraps a CreditNoteReason entity; its behaviour comes from BaseModel.
 */
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class CreditNoteReasonModel : BaseModel<CreditNoteReason, IGenericTable<ITableField>>
    {
        public CreditNoteReasonModel() : base() { }
        /// <summary>
        /// A null entity is replaced by a new one, so the model always has an entity.
        /// </summary>
        public CreditNoteReasonModel(CreditNoteReason entity) : base(entity ?? new CreditNoteReason()) { }
        public CreditNoteReasonModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public CreditNoteReasonModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
