/*
 * Holds a prepared list of ProductionOrderRowModel instances and exposes it grouped by customer,
 * along with deposit, customer and date filter values that the code here never reads. The list
 * arrives only through the constructor that takes it, and the parameterless constructor leaves it
 * null. Single-entity operations inherited from the base, such as fetching and duplicating, all
 * throw NotSupportedException, so the class works only as a holder for that list.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class ProductionOrderRowAdvancedStocksReportModel : BaseModel<ERP.Database.ProductionOrderRow, IGenericTable<ITableField>>
    {
        private List<ProductionOrderRowModel> _modelsList;

        public Database.Deposit FilterDeposit { get; set; }
        public Database.Customer FilterCustomer { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }

        /// <summary>
        /// Each read opens a new context and runs one Customers.Find per distinct customer id. For
        /// example, models for customer ids 3, 3 and 7 give two keys, with lists of 2 and 1 models.
        /// Every model needs a non-null Customer, and _modelsList must be set, or the grouping
        /// throws.
        /// </summary>
        public Dictionary<Customer, List<ProductionOrderRowModel>> CustomersProductionOrderRowModels
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return _modelsList.GroupBy(x => x.Customer.Id).ToDictionary(x => dbContext.Customers.Find(x.Key), x => x.ToList());
                }
            }
        }

        public ProductionOrderRowAdvancedStocksReportModel() : base() { }
        public ProductionOrderRowAdvancedStocksReportModel(List<ProductionOrderRowModel> modelsList) : base(new ERP.Database.ProductionOrderRow())
        {
            _modelsList = modelsList;
        }

        /// <summary>
        /// Entity lookup and duplication have no meaning for this list-backed report, so these
        /// overrides throw NotSupportedException instead of touching the database.
        /// </summary>
        public override Database.ProductionOrderRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            throw new NotSupportedException();
        }

        public override IEnumerable<Database.ProductionOrderRow> GetEntities(System.Linq.Expressions.Expression<Func<Database.ProductionOrderRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            throw new NotSupportedException();
        }

        public override Database.ProductionOrderRow Duplicate(Database.ErpDatabaseContainer dbContext)
        {
            throw new NotSupportedException();
        }

        public override Database.ProductionOrderRow Duplicate(int id, Database.ErpDatabaseContainer dbContext = null)
        {
            throw new NotSupportedException();
        }

        public override Database.ProductionOrderRow Duplicate(Database.ProductionOrderRow entity, Database.ErpDatabaseContainer dbContext = null)
        {
            throw new NotSupportedException();
        }
    }
}
