/*
 * Model that wraps an ApplicationFunctionality entity, with all of its behaviour inherited from
 * BaseModel.
 */
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class ApplicationFunctionalityModel : BaseModel<ApplicationFunctionality, IGenericTable<ITableField>>
    {
        public ApplicationFunctionalityModel() : base() { }
        /// <summary>
        /// A null entity is replaced by a new one, so the model always has an entity.
        /// </summary>
        public ApplicationFunctionalityModel(ApplicationFunctionality entity) : base(entity ?? new ApplicationFunctionality()) { }
        public ApplicationFunctionalityModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public ApplicationFunctionalityModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
