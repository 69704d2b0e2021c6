/*
 * Prepares a new roll-cut job. The constructor stores the order, context and reload callback on
 * the base view model, then seeds the job number, date and customer reference fields from the
 * order.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class RollCutProductionOrderJobAddViewModel : BaseRollCutProductionOrderJobViewModel
    {
        public RollCutProductionOrderJobAddViewModel(Action reloadContent, ErpDatabaseContainer dbContext, RollCutOrderModel rollCutOrderModel)
        {
            RollCutOrderModel = rollCutOrderModel;
            DbContext = dbContext;
            ReloadContent = reloadContent;
            
            _initialize(RollCutOrderModel, DbContext);
        }

        private void _initialize(RollCutOrderModel rollCutOrderModel, ErpDatabaseContainer dbContext)
        {
            // The next job number is the highest job number among non-deleted rows plus one; with
            // jobs 1 and 3 it gives 4, and with no rows DefaultIfEmpty(0) gives 1. JobNumber is
            // set first because the setters below call _copyProperties, which creates the row list
            // for the current JobNumber.
            JobNumber = rollCutOrderModel.Entity.ProductionOrderRows.Where(x => !x.IsDeleted).Select(x => x.JobNumber).DefaultIfEmpty(0).Max() + 1;
            ProductionDate = DateTime.Today;
            CustomerReference = rollCutOrderModel.Entity.CustomerReference;
            CustomerReferenceRow = rollCutOrderModel.Entity.CustomerReferenceRow;
            CustomerReferenceDate = rollCutOrderModel.Entity.CustomerReferenceDate;
		}
    }
}
