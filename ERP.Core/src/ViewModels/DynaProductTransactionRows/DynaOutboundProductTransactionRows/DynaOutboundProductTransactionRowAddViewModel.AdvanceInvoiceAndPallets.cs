/*
 * Manages the advance-invoice and pallet side of an outbound product transaction row editor.
 * _setAdvanceDocument rewrites the row and its parent transaction for an advance invoice. It keeps
 * the original product as the linked product and clears or replaces the invoiced product according
 * to the transaction type's invoice-only product group. It copies header terms from its arguments,
 * and when an app setting is on it prices a single unit through
 * ProductTransactionHelpers.GetAdvanceInvoiceAmount. Lazily created child view models for pallets,
 * the packing list and two product-group pickers share the row entity and DbContext. Several
 * getters query the database on every read, some through a separate short-lived
 * ErpDatabaseContainer.
 */
using System.Collections.Generic;
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.ViewModels.AdditionalFields;
using System.Windows.Media.Imaging;
using System.Windows;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using Infralution.Localization.Wpf;


namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaOutboundProductTransactionRows
{
    public partial class DynaOutboundProductTransactionRowAddViewModel : BaseAddViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow>
    {
        /// <summary>
        /// Turns the row into an advance-invoice row. The steps depend on order: the current
        /// product is saved as the linked product before ProductId can be reset, discounts set here
        /// may be zeroed later in the advanced procedure, and the pickers are refreshed last so
        /// they show the final ids.
        /// </summary>
        private void _setAdvanceDocument(decimal quantity, decimal? advanceInvoicePercentage, decimal price, Product product, Customer customer, decimal rowDiscount1, decimal rowDiscount2, decimal? priceDiscount, int? carriageTypeId, int? transportTypeId, int? paymentMethodId, int? deadlineId, int? currencyId, int? salesAgentId, int? salesAgent2Id, decimal discount1, decimal discount2, int? vatId, List<Charge> charges)
        {
            // Used only in the advanced procedure, as the row's InvoiceQuantity.
            var determinateQuantityForInvoiceQuantity = 1;

            // Must run before ProductId is set to 0 below, otherwise the linked product would be
            // lost.
            Model.Entity.LinkedProductId = Model.Entity.ProductId;
            if (!Model.Entity.LinkedProductId.IsNullOrZero())
            {
                // FirstOrDefault yields null here when no product with that id exists.
                LinkedProductGroupId = DbContext.Products.Where(x => x.Id == Model.Entity.LinkedProductId).Select(x => x.ProductGroupId).FirstOrDefault();
            }

            var onlyInvoiceProductGroupCode = DynaTransactionTypeModel.OnlyInvoiceProductGroup;
            // ProductId is a plain int, so wrapping it only lets IsNullOrZero test for zero.
            if (!new int?(Model.Entity.ProductId).IsNullOrZero())
            {
                if (!string.IsNullOrEmpty(onlyInvoiceProductGroupCode))
                {
                    // A product already in the invoice-only group is kept; any other product is
                    // cleared. Model.Product.ProductGroup must be loaded for this comparison.
                    if (Model.Product.ProductGroup.Code != onlyInvoiceProductGroupCode)
                    {
                        Model.Entity.ProductId = 0;
                    }

                    // Whether or not the product was kept, the group id points at the invoice-only
                    // group, or becomes 0 if no non-deleted group has that code.
                    ProductGroupId = DbContext.ProductGroups.Where(x => x.Code == onlyInvoiceProductGroupCode && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                }
                else
                {
                    // With no invoice-only group configured, the product is always cleared.
                    Model.Entity.ProductId = 0;
                }

                // The category is cleared whenever the row had a product, even if the product
                // itself was kept.
                Model.Entity.ProductCategoryId = null;
            }

            // Row discounts come from the arguments; the advanced procedure below overwrites them
            // with 0.
            Model.Entity.Discount1 = rowDiscount1;
            Model.Entity.Discount2 = rowDiscount2;
            Model.Entity.ValuePerUnitDiscount = priceDiscount;

            // Header terms are copied only when no non-deleted row of the transaction points at a
            // delivery or a quote row, so an existing link to either keeps the header unchanged.
            if (!Model.Entity.ProductTransaction.ProductTransactionRows.Any(x =>
                (x.DeliveryId != null || x.QuoteRowId != null) &&
                !x.IsDeleted))
            {
                Model.Entity.ProductTransaction.CarriageTypeId = carriageTypeId;
                Model.Entity.ProductTransaction.TransportTypeId = transportTypeId;
                Model.Entity.ProductTransaction.PaymentMethodId = paymentMethodId;
                Model.Entity.ProductTransaction.DeadlineId = deadlineId;
                Model.Entity.ProductTransaction.CurrencyId = currencyId;
                Model.Entity.ProductTransaction.SalesAgentId = salesAgentId;
                Model.Entity.ProductTransaction.SalesAgent2Id = salesAgent2Id;
                Model.Entity.ProductTransaction.Discount1 = discount1;
                Model.Entity.ProductTransaction.Discount2 = discount2;
            }

            // A narrower test than the one above: only delivery-linked rows block the header
            // discounts. Example: rows linked to a quote but none to a delivery skip the block
            // above but still get discount1 and discount2 here.
            if (!Model.Entity.ProductTransaction.ProductTransactionRows.Any(x => x.DeliveryId != null &&
                                                                                 !x.IsDeleted))
            {
                Model.Entity.ProductTransaction.Discount1 = discount1;
                Model.Entity.ProductTransaction.Discount2 = discount2;
            }

            // When this setting is false, the row keeps its own quantity, price and VAT, and only
            // the product, discount and header changes above apply.
            var advancedProcedure = AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceUseAdvancedProcedure");
            if (advancedProcedure)
            {
                // VAT and CONAI data are cleared for the advance row; only the customized branch
                // below restores the VAT from vatId.
                Model.Entity.VatId = null;
                Model.Entity.ConaiId = null;
                Model.Entity.ConaiWeight = null;

                if (CustomizedCode.IsBrivevo())
                {
                    Model.Entity.VatId = vatId;
                }

                // Quantities are fixed at one, so the single unit carries the whole amount
                // returned by GetAdvanceInvoiceAmount. The real quantity and price are passed to
                // that helper instead.
                MainQuantity = decimal.One;
                Model.Entity.InvoiceQuantity = determinateQuantityForInvoiceQuantity;
                var invoiceValuePerUnit = ProductTransactionHelpers.GetAdvanceInvoiceAmount(Model.Entity,
                    quantity,
                    price,
                    advanceInvoicePercentage,
                    product,
                    customer,
                    charges,
                    DbContext);

                // The amount is written both to the model's ValuePerUnit and to the entity's
                // InvoiceValuePerUnit.
                Model.ValuePerUnit = invoiceValuePerUnit;
                Model.Entity.InvoiceValuePerUnit = invoiceValuePerUnit;

                // Overrides the row discounts set earlier, so in this mode the row carries no
                // discount.
                Model.Entity.Discount1 = 0;
                Model.Entity.Discount2 = 0;
                Model.Entity.ValuePerUnitDiscount = 0;

                // Both settings are read even when the product code turns out to be empty.
                var advanceInvoiceProductCode = AppSettings.GetValue<string>("DepositInformations.AdvanceInvoiceAdvancedProcedureProductCode");
                var useAdvanceInvoiceProductDescriptions = AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceAdvancedProcedureUseAdvanceInvoiceProductDescriptions");
                if (!string.IsNullOrEmpty(advanceInvoiceProductCode))
                {
                    // The configured product must be non-deleted and belong to the invoice-only
                    // group; if none matches, the row keeps whatever product the steps above left.
                    var advanceInvoiceProduct = DbContext.Products.Where(x => !x.IsDeleted && x.Code == advanceInvoiceProductCode && x.ProductGroup.Code == onlyInvoiceProductGroupCode).FirstOrDefault();
                    if (advanceInvoiceProduct != null)
                    {
                        // Set through the view model's ProductId property rather than directly on
                        // the entity.
                        ProductId = advanceInvoiceProduct.Id;
                        Model.Entity.ProductCategoryId = advanceInvoiceProduct.ProductCategoryId;

                        // Descriptions are copied only when the setting asks for it; otherwise the
                        // row's descriptions stay as they were.
                        if (useAdvanceInvoiceProductDescriptions)
                        {
                            Model.Entity.Description1 = advanceInvoiceProduct.Description1;
                            Model.Entity.Description2 = advanceInvoiceProduct.Description2;
                            Model.Entity.Description3 = advanceInvoiceProduct.Description3;
                        }
                    }
                }
            }

            // ProductId and related ids were changed directly on the entity, so the price decimals
            // and both pickers are told to re-read their values.
            NotifyPropertyChanged(nameof(Model.PriceDecimalsNumber));
            NotifyPropertyChanged(nameof(Model.ParsedPriceDecimalsNumber));
            RefreshProductGroupsProductCategoriesViewModel();
            RefreshLinkedProductGroupsProductCategoriesViewModel();
        }

        /// <summary>
        /// Returns null for non-advance documents, for a missing SalesOrderRowId, and on any
        /// exception from the query, including when no row matches. Otherwise it runs the query on
        /// every read, with MeasureUnit and Currency loaded.
        /// </summary>
        public SalesOrderRow AdvanceInvoiceSalesOrderRow
        {
            get
            {
                if (!Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsAdvanceInvoiceDocument)
                {
                    return null;
                }

                if (SalesOrderRowId.IsNullOrZero())
                {
                    return null;
                }

                try
                {
                    return DbContext.SalesOrderRows.Where(x => x.Id == SalesOrderRowId).Include(nameof(SalesOrderRow.MeasureUnit)).Include(nameof(SalesOrderRow.Currency)).First();
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Falls back to 7 decimals unless the document is an advance invoice with a linked
        /// product. In that case the decimals come from the header currency and the linked product.
        /// </summary>
        public int AdvanceInvoiceSalesOrderRowParsedPriceDecimalsNumber
        {
            get
            {
                if (!Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsAdvanceInvoiceDocument)
                {
                    return 7;
                }

                if (Model.Entity.LinkedProductId.IsNullOrZero())
                {
                    return 7;
                }

                return CurrencyModel.GetCurrencyDecimals(Model.OutboundProductTransactionModel.Entity.CurrencyId, Model.Entity.LinkedProductId);
            }
        }

        /// <summary>
        /// Created on first read and reused afterwards. It works directly on the entity's pallet
        /// collection and reports selection changes through PalletSelectionChanged.
        /// </summary>
        public DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel OutboundProductTransactionRowPalletsInnerEditableListViewModel
        {
            get
            {
                if (_outboundProductTransactionRowPalletsInnerEditableListViewModel == null)
                {
                    _outboundProductTransactionRowPalletsInnerEditableListViewModel = new DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel(Model.Entity.ProductTransactionRowPallets,
                    DbContext,
                    Model.Entity,
                    PalletSelectionChanged);
                }

                return _outboundProductTransactionRowPalletsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Created on first read over the same entity and DbContext, then reused.
        /// </summary>
        public ProductTransactionRowPackingLisViewModel ProductTransactionRowPackingListInnerEditableListViewModel
        {
            get
            {
                if (_productTransactionRowPackingListInnerEditableListViewModel == null)
                {
                    _productTransactionRowPackingListInnerEditableListViewModel =
                        new ProductTransactionRowPackingLisViewModel(Model.Entity, DbContext);
                }

                return _productTransactionRowPackingListInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Reading this property has a side effect: when the row has any pallet entry, the product
        /// group and product pickers are disabled, and they are enabled again when it has none.
        /// </summary>
        public bool AreThereRelatedPallets
        {
            get
            {
                var result = Model.Entity.ProductTransactionRowPallets.Any();

                this.ProductGroupsProductCategoriesViewModel.IsProductGroupEnabled = !result;
                this.ProductGroupsProductCategoriesViewModel.IsProductEnabled = !result;

                return result;
            }
        }

        /// <summary>
        /// Exact decimal comparison. Example: MainQuantity 10 with checked pallets of 4 and 6 is
        /// aligned; 10 against 9.5 is not.
        /// </summary>
        public bool IsTotalQuantityAligned
        {
            get
            {
                return Model.Entity.MainQuantity == TotalPalletQuantity;
            }
        }

        /// <summary>
        /// Sums only pallets that are both checked and not deleted. Example: pallets of 5
        /// (checked), 3 (unchecked) and 2 (checked but deleted) give 5. Reading it creates the
        /// pallet list view model if it does not exist yet.
        /// </summary>
        public decimal TotalPalletQuantity
        {
            get
            {
                return OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Where(x => !x.Model.Entity.IsDeleted && x.IsChecked).Sum(x => x.Model.Entity.Quantity);
            }
        }

        /// <summary>
        /// The picker reads and writes the row through these delegates. A null group reads as 0, a
        /// category of 0 is stored as null, and a null product is stored as 0.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => { ProductGroupId = value; },
                        () => ProductGroupId ?? default(int),
                        value => { Model.Entity.ProductCategoryId = value == 0 ? default(int?) : value; },
                        () => Model.Entity.ProductCategoryId,
                        value => { ProductId = value ?? default; },
                        () => ProductId,
                        false,
                        true,
                        true);
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Raises change notifications for group, product and category so the picker re-reads them
        /// through its getter delegates.
        /// </summary>
        public void RefreshProductGroupsProductCategoriesViewModel()
        {
            this.ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductGroupsProductCategoriesViewModel.ProductGroupId));
            this.ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductGroupsProductCategoriesViewModel.ProductId));
            this.ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductGroupsProductCategoriesViewModel.ProductCategoryId));
        }

        /// <summary>
        /// Only group and product are refreshed, because the linked picker is built without
        /// category delegates.
        /// </summary>
        public void RefreshLinkedProductGroupsProductCategoriesViewModel()
        {
            LinkedProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductGroupsProductCategoriesViewModel.ProductGroupId));
            LinkedProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductGroupsProductCategoriesViewModel.ProductId));
        }

        /// <summary>
        /// Edits LinkedProductGroupId and LinkedProductId; category access is passed as null, so
        /// this picker has no category binding. A null group or product reads as 0.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel LinkedProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_linkedProductGroupsProductCategoriesViewModel == null)
                {
                    _linkedProductGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => { LinkedProductGroupId = value; },
                        () => LinkedProductGroupId ?? default(int),
                        null,
                        null,
                        value => { LinkedProductId = value; },
                        () => LinkedProductId ?? default(int),
                        true,
                        true,
                        true);
                }

                return _linkedProductGroupsProductCategoriesViewModel;
            }
        }
        /// <summary>
        /// Returns null when the row has neither a sales order row nor a delivery, or has no
        /// product. Otherwise it prefers the sales order row and falls back to the delivery's sales
        /// order row. Each read opens its own database context on the selected connection string.
        /// First throws if the referenced record does not exist.
        /// </summary>
        public decimal? SalesOrderRowOrdered
        {
            get
            {
                if ((Model.SalesOrderRowId.IsNullOrZero() && Model.Entity.DeliveryId.IsNullOrZero()) || (new int?(Model.Entity.ProductId)).IsNullOrZero())
                {
                    return default;
                }

                using (var erpDb = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!Model.SalesOrderRowId.IsNullOrZero())
                    {
                        return erpDb.SalesOrderRows
                        .Where(x => x.Id == Model.SalesOrderRowId)
                        .First().Quantity;
                    }

                    return erpDb.Deliveries
                        .Where(x => x.Id == Model.Entity.DeliveryId)
                        .Include(x => x.SalesOrderRow)
                        .First()
                        .SalesOrderRow.Quantity;
                }
            }
        }

        /// <summary>
        /// Counts how much of the sales order row has already gone out. It sums MainQuantity over
        /// the non-deleted rows of all that sales order row's deliveries, keeping only rows in
        /// transactions of the outbound treatment. Same null cases and lookup order as
        /// SalesOrderRowOrdered.
        /// </summary>
        public decimal? SalesOrderRowDelivered
        {
            get
            {
                if ((Model.SalesOrderRowId.IsNullOrZero() && Model.Entity.DeliveryId.IsNullOrZero()) || (new int?(Model.Entity.ProductId)).IsNullOrZero())
                {
                    return default;
                }

                using (var erpDb = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // SalesOrderRow-related Deliveries
                    if (!Model.SalesOrderRowId.IsNullOrZero())
                    {
                        // Example: deliveries holding outbound rows of 4 and 6 plus a deleted row
                        // of 3 give 10; with no matching rows, DefaultIfEmpty makes the sum 0.
                        return erpDb.SalesOrderRows
                            .Where(x => x.Id == Model.SalesOrderRowId)
                            .Include(nameof(SalesOrderRow.Deliveries) + "." +
                                     nameof(Database.Delivery.ProductTransactionRows) + "." +
                                     nameof(ProductTransactionRow.ProductTransaction) + "." +
                                     nameof(Database.ProductTransaction.TransactionType)).First()
                            .Deliveries
                            .SelectMany(x => x.ProductTransactionRows)
                            .Where(x => !x.IsDeleted &&
                                        x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel
                                            .OutboundTreatmentId)
                            .Select(x => x.MainQuantity)
                            .DefaultIfEmpty(decimal.Zero)
                            .Sum();
                    }

                    // Delivery-related ProductTransactionRows
                    return erpDb.Deliveries
                        .Where(x => x.Id == Model.Entity.DeliveryId)
                        .Include(nameof(Database.Delivery.SalesOrderRow) + "."
                            + nameof(SalesOrderRow.Deliveries) + "."
                            + nameof(Database.Delivery.ProductTransactionRows) + "."
                            + nameof(ProductTransactionRow.ProductTransaction) + "."
                            + nameof(Database.ProductTransaction.TransactionType)).First()
                        .SalesOrderRow.Deliveries
                        .SelectMany(x => x.ProductTransactionRows)
                        .Where(x => !x.IsDeleted &&
                                    x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel
                                        .OutboundTreatmentId)
                        .Select(x => x.MainQuantity)
                        .DefaultIfEmpty(decimal.Zero)
                        .Sum();
                }
            }
        }

        /// <summary>
        /// Replaces the row's parent transaction with a copy loaded from DbContext together with
        /// its rows. The row checks in _setAdvanceDocument run against this loaded collection.
        /// First throws if the transaction id is not found.
        /// </summary>
        public DynaOutboundProductTransactionRowAddViewModel(BaseInnerEditableListViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow> editableListViewModel, DynaOutboundProductTransactionRowModel entityModel) : base(editableListViewModel, entityModel)
        {
            Model.Entity.ProductTransaction = DbContext.ProductTransactions.Include(x => x.ProductTransactionRows).First(x => x.Id == Model.Entity.ProductTransactionId);
            Model.InitializeProperties();

            if (CustomizedCode.IsZaldaren())
            {
                // The definition count is queried again on each loop test. Each index gets or
                // creates one additional field on the model.
                for (var i = 0; i < DbContext.AdditionalFieldDefinitions.Where(x => x.TableId == Model.Table.Id && !x.IsDeleted).Count(); i++)
                {
                    AdditionalFieldsViewModel<ProductTransactionRow, DynaOutboundProductTransactionRowModel>.GetOrCreateAdditionalField(DbContext.AdditionalFields, DbContext.AdditionalFieldDefinitions, i, Model);
                }
            }
        }

        /// <summary>
        /// On every validation tick, both commands re-check whether they can run and the exchanged
        /// invoice value is re-announced before the base handling runs.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            ProductionOrderRowRelatedProductsCommand.RaiseCanExecuteChanged();
            PriceSelectionCommand.RaiseCanExecuteChanged();
            Model.NotifyExchangedInvoiceValuePerUnit();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Opening the section maximizes the window if it is not maximized already, and
        /// SizeToContent is switched to Manual first. Closing it does not restore the size. The
        /// startup location is reset on every set.
        /// </summary>
        public bool IsPalletSectionOpen
        {
            get { return _isPalletSectionOpen; }
            set
            {
                _isPalletSectionOpen = value;
                // Open the Window maximized if the nested window is opened.
                if (value && Window.WindowState != WindowState.Maximized)
                {
                    Window.SizeToContent = SizeToContent.Manual;
                    Window.WindowState = WindowState.Maximized;
                }
                Window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                NotifyPropertyChanged(nameof(IsPalletSectionOpen));
            }
        }

        /// <summary>
        /// Built on first read and then reused from _loadedPalletImage. A row without a product
        /// gets the pallet image; otherwise the product type from the product's group material
        /// selects the roll image for paper rolls and the pallet image for anything else.
        /// </summary>
        public BitmapImage LoadedPalletImage
        {
            get
            {
                if (_loadedPalletImage == null)
                {
                    Uri pathSource = null;
                    if (new int?(Model.Entity.ProductId).IsNullOrZero())
                    {
                        pathSource = new Uri("pack://application:,,,/Resources/Images/pallet.png");
                    }
                    else
                    {
                        using (var erpDb = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // First throws if no product has this id, or if the product is not
                            // found at all in this separate context.
                            var productType = erpDb.Products
                                .Where(x => x.Id == Model.Entity.ProductId)
                                .Select(x => x.ProductGroup.Material.ProductTypeId).First();

                            if (productType == ProductGroupProductTypes.PaperRoll)
                            {
                                pathSource = new Uri("pack://application:,,,/Resources/Images/roll.png");
                            }
                            else
                            {
                                pathSource = new Uri("pack://application:,,,/Resources/Images/pallet.png");
                            }
                        }
                    }
                    _loadedPalletImage = new BitmapImage(pathSource);
                }


                return _loadedPalletImage;
            }
        }

        /// <summary>
        /// Same selection and caching as LoadedPalletImage, but it uses the unloaded images. A row
        /// without a product still gets the plain pallet image, not the unloaded one.
        /// </summary>
        public BitmapImage UnloadedPalletImage
        {
            get
            {
                if (_unloadedPalletImage == null)
                {
                    Uri pathSource = null;
                    if (new int?(Model.Entity.ProductId).IsNullOrZero())
                    {
                        pathSource = new Uri("pack://application:,,,/Resources/Images/pallet.png");
                    }
                    else
                    {
                        using (var erpDb = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            var productType = erpDb.Products
                                .Where(x => x.Id == Model.Entity.ProductId)
                                .Select(x => x.ProductGroup.Material.ProductTypeId).First();

                            if (productType == ProductGroupProductTypes.PaperRoll)
                            {
                                pathSource = new Uri("pack://application:,,,/Resources/Images/unloadedRoll.png");
                            }
                            else
                            {
                                pathSource = new Uri("pack://application:,,,/Resources/Images/unloadedPallet.png");
                            }
                        }
                    }

                    _unloadedPalletImage = new BitmapImage(pathSource);
                }

                return _unloadedPalletImage;
            }
        }
    }
}
