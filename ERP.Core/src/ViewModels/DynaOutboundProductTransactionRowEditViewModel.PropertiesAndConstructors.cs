/*
 * Backs the edit window for one outbound product transaction row by wrapping a
 * DynaOutboundProductTransactionRowModel built in the constructor over the shared DbContext.
 * Setters write through to the model or its entity and then raise change notifications for every
 * dependent property, so the bindings re-read quantities, pallet totals and alignment. Pallet and
 * packing-list child view models are created on first access and reuse the same DbContext and
 * entity, and several getters here create the pallet one as a side effect. Sales order, advance
 * invoice and image lookups open their own ErpDatabaseContainer on the selected connection string,
 * so they see stored data rather than pending edits. After the window loads, the product image is
 * fetched asynchronously, and each validation tick refreshes the exchanged value and price command
 * state.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;

namespace ERP.Core.ViewModels
{
    public partial class DynaOutboundProductTransactionRowEditViewModel : BaseEditViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow>
    {
        #region Collections
        /// <summary>
        /// Built on first read from VAT records that are not deleted, keyed by Id with "Code -
        /// Description" text, then cached in _vatComboItems so later reads skip the database.
        /// </summary>
        public Dictionary<int, string> VatComboItems
        {
            get
            {
                if (_vatComboItems == null)
                {
                    // ToDictionary materializes the query inside the using block, so the selector
                    // model is disposed only after the data has been read.
                    using (var selectorModel = new VatModel())
                        _vatComboItems = selectorModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = $"{x.Code} - {x.Description}"
                            })
                            .ToDictionary(x => x.Key, x => x.Value);
                }

                return _vatComboItems;
            }
        }

        /// <summary>
        /// Loaded once, like the VAT items: CONAI codifications that are not deleted, keyed by Id
        /// with "Code - Description" text and cached in _conaiCodificationComboItems.
        /// </summary>
        public Dictionary<int, string> ConaiCodificationComboItems
        {
            get
            {
                if (_conaiCodificationComboItems == null)
                {
                    using (var selectorModel = new ConaiCodificationModel())
                        _conaiCodificationComboItems = selectorModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = $"{x.Code} - {x.Description}"
                            })
                            .ToDictionary(x => x.Key, x => x.Value);
                }

                return _conaiCodificationComboItems;
            }
        }

        /// <summary>
        /// Only statuses that are both not deleted and not IsAvailable are offered, and the result
        /// is cached in _systemStatusComboItems after the first read.
        /// </summary>
        public Dictionary<int, string> SystemStatusComboItems
        {
            get
            {
                if (_systemStatusComboItems == null)
                {
                    using (var selectorModel = new SystemStatusModel())
                        _systemStatusComboItems = selectorModel
                            .GetEntities(x => !x.IsDeleted && !x.IsAvailable)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = $"{x.Code} - {x.Description}"
                            })
                            .ToDictionary(x => x.Key, x => x.Value);
                }

                return _systemStatusComboItems;
            }
        }
        #endregion

        #region Visibilities
        /// <summary>
        /// Determines if the system status combo box is visible 
        /// </summary>
        public bool IsSystemStatusVisible
        {
            get
            {
                // Short-circuits on a missing product, so IsToolOrStereo is only asked about a
                // product Id that IsNullOrZero rejects as empty.
                return ((int?)Model.ProductId).IsNullOrZero() == false && ProductModel.IsToolOrStereo(Model.ProductId);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The setter updates the model, then recomputes the invoice measure units, then notifies
        /// both quantities so bindings re-read them from Model after the unit change.
        /// </summary>
        public int MainMeasureUnitId
        {
            get { return Model.MainMeasureUnitId; }
            set
            {
                Model.MainMeasureUnitId = value;
                UpdateInvoiceMeasureUnits();

                NotifyPropertyChanged(nameof(MainMeasureUnitId));
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
            }
        }

        /// <summary>
        /// Mirrors MainMeasureUnitId: writes the model, refreshes the invoice measure units and
        /// notifies both quantity properties.
        /// </summary>
        public int AlternativeMeasureUnitId
        {
            get { return Model.AlternativeMeasureUnitId; }
            set
            {
                Model.AlternativeMeasureUnitId = value;
                UpdateInvoiceMeasureUnits();

                NotifyPropertyChanged(nameof(AlternativeMeasureUnitId));
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
            }
        }

        /// <summary>
        /// Reads and writes the entity flag directly. Setting it to true on a row linked to a
        /// delivery also triggers the pallet or stock side effects below.
        /// </summary>
        public bool IsClosed
        {
            get
            {
                return Model.Entity.IsClosed;
            }

            set
            {
                Model.Entity.IsClosed = value;

                // The side effects run only when the row has a delivery and the new value closes
                // it. Reopening a row only raises the notification.
                if (!Model.Entity.DeliveryId.IsNullOrZero() && Model.Entity.IsClosed)
                {
                    if (Model.IsUdcHandled)
                    {
                        // For UDC-handled rows, every pallet is deselected when the delivery has
                        // no sales order row or that order is locked. Note that this unbraced if
                        // spans the blank line down to SelectAllPallets.
                        if (Model.Delivery.SalesOrderRowId.IsNullOrZero() ||
                            Model.Delivery.SalesOrderRow.Order.IsLocked)

                            OutboundProductTransactionRowPalletsInnerEditableListViewModel.SelectAllPallets(false);
                    }
                    else
                    {
                        // Rows not handled by UDC have no pallet selection to clear, so only the
                        // product's current stock is re-notified on the model.
                        Model.NotifyPropertyChanged(nameof(Model.ProductCurrentStock));
                    }
                }

                NotifyPropertyChanged(nameof(IsClosed));
            }
        }

        #region Quantities
        /// <summary>
        /// Holds the Main quantity.
        /// </summary>
        public decimal MainQuantity
        {
            get { return Model.MainQuantity; }
            set
            {
                // The equality guard stops a binding that writes back the same value from
                // re-running the delivery check and the notifications.
                if (Model.MainQuantity != value)
                {
                    Model.MainQuantity = value;

                    // The delivery-closed check runs only for rows not handled by UDC. For UDC
                    // rows the quantity is tied to pallet selection instead.
                    if (!Model.IsUdcHandled)
                        IsDeliveryClosedCheck();

                    // Alignment compares the main quantity with the checked pallet total, so both
                    // are re-notified whenever the quantity changes.
                    NotifyPropertyChanged(nameof(IsTotalQuantityAligned));
                    NotifyPropertyChanged(nameof(TotalPalletQuantity));
                    NotifyPropertyChanged(nameof(MainQuantity));
                    NotifyPropertyChanged(nameof(AlternativeQuantity));
                }
            }
        }

        /// <summary>
        /// Holds the Alternative Quantity.
        /// </summary>
        public decimal AlternativeQuantity
        {
            get { return Model.AlternativeQuantity; }
            set
            {
                // Same guard and notifications as MainQuantity, but without the delivery-closed
                // check.
                if (Model.AlternativeQuantity != value)
                {
                    Model.AlternativeQuantity = value;

                    NotifyPropertyChanged(nameof(IsTotalQuantityAligned));
                    NotifyPropertyChanged(nameof(TotalPalletQuantity));
                    NotifyPropertyChanged(nameof(AlternativeQuantity));
                    NotifyPropertyChanged(nameof(MainQuantity));
                }
            }
        }

        #endregion
        /// <summary>
        /// Gets the single instance used to handle all related <see cref="ProductTransactionRowPallet"/>.
        /// </summary>
        public DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel OutboundProductTransactionRowPalletsInnerEditableListViewModel
        {
            // Created once, with the row's pallet collection, the shared DbContext, the entity and
            // the PalletSelectionChanged callback. LoadPalletRecap runs only at creation, and
            // TotalPalletQuantity and IsClosed also create this instance when first touched.
            get
            {
                if (_outboundProductTransactionRowPalletsInnerEditableListViewModel == null)
                {
                    _outboundProductTransactionRowPalletsInnerEditableListViewModel = new DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel(Model.Entity.ProductTransactionRowPallets, DbContext, Model.Entity, PalletSelectionChanged);
                    _outboundProductTransactionRowPalletsInnerEditableListViewModel.LoadPalletRecap();
                }

                return _outboundProductTransactionRowPalletsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Gets the single instance used to handle all related <see cref="ProductTransactionRowPackingList"/>.
        /// </summary>
        public ProductTransactionRowPackingLisViewModel ProductTransactionRowPackingListInnerEditableListViewModel
        {
            get
            {
                if (_productTransactionRowPackingListInnerEditableListViewModel == null)
                {
                    // Created lazily over the same entity and DbContext, so packing-list edits
                    // land in the same context as the row.
                    _productTransactionRowPackingListInnerEditableListViewModel = new ProductTransactionRowPackingLisViewModel(Model.Entity, DbContext);
                }

                return _productTransactionRowPackingListInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Determines whether there are pallets related to the row.
        /// </summary>
        public bool AreThereRelatedPallets
        {
            get
            {
                // Counts every entry in the entity collection, including ones marked IsDeleted or
                // unchecked, unlike TotalPalletQuantity.
                return Model.Entity.ProductTransactionRowPallets.Any();
            }
        }

        /// <summary>
        /// Determines if the total quantity is aligned with total pallet quantity.
        /// </summary>
        public bool IsTotalQuantityAligned
        {
            get
            {
                // Compares the entity's main quantity with the checked pallet sum. For example, a
                // main quantity of 100 with checked pallets of 60 and 40 is aligned, but
                // unchecking the 40 pallet gives 60 and returns false.
                return Model.Entity.MainQuantity == TotalPalletQuantity;
            }
        }

        /// <summary>
        /// Holds the total pallet quantity.
        /// </summary>
        public decimal TotalPalletQuantity
        {
            get
            {
                // Sums Quantity only over pallet view models whose entity is not deleted and whose
                // IsChecked is true. An empty list sums to 0.
                return OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels
                    .Where(x => x.Model.Entity.IsDeleted == false && x.IsChecked == true).Sum(x => x.Model.Entity.Quantity);
            }
        }

        /// <summary>
        /// Specifies if the product data can be modified.
        /// </summary>
        public bool CanAlterProductData
        {
            get
            {
                if (_canAlterProductData == null)
                {
                    // The application setting is read once and kept in the nullable field, so
                    // changes to the setting after the first read are not picked up.
                    _canAlterProductData = AppSettings.GetValue<bool>("DepositInformations.CanAlterProductDataInPurchaseOrdersAndProductTransactions");
                }

                return _canAlterProductData.Value;
            }
        }

        /// <summary>
        /// Gets the related <see cref="Delivery"/> sales order row quantity.
        /// </summary>
        public decimal? SalesOrderRowOrdered
        {
            get
            {
                // Returns null when IsNullOrZero holds for either the delivery or the product.
                // Otherwise each read queries the database afresh, with no caching.
                if (Model.Entity.DeliveryId.IsNullOrZero() || ((int?)Model.Entity.ProductId).IsNullOrZero())
                    return null;

                using (var databaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // First throws if no stored delivery has this Id. A delivery without a sales
                    // order row falls through to null.
                    var entity = databaseContainer.Deliveries.Include("SalesOrderRow").Include("ProductionOrderRow").First(x => x.Id == Model.Entity.DeliveryId);

                    if (entity.SalesOrderRow != null)
                        return entity.SalesOrderRow.Quantity;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the related <see cref="Delivery"/> sales order row delivered quantity.
        /// </summary>
        public decimal? SalesOrderRowDelivered
        {
            get
            {
                if (Model.Entity.DeliveryId.IsNullOrZero() || ((int?)Model.Entity.ProductId).IsNullOrZero())
                    return null;

                using (var databaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Loads the sales order row's deliveries, their transaction rows and their
                    // transaction types in one query, so the filter below runs in memory.
                    var entity = databaseContainer.Deliveries
                        .Include("SalesOrderRow.Deliveries.ProductTransactionRows.ProductTransaction.TransactionType")
                        .First(x => x.Id == Model.Entity.DeliveryId);

                    // Sums MainQuantity over non-deleted rows whose transaction type treatment is
                    // outbound, across all deliveries of that sales order row, and DefaultIfEmpty
                    // makes no match yield 0. For example, outbound rows of 30 and 20 plus a
                    // deleted row of 10 give 50.
                    if (entity.SalesOrderRow != null)
                        return entity.SalesOrderRow.Deliveries
                                                   .SelectMany(x => x.ProductTransactionRows)
                                                   .Where(x => x.IsDeleted == false && x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId)
                                                   .Select(x => x.MainQuantity)
                                                   .DefaultIfEmpty(decimal.Zero)
                                                   .Sum();
                }

                return null;
            }
        }
        #endregion

        #region Flags
        /// <summary>
        /// Determines if the Pallet Section expander is open
        /// </summary>
        public bool IsPalletSectionOpen
        {
            // Opening the section maximizes a window that is not already maximized. SizeToContent
            // is set to Manual first so the window stops sizing itself to its content.
            get { return _isPalletSectionOpen; }
            set
            {
                _isPalletSectionOpen = value;
                if (value == true) if (Window.WindowState != WindowState.Maximized)
                    {
                        Window.SizeToContent = SizeToContent.Manual;
                        Window.WindowState = WindowState.Maximized;
                    }
                // This runs on every set, open or closed. In WPF the startup location only affects
                // where a window is first placed.
                Window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                NotifyPropertyChanged(nameof(IsPalletSectionOpen));
            }
        }

        /// <summary>
        /// Determines if the Packing List Section expander is open
        /// </summary>
        public bool IsPackingListSectionOpen
        {
            // Same window handling as IsPalletSectionOpen, applied to the packing-list expander.
            get { return _isPackingListSectionOpen; }
            set
            {
                _isPackingListSectionOpen = value;
                if (value == true) if (Window.WindowState != WindowState.Maximized)
                    {
                        Window.SizeToContent = SizeToContent.Manual;
                        Window.WindowState = WindowState.Maximized;
                    }
                Window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                NotifyPropertyChanged(nameof(IsPackingListSectionOpen));
            }
        }
        #endregion

        #region DependencyUsage
        /// <summary>
        /// Holds the invoice sales order row unevided amount for advance invoice purpose.
        /// </summary>
        public decimal? AdvancedInvoiceUnevadedQuantity
        {
            get
            {
                // Null unless the transaction type is an advance invoice document. Otherwise the
                // amount is computed against a fresh container, passing false as the last
                // argument.
                if (Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsAdvanceInvoiceDocument == false)
                    return null;

                using (var databaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return DynaOutboundProductTransactionRowModel.GetAdvanceInvoiceUnevadedAmount(Model.Entity, databaseContainer, false);
            }
        }

        /// <summary>
        /// Instance used to modify product group product category properties.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // Reads the group from the product and the category from the entity, with the
                    // category defaulting to 0 when null. Only the category setter writes
                    // anything, and the other two setters are empty lambdas, so group changes made
                    // through this view model are discarded.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        (value) =>
                        {
                        },
                        () => Model.Product.ProductGroupId,                                                                          //GET
                        (value) => Model.Entity.ProductCategoryId = value,                                                           //SET
                        () => Model.Entity.ProductCategoryId.GetValueOrDefault(),                                                    //GET
                        (value) => { },
                        () => Model.ProductId,
                        false,
                        false, false, false);
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        public SalesOrderRow AdvanceInvoiceSalesOrderRow
        {
            get
            {
                // Returns null for documents that are not advance invoices and for rows without a
                // delivery. Unlike the other lookups, this one queries the edit DbContext.
                if (Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsAdvanceInvoiceDocument == false)
                    return null;
                
                if (Model.Entity.DeliveryId.IsNullOrZero())
                    return null;

                try
                {
                    // The query projects to the delivery's sales order row and includes its
                    // measure unit and currency. Any exception, such as First finding no matching
                    // delivery, is turned into null.
                    var salesOrderRow = DbContext.Deliveries.Where(x => x.Id == Model.Entity.DeliveryId)
                                                            .Select(x => x.SalesOrderRow)
                                                            .Include(nameof(SalesOrderRow.MeasureUnit))
                                                            .Include(nameof(SalesOrderRow.Currency))
                                                            .First();

                    return salesOrderRow;
                }
                catch (Exception)
                {

                    return null;
                }
            }
        }

        public int AdvanceInvoiceSalesOrderRowParsedPriceDecimalsNumber
        {
            get
            {
                // Falls back to 7 decimals for documents that are not advance invoices or rows
                // without a linked product. Otherwise the count comes from the transaction's
                // currency and the linked product.
                if (Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsAdvanceInvoiceDocument == false)
                    return 7;
                        
                if (Model.Entity.LinkedProductId.IsNullOrZero())
                    return 7;

                return CurrencyModel.GetCurrencyDecimals(Model.OutboundProductTransactionModel.Entity.CurrencyId, Model.Entity.LinkedProductId);
            }
        }

        #endregion

        #region Loaded pallet Image
        /// <summary>
        /// Holds the loaded pallet image
        /// </summary>
        public BitmapImage LoadedPalletImage
        {
            get
            {
                // Resolved and cached on first read, so changing the product afterwards does not
                // change the image. Rows without a product, and products that are not paper rolls,
                // both get pallet.png.
                if (_loadedPalletImage == null)
                {
                    Uri path;
                    // if there isn't a product assigned, the pallet image is used
                    if (((int?)Model.Entity.ProductId).IsNullOrZero())
                        path = new Uri(@"pack://application:,,,/Resources/Images/pallet.png");
                    else
                    using (var databaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // paper rolls use the roll resource, everything else the pallet resource
                        var productTypeId = databaseContainer.Products.Where(x => x.Id == Model.Entity.ProductId).Select(x => x.ProductGroup.Material.ProductTypeId).First();
                        // The product type is reached through the product group's material. First
                        // throws if no stored product has this Id.
                        if (productTypeId == ProductGroupProductTypes.PaperRoll)
                            path = new Uri(@"pack://application:,,,/Resources/Images/roll.png");
                        else
                            path = new Uri(@"pack://application:,,,/Resources/Images/pallet.png");
                    }
                    // The pack URI points at an application resource, so the image needs no file
                    // on disk.
                    _loadedPalletImage = new BitmapImage(path);
                }
                return _loadedPalletImage;
            }
        }
        #endregion

        #region Unloaded pallet Image
        /// <summary>
        /// Holds the unloaded pallet image
        /// </summary>
        public BitmapImage UnloadedPalletImage
        {
            get
            {
                // Cached on first read like the loaded image. Rows without a product get
                // pallet.png here, not unloadedPallet.png.
                if (_unloadedPalletImage == null)
                {
                    Uri path;
                    // if there isn't a product assigned, the pallet image is used
                    if (((int?)Model.Entity.ProductId).IsNullOrZero())
                        path = new Uri(@"pack://application:,,,/Resources/Images/pallet.png");
                    else
                    using (var databaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // paper rolls use the roll resource, everything else the pallet resource
                        var productTypeId = databaseContainer.Products.Where(x => x.Id == Model.Entity.ProductId).Select(x => x.ProductGroup.Material.ProductTypeId).First();
                        // Paper rolls use the unloaded roll resource, and every other product type
                        // uses the unloaded pallet resource.
                        if (productTypeId == ProductGroupProductTypes.PaperRoll)
                            path = new Uri(@"pack://application:,,,/Resources/Images/unloadedRoll.png");
                        else
                            path = new Uri(@"pack://application:,,,/Resources/Images/unloadedPallet.png");
                    }
                    _unloadedPalletImage = new BitmapImage(path);
                }
                return _unloadedPalletImage;
            }
        }
        #endregion

        #region Constructors

        public DynaOutboundProductTransactionRowEditViewModel(BaseInnerEditableListViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow> editableListViewModel, int outboundProductTransactionRowId) : base(editableListViewModel, outboundProductTransactionRowId)
        {
            // Builds the model after the base constructor, with include paths that load the
            // transaction's sibling rows, the pallets' back-reference to the row, each pallet's
            // ghost child pallets and the packing lists together with the row. InitializeViewModel
            // runs only after Model is assigned.
            Model = new DynaOutboundProductTransactionRowModel(outboundProductTransactionRowId, DbContext,
                                                                                 new List<string>()
                                                                                 {
                                                                                       nameof(ProductTransactionRow.ProductTransaction) + "." + nameof(ProductTransaction.ProductTransactionRows),
                                                                                       nameof(ProductTransactionRow.ProductTransactionRowPallets) + "." + nameof(ProductTransactionRowPallet.ProductTransactionRow),
                                                                                       nameof(ProductTransactionRow.ProductTransactionRowPallets)+ "." + nameof(ProductTransactionRowPallet.Pallet) + "." + nameof(Pallet.GhostChildrenPallets),
                                                                                       nameof(ProductTransactionRow.ProductTransactionRowPackingLists)
                                                                                 });

            InitializeViewModel();
        }
        #endregion

        /// <summary>
        /// Because this is async void, callers cannot await it. With a product, the exchange
        /// notification runs only after the logo fetch finishes, and without one it runs
        /// immediately.
        /// </summary>
        public async override void OnAfterWindowLoaded()
        {
            #region Product Image
            // When the window loads, we get the image for the product and set the property. 
            // OnAfterWindowLoaded seems the moment where the image is loaded and assigned properly
            if (Model.Entity.ProductId != null)
                try
                {
                    // A failed fetch clears the image instead of letting the exception escape the
                    // async void method.
                    Model.Image = await Model.GetProductCompanyLogo(Model.Entity.ProductId);
                }
                catch (Exception)
                {
                    Model.Image = null;
                }
            #endregion
            #region Exchange Notification
            // Raised on load so the exchanged per-unit invoice value is displayed from the start.
            Model.NotifyExchangedInvoiceValuePerUnit();
            #endregion
        }

        /// <summary>
        /// On each validation tick, re-notifies the exchanged value and re-evaluates whether
        /// PriceSelectionCommand can run, then returns the base implementation's task.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            Model.NotifyExchangedInvoiceValuePerUnit();
            PriceSelectionCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
    }
}
