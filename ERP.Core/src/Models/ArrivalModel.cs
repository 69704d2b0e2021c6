/*
 * Model that wraps an Arrival entity; its behaviour comes from BaseModel.
 */
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class ArrivalModel : BaseModel<Arrival, IGenericTable<ITableField>>
    {
        public ArrivalModel() : base() { }
        /// <summary>
        /// A null entity is replaced by a new Arrival.
        /// </summary>
        public ArrivalModel(Arrival entity) : base(entity ?? new Arrival()) { }
        public ArrivalModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public ArrivalModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
