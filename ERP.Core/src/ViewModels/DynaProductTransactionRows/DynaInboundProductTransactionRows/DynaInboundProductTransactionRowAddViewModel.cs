/*
 * Drives the add/edit window for one row of an inbound product transaction. It binds the row model
 * to search lists, combo dictionaries and commands, and keeps quantities, measure units, cost
 * centers and the pallet (UDC) packing list in step as the user edits. Choosing a source such as a
 * purchase order row, production order row, delivery or linked row writes it to the model, then
 * re-reads the product group and refreshes units, pallets and bindings. Pallets live in a lazily
 * built inner list view model, which is dropped and rebuilt whenever the model regenerates its
 * packing list. Saving writes one row, or a distributed set of rows, through the shared DbContext
 * and then runs follow-up steps for each row, some of which open dialogs and wait for them.
 */
namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaInboundProductTransactionRows
{
    using global::DynaConnect.EasyRollsInbound;
    using Domain.Components;
    using System;
    using Core.Interfaces;
    using Domain.Utilities.MathExtensions;
    using System.Windows.Controls;
    using System.Windows;
    using Database;
    using System.Linq;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Threading.Tasks;
    using Domain;
    using Core.Models;
    using Domain.Helpers;
    using Properties;
    using Domain.Helpers.CatalogHelpers;
    using UserControls;
    using UserControls.ApplicationFunctionalities;
    using UserControls.ApplicationFunctionalities.Templates.Windows;
    using UserControls.DynaInboundProductTransactionRows;
    using UserControls.DynaProductTransactionRows;
    using ViewModels.ProductGroups;
    using ViewModels.ProductCategories;
    using ViewModels.PurchaseOrderRows;
    using UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows;
    using ViewModels.ProductionOrderRows;
    using ViewModels.Deliveries;
    using ViewModels.CostCenters;
    using ViewModels.ProductTransactionReasons;
    using Components;
    using ViewModels.SuppliersView;

    /// <summary>
    ///     Dyna ViewModel per prima nota di carico
    /// </summary>
    public class DynaInboundProductTransactionRowAddViewModel : BaseAddViewModel<DynaInboundProductTransactionRowModel,
        ProductTransactionRow>
    {
        #region Private Fields

        /// <summary>
        ///     UserControl contenente le WindowActions di default
        /// </summary>
        private UserControl _windowActions;

        // DelegateCommands
        private DelegateCommand _autoMagicCommand;
        /// <summary>
        /// Each command field is filled on first read of its property and then reused, so
        /// RaiseCanExecuteChanged calls reach the same instance the view is bound to.
        /// </summary>
        private DelegateCommand _productionOrderRowRelatedProductsCommand;
        private DelegateCommand _preAddPalletsCommand;
        private DelegateCommand _addPalletCommand;
        private DelegateCommand _addPalletWithRestCommand;
        private DelegateCommand _removePalletCommand;
        private DelegateCommand _copyPalletQuantityCommand;
        private DelegateCommand _priceSelectionCommand;

        // ViewModels
        private ProductTransactionReasonsDynaSearchListViewModel _productTransactionReasonsDynaSearchListViewModel;
        /// <summary>
        /// Search list view models are created on first read with default filters that capture
        /// Model state. This class never sets them back to null, so those filters stay for the life
        /// of the window; _manageCostCenters only appends more.
        /// </summary>
        private ProductGroupsDynaSearchListViewModel _productGroupsSearchListViewModel;
        private ProductCategoriesDynaSearchListViewModel _productCategoriesSearchListViewModel;
        private PurchaseOrderRowDynaSearchListViewModel _purchaseOrderRowsSearchListViewModel;
        private ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsSearchListViewModel;
        private DeliveriesDynaSearchListViewModel _deliveriesSearchListViewModel;
        private CostCentersDynaSearchListViewModel _costCentersSearchListViewModel;
        /// <summary>
        /// Backing value of ProductGroupId. Nothing in this class writes it to the entity; it
        /// steers the product search and the price decimals notifications.
        /// </summary>
        private int? _productGroupId;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        private int? _linkedProductGroupId;
        private ProductGroupsProductCategoriesViewModel _linkedProductGroupsProductCategoriesViewModel;

        private DynaProductTransactionRowsDynaSearchListViewModel _linkedProductTransactionRowsSearchListViewModel;

        private SuppliersDynaSearchListViewModel _manufacturerSuppliersSearchListViewModel;


        // Dictionaries
        private Dictionary<int, string> _depositLocationComboItems;
        /// <summary>
        /// Combo dictionaries map entity Id to display text and are loaded on first read.
        /// UpdateMeasureUnits and UpdateInvoiceMeasureUnits set the two measure unit ones back to
        /// null, so the next read queries them again.
        /// </summary>
        private Dictionary<int, string> _systemStatusComboItems;
        private Dictionary<int, string> _certificationComboItems;
        private Dictionary<int, string> _declarationComboItems;
        private Dictionary<int, string> _measureUnitComboItems;
        private Dictionary<int, string> _invoiceMeasureUnitComboItems;
        private Dictionary<int, string> _vatComboItems;
        private Dictionary<int, string> _conaiCodificationComboItems;

        private bool _isSystemStatusVisible;

        /// <summary>
        /// Nullable, so that each application setting is read on first use and cached afterwards;
        /// null means "not read yet", not "false".
        /// </summary>
        private bool? _canAlterProductData;
        private bool? _canAlterPurchaseOrderRowData;
        private bool? _isUDCDecimalNumberVisible;

        // UserControls
        private DynaInboundProductTransactionRowPalletsInnerEditableListViewModel _inboundProductTransactionRowPalletsInnerEditableListViewModel;
        private CorrugatedSheetDistributionViewModel _corrugatedSheetDistributionViewModel;

        #endregion 

        #region Properties
        /// <summary>
        /// Built on first read and reused for the window's action bar.
        /// </summary>
        public override UserControl WindowActions => _windowActions ??= new DynaInboundProductTransactionRowWindowActions();

        /// <summary>
        /// Runs the pallet import in _autoMagic. Any exception it throws is caught and shown as an
        /// error notification with an empty title, so a failed import leaves the window open.
        /// </summary>
        public DelegateCommand AutoMagicCommand =>
            _autoMagicCommand ??= new DelegateCommand(async param =>
            {
                try
                {
                    await _autoMagic();
                }
                catch (Exception ex)
                {
                    NotificationAlert.NotificationAlertManager.Send("", ex.Message, Notification.Wpf.NotificationType.Error);
                }
            }, param => _canAutoMagic());

        /// <summary>
        /// Enables the import only when the import manager allows loading pallets, an attachment
        /// type name is configured, and the transaction has a non-deleted attachment of that type.
        /// </summary>
        private bool _canAutoMagic()
        {
            var attachmentType = AppSettings.GetValue("DynaConnect.EasyRollsInbound.AttachmentTypeName");
            // Both conditions are checked before any database query, so a missing setting disables
            // the command without touching the DbContext.
            var canLoadPallets = EasyRollsInboundManager.CanLoadPallets && !string.IsNullOrEmpty(attachmentType);
            if (!canLoadPallets) 
            { 
                return false; 
            }

            // check CanLoadPallets by Attachment
            var productTransaction = ((DynaInboundProductTransactionRowsInnerEditableListViewModel)SourceInnerEditableListViewModel).InboundProductTransactionModel.Entity;
            // The type is matched by configured name and by the ProductTransaction entity name.
            // FirstOrDefault yields 0 when no such type exists, and the attachment lookups below
            // then search for type id 0.
            var attachmentTypeId = ((DynaInboundProductTransactionRowsInnerEditableListViewModel)SourceInnerEditableListViewModel).DbContext.AttachmentTypes
                .Where(x => x.Name == attachmentType && x.EntityName == nameof(ProductTransaction))
                .Select(x => x.Id)
                .FirstOrDefault();
            // Tracked attachments are searched first, so one added in this session counts before
            // it is saved. The EntityObject comparison also matches an attachment that holds a
            // reference to the transaction object, whatever its TableRecordId is.
            var attachment = ((DynaInboundProductTransactionRowsInnerEditableListViewModel)SourceInnerEditableListViewModel).DbContext.Attachments.Local.ToList()
                .Where(x => (x.TableRecordId == productTransaction.Id || x.EntityObject == productTransaction) &&
                            x.AttachmentTypeId == attachmentTypeId && !x.IsDeleted)
                .FirstOrDefault();
            // Falls back to the database, matching only by TableRecordId, when no tracked
            // attachment qualified.
            attachment ??= ((DynaInboundProductTransactionRowsInnerEditableListViewModel)SourceInnerEditableListViewModel).DbContext.Attachments
                .Where(x => x.TableRecordId == productTransaction.Id &&
                            x.AttachmentTypeId == attachmentTypeId && !x.IsDeleted)
                .FirstOrDefault();
            if (attachment is null) 
            { 
                return false; 
            }
            return true;
        }

        /// <summary>
        /// Repeats the attachment lookup of _canAutoMagic and, if the attachment is found, replaces
        /// all pallets of the row with those read from it. An empty setting or a missing attachment
        /// ends the method without changing anything.
        /// </summary>
        private async Task _autoMagic()
        {
            var productTransaction = ((DynaInboundProductTransactionRowsInnerEditableListViewModel)SourceInnerEditableListViewModel).InboundProductTransactionModel.Entity;
            var attachmentType = AppSettings.GetValue("DynaConnect.EasyRollsInbound.AttachmentTypeName");
            if (!string.IsNullOrEmpty(attachmentType))
            {
                var attachmentTypeId = ((DynaInboundProductTransactionRowsInnerEditableListViewModel)SourceInnerEditableListViewModel).DbContext.AttachmentTypes
                .Where(x => x.Name == attachmentType && x.EntityName == nameof(ProductTransaction))
                .Select(x => x.Id)
                .FirstOrDefault();
                var attachment = ((DynaInboundProductTransactionRowsInnerEditableListViewModel)SourceInnerEditableListViewModel).DbContext.Attachments.Local.ToList()
                    .Where(x => (x.TableRecordId == productTransaction.Id || x.EntityObject == productTransaction) &&
                                x.AttachmentTypeId == attachmentTypeId && !x.IsDeleted)
                    .FirstOrDefault();
                attachment ??= ((DynaInboundProductTransactionRowsInnerEditableListViewModel)SourceInnerEditableListViewModel).DbContext.Attachments
                    .Where(x => x.TableRecordId == productTransaction.Id &&
                                x.AttachmentTypeId == attachmentTypeId && !x.IsDeleted)
                    .FirstOrDefault();
                if (attachment is null)
                {
                    return;
                }
                // The attachment's full file path is what the import manager receives as its
                // barcode source.
                var barcodes = AttachmentModel.GetFullPath(attachment);

                // Existing pallets are removed and UdcNumber reset before the import, so imported
                // pallets are not appended to old ones. The list view model is dropped so that its
                // next read rebuilds it from the emptied collection.
                Model.RemovePallets(DbContext);
                Model.Entity.UdcNumber = 0;
                _inboundProductTransactionRowPalletsInnerEditableListViewModel = null;
                NotifyPropertyChanged(nameof(InboundProductTransactionRowPalletsInnerEditableListViewModel));

                // Paper type code of the product's first non-deleted paper range, or null when the
                // product has none; it is passed to the import together with the row's Dimension1.
                var paperType = DbContext.PaperTypeProductRanges.Where(x => x.ProductId == Model.Entity.ProductId && !x.IsDeleted)
                    .Select(x => x.PaperType.Code)
                    .FirstOrDefault();

                // The callback runs once per imported pallet. AddPallet creates a link with
                // quantity 0, and the imported quantity is then written to both the pallet and the
                // link.
                await EasyRollsInboundManager.LoadPallets(paperType,
                                                          Model.Entity.Dimension1,
                                                          barcodes,
                                                          pallet =>
                                                          {
                                                              Model.AddPallet(0, out var productTransactionRowPallet);
                                                              productTransactionRowPallet.Pallet.Sscc = pallet.Sscc;
                                                              productTransactionRowPallet.Pallet.Barcode = pallet.Barcode;
                                                              productTransactionRowPallet.Pallet.ExternalReference = pallet.ExternalReference;
                                                              productTransactionRowPallet.Pallet.Quantity = pallet.Quantity;
                                                              productTransactionRowPallet.Quantity = pallet.Quantity;

                                                              // The new link is wrapped in an item view model and
                                                              // appended so the grid shows it. First needs the
                                                              // list view model's ModelsList to already hold a
                                                              // model for this entity, otherwise it throws.
                                                              InboundProductTransactionRowPalletsInnerEditableListViewModel
                                                                  .InboundProductTransactionRowPalletCollectionItemViewModels
                                                                  .Add(new DynaInboundProductTransactionRowPalletCollectionItemViewModel(
                                                                      InboundProductTransactionRowPalletsInnerEditableListViewModel.ModelsList.First(x => x.Entity == productTransactionRowPallet),
                                                                      InboundProductTransactionRowPalletsInnerEditableListViewModel.Window,
                                                                      InboundProductTransactionRowPalletsInnerEditableListViewModel.DbContext,
                                                                      InboundProductTransactionRowPalletsInnerEditableListViewModel));
                                                          });

                // When pallet totals differ from the row, the main quantity follows the pallets: 3
                // imported pallets of 400 on a row of 1000 set MainQuantity to 1200.
                if (CanCopyPalletQuantity())
                {
                    CopyPalletQuantity();
                }
                // nameof(Model.UdcNumber) yields just "UdcNumber", so this raises the view model's
                // own UdcNumber binding.
                NotifyPropertyChanged(nameof(Model.UdcNumber));
                NotifyPropertyChanged(nameof(TotalPalletQuantity));
                NotifyPropertyChanged(nameof(IsTotalQuantityAligned));
                NotifyPropertyChanged(nameof(InboundProductTransactionRowPalletsInnerEditableListViewModel));
            }
        }

        /// <summary>
        ///     Comando che apre i prodotti correlati alla riga ordine di produzione in una modale
        /// </summary>
        public DelegateCommand ProductionOrderRowRelatedProductsCommand => _productionOrderRowRelatedProductsCommand ??= new DelegateCommand(param =>
        {
            // Enabled only while CanOpenProductionOrderRowRelatedProducts holds, which also needs
            // the row to have no pallets.
            OpenProductionOrderRowRelatedProducts();
        }, param => CanOpenProductionOrderRowRelatedProducts());

        public DelegateCommand PreAddPalletsCommand =>
            _preAddPalletsCommand ??= new DelegateCommand(param =>
            {
                // PreAddPallet returns a Task that this lambda does not await, so the command
                // returns while the selection dialog and the pallet additions carry on.
                PreAddPallet();
            }, param => CanPreAddPallet());

        public DelegateCommand AddPalletCommand =>
            _addPalletCommand ??= new DelegateCommand(param =>
            {
                // No can-execute delegate, so adding an empty pallet (quantity 0) is always
                // enabled.
                AddPallet();
            });

        public DelegateCommand AddPalletWithRestCommand =>
            _addPalletWithRestCommand ??= new DelegateCommand(param =>
            {
                // Adds one pallet holding whatever the row's main quantity still lacks; see
                // AddPallet for the numbers.
                AddPallet(true);
            });

        public DelegateCommand RemovePalletCommand =>
            _removePalletCommand ??= new DelegateCommand(param =>
            {
                // The parameter is cast with as, so any parameter that is not a pallet model
                // becomes null, which CanRemovePallet rejects.
                RemovePallet(param as DynaInboundProductTransactionRowPalletModel);
            }, param => CanRemovePallet(param as DynaInboundProductTransactionRowPalletModel));

        public DelegateCommand CopyPalletQuantityCommand =>
            _copyPalletQuantityCommand ??= new DelegateCommand(param =>
            {
                CopyPalletQuantity();
            }, param => CanCopyPalletQuantity());

        public DelegateCommand PriceSelectionCommand =>
            _priceSelectionCommand ??= new DelegateCommand(param =>
            {
                OpenPriceSelection();
            }, param => CanOpenPriceSelection());

        /// <summary>
        /// Return reasons, preselected with the row's ReturnReasonId (0 when none).
        /// </summary>
        public ProductTransactionReasonsDynaSearchListViewModel ProductTransactionReasonsDynaSearchListViewModel
        {
            get
            {
                if (_productTransactionReasonsDynaSearchListViewModel is null)
                {
                    // The deposit is read from the transaction's DepositId. The filter then keeps
                    // reasons with no deposit type and reasons whose type equals that deposit's
                    // type.
                    var depositType = DbContext.Deposits.FirstOrDefault(x => x.Id == Model.Entity.ProductTransaction.DepositId);
                    _productTransactionReasonsDynaSearchListViewModel =
                        new ProductTransactionReasonsDynaSearchListViewModel(Model.Entity.ReturnReasonId.GetValueOrDefault(), Window);
                    _productTransactionReasonsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.DepositTypeId == null ||
                                                                                                       x.DepositTypeId == depositType.DepositTypeId);
                }
                return _productTransactionReasonsDynaSearchListViewModel;
            }
        }

        /// <summary>
        ///     Gruppi merceologici
        /// </summary>
        public ProductGroupsDynaSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel is null)
                {
                    // Preselects the current group, or 0 when none is set.
                    _productGroupsSearchListViewModel = new ProductGroupsDynaSearchListViewModel(ProductGroupId.GetValueOrDefault(), Window);
                }
                return _productGroupsSearchListViewModel;
            }
        }

        /// <summary>
        ///     Categorie prodotto
        /// </summary>
        public ProductCategoriesDynaSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel is null)
                {
                    _productCategoriesSearchListViewModel = new ProductCategoriesDynaSearchListViewModel(Model.ProductCategoryId.GetValueOrDefault(), Window);
                }
                return _productCategoriesSearchListViewModel;
            }
        }

        /// <summary>
        ///     Righe ordini a fornitore
        /// </summary>
        public PurchaseOrderRowDynaSearchListViewModel PurchaseOrderRowsSearchListViewModel
        {
            get
            {
                if (_purchaseOrderRowsSearchListViewModel is null)
                {
                    // The id is wrapped in commas so Contains matches only a whole id inside a
                    // comma-separated text. Id 5 gives ",5,", which matches ",3,5," but not
                    // ",15,".
                    var transactionTypeId = $",{Model.Entity.ProductTransaction.TransactionTypeId},";
                    _purchaseOrderRowsSearchListViewModel = new PurchaseOrderRowDynaSearchListViewModel(Window);

                    // The supplier filter is added only when the transaction has a supplier;
                    // otherwise rows of every supplier are offered.
                    if (!Model.Entity.ProductTransaction.SupplierId.IsNullOrZero())
                    {
                        _purchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.SupplierId == Model.Entity.ProductTransaction.SupplierId);
                    }

                    // Rows whose order reason lists no transaction types are accepted for every
                    // type.
                    _purchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.OrderReasonTransactionTypeIds.Contains(transactionTypeId) ||
                                                                                           x.OrderReasonTransactionTypeIds == null);

                    // Closed purchase order rows are never offered.
                    _purchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => !x.IsClosed);
                }
                return _purchaseOrderRowsSearchListViewModel;
            }
        }

        /// <summary>
        ///     Righe ordini di produzione
        /// </summary>
        public ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel is null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(Window);
                    // With a customer on the transaction, only that customer's production order
                    // rows are listed. The ?? 0 inside the expression keeps the comparison typed
                    // as int.
                    if (Model.Entity.ProductTransaction is not null && !Model.Entity.ProductTransaction.CustomerId.IsNullOrZero())
                    {
                        _productionOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == (Model.Entity.ProductTransaction.CustomerId ?? 0));
                    }
                }
                return _productionOrderRowsSearchListViewModel;
            }
        }

        /// <summary>
        /// A row tied to a purchase order row takes its production order row from it, so the field
        /// is editable only when no purchase order row is set.
        /// </summary>
        public bool IsProductionOrderRowEditable => Model.Entity.PurchaseOrderRowId.IsNullOrZero();

        /// <summary>
        ///     DDT
        /// </summary>
        public DeliveriesDynaSearchListViewModel DeliveriesSearchListViewModel
        {
            get
            {
                if (_deliveriesSearchListViewModel is null)
                {
                    _deliveriesSearchListViewModel = new DeliveriesDynaSearchListViewModel(false, Window);
                    // Only deliveries with a recorded LastProductTransactionRowId are offered.
                    _deliveriesSearchListViewModel.DefaultWhereExpressions.Add(x => x.LastProductTransactionRowId != null);
                    if (Model.Entity.ProductTransaction is not null && !Model.Entity.ProductTransaction.CustomerId.IsNullOrZero())
                    {
                        _deliveriesSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == (Model.Entity.ProductTransaction.CustomerId ?? 0));
                    }
                }
                return _deliveriesSearchListViewModel;
            }
        }

        /// <summary>
        ///     Centri di costo
        /// </summary>
        public CostCentersDynaSearchListViewModel CostCentersSearchListViewModel
        {
            get
            {
                if (_costCentersSearchListViewModel is null)
                {
                    // Preselects the row's cost center, or 0 when none.
                    _costCentersSearchListViewModel = new CostCentersDynaSearchListViewModel(Model.Entity.CostCenterId.GetValueOrDefault(), Window);
                }
                return _costCentersSearchListViewModel;
            }
        }

        /// <summary>
        ///     Gruppo merceologico
        /// </summary>
        public int? ProductGroupId
        {
            get => _productGroupId;
            // Setting a group different from the selected product's group deselects the product.
            // For example, with a product of group 4 selected, setting 7 clears the product, and
            // setting null or 4 leaves it.
            set
            {
                _productGroupId = value;
                if (ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel != null &&
                    _productGroupId.HasValue &&
                    _productGroupId != ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductGroupId)
                {
                    // The old product's code becomes the search text, so the product list is
                    // re-run under the new group with that text.
                    var mixedFilterString = ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductCode;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                    // Written on the entity directly, so the ProductId setter's side effects
                    // (units, cost centers, catalog price) do not run here.
                    Model.Entity.ProductId = 0;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString = mixedFilterString;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.Filter();
                }

                NotifyPropertyChanged(nameof(ProductGroupId));
                // The model's price decimal properties are re-raised on every group change, so
                // their bindings re-read them.
                Model.NotifyPropertyChanged(nameof(Model.ParsedPriceDecimalsNumber));
                Model.NotifyPropertyChanged(nameof(Model.DefaultParsedPriceDecimalsNumber));
            }
        }

        /// <summary>
        ///     Gruppin Prodotto-Articolo
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel => _productGroupsProductCategoriesViewModel ??= new ProductGroupsProductCategoriesViewModel(value => ProductGroupId = value, () => ProductGroupId ?? 0, value => Model.ProductCategoryId = value, () => Model.ProductCategoryId ?? 0, value => ProductId = value ?? 0, () => ProductId);

        /// <summary>
        /// Re-raises the three ids on the group/category/product view model, so its combos re-read
        /// them through the getter delegates after the row changed underneath.
        /// </summary>
        public void RefreshProductGroupsProductCategoriesViewModel()
        {
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductGroupsProductCategoriesViewModel.ProductGroupId));
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductGroupsProductCategoriesViewModel.ProductId));
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductGroupsProductCategoriesViewModel.ProductCategoryId));
        }

        
        public int? LinkedProductGroupId
        {
            get => _linkedProductGroupId;
            set
            {
                _linkedProductGroupId = value;
                // Same rule as ProductGroupId, for the linked product.
                if (LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel != null &&
                    _linkedProductGroupId.HasValue &&
                    _linkedProductGroupId != LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductGroupId)
                {
                    // Unlike ProductGroupId, this keeps the current search text as it stands
                    // instead of the product code.
                    var mixedFilterString = LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString;
                    LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                    // Written on the entity directly, bypassing the LinkedProductId setter and its
                    // stock notification.
                    Model.Entity.LinkedProductId = 0;
                    LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString = mixedFilterString;
                    LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.Filter();
                }

                NotifyPropertyChanged(nameof(LinkedProductGroupId));
            }
        }

        /// <summary>
        /// Category getter and setter are passed as null, so this instance handles only group and
        /// product; the four trailing flags are passed as they stand.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel LinkedProductGroupsProductCategoriesViewModel => _linkedProductGroupsProductCategoriesViewModel ??= new ProductGroupsProductCategoriesViewModel(
            value => LinkedProductGroupId = value,
            () => LinkedProductGroupId ?? 0,
            null,
            null,
            value => LinkedProductId = value,
            () => LinkedProductId ?? 0,
            true,
            true,
            true,
            true);

        /// <summary>
        /// Re-raises only group and product, because this instance has no category.
        /// </summary>
        public void RefreshLinkedProductGroupsProductCategoriesViewModel()
        {
            LinkedProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(LinkedProductGroupsProductCategoriesViewModel.ProductGroupId));
            LinkedProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(LinkedProductGroupsProductCategoriesViewModel.ProductId));
        }

        
        /// <summary>
        /// Rows offered for linking, preselected with the current linked row.
        /// </summary>
        public DynaProductTransactionRowsDynaSearchListViewModel LinkedProductTransactionRowsSearchListViewModel
        {
            get
            {
                if (_linkedProductTransactionRowsSearchListViewModel is null)
                {
                    _linkedProductTransactionRowsSearchListViewModel =
                        new DynaProductTransactionRowsDynaSearchListViewModel(Model.Entity.LinkedProductTransactionRowId.GetValueOrDefault(), Window);
                    var availableLinkedTransactionTypeIds = Model.InboundProductTransactionModel.TransactionTypeModel.Entity.AvailableLinkedTransactionTypeIds;
                    // The transaction type's AvailableLinkedTransactionTypeIds is split on ';' and
                    // each piece is parsed with int.Parse: "3;7" gives [3, 7], and a piece that is
                    // not an integer makes int.Parse throw.
                    var parsedIds = availableLinkedTransactionTypeIds == null ? new List<int>() : availableLinkedTransactionTypeIds.Split(';').Select(x => int.Parse(x)).ToList();

                    // An empty list adds no filter, so rows of every transaction type are offered.
                    if (parsedIds.Any())
                    {
                        _linkedProductTransactionRowsSearchListViewModel.DefaultWhereExpressions.Add(x => parsedIds.Contains(x.TransactionTypeId));
                    }
                }
                return _linkedProductTransactionRowsSearchListViewModel;
            }
        }

        public SuppliersDynaSearchListViewModel ManufacturerSuppliersSearchListViewModel
        {
            get
            {
                if (_manufacturerSuppliersSearchListViewModel is null)
                {
                    _manufacturerSuppliersSearchListViewModel = new SuppliersDynaSearchListViewModel(Model.Entity.ManufacturerSupplierId.GetValueOrDefault(), Window);
                    // Brokers are excluded from the manufacturer list.
                    _manufacturerSuppliersSearchListViewModel.DefaultWhereExpressions.Add(x => !x.IsBroker);
                }
                return _manufacturerSuppliersSearchListViewModel;
            }
        }

        /// <summary>
        /// False when the transaction or its supplier is missing. Otherwise it reads the supplier's
        /// IsBroker through a new, short-lived context on every read; First requires that supplier
        /// row to exist.
        /// </summary>
        public bool IsSupplierBroker
        {
            get
            {
                if (Model.Entity.ProductTransaction == null || Model.Entity.ProductTransaction.SupplierId.IsNullOrZero()) { return false; }
                using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return dbContext.Suppliers.Where(x => x.Id == Model.Entity.ProductTransaction.SupplierId).Select(x => x.IsBroker).First();
            }
        }

        /// <summary>
        ///     Dizionario DepositLocations
        /// </summary>
        public Dictionary<int, string> DepositLocationComboItems
        {
            get
            {
                // Built once from the non-deleted locations of the transaction's deposit, shown as
                // "Code - Description".
                if (_depositLocationComboItems is null)
                {
                    using var model = new DepositLocationModel();
                    _depositLocationComboItems = model.GetEntities(x => !x.IsDeleted && x.DepositId == Model.Entity.ProductTransaction.DepositId)
                                                      .Select(x => new { x.Id, Name = x.Code + " - " + x.Description })
                                                      .ToDictionary(x => x.Id, x => x.Name);
                }
                return _depositLocationComboItems;
            }
        }


        /// <summary>
        ///     Dizionario SystemStatus
        /// </summary>
        public Dictionary<int, string> SystemStatusComboItems
        {
            get
            {
                if (_systemStatusComboItems is null)
                {
                    using var model = new SystemStatusModel();
                    // Only non-deleted statuses marked available are offered.
                    _systemStatusComboItems = model.GetEntities(x => !x.IsDeleted && x.IsAvailable)
                                                   .Select(x => new { x.Id, Name = x.Code + " - " + x.Description })
                                                   .ToDictionary(x => x.Id, x => x.Name);
                }
                return _systemStatusComboItems;
            }
        }

        /// <summary>
        ///     Dizionario Certificazioni
        /// </summary>
        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems is null)
                {
                    using var model = new CertificationModel();
                    _certificationComboItems = model.GetEntities(x => !x.IsDeleted)
                                                    .Select(x => new { x.Id, Name = x.Code + " - " + x.Description })
                                                    .ToDictionary(x => x.Id, x => x.Name);
                }
                return _certificationComboItems;
            }
        }

        /// <summary>
        ///     Dizionario Dichiarazioni
        /// </summary>
        public Dictionary<int, string> DeclarationComboItems
        {
            get
            {
                if (_declarationComboItems is null)
                {
                    using var model = new DeclarationModel();
                    _declarationComboItems = model.GetEntities(x => !x.IsDeleted)
                                                  .Select(x => new { x.Id, Name = x.Code + " - " + x.Description })
                                                  .ToDictionary(x => x.Id, x => x.Name);
                }
                return _declarationComboItems;
            }
        }

        /// <summary>
        ///     Dizionario MeasureUnits
        /// </summary>
        public Dictionary<int, string> MeasureUnitComboItems
        {
            get
            {
                if (_measureUnitComboItems is null)
                {
                    using (var model = new MeasureUnitModel())
                    {
                        // The two conditions are exact opposites, so exactly one assignment runs.
                        // For example, main unit 3 with alternative unit 0 lists every non-deleted
                        // unit, while main 3 and alternative 8 list only units 3 and 8.
                        if (((int?)Model.Entity.MainMeasureUnitId).IsNullOrZero() || ((int?)Model.Entity.AlternativeMeasureUnitId).IsNullOrZero())
                        {
                            _measureUnitComboItems = model.GetEntities(x => !x.IsDeleted)
                                                          .Select(x => new { x.Id, Name = x.Code ?? "" })
                                                          .ToDictionary(x => x.Id, x => x.Name);
                        }

                        if (!((int?)Model.Entity.MainMeasureUnitId).IsNullOrZero() && !((int?)Model.Entity.AlternativeMeasureUnitId).IsNullOrZero())
                        {
                            // With both units set, the list shrinks to those two ids; a deleted
                            // unit among them is left out.
                            _measureUnitComboItems = model.GetEntities(x => !x.IsDeleted && (x.Id == Model.Entity.MainMeasureUnitId || x.Id == Model.Entity.AlternativeMeasureUnitId))
                                                          .Select(x => new { x.Id, Name = x.Code ?? "" })
                                                          .ToDictionary(x => x.Id, x => x.Name);
                        }
                    }
                }
                return _measureUnitComboItems;
            }
        }

        /// <summary>
        ///     Dizionario InvoiceMeasureUnits
        /// </summary>
        public Dictionary<int, string> InvoiceMeasureUnitComboItems
        {
            get
            {
                if (_invoiceMeasureUnitComboItems is null)
                {
                    using (var model = new MeasureUnitModel())
                    {
                        // Same two-way choice as MeasureUnitComboItems, built into a separate
                        // dictionary.
                        if (((int?)Model.Entity.MainMeasureUnitId).IsNullOrZero() || ((int?)Model.Entity.AlternativeMeasureUnitId).IsNullOrZero())
                        {
                            _invoiceMeasureUnitComboItems = model.GetEntities(x => !x.IsDeleted)
                                                          .Select(x => new { x.Id, Name = x.Code ?? "" })
                                                          .ToDictionary(x => x.Id, x => x.Name);
                        }

                        if (!((int?)Model.Entity.MainMeasureUnitId).IsNullOrZero() && !((int?)Model.Entity.AlternativeMeasureUnitId).IsNullOrZero())
                        {
                            _invoiceMeasureUnitComboItems = model.GetEntities(x => !x.IsDeleted && (x.Id == Model.Entity.MainMeasureUnitId || x.Id == Model.Entity.AlternativeMeasureUnitId))
                                                          .Select(x => new { x.Id, Name = x.Code ?? "" })
                                                          .ToDictionary(x => x.Id, x => x.Name);
                        }
                    }
                }
                // Runs on every read, not only when the dictionary is built, so a catalog or price
                // selection that sets an invoice unit outside the main/alternative pair still
                // shows it. For example, units 3 and 8 with invoice unit 12 add 12 with its code.
                if (!Model.Entity.InvoiceMeasureUnitId.IsNullOrZero())
                {
                    if (!_invoiceMeasureUnitComboItems.ContainsKey(Model.Entity.InvoiceMeasureUnitId.Value))
                    {
                        // The label comes from Model.InvoiceMeasureUnit, so the model must be able
                        // to resolve that unit for the id set on the entity.
                        _invoiceMeasureUnitComboItems.Add(Model.Entity.InvoiceMeasureUnitId.Value, Model.InvoiceMeasureUnit.Code);
                    }
                }
                return _invoiceMeasureUnitComboItems;
            }
        }

        /// <summary>
        ///     Dizionario Vat
        /// </summary>
        public Dictionary<int, string> VatComboItems
        {
            get
            {
                if (_vatComboItems is null)
                {
                    using var model = new VatModel();
                    _vatComboItems = model.GetEntities(x => !x.IsDeleted)
                                          .Select(x => new { x.Id, Name = x.Code + " - " + x.Description })
                                          .ToDictionary(x => x.Id, x => x.Name);
                }
                return _vatComboItems;
            }
        }

        /// <summary>
        ///     Dizionario ConaiCodification
        /// </summary>
        public Dictionary<int, string> ConaiCodificationComboItems
        {
            get
            {
                if (_conaiCodificationComboItems is null)
                {
                    using var model = new ConaiCodificationModel();
                    _conaiCodificationComboItems = model.GetEntities(x => !x.IsDeleted)
                                                        .Select(x => new { x.Id, Name = x.Code + " - " + x.Description })
                                                        .ToDictionary(x => x.Id, x => x.Name);
                }
                return _conaiCodificationComboItems;
            }
        }

        /// <summary>
        ///     Proprietà che indica se il campo Stato di sistema è visibile
        /// </summary>
        public bool IsSystemStatusVisible
        {
            // Raised on every set, so a repeated value still refreshes the view.
            get => _isSystemStatusVisible;
            set
            {
                _isSystemStatusVisible = value;
                NotifyPropertyChanged(nameof(IsSystemStatusVisible));
            }
        }

        /// <summary>
        /// Selecting a purchase order row writes it to the model, then reloads the product group,
        /// units, pallets, cost center and manufacturer from the row's new state.
        /// </summary>
        public int? PurchaseOrderRowId
        {
            get => Model.PurchaseOrderRowId;
            set
            {
                // Group is cleared first so that the group setter's HasValue check fails and that
                // step cannot deselect the product.
                if (!value.IsNullOrZero())
                {
                    ProductGroupId = null;
                }

                // Clears the production order row selection; it is reselected below if the entity
                // still carries one after the model update.
                ProductionOrderRowsSearchListViewModel.SetSelectedModel(0);
                Model.PurchaseOrderRowId = value;
                if (!Model.PurchaseOrderRowId.IsNullOrZero())
                {
                    // The product id read here is the one the entity holds after the model
                    // assignment above; First throws if no product has that id.
                    using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    ProductGroupId = dbContext.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;
                    Model.NotifyPropertyChanged(nameof(Model.InvoiceMeasureUnitId));
                    UpdateMeasureUnits();
                    UpdateSystemStatusVisibility(Model.ProductId);
                    InboundProductTransactionRowPalletsInnerEditableListViewModel.NotifyPropertyChanged(nameof(InboundProductTransactionRowPalletsInnerEditableListViewModel.IsAlternativeMeasureUnitEqual));
                }

                if (!Model.Entity.ProductionOrderRowId.IsNullOrZero())
                {
                    ProductionOrderRowsSearchListViewModel.SetSelectedModel(Model.Entity.ProductionOrderRowId.GetValueOrDefault());
                }

                // A packing list is generated only when the row has no pallets yet, so pallets the
                // user already built are kept.
                if (!AreThereRelatedPallets) 
                { 
                    GeneratePackingList(); 
                }

                NotifyPropertyChanged(nameof(IsProductionOrderRowEditable));
                NotifyPropertyChanged(nameof(PurchaseOrderRowId));
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
                NotifyPropertyChanged(nameof(ShouldUseQuantityFromBomRouting));
                NotifyPropertyChanged(nameof(PurchaseOrderRowOrdered));
                NotifyPropertyChanged(nameof(PurchaseOrderRowDelivered));
                Model.NotifyPropertyChanged(nameof(Model.ProductCurrentStock));
                RefreshProductGroupsProductCategoriesViewModel();
                // Recomputes the corrugated sheet distribution; the true argument is passed only
                // from this setter.
                CorrugatedSheetDistributionViewModel.OpenDistribution(true);

                // An existing cost center is kept. Otherwise the purchase order row's cost center
                // is copied, and if that is empty too, the product's cost centers decide.
                if (!Model.Entity.CostCenterId.HasValue)
                {
                    // PurchaseOrderRowId here is the property getter, which reads the value just
                    // stored on the model.
                    Model.Entity.CostCenterId = DbContext.PurchaseOrderRows.Where(x => x.Id == PurchaseOrderRowId).Select(x => x.CostCenterId).FirstOrDefault();
                    if (Model.Entity.CostCenterId.HasValue)
                    {
                        CostCentersSearchListViewModel.SetSelectedModel(Model.Entity.CostCenterId.GetValueOrDefault());
                    }
                    else
                    {
                        _manageCostCenters();
                    }
                }

                // Re-reading this property also re-applies the enabled flags of the group,
                // category and product selectors.
                NotifyPropertyChanged(nameof(CanAlterPurchaseOrderRowData));

                ManufacturerSuppliersSearchListViewModel.SetSelectedModel(Model.Entity.ManufacturerSupplierId.GetValueOrDefault());
                // Pre-adding pallets depends on the purchase order row, so the command's
                // can-execute is re-queried.
                PreAddPalletsCommand.RaiseCanExecuteChanged();
            }
        }

        public int? ProductionOrderRowId
        {
            get => Model.ProductionOrderRowId;
            set
            {
                // Re-selecting the same non-null row returns at once; null or a new id goes
                // through.
                if (value is not null && value == Model.Entity.ProductionOrderRowId) { return; }
                if (!value.IsNullOrZero())
                {
                    ProductGroupId = null;
                }
                Model.ProductionOrderRowId = value;

                // Runs before the group reload and filters cost centers by the ProductId the model
                // now holds.
                _manageCostCenters();

                // Reloads group and units only for a real row; clearing the row keeps the current
                // product.
                if (!Model.ProductionOrderRowId.IsNullOrZero())
                {
                    using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    ProductGroupId = dbContext.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;
                    UpdateMeasureUnits();
                    InboundProductTransactionRowPalletsInnerEditableListViewModel.NotifyPropertyChanged(nameof(InboundProductTransactionRowPalletsInnerEditableListViewModel.IsAlternativeMeasureUnitEqual));
                }

                NotifyPropertyChanged(nameof(ProductionOrderRowId));
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
                NotifyPropertyChanged(nameof(ShouldUseQuantityFromBomRouting));
                RefreshProductGroupsProductCategoriesViewModel();
                // The related products command depends on this id, so its can-execute is
                // re-queried.
                ProductionOrderRowRelatedProductsCommand.RaiseCanExecuteChanged();
            }
        }

        public int? DeliveryId
        {
            get => Model.DeliveryId;
            set
            {
                // Clears the group before the model update, for the same reason as in
                // PurchaseOrderRowId.
                if (!value.IsNullOrZero())
                {
                    ProductGroupId = null;
                }
                Model.DeliveryId = value;
                if (!Model.DeliveryId.IsNullOrZero())
                {
                    using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    ProductGroupId = dbContext.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;
                    UpdateMeasureUnits();

                    // A delivery may carry a production order row onto the entity, so the
                    // production order row list is reselected to show it.
                    if (!Model.Entity.ProductionOrderRowId.IsNullOrZero())
                    {
                        ProductionOrderRowsSearchListViewModel.SetSelectedModel(Model.Entity.ProductionOrderRowId.GetValueOrDefault());
                    }
                    InboundProductTransactionRowPalletsInnerEditableListViewModel.NotifyPropertyChanged(nameof(InboundProductTransactionRowPalletsInnerEditableListViewModel.IsAlternativeMeasureUnitEqual));
                }

                NotifyPropertyChanged(nameof(DeliveryId));
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
                NotifyPropertyChanged(nameof(ShouldUseQuantityFromBomRouting));
                RefreshProductGroupsProductCategoriesViewModel();
            }
        }

        public int ProductId
        {
            get => Model.ProductId;
            set
            {
                // Model, units, status visibility, cost centers and catalog price change only when
                // the id actually changes.
                if (Model.ProductId != value)
                {
                    Model.ProductId = value;

                    // A cleared product (0) skips the unit and cost center refresh.
                    if (!((int?)Model.ProductId).IsNullOrZero())
                    {
                        UpdateMeasureUnits();
                        UpdateSystemStatusVisibility(Model.ProductId);
                        _manageCostCenters();
                    }

                    // The catalog price is applied only to supplier purchase transactions without
                    // a purchase order row; see
                    // ShouldSetProductIdActivePurchaseCatalogRowValuePerUnit.
                    if (ShouldSetProductIdActivePurchaseCatalogRowValuePerUnit())
                    {
                        TrySetProductIdActivePurchaseCatalogRowValuePerUnit();
                    }

                    NotifyPropertyChanged(nameof(ProductId));
                    InboundProductTransactionRowPalletsInnerEditableListViewModel.NotifyPropertyChanged(nameof(InboundProductTransactionRowPalletsInnerEditableListViewModel.IsAlternativeMeasureUnitEqual));
                }
                // These notifications run even when the id is unchanged, so re-assigning the same
                // product still refreshes quantities, ordered/delivered totals and stock.
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
                Model.NotifyPropertyChanged(nameof(Model.InvoiceMeasureUnitId));
                NotifyPropertyChanged(nameof(ShouldUseQuantityFromBomRouting));
                NotifyPropertyChanged(nameof(PurchaseOrderRowOrdered));
                NotifyPropertyChanged(nameof(PurchaseOrderRowDelivered));
                Model.NotifyPropertyChanged(nameof(Model.ProductCurrentStock));
                RefreshProductGroupsProductCategoriesViewModel();
            }
        }

        public void UpdateSystemStatusVisibility(int productId)
        {
            // Shows the system status field only for products that ProductModel classes as tool or
            // stereo.
            IsSystemStatusVisible = ProductModel.IsToolOrStereo(productId);
        }

        public bool ShouldSetProductIdActivePurchaseCatalogRowValuePerUnit()
        {
            // True only for a transaction type that refers to purchase orders with a supplier
            // account type, a row without a purchase order row, and a product set.
            return Model.InboundProductTransactionModel.TransactionTypeModel.IsReferenceIdPurchaseOrder &&
                   Model.InboundProductTransactionModel.TransactionTypeModel.IsAccountTypeIdSupplier &&
                   Model.Entity.PurchaseOrderRowId.IsNullOrZero() &&
                   !((int?)Model.Entity.ProductId).IsNullOrZero();
        }

        public void TrySetProductIdActivePurchaseCatalogRowValuePerUnit()
        {
            // Issue date is preferred; document date is used only when the issue date is null.
            var documentDate = Model.Entity.ProductTransaction.IssueDate ??
                               Model.Entity.ProductTransaction.DocumentDate;

            // SupplierId.Value throws if the transaction has no supplier, so callers check
            // ShouldSet... first.
            var purchaseOrderResult = PurchaseCatalogRowHelper.GetCatalogPrice(documentDate,
                                                                               documentDate,
                                                                               Model.Entity.ProductTransaction.SupplierId.Value,
                                                                               0,
                                                                               Model.Entity.ProductId,
                                                                               MainQuantity,
                                                                               Model.Entity.ProductTransaction.CurrencyId ?? 0);

            // No catalog entry leaves the price alone.
            if (purchaseOrderResult is null) { return; }
            // An unchanged current price ends the method early, so editing quantities repeatedly
            // does not repeat the notification.
            if (purchaseOrderResult.CurrentValuePerUnit == Model.ValuePerUnit) { return; }

            // The catalog's unit and price become the invoice unit and price, and the current
            // per-unit value becomes ValuePerUnit; RefreshAlternativeValuePerUnit then recomputes
            // the alternative value from them.
            Model.Entity.InvoiceMeasureUnitId = purchaseOrderResult.PurchaseCatalogMeasureUnitId;
            Model.Entity.InvoiceValuePerUnit = purchaseOrderResult.PurchaseCatalogValuePerUnit;
            Model.Entity.ValuePerUnit = purchaseOrderResult.CurrentValuePerUnit;
            Model.NotifyPropertyChanged(nameof(Model.ValuePerUnit));
            Model.NotifyPropertyChanged(nameof(Model.InvoiceMeasureUnitId));
            Model.NotifyPropertyChanged(nameof(Model.InvoiceValuePerUnit));
            Model.RefreshAlternativeValuePerUnit();
            // The invoice unit may be new to the combo, and its getter adds it on read.
            NotifyPropertyChanged(nameof(InvoiceMeasureUnitComboItems));

            // Tells the user that the catalog price was applied.
            NotificationAlert.NotificationAlertManager.Send(
                App.Resources.GetByKey("Default.Messages.Warning.Label"),
                App.Resources.GetByKey("InvoiceCheckProductTransactionRowsDynaReport.CatalogPrice.Label"),
                Notification.Wpf.NotificationType.Success);
        }

        public int? LinkedProductTransactionRowId
        {
            get => Model.LinkedProductTransactionRowId;
            set
            {
                // Clears the group before the model update, for the same reason as in
                // PurchaseOrderRowId.
                if (!value.IsNullOrZero())
                {
                    ProductGroupId = null;
                }
                Model.LinkedProductTransactionRowId = value;
                if (!Model.LinkedProductTransactionRowId.IsNullOrZero())
                {
                    using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    ProductGroupId = dbContext.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;
                    UpdateMeasureUnits();
                    UpdateSystemStatusVisibility(Model.ProductId);
                    InboundProductTransactionRowPalletsInnerEditableListViewModel.NotifyPropertyChanged(nameof(InboundProductTransactionRowPalletsInnerEditableListViewModel.IsAlternativeMeasureUnitEqual));
                }

                // The linked row can change product, purchase order row, production order row and
                // UDC count on the model, so all of those are re-raised.
                NotifyPropertyChanged(nameof(LinkedProductTransactionRowId));
                NotifyPropertyChanged(nameof(UdcNumber));
                NotifyPropertyChanged(nameof(ProductId));
                NotifyPropertyChanged(nameof(PurchaseOrderRowId));
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
                NotifyPropertyChanged(nameof(IsSystemStatusVisible));
                // Unlike PurchaseOrderRowId, this regenerates the packing list whether or not
                // pallets already exist, replacing the user's pallets.
                GeneratePackingList();
                RefreshProductGroupsProductCategoriesViewModel();
            }
        }

        public int? LinkedProductId
        {
            get => Model.LinkedProductId;
            set
            {
                // Raises the model's ProductCurrentStock too, so the stock shown refreshes after
                // the linked product changes.
                Model.LinkedProductId = value;
                NotifyPropertyChanged(nameof(LinkedProductId));
                Model.NotifyPropertyChanged(nameof(Model.ProductCurrentStock));
            }
        }

        public decimal MainQuantity
        {
            get => Model.MainQuantity;
            set
            {
                // Equal values do nothing, which also stops loops through two-way bindings.
                if (Model.MainQuantity != value)
                {
                    Model.MainQuantity = value;

                    // Rows with a return type skip pallet handling entirely.
                    if (!Model.Entity.ReturnType.HasValue)
                    {
                        // AreThereRelatedPallets is read twice on purpose: after
                        // LoadPalletsQuantities the second check normally finds pallets and skips
                        // regeneration, while a row with no pallets gets a fresh packing list.
                        if (AreThereRelatedPallets)
                        {
                            LoadPalletsQuantities();
                        }

                        if (!AreThereRelatedPallets) 
                        { 
                            GeneratePackingList(); 
                        }
                    }

                    // A new quantity can fall into another catalog price band, so the catalog
                    // price is re-checked.
                    if (ShouldSetProductIdActivePurchaseCatalogRowValuePerUnit())
                    {
                        TrySetProductIdActivePurchaseCatalogRowValuePerUnit();
                    }

                    NotifyPropertyChanged(nameof(MainQuantity));
                    NotifyPropertyChanged(nameof(AlternativeQuantity));
                    // Only the main quantity feeds the distribution's arrived quantity; the
                    // alternative setter only reopens the distribution.
                    CorrugatedSheetDistributionViewModel.ArrivedQuantity = Model.MainQuantity;
                    CorrugatedSheetDistributionViewModel.OpenDistribution();
                }
            }
        }

        public decimal AlternativeQuantity
        {
            get => Model.AlternativeQuantity;
            set
            {
                if (Model.AlternativeQuantity != value)
                {
                    Model.AlternativeQuantity = value;

                    // Same pallet and catalog handling as MainQuantity, triggered from the
                    // alternative unit side.
                    if (!Model.Entity.ReturnType.HasValue)
                    {
                        if (AreThereRelatedPallets)
                        {
                            LoadPalletsQuantities();
                        }

                        if (!AreThereRelatedPallets) 
                        { 
                            GeneratePackingList(); 
                        }
                    }

                    if (ShouldSetProductIdActivePurchaseCatalogRowValuePerUnit())
                    {
                        TrySetProductIdActivePurchaseCatalogRowValuePerUnit();
                    }

                    NotifyPropertyChanged(nameof(AlternativeQuantity));
                    NotifyPropertyChanged(nameof(MainQuantity));
                    CorrugatedSheetDistributionViewModel.OpenDistribution();
                }
            }
        }

        public int MainMeasureUnitId
        {
            get => Model.MainMeasureUnitId;
            set
            {
                Model.MainMeasureUnitId = value;
                // Changing a unit changes which units the invoice combo may list, so that combo is
                // rebuilt.
                UpdateInvoiceMeasureUnits();
                NotifyPropertyChanged(nameof(MainMeasureUnitId));
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
                CorrugatedSheetDistributionViewModel.OpenDistribution();
            }
        }

        public int AlternativeMeasureUnitId
        {
            get => Model.AlternativeMeasureUnitId;
            set
            {
                Model.AlternativeMeasureUnitId = value;
                UpdateInvoiceMeasureUnits();
                NotifyPropertyChanged(nameof(AlternativeMeasureUnitId));
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
                CorrugatedSheetDistributionViewModel.OpenDistribution();
            }
        }

        public int UdcNumber
        {
            get => Model.Entity.UdcNumber;
            set
            {
                // The packing list is regenerated only when the UDC count really changes, because
                // GeneratePackingList rebuilds the pallets.
                if (Model.UdcNumber != value)
                {
                    Model.UdcNumber = value;
                    GeneratePackingList();
                    NotifyPropertyChanged(nameof(UdcNumber));
                }
            }
        }

        public bool ShouldUseQuantityFromBomRouting
        {
            get => Model.ShouldUseQuantityFromBomRouting;
            set
            {
                Model.ShouldUseQuantityFromBomRouting = value;
                // Turning the option on regenerates pallets; turning it off keeps the current
                // ones.
                if (ShouldUseQuantityFromBomRouting)
                {
                    GeneratePackingList();
                }
                NotifyPropertyChanged(nameof(ShouldUseQuantityFromBomRouting));
                NotifyPropertyChanged(nameof(QuantityPerPallet));
            }
        }

        public decimal? QuantityPerPallet
        {
            get => Model.QuantityPerPallet;
            set
            {
                Model.QuantityPerPallet = value;

                // With a zero main quantity there is nothing to spread over pallets, so no packing
                // list is generated.
                if (!((decimal?)Model.MainQuantity).IsNullOrZero())
                {
                    GeneratePackingList();
                }
                NotifyPropertyChanged(nameof(QuantityPerPallet));
                // nameof(Model.UdcNumber) is "UdcNumber", which refreshes this view model's
                // UdcNumber binding.
                NotifyPropertyChanged(nameof(Model.UdcNumber));
            }
        }

        public bool CanAlterProductData
        {
            get
            {
                // Read once per window from the application settings.
                _canAlterProductData ??= AppSettings.GetValue<bool>("DepositInformations.CanAlterProductDataInPurchaseOrdersAndProductTransactions");
                return _canAlterProductData.Value;
            }
        }

        /// <summary>
        /// Reading this has side effects: besides the result, it sets whether the group, category
        /// and product selectors are enabled.
        /// </summary>
        public bool CanAlterPurchaseOrderRowData
        {
            get
            {
                // Without a purchase order row everything is editable; this path does not fill the
                // cache.
                if (Model.Entity.PurchaseOrderRowId.IsNullOrZero())
                {
                    ProductGroupsProductCategoriesViewModel.IsProductCategoryEnabled = true;
                    ProductGroupsProductCategoriesViewModel.IsProductEnabled = true;
                    ProductGroupsProductCategoriesViewModel.IsProductGroupEnabled = true;

                    return true;
                }

                // The setting and the user check run only on the first read that has a purchase
                // order row; later reads reuse the cached answer.
                if (!_canAlterPurchaseOrderRowData.HasValue)
                {
                    _canAlterPurchaseOrderRowData = AppSettings.GetValue<bool>("DepositInformations.CanAlterInboundProductTransactionRowsPurchaseOrderRowInformations");
                    // When the setting allows changes, true is cached and returned.
                    if (_canAlterPurchaseOrderRowData.Value)
                    {
                        ProductGroupsProductCategoriesViewModel.IsProductCategoryEnabled = true;
                        ProductGroupsProductCategoriesViewModel.IsProductEnabled = true;
                        ProductGroupsProductCategoriesViewModel.IsProductGroupEnabled = true;

                        return true;
                    }

                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Otherwise the current user may still change the data if a non-deleted,
                        // non-read-only secure field entry with the name below is assigned to
                        // them. Without a session the user id is 0.
                        var currentUserId = SessionHandler.CurrentSession?.UserId ?? 0;
                        _canAlterPurchaseOrderRowData = dbContext.UserSecureFields.Any(x => x.SecureField.Name.Equals("IgnoreCanAlterInboundProductTransactionRowsPurchaseOrderRowInformationsSetting")
                                                                                            && x.UserId == currentUserId
                                                                                            && !x.IsReadOnly
                                                                                            && !x.IsDeleted);
                    }
                }

                // When editing is not allowed, the selectors are disabled on every read.
                if (!_canAlterPurchaseOrderRowData.Value)
                {
                    ProductGroupsProductCategoriesViewModel.IsProductCategoryEnabled = false;
                    ProductGroupsProductCategoriesViewModel.IsProductEnabled = false;
                    ProductGroupsProductCategoriesViewModel.IsProductGroupEnabled = false;
                }

                return _canAlterPurchaseOrderRowData.Value;
            }
        }

        public decimal? PurchaseOrderRowOrdered
        {
            get
            {
                // Null when either the purchase order row or the product is missing, so the field
                // shows blank rather than 0.
                if (Model.Entity.PurchaseOrderRowId.IsNullOrZero() ||
                    ((int?)Model.Entity.ProductId).IsNullOrZero())
                {
                    return null;
                }

                // Ordered quantity comes from the main quantity of the model's purchase order row.
                return Model.PurchaseOrderRow.MainQuantity;
            }
        }

        /// <summary>
        /// Sums saved quantities only: it opens a new context, so rows edited but not yet saved in
        /// this window are not counted.
        /// </summary>
        public decimal? PurchaseOrderRowDelivered
        {
            get
            {
                if (Model.Entity.PurchaseOrderRowId.IsNullOrZero() ||
                ((int?)Model.Entity.ProductId).IsNullOrZero())
                {
                    return null;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Counts the main quantity of every non-deleted row on this purchase order row
                    // whose transaction type has the inbound treatment. DefaultIfEmpty(0) makes
                    // the sum 0 when there is none; for example, two saved inbound rows of 300 and
                    // 200 give 500.
                    var pnP = dbContext.ProductTransactionRows.Where(x => !x.IsDeleted
                                                                          && x.PurchaseOrderRowId == Model.Entity.PurchaseOrderRowId
                                                                          && x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                                                              .Select(x => x.MainQuantity)
                                                              .DefaultIfEmpty(0)
                                                              .Sum();

                    return pnP;
                }
            }
        }

        /// <summary>
        /// The price picker applies only to rows with a product and no purchase order row.
        /// </summary>
        public bool CanSeePriceSelection => Model.Entity.PurchaseOrderRowId.IsNullOrZero() &&
                                            !((int?)Model.Entity.ProductId).IsNullOrZero();

        public bool IsUDCDecimalNumberVisible
        {
            get
            {
                // Read once per window from the application settings.
                _isUDCDecimalNumberVisible ??= AppSettings.GetValue<bool>("DepositInformations.IsUDCDecimalNumberVisible");
                return _isUDCDecimalNumberVisible.Value;
            }
        }

        public DynaInboundProductTransactionRowPalletsInnerEditableListViewModel InboundProductTransactionRowPalletsInnerEditableListViewModel
        {
            get
            {
                // Built from the entity's pallet links, the shared DbContext and
                // PalletQuantityChanged as change callback. Several methods set the field to null
                // so the next read rebuilds it from the current collection.
                _inboundProductTransactionRowPalletsInnerEditableListViewModel ??= new DynaInboundProductTransactionRowPalletsInnerEditableListViewModel(
                    Model.Entity.ProductTransactionRowPallets,
                    DbContext,
                    Model.Entity,
                    PalletQuantityChanged);

                return _inboundProductTransactionRowPalletsInnerEditableListViewModel;
            }
        }

        public bool AreThereRelatedPallets
        {
            get
            {
                // Reading this also disables the group and product selectors while pallets exist.
                // It counts every entry in the collection without looking at IsDeleted, unlike
                // TotalPalletQuantity.
                var result = Model.Entity.ProductTransactionRowPallets.Any();
                ProductGroupsProductCategoriesViewModel.IsProductGroupEnabled = !result;
                ProductGroupsProductCategoriesViewModel.IsProductEnabled = !result;
                return result;
            }
        }

        /// <summary>
        /// True when the row's main quantity equals the sum of its non-deleted pallets;
        /// CanCopyPalletQuantity is its negation.
        /// </summary>
        public bool IsTotalQuantityAligned => Model.Entity.MainQuantity == TotalPalletQuantity;

        /// <summary>
        /// Sums item view models, not entities, so a pallet counts only once it has been added to
        /// the list view model; deleted links are skipped.
        /// </summary>
        public decimal TotalPalletQuantity =>
            InboundProductTransactionRowPalletsInnerEditableListViewModel.InboundProductTransactionRowPalletCollectionItemViewModels
                .Where(x => !x.Model.Entity.IsDeleted)
                .Sum(x => x.Model.Entity.Quantity);


        /// <summary>
        /// Created with the row model and a callback that refreshes both quantity bindings when the
        /// distribution changes them.
        /// </summary>
        public CorrugatedSheetDistributionViewModel CorrugatedSheetDistributionViewModel => _corrugatedSheetDistributionViewModel ??= new CorrugatedSheetDistributionViewModel(Model, () =>
        {
            NotifyPropertyChanged(nameof(MainQuantity));
            NotifyPropertyChanged(nameof(AlternativeQuantity));
        });

        #endregion

        #region Constructors

        public DynaInboundProductTransactionRowAddViewModel(BaseInnerEditableListViewModel<DynaInboundProductTransactionRowModel, ProductTransactionRow> innerEditableListViewModel, DynaInboundProductTransactionRowModel model) : base(innerEditableListViewModel, model)
        {
            // Loads the parent transaction with its rows into the shared DbContext before
            // InitializeProperties, because most getters here read
            // Model.Entity.ProductTransaction; First throws if the transaction id does not exist.
            Model.Entity.ProductTransaction = DbContext.ProductTransactions.Include(nameof(Model.Entity.ProductTransaction.ProductTransactionRows)).First(x => x.Id == Model.Entity.ProductTransactionId);
            Model.InitializeProperties();
        }
        #endregion

        /// <summary>
        /// Called on each validation tick to re-query the can-execute state of commands whose
        /// conditions change without a notification reaching them.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            CorrugatedSheetDistributionViewModel.DistributeCommand.RaiseCanExecuteChanged();
            ProductionOrderRowRelatedProductsCommand.RaiseCanExecuteChanged();
            PriceSelectionCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Uses the product's cost centers: exactly one is assigned to the row, and with one or
        /// more the cost center list is restricted to them. Every call appends another filter to
        /// the search list.
        /// </summary>
        private void _manageCostCenters()
        {
            // ProductId here is the view model getter, so it filters by the product the model
            // holds at call time.
            var productCostCenters = DbContext.ProductCostCenters.Where(x => !x.IsDeleted && x.ProductId == ProductId).Select(x => x.CostCenterId).ToList();
            if (productCostCenters.Any())
            {
                // With two or more candidates the user must choose; the current cost center is
                // left unchanged.
                if (productCostCenters.Count == 1)
                {
                    Model.Entity.CostCenterId = productCostCenters.FirstOrDefault();
                }
                CostCentersSearchListViewModel.DefaultWhereExpressions.Add(x => productCostCenters.Contains(x.Id));
            }
        }

        /// <summary>
        /// Adds one row per passive charge of the saved row's purchase order row. The work runs
        /// through Task.Run, and SaveAsync calls SaveChanges right after it.
        /// </summary>
        private async Task _managePassiveCharges(DynaInboundProductTransactionRowModel rowModel)
        {
            await Task.Run(() =>
            {
                var passiveCharges = DbContext.PassiveCharges.Where(x => !x.IsDeleted &&
                x.PurchaseOrderRowId == rowModel.Entity.PurchaseOrderRowId).ToList();
                if (passiveCharges.Any())
                {
                    foreach (var passiveCharge in passiveCharges)
                    {
                        // A charge already linked to a row in the list (same PassiveChargeId) is
                        // skipped, so saving again does not duplicate it.
                        if (!SourceInnerEditableListViewModel.ModelsList.Where(x => x.Entity.PassiveChargeId == passiveCharge.Id).Any())
                        {
                            using var row = new DynaInboundProductTransactionRowModel(new ProductTransactionRow());
                            row.Entity.ProductTransaction = rowModel.Entity.ProductTransaction;
                            row.Entity.ProductTransactionId = rowModel.Entity.ProductTransactionId;
                            // RowNumber 0 is set on every generated row.
                            row.Entity.RowNumber = 0;
                            row.Entity.PassiveChargeId = passiveCharge.Id;
                            // Set through the model so its product-related logic runs, while
                            // descriptions and discounts go on the entity directly.
                            row.ProductId = passiveCharge.ProductId;
                            row.Entity.Description1 = passiveCharge.Description1;
                            row.Entity.Description2 = passiveCharge.Description2;
                            row.Entity.Description3 = passiveCharge.Description3;
                            row.Entity.Discount1 = passiveCharge.Discount1;
                            row.Entity.Discount2 = passiveCharge.Discount2;
                            row.MainQuantity = passiveCharge.Quantity;
                            row.ValuePerUnit = passiveCharge.Price;
                            // The charge price is used both as the per-unit value and as the
                            // invoice price.
                            row.InvoiceValuePerUnit = passiveCharge.Price;
                            // A charge row that fails validation is dropped without notice.
                            if (row.Validate())
                            {
                                row.Save(DbContext);
                            }
                        }
                    }
                }
            });
        }

        #region Methods

        /// <summary>
        ///     Indica se è possibile aprire i prodotti correlati alla riga ordine di produzione
        /// </summary>
        public bool CanOpenProductionOrderRowRelatedProducts()
        {
            // Requires a production order row and no pallets, since choosing another product would
            // conflict with existing pallets.
            return !Model.Entity.ProductionOrderRowId.IsNullOrZero() && !AreThereRelatedPallets;
        }

        /// <summary>
        ///     Apre i prodotti correlati alla riga ordine di produzione
        /// </summary>
        public void OpenProductionOrderRowRelatedProducts()
        {
            // The picker lists products related to the row's production order row and shares the
            // window's DbContext.
            var advancedSearch = new ProductionOrderRowProductsPicker(Model.Entity.ProductionOrderRowId.GetValueOrDefault(), DbContext);
            Child window = new(advancedSearch)
            {
                contentControl =
                {
                    DataContext = this
                },
                ShowMaxRestoreButton = false,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Normal
            };
            // The callback runs after the dialog closes and does nothing when no product was
            // picked.
            WindowsManager.OpenWindowDialogNoDispose(window, "Entities.ProductionOrderRowProductsPicker.Title.Label", () =>
            {
                var product = (advancedSearch.DataContext as ProductionOrderRowProductsPickerViewModel).SelectedModel;
                if (product != null)
                {
                    // Group and category are cleared first, so the group setter does not deselect
                    // the new product, and are then re-read from it.
                    ProductGroupId = null;
                    Model.Entity.ProductCategoryId = null;
                    // Goes through the ProductId setter, so units, status visibility, cost centers
                    // and catalog price follow the picked product.
                    ProductId = product.Entity.Id;
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        ProductGroupId = dbContext.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;
                    }
                    RefreshProductGroupsProductCategoriesViewModel();
                }
            });
        }

        /// <summary>
        ///     Indica se è possibile aprire la selezione del prezzo
        /// </summary>
        public bool CanOpenPriceSelection()
        {
            // Also raises CanSeePriceSelection, so the button's visibility follows the command's
            // state on each re-query.
            NotifyPropertyChanged(nameof(CanSeePriceSelection));
            return CanSeePriceSelection;
        }

        /// <summary>
        ///     Apre la selezione del prezzo
        /// </summary>
        public void OpenPriceSelection()
        {
            // The picker works on the entity and the model's price decimals.
            var viewModel = new DynaInboundProductTransactionRowPriceSelectionViewModel(Model.Entity, Model.ParsedPriceDecimalsNumber);
            Child window = new(new DynaInboundProductTransactionRowPriceSelection
            {
                DataContext = viewModel
            })
            {
                SizeToContent = SizeToContent.WidthAndHeight
            };
            // On confirmation the chosen unit and price become the invoice unit and invoice price,
            // and the alternative value per unit is recomputed from them.
            WindowsManager.OpenWindowDialog(window, Window, "Orders.PriceSelection.Title.Label", () =>
            {
                Model.Entity.InvoiceMeasureUnitId = viewModel.MeasureUnitId;
                Model.Entity.InvoiceValuePerUnit = viewModel.Price;
                Model.NotifyPropertyChanged(nameof(Model.ValuePerUnit));
                Model.NotifyPropertyChanged(nameof(Model.InvoiceMeasureUnitId));
                Model.NotifyPropertyChanged(nameof(Model.InvoiceValuePerUnit));
                Model.RefreshAlternativeValuePerUnit();
                NotifyPropertyChanged(nameof(InvoiceMeasureUnitComboItems));
            });
        }

        /// <summary>
        /// Callback of the pallet list view model, invoked when a pallet quantity changes; it
        /// refreshes the totals, the alignment flag and the copy command.
        /// </summary>
        public void PalletQuantityChanged()
        {
            NotifyPropertyChanged(nameof(TotalPalletQuantity));
            NotifyPropertyChanged(nameof(AreThereRelatedPallets));
            NotifyPropertyChanged(nameof(IsTotalQuantityAligned));
            CopyPalletQuantityCommand.RaiseCanExecuteChanged();
        }

        public void UpdateMeasureUnits()
        {
            // Nulling the cache makes the next read of MeasureUnitComboItems query the units again
            // for the current product.
            _measureUnitComboItems = null;
            NotifyPropertyChanged(nameof(MeasureUnitComboItems));
            NotifyPropertyChanged(nameof(MainMeasureUnitId));
            NotifyPropertyChanged(nameof(AlternativeMeasureUnitId));
            // The invoice units depend on the main and alternative units, so they are rebuilt as
            // well.
            UpdateInvoiceMeasureUnits();
        }

        public void UpdateInvoiceMeasureUnits()
        {
            // The next read rebuilds the dictionary, and the invoice unit id is re-raised so the
            // combo re-selects it.
            _invoiceMeasureUnitComboItems = null;
            NotifyPropertyChanged(nameof(InvoiceMeasureUnitComboItems));
            Model.NotifyPropertyChanged(nameof(Model.InvoiceMeasureUnitId));
        }

        public void GeneratePackingList()
        {
            // The model rebuilds the pallets in the shared DbContext from the current quantities
            // and UDC settings.
            Model.GeneratePackingList(DbContext);
            NotifyPropertyChanged(nameof(UdcNumber));
            // The old list view model still wraps the previous pallets, so it is dropped and
            // rebuilt on the next read.
            _inboundProductTransactionRowPalletsInnerEditableListViewModel = null;
            NotifyPropertyChanged(nameof(InboundProductTransactionRowPalletsInnerEditableListViewModel));
            PalletQuantityChanged();
        }

        /// <summary>
        /// Adds one pallet to the row: an empty one, or with loadRest one holding the missing
        /// quantity.
        /// </summary>
        public void AddPallet(bool loadRest = false)
        {
            // Rest is main quantity minus the pallet total, never below 0: 1000 with 750 on
            // pallets gives 250, and 1000 with 1200 gives 0.
            var quantity = loadRest ? Math.Max(Model.Entity.MainQuantity - TotalPalletQuantity, 0) : 0;
            Model.AddPallet(quantity, out var productTransactionRowPallet);

            // The item view model is appended by hand; First requires the list view model's
            // ModelsList to already hold a model for the new link.
            InboundProductTransactionRowPalletsInnerEditableListViewModel.InboundProductTransactionRowPalletCollectionItemViewModels
                .Add(new DynaInboundProductTransactionRowPalletCollectionItemViewModel(
                    InboundProductTransactionRowPalletsInnerEditableListViewModel.ModelsList.First(x => x.Entity == productTransactionRowPallet),
                    InboundProductTransactionRowPalletsInnerEditableListViewModel.Window,
                    InboundProductTransactionRowPalletsInnerEditableListViewModel.DbContext,
                    InboundProductTransactionRowPalletsInnerEditableListViewModel));

            NotifyPropertyChanged(nameof(UdcNumber));
            NotifyPropertyChanged(nameof(TotalPalletQuantity));
            NotifyPropertyChanged(nameof(IsTotalQuantityAligned));
            CopyPalletQuantityCommand.RaiseCanExecuteChanged();
        }

        public bool CanPreAddPallet()
        {
            // Pre-pallets are found through the purchase order row, so without one the command is
            // disabled.
            if (Model.Entity.PurchaseOrderRowId.IsNullOrZero())
            {
                return false;
            }

            // A zero id means no pre-pallets transaction type is configured.
            var transactionTypeId = TransformationHelpers.GetPrePalletsTransactionTypeId(DbContext);
            if (((int?)transactionTypeId).IsNullOrZero())
            {
                return false;
            }

            // Enabled only if a non-deleted row of that type exists for the same purchase order
            // row and product.
            var canPreAddPallet = DbContext.ProductTransactionRows
                                       .Where(x => x.ProductTransaction.TransactionTypeId == transactionTypeId)
                                       .Where(x => !x.IsDeleted)
                                       .Where(x => x.PurchaseOrderRowId != null && x.PurchaseOrderRowId == Model.Entity.PurchaseOrderRowId)
                                       .Where(x => x.ProductId == Model.Entity.ProductId)
                                       .Any();

            return canPreAddPallet;
        }

        public async Task PreAddPallet()
        {
            // Returns without changes when no pre-pallets transaction type is configured.
            var transactionTypeId = TransformationHelpers.GetPrePalletsTransactionTypeId(DbContext);
            if (((int?)transactionTypeId).IsNullOrZero())
            {
                return;
            }

            // Collects the non-deleted pallet links of the matching rows, with their row and
            // pallet location loaded for the selection dialog.
            var productTransactionRowPallets = DbContext.ProductTransactionRows
                                                        .Where(x => x.ProductTransaction.TransactionTypeId == transactionTypeId)
                                                        .Where(x => !x.IsDeleted)
                                                        .Where(x => x.PurchaseOrderRowId != null && x.PurchaseOrderRowId == Model.Entity.PurchaseOrderRowId)
                                                        .Where(x => x.ProductId == Model.Entity.ProductId)
                                                        .SelectMany(x => x.ProductTransactionRowPallets)
                                                        .Where(x => !x.IsDeleted)
                                                        .Include(x => x.ProductTransactionRow)
                                                        .Include(x => x.Pallet.DepositLocation)
                                                        .ToList();

            // The user picks which of these pallets to bring onto this row; the helper returns the
            // chosen ones.
            var preAddPallets = await InboundProductTransactionRowPrePalletSelectionHelper.SelectPreAddPallets(productTransactionRowPallets, Window);

            foreach (var preAddPallet in preAddPallets)
            {
                // AddExistentPallet links the already existing pallet to this row instead of
                // creating a new one.
                Model.AddExistentPallet(DbContext, preAddPallet, out var productTransactionRowPallet);

                InboundProductTransactionRowPalletsInnerEditableListViewModel.InboundProductTransactionRowPalletCollectionItemViewModels
                    .Add(new DynaInboundProductTransactionRowPalletCollectionItemViewModel(
                        InboundProductTransactionRowPalletsInnerEditableListViewModel.ModelsList.First(x => x.Entity == productTransactionRowPallet),
                        InboundProductTransactionRowPalletsInnerEditableListViewModel.Window,
                        InboundProductTransactionRowPalletsInnerEditableListViewModel.DbContext,
                        InboundProductTransactionRowPalletsInnerEditableListViewModel));
            }

            NotifyPropertyChanged(nameof(UdcNumber));
            NotifyPropertyChanged(nameof(TotalPalletQuantity));
            NotifyPropertyChanged(nameof(IsTotalQuantityAligned));
            CopyPalletQuantityCommand.RaiseCanExecuteChanged();

            // After the additions the main quantity follows the pallet total when the two differ.
            if (CanCopyPalletQuantity())
            {
                CopyPalletQuantity();
            }
        }

        public bool CanRemovePallet(DynaInboundProductTransactionRowPalletModel rowPalletModel)
        {
            if (rowPalletModel is null) 
            { 
                return false; 
            }
            
            // Pallets with later movements cannot be removed from this row.
            return !rowPalletModel.HasLaterMovements;
        }

        public void RemovePallet(DynaInboundProductTransactionRowPalletModel productTransactionRowPalletModel)
        {
            // The item view model is removed first, and First throws if the grid does not hold one
            // for this pallet.
            InboundProductTransactionRowPalletsInnerEditableListViewModel.InboundProductTransactionRowPalletCollectionItemViewModels.Remove(
                InboundProductTransactionRowPalletsInnerEditableListViewModel.InboundProductTransactionRowPalletCollectionItemViewModels.First(x => x.Model.Entity == productTransactionRowPalletModel.Entity));

            // The model then removes the link through the list view model's DbContext.
            Model.RemovePallet(productTransactionRowPalletModel.Entity, InboundProductTransactionRowPalletsInnerEditableListViewModel.DbContext);
            NotifyPropertyChanged(nameof(TotalPalletQuantity));
            NotifyPropertyChanged(nameof(UdcNumber));
            NotifyPropertyChanged(nameof(IsTotalQuantityAligned));
            CopyPalletQuantityCommand.RaiseCanExecuteChanged();
        }

        public void LoadPalletsQuantities()
        {
            // When the count of non-deleted pallets differs from UdcNumber, the packing list is
            // regenerated first. For example, UdcNumber 5 with 3 pallets rebuilds 5 before
            // quantities are spread.
            if (Model.Entity.ProductTransactionRowPallets.Count(x => !x.IsDeleted) != Model.Entity.UdcNumber)
            {
                GeneratePackingList();
            }

            // Load Pallet quantities
            Model.LoadPalletsQuantities((ProductTransactionRowPallet productTransactionRowPallet) =>
            {
                // Called by the model once per pallet whose quantity it set; First requires that
                // pallet to already have an item view model.
                var viewModel = InboundProductTransactionRowPalletsInnerEditableListViewModel.InboundProductTransactionRowPalletCollectionItemViewModels.First(x => x.Model.Entity == productTransactionRowPallet);
                viewModel.NotifyPropertyChanged(nameof(viewModel.Quantity));
            });

            PalletQuantityChanged();
        }

        public bool CanCopyPalletQuantity()
        {
            // Copying makes sense only while the row and the pallet total differ.
            return !IsTotalQuantityAligned;
        }

        public void CopyPalletQuantity()
        {
            // Invoice alignment is read before the main quantity changes, so the invoice quantity
            // follows only if it matched before. For example, main 1000 with invoice 1000 and
            // pallets totalling 1200 moves both to 1200; an invoice of 950 stays 950.
            var isInvoiceQuantityAligned = Model.IsInvoiceQuantityAligned;
            // The pallet total becomes the main quantity, and the alternative quantity is then
            // converted from it.
            Model.Entity.MainQuantity = TotalPalletQuantity;
            Model.FromMainQuantityToAlternativeQuantity();
            Model.FromMainQuantityToInvoiceQuantity(isInvoiceQuantityAligned);
            NotifyPropertyChanged(nameof(IsTotalQuantityAligned));
            NotifyPropertyChanged(nameof(MainQuantity));
            NotifyPropertyChanged(nameof(AlternativeQuantity));
            // Raised on the entity under the name "InvoiceQuantity".
            Model.Entity.NotifyPropertyChanged(nameof(Model.InvoiceQuantity));
            CopyPalletQuantityCommand.RaiseCanExecuteChanged();
        }
        #endregion

        /// <summary>
        /// Saves the row, or the distributed rows, and then runs the follow-up steps for each saved
        /// row; it returns false when a save fails.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // The tool or stereo system status is read before saving so a change can be detected
            // later. If the product has both, the stereo value wins because it is assigned last.
            int? oldSystemStatus = null;
            var tool = DbContext.Tools.Where(x => x.ProductId == Model.ProductId).FirstOrDefault();
            var stereo = DbContext.StereoDefinitions.Where(x => x.ProductId == Model.ProductId).FirstOrDefault();
            if (tool != null)
            {
                oldSystemStatus = tool.SystemStatusId;
            }
            if (stereo != null)
            {
                oldSystemStatus = stereo.SystemStatusId;
            }
            var transactionRow = new List<ProductTransactionRow>();

            // With an active corrugated sheet distribution the distribution saves several rows;
            // otherwise the single model is saved. A null result from either stops the save with
            // an error notification.
            if (CorrugatedSheetDistributionViewModel.MustManageDistribution)
            {
                transactionRow = CorrugatedSheetDistributionViewModel.SaveMany(DbContext);
                if (transactionRow is null)
                {
                    NotificationAlert.NotificationAlertManager.Send("", Resources.Default_Messages_SaveError_Snackbar, Notification.Wpf.NotificationType.Error);
                    return false;
                }
            }
            else
            {
                var single = Model.Save(DbContext);
                if (single is null)
                {
                    NotificationAlert.NotificationAlertManager.Send("", Resources.Default_Messages_SaveError_Snackbar, Notification.Wpf.NotificationType.Error);
                    return false;
                }
                transactionRow.Add(single);
            }

            // Each saved entity is wrapped in a fresh model for the follow-up steps.
            foreach (var rowModel in transactionRow.Select(x => new DynaInboundProductTransactionRowModel(x)))
            {
                // Passive charges apply only to rows tied to a purchase order row.
                if (rowModel.Entity.PurchaseOrderRowId != null)
                {
                    await _managePassiveCharges(rowModel);
                }

                // Under this customization a row is marked suspended when the transaction has no
                // other non-deleted row besides it.
                if (CustomizedCode.IsVellalor())
                {
                    var areThereOtherFinishedGoodRows = !DbContext.ProductTransactionRows.Any(x => x.ProductTransactionId == rowModel.Entity.ProductTransactionId &&
                                                                                               x.Id != rowModel.Entity.Id &&
                                                                                               !x.IsDeleted);
                    if (areThereOtherFinishedGoodRows)
                    {
                        rowModel.Entity.IsSuspended = true;
                    }
                }

                // Commits the row, the suspension flag and any passive charge rows; a result of -1
                // stops with false.
                var firstSave = DbContext.SaveChanges();
                if (firstSave == -1)
                {
                    return false;
                }

                // Tool and stereo rows with a status show the product's linked BOMs, if any, and
                // wait until that window is closed.
                if (!rowModel.Entity.SystemStatusId.IsNullOrZero() && ProductModel.IsToolOrStereo(rowModel.ProductId))
                {
                    using (var productModel = new ProductModel(rowModel.ProductId, DbContext))
                    {
                        if (productModel.BomsRecapModels.Any())
                        {
                            await _promptLinkedBoms(productModel);
                        }
                    }

                    // Under this customization, a status different from the one read before saving
                    // may be reported by mail.
                    if (CustomizedCode.IsFentenia() && !oldSystemStatus.IsNullOrZero() && rowModel.Entity.SystemStatusId != oldSystemStatus)
                    {
                        var newSystemStatus = DbContext.SystemStatus.Where(x => x.Id == rowModel.Entity.SystemStatusId).FirstOrDefault();
                        var productCode = DbContext.Products.Where(x => x.Id == rowModel.ProductId).Select(x => x.Code).FirstOrDefault();
                        // newSystemStatus comes from FirstOrDefault; it is null when the row has
                        // no status, and then no mail is offered.
                        if (newSystemStatus != null && newSystemStatus.ShouldNotify)
                        {
                            // The mail is prefilled with the product code and new status
                            // description and opened in a window for the user to send; it records
                            // the transaction row's entity name and id as its source.
                            using var email = new EmailModel(null, null, null, 0)
                            {
                                Entity =
                                {
                                    Subject = App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationTitle.Label"),
                                    Body = string.Format(App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationBody.Label"), productCode, newSystemStatus.Description)
                                },
                                PdfTemplateName = string.Empty,
                                FromEntityName = nameof(ProductTransaction),
                                FromTableRecordId = Model.Entity.Id
                            };
                            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(new MailWindow(email), Window, Resources.Emails_EmailSend_Title_Label);
                        }
                    }
                }
                
                // For a return that carries a production order row, the user is asked whether to
                // reopen the matching sales order row.
                if (rowModel.InboundProductTransactionModel.TransactionTypeModel.Entity.IsReturn &&
                    !rowModel.Entity.ProductionOrderRowId.IsNullOrZero())
                {
                    var productionOrderRow = DbContext.ProductionOrderRows.FirstOrDefault(x => x.Id == rowModel.Entity.ProductionOrderRowId);
                    // The sales order row is matched in a locked order whose id equals the
                    // production order row's ProductionOrderId and has the same row number; it is
                    // null when none matches.
                    var salesOrderRow = DbContext.SalesOrderRows.FirstOrDefault(x => !x.IsDeleted && x.Order.IsLocked && x.Order.Id == productionOrderRow.ProductionOrderId && x.RowNumber == productionOrderRow.RowNumber);

                    // Falls back to the application's main window when this view model has none.
                    var currentWindow = Window ?? Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow;
                    var okNo = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
                    {
                        AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                        NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                        DialogResultOnCancel = MahApps.Metro.Controls.Dialogs.MessageDialogResult.Negative
                    };
                    // Cancelling the dialog counts as No.
                    var result = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(currentWindow,
                                                                                                     Resources.Views_MainWindow_Menu_Items_ReturnsManager_Text,
                                            App.Resources.GetByKey("Entities.InboundProductTransactionRow.Properties.ShouldReopenSalesOrderRow"),
                                                                                                     MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative,
                                                                                                     okNo);
                    if (result == MahApps.Metro.Controls.Dialogs.MessageDialogResult.Affirmative)
                    {
                        // Only a sales order row that is closed is reopened and saved; otherwise
                        // Yes changes nothing.
                        if (salesOrderRow is not null && salesOrderRow.IsClosed)
                        {
                            salesOrderRow.IsClosed = false;
                            DbContext.SaveChanges();
                        }
                    }
                }

                // Subcontractor load, unload and waste handling run in this order for every saved
                // row, using the saved row id.
                await InboundProductTransactionRowSubContractorHelpers.HandleCreateSubContractorLoad(rowModel.Entity.Id, DbContext);
                await InboundProductTransactionRowSubContractorHelpers.HandleCreateSubContractorUnload(rowModel.Entity.Id, DbContext);
                await InboundProductTransactionRowSubContractorHelpers.HandleSubContractorWaste(rowModel.Entity, DbContext, Window);
                // With tray assembly and UDC handling on, a row without a production order row can
                // get one from a newly built order.
                if (TrayAssemblyHelper.IsTrayAssembly && rowModel.Entity.ProductionOrderRowId.IsNullOrZero() && TrayAssemblyHelper.IsUdcHandled)
                {
                    var productionOrderRowId = await _buildTrayAssemblyOriginalOrder(rowModel);
                    if (!((int?)productionOrderRowId).IsNullOrZero())
                    {
                        rowModel.Entity.ProductionOrderRowId = productionOrderRowId;
                        // The purchase order row is then linked to the same production order row.
                        if (!Model.Entity.PurchaseOrderRowId.IsNullOrZero())
                        {
                            var purchaseOrderRow = DbContext.PurchaseOrderRows.FirstOrDefault(x => x.Id == Model.Entity.PurchaseOrderRowId);
                            purchaseOrderRow.ProductionOrderRowId = productionOrderRowId;
                        }
                        DbContext.SaveChanges();
                    }
                }
            }
            // Reloads the transaction's row collection into the list's context so the list shows
            // the rows just written, including distributed and passive charge rows.
            SourceInnerEditableListViewModel.DbContext.Entry(((DynaInboundProductTransactionRowsInnerEditableListViewModel)SourceInnerEditableListViewModel).InboundProductTransactionModel.Entity).Collection(x => x.ProductTransactionRows).Load();
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }
        /// <summary>
        /// Builds a production order from the product's BOM after the user agrees, and returns the
        /// id of its production order row for the product; 0 means nothing was created.
        /// </summary>
        private async Task<int> _buildTrayAssemblyOriginalOrder(DynaInboundProductTransactionRowModel rowModel)
        {
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            // The product's own non-deleted BOM is preferred; otherwise the first BOM that uses
            // the product as a component is taken.
            var bomId = await dbContext.Boms.Where(x => x.ProductId == rowModel.Entity.ProductId && !x.IsDeleted).Select(x => x.Id).DefaultIfEmpty(0).FirstOrDefaultAsync();
            if (((int?)bomId).IsNullOrZero())
            {
                bomId = await dbContext.BomComponents.Where(x => x.ProductId == rowModel.Entity.ProductId && x.BomId != null && !x.IsDeleted).Select(x => x.BomId ?? 0).DefaultIfEmpty(0).FirstOrDefaultAsync();
            }
            if (((int?)bomId).IsNullOrZero()) { return 0; }
            var messageBoxSettings = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
            };
            // Any answer other than Yes returns 0 without creating an order.
            if (await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(Window, App.Resources.GetByKey("Dialogs.CreateOrder.Message.Text"), string.Empty, MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative, messageBoxSettings) != MahApps.Metro.Controls.Dialogs.MessageDialogResult.Affirmative) { return 0; }
            var documentNumber = string.Empty;
            // Asks again until a non-empty document number is typed; cancelling returns null,
            // which ends with 0.
            while (string.IsNullOrEmpty(documentNumber))
            {
                documentNumber = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowInputAsync(Window, ERP.Core.Properties.Resources.Entities_Order_Properties_DocumentNumber_Label, string.Empty);
                if (documentNumber is null) { return 0; }
            }
            // The order is created and saved on a worker thread through the context opened at the
            // top of this method.
            return await Task.Run(() =>
            {
                // The order quantity is the purchase order row's main quantity, or 0 when the row
                // has no purchase order row.
                using (var bomModel = new BomModel(bomId, dbContext, BomModel.DefaultIncludes))
                using (var order = Core.Models.BomModel.CreateOrder(bomModel, dbContext, null, !Model.Entity.PurchaseOrderRowId.IsNullOrZero() ? dbContext.PurchaseOrderRows.Where(x => x.Id == Model.Entity.PurchaseOrderRowId).Select(x => x.MainQuantity).FirstOrDefault() : 0))
                {
                    order.Entity.TypeId = OrderModel.FoldingCartonBoxesOrderId;
                    order.Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
                    order.Entity.InvoiceCustomerId = rowModel.InboundProductTransactionModel.Entity.CustomerId;
                    // The new order keeps its production rows but has no sales rows, is left
                    // unlocked and carries the typed document number.
                    order.Entity.SalesOrderRows.Clear();
                    order.Entity.IsLocked = false;
                    order.Entity.DocumentNumber = documentNumber;
                    // Every production order row of the new order is marked closed before saving.
                    foreach (var productionOrderRow in order.Entity.ProductionOrderRows)
                    {
                        productionOrderRow.IsClosed = true;
                    }
                    order.SaveMany(dbContext, true, null, true);
                    // Returns the saved production order row for the BOM's product; Id != 0 skips
                    // rows that were not saved, and DefaultIfEmpty gives 0 when none matches.
                    return order.Entity.ProductionOrderRows.Where(x => x.ProductId == bomModel.Entity.ProductId && x.Id != 0).Select(x => x.Id).DefaultIfEmpty(0).FirstOrDefault();
                }
            });
        }

        /// <summary>
        /// Shows the product's BOM recap and completes only after its window is closed, so
        /// SaveAsync waits for the user.
        /// </summary>
        private async Task _promptLinkedBoms(ProductModel productModel)
        {
            // Starts at 0 with a maximum of 1, so WaitAsync blocks until the Closed handler
            // releases it once.
            var signal = new System.Threading.SemaphoreSlim(0, 1);
            // The window is created on the UI dispatcher, so this can run even when the caller is
            // not on the UI thread.
            await System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var window = new Child(new UserControls.ProductBomsRecap.ProductBomsRecapView { DataContext = new ViewModels.ProductBomsRecap.ProductBomsRecapViewModel(productModel.BomsRecapModels) })
                {
                    ShowMaxRestoreButton = false,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    WindowState = WindowState.Normal
                };
                window.SetStaticDimensions(800, 800);
                window.Closed += (o, e) =>
                {
                    signal.Release();
                };
                WindowsManager.OpenWindowDialog(window, Window, "Products.ProductBomsRecap.Title.Label");
            });
            await signal.WaitAsync();
        }
    }
}
