/*
 * Confirms deletion of a production order row routing; all behaviour comes from
 * BaseDeleteViewModel, and the constructor only forwards the source list and the model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class ProductionOrderRowRoutingDeleteViewModel : BaseDeleteViewModel<ProductionOrderRowRoutingModel, ProductionOrderRowRouting>
    {
        public ProductionOrderRowRoutingDeleteViewModel(IEditableListViewModel<ProductionOrderRowRoutingModel, ProductionOrderRowRouting> editableListViewModel, ProductionOrderRowRoutingModel model) : base(editableListViewModel, model)
        {
        }
    }
}
