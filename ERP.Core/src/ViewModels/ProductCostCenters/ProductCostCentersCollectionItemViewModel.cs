/*
 * Wraps one product cost center row for the editable list and gives it a cost-center search,
 * created on first read with the row's current CostCenterId and the owning window.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.CostCenters;
using ERP.Database;

namespace ERP.Core.ViewModels.ProductCostCenters
{
    public class ProductCostCentersCollectionItemViewModel : BaseCollectionItemViewModel<ProductCostCenterModel, ProductCostCenter>
    {

        private CostCentersDynaSearchListViewModel _costCentersDynaSearchListViewModel;

        public CostCentersDynaSearchListViewModel CostCentersDynaSearchListViewModel
        {
            get
            {
                // Built once; a later change to the row's CostCenterId is not passed to a search
                // that already exists.
                if (_costCentersDynaSearchListViewModel == null)
                {
                    _costCentersDynaSearchListViewModel = new CostCentersDynaSearchListViewModel(Model.Entity.CostCenterId, Window);
                }
                return _costCentersDynaSearchListViewModel;
            }
        }
        public ProductCostCentersCollectionItemViewModel(ProductCostCenterModel model, DynaWindow window, ErpDatabaseContainer dbContext, ProductCostCentersInnerEditableListViewModel productCostCentersInnerEditableListViewModel) : base(model, window, dbContext, productCostCentersInnerEditableListViewModel)
        {
        }
    }
}
