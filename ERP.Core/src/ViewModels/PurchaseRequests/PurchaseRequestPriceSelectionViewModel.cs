/*
 * Loads the purchase history of one product so a user can pick a unit price for a purchase
 * request, then stores the choice and closes the window. The constructor keeps the request model
 * and supplier id and calls BuildLists. BuildLists queries purchase catalog rows, purchase order
 * rows and inbound stock transaction rows for the request's product and publishes them as three
 * observable collections. FilterBySupplier narrows all three queries to SupplierId and rebuilds
 * them when it changes. Both the command and the Price setter end in SelectPrice, which writes
 * InvoiceValuePerUnit on the shared request model and closes the owning window.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels.PurchaseRequests
{
    public class PurchaseRequestPriceSelectionViewModel : BaseViewModel
    {
        /// <summary>
        /// Read by all three queries while FilterBySupplier is true; a change takes effect only at
        /// the next BuildLists call.
        /// </summary>
        public int SupplierId;
        private DelegateCommand _selectPriceCommand;

        /// <summary>
        /// Assigning a different value rebuilds all three lists at once; assigning the current
        /// value does nothing. It starts as true, so the constructor's first build is limited to
        /// the supplier.
        /// </summary>
        public bool FilterBySupplier
        {
            get
            {
                return _filterBySupplier;
            }
            set
            {
                if (_filterBySupplier != value)
                {
                    _filterBySupplier = value;
                    BuildLists();
                }
            }
        }

        public DelegateCommand SelectPriceCommand
        {
            get
            {
                if (_selectPriceCommand == null)
                {
                    // Created on first read and then cached; the command parameter goes unchanged
                    // to SelectPrice.
                    _selectPriceCommand = new DelegateCommand((param) =>
                    {
                        SelectPrice(param);
                    });
                }

                return _selectPriceCommand;
            }
        }

        public ObservableCollection<PurchaseCatalogRow> PurchaseCatalogList { get; set; }
        public ObservableCollection<PurchaseOrderRow> PurchaseOrderList { get; set; }
        public ObservableCollection<ProductTransactionRow> InboundProductTransactionList { get; set; }
        private PurchaseRequestModel PurchaseRequestModel { get; set; }

        private bool _filterBySupplier = true;

        /// <summary>
        /// Reading always returns null; assigning passes the value to SelectPrice, so a binding
        /// that writes here applies the price and closes the window.
        /// </summary>
        public decimal? Price
        {
            get
            {
                return new decimal?();
            }
            set
            {
                SelectPrice(value);
            }
        }

        public PurchaseRequestPriceSelectionViewModel(PurchaseRequestModel purchaseRequestModel, int supplierId) : base(true)
        {
            PurchaseRequestModel = purchaseRequestModel;
            SupplierId = supplierId;
            BuildLists();
        }

        private void BuildLists()
        {
            // FilterBySupplier is evaluated inside the expression: when it is false the supplier
            // condition is the constant true, so catalog rows of every supplier for the request's
            // product are kept.
            var baseQuery = DbContext.PurchaseCatalogRows.Where(x => !x.IsDeleted)
                .Where(x => FilterBySupplier ? x.PurchaseCatalog.SupplierId == SupplierId : true)
                .Where(x => x.PurchaseCatalog.ProductId == PurchaseRequestModel.Entity.ProductId);

            // These local lists shadow the properties of the same name; the properties are
            // assigned through this only after all three queries have run. AsNoTracking loads rows
            // the context does not track, and the Include calls bring along the product, unit and
            // group shown with each row.
            List<PurchaseCatalogRow> PurchaseCatalogList = baseQuery
                .OrderByDescending(x => x.Quantity >= PurchaseRequestModel.Entity.MainQuantity)
                .OrderByDescending(x => x.PurchaseCatalog.EffectiveDate)
                .Include(x => x.PurchaseCatalog.Product.MainMeasureUnit)
                .Include(x => x.PurchaseCatalog.Product.ProductGroup)
                .AsNoTracking()
                .ToList();

            var baseQueryPurchaseOrder = DbContext.PurchaseOrderRows.Where(x => !x.IsDeleted)
                .Where(x => x.ProductId == PurchaseRequestModel.Entity.ProductId)
                .Where(x => FilterBySupplier ? x.PurchaseOrder.SupplierId == SupplierId : true);

            List<PurchaseOrderRow> PurchaseOrderList = baseQueryPurchaseOrder
                .OrderByDescending(x => x.MainQuantity >= PurchaseRequestModel.Entity.MainQuantity)
                .OrderByDescending(x => x.PurchaseOrder.DocumentDate)
                .Include(x => x.PurchaseOrder)
                .Include(x => x.Product.MainMeasureUnit)
                .Include(x => x.Product.ProductGroup)
                .AsNoTracking()
                .ToList();

            // Inbound rows are those whose transaction type carries the inbound treatment id,
            // listed newest document first.
            List<ProductTransactionRow> InboundProductTransactionList = DbContext.ProductTransactionRows
                .Where(x => x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                .Where(x => !x.IsDeleted)
                .Where(x => x.ProductId == PurchaseRequestModel.Entity.ProductId)
                .Where(x => FilterBySupplier ? x.ProductTransaction.SupplierId == SupplierId : true)
                .OrderByDescending(x => x.ProductTransaction.DocumentDate)
                .Include(x => x.ProductTransaction)
                .Include(x => x.MainMeasureUnit)
                .Include(x => x.Product.ProductGroup)
                .AsNoTracking()
                .ToList();

            // New collection instances replace the old ones, so the three notifications below are
            // what make bound views show the rebuilt lists.
            this.PurchaseCatalogList = new ObservableCollection<PurchaseCatalogRow>(PurchaseCatalogList);
            this.PurchaseOrderList = new ObservableCollection<PurchaseOrderRow>(PurchaseOrderList);
            this.InboundProductTransactionList = new ObservableCollection<ProductTransactionRow>(InboundProductTransactionList);

            NotifyPropertyChanged("PurchaseCatalogList");
            NotifyPropertyChanged("PurchaseOrderList");
            NotifyPropertyChanged("InboundProductTransactionList");
        }

        public void SelectPrice(object param)
        {
            // The cast needs a boxed decimal; the owning Window closes right after the value is
            // stored on the shared request model.
            PurchaseRequestModel.InvoiceValuePerUnit = (decimal)param;
            ((System.Windows.Window)this.Window).Close();
        }

        /// <summary>
        /// Empty override: a culture change does no work here.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
