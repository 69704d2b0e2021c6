/*
 * A view model that applies one payment method and one deadline to a customer's open sales order
 * rows, open quotes and outbound product transactions in the editing or printed state. Each of the
 * three lists is queried from DbContext on first read, with every item pre-selected, and the
 * tri-state properties check or uncheck a whole list. SaveLists writes both IDs to the selected
 * items, commits them, then sets each list to null so the next read queries it again. A validation
 * tick re-evaluates whether saving is allowed, and the view commands open edit windows from an
 * integer id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Quotes;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Database;
using Quote = ERP.Database.Quote;

namespace ERP.Core.ViewModels
{
    public class UpdatePaymentMethodAndDeadlineViewModel : BaseViewModel
    {
        #region Ctor

        /// <summary>
        /// No list is queried here; each one loads on first read and filters on whatever CustomerId
        /// holds at that moment.
        /// </summary>
        public UpdatePaymentMethodAndDeadlineViewModel(int paymentMethodId, int deadlineId, int customerId) : base(true)
        {
            CustomerId = customerId;
            PaymentMethodId = paymentMethodId;
            DeadlineId = deadlineId;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Polling the save command on each tick keeps the save button's enabled state in step with
        /// checkbox changes in the three lists.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            SaveListsCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Méthode pour ouvrir la fiche commande
        /// </summary>
        /// <param name="orderId"> ID de la commande </param>
        public void ViewOrder(int orderId)
        {
            OrderRowsViewListViewModel.OpenEditWindow(orderId, null, null);
        }

        /// <summary>
        /// Méthode pour ouvrir la fiche transaction produit
        /// </summary>
        /// <param name="productTransactionId"> ID de la transaction produit </param>
        public void ViewProductTransaction(int productTransactionId)
        {
            // The transaction model is built from its id with the shared DbContext before the edit
            // window is opened.
            DynaOutboundProductTransactionsEditableListViewModel.OpenDynaOutboundProductTransactionEditWindow(
                new DynaOutboundProductTransactionModel(productTransactionId, DbContext), true);
        }

        /// <summary>
        /// MÉthode pour ouvrir la fiche devis
        /// </summary>
        /// <param name="quoteId"> ID du devis </param>
        public void ViewQuote(int quoteId)
        {
            var window = new EditWindow(new QuoteEdit(null, quoteId, null), false);
            // Manual sizing lets the explicit Width and Height below take effect; for example, a
            // 1920 by 1040 work area gives a 1152 by 624 window.
            window.SizeToContent = SizeToContent.Manual;
            window.Width = SystemParameters.WorkArea.Width * .6;
            window.Height = SystemParameters.WorkArea.Height * .6;
            WindowsManager.OpenWindow(window, "Quotes.QuoteEdit.Title.Label");
        }

        /// <summary>
        /// Méthode pour fermer la fenêtre
        /// </summary>
        public void Close()
        {
            Window.Close();
        }

        /// <summary>
        /// Reading the lists here makes any list that has not been queried yet load from the
        /// database. This returns false only when all three lists have no selected item, including
        /// when all three are empty.
        /// </summary>
        public bool CanSaveLists()
        {
            return SalesOrderRowModels.Any(x => x.IsSelected) || ProductTransactionModels.Any(x => x.IsSelected) ||
                   QuoteModels.Any(x => x.IsSelected);
        }

        /// <summary>
        /// MÉthode pour enregistrer les listes 
        /// </summary>
        public void SaveLists()
        {
            // ToList takes a snapshot of the selected rows. SaveChanges runs once per row, so if a
            // later row fails, the rows already saved stay committed.
            foreach (var order in SalesOrderRowModels.Where(x => x.IsSelected).ToList())
            {
                order.PaymentMethodId = PaymentMethodId;
                order.Entity.DeadlineId = DeadlineId;
                DbContext.SaveChanges();
            }
            
            // Clearing the cache makes the next read query the database again, so the bound grid
            // shows fresh rows, all pre-selected once more.
            SalesOrderRowModels = null;
            NotifyPropertyChanged(nameof(SalesOrderRowModels));

            foreach (var quote in QuoteModels.Where(x => x.IsSelected).ToList())
            {
                quote.Entity.PaymentMethodId = PaymentMethodId;
                quote.Entity.DeadlineId = DeadlineId;
                DbContext.SaveChanges();
            }

            QuoteModels = null;
            NotifyPropertyChanged(nameof(QuoteModels));
            
            // Unlike orders and quotes, product transactions are committed through the model's own
            // Save with the shared context.
            foreach (var productTransaction in ProductTransactionModels.Where(x => x.IsSelected).ToList())
            {
                productTransaction.Entity.PaymentMethodId = PaymentMethodId;
                productTransaction.Entity.DeadlineId = DeadlineId;
                productTransaction.Save(DbContext);
            }
            
            ProductTransactionModels = null;
            NotifyPropertyChanged(nameof(ProductTransactionModels));
        }
        
        #endregion

        #region Commands

        private DelegateCommand _viewOrderCommand;

        public DelegateCommand ViewOrderCommand
        {
            // Created on first access and reused afterwards. The parameter is cast to int, so the
            // binding must pass an integer id, or the cast throws.
            get { return _viewOrderCommand ??= new DelegateCommand(param => ViewOrder((int)param)); }
        }
        
        private DelegateCommand _viewQuoteCommand;

        public DelegateCommand ViewQuoteCommand
        {
            get { return _viewQuoteCommand ??= new DelegateCommand(param => ViewQuote((int)param)); }
        }
        
        private DelegateCommand _viewProductTransactionCommand;

        public DelegateCommand ViewProductTransactionCommand
        {
            get
            {
                return _viewProductTransactionCommand ??=
                    new DelegateCommand(param => ViewProductTransaction((int)param));
            }
        }

        #endregion

        #region Bdc

        private DelegateCommand _saveListsCommand;

        public DelegateCommand SaveListsCommand
        {
            get
            {
                // Its can-execute check is CanSaveLists, refreshed on each validation tick.
                return _saveListsCommand ??=
                    new DelegateCommand(param => SaveLists(), param => CanSaveLists());
            }
        }
        
        private DelegateCommand _closeCommand;

        public DelegateCommand CloseCommand
        {
            get { return _closeCommand ??= new DelegateCommand(param => Close()); }
        }

        #endregion

        #region Properties

        private int _deadlineId;

        public int DeadlineId
        {
            // Copied onto each selected item by SaveLists.
            get => _deadlineId;
            set
            {
                _deadlineId = value;
                NotifyPropertyChanged(nameof(DeadlineId));
            }
        }
        
        private int _paymentMethodId;

        public int PaymentMethodId
        {
            get => _paymentMethodId;
            set
            {
                _paymentMethodId = value;
                NotifyPropertyChanged(nameof(PaymentMethodId));
            }
        }
        
        private int _customerId;

        public int CustomerId
        {
            // Used only as a filter in the three list queries. Changing it does not reset lists
            // that are already loaded, so they keep their rows until they are cleared.
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        private List<SalesOrderRowModel> _salesOrderRowModels;

        public List<SalesOrderRowModel> SalesOrderRowModels
        {
            get
            {
                // The Include calls use the type names PaymentMethod and Deadline as navigation
                // paths. The filter keeps rows that are not closed, not deleted, and whose order
                // belongs to the customer. It runs in the database; the first ToList materializes
                // the results, then each row is wrapped in a model.
                return _salesOrderRowModels ??=
                    ((IQueryable<SalesOrderRow>)DbContext.SalesOrderRows
                        .Include(nameof(PaymentMethod))
                        .Include(nameof(Deadline))).Where(x=>!x.IsClosed && !x.IsDeleted && x.Order.CustomerId == CustomerId).ToList().Select(
                        x => new SalesOrderRowModel(x) { IsSelected = true })
                    .ToList();
            }
            set
            {
                _salesOrderRowModels = value;
                NotifyPropertyChanged(nameof(SalesOrderRowModels));
            }
        }
        
        private List<DynaOutboundProductTransactionModel> _productTransactionModels;

        public List<DynaOutboundProductTransactionModel> ProductTransactionModels
        {
            get
            {
                if (_productTransactionModels == null)
                {
                    // These ids are read once into locals that the query expression captures.
                    var outboundTreatmentId = DynaTransactionTypeModel.OutboundTreatmentId;
                    var editedStateId = DynaOutboundProductTransactionModel.EditingStateId;
                    var printedStateId = DynaOutboundProductTransactionModel.PrintedStateId;
                    // A transaction is kept when it is not deleted, its type's treatment is
                    // outbound, it belongs to the customer, and its state is either editing or
                    // printed.
                    _productTransactionModels =
                        ((IQueryable<ProductTransaction>)DbContext.ProductTransactions
                            .Include(nameof(PaymentMethod))
                            .Include(nameof(Deadline)).Include(nameof(TransactionType)))
                        .Where(x => !x.IsDeleted && x.TransactionType.TreatmentId == outboundTreatmentId && x.CustomerId == CustomerId && (x.StateId == editedStateId || x.StateId == printedStateId)).ToList().Select(
                            x => new DynaOutboundProductTransactionModel(x) { IsSelected = true })
                        .ToList();
                }

                return _productTransactionModels;
            }
            set
            {
                _productTransactionModels = value;
                NotifyPropertyChanged(nameof(ProductTransactionModels));
            }
        }
        
        private List<QuoteModel> _quoteModels;

        public List<QuoteModel> QuoteModels
        {
            get
            {
                // A quote is kept when at least one of its non-deleted rows is still open. A quote
                // whose rows are all deleted is excluded, because All over an empty set is true
                // and the negation gives false.
                return _quoteModels ??=
                    ((IQueryable<Quote>)DbContext.Quotes
                        .Include(nameof(PaymentMethod))
                        .Include(nameof(Deadline))).Where(x => !x.QuoteRows.Where(y => !y.IsDeleted).All(y => y.IsClosed) && !x.IsDeleted && x.CustomerId == CustomerId).ToList().Select(
                        x => new QuoteModel(x) { IsSelected = true })
                    .ToList();
            }
            set
            {
                _quoteModels = value;
                NotifyPropertyChanged(nameof(QuoteModels));
            }
        }
        public bool? AreAllOrdersSelected
        {
            get
            {
                // Gives true when every row is selected, false when none is, and null for a mix.
                // An empty list returns true, because the first check already passes.
                if (SalesOrderRowModels.All(x => x.IsSelected))
                    return true;
                if (SalesOrderRowModels.All(x => !x.IsSelected))
                    return false;
                return null;
            }
            set
            {
                // Setting null, which is the indeterminate checkbox state, changes no row and only
                // raises the notification.
                if (value != null)
                {
                    foreach (var line in this.SalesOrderRowModels)
                    {
                        line.IsSelected = (bool)value;
                    }
                }
                NotifyPropertyChanged(nameof(AreAllOrdersSelected));
            }
        }
        
        public bool? AreAllProductTransactionsSelected
        {
            get
            {
                // Follows the same tri-state rule as the orders, so an empty list reads as true.
                if (ProductTransactionModels.All(x => x.IsSelected))
                    return true;
                if (ProductTransactionModels.All(x => !x.IsSelected))
                    return false;
                return null;
            }
            set
            {
                // A non-null value sets every transaction's IsSelected to that value.
                if (value != null)
                {
                    foreach (var line in this.ProductTransactionModels)
                    {
                        line.IsSelected = (bool)value;
                    }
                }
                NotifyPropertyChanged(nameof(AreAllProductTransactionsSelected));
            }
        }
        
        public bool? AreAllQuotesSelected
        {
            get
            {
                // Follows the same tri-state rule for quotes, so an empty list reads as true.
                if (QuoteModels.All(x => x.IsSelected))
                    return true;
                if (QuoteModels.All(x => !x.IsSelected))
                    return false;
                return null;
            }
            set
            {
                // A non-null value sets every quote's IsSelected to that value; null leaves the
                // selection as it is.
                if (value != null)
                {
                    foreach (var line in this.QuoteModels)
                    {
                        line.IsSelected = (bool)value;
                    }
                }
                NotifyPropertyChanged(nameof(AreAllQuotesSelected));
            }
        }
        #endregion
    }
}
