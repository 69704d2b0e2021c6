/*
 * Model that wraps a CustomerSeries entity; its behaviour comes from BaseModel.
 */
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class CustomerSeriesModel : BaseModel<CustomerSeries, IGenericTable<ITableField>>
    {
        public CustomerSeriesModel() : base() { }
        /// <summary>
        /// A null entity is replaced by a new one, so the model always has an entity.
        /// </summary>
        public CustomerSeriesModel(CustomerSeries entity) : base(entity ?? new CustomerSeries()) { }
        public CustomerSeriesModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public CustomerSeriesModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
