/*
 * Edits one outbound product transaction row. On first read it builds the search-list view models
 * used to pick related records, such as reasons, products, groups, categories, order rows,
 * deliveries and quote rows, and seeds each with the id already stored on the row's entity and
 * with the owning Window. It also fills combo-box dictionaries from the database. The
 * linked-product picker is tied to a group filter: selecting a product copies its group into the
 * filter model, and the list's default where expression reads that value back. Every getter here
 * reads Model and Model.Entity, so the model must be loaded before the view binds. Each getter
 * builds its value once and returns the cached instance afterwards.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.DynaProductTransactionRows;
using ERP.Core.ViewModels.QuoteRows;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows.Media.Imaging;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel for editing DynaOutboundProductTransactionRowEditModel
    /// ViewModel per la modifica dei movimenti in uscita (DynaOutboundProductTransaction)
    /// </summary>
    public partial class DynaOutboundProductTransactionRowEditViewModel : BaseEditViewModel<Models.DynaOutboundProductTransactionRowModel, ProductTransactionRow>
    {
        /// <summary>
        /// Backing fields for the commands, created on first read by the command properties below.
        /// </summary>
        private DelegateCommand _loadAllPalletsCommand;
        private DelegateCommand _priceSelectionCommand;
        private DelegateCommand _openAdvanceInvoiceRecapCommand;
        private DelegateCommand _openPackingListSelectionCommand;
        /// <summary>
        /// Search-list view models stay null until their property is first read, and are then
        /// reused by this instance.
        /// </summary>
        private ProductTransactionReasons.ProductTransactionReasonsDynaSearchListViewModel _productTransactionReasonsDynaSearchListViewModel;
        private ProductGroupsProductCategoriesViewModel _linkedProductGroupsProductCategoriesViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;
        private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;
        private ProductsSearchListViewModel _linkedProductsSearchListViewModel;
        private PurchaseOrderRows.PurchaseOrderRowDynaSearchListViewModel _purchaseOrderRowsSearchListViewModel;
        private ProductionOrderRows.ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsSearchListViewModel;
        private DynaProductTransactionRows.DynaProductTransactionRowsDynaSearchListViewModel _linkedProductTransactionRowsSearchListViewModel;
        private Deliveries.DeliveriesDynaSearchListViewModel _deliveriesSearchListViewModel;
        private ProductionOrderRowDeliveriesSearchListViewModel _productionOrderRowDeliveriesSearchListViewModel;
        private QuoteRows.QuoteRowsDynaSearchListViewModel _quoteRowsSearchListViewModel;
        
        /// <summary>
        /// Combo dictionaries keyed by entity id, each filled from the database the first time its
        /// property is read.
        /// </summary>
        private Dictionary<int, string> _certificationComboItems;
        private Dictionary<int, string> _declarationComboItems;
        private Dictionary<int, string> _productGroupComboItems;
        private Dictionary<int, string> _productCategoryComboItems;
        private Dictionary<int, string> _measureUnitComboItems;
        private Dictionary<int, string> _invoiceMeasureUnitComboItems;
        private Dictionary<int, string> _vatComboItems;
        private Dictionary<int, string> _conaiCodificationComboItems;
        private Dictionary<int, string> _systemStatusComboItems;
        private DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel _outboundProductTransactionRowPalletsInnerEditableListViewModel;
        private ProductTransactionRowPackingLisViewModel _productTransactionRowPackingListInnerEditableListViewModel = null;
        
        private bool? _canAlterProductData = null;
        private bool _isPalletSectionOpen = false;
        private bool _isPackingListSectionOpen = false;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        private BitmapImage _loadedPalletImage;
        private BitmapImage _unloadedPalletImage;
        private bool disposedValue;

        /// <summary>
        /// Indica se i pallet sono stati caricati
        /// </summary>
        private bool _arePalletsLoaded { get; set; } = false;

        /// <summary>
        /// Command per il caricamento di tutti i pallet
        /// </summary>
        public DelegateCommand LoadAllPalletsCommand
        {
            get
            {
                // The first lambda runs LoadPallets and ignores the command parameter, and
                // CanLoadPallets is passed as the availability check; later reads return the same
                // command instance.
                return _loadAllPalletsCommand ?? (_loadAllPalletsCommand = new DelegateCommand(param => LoadPallets(), param => CanLoadPallets()));
            }
        }

        /// <summary>
        /// Command per l'apertura della selezione del prezzo
        /// </summary>
        public DelegateCommand PriceSelectionCommand
        {
            get
            {
                // Same lazy pattern: OpenPriceSelection is paired with CanOpenPriceSelection, and
                // the command parameter is not used.
                return _priceSelectionCommand ?? (_priceSelectionCommand = new DelegateCommand(param => OpenPriceSelection(), param => CanOpenPriceSelection()));
            }
        }

        /// <summary>
        /// Command per l'apertura del recap fattura di acconto
        /// </summary>
        public DelegateCommand OpenAdvanceInvoiceRecapCommand
        {
            get
            {
                // OpenAdvanceInvoiceRecap is paired with its CanOpenAdvanceInvoiceRecap check and
                // built only once.
                return _openAdvanceInvoiceRecapCommand ?? (_openAdvanceInvoiceRecapCommand = new DelegateCommand(param => OpenAdvanceInvoiceRecap(), param => CanOpenAdvanceInvoiceRecap()));
            }
        }

        /// <summary>
        /// Command per l'apertura della selezione della lista di carico
        /// </summary>
        public DelegateCommand OpenPackingListSelectionCommand
        {
            get
            {
                // OpenPackingListSelection is paired with CanOpenPackingListSelection and built
                // only once.
                return _openPackingListSelectionCommand ?? (_openPackingListSelectionCommand = new DelegateCommand(param => OpenPackingListSelection(), param => CanOpenPackingListSelection()));
            }
        }

        /// <summary>
        /// ViewModel per la ProductTransactionReasonsDynaSearchList
        /// </summary>
        public ProductTransactionReasons.ProductTransactionReasonsDynaSearchListViewModel ProductTransactionReasonsDynaSearchListViewModel
        {
            get
            {
                if (_productTransactionReasonsDynaSearchListViewModel == null)
                {
                    // A null ReturnReasonId is passed as 0 for the initial selection. The deposit
                    // below is read through DbContext by the transaction's HolderDepositId, and
                    // FirstOrDefault yields null when no deposit matches.
                    _productTransactionReasonsDynaSearchListViewModel = new ProductTransactionReasons.ProductTransactionReasonsDynaSearchListViewModel(Model.Entity.ReturnReasonId ?? 0, Window); //ViewModel per la scelta del ProductTransactionReasons
                    //recupero il deposito per vedere se è soggetto a deposito
                    Deposit dp = DbContext.Deposits.Where(x => x.Id == Model.Entity.ProductTransaction.HolderDepositId).FirstOrDefault();
                    // A missing deposit leaves the type id null.
                    int? holderDepositTypeId = dp == null ? (int?)null : dp.DepositTypeId;
                    // The filter keeps reasons with no deposit type plus those matching the holder
                    // deposit's type. Example: if the holder deposit has type 3, reasons with
                    // DepositTypeId null or 3 are listed and reasons with type 4 are hidden.
                    _productTransactionReasonsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.DepositTypeId == null || x.DepositTypeId == holderDepositTypeId);
                }
                return _productTransactionReasonsDynaSearchListViewModel;
            }
        }


        /// <summary>
        /// ViewModel per la selezione della categoria di magazzino del trasferimento
        /// </summary>
        public ProductGroupsProductCategoriesViewModel LinkedProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_linkedProductGroupsProductCategoriesViewModel == null)
                {
                    // The lambdas connect the picker to this row's model. One returns the linked
                    // product's group id, another stores the chosen id into Model.LinkedProductId,
                    // and another returns the current LinkedProductId or 0. The empty first
                    // callback and the two nulls give the remaining slots no action, and the
                    // category part is turned off.
                    _linkedProductGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                    value => { },
                    () =>
                    {
                        // LinkedProductId is tested before LinkedProduct is dereferenced, so a row
                        // without a linked product reports group 0.
                        return Model.LinkedProductId.IsNullOrZero() ? 0 : Model.LinkedProduct.ProductGroupId;
                    },
                    null,
                    null,
                    (value) =>
                    {
                        Model.LinkedProductId = value;
                    },
                    () => { return Model.LinkedProductId ?? 0; },
                    productCategoryEnabled: false);
                }
                return _linkedProductGroupsProductCategoriesViewModel;
            }
        }



        /// <summary>
        /// ViewModel per la ProductsSearchList
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Seeded with the row's current ProductId, which is passed without a null
                    // fallback.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);
                }
                return _productsSearchListViewModel;
            }
        }

        /// <summary>
        /// Proprietà per filtrare il ProductGroupId nella ProductsSearchListViewModel virtuale dipendente da LinkedProductGroupsProductCategoriesViewModel.ProductGroupSelectedItemId
        /// </summary>
        public int? FilterModelProductProductGroupId
        {
            get
            {
                // Reads the backing field, not the property, so ProductsSearchListViewModel must
                // already have been read. The filter model must also be a ProductFilterModel,
                // because the as cast returns null for any other type.
                return (_productsSearchListViewModel.FilterViewModel.FilterModel as Models.ProductFilterModel).ProductGroupId;
            }
        }

        /// <summary>
        /// ViewModel per la ProductGroupsSearchList
        /// </summary>
        public ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    // Reads through Model.Entity.Product, so the product navigation must be loaded
                    // when this is first read.
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Model.Entity.Product.ProductGroupId, Window);
                }
                return _productGroupsSearchListViewModel;
            }
        }
        /// <summary>
        /// ViewModel per la ProductCategoriesSearchList
        /// </summary>
        public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    // A null ProductCategoryId is passed as 0.
                    _productCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(Model.Entity.ProductCategoryId ?? 0, Window);
                }
                return _productCategoriesSearchListViewModel;
            }
        }

        /// <summary>
        /// ViewModel per la LinkedProductsSearchList
        /// </summary>
        public ProductsSearchListViewModel LinkedProductsSearchListViewModel
        {
            get
            {
                if (_linkedProductsSearchListViewModel == null)
                {
                    // Seeded with LinkedProductId, or 0 when null. The default where expression
                    // captures this instance, so FilterModelLinkedProductProductGroupId is read
                    // when the query runs, not when the expression is added. Example: with the
                    // filter group at 0 or null every product is listed, and with 7 only products
                    // whose ProductGroupId is 7 are listed.
                    _linkedProductsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.LinkedProductId ?? 0, Window);
                    //aggiungo un filtro specifico di default alla ProductSearchList
                    _linkedProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => FilterModelLinkedProductProductGroupId == 0 || FilterModelLinkedProductProductGroupId == null || FilterModelLinkedProductProductGroupId == x.ProductGroupId);

                    // On each selection, the chosen product's group is copied into the filter
                    // model and a change notification is raised so bound controls refresh. A null
                    // selection leaves the filter unchanged.
                    _linkedProductsSearchListViewModel.OnSelectedModelChanged += productModel =>
                    {
                        if (productModel != null)
                        {
                            (LinkedProductsSearchListViewModel.FilterViewModel.FilterModel as Models.ProductFilterModel).ProductGroupId = productModel.Entity.ProductGroupId;
                            NotifyPropertyChanged(nameof(FilterModelLinkedProductProductGroupId));
                        }
                    };
                }
                return _linkedProductsSearchListViewModel;
            }
        }

        /// <summary>
        /// Proprietà per filtrare il ProductGroupId nella LinkedProductsSearchListViewModel virtuale dipendente da Model.LinkedProductId
        /// </summary>
        public int? FilterModelLinkedProductProductGroupId
        {
            get
            {
                // Same precondition as FilterModelProductProductGroupId:
                // LinkedProductsSearchListViewModel must have been read first, and its filter
                // model must be a ProductFilterModel.
                return (_linkedProductsSearchListViewModel.FilterViewModel.FilterModel as Models.ProductFilterModel).ProductGroupId;
            }
        }


        /// <summary>
        /// ViewModel per la PurchaseOrderRowsSearchList
        /// </summary>
        public PurchaseOrderRows.PurchaseOrderRowDynaSearchListViewModel PurchaseOrderRowsSearchListViewModel
        {
            get
            {
                if (_purchaseOrderRowsSearchListViewModel == null)
                {
                    // A null PurchaseOrderRowId is passed as 0.
                    _purchaseOrderRowsSearchListViewModel = new PurchaseOrderRows.PurchaseOrderRowDynaSearchListViewModel(Model.Entity.PurchaseOrderRowId ?? 0, Window);
                }
                return _purchaseOrderRowsSearchListViewModel;
            }
        }

        /// <summary>
        /// ViewModel per la ProductionOrderRowsSearchList
        /// </summary>
        public ProductionOrderRows.ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    // A null ProductionOrderRowId is passed as 0.
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRows.ProductionOrderRowsDynaSearchListViewModel(Model.Entity.ProductionOrderRowId ?? 0, Window);
                }
                return _productionOrderRowsSearchListViewModel;
            }
        }

        /// <summary>
        /// ViewModel per la DynaProductTransactionRowsSearchList
        /// </summary>
        public DynaProductTransactionRows.DynaProductTransactionRowsDynaSearchListViewModel LinkedProductTransactionRowsSearchListViewModel
        {
            get
            {
                if (_linkedProductTransactionRowsSearchListViewModel == null)
                {
                    // A null LinkedProductTransactionRowId is passed as 0.
                    _linkedProductTransactionRowsSearchListViewModel = new DynaProductTransactionRows.DynaProductTransactionRowsDynaSearchListViewModel(Model.Entity.LinkedProductTransactionRowId ?? 0, Window);
                }
                return _linkedProductTransactionRowsSearchListViewModel;
            }
        }

        /// <summary>
        /// ViewModel per la DeliveriesSearchList
        /// </summary>
        public Deliveries.DeliveriesDynaSearchListViewModel DeliveriesSearchListViewModel
        {
            get
            {
                if (_deliveriesSearchListViewModel == null)
                {
                    // A null DeliveryId is passed as 0.
                    _deliveriesSearchListViewModel = new Deliveries.DeliveriesDynaSearchListViewModel(Model.Entity.DeliveryId ?? 0, Window);
                }
                return _deliveriesSearchListViewModel;
            }
        }

        /// <summary>
        /// ViewModel per la ProductionOrderRowDeliveriesSearchList
        /// </summary>
        public ProductionOrderRowDeliveriesSearchListViewModel ProductionOrderRowDeliveriesSearchListViewModel
        {
            get
            {
                if (_productionOrderRowDeliveriesSearchListViewModel == null)
                {
                    // Seeded with the same DeliveryId as DeliveriesSearchListViewModel, showing
                    // the delivery from the production order side.
                    _productionOrderRowDeliveriesSearchListViewModel = new ProductionOrderRowDeliveriesSearchListViewModel(Model.Entity.DeliveryId ?? 0, Window);
                }
                return _productionOrderRowDeliveriesSearchListViewModel;
            }
        }

        /// <summary>
        /// Indica se il DeliveryId della commessa va visualizzato o meno
        /// </summary>
        public bool IsProductionOrderRowDeliveryIdVisible
        {
            get
            {
                // All three conditions must hold. Example: ProductionOrderRowId 5, DeliveryId 9
                // and a transaction type whose IsReferenceIdSalesOrder is false give true. A null
                // or zero id on either field, or a sales-order reference type, gives false.
                return !Model.Entity.ProductionOrderRowId.IsNullOrZero() && !Model.Entity.DeliveryId.IsNullOrZero() && Model.OutboundProductTransactionModel.TransactionTypeModel.IsReferenceIdSalesOrder == false;
            }
        }

        /// <summary>
        /// ViewModel per la QuoteRowsSearchList
        /// </summary>
        public QuoteRows.QuoteRowsDynaSearchListViewModel QuoteRowsSearchListViewModel
        {
            get
            {
                if (_quoteRowsSearchListViewModel == null)
                {
                    // A null QuoteRowId is passed as 0.
                    _quoteRowsSearchListViewModel = new QuoteRows.QuoteRowsDynaSearchListViewModel(Model.Entity.QuoteRowId ?? 0, Window);
                    // The order expressions are added in sequence and act as successive sort keys:
                    // quote date ascending, then revision number descending so the newest revision
                    // comes first within a date, then quote id and row number ascending.
                    _quoteRowsSearchListViewModel.DefaultOrderExpressions.Add(new BomsViews.OrderExpression(nameof(QuoteRowDynaSearchItem.QuoteDate), BomsViews.OrderMode.ASC));
                    _quoteRowsSearchListViewModel.DefaultOrderExpressions.Add(new BomsViews.OrderExpression(nameof(QuoteRowDynaSearchItem.RevisionNumber), BomsViews.OrderMode.DESC));
                    _quoteRowsSearchListViewModel.DefaultOrderExpressions.Add(new BomsViews.OrderExpression(nameof(QuoteRowDynaSearchItem.QuoteId), BomsViews.OrderMode.ASC));
                    _quoteRowsSearchListViewModel.DefaultOrderExpressions.Add(new BomsViews.OrderExpression(nameof(QuoteRowDynaSearchItem.RowNumber), BomsViews.OrderMode.ASC));
                }
                return _quoteRowsSearchListViewModel;
            }
        }

        /// <summary>
        /// Dizionario delle elementi della ComboBox di certification
        /// </summary>
        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (this._certificationComboItems == null)
                {
                    // The model is disposed by the using block once the dictionary has been
                    // materialised, so the cached dictionary does not depend on it.
                    using (Models.CertificationModel certificationModel = new Models.CertificationModel())
                    {
                        // Only rows not marked deleted are loaded, each labelled "Code -
                        // Description".
                        this._certificationComboItems =
                        certificationModel.GetEntities(predicate: x => x.IsDeleted == false).Select(x => new { Key = x.Id, Value = (x.Code + " - " + x.Description) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return this._certificationComboItems;
            }
        }

        /// <summary>
        /// Dizionario delle elementi della ComboBox di declaration
        /// </summary>
        public Dictionary<int, string> DeclarationComboItems
        {
            get
            {
                if (this._declarationComboItems == null)
                {
                    using (Models.DeclarationModel declarationModel = new Models.DeclarationModel())
                    {
                        // Same pattern as certifications: rows not marked deleted, labelled "Code
                        // - Description".
                        this._declarationComboItems =
                        declarationModel.GetEntities(predicate: x => x.IsDeleted == false).Select(x => new { Key = x.Id, Value = (x.Code + " - " + x.Description) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return this._declarationComboItems;
            }
        }

        /// <summary>
        /// Dizionario delle elementi della ComboBox di productGroup
        /// </summary>
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (this._productGroupComboItems == null)
                {
                    using (Models.ProductGroupModel productGroupModel = new Models.ProductGroupModel())
                    {
                        // Product groups not marked deleted, labelled "Code - Description".
                        this._productGroupComboItems =
                        productGroupModel.GetEntities(predicate: x => x.IsDeleted == false).Select(x => new { Key = x.Id, Value = (x.Code + " - " + x.Description) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return this._productGroupComboItems;
            }
        }

        /// <summary>
        /// Dizionario degli elementi della ComboBox di productCategory
        /// </summary>
        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                if (this._productCategoryComboItems == null)
                {
                    using (Models.ProductCategoryModel productCategoryModel = new Models.ProductCategoryModel())
                    {
                        // Product categories not marked deleted, labelled "Code - Description".
                        this._productCategoryComboItems =
                        productCategoryModel.GetEntities(predicate: x => x.IsDeleted == false).Select(x => new { Key = x.Id, Value = (x.Code + " - " + x.Description) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return this._productCategoryComboItems;
            }
        }

        /// <summary>
        /// Dizionario delle elementi della ComboBox di measureUnit
        /// </summary>
        public Dictionary<int, string> MeasureUnitComboItems
        {
            get
            {
                if (this._measureUnitComboItems == null)
                {
                    using (Models.MeasureUnitModel measureUnitModel = new Models.MeasureUnitModel())
                    {
                        // Limits the choices to the units returned by GetMeasureUnits. The label
                        // is just the code, or an empty string when the code is null.
                        List<int> measureUnitsId = GetMeasureUnits();
                        this._measureUnitComboItems =
                        measureUnitModel.GetEntities(predicate: x => x.IsDeleted == false && measureUnitsId.Contains(x.Id)).Select(x => new { Key = x.Id, Value = x.Code ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return this._measureUnitComboItems;
            }
        }


        /// <summary>
        /// Recupera i MeasureUnit relativi al movimento
        /// </summary>
        public List<int> GetMeasureUnits()
        {
            // Opens its own context on the selected connection string, which is disposed on
            // return. First throws if no product has the row's ProductId.
            using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                //recupero i MeasureUnit del prodotto
                Product p = db.Products.First(x => x.Id == Model.Entity.ProductId);
                // The product's main and alternative units are always included, even if they are
                // the same id.
                var measureUnits = new List<int>()
                {
                    p.MainMeasureUnitId,
                    p.AlternativeMeasureUnitId,
                };
                //se è collegato a un ordine cliente aggiungo il measureUnit dell'articolo dell'ordine cliente se diverso
                //il measureUnit del fattore di conversione non mi serve perchè viene già inserito nei due sopra
                if (!Model.DeliveryId.IsNullOrZero())
                {
                    // The sales order row is loaded eagerly and without tracking, because it is
                    // only read here. First throws if DeliveryId matches no delivery.
                    Delivery d = db.Deliveries.Include(nameof(Delivery.SalesOrderRow)).Where(x => x.Id == Model.DeliveryId).AsNoTracking().First();
                    // The sales order row's unit is added only when it differs from both product
                    // units. Example: main unit 1, alternative 2 and order row unit 4 give [1, 2,
                    // 4], while an order row unit of 2 leaves [1, 2].
                    if (d.SalesOrderRow != null && d.SalesOrderRow.MeasureUnitId != p.MainMeasureUnitId && d.SalesOrderRow.MeasureUnitId != p.AlternativeMeasureUnitId)
                    {
                        measureUnits.Add(d.SalesOrderRow.MeasureUnitId);
                    }
                }

                // The list holds two or three ids, and MeasureUnitComboItems filters the units
                // against it.
                return measureUnits;
            }
        }

        /// <summary>
        /// Dizionario delle elementi della ComboBox di measureUnit della fattura. Se i due MeasureUnit (uomId e alternativeUomId)  non sono impostati, mette tutte le unità di misura, altrimenti mette solo quelle due
        /// </summary>
        public Dictionary<int, string> InvoiceMeasureUnitComboItems
        {
            get
            {
                if (this._invoiceMeasureUnitComboItems == null)
                {
                    using (Models.MeasureUnitModel measureUnitModel = new Models.MeasureUnitModel())
                    {

                        // The two conditions are exact opposites, so exactly one branch runs.
                        // Example: main unit 1 and alternative unit 0 fall into this branch and
                        // list every unit not marked deleted.
                        if (MathExtensions.IsNullOrZero(Model.Entity.MainMeasureUnitId) || MathExtensions.IsNullOrZero(Model.Entity.AlternativeMeasureUnitId))
                        {
                            this._invoiceMeasureUnitComboItems =
                            measureUnitModel.GetEntities(predicate: x => x.IsDeleted == false).Select(x => new { Key = x.Id, Value = x.Code ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                        }
                        // With both ids set, only those two units are listed, provided they are
                        // not marked deleted.
                        if (!MathExtensions.IsNullOrZero(Model.Entity.MainMeasureUnitId) && !MathExtensions.IsNullOrZero(Model.Entity.AlternativeMeasureUnitId))
                        {
                            this._invoiceMeasureUnitComboItems =
                            measureUnitModel.GetEntities(predicate: x => x.IsDeleted == false && (x.Id == Model.Entity.MainMeasureUnitId || x.Id == Model.Entity.AlternativeMeasureUnitId)).Select(x => new { Key = x.Id, Value = x.Code ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                        }
                    }
                }
                // The result is cached, so later changes to the row's measure units do not rebuild
                // this list through this getter.
                return this._invoiceMeasureUnitComboItems;
            }
        }
    }
}
