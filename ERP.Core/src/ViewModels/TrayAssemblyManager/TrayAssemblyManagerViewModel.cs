/*
 * Exchanges records with a remote service through Api, pushing local products, suppliers, product
 * transactions and boms out and pulling the newest bom, order or product transaction back to store
 * and open in an editor. Upload is the single entry point, reached through UploadCommand with the
 * command parameter as the case key. Every push except the customers case opens its own
 * ErpDatabaseContainer on the selected connection string with lazy loading on, queries non-deleted
 * rows and sends them one at a time. Pulls turn the service objects into local records with the
 * parsers' Store methods and open the stored record's edit window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DynaConnect.CDM.Objects;
using DynaConnect.CDM.Requests;
using ERP.Serialization.MelsaNex.ObjectModels;
using ERP.Serialization.MelsaNex.Parsers;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Queries;
using ERP.Domain.Helpers;

namespace ERP.Core.ViewModels.TrayAssemblyManager
{
    public class TrayAssemblyManagerViewModel: Base.BaseViewModel
    {
        public DelegateCommand UploadCommand
        {
            get
            {
                // Created lazily on first read and reused afterwards; the parameter is cast with
                // as, so anything but a string reaches Upload as null.
                if (_uploadCommand == null)
                    _uploadCommand = new DelegateCommand((param) => Upload(param as string));

                return _uploadCommand;
            }
        }
        private DelegateCommand _uploadCommand = null;
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="TrayAssemblyManagerViewModel" /> class.
        /// </summary>
        public TrayAssemblyManagerViewModel() : base(true)
        {
        }

        #endregion
        public async Task Upload(string type)
        {
            // A key not listed here, null included, matches no case, and the call returns without
            // doing anything.
            switch (type)
            {
                case "Customers":
                    {
                        await UploadCustomers();
                        break;
                    }
                case "Suppliers":
                    {
                        await UploadSuppliers();
                        break;
                    }
                case "Products":
                    {
                        await UploadProducts();
                        break;
                    }
                case "ProductTransactionRows":
                    {
                        await UploadProductTransactionRows();
                        break;
                    }
                case "Boms":
                    {
                        await UploadBoms();

                        break;
                    }
                case "DownBom":
                    {
                        await DownLastBom();
                        break;
                    }
                case "DownOrder":
                    {
                        await DownLastOrder();
                        break;
                    }
                case "DownLastProductTransaction":
                    {
                        await DownLastProductTransaction();
                        break;
                    }
            }
        }
        private async Task UploadCustomers()
        {

            // Three fixed code filters are sent with the query; the result is awaited but not
            // kept.
            List<RequestFilter> filters = new List<RequestFilter>
            {
                new RequestFilter("code", "123456"),
                new RequestFilter("code", "1903023"),
                new RequestFilter("code", "24055")
            };

            await Api.TryGetManyBoms(filters);
        }
        private async Task UploadProducts()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading lets the parser read each entity's navigation properties on access
                // while the context is still open.
                dbContext.Configuration.LazyLoadingEnabled = true;
                var finishedGood = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;
                // Keeps only non-deleted products whose group's material has the finished-good
                // product type; nothing is loaded until the loop enumerates the query.
                var products = dbContext.Products.Where(x => !x.IsDeleted && x.ProductGroup.Material.ProductTypeId == finishedGood);

                // Items are sent one by one, each call awaited before the next, and the query
                // stays open across those awaits inside the using block.
                foreach (var product in products)
                {
                    await Api.TryCreateProduct(product.Id, ProductMelsaNexParser.Encode(product));
                }
            }
        }
        private async Task UploadSuppliers()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = true;
                var suppliers = dbContext.Suppliers.Where(x => !x.IsDeleted);

                foreach (var supplier in suppliers)
                {
                    await Api.TryCreateSupplier(SupplierMelsaNexParser.Encode(supplier));
                }
            }
        }
        private async Task UploadProductTransactionRows()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = true;
                // Only non-deleted rows with TransactionTypeId 30 and an Id above 14116 are sent;
                // rows at or below that Id are skipped.
                var productTransactions = dbContext.ProductTransactions.Where(x => !x.IsDeleted && x.TransactionTypeId == 30 && x.Id > 14116);

                foreach (var productTransaction in productTransactions)
                {
                    await Api.TryCreateProductTransaction(productTransaction.Id, ProductTransactionMelsaNexParser.Encode(productTransaction));
                }
            }
        }
        /// <summary>
        /// Holds the service-side _id of the last bom sent by UploadBoms; each loop pass overwrites
        /// it, and a null result leaves it null.
        /// </summary>
        private string mongoId = "";
        private async Task UploadBoms()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = true;
                var boms = dbContext.Boms.Where(x => !x.IsDeleted && x.Code == "SALVEENI");

                foreach (var bom in boms)
                {
                    BomObjectModel result = await Api.TryCreateBom(bom.Id, BomMelsaNexParser.EncodeForAssembly(bom));
                    mongoId = result?._id;
                }
            }
        }
        private async Task DownLastBom()
        {
            // Last() throws on an empty list, so if the service returns no boms this method fails
            // before anything is stored.
            List<BomObjectModel> productTransactions = await Api.TryGetManyBoms();
            Bom result = BomMelsaNexParser.Store(productTransactions.Last());

            if (result !=null && result.Id != 0)
            {
                // Invoke runs the open on the main window's dispatcher thread, so the editor is
                // created on the UI thread whichever thread resumed after the await.
                System.Windows.Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    BomsViewListViewModel.OpenEditWindow(result.Id);
                });
            }
        }
        private async Task DownLastOrder()
        {
            List<OrderObjectModel> productTransactions = await Api.TryGetManyOrders();
            // Same flow as DownLastBom: the last order in the list is stored, and its editor opens
            // only when a non-null result with a non-zero Id comes back.
            Order result = OrderMelsaNexParser.Store(productTransactions.Last());

            if (result != null && result.Id != 0)
            {
                System.Windows.Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    OrderRowsViewListViewModel.OpenEditWindow(result.Id);
                });
            }
        }
        private async Task DownLastProductTransaction()
        {
            List<ProductTransactionObjectModel> productTransactions;
            ProductTransactionObjectModel productTransactionModel;

            // Outside tray assembly mode, the first fetched transaction is rewritten with local
            // data and stored twice under two transaction types, and the two stored records open
            // in the inbound and outbound editors.
            if (!TrayAssemblyHelper.IsTrayAssembly)
            {
                productTransactions = await Api.TryGetManyProductTransactions();
                // First() throws when the service returns no transactions.
                productTransactionModel = productTransactions.First();

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = true;
                    var transactionTypeCode = "E";
                    var transactionType = dbContext.TransactionTypes.Where(x => x.Code == transactionTypeCode).FirstOrDefault();
                    productTransactionModel.transactionType = TransactionTypeMelsaNexParser.Encode(transactionType);

                    var supplierCode = "4100000757";
                    // The supplier is looked up by a fixed code with First(), which throws if no
                    // row matches. Its payment method, deadline, carriage type and transport type
                    // are then copied onto the transaction.
                    var supplier = dbContext.Suppliers.Where(x => x.Code == supplierCode).First();
                    productTransactionModel.holderDeposit = null;
                    productTransactionModel.supplier = SupplierMelsaNexParser.Encode(supplier);
                    productTransactionModel.paymentMethod = PaymentMethodMelsaNexParser.Encode(supplier.PaymentMethod);
                    productTransactionModel.deadline = DeadlineMelsaNexParser.Encode(supplier.Deadline);
                    productTransactionModel.carriageType = CarriageTypeMelsaNexParser.Encode(supplier.CarriageType);
                    productTransactionModel.transportType = TransportTypeMelsaNexParser.Encode(supplier.TransportType);
                    // discount1 takes the supplier's Discount2, with null becoming 0, and
                    // discount2 is set to 0.
                    productTransactionModel.discount1 = new decimal?(supplier.Discount2.GetValueOrDefault());
                    productTransactionModel.discount2 = new decimal?(0);

                    foreach (var row in productTransactionModel.productTransactionRows)
                    {
                        // Each row's production order row is found by matching the row number and
                        // order document number of the delivery's sales order row. The delivery
                        // must be cleared only after this lookup, which reads it, and First()
                        // throws when no production order row matches.
                        row.productionOrderRow = ProductionOrderRowMelsaNexParser.Encode(dbContext.ProductionOrderRows.Where(x => x.RowNumber == row.delivery.salesOrderRow.rowNumber && x.Order.DocumentNumber == row.delivery.salesOrderRow.order.documentNumber).First());
                        row.delivery = null;
                    }

                    ProductTransaction result = ProductTransactionMelsaNexParser.Store(productTransactionModel);

                    // The list is fetched again rather than reusing the modified object, and its
                    // first entry is stored a second time under transaction type code 1D, giving
                    // the separate record result2.
                    productTransactions = await Api.TryGetManyProductTransactions();
                    productTransactionModel = productTransactions.First();

                    transactionTypeCode = "1D";
                    transactionType = dbContext.TransactionTypes.Where(x => x.Code == transactionTypeCode).FirstOrDefault();
                    productTransactionModel.transactionType = TransactionTypeMelsaNexParser.Encode(transactionType);
                    ProductTransaction result2 = ProductTransactionMelsaNexParser.Store(productTransactionModel);

                    // The inbound editor opens on the first stored record and the outbound editor
                    // on the second.
                    if (result != null && result.Id != 0)
                    {
                        DynaInboundProductTransactionsEditableListViewModel.OpenDynaInboundProductTransactionEditWindow(result.Id, true);
                        DynaOutboundProductTransactionsEditableListViewModel.OpenDynaOutboundProductTransactionEditWindow(result2.Id);
                    }
                }
            }
            // Tray assembly mode stores the first fetched transaction unchanged and opens only the
            // inbound editor.
            if (TrayAssemblyHelper.IsTrayAssembly)
            {
                productTransactions = await Api.TryGetManyProductTransactions();
                productTransactionModel = productTransactions.First();


                ProductTransaction result = ProductTransactionMelsaNexParser.Store(productTransactionModel);

                if (result!=null && result.Id != 0)
                {
                    DynaInboundProductTransactionsEditableListViewModel.OpenDynaInboundProductTransactionEditWindow(result.Id, true);
                }
            }

        }
    }
}
