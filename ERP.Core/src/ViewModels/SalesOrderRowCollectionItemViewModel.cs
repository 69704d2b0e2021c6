using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Helpers;
using FluentValidation.Results;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// One sales order row of an order editor (or shown on its own, e.g. to edit its deliveries):
    /// the row's model, its deliveries list and the values the row and production twin share.
    /// </summary>
    public class SalesOrderRowCollectionItemViewModel : BaseCollectionItemViewModel<SalesOrderRowModel, SalesOrderRow>
    {
        #region Properties

        public bool IsView { get; set; }

        private DeliveriesInnerEditableListViewModel _deliveriesInnerEditableListViewModel;
        /// <summary>
        /// The row's deliveries, built once over the row's own Deliveries collection.
        /// </summary>
        public DeliveriesInnerEditableListViewModel DeliveriesInnerEditableListViewModel
        {
            get
            {
                if (_deliveriesInnerEditableListViewModel == null)
                    _deliveriesInnerEditableListViewModel = new DeliveriesInnerEditableListViewModel(Model.Entity.Deliveries, DbContext, this) { Window = Window };
                return _deliveriesInnerEditableListViewModel;
            }
        }

        public int ProductId
        {
            get => Model.Entity.ProductId;
            set
            {
                Model.Entity.ProductId = value;
                _product = null;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(Product));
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

        public decimal Quantity
        {
            get => Model.Entity.Quantity;
            set
            {
                Model.Entity.Quantity = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// A shipping date set here goes back to the order editor (through the rows list), which
        /// moves the production twin.
        /// </summary>
        public DateTime ShippingDate
        {
            get => Model.Entity.ShippingDate;
            set
            {
                SilentShippingDate = value;
                (SourceInnerEditableListViewModel as SalesOrderRowsInnerEditableListViewModel)?.UpdateProductionDate(this, value, true);
            }
        }

        /// <summary>
        /// Sets the shipping date without handing it back to the order editor (for rows the editor
        /// itself moves).
        /// </summary>
        public DateTime SilentShippingDate
        {
            set
            {
                Model.Entity.ShippingDate = value;
                NotifyPropertyChanged(nameof(ShippingDate));
                NotifyPropertyChanged(nameof(ShouldWarnDateEditor));
            }
        }

        /// <summary>
        /// The advance invoice row the sales row is delivered against, when one was picked.
        /// </summary>
        public int? AdvanceInvoiceProductTransactionRowId { get; set; }

        private ShippingDateMasterErrors _shippingDateMasterErrors;
        /// <summary>
        /// The lead time check of the row, shown beside it.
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
        /// The shipping date editor shows a warning while the row's lead time check failed.
        /// </summary>
        public bool ShouldWarnDateEditor => Model.HasLeadTimeWarningError == true;

        private EstimateCheckType _estimateCheckType;
        public EstimateCheckType EstimateCheckType
        {
            get => _estimateCheckType;
            set
            {
                _estimateCheckType = value;
                NotifyPropertyChanged();
            }
        }

        private decimal? _suggestedPrice;
        public decimal? SuggestedPrice
        {
            get => _suggestedPrice;
            set
            {
                _suggestedPrice = value;
                NotifyPropertyChanged();
            }
        }

        private List<ValidationFailure> _errors;
        /// <summary>
        /// The row's estimate check results, shown beside the row.
        /// </summary>
        public List<ValidationFailure> Errors
        {
            get => _errors;
            set
            {
                _errors = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(HasErrors));
            }
        }

        public bool HasErrors => Errors != null && Errors.Any();

        #endregion

        #region Constructor

        public SalesOrderRowCollectionItemViewModel(SalesOrderRowModel model, DynaWindow window, ErpDatabaseContainer dbContext,
            BaseInnerEditableListViewModel<SalesOrderRowModel, SalesOrderRow> sourceInnerEditableListViewModel = null, bool isView = false, bool isOpenedInView = false)
            : base(model, window, dbContext, sourceInnerEditableListViewModel)
        {
            IsView = isView;
            IsOpenedInView = isOpenedInView;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the shipping date computed for the row (e.g. from the lead times when its
        /// deliveries change) and refreshes what shows it.
        /// </summary>
        public void SetCollectionItemShippingDate(DateTime shippingDate)
        {
            ShippingDate = shippingDate;
        }

        /// <summary>
        /// Takes the row's price again from the sales catalog of the order's customer (its invoice
        /// customer when it has one) on the order date; a product without a catalog price keeps
        /// its price.
        /// </summary>
        public void SetPrice()
        {
            Order order = (SourceInnerEditableListViewModel as SalesOrderRowsInnerEditableListViewModel)?.FatherEntity ?? Model.Entity.Order;
            if (order == null || ProductId == 0)
                return;

            decimal price = SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(order.InvoiceCustomerId ?? order.CustomerId, null, Model.Entity.CurrencyId.GetValueOrDefault(), ProductId, Quantity, out SalesCatalogRow salesCatalogRow, order.Date, order.Date);
            if (price != 0)
            {
                Model.Entity.Price = price;
                Model.NotifyPropertyChanged(nameof(SalesOrderRow.Price));
            }
        }

        #endregion
    }
}
