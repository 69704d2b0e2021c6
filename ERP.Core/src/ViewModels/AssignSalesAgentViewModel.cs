/*
 * Reassigns the first and second sales agent on a customer's open sales order rows and outbound
 * product transactions. Both lists load lazily from DbContext on first read, with each item
 * starting selected. The tri-state "all selected" properties read and set the IsSelected flags of
 * those lists. SaveLists writes SalesAgentId and, when its flag allows, SalesAgent2Id into every
 * selected entity and persists the change. It then drops both cached lists so the next read
 * queries them again. The save command is enabled only while at least one item in either list is
 * selected, and that check is rerun on each validation tick.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class AssignSalesAgentViewModel : BaseViewModel
    {
        #region Commands

        private DelegateCommand _viewOrderCommand;
        public DelegateCommand ViewOrderCommand
        {
            get
            {
                if (_viewOrderCommand == null)
                {
                    // The command parameter must be a boxed int order id; a null or any other type
                    // makes the cast throw when the command executes.
                    _viewOrderCommand = new DelegateCommand(param => ViewOrder((int)param));
                }
                return _viewOrderCommand;
            }
        }

        private DelegateCommand _viewProductTransactionCommand;
        public DelegateCommand ViewProductTransactionCommand
        {
            get
            {
                if (_viewProductTransactionCommand == null)
                {
                    // Same rule as the order command: the parameter must be a boxed int
                    // transaction id.
                    _viewProductTransactionCommand = new DelegateCommand(param => ViewProductTransaction((int)param));
                }
                return _viewProductTransactionCommand;
            }
        }

        private DelegateCommand _saveListsCommand;
        public DelegateCommand SaveListsCommand
        {
            get
            {
                if (_saveListsCommand == null)
                {
                    // The enable check is CanSaveLists, which OnValidationTickElapsed pushes to
                    // the UI through RaiseCanExecuteChanged.
                    _saveListsCommand = new DelegateCommand(param => SaveLists(), param => CanSaveLists());
                }
                return _saveListsCommand;
            }
        }

        private DelegateCommand _closeCommand;

        public DelegateCommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                {
                    _closeCommand = new DelegateCommand(param => Close());
                }
                return _closeCommand;
            }
        }
        #endregion

        #region Fields

        private int _salesAgentId;
        public int SalesAgentId
        {
            get
            {
                return _salesAgentId;
            }
            set
            {
                _salesAgentId = value;
                NotifyPropertyChanged("SalesAgentId");
            }
        }

        /// <summary>
        /// Nullable, so the second agent can be cleared: with UpdateSalesAgent2 true and this null,
        /// SaveLists sets SalesAgent2Id to null on every selected entity.
        /// </summary>
        private int? _salesAgent2Id;
        public int? SalesAgent2Id
        {
            get
            {
                return _salesAgent2Id;
            }
            set
            {
                _salesAgent2Id = value;
                NotifyPropertyChanged("SalesAgent2Id");
            }
        }

        /// <summary>
        /// When false, SaveLists leaves the first agent of the selected entities untouched; the
        /// constructor starts both update flags at true.
        /// </summary>
        private bool _updateSalesAgent;
        public bool UpdateSalesAgent
        {
            get { return _updateSalesAgent; }
            set
            {
                _updateSalesAgent = value;
                NotifyPropertyChanged("UpdateSalesAgent");
            }
        }

        private bool _updateSalesAgent2;
        public bool UpdateSalesAgent2
        {
            get { return _updateSalesAgent2; }
            set
            {
                _updateSalesAgent2 = value;
                NotifyPropertyChanged("UpdateSalesAgent2");
            }
        }

        private int _customerId;
        public int CustomerId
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

        private List<SalesOrderRowModel> _salesOrderRowModels;
        public List<SalesOrderRowModel> SalesOrderRowModels
        {
            get
            {
                if (_salesOrderRowModels == null)
                {
                    // Loads rows of this customer's orders that are neither closed nor deleted,
                    // with both agent navigations included, then materializes them before wrapping
                    // each in a model marked selected. The query runs only while the field is
                    // null, so assigning null forces a fresh load on the next read.
                    _salesOrderRowModels = DbContext.SalesOrderRows.Include("SalesAgent").Include("SalesAgent2").Where(x => !x.IsClosed && !x.IsDeleted && x.Order.CustomerId.Equals(CustomerId)).ToList().Select(x => new SalesOrderRowModel(x) { IsSelected = true }).ToList();
                }
                return _salesOrderRowModels;
            }
            set
            {
                _salesOrderRowModels = value;
                NotifyPropertyChanged("SalesOrderRowModels");
            }
        }

        private List<DynaOutboundProductTransactionModel> _productTransactionModels;
        public List<DynaOutboundProductTransactionModel> ProductTransactionModels
        {
            get
            {
                if (_productTransactionModels == null)
                {
                    // Read once into locals that the query expression below captures as plain
                    // values.
                    var outboundTreatmentId = DynaTransactionTypeModel.OutboundTreatmentId;
                    var editedStateId = DynaOutboundProductTransactionModel.EditingStateId;
                    var printedStateId = DynaOutboundProductTransactionModel.PrintedStateId;

                    // Keeps non-deleted transactions of this customer whose type has the outbound
                    // treatment and whose state is editing or printed; transactions in any other
                    // state are not listed, so they cannot be reassigned here.
                    _productTransactionModels = DbContext.ProductTransactions.Include("SalesAgent").Include("SalesAgent2").Include("TransactionType").Where(x => !x.IsDeleted && x.TransactionType.TreatmentId.Equals(outboundTreatmentId) && x.CustomerId.Equals(CustomerId) && (x.StateId.Equals(editedStateId) || x.StateId.Equals(printedStateId))).ToList().Select(x => new DynaOutboundProductTransactionModel(x) { IsSelected = true }).ToList();
                }
                return _productTransactionModels;
            }
            set
            {
                _productTransactionModels = value;
                NotifyPropertyChanged("ProductTransactionModels");
            }
        }

        public bool? AreAllOrdersSelected
        {
            get
            {
                // All returns true on an empty sequence, so with no rows this reports true rather
                // than false.
                if (SalesOrderRowModels.All(x => x.IsSelected))
                {
                    return true;
                }
                if (SalesOrderRowModels.All(x => !x.IsSelected))
                {
                    return false;
                }
                // A mixed selection yields null, the indeterminate value.
                return null;
            }
            set
            {
                // Null changes no selection but still raises the change notification.
                if (value.HasValue)
                {
                    foreach (var order in SalesOrderRowModels)
                    {
                        order.IsSelected = value.Value;
                    }
                }
                NotifyPropertyChanged("AreAllOrdersSelected");
            }
        }

        public bool? AreAllProductTransactionsSelected
        {
            get
            {
                if (ProductTransactionModels.All(x => x.IsSelected))
                {
                    return true;
                }
                if (ProductTransactionModels.All(x => !x.IsSelected))
                {
                    return false;
                }
                return null;
            }
            set
            {
                if (value.HasValue)
                {
                    foreach (var productTransaction in ProductTransactionModels)
                    {
                        productTransaction.IsSelected = value.Value;
                    }
                }
                NotifyPropertyChanged("AreAllProductTransactionsSelected");
            }
        }

        #endregion

        #region Constructors

        public AssignSalesAgentViewModel(int salesAgentId, int customerId, int? salesAgent2Id) : base(true)
        {
            CustomerId = customerId;
            SalesAgentId = salesAgentId;
            SalesAgent2Id = salesAgent2Id;
            UpdateSalesAgent = true;
            UpdateSalesAgent2 = true;
        }

        #endregion

        #region OnChanged

        /// <summary>
        /// Runs on each validation tick and makes the UI re-read CanSaveLists, which keeps the save
        /// command's enabled state in step with the checkboxes.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            SaveListsCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        #endregion

        #region Methods

        public void ViewOrder(int orderId)
        {
            OrderRowsViewListViewModel.OpenEditWindow(orderId, null, null);
        }

        public void ViewProductTransaction(int productTransactionId)
        {
            // Builds a fresh model by id from the shared DbContext before opening the edit window.
            DynaOutboundProductTransactionsEditableListViewModel.OpenDynaOutboundProductTransactionEditWindow(new DynaOutboundProductTransactionModel(productTransactionId, DbContext), true);
        }

        public void Close()
        {
            Window.Close();
        }

        public bool CanSaveLists()
        {
            // Reading these properties triggers the initial database load of a list that has not
            // been read yet.
            return SalesOrderRowModels.Any(x => x.IsSelected) || ProductTransactionModels.Any(x => x.IsSelected);
        }

        public void SaveLists()
        {
            // ToList snapshots the selected rows before any write. SaveChanges runs once per row,
            // so each row is committed on its own; if one save throws, the rows before it stay
            // saved and the lists are not reset.
            foreach (var item in SalesOrderRowModels.Where(x => x.IsSelected).ToList())
            {
                if (UpdateSalesAgent)
                {
                    item.Entity.SalesAgentId = SalesAgentId;
                }
                if (UpdateSalesAgent2)
                {
                    item.Entity.SalesAgent2Id = SalesAgent2Id;
                }
                DbContext.SaveChanges();
            }
            // Clearing the cache makes the getter query again; rows that are still open come back
            // with their new agents and are selected again.
            SalesOrderRowModels = null;
            NotifyPropertyChanged("SalesOrderRowModels");

            foreach (var item in ProductTransactionModels.Where(x => x.IsSelected).ToList())
            {
                if (UpdateSalesAgent)
                {
                    item.Entity.SalesAgentId = SalesAgentId;
                }
                if (UpdateSalesAgent2)
                {
                    item.Entity.SalesAgent2Id = SalesAgent2Id;
                }

                // Transactions persist through the model's own Save on the shared context instead
                // of a direct SaveChanges.
                item.Save(DbContext);
            }
            // Same reset as for the order rows, so the transaction list reloads with the saved
            // agents on its next read.
            ProductTransactionModels = null;
            NotifyPropertyChanged("ProductTransactionModels");
        }
        #endregion
    }
}
