using System.Collections.Generic;
using System.Linq;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.ProductionOrderRowFinals
{
    /// <summary>
    /// The corrugator finals recorded for one production order row, looked up by the row's
    /// number (order number and row number joined by a dot, as the order recap counts them).
    /// </summary>
    public class ProductionOrderRowFinalsViewModel : Base.BaseViewModel
    {
        public ProductionOrderRowFinalsViewModel(int productionOrderRowId) : base(true)
        {
            using (var productionOrderRowModel = new ProductionOrderRowModel(productionOrderRowId, DbContext))
            {
                Finals = DbContext.GetStoredProductionOrderCorrugatorFinals(productionOrderRowModel.OrderNumber + "." + productionOrderRowModel.RowNumber, null, null, null).ToList();
            }
        }

        public List<GetStoredProductionOrderCorrugatorFinalsResult> Finals { get; }
    }
}
