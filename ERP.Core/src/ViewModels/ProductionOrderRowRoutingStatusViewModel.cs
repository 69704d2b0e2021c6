/*
 * Shows the routing statuses of one production order row, or of every row of an order that has at
 * least one, and offers two commands on a single status. Deleting needs a cached permission of the
 * current user and a status without live child statuses. It removes the status through its model
 * with the database context and then drops it from each row that holds it. Opening production data
 * shows the status in a modal child window.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductionOrderRowRoutingStatus;
using ERP.Core.ViewModels.Base;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using ERP.Database;
using ERP.Domain.Helpers;
using ERP.Core.Helpers;

namespace ERP.Core.ViewModels
{
    public class ProductionOrderRowRoutingStatusViewModel : BaseViewModel
    {

        #region Private Fields

        private DelegateCommand _deleteProductionOrderRowRoutingStatusCommand, _openProductionDataCommand;
        private List<ProductionOrderRowModel> _productionOrderRowModels;
        /// <summary>
        /// Cached delete permission; null only until HasPermission is first read.
        /// </summary>
        private bool? _hasPermission;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Both commands cast their parameter to ProductionOrderRowRoutingStatusModel, so any other
        /// type makes the cast throw.
        /// </summary>
        public DelegateCommand DeleteProductionOrderRowRoutingStatusCommand
        {
            get
            {
                return _deleteProductionOrderRowRoutingStatusCommand ?? (_deleteProductionOrderRowRoutingStatusCommand = new DelegateCommand(param => DeleteRoutingStatus((ProductionOrderRowRoutingStatusModel)param), param => CanDeleteRoutingStatus((ProductionOrderRowRoutingStatusModel)param)));
            }
        }

        public DelegateCommand OpenProductionDataCommand
        {
            get
            {
                return _openProductionDataCommand ?? (_openProductionDataCommand = new DelegateCommand(param => OpenProductionData((ProductionOrderRowRoutingStatusModel)param), param => CanOpenProductionData((ProductionOrderRowRoutingStatusModel)param)));
            }
        }

        public List<ProductionOrderRowModel> ProductionOrderRowModels
        {
            get
            {
                return _productionOrderRowModels ?? (_productionOrderRowModels = new List<ProductionOrderRowModel>());
            }
        }

        public bool? HasPermission
        {
            get
            {
                // True when the current user's permissions hold an entry named after the delete
                // command with its flag set; computed once, so later permission changes are not
                // seen by this instance.
                return _hasPermission ?? (_hasPermission = AuthenticationHelper.CurrentUserPermissions.Any(x=>x.Item1 == nameof(DeleteProductionOrderRowRoutingStatusCommand) && x.Item2) );
            }
        }

        #endregion Public Properties

        #region Constructors

        public ProductionOrderRowRoutingStatusViewModel(OrderModel orderModel) : base(true)
        {
            // Rows without routing statuses are left out, e.g. rows with 2, 0 and 1 statuses yield
            // two row models.
            ProductionOrderRowModels.AddRange(orderModel.ProductionOrderRowModels.Where(x => x.ProductionOrderRowRoutingStatusModels.Any()));
        }

        public ProductionOrderRowRoutingStatusViewModel(ProductionOrderRowModel productionOrderRowModel) : base(true)
        {
            // A single row is shown even when it has no routing statuses.
            ProductionOrderRowModels.Add(productionOrderRowModel);
        }
        #endregion

        #region Public Methods

        private bool CanOpenProductionData(ProductionOrderRowRoutingStatusModel model)
        {
            return true;
        }


        private void OpenProductionData(ProductionOrderRowRoutingStatusModel model)
        {
            // The status model itself is the view's data context.
            var window = new Child(new ProductionDataView() { DataContext = model })
            {
                ShowMaxRestoreButton = false,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Normal
            };

            // Falls back to an empty title when the resource string is null.
            WindowsManager.OpenWindowDialog(window, Window, Properties.Resources.Views_MainWindow_Menu_Items_ProductionOrderRowRoutingStatus_Text ?? "");
        }

        private bool CanDeleteRoutingStatus(ProductionOrderRowRoutingStatusModel model)
        {
            // Reading HasPermission fills its cache, so Value is set here; deletion is allowed
            // only when every child status is marked deleted or there are none.
            if (HasPermission.Value)
                return !model.Entity.ChildrenProductionOrderRowRoutingStatus.Any(x => !x.IsDeleted);
            return false;
        }
        private void DeleteRoutingStatus(ProductionOrderRowRoutingStatusModel model)
        {
            // The entity is deleted through the model first; the loop after it only updates what
            // the rows display.
            model.Delete(DbContext);

            foreach (var productionOrderRowModel in ProductionOrderRowModels)
            {
                // Rows are matched by entity Id, and each matching row is told its status list
                // changed so bound views refresh.
                if (productionOrderRowModel.ProductionOrderRowRoutingStatusModels.Any(x =>
                    x.Entity.Id == model.Entity.Id))
                {
                    productionOrderRowModel.ProductionOrderRowRoutingStatusModels.Remove(model);
                    productionOrderRowModel.NotifyPropertyChanged(nameof(ProductionOrderRowModel
                        .ProductionOrderRowRoutingStatusModels));
                }
            }
            // Also signals the row list itself for views bound to it.
            NotifyPropertyChanged(nameof(ProductionOrderRowModels));
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Left empty, so a culture change triggers no work in this view model.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }
        #endregion
    }
}
