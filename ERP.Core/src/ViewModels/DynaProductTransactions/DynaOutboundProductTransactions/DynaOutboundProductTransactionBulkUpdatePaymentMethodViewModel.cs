/*
 * Lets the user set a new payment method and deadline on several outbound product transactions at
 * once, then writes them to the database in one save. The constructor wraps each selected
 * transaction in a BulkUpdatePaymentMethodItem on a background task. Each item is prefilled with
 * the transaction's current ids, with a null id read as 0. Each item calls back into the view
 * model when either id changes, so the save command re-checks CanSave. Save loads the matching
 * ProductTransaction rows in a fresh context, copies every non-zero id onto them and saves, then
 * runs the caller's post-save action and closes the window.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components.NotificationAlert;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ERP.Domain;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    public class DynaOutboundProductTransactionBulkUpdatePaymentMethodViewModel : BaseViewModel
    {
        #region Fields
        private DelegateCommand _saveCommand;
        private List<BulkUpdatePaymentMethodItem> _selectedItems;
        private bool _IsSaving;
        private Action _postSaveAction;
        /// <summary>
        /// Both combo caches are filled on first read and then kept for the life of the view model,
        /// with no reload afterwards.
        /// </summary>
        private Dictionary<int, string> _paymentMethodsComboItems;
        private Dictionary<int, string> _deadlinesComboItems;
        #endregion

        #region Commands
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand((param) => Save(),
                        (param) => CanSave());
                }
                return _saveCommand;
            }
        }
        #endregion

        #region Properties
        public List<BulkUpdatePaymentMethodItem> SelectedItems
        {
            get
            {

                if (_selectedItems == null)
                {
                    _selectedItems = new List<BulkUpdatePaymentMethodItem>();
                }
                return _selectedItems;
            }
            set
            {
                _selectedItems = value;
                NotifyPropertyChanged("SelectedItems");
            }
        }

        public bool IsSaving
        {
            get
            {
                return _IsSaving;
            }
            set
            {
                _IsSaving = value;
                NotifyPropertyChanged("IsSaving");
            }
        }

        public Dictionary<int, string> PaymentMethodsComboItems
        {
            get
            {
                if (_paymentMethodsComboItems == null)
                {
                    using (PaymentMethodModel paymentMethodModel = new PaymentMethodModel())
                    {
                        // Only entries not flagged as deleted are offered, keyed by Id, with
                        // display text built as Code, a dash and Description.
                        _paymentMethodsComboItems = paymentMethodModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _paymentMethodsComboItems;
            }
        }

        public Dictionary<int, string> DeadlinesComboItems
        {
            get
            {
                if (_deadlinesComboItems == null)
                {
                    using (DeadlineModel deadLineModel = new DeadlineModel())
                    {
                        _deadlinesComboItems = deadLineModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _deadlinesComboItems;
            }
        }
        #endregion


        /// <summary>
        /// The list is filled in the background and not awaited, so SelectedItems may still be
        /// empty when the view first binds to it.
        /// </summary>
        public DynaOutboundProductTransactionBulkUpdatePaymentMethodViewModel(List<OutboundProductTransactionItem> selecteditems, Action postSaveAction) : base(true)
        {
            _postSaveAction = postSaveAction;
            _ = _buildItems(selecteditems);
        }

        private async Task _buildItems(List<OutboundProductTransactionItem> selecteditems)
        {

            List<BulkUpdatePaymentMethodItem> builtItems = await Task.Run(() => {
                List<BulkUpdatePaymentMethodItem> items = new List<BulkUpdatePaymentMethodItem>();

                foreach (OutboundProductTransactionItem outboundProductTransaction in selecteditems)
                {
                    // The object initializer assigns in written order, so both id setters run
                    // while UpdateCommand is still null and raise nothing from the pool thread.
                    // Example: a transaction with PaymentMethodId null and DeadlineId 7 becomes an
                    // item holding 0 and 7.
                    items.Add(new BulkUpdatePaymentMethodItem() { OutboundItem = outboundProductTransaction, NewPaymentMethodId=outboundProductTransaction.PaymentMethodId.GetValueOrDefault(), NewDeadlineId = outboundProductTransaction.DeadlineId.GetValueOrDefault(), UpdateCommand =() => SaveCommand.RaiseCanExecuteChanged() }) ;
                }
                return items;
            });
            // Assigned after the await, this replaces the empty list that the getter handed out
            // earlier with one change notification, followed by a single command refresh.
            SelectedItems = builtItems;
            SaveCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Every item must carry at least one non-zero id, because Save reads 0 as leave this field
        /// unchanged. On an empty list All returns true, so the command is enabled until the items
        /// arrive.
        /// </summary>
        private bool CanSave()
        {
            if (SelectedItems != null )
            {
                return SelectedItems.All(x => x.NewPaymentMethodId != 0 || x.NewDeadlineId != 0);
            }
            return false;
        }

        private async Task Save()
        {
            // IsSaving stops a second click from starting another save while the first is still
            // awaiting the database.
            if (IsSaving)
            {
                return;
            }

            IsSaving = true;
            try
            {
                using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                // A new context is opened for each save and disposed when the try block ends, and
                // all item ids are fetched in one query.
                List<int> ids = SelectedItems.Select(x => x.OutboundItem.Id).ToList();


                List<ProductTransaction> dbDocs = dbContext.ProductTransactions.Where(x => ids.Contains(x.Id)).ToList();



                foreach (ProductTransaction doc in dbDocs)
                {
                    // When two items share an Id, only the first item's values are applied to that
                    // row; ids with no row in the database are simply not visited.
                    BulkUpdatePaymentMethodItem outboundBulkUpdatePaymentMethodItem = SelectedItems.Where(x => x.OutboundItem.Id == doc.Id).FirstOrDefault();
                    if (outboundBulkUpdatePaymentMethodItem != null)
                    {
                        // Example: NewPaymentMethodId 0 and NewDeadlineId 4 leave the stored
                        // payment method untouched and set DeadlineId to 4.
                        if (outboundBulkUpdatePaymentMethodItem.NewPaymentMethodId != 0)
                        {
                            doc.PaymentMethodId = outboundBulkUpdatePaymentMethodItem.NewPaymentMethodId;
                        }

                        if (outboundBulkUpdatePaymentMethodItem.NewDeadlineId != 0)
                        {
                            doc.DeadlineId = outboundBulkUpdatePaymentMethodItem.NewDeadlineId;
                        }
                    }

                }
                // SaveChangesAsync returns the number of entries written. A result of zero is
                // handled like an exception: the error alert is shown, IsSaving is reset and the
                // window stays open.
                int res = await dbContext.SaveChangesAsync();
                if (res < 1)
                {
                    NotificationAlertManager.Send("", Properties.Resources.Default_Messages_SaveError_Snackbar, Notification.Wpf.NotificationType.Error, "");
                    IsSaving = false;
                    return;
                }
            }
            catch (Exception)
            {
                NotificationAlertManager.Send("", Properties.Resources.Default_Messages_SaveError_Snackbar, Notification.Wpf.NotificationType.Error, "");
                IsSaving = false;
                return;
            }

            IsSaving = false;

            // Only a save that wrote at least one entry gets here, so the caller's action runs
            // before the window closes.
            _postSaveAction?.Invoke();
            Window.Close();
        }

    }

    /// <summary>
    /// One editable row of the bulk dialog, holding the original transaction plus the ids chosen
    /// for it, where 0 stands for no change.
    /// </summary>
    public class BulkUpdatePaymentMethodItem : BaseViewItem
    {
        private int _newPaymentMethodId;
        private int _newDeadlineId;

        public BulkUpdatePaymentMethodItem()
        {
        }

        public OutboundProductTransactionItem OutboundItem { get; set; }
        /// <summary>
        /// The owning view model sets this to re-evaluate its save command. Both id setters call it
        /// after notifying, and it does nothing while null.
        /// </summary>
        public Action UpdateCommand { get; set; }
        public int NewPaymentMethodId
        {
            get
            {
                return _newPaymentMethodId;

            }
            set
            {
                _newPaymentMethodId = value;
                NotifyPropertyChanged("NewPaymentMethodId");
                UpdateCommand?.Invoke();

            }
        }

        public int NewDeadlineId
        {
            get
            {
                return _newDeadlineId;
            }
            set
            {
                _newDeadlineId = value;
                NotifyPropertyChanged("NewDeadlineId");
                UpdateCommand?.Invoke();

            }
        }

    }
}
