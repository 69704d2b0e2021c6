/*
 * Supports adding or editing one outbound product transaction row. This part of the class builds
 * commands and search-list view models lazily, on first read, and caches them in backing fields.
 * Each search list gets default filters taken from the row's parent transaction: its supplier,
 * customer, holder deposit and transaction type. Model.Entity and its ProductTransaction must
 * therefore be set before these properties are first read. The two product-group setters clear a
 * product selection that no longer fits the chosen group. Ghost pallet generation records the ids
 * it creates in a list that the rest of the class can read.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Deliveries;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaTransformationProductTransactionRows;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Core.ViewModels.ProductTransactionReasons;
using ERP.Core.ViewModels.QuoteRows;
using ERP.Core.ViewModels.SalesOrderRows;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels.Products;
using System.Windows.Media.Imaging;
using Notification.Wpf;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaOutboundProductTransactionRows
{
    /// <summary>
    /// View model per l'aggiunta/modifica de una riga transazione di prodotti in uscita
    /// </summary>
    public partial class DynaOutboundProductTransactionRowAddViewModel : BaseAddViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow>
    {
        #region Commands
        /// <summary>
        /// Backing field for the command below. It stays null until the first get, and the same
        /// instance is returned from then on.
        /// </summary>
        private DelegateCommand _productionOrderRowRelatedProductsCommand;
        /// <summary>
        /// Command per l'apertura dei prodotti correlati della riga ordine produzione
        /// </summary>
        public DelegateCommand ProductionOrderRowRelatedProductsCommand
        {
            get
            {
                // The command parameter is ignored by both delegates. Execution and the
                // can-execute check depend only on view-model state.
                if (_productionOrderRowRelatedProductsCommand == null)
                    _productionOrderRowRelatedProductsCommand = new DelegateCommand(param => OpenProductionOrderRowRelatedProducts(), param => CanOpenProductionOrderRowRelatedProducts());
                return _productionOrderRowRelatedProductsCommand;
            }
        }
        private DelegateCommand _priceSelectionCommand;
        /// <summary>
        /// Command x l'apertura del listino
        /// </summary>
        public DelegateCommand PriceSelectionCommand
        {
            get
            {
                if (_priceSelectionCommand == null)
                {
                    // Both the open and the can-open logic live in the OpenPriceSelection and
                    // CanOpenPriceSelection methods. The getter only wires them up once.
                    _priceSelectionCommand = new DelegateCommand(param => OpenPriceSelection(), param => CanOpenPriceSelection());
                }
                return _priceSelectionCommand;
            }
        }
        private DelegateCommand _generateGhostPalletsCommand;
        /// <summary>
        /// Comando che genera i pallets Fantasma
        /// </summary>
        public DelegateCommand GenerateGhostPalletsCommand
        {
            get
            {
                // The execute delegate calls the async GenerateGhostPallets, and the command
                // parameter is ignored.
                if (_generateGhostPalletsCommand == null)
                    _generateGhostPalletsCommand = new DelegateCommand(param => GenerateGhostPallets(), param => CanGenerateGhostPallets());
                return _generateGhostPalletsCommand;
            }
        }
        /// <summary>
        /// Chack generazion pallets fantasma
        /// </summary>
        /// <returns></returns>
        private bool CanGenerateGhostPallets()
        {
            // Generating ghost pallets is always allowed, so the command is never disabled by this
            // check.
            return true;
        }
        /// <summary>
        /// Metodo che genera i pallets fantasma
        /// </summary>
        private async Task GenerateGhostPallets()
        {
            // The helper receives the row entity, a callback that reloads the pallet list, and the
            // window. It returns the id of a new row, or null.
            int? newId = await GhostProductionUtils.CreateGhostPallets(Model.Entity, () =>
            {
                LoadPallets();
            }, Window);
            // A null or zero id is not recorded, so the list only holds ids that were actually
            // returned by the helper.
            if (!newId.IsNullOrZero())
                GhostPalletTransactionRowNewIds.Add(newId.Value);
        }

        private List<int> _ghostPalletTransactionRowNewIds;
        /// <summary>
        /// Ids of ghost pallet rows created through GenerateGhostPallets while this view model is
        /// alive. The list is created on first read, so callers never get null.
        /// </summary>
        public List<int> GhostPalletTransactionRowNewIds
        {
            get
            {
                if (_ghostPalletTransactionRowNewIds == null)
                    _ghostPalletTransactionRowNewIds = new List<int>();
                return _ghostPalletTransactionRowNewIds;
            }
        }
        private DelegateCommand _openPackingListSelectionCommand;
        /// <summary>
        /// Command per l'apertura della selezione della distinta
        /// </summary>
        public DelegateCommand OpenPackingListSelectionCommand
        {
            get
            {
                if (_openPackingListSelectionCommand == null)
                    _openPackingListSelectionCommand = new DelegateCommand(param => OpenPackingListSelection(), param => CanOpenPackingListSelection());
                return _openPackingListSelectionCommand;
            }
        }
        #endregion

        private ProductTransactionReasonsDynaSearchListViewModel _productTransactionReasonsDynaSearchListViewModel;
        /// <summary>
        /// ViewModel per la ricerca delle causali motivo reso
        /// </summary>
        public ProductTransactionReasonsDynaSearchListViewModel ProductTransactionReasonsDynaSearchListViewModel
        {
            get
            {
                if (_productTransactionReasonsDynaSearchListViewModel == null)
                {
                    // The search list starts with the row's current return reason selected, or 0
                    // when the row has none.
                    _productTransactionReasonsDynaSearchListViewModel = new ProductTransactionReasonsDynaSearchListViewModel(Model.Entity.ReturnReasonId ?? 0, Window);
                    // The holder deposit of the parent transaction is read once, when the list is
                    // built, only to get its deposit type.
                    var deposit = DbContext.Deposits.Where(x => x.Id == Model.Entity.ProductTransaction.HolderDepositId).FirstOrDefault();
                    var depositTypeId = deposit?.DepositTypeId;
                    // A reason with no deposit type is offered for every deposit; any other reason
                    // must match the deposit's type. If the deposit is not found, depositTypeId is
                    // null and only reasons without a type pass.
                    _productTransactionReasonsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.DepositTypeId == null || (x.DepositTypeId == depositTypeId));
                }
                return _productTransactionReasonsDynaSearchListViewModel;
            }
        }

        private int? _productGroupId;
        /// <summary>
        /// Id della famiglia prodotti
        /// </summary>
        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                // The field is stored before the check below, so the comparison uses the new
                // value.
                _productGroupId = value;

                // The selection is reset only when a product is selected, the new group is not
                // null, and it differs from that product's group. For example, with a product from
                // group 5 selected, setting 8 clears it, while setting 5 or null leaves it alone.
                if(ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel != null && _productGroupId.HasValue && _productGroupId != ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductGroupId)
                {
                    // The product code is saved before the selection is cleared, so the list can
                    // be refiltered by it right after.
                    var mixedFilterString = ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductCode;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                    ProductGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.SelectedModel = null;
                    // The entity is cleared together with the selectors: the category goes to null
                    // and the product id to 0. This keeps the row from pointing at a product
                    // outside the new group.
                    Model.Entity.ProductCategoryId = null;
                    Model.Entity.ProductId = 0;
                    // The old product code becomes the search text, so the refreshed list shows
                    // matches for it within the new group.
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString = mixedFilterString;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.Filter(true);
                }

                NotifyPropertyChanged("ProductGroupId");
            }
        }

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        private int? _linkedProductGroupId;
        /// <summary>
        /// Id della famiglia prodotti collegata
        /// </summary>
        public int? LinkedProductGroupId
        {
            get => _linkedProductGroupId;
            set
            {
                _linkedProductGroupId = value;

                // Same reset rule as ProductGroupId, applied to the linked product. Unlike that
                // setter, this one keeps the current search text instead of the product code and
                // does not touch any category.
                if (LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel != null && _linkedProductGroupId.HasValue && _linkedProductGroupId != LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductGroupId)
                {
                    var mixedFilterString = LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString;
                    LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                    // Only the linked product id is reset on the entity; the main product fields
                    // stay unchanged.
                    Model.Entity.LinkedProductId = 0;
                    LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString = mixedFilterString;
                    LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.Filter(true);
                }
                NotifyPropertyChanged("LinkedProductGroupId");
            }
        }

        private ProductGroupsProductCategoriesViewModel _linkedProductGroupsProductCategoriesViewModel;

        private PurchaseOrderRows.PurchaseOrderRowDynaSearchListViewModel _purchaseOrderRowsSearchListViewModel;
        /// <summary>
        /// ViewModel per la ricerca delle righe ordine di acquisto
        /// </summary>
        public PurchaseOrderRows.PurchaseOrderRowDynaSearchListViewModel PurchaseOrderRowsSearchListViewModel
        {
            get
            {
                if (_purchaseOrderRowsSearchListViewModel == null)
                {
                    _purchaseOrderRowsSearchListViewModel = new PurchaseOrderRows.PurchaseOrderRowDynaSearchListViewModel(Window);

                    // The supplier filter is added only if the transaction has a supplier when the
                    // list is built. The lambda reads Model again each time the filter is
                    // evaluated.
                    if (!Model.Entity.ProductTransaction.SupplierId.IsNullOrZero())
                        _purchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.SupplierId == Model.Entity.ProductTransaction.SupplierId.Value);
                }
                return _purchaseOrderRowsSearchListViewModel;
            }
        }

        private ProductionOrderRows.ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsSearchListViewModel;

        public ProductionOrderRows.ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRows.ProductionOrderRowsDynaSearchListViewModel(Window);

                    // Besides rows for the transaction's customer, rows whose BOM is generic are
                    // always offered. Without a customer, no customer filter is added at all.
                    if (Model.Entity.ProductTransaction != null && !Model.Entity.ProductTransaction.CustomerId.IsNullOrZero())
                        _productionOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == Model.Entity.ProductTransaction.CustomerId.Value || x.BomIsGeneric);
                }

                return _productionOrderRowsSearchListViewModel;
            }
        }

        private DynaProductTransactionRowsDynaSearchListViewModel _linkedProductTransactionRowsSearchListViewModel;
        /// <summary>
        /// ViewModel per la ricerca delle righe delle transazioni collegate
        /// </summary>
        public DynaProductTransactionRowsDynaSearchListViewModel LinkedProductTransactionRowsSearchListViewModel
        {
            get
            {
                if (_linkedProductTransactionRowsSearchListViewModel == null)
                {
                    List<int> parsedIds;
                    // The list starts with the currently linked row selected, or 0 when there is
                    // none.
                    _linkedProductTransactionRowsSearchListViewModel = new DynaProductTransactionRowsDynaSearchListViewModel(Model.Entity.LinkedProductTransactionRowId ?? 0, Window);
                    // When the transaction has no supplier this condition passes every row;
                    // otherwise the supplier must match. The next line applies the same rule to
                    // the customer.
                    _linkedProductTransactionRowsSearchListViewModel.DefaultWhereExpressions.Add(x => Model.Entity.ProductTransaction.SupplierId == null || (Model.Entity.ProductTransaction.SupplierId != null && x.SupplierId == Model.Entity.ProductTransaction.SupplierId));
                    _linkedProductTransactionRowsSearchListViewModel.DefaultWhereExpressions.Add(x => Model.Entity.ProductTransaction.CustomerId == null || (Model.Entity.ProductTransaction.CustomerId != null && x.CustomerId == Model.Entity.ProductTransaction.CustomerId));
                    // Rows of the deposit account type are never offered as links.
                    _linkedProductTransactionRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.AccountTypeId != DynaTransactionTypeModel.DepositAccountTypeId);

                    // The transaction type stores its allowed linked types as semicolon-separated
                    // integers. For example "3;7" becomes [3, 7], and a null value becomes an
                    // empty list.
                    var linkedIds = Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.AvailableLinkedTransactionTypeIds;
                    if (linkedIds == null)
                        parsedIds = new List<int>();
                    else
                        parsedIds = linkedIds.Split(';').Select(x => int.Parse(x)).ToList();

                    // An empty list adds no restriction, so rows of every transaction type remain
                    // selectable.
                    if (parsedIds.Any())
                    {
                        _linkedProductTransactionRowsSearchListViewModel.DefaultWhereExpressions.Add(x => parsedIds.Contains(x.TransactionTypeId));
                    }
                }
                return _linkedProductTransactionRowsSearchListViewModel;
            }
        }

        private DeliveriesDynaSearchListViewModel _deliveriesSearchListViewModel;
        /// <summary>
        /// ViewModel per la ricerca delle consegne
        /// </summary>
        public DeliveriesDynaSearchListViewModel DeliveriesSearchListViewModel
        {
            get
            {
                if (_deliveriesSearchListViewModel == null)
                {
                    _deliveriesSearchListViewModel = new DeliveriesDynaSearchListViewModel(Window);
                    // If the transaction type does not allow linked rows, deliveries are narrowed
                    // twice. They must have no type or the transaction's own type. They must also
                    // be either the row's current delivery, or tied to a sales order row that is
                    // explicitly not closed and has no last product transaction row yet.
                    if (!Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsLinkedProductTransactionRowAvailable)
                    {
                        _deliveriesSearchListViewModel.DefaultWhereExpressions.Add(x => x.TransactionTypeId == null || (x.TransactionTypeId != null && x.TransactionTypeId == Model.Entity.ProductTransaction.TransactionTypeId));
                        _deliveriesSearchListViewModel.DefaultWhereExpressions.Add(x => x.Id == Model.Entity.DeliveryId || (x.SalesOrderRowId != null && x.SalesOrderRowIsClosed != null && !x.SalesOrderRowIsClosed.Value && x.LastProductTransactionRowId == null));
                    }
                    else
                        _deliveriesSearchListViewModel.DefaultWhereExpressions.Add(x => x.Id == Model.Entity.DeliveryId || (x.SalesOrderRowId != null));

                    // The customer filter is added only when the transaction has a customer at
                    // build time. It is combined with the filters above.
                    if (Model.Entity.ProductTransaction != null && !Model.Entity.ProductTransaction.CustomerId.IsNullOrZero())
                        _deliveriesSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == Model.Entity.ProductTransaction.CustomerId);
                }
                return _deliveriesSearchListViewModel;
            }
        }

        private ProductionOrderRowDeliveriesSearchListViewModel _productionOrderRowDeliveriesSearchListViewModel;

        private SalesOrderRows.SalesOrderRowsDynaSearchListViewModel _salesOrderRowsSearchListViewModel;

        private QuoteRows.QuoteRowsDynaSearchListViewModel _quoteRowsSearchListViewModel;

        private Dictionary<int, string> _certificationComboItems;
        private Dictionary<int, string> _declarationComboItems;

        private Dictionary<int, string> _measureUnitComboItems;

        private Dictionary<int, string> _invoiceMeasureUnitComboItems;

        private Dictionary<int, string> _vatComboItems;

        private Dictionary<int, string> _conaiCodificationComboItems;

        private Dictionary<int, string> _systemStatusComboItems;

        private bool _isSystemStatusVisible;

        /// <summary>
        /// Nullable, so it can hold a third state besides true and false.
        /// </summary>
        private bool? _canAlterProductData;

        private DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel _outboundProductTransactionRowPalletsInnerEditableListViewModel;

        private ProductTransactionRowPackingLisViewModel _productTransactionRowPackingListInnerEditableListViewModel;

        /// <summary>
        /// State of the pallet section; its value is not read in the code shown here.
        /// </summary>
        private bool _isPalletSectionOpen;

        private BitmapImage _loadedPalletImage;

        private BitmapImage _unloadedPalletImage;

        #region IDisposable Support
        private bool disposedValue = false;
        #endregion
    }
}
