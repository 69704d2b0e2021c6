/*
 * Model that wraps an EstimateStructure entity; its behaviour comes from BaseModel.
 */
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class EstimateStructureModel : BaseModel<EstimateStructure, IGenericTable<ITableField>>
    {
        public EstimateStructureModel() : base() { }
        /// <summary>
        /// A null entity is replaced by a new one, so the model always has an entity.
        /// </summary>
        public EstimateStructureModel(EstimateStructure entity) : base(entity ?? new EstimateStructure()) { }
        public EstimateStructureModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public EstimateStructureModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
