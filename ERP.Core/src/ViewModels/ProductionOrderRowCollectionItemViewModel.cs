using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.OrderRowsView;
using ERP.Database;
using System;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// One production order row of an order editor: the row's model, the values the row and its
    /// sales twin share, and the lead time check of its dates.
    /// </summary>
    public class ProductionOrderRowCollectionItemViewModel : BaseCollectionItemViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        public int ProductId
        {
            get => Model.Entity.ProductId;
            set
            {
                Model.Entity.ProductId = value;
                NotifyPropertyChanged();
            }
        }

        private Product _product;
        /// <summary>
        /// The row's product, read from the editor's context when the row carries only its id.
        /// </summary>
        public Product Product
        {
            get
            {
                if (_product == null || _product.Id != Model.Entity.ProductId)
                    _product = Model.Entity.Product ?? DbContext.Products.FirstOrDefault(x => x.Id == Model.Entity.ProductId);
                return _product;
            }
        }

        public bool ShouldSync
        {
            get => Model.Entity.ShouldSync;
            set
            {
                Model.Entity.ShouldSync = value;
                NotifyPropertyChanged();
            }
        }

        public DateTime ProductionDate
        {
            get => Model.Entity.ProductionDate;
            set
            {
                Model.Entity.ProductionDate = value;
                NotifyPropertyChanged();
            }
        }

        private ShippingDateMasterErrors _shippingDateMasterErrors;

        /// <summary>
        /// The result of the last lead time check of the row's dates.
        /// </summary>
        public ShippingDateMasterErrors ShippingDateMasterErrors
        {
            get => _shippingDateMasterErrors;
            set
            {
                _shippingDateMasterErrors = value;
                NotifyPropertyChanged();
            }
        }

        private ProductionOrderRowDeliveriesInnerEditableListViewModel _productionOrderRowDeliveriesInnerEditableListViewModel;

        /// <summary>
        /// The row's deliveries, built once over the row's own Deliveries collection.
        /// </summary>
        public ProductionOrderRowDeliveriesInnerEditableListViewModel ProductionOrderRowDeliveriesInnerEditableListViewModel
        {
            get
            {
                if (_productionOrderRowDeliveriesInnerEditableListViewModel == null)
                    _productionOrderRowDeliveriesInnerEditableListViewModel = new ProductionOrderRowDeliveriesInnerEditableListViewModel(Model.Entity.Deliveries, DbContext, this) { Window = Window };
                return _productionOrderRowDeliveriesInnerEditableListViewModel;
            }
        }

        private DelegateCommand _exportOrderStatusCommand;

        /// <summary>
        /// Exports the status of the saved row, with a template chosen by the user.
        /// </summary>
        public DelegateCommand ExportOrderStatusCommand
        {
            get
            {
                if (_exportOrderStatusCommand == null)
                    _exportOrderStatusCommand = new DelegateCommand(
                        async param => await OrderWindowActionsViewModel.ExportOrderStatusWithTemplateSelection(Model.Entity.Id, Window),
                        param => OrderWindowActionsViewModel.CanExportOrderStatus(Model.Entity.Id));
                return _exportOrderStatusCommand;
            }
        }

        /// <summary>
        /// The order the row belongs to.
        /// </summary>
        public Order Order { get; }

        public ProductionOrderRowCollectionItemViewModel(BaseInnerEditableListViewModel<ProductionOrderRowModel, ProductionOrderRow> sourceInnerEditableListViewModel,
            ProductionOrderRowModel model, DynaWindow window, ErpDatabaseContainer dbContext, Order order)
            : base(model, window, dbContext, sourceInnerEditableListViewModel)
        {
            Order = order;
        }
    }
}
