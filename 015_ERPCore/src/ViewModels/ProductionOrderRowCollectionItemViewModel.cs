using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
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
