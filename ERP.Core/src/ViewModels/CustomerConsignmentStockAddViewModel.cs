/*
 * Lists products that hold stock in a chosen deposit and still have quantity not covered by linked
 * rows, lets the user copy the rows with a quantity to invoice into a basket, and turns that
 * basket into one outbound document. The filter properties feed the lazily built Products
 * collection, and FilterProducts clears and re-announces it so that the next read runs the query
 * again with the current filters. AddProduct and RemoveProduct move CustomerConsignmentStockModel
 * items between Products and NewMovements, matched by the product entity Id. CreateDocument reads
 * NewMovements and the shared OutboundProductTransactionModel, writes the header, the rows and any
 * deliveries in one context, and saves twice. It then empties the basket, replaces the header and
 * runs FilterProducts again.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Estoque Consignado do Cliente
    /// </summary>
    public class CustomerConsignmentStockAddViewModel : BaseAddViewModel<CustomerConsignmentStockModel, Product>
    {

        #region Private Members

        /// <summary>
        /// Each command is created on the first read of its property and then cached, so the view
        /// always binds to the same instance.
        /// </summary>
        private DelegateCommand _filterProductsCommand;
        private DelegateCommand _addProductCommand;
        private DelegateCommand _removeProductCommand;
        private DelegateCommand _createDocumentCommand;

        /// <summary>
        /// The sub-view-model writes and reads the group, category and product filters below
        /// through delegates instead of holding its own copies.
        /// </summary>
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        /// <summary>
        /// The product filters only narrow the next Products build; changing them does not clear
        /// the list already loaded.
        /// </summary>
        private int? _productGroupId;
        private int? _productId;
        private int? _productCategoryId;
        /// <summary>
        /// Cached after the first read; it is never reloaded during the life of this view-model.
        /// </summary>
        private Dictionary<int, string> _depositsComboItems;
        private int? _depositId;
        private DateTime? _dateTo;
        private int? _customerId;
        /// <summary>
        /// Stops a second build of Products from starting while one is still running.
        /// </summary>
        private bool _isLoading;
        /// <summary>
        /// Null means the list must be rebuilt; the next read of Products queries the database.
        /// </summary>
        private ObservableCollection<CustomerConsignmentStockModel> _products;
        /// <summary>
        /// The basket of products and rows picked for the next document; set to null after a
        /// document is created so that a new empty one is made.
        /// </summary>
        private ObservableCollection<CustomerConsignmentStockModel> _newMovements;

        private CustomersSearchListViewModel _customersSearchListViewModel;
        private Dictionary<int, string> _transactionTypesComboItems;
        /// <summary>
        /// The outbound document header being edited; TransactionTypeId reads and writes straight
        /// through to its entity.
        /// </summary>
        private DynaOutboundProductTransactionModel _outboundProductTransactionModel;
        private int _transactionTypeId;

        #endregion

        #region Commands

        /// <summary>
        /// Comando de pesquisa de produtos
        /// </summary>
        public DelegateCommand FilterProductsCommand
        {
            get
            {
                if (_filterProductsCommand == null)
                {
                    // Whether this command can run depends only on CanFilterProducts; the
                    // DepositId and DateTo setters raise CanExecuteChanged so the button follows
                    // the selection.
                    _filterProductsCommand = new DelegateCommand((param) =>
                    {
                        FilterProducts();
                    }, (param) =>
                    {
                        return CanFilterProducts();
                    });
                }
                return _filterProductsCommand;
            }
        }

        /// <summary>
        /// Comando de seleção de produtos
        /// </summary>
        public DelegateCommand AddProductCommand
        {
            get
            {
                if (_addProductCommand == null)
                {
                    // The command parameter is passed unchanged; AddProduct ignores null.
                    _addProductCommand = new DelegateCommand((param) =>
                    {
                        AddProduct(param);
                    });
                }
                return _addProductCommand;
            }
        }

        /// <summary>
        /// Comando de des-seleção de produtos
        /// </summary>
        public DelegateCommand RemoveProductCommand
        {
            get
            {
                if (_removeProductCommand == null)
                {
                    _removeProductCommand = new DelegateCommand((param) =>
                    {
                        RemoveProduct(param);
                    });
                }
                return _removeProductCommand;
            }
        }

        /// <summary>
        /// Comando de criação de documento
        /// </summary>
        public DelegateCommand CreateDocumentCommand
        {
            get
            {
                if (_createDocumentCommand == null)
                {
                    // Whether this command can run depends on the header's own validation, which
                    // can change without a property of this class changing, so
                    // OnValidationTickElapsed re-raises CanExecuteChanged.
                    _createDocumentCommand = new DelegateCommand((param) =>
                    {
                        CreateDocument();
                    }, (param) =>
                    {
                        return CanCreateDocument();
                    });
                }
                return _createDocumentCommand;
            }
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Sub-ViewModel de pesquisa de Produtos
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // Three setter/getter pairs, for group, category and product in that order;
                    // the getters turn a null filter into 0 for the sub-view-model.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel((value) =>
                    {
                        ProductGroupId = value;
                    }, () =>
                    {
                        return ProductGroupId ?? 0;
                    }, (value) =>
                    {
                        ProductCategoryId = value;
                    }, () =>
                    {
                        return ProductCategoryId ?? 0;
                    }, (value) =>
                    {
                        ProductId = value;
                    }, () =>
                    {
                        return ProductId ?? 0;
                    }, false, true, true, true);
                    // Applied once, when the sub-view-model is built, so the embedded product
                    // search never offers adding products.
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.CanAddPermission = false;
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Coleção de items de base de Dados para dropdown de Armazéns
        /// </summary>
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    // Only deposits that are neither deleted nor flagged IsUdcHandled are listed,
                    // labelled "Code - Description" and keyed by Id.
                    using (var depositeModel = new DepositModel())
                    {
                        _depositsComboItems = depositeModel.GetEntities(x => !x.IsUdcHandled && !x.IsDeleted).Select(x => new {
                            Key = x.Id,
                            Value = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _depositsComboItems;
            }
        }

        /// <summary>
        /// Filtro de Seleção de Cabeçalho de Produtos em Consignação por Id
        /// </summary>
        public int? ProductGroupId
        {
            get
            {
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;
                // Only notifies; the list changes after FilterProducts runs.
                NotifyPropertyChanged("ProductGroupId");
            }
        }

        /// <summary>
        /// Filtro de Seleção de Produtos em Consignação por Id
        /// </summary>
        public int? ProductId
        {
            get
            {
                return _productId;
            }
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        /// <summary>
        /// Filtro de Seleção de Produtos em Consignação por Id
        /// </summary>
        public int? ProductCategoryId
        {
            get
            {
                return _productCategoryId;
            }
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged("ProductCategoryId");
            }
        }

        /// <summary>
        /// Filtro de Seleção de Depósito
        /// </summary>
        public int? DepositId
        {
            get
            {
                return _depositId;
            }
            set
            {
                _depositId = value;
                // CanFilterProducts reads this value, so the filter command is re-evaluated on
                // each deposit change.
                FilterProductsCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged("DepositId");
            }
        }

        /// <summary>
        /// Filtro de Seleção de Data de Movimento
        /// </summary>
        public DateTime? DateTo
        {
            get
            {
                return _dateTo;
            }
            set
            {
                _dateTo = value;
                FilterProductsCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged("DateTo");
            }
        }

        /// <summary>
        /// Filtro de Seleção de Customer
        /// </summary>
        public int? CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        /// <summary>
        /// Indica se está em modo de Pesquisa
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// Lista filtrada de Produtos
        /// </summary>
        public ObservableCollection<CustomerConsignmentStockModel> Products
        {
            get
            {
                // Só apresenta se selecionar um Armazém
                if (!DepositId.HasValue)
                {
                    // A new empty collection is returned on each read without being cached, so
                    // _products stays null and the first read after a deposit is chosen runs the
                    // query.
                    return new ObservableCollection<CustomerConsignmentStockModel>();
                }

                // Builds only when no list is cached and no build is in progress; while a build
                // runs, the getter returns the current _products.
                if (_products == null && !IsLoading)
                {
                    IsLoading = true;
                    // The context lives only for this build; every nested result is materialized
                    // with ToList, so the models stay usable after it is disposed.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The filters below compose an IQueryable that is not run until the
                        // products are loaded further down.
                        var productTransationRows = dbContext.ProductTransactionRows.Where(x => !x.IsDeleted);
                        // Transaction types marked as not managed never contribute stock.
                        productTransationRows = productTransationRows.Where(x => x.ProductTransaction.TransactionType.IsManagementId != DynaTransactionTypeModel.NotManagedIsManagementId);
                        // Rows kept are those whose transaction's DepositId is the selected
                        // deposit and whose type is inbound, or transformation with a quantity of
                        // zero or more, plus outbound rows whose HolderDepositId is the selected
                        // deposit. For example, with deposit 3 a transformation row of +5 into
                        // deposit 3 is kept and one of -5 is dropped.
                        productTransationRows = productTransationRows.Where(x => 
                            (
                                (x.ProductTransaction.DepositId == DepositId.Value)
                                &&
                                (
                                    (x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                                    ||
                                    (
                                        (x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId)
                                        &&
                                        (x.MainQuantity >= 0)
                                    )
                                )
                            ) 
                            || 
                            (
                                (x.ProductTransaction.HolderDepositId == DepositId.Value) 
                                &&
                                (x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId)
                            )
                        );
                        // Keeps a row only while its MainQuantity is at least the signed sum of
                        // the non-deleted rows linked to it; DefaultIfEmpty(0) makes an unlinked
                        // row compare against 0. Example: a row of 10 with linked rows of 4 and 6
                        // sums to 10 and stays, while linked rows of 7 and 5 sum to 12 and it is
                        // dropped.
                        productTransationRows = productTransationRows.Where(x => x.MainQuantity >= dbContext.ProductTransactionRows.Where(xx => !xx.IsDeleted && xx.LinkedProductTransactionRowId == x.Id).Select(xx => xx.MainQuantity).DefaultIfEmpty(0).Sum());

                        if (DateTo.HasValue)
                        {
                            // The comparison is inclusive, and DateTo is read when the query runs,
                            // not when this line runs.
                            productTransationRows = productTransationRows.Where(x => x.ProductTransaction.DocumentDate <= DateTo.Value);
                        }
                        if (ProductGroupId.HasValue)
                        {
                            // The group, product and category filters are added only when set, so
                            // a null filter matches every row.
                            productTransationRows = productTransationRows.Where(x => x.Product.ProductGroupId == ProductGroupId);
                        }
                        if (ProductId.HasValue)
                        {
                            productTransationRows = productTransationRows.Where(x => x.ProductId == ProductId);
                        }
                        if (ProductCategoryId.HasValue)
                        {
                            productTransationRows = productTransationRows.Where(x => x.Product.ProductCategoryId == ProductCategoryId);
                        }

                        // Loads each product that appears in the filtered rows, then runs a second
                        // query per product over the same filtered rows to fetch its rows with
                        // their product group, transaction and production order. InvoicedQuantity
                        // sums the absolute quantities of non-deleted linked rows, so linked rows
                        // of -3 and -2 give 5, and a row with none gives 0.
                        _products = new ObservableCollection<CustomerConsignmentStockModel>(
                            dbContext.Products
                            .Include("ProductGroup")
                            .Where(x => productTransationRows.Select(xx => xx.ProductId).Distinct().Contains(x.Id))
                            .ToList()
                            .Select(x => new CustomerConsignmentStockModel(x, this)
                            {
                                ProductTransactionRows = productTransationRows.Where(xx => xx.ProductId == x.Id)
                                .Include("Product.ProductGroup")
                                .Include("ProductTransaction")
                                .Include("ProductionOrderRow.Order")
                                .ToList()
                                .Select(xx => new CustomerConsignmentStockProductTransactionRowModel(xx)
                                {
                                    InvoicedQuantity = dbContext.ProductTransactionRows.Where(linked => linked.LinkedProductTransactionRowId == xx.Id && !linked.IsDeleted).Select(row => Math.Abs(row.MainQuantity)).DefaultIfEmpty(0).Sum()
                                }).ToList()
                            })
                        );

                        // Remover os items sem saldo
                        foreach (var model in _products.ToList())
                        {
                            // The loop runs over a copy made with ToList, so removing a product
                            // from _products does not break the enumeration; a product left with
                            // no rows is dropped.
                            if (model.ProductTransactionRows.Any())
                            {
                                foreach (var x in model.ProductTransactionRows)
                                {
                                    // Each row calls back into its own product, because the
                                    // foreach variable is new on each iteration, so editing one
                                    // row recalculates that product's total to invoice.
                                    x.CallBack = () =>
                                    {
                                        model.RecalcToInvoiceQuantity();
                                    };
                                }
                            }
                            else
                            {
                                _products.Remove(model);
                            }
                        }
                    }
                    // Cleared after the context is disposed, which allows the next build once
                    // _products is set to null again.
                    IsLoading = false;
                }

                return _products;
            }
        }

        /// <summary>
        /// Coleção de Produtos selecionados com quantidades a serem faturadas
        /// </summary>
        public ObservableCollection<CustomerConsignmentStockModel> NewMovements
        {
            get
            {
                if (_newMovements == null)
                {
                    // Created on demand; CreateDocument sets the field to null and notifies, so
                    // the view gets a new empty basket.
                    _newMovements = new ObservableCollection<CustomerConsignmentStockModel>();
                }
                return _newMovements;
            }
        }

        /// <summary>
        /// Pesquisa de Cliente
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Built on first read with the current Window; the setter swaps it and
                    // notifies.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                return _customersSearchListViewModel;
            }

            set
            {
                _customersSearchListViewModel = value;
                NotifyPropertyChanged(nameof(CustomersSearchListViewModel));
            }
        }

        /// <summary>
        /// Coleção de items de base de Dados para dropdown de Tipos de Movimento
        /// </summary>
        public Dictionary<int, string> TransactionTypesComboItems
        {
            get
            {
                if (_transactionTypesComboItems == null)
                {
                    using (var dataModel = new TransactionTypeModel())
                    {
                        // Offers only non-deleted outbound types that are fiscal and belong to the
                        // customer account type; cached after the first load.
                        _transactionTypesComboItems = dataModel.GetEntities(x => !x.IsDeleted && x.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId && x.IsFiscalId != DynaTransactionTypeModel.NotFiscalIsFiscalId && x.AccountTypeId == DynaTransactionTypeModel.CustomerAccountTypeId).Select(x => new
                        {
                            Key = x.Id,
                            Value = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _transactionTypesComboItems;
            }
        }

        /// <summary>
        /// Indica se deve mostrar tooltip de ajuda
        /// </summary>
        public bool ShowHelpTooltip
        {
            get
            {
                // True when no eligible outbound type exists; reading it loads the type list if it
                // has not been loaded yet.
                return !TransactionTypesComboItems.Any();
            }
        }

        /// <summary>
        /// ViewModel associado ao documento de Saída
        /// </summary>
        public DynaOutboundProductTransactionModel OutboundProductTransactionModel
        {
            get
            {
                if (_outboundProductTransactionModel == null)
                {
                    // The default header starts in the printed state; CreateDocument replaces it
                    // with a new one after each document.
                    _outboundProductTransactionModel = new DynaOutboundProductTransactionModel(new ProductTransaction()
                    {
                        StateId = DynaOutboundProductTransactionModel.PrintedStateId
                    });
                }

                return _outboundProductTransactionModel;
            }

            set
            {
                _outboundProductTransactionModel = value;
                NotifyPropertyChanged(nameof(OutboundProductTransactionModel));
            }
        }

        /// <summary>
        /// Tipo de Movimento
        /// </summary>
        public int TransactionTypeId
        {
            get
            {
                // The value lives on the header entity, so replacing
                // OutboundProductTransactionModel also changes what this property returns.
                return OutboundProductTransactionModel.Entity.TransactionTypeId;
            }
            set
            {
                // The header's type model is refreshed before notifying, so anything that reads it
                // during the notification sees the new type.
                OutboundProductTransactionModel.Entity.TransactionTypeId = value;
                OutboundProductTransactionModel.RefreshTransactionTypeModel();
                NotifyPropertyChanged(nameof(TransactionTypeId));
            }
        }

        #endregion

        #region Construtors

        /// <summary>
        /// Construtor por omissão
        /// </summary>
        public CustomerConsignmentStockAddViewModel(IEditableListViewModel<CustomerConsignmentStockModel, Product> editableListViewModel = null, CustomerConsignmentStockModel entityModel = null)
            : base(editableListViewModel, entityModel)
        {

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Seleção de produtos
        /// </summary>
        /// <param name="param"></param>
        public void AddProduct(object param)
        {
            if (param == null)
            {
                return;
            }

            // The parameter is a row of the Products list; the basket entry built below is a
            // separate object that shares only the product Id.
            var model = param as CustomerConsignmentStockModel;

            // Remover em caso de já existir
            if (NewMovements.Any(x => x.Entity.Id == model.Entity.Id))
            {
                // Re-adding a product replaces its earlier basket entry instead of adding a second
                // one with the same Id.
                NewMovements.Remove(NewMovements.First(x => x.Entity.Id == model.Entity.Id));
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The product is reloaded without tracking, so the basket entry does not depend on
                // the list's context or objects.
                var product = dbContext.Products.Where(x => x.Id == model.Entity.Id).Include("ProductGroup").AsNoTracking().First();
                var movement = new CustomerConsignmentStockModel(product, this);

                // Adicionar na nova coleção
                foreach (var productTransactionRow in model.ProductTransactionRows.Where(x => x.ToInvoiceQuantity != 0))
                {
                    // Only rows with a nonzero quantity to invoice are copied, each wrapping the
                    // same row entity with its quantities copied. A product whose rows have 0, 4
                    // and 2 to invoice puts two rows in the basket, and later edits in the list do
                    // not change them.
                    movement.ProductTransactionRows.Add(new CustomerConsignmentStockProductTransactionRowModel(productTransactionRow.Entity) {
                        InvoicedQuantity = productTransactionRow.InvoicedQuantity,
                        ToInvoiceQuantity = productTransactionRow.ToInvoiceQuantity
                    });
                }
                // The copied rows have no CallBack, so the product total is recalculated once here
                // after all rows are added.
                movement.RecalcToInvoiceQuantity();

                NewMovements.Add(movement);
            }

            // Raises a change for IsUsed on the list row so bindings read it again after the
            // basket changed.
            model.NotifyPropertyChanged(nameof(model.IsUsed));
        }

        /// <summary>
        /// Remover seleção de produto
        /// </summary>
        /// <param name="param"></param>
        public void RemoveProduct(object param)
        {
            if (param == null)
            {
                return;
            }

            var model = param as CustomerConsignmentStockModel;
            // The parameter is a basket entry, so the matching list row is looked up by product Id
            // to raise its IsUsed change; reading Products here runs the query if the list is not
            // built.
            if (Products.Any(x => x.Entity.Id == model.Entity.Id))
            {
                Products.First(x => x.Entity.Id == model.Entity.Id).NotifyPropertyChanged(nameof(model.IsUsed));
            }
            NewMovements.Remove(model);
        }

        /// <summary>
        /// Pode filtrar produtos
        /// </summary>
        /// <returns></returns>
        public bool CanFilterProducts()
        {
            // IsNullOrZero treats both null and 0 as no deposit, so filtering needs a real deposit
            // Id.
            return !DepositId.IsNullOrZero();
        }

        /// <summary>
        /// Filtrar produtos
        /// </summary>
        public void FilterProducts()
        {
            // The deposit is captured before anything is cleared; a direct call while DepositId is
            // null throws InvalidOperationException.
            int depositId = DepositId.Value;

            // Clearing the cache and then notifying makes bindings read Products again, which
            // rebuilds it with the current filters.
            _products = null;
            NotifyPropertyChanged(nameof(Products));

            // The document header always takes the deposit last used for filtering, so rows and
            // header refer to the same deposit.
            OutboundProductTransactionModel.Entity.DepositId = depositId;
            OutboundProductTransactionModel.NotifyPropertyChanged(nameof(OutboundProductTransactionModel.Deposit));
        }

        /// <summary>
        /// Evento da passagem do TimeSpan de Validação
        /// </summary>
        /// <returns></returns>
        public override Task OnValidationTickElapsed()
        {
            // The create command is re-evaluated on each tick before the base handling runs.
            CreateDocumentCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Pode criar document
        /// </summary>
        /// <returns></returns>
        public bool CanCreateDocument()
        {
            // Validar seleção / introdução
            if (new int?(OutboundProductTransactionModel.Entity.TransactionTypeId).IsNullOrZero())
            {
                // The value is wrapped as int? only to use IsNullOrZero; 0 means no transaction
                // type was chosen.
                return false;
            }

            // Validação base de dados
            return OutboundProductTransactionModel.Validate();
        }

        /// <summary>
        /// Cria documento com os produtos selecionados
        /// </summary>
        /// <returns></returns>
        public void CreateDocument()
        {
            // One context holds the header, rows and deliveries so they are written by the same
            // SaveChanges calls.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var deliveries = new List<Delivery>();

                // The header is added first and the rows reference it through the
                // ProductTransaction navigation property; the transport time is set to the current
                // local time.
                dbContext.ProductTransactions.Add(OutboundProductTransactionModel.Entity);
                OutboundProductTransactionModel.Entity.TransportDateTime = DateTime.Now;

                // Adicionar Linhas de Movimentação
                int rowNumber = 1;
                // Row numbers run on across all products in the basket starting at 1, so two
                // products with 2 and 3 rows give rows 1 to 5.
                foreach (var model in NewMovements)
                {
                    foreach (var customerConsignmentStockProductTransactionRowModel in model.ProductTransactionRows)
                    {
                        // Each basket row becomes a new outbound row linked to its source through
                        // LinkedProductTransactionRowId, which is what the Products query sums
                        // when it works out the remaining balance.
                        var productTransactionRow = new DynaOutboundProductTransactionRowModel();
                        productTransactionRow.Entity = new ProductTransactionRow()
                        {
                            Discount1 = 0,
                            Discount2 = 0,
                            ProductTransaction = OutboundProductTransactionModel.Entity,
                            LinkedProductTransactionRowId = customerConsignmentStockProductTransactionRowModel.Entity.Id,
                            RowNumber = rowNumber,
                            ProductionOrderRowId = customerConsignmentStockProductTransactionRowModel.Entity.ProductionOrderRowId
                        };
                        rowNumber++;

                        // The product is set through the row model, and the invoice unit is then
                        // copied from the row model's main unit, so the row is invoiced in the
                        // main unit.
                        productTransactionRow.ProductId = customerConsignmentStockProductTransactionRowModel.Entity.ProductId;

                        productTransactionRow.MainQuantity = customerConsignmentStockProductTransactionRowModel.ToInvoiceQuantity;
                        productTransactionRow.InvoiceMeasureUnitId = productTransactionRow.MainMeasureUnitId;

                        // Only rows tied to a production order row look for a sales order price
                        // and delivery; other rows keep zero discounts and no price from a sales
                        // order.
                        if (!customerConsignmentStockProductTransactionRowModel.Entity.ProductionOrderRowId.IsNullOrZero())
                        {
                            var productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == customerConsignmentStockProductTransactionRowModel.Entity.ProductionOrderRowId).AsNoTracking().First();
                            // The sales order row is matched by the production order's
                            // ProductionOrderId as SalesOrderId plus the same RowNumber, and only
                            // in a locked, non-deleted order; if none matches, no price or
                            // delivery is set.
                            var salesOrderRow = dbContext.SalesOrderRows.Where(x => x.Order.IsLocked && x.SalesOrderId == productionOrderRow.ProductionOrderId && x.RowNumber == productionOrderRow.RowNumber && !x.IsDeleted).FirstOrDefault();
                            if (salesOrderRow != null)
                            {
                                // The sales price goes to the main or alternative unit price
                                // depending on which unit the sales order row uses; both apply
                                // when the two units are equal.
                                if (salesOrderRow.MeasureUnitId == productTransactionRow.Entity.MainMeasureUnitId)
                                {
                                    productTransactionRow.ValuePerUnit = salesOrderRow.Price;
                                }
                                if (salesOrderRow.MeasureUnitId == productTransactionRow.Entity.AlternativeMeasureUnitId)
                                {
                                    productTransactionRow.AlternativeValuePerUnit = salesOrderRow.Price;
                                }
                                // Because the invoice unit was set to the main unit, this picks
                                // ValuePerUnit unless the units differ.
                                productTransactionRow.Entity.InvoiceValuePerUnit = productTransactionRow.Entity.InvoiceMeasureUnitId == productTransactionRow.Entity.MainMeasureUnitId ? productTransactionRow.Entity.ValuePerUnit : productTransactionRow.AlternativeValuePerUnit;
                                productTransactionRow.Entity.Discount1 = salesOrderRow.RowDiscount1;
                                productTransactionRow.Entity.Discount2 = salesOrderRow.RowDiscount2;

                                // Delivery
                                var delivery = new Delivery()
                                {
                                    SalesOrderRowId = salesOrderRow.Id,
                                    ShippingQuantity = Convert.ToInt32(productTransactionRow.MainQuantity),
                                    ShippingDate = OutboundProductTransactionModel.Entity.DocumentDate,
                                    DestinationId = OutboundProductTransactionModel.Entity.DestinationId,
                                    TransactionTypeId = OutboundProductTransactionModel.Entity.TransactionTypeId,
                                    DeliveryModeId = DeliveryModeModel.GetDefault(),
                                    Sequence = dbContext.Deliveries.Where(x => x.SalesOrderRowId == salesOrderRow.Id && !x.IsDeleted).Select(x => x.Sequence).DefaultIfEmpty(0).Max() + 1,
                                    Price = productTransactionRow.Entity.InvoiceValuePerUnit,
                                    OriginalDate = OutboundProductTransactionModel.Entity.DocumentDate
                                };
                                // The delivery rounds MainQuantity with Convert.ToInt32, so 2.5
                                // becomes 2 and 3.5 becomes 4. Its Sequence is one more than the
                                // highest stored non-deleted sequence for that sales order row, or
                                // 1 when there is none, and its price is the row's invoice unit
                                // price.
                                deliveries.Add(delivery);

                                // The delivery is linked to the row and tracked by the context;
                                // the local list is kept so the matching sales order rows can be
                                // checked after saving.
                                productTransactionRow.Entity.Delivery = delivery;
                                dbContext.Deliveries.Add(delivery);
                            }

                        }

                        // Descrição de cabeçalho de documento associado
                        var salesOrderProductTransactionRow = dbContext.ProductTransactionRows.Include("ProductTransaction.TransactionType").Where(x => x.Id == customerConsignmentStockProductTransactionRowModel.Entity.Id).AsNoTracking().First();
                        // Builds "type description, document number.row number - date as
                        // dd/MM/yyyy" from the source row, read without tracking so it is not
                        // saved again.
                        var txt = salesOrderProductTransactionRow.ProductTransaction.TransactionType.Description + " " + salesOrderProductTransactionRow.ProductTransaction.DocumentNumber + "." + salesOrderProductTransactionRow.RowNumber + " - " + salesOrderProductTransactionRow.ProductTransaction.DocumentDate.ToString("dd/MM/yyyy");
                        // Truncar a 50 caracteres
                        productTransactionRow.Entity.Description3 = txt.Length > 50 ? txt.Substring(0, 50) : txt;

                        // Each row is added to the context explicitly, in addition to its link to
                        // the header.
                        dbContext.ProductTransactionRows.Add(productTransactionRow.Entity);
                    }
                }

                // Campos do Código de Documento
                OutboundProductTransactionModel.SetExternalDocumentNumber(dbContext);
                // The document number is assigned only after all rows exist; on false the method
                // returns before saving, and the basket and header stay as they were.
                var result = OutboundProductTransactionModel.SetDocumentNumber(true);
                if (result == false)
                {
                    return;
                }

                // Guardar inicialmente
                int saveResult = dbContext.SaveChanges();
                // A failed save returns without resetting the screen, so the user keeps the
                // basket.
                if (saveResult == -1)
                {
                    return;
                }

                // Validar se todas as linhas da encomenda de venda força o encerramento da encomenda
                if (deliveries.Any())
                {
                    // Distinct checks each sales order row once even when several deliveries point
                    // to it; every delivery built here has SalesOrderRowId set.
                    foreach (var salesOrderRowId in deliveries.Select(x => x.SalesOrderRowId.Value).Distinct())
                    {
                        // Loaded through the same context, so setting IsClosed is written by the
                        // second SaveChanges; a row is closed once its processed quantity reaches
                        // its ordered quantity.
                        var so = new SalesOrderRowModel(salesOrderRowId, dbContext, new List<string>() { "Order" });
                        if (so.ProcessedQuantity >= so.Entity.Quantity)
                        {
                            so.Entity.IsClosed = true;
                        }
                    }
                }

                // Guardar final de Ordens de venda
                saveResult = dbContext.SaveChanges();
                if (saveResult == -1)
                {
                    return;
                }
            }

            // Resetar UI
            _newMovements = null;
            // After both saves the basket is emptied and a new header in the printed state
            // replaces the saved one.
            NotifyPropertyChanged("NewMovements");
            OutboundProductTransactionModel = new DynaOutboundProductTransactionModel(new ProductTransaction()
            {
                StateId = DynaInboundProductTransactionModel.PrintedStateId
            });
            // Rebuilds the list so the new linked rows lower the remaining balances, and puts the
            // current deposit on the new header.
            FilterProducts();
        }

        #endregion

    }
}
