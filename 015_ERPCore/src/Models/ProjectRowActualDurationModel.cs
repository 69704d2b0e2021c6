using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class ProjectRowActualDurationModel : BaseModel<ProjectRowActualDuration, IGenericTable<ITableField>>
    {
        public ProjectRowActualDurationModel() : base() { }
        public ProjectRowActualDurationModel(ProjectRowActualDuration entity) : base(entity ?? new ProjectRowActualDuration()) { }
        public ProjectRowActualDurationModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public ProjectRowActualDurationModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
