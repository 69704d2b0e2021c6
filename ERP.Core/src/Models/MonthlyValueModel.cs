/*
 * Wraps a MonthlyValue entity as a model; each constructor only forwards to the base, and a null
 * entity is replaced by a new MonthlyValue.
 */
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class MonthlyValueModel : BaseModel<MonthlyValue, IGenericTable<ITableField>>
    {
        public MonthlyValueModel() : base() { }
        public MonthlyValueModel(MonthlyValue entity) : base(entity ?? new MonthlyValue()) { }
        public MonthlyValueModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public MonthlyValueModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
