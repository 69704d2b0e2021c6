/*
 * Wraps one document object model together with the transaction type it will be imported under,
 * and runs its import or deletion through TrayAssemblyHelper while exposing a loading flag to the
 * UI. Import collects the ids of the product transactions it creates and, when there are some,
 * checks their rows for missing prices off the UI thread. A row that is not yet assembled and has
 * a unit value of zero or less triggers a notification to each user named in an application
 * setting, with a body built differently for inbound transactions and for all others. Delete and
 * Import share one cancellation token source: when a token is on record, starting either operation
 * first cancels and discards the old source.
 */
using ERP.Serialization.MelsaNex.ObjectModels;
using ERP.Core.Helpers;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    public class ProductTransactionObjectModelWrapper : ViewModels.Base.BaseViewModel
    {
        #region Properties
        private bool _isLoading;
        public ProductTransactionObjectModel ProductTransactionObjectModel { get; set; }
        public int TransactionTypeId { get; set; }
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
        /// Takes the customer's code first and falls back to the supplier's. It yields an empty
        /// string when the model, both parties or the code are null; HolderName1 follows the same
        /// order.
        /// </summary>
        public string HolderCode => this.ProductTransactionObjectModel?.customer?.code ?? this.ProductTransactionObjectModel?.supplier?.code ?? string.Empty;
        public string HolderName1 => this.ProductTransactionObjectModel?.customer?.name1 ?? this.ProductTransactionObjectModel?.supplier?.name1 ?? string.Empty;
        private ObservableCollection<int> _productTransationIds;
        /// <summary>
        /// Ids only accumulate: each successful Import appends the new ones, and nothing here
        /// removes them.
        /// </summary>
        public ObservableCollection<int> ProductTransactionIds
        {
            get
            {
                if (_productTransationIds == null)
                {
                    _productTransationIds = new ObservableCollection<int>();
                }
                return _productTransationIds;
            }
        }
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Created on demand, so once Delete or Import has dropped the old source, the next read
        /// builds a fresh one that is not cancelled.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                return _cancellationTokenSource;
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }
        /// <summary>
        /// None means no operation is on record. A successful Import resets it to None, while
        /// Delete and a failed Import leave it set, so the next call cancels the source first.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        #endregion Properties
        #region Constructor
        public ProductTransactionObjectModelWrapper(ProductTransactionObjectModel productTransactionObjectModel, int transactionTypeId) : base(false)
        {
            this.ProductTransactionObjectModel = productTransactionObjectModel;
            this.TransactionTypeId = transactionTypeId;
        }
        #endregion Constructor
        #region Methods
        public async Task<bool> Delete()
        {
            // Nulling the field after Dispose makes the getter at the token assignment below
            // create a new source instead of handing out the disposed one.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = true;
            });
            // The flag is set and a 200 ms delay elapses before the token is taken and the helper
            // is called.
            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;

            bool result = false;

            // Any exception from the helper is swallowed, so the caller gets false exactly as when
            // the helper itself reports failure, and the loading flag is still cleared.
            try
            {

                // Only the document's _id is passed to the helper.
                result = await TrayAssemblyHelper.Delete(this.ProductTransactionObjectModel._id);

            }
            catch (System.Exception)
            {
            }

            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = false;
            });

            return result;
        }
        public async Task Import()
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = true;
            });
            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // The ids returned are those of the product transactions the helper created for
                // this document under TransactionTypeId.
                List<int> productTransactionIds = await TrayAssemblyHelper.Import(this.ProductTransactionObjectModel, TransactionTypeId);

                // The price check is awaited on a thread-pool thread. The ids are therefore added
                // and the flag cleared only after every notification has been sent, and the check
                // is skipped for an empty list.
                if (productTransactionIds != null && productTransactionIds.Any())
                {
                    await Task.Run(() =>
                    {
                        _checkAssemblyPrice(productTransactionIds);
                    });
                }

                // This loop has no null guard of its own; a null id list from the helper throws
                // here and lands in the catch, which clears the loading flag and shows the error.
                foreach (var item in productTransactionIds)
                {
                    ProductTransactionIds.Add(item);
                }

                // With the token back at None, the next Delete or Import reuses the current source
                // and does not cancel it.
                _currentCancellationToken = CancellationToken.None;

                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
            }
            catch (System.Exception ex)
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    // Both the flag reset and the error message run through the dispatcher, so the
                    // user sees the exception text in a message box.
                    System.Windows.MessageBox.Show(ex.Message);
                });
            }

        }
        /// <summary>
        /// Reads a semicolon-separated list of usernames from the application settings and resolves
        /// it to the ids of users that are not deleted. It returns early, without opening the ERP
        /// database, when the setting is blank or no name matches. Otherwise it runs one row query
        /// per product transaction id and sends one notification per matching row to every resolved
        /// user.
        /// </summary>
        private void _checkAssemblyPrice(List<int> productTransactionIds)
        {
            var userString = Domain.Components.AppSettings.GetValue("TrayAssembly.UsernamesToNotifyMissingPriceInProductTransactions");

            if (string.IsNullOrWhiteSpace(userString))
            {
                return;
            }

            // Split keeps spaces and does no trimming, so "user1;user2" gives two names, while
            // "user1; user2" gives "user1" and " user2", and the second name only matches a
            // username written with that leading space.
            var userList = userString.Split(';').ToList();

            List<int> userIds = new List<int>();
            using (Database.Authentication.AuthenticationDatabaseContainer dbContext = new Database.Authentication.AuthenticationDatabaseContainer())
            {
                // Usernames are matched exactly through Contains, which the query runs against the
                // authentication database.
                userIds = dbContext.Users.Where(x => !x.isDeleted && userList.Contains(x.Username)).Select(x => x.Id).ToList();
            }
            
            if (!userIds.Any())
            {
                return;
            }

            // Opened on the currently selected connection string and kept open for all ids, so
            // every row query and the lazy navigations it uses go through one context.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                foreach (var productTransactionId in productTransactionIds)
                {
                    // The includes load every navigation that either message body reads. The
                    // filter keeps rows of this transaction that are not deleted, not assembled
                    // and have a unit value of zero or less, so a row at 0.00 is reported and one
                    // at 0.01 is not.
                    var missingPriceProductionsRows = dbContext.ProductTransactionRows
                        .Include(z => z.ProductTransaction.AuthorSupplier)
                        .Include(z => z.ProductTransaction.TransactionType)
                        .Include(z => z.ProductTransaction.Customer)
                        .Include(z => z.ProductTransaction.Deposit)
                        .Include(z => z.ProductTransaction.Destination.City.Province)
                        .Include(z => z.ProductionOrderRow.Order.Customer)
                        .Include(z => z.Delivery.SalesOrderRow.Order.Customer)
                        .Include(z => z.Product)
                        .Where(x => !x.IsDeleted && x.ProductTransactionId == productTransactionId && !x.IsAssembled && x.ValuePerUnit <= 0)
                        .ToList();
                        
                    foreach (var row in missingPriceProductionsRows)
                    {
                        // Inbound rows take their customer and order from the production order row
                        // and show the deposit. All other rows take the customer from the
                        // transaction, show the destination with its address, city and province,
                        // and reach the order through the delivery's sales order row.
                        if (row.ProductTransaction.TransactionType.TreatmentId == Models.DynaTransactionTypeModel.InboundTreatmentId)
                        {
                            // Row numbers are padded to two digits, and the order row number is
                            // shown plus one, so a stored order row 4 prints as "05" while a
                            // transaction row 4 prints as "04". Dates print as dd/MM/yyyy.
                            var body = $"{Core.Properties.Resources.Entities_ProductTransaction_Properties_Document_Label}: {row.ProductTransaction.TransactionType.Description} - {row.ProductTransaction.DocumentNumber}.{row.RowNumber.ToString("00")} - {row.ProductTransaction.DocumentDate.ToString("dd/MM/yyyy")} \n" +
                                $"{Core.Properties.Resources.Entities_TrayAssembly_Label}: {row.ProductTransaction.AuthorSupplier.Code} - {row.ProductTransaction.AuthorSupplier.Name1} \n" +
                                $"{Core.Properties.Resources.Entities_ProductTransaction_Properties_Customer_Label}: {row.ProductionOrderRow.Order.Customer.Code} - {row.ProductionOrderRow.Order.Customer.Name1} \n" +
                                $"{Core.Properties.Resources.Entities_DepositLocation_Properties_DepositSupplier_Label}: {row.ProductTransaction.Deposit.Code} - {row.ProductTransaction.Deposit.Description} \n" +
                                $"{Core.Properties.Resources.ComboBoxes_PaperPrevisionsProductsReportFilter_Product_Box}: {row.Product.Code} - {row.Description1} - {row.Description2} - {row.Description3} \n" +
                                $"{Core.Properties.Resources.ComboBoxes_ProductGroupTreatments_Items_ProductionOrder}: {row.ProductionOrderRow.Order.DocumentNumber}.{(row.ProductionOrderRow.RowNumber + 1).ToString("00")} - {row.ProductionOrderRow.Order.Date.ToString("dd/MM/yyyy")} \n" +
                                $"{Core.Properties.Resources.Entities_CustomerRow_Properties_Price_Label} {(row.ProductTransaction.TransactionType.TreatmentId == Models.DynaTransactionTypeModel.InboundTreatmentId ? Core.Properties.Resources.Entities_ProductTransactionRow_Properties_Assembled_Label : Core.Properties.Resources.ComboBoxes_ContractReferences_Items_Sale)} {Core.Properties.Resources.Default_Messages_Missing_Label}";

                            // The inbound action type is passed, so the notification is tagged
                            // differently from the one built in the other branch.
                            this._sendToUsers(userIds, row, body, Domain.Components.Notification.NotificationActionType.TrayAssemblyProductTransactionAssemblyMissingPriceInbound);

                        }
                        else
                        {
                            var body = $"{Core.Properties.Resources.Entities_ProductTransaction_Properties_Document_Label}: {row.ProductTransaction.TransactionType.Description} - {row.ProductTransaction.DocumentNumber}.{row.RowNumber.ToString("00")} - {row.ProductTransaction.DocumentDate.ToString("dd/MM/yyyy")} \n" +
                                $"{Core.Properties.Resources.Entities_TrayAssembly_Label}: {row.ProductTransaction.AuthorSupplier.Code} - {row.ProductTransaction.AuthorSupplier.Name1} \n" +
                                $"{Core.Properties.Resources.Entities_ProductTransaction_Properties_Customer_Label}: {row.ProductTransaction.Customer.Code} - {row.ProductTransaction.Customer.Name1} \n" +
                                $"{Core.Properties.Resources.Entities_ProductTransaction_Properties_Destination_Label}: {row.ProductTransaction.Destination.Code} - {row.ProductTransaction.Destination.Name1} ({row.ProductTransaction.Destination.Address}, {row.ProductTransaction.Destination.City.Name} ({row.ProductTransaction.Destination.City.Province.Code})) \n" +
                                $"{Core.Properties.Resources.ComboBoxes_PaperPrevisionsProductsReportFilter_Product_Box}: {row.Product.Code} - {row.Description1} - {row.Description2} - {row.Description3} \n" +
                                $"{Core.Properties.Resources.ComboBoxes_ProductGroupTreatments_Items_ProductionOrder}: {row.Delivery.SalesOrderRow.Order.DocumentNumber}.{(row.Delivery.SalesOrderRow.RowNumber + 1).ToString("00")} - {row.Delivery.SalesOrderRow.Order.Date.ToString("dd/MM/yyyy")} \n" +
                                $"{Core.Properties.Resources.Entities_CustomerRow_Properties_Price_Label} {(row.ProductTransaction.TransactionType.TreatmentId == Models.DynaTransactionTypeModel.InboundTreatmentId ? Core.Properties.Resources.Entities_ProductTransactionRow_Properties_Assembled_Label : Core.Properties.Resources.ComboBoxes_ContractReferences_Items_Sale)} {Core.Properties.Resources.Default_Messages_Missing_Label}";

                            // Every treatment other than inbound falls here and is sent with the
                            // outbound action type.
                            this._sendToUsers(userIds, row, body, Domain.Components.Notification.NotificationActionType.TrayAssemblyProductTransactionAssemblyMissingPriceOutbound);
                        }
                    }

                }
            }

        }
        /// <summary>
        /// Builds one title from the row and sends the same notification to each user id, linked to
        /// the row's product transaction id and labelled with the document number and padded row
        /// number, as a business-rule notification shown both as a popup and through DevExtreme.
        /// </summary>
        private void _sendToUsers(List<int> userIds, ProductTransactionRow row, string body, Domain.Components.Notification.NotificationActionType actionType)
        {
            // The title repeats the price-missing wording, picking the assembled or the sale label
            // by treatment, and ends with the document reference, for example "1234.03" for
            // document 1234 row 3, followed by the document date.
            string title = $"{Core.Properties.Resources.Entities_CustomerRow_Properties_Price_Label} {(row.ProductTransaction.TransactionType.TreatmentId == Models.DynaTransactionTypeModel.InboundTreatmentId ? Core.Properties.Resources.Entities_ProductTransactionRow_Properties_Assembled_Label : Core.Properties.Resources.ComboBoxes_ContractReferences_Items_Sale)} {Core.Properties.Resources.Default_Messages_Missing_Label}: {row.ProductTransaction.DocumentNumber}.{row.RowNumber.ToString("00")} - {row.ProductTransaction.DocumentDate.ToString("dd/MM/yyyy")}";
            foreach (var userId in userIds)
            {
                Domain.Components.Notification.NotificationManager.SendNotification(Domain.Components.Notification.NotificationTypes.BusinessRule, userId, title, body, actionType, row.ProductTransactionId, row.ProductTransaction.DocumentNumber + "." + row.RowNumber.ToString("00"), showDevExtremeNotification: true, showPopupNotification: true);
            }
        }
        #endregion Methods
    }
}
