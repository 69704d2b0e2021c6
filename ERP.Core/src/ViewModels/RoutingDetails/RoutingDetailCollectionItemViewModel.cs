using System.Linq;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.RoutingDetailMaterials;
using ERP.Core.ViewModels.Routings;
using ERP.Database;

namespace ERP.Core.ViewModels.RoutingDetails
{
    /// <summary>
    /// One step (a machine) of a routing, edited in place in the routing's steps list: its product
    /// groups in and out and its materials.
    /// </summary>
    public class RoutingDetailCollectionItemViewModel : BaseCollectionItemViewModel<RoutingDetailModel, RoutingDetail>
    {
        private RoutingDetailMaterialsInnerViewModel _routingDetailMaterialsInnerViewModel;

        public RoutingDetailCollectionItemViewModel(RoutingDetailsInnerEditableListViewModel routingDetailsInnerEditableListViewModel, RoutingDetailModel model, DynaWindow window, ErpDatabaseContainer dbContext)
            : base(model, window, dbContext, routingDetailsInnerEditableListViewModel)
        {
        }

        private RoutingDetailsInnerEditableListViewModel RoutingDetailsInnerEditableListViewModel => SourceInnerEditableListViewModel as RoutingDetailsInnerEditableListViewModel;

        /// <summary>
        /// True for the last step of the list (and for a step shown on its own).
        /// </summary>
        public bool IsLastMachine => RoutingDetailsInnerEditableListViewModel == null || RoutingDetailsInnerEditableListViewModel.RoutingDetails.LastOrDefault() == this;

        public int ProductGroupIdIn
        {
            get => Model.Entity.ProductGroupIdIn;
            set
            {
                Model.Entity.ProductGroupIdIn = value;
                NotifyPropertyChanged(nameof(ProductGroupIdIn));
            }
        }

        public int ProductGroupIdOut
        {
            get => Model.Entity.ProductGroupIdOut;
            set
            {
                Model.Entity.ProductGroupIdOut = value;
                NotifyPropertyChanged(nameof(ProductGroupIdOut));
            }
        }

        public RoutingDetailMaterialsInnerViewModel RoutingDetailMaterialsInnerViewModel =>
            _routingDetailMaterialsInnerViewModel ?? (_routingDetailMaterialsInnerViewModel = new RoutingDetailMaterialsInnerViewModel(this, DbContext));
    }
}
