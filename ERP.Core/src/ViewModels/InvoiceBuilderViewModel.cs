/*
 * Backs an invoice editing window: it loads an invoice, or a fresh unsaved one for id 0, together
 * with its rows, lets the user add rows taken from outbound product transaction rows, reorder and
 * remove them, and then save or delete through the shared DbContext. The constructor starts
 * Initialize, which builds Model, loads rows from a separate views context, decides the read-only
 * state from the invoice state and creates the child search and outbound manager view models.
 * Totals are computed on each read from InvoiceRowItems, so every change to that collection is
 * followed by change notifications for them. Save and Delete share the _isSaving flag, so a
 * request made while one is running is turned away with a message.
 */
using DynaConnect;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Invoices;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.Deadlines;
using ERP.Core.ViewModels.Invoices;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
	public class InvoiceBuilderViewModel : BaseViewModel
	{
		#region Variables

		private CustomersDynaSearchListViewModel _customersSearchListViewModel;
		private DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;

		/// <summary>
		/// Lookup caches filled on first read by the combo properties below and kept for the
		/// lifetime of the view model; these fields are assigned nowhere else, so later database
		/// changes are not picked up.
		/// </summary>
		private Dictionary<int, string> _depositsComboItems;
		private Dictionary<int, string> _paymentMethodsComboItems;
		private Dictionary<int, string> _currenciesComboItems;

		/// <summary>
		/// Created on demand by the CancellationTokenSource property and set to null after a
		/// cancel, so the next read yields a fresh, uncancelled source.
		/// </summary>
		private CancellationTokenSource _cancellationTokenSource;

		/// <summary>
		/// CancellationToken.None means no load is running. Initialize and LoadInvoiceRowItems set
		/// a live token when they start and None when they finish, so a non-None value on entry
		/// tells them an earlier load is still in progress.
		/// </summary>
		private CancellationToken _currentCancellationToken = CancellationToken.None;

		private DelegateCommand _moveUpCommand;
		private DelegateCommand _moveDownCommand;

		/// <summary>
		/// The row the move commands act on; its position in InvoiceRowItems drives CanMoveUp and
		/// CanMoveDown.
		/// </summary>
		private InvoiceRowItem _selectedModel;

		private DelegateCommand _saveCommand;
		private DelegateCommand _deleteCommand;

		private DelegateCommand _removeFromInvoiceCommand;


		private DelegateCommand _openNotesCommand;
		private DelegateCommand _openAttachmentsCommand;
		private DelegateCommand _openAdditionalFieldsCommand;

		private bool _isLoading;

		/// <summary>
		/// When true, adding, removing, saving and deleting all stop with a state-blocked alert
		/// instead of changing data.
		/// </summary>
		private bool _isViewStateReadOnly;

		private InvoiceOutboundManagerViewModel _invoiceOutboundManagerViewModel;

		/// <summary>
		/// Keeps the body of Dispose from running more than once.
		/// </summary>
		private bool disposedValue;

        private InvoiceModel _model;

        private ObservableCollection<InvoiceRowItem> _invoiceRowItems;

        /// <summary>
        /// Busy flag shared by Save and Delete; every exit path of both methods sets it back to
        /// false.
        /// </summary>
        private bool _isSaving;

        #endregion

        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
		{
			get => _customersSearchListViewModel; set
			{
				_customersSearchListViewModel = value;
				NotifyPropertyChanged(nameof(CustomersSearchListViewModel));
			}
		}

		public DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
		{
			get => _deadlinesDynaSearchListViewModel; set
			{
				_deadlinesDynaSearchListViewModel = value;
				NotifyPropertyChanged(nameof(DeadlinesDynaSearchListViewModel));
			}
		}

		/// <summary>
		/// Built from non-deleted deposits and keyed by Id, with the label joined as code, " - ",
		/// description; for example code D1 and description Main give "D1 - Main". ToDictionary
		/// runs inside the using block, so the model is disposed only after the query has been
		/// read.
		/// </summary>
		public Dictionary<int, string> DepositsComboItems
		{
			get
			{
				if (_depositsComboItems == null)
				{
					using (DepositModel m = new DepositModel())
					{
						_depositsComboItems = m.GetEntities(x => !x.IsDeleted).Select(x => new { Id = x.Id, Label = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Label);
					}
				}

				return _depositsComboItems;
			}
		}

		/// <summary>
		/// Same pattern as DepositsComboItems, built from non-deleted payment methods.
		/// </summary>
		public Dictionary<int, string> PaymentMethodsComboItems
		{
			get
			{
				if (_paymentMethodsComboItems == null)
				{
					using (PaymentMethodModel m = new PaymentMethodModel())
					{
						_paymentMethodsComboItems = m.GetEntities(x => !x.IsDeleted).Select(x => new { Id = x.Id, Label = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Label);
					}
				}

				return _paymentMethodsComboItems;
			}
		}

		/// <summary>
		/// Same pattern as DepositsComboItems, built from non-deleted currencies.
		/// </summary>
		public Dictionary<int, string> CurrenciesComboItems
		{
			get
			{
				if (_currenciesComboItems == null)
				{
					using (CurrencyModel m = new CurrencyModel())
					{
						_currenciesComboItems = m.GetEntities(x => !x.IsDeleted).Select(x => new { Id = x.Id, Label = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Label);
					}
				}

				return _currenciesComboItems;
			}
		}

		/// <summary>
		/// The getter always returns a usable source by creating one when the field is null, which
		/// is how a new source appears after Initialize or LoadInvoiceRowItems cancels and nulls
		/// the old one.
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

		public DelegateCommand MoveUpCommand
		{
			get
			{
				if (_moveUpCommand == null)
				{
					_moveUpCommand = new DelegateCommand(param => MoveUp(), param => CanMoveUp());
				}

				return _moveUpCommand;
			}
		}

		/// <summary>
		/// IndexOf gives -1 when the selection is not in the collection and 0 for the first row,
		/// and both fail the index &gt; 0 test.
		/// </summary>
		private bool CanMoveUp()
		{
			if (SelectedModel == null)
			{
				return false;
			}

			var index = InvoiceRowItems.IndexOf(SelectedModel);

			return index > 0;
		}

		/// <summary>
		/// Swaps the RowNumber values of the selected row and the row above, then moves the item,
		/// so the collection order stays the same as the RowNumber order that Save writes back.
		/// Example: selection at index 2 with RowNumber 3 and the row above with RowNumber 2 end up
		/// as 2 and 3, and the selection moves to index 1.
		/// </summary>
		private void MoveUp()
		{
			var index = InvoiceRowItems.IndexOf(SelectedModel);
			var rowNumber = InvoiceRowItems[index].RowNumber;

			InvoiceRowItems[index].RowNumber = InvoiceRowItems[index - 1].RowNumber;
			InvoiceRowItems[index - 1].RowNumber = rowNumber;

			// Change notifications are raised for both rows so bound views show the swapped
			// numbers.
			InvoiceRowItems[index].NotifyPropertyChanged(nameof(InvoiceRowItem.RowNumber));
			InvoiceRowItems[index - 1].NotifyPropertyChanged(nameof(InvoiceRowItem.RowNumber));

			InvoiceRowItems.Move(index, index - 1);
			// The selection has changed position, so both move commands must re-check whether they
			// can run.
			ReloadCommands();
		}

		public DelegateCommand MoveDownCommand
		{
			get
			{
				if (_moveDownCommand == null)
				{
					_moveDownCommand = new DelegateCommand(param => MoveDown(), param => CanMoveDown());
				}

				return _moveDownCommand;
			}
		}

		/// <summary>
		/// The last row, at index Count - 1, cannot move further down.
		/// </summary>
		private bool CanMoveDown()
		{
			if (SelectedModel == null)
			{
				return false;
			}

			var index = InvoiceRowItems.IndexOf(SelectedModel);

			return index < InvoiceRowItems.Count - 1;
		}

		/// <summary>
		/// Mirror of MoveUp: swaps RowNumber with the row below, then moves the item one place
		/// down.
		/// </summary>
		private void MoveDown()
		{
			var index = InvoiceRowItems.IndexOf(SelectedModel);
			var rowNumber = InvoiceRowItems[index].RowNumber;

			InvoiceRowItems[index].RowNumber = InvoiceRowItems[index + 1].RowNumber;
			InvoiceRowItems[index + 1].RowNumber = rowNumber;

			InvoiceRowItems[index].NotifyPropertyChanged(nameof(InvoiceRowItem.RowNumber));
			InvoiceRowItems[index + 1].NotifyPropertyChanged(nameof(InvoiceRowItem.RowNumber));

			InvoiceRowItems.Move(index, index + 1);
			ReloadCommands();
		}

		/// <summary>
		/// Called after any change to the selection or to its position, because both CanExecute
		/// checks depend on the selected row's index.
		/// </summary>
		public void ReloadCommands()
		{
			MoveUpCommand.RaiseCanExecuteChanged();
			MoveDownCommand.RaiseCanExecuteChanged();
		}

		public InvoiceRowItem SelectedModel
		{
			get => _selectedModel;
			set
			{
				_selectedModel = value;
				ReloadCommands();
				NotifyPropertyChanged("SelectedModel");
			}
		}

		/// <summary>
		/// The command parameter is cast to string and passed to Save; the value "S" closes the
		/// window after a successful save.
		/// </summary>
		public DelegateCommand SaveCommand
		{
			get
			{
				if (_saveCommand == null)
				{
					_saveCommand = new DelegateCommand(param => Save((string)param));
				}

				return _saveCommand;
			}
		}

		/// <summary>
		/// Enabled only for an invoice already stored; OnValidationTickElapsed re-checks it, so it
		/// turns on after the first successful save.
		/// </summary>
		public DelegateCommand DeleteCommand
		{
			get
			{
				if (_deleteCommand == null)
				{
					_deleteCommand = new DelegateCommand(param => Delete(), param => CanDelete());
				}

				return _deleteCommand;
			}
		}

		/// <summary>
		/// The command parameter must be the InvoiceRowItem to remove, since it is cast directly.
		/// </summary>
		public DelegateCommand RemoveFromInvoiceCommand
		{
			get
			{
				if (_removeFromInvoiceCommand == null)
				{
					_removeFromInvoiceCommand = new DelegateCommand(param => RemoveFromInvoice((InvoiceRowItem)param));
				}

				return _removeFromInvoiceCommand;
			}
		}

		/// <summary>
		/// The CanExecute check returns false while Model is null, so Initialize re-raises it once
		/// Model exists; the attachment and additional-field commands work the same way.
		/// </summary>
		public DelegateCommand OpenNotesCommand
		{
			get
			{
				if (_openNotesCommand == null)
				{
					_openNotesCommand = new DelegateCommand(param => OpenNotes(), param => CanOpenNotes());
				}

				return _openNotesCommand;
			}
		}

		public DelegateCommand OpenAttachmentsCommand
		{
			get
			{
				if (_openAttachmentsCommand == null)
				{
					_openAttachmentsCommand = new DelegateCommand(param => OpenAttachments(), param => CanOpenAttachments());
				}

				return _openAttachmentsCommand;
			}
		}

		public DelegateCommand OpenAdditionalFieldsCommand
		{
			get
			{
				if (_openAdditionalFieldsCommand == null)
				{
					_openAdditionalFieldsCommand = new DelegateCommand(param => OpenAdditionalFields(), param => CanOpenAdditionalFields());
				}

				return _openAdditionalFieldsCommand;
			}
		}

		public bool IsLoading
		{
			get => _isLoading;
			set
			{
				_isLoading = value;
				NotifyPropertyChanged(nameof(IsLoading));
			}
		}

		public bool IsViewStateReadOnly
		{
			get => _isViewStateReadOnly;
			set
			{
				_isViewStateReadOnly = value;
				NotifyPropertyChanged("IsViewStateReadOnly");
			}
		}

		public InvoiceOutboundManagerViewModel InvoiceOutboundManagerViewModel
		{
			get => _invoiceOutboundManagerViewModel; set
			{
				_invoiceOutboundManagerViewModel = value;
				NotifyPropertyChanged(nameof(InvoiceOutboundManagerViewModel));
			}
		}

        /// <summary>
        /// For a new invoice that passes the customized-code check, the setter fetches or creates
        /// one additional field for each non-deleted definition of the invoice's table, by index
        /// from 0 up to the definition count. Initialize runs the same loop again after assigning
        /// Model.
        /// </summary>
        public InvoiceModel Model
        {
            get => _model;
            set
            {
                _model = value;

                if (Components.CustomizedCode.IsZaldaren() && _model.Entity.IsNew)
                {
                    for (int i = 0; i < DbContext.AdditionalFieldDefinitions.Count(x => x.TableId == _model.Table.Id && !x.IsDeleted); i++)
                    {
                        Core.ViewModels.AdditionalFields.AdditionalFieldsViewModel<Invoice, InvoiceModel>.GetOrCreateAdditionalField(DbContext.AdditionalFields, DbContext.AdditionalFieldDefinitions, i, _model);
                    }
                }

                NotifyPropertyChanged(nameof(Model));
            }
        }

        /// <summary>
        /// Created once on first read and never replaced; reloading uses Clear and Add, so bindings
        /// keep the same collection instance.
        /// </summary>
        public ObservableCollection<InvoiceRowItem> InvoiceRowItems
        {
            get
            {
                if (_invoiceRowItems == null)
                {
                    _invoiceRowItems = new ObservableCollection<InvoiceRowItem>();
                }

                return _invoiceRowItems;
            }
        }

        /// <summary>
        /// Recomputed from the rows on every read; DefaultIfEmpty(0) makes an empty invoice total
        /// 0. For rows of 10.00 and 5.50 the result is 15.50. The empty setter makes writes from
        /// bindings do nothing.
        /// </summary>
        public decimal? Amount
        {
            get
            {
                var amount = InvoiceRowItems.Select(x => x.Amount).DefaultIfEmpty(0).Sum();

                return amount;
            }
            set { }
        }

        /// <summary>
        /// Sum of the rows' discount amounts, 0 when there are no rows; recomputed on each read
        /// like Amount.
        /// </summary>
        public decimal? DiscountAmount
        {
            get
            {
                var discountAmount = InvoiceRowItems.Select(x => x.DiscountAmount).DefaultIfEmpty(0).Sum();

                return discountAmount;
            }
            set { }
        }

        /// <summary>
        /// Sum of the rows' net amounts without VAT, 0 when there are no rows.
        /// </summary>
        public decimal? NetAmountWithoutVat
        {
            get
            {
                var netAmountWithoutVat = InvoiceRowItems.Select(x => x.NetAmountWithoutVat).DefaultIfEmpty(0).Sum();

                return netAmountWithoutVat;
            }
            set { }
        }

        /// <summary>
        /// Sum of the rows' net amounts with VAT, 0 when there are no rows.
        /// </summary>
        public decimal? NetAmountWithVat
        {
            get
            {
                var netAmountWithVat = InvoiceRowItems.Select(x => x.NetAmountWithVat).DefaultIfEmpty(0).Sum();

                return netAmountWithVat;
            }
            set { }
        }

        /// <summary>
        /// Sum of the rows' VAT amounts, 0 when there are no rows.
        /// </summary>
        public decimal? VatAmount
        {
            get
            {
                var vatAmount = InvoiceRowItems.Select(x => x.VatAmount).DefaultIfEmpty(0).Sum();

                return vatAmount;
            }
            set { }
        }

        #region Constructors

        /// <summary>
        /// An invoiceId of 0, the default, opens a new invoice. Initialize is started without being
        /// awaited, so the constructor returns while loading continues, and IsLoading reports when
        /// it ends.
        /// </summary>
        public InvoiceBuilderViewModel(int invoiceId = 0) : base(true)
        {
            WindowActions = new InvoiceWindowActions();

            Initialize(invoiceId);
        }

        /// <summary>
        /// Re-evaluates DeleteCommand on each validation tick, because CanDelete depends on Model,
        /// which is null during loading and stops being new after the first save.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            DeleteCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// When the invoice opens in read-only state, shows an error built from the state-blocked
        /// text template, filled with the resource named by the current state's ComboBoxItems
        /// entry.
        /// </summary>
        public override void OnAfterWindowLoaded()
        {
            base.OnAfterWindowLoaded();

            if (IsViewStateReadOnly)
            {
                NotificationAlertManager.Send(string.Empty,
                                                string.Format(App.Resources.GetByKey($"AlertNotification.ViewReasons.{ProductTransactionHelpers.ViewReasons.StateBlocked}").ToString(),
                                                                App.Resources.GetByKey(DbContext.ComboBoxItems.Where(x => x.Id == Model.StateId && !x.IsDeleted).Select(x => x.NameResourceKey).FirstOrDefault())),
                                              Notification.Wpf.NotificationType.Error);
            }
        }

        /// <summary>
        /// Cancels any load still running, fetches or creates the invoice, fills Model and the
        /// rows, sets the read-only state, creates the child view models and loads outbounds for
        /// stored invoices. It then clears the in-progress token and re-enables the commands that
        /// depend on Model.
        /// </summary>
        public async Task Initialize(int invoiceId)
        {
            // A live token here means an earlier Initialize or row load has not finished; its
            // source is cancelled, disposed and dropped so the property creates a new one.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();

                _cancellationTokenSource = null;
            }

            Dispatcher.CurrentDispatcher.Invoke(() => IsLoading = true);

            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token; //cancellation tokens should be created prior task

            var invoice = await _getInvoice(DbContext, invoiceId);

            Model = new InvoiceModel(invoice);

            // A new invoice gets its defaults and the editing state. A stored one loads its rows,
            // and that call sets up and clears its own cancellation token.
            if (Model.Entity.IsNew)
            {
                Model.Initialize();
                Model.StateId = InvoiceModel.EditingStateId;
            }
            else
            {
                await LoadInvoiceRowItems();
            }

            // With the setting on, SentForAccounting, WaitingForAccounting and Accounted all make
            // the view read-only; with it off, only the last two do. For example, an invoice in
            // SentForAccounting state stays editable while the setting is off.
            IsViewStateReadOnly = false;

            if (AppSettings.GetValue<bool>("ManufacturingInformations.IsStateIdSentForAccountingViewOnly"))
            {
                IsViewStateReadOnly = Model.StateId == DynaOutboundProductTransactionModel.SentForAccountingStateId || Model.StateId == DynaOutboundProductTransactionModel.WaitingForAccountingStateId || Model.StateId == DynaOutboundProductTransactionModel.AccountedStateId;
            }
            else
            {
                IsViewStateReadOnly = Model.StateId == DynaOutboundProductTransactionModel.WaitingForAccountingStateId || Model.StateId == DynaOutboundProductTransactionModel.AccountedStateId;
            }

            if (Components.CustomizedCode.IsZaldaren() && Model.Entity.IsNew)
            {
                for (int i = 0; i < DbContext.AdditionalFieldDefinitions.Count(x => x.TableId == Model.Table.Id && !x.IsDeleted); i++)
                {
                    Core.ViewModels.AdditionalFields.AdditionalFieldsViewModel<Invoice, InvoiceModel>.GetOrCreateAdditionalField(DbContext.AdditionalFields, DbContext.AdditionalFieldDefinitions, i, Model);
                }
            }

            // The customer and deadline search view models get the invoice's current ids and the
            // window, and the outbound manager gets this view model as its owner.
            await Task.Run(() =>
            {
                CustomersSearchListViewModel = new CustomersDynaSearchListViewModel(Model.Entity.CustomerId, Window);
                DeadlinesDynaSearchListViewModel = new DeadlinesDynaSearchListViewModel(Model.Entity.DeadlineId, Window);
                InvoiceOutboundManagerViewModel = new InvoiceOutboundManagerViewModel(this);
            });

            // Only a stored invoice can already have outbounds, so a new one skips the load.
            if (!Model.Entity.IsNew)
            {
                await InvoiceOutboundManagerViewModel.LoadOutbounds();
            }

            // Marks the load as finished, so a later load does not try to cancel this one.
            _currentCancellationToken = CancellationToken.None;

            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                OpenAdditionalFieldsCommand.RaiseCanExecuteChanged();
                OpenNotesCommand.RaiseCanExecuteChanged();
                OpenAttachmentsCommand.RaiseCanExecuteChanged();
                IsLoading = false;
            });
        }

        /// <summary>
        /// A zero id, checked through IsNullOrZero, yields a new unsaved Invoice. Otherwise
        /// FirstAsync throws when no invoice has that id.
        /// </summary>
        private async Task<Invoice> _getInvoice(ErpDatabaseContainer dbContext, int invoiceId)
        {
            if (((int?)invoiceId).IsNullOrZero())
            {
                return new Invoice();
            }

            return await dbContext.Invoices.Where(x => x.Id == invoiceId).FirstAsync();
        }

        /// <summary>
        /// Replaces the rows with those read from the views database for the current invoice,
        /// ordered by RowNumber, then raises notifications for the row collection and every total.
        /// </summary>
        public async Task LoadInvoiceRowItems()
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();

                _cancellationTokenSource = null;
            }

            // Cleared before loading, so the totals read 0 while the query runs and stay 0 if it
            // fails.
            InvoiceRowItems.Clear();
            Dispatcher.CurrentDispatcher.Invoke(() => IsLoading = true);

            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token; //cancellation tokens should be created prior task

            try
            {
                // Cancellation or any query error ends up in the catch below, which only turns
                // IsLoading off and leaves the collection empty.
                var invoiceRowItems = await _loadInvoiceRowItems(_currentCancellationToken);

                // Rows are added in RowNumber order, so collection positions match row numbers and
                // the move commands swap the right neighbours.
                foreach (var invoiceRowItem in invoiceRowItems.OrderBy(x => x.RowNumber))
                {
                    InvoiceRowItems.Add(invoiceRowItem);
                }

                _currentCancellationToken = CancellationToken.None;

                Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					IsLoading = false;
					NotifyPropertyChanged(nameof(InvoiceRowItems));
					NotifyPropertyChanged(nameof(DiscountAmount));
					NotifyPropertyChanged(nameof(NetAmountWithoutVat));
					NotifyPropertyChanged(nameof(NetAmountWithVat));
					NotifyPropertyChanged(nameof(VatAmount));
					NotifyPropertyChanged(nameof(Amount));
				});
			}
            catch (Exception)
            {
                Dispatcher.CurrentDispatcher.Invoke(() => IsLoading = false);
            }
        }

        /// <summary>
        /// Uses its own ViewsDbContext on the views connection string and disposes it once the list
        /// is read. The parameter has the same name as the field, so inside this method the passed
        /// token is the one used.
        /// </summary>
        private async Task<List<InvoiceRowItem>> _loadInvoiceRowItems(CancellationToken _currentCancellationToken)
        {
            using (var dbContext = new Database.Views.ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                return await dbContext.InvoiceRowsEditableList.Where(x => x.InvoiceId == Model.Entity.Id).ToListAsync(_currentCancellationToken);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Turns an outbound transaction row into an invoice row, checks the customer's
        /// order-admission rules against the existing rows, adds the row and updates the source
        /// transaction's state. A read-only view or a failed rule check returns early, and then
        /// nothing is added or changed.
        /// </summary>
        public void AddInvoiceRow(OutboundProductTransactionRowItem outboundProductTransactionRowItem)
        {
            if (IsViewStateReadOnly)
            {
                NotificationAlertManager.Send(
                                string.Empty,
                string.Format(App.Resources.GetByKey($"AlertNotification.ViewReasons.{ProductTransactionHelpers.ViewReasons.StateBlocked}").ToString(),
                App.Resources.GetByKey(DbContext.ComboBoxItems.Where(x => x.Id == Model.StateId && !x.IsDeleted).Select(x => x.NameResourceKey).FirstOrDefault())),
                Notification.Wpf.NotificationType.Error
                );

                return;
            }

            InvoiceRowItem invoiceRowItem;

            // Nullable source values fall back to 0. The transaction row label is the document
            // number, a dot and the row number as two digits, so document B17 row 5 gives
            // "B17.05". RowNumber is one more than the current highest: 1 for an empty invoice, 4
            // when rows 1 and 3 exist.
            invoiceRowItem = new InvoiceRowItem
            {
                ProductTransactionRowId = outboundProductTransactionRowItem.Id,
                ProductTransactionRow = string.Format("{0}.{1:00}", outboundProductTransactionRowItem.OutboundProductTransactionItem.DocumentNumber, outboundProductTransactionRowItem.RowNumber),
                ProductId = outboundProductTransactionRowItem.ProductId,
                ProductCode = outboundProductTransactionRowItem.ProductCode,
                Description1 = outboundProductTransactionRowItem.Description1,
                Description2 = outboundProductTransactionRowItem.Description2,
                Description3 = outboundProductTransactionRowItem.Description3,
                InvoiceMeasureUnit = outboundProductTransactionRowItem.InvoiceMeasureUnit,
                InvoiceMeasureUnitId = outboundProductTransactionRowItem.InvoiceMeasureUnitId.GetValueOrDefault(0),
                InvoiceQuantity = outboundProductTransactionRowItem.InvoiceQuantity.GetValueOrDefault(0),
                InvoiceValuePerUnit = outboundProductTransactionRowItem.InvoiceValuePerUnit.GetValueOrDefault(0),
                ProductCategoryId = outboundProductTransactionRowItem.ProductCategoryId.GetValueOrDefault(0),
                ProductCategoryDescription = outboundProductTransactionRowItem.ProductCategoryDescription,
                ProductGroupDescription = outboundProductTransactionRowItem.ProductGroupDescription,
                ProductGroupDecimalsNumber = outboundProductTransactionRowItem.ProductGroupDecimalsNumber,
                ProductGroupPriceDecimalsNumber = outboundProductTransactionRowItem.ProductGroupPriceDecimalsNumber,
                RowNumber = InvoiceRowItems.Select(x => x.RowNumber).DefaultIfEmpty(0).Max() + 1,
                SalesOrderId = outboundProductTransactionRowItem.SalesOrderId,
                SalesOrderNumber = outboundProductTransactionRowItem.DeliveryOrderNumber,
                OrderCustomerReference = outboundProductTransactionRowItem.OrderCustomerReference,
                DiscountAmount = outboundProductTransactionRowItem.DiscountAmount.GetValueOrDefault(0),
                NetAmountWithoutVat = outboundProductTransactionRowItem.NetAmountWithoutVat,
                NetAmountWithVat = outboundProductTransactionRowItem.NetAmountWithVat,
                VatAmount = outboundProductTransactionRowItem.VatAmount,
                VatId = outboundProductTransactionRowItem.VatId,
                Amount = outboundProductTransactionRowItem.RowAmount.GetValueOrDefault(0)
            };

            // With at least one existing row and rules other than "no rules", the new row is
            // compared with the row of lowest RowNumber. The same-order rule requires an equal
            // SalesOrderId and the same-customer-reference rule an equal OrderCustomerReference.
            // Both rules can apply, and either mismatch alerts and returns without adding the row.
            using (var customerModel = new CustomerModel(Model.Entity.CustomerId, this.DbContext))
            {
                if (InvoiceRowItems.Count >= 1 && !customerModel.IsOrderAdmissionIdNoRules)
                {
                    var firstInvoiceRowItem = InvoiceRowItems.OrderBy(x => x.RowNumber).First();

                    if (customerModel.IsOrderAdmissionIdSameOrder)
                    {
                        if (firstInvoiceRowItem.SalesOrderId != invoiceRowItem.SalesOrderId)
                        {
                            NotificationAlertManager.Send("Error", App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionOrderAdmissionSameOrderAlert.Label"), Notification.Wpf.NotificationType.Error);
                            return;
                        }
                    }

                    if (customerModel.IsOrderAdmissionIdSameCustomerReference)
                    {
                        if (firstInvoiceRowItem.OrderCustomerReference != invoiceRowItem.OrderCustomerReference)
                        {
                            NotificationAlertManager.Send("Error", App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionOrderAdmissionSameCustomerReferenceAlert.Label"), Notification.Wpf.NotificationType.Error);
                            return;
                        }
                    }
                }
            }

            // Calls the overload that takes the mapped item, which adds it and refreshes the
            // totals.
            AddInvoiceRow(invoiceRowItem);

            // The transaction's state change is made in the shared DbContext and is written only
            // when that context is next saved.
            _updateDeliveryStatus(outboundProductTransactionRowItem.OutboundProductTransactionItem.Id);

        }

        /// <summary>
        /// Adds a row with no read-only or admission checks, then raises notifications for every
        /// computed total.
        /// </summary>
        public void AddInvoiceRow(InvoiceRowItem invoiceRowItem)
        {
            InvoiceRowItems.Add(invoiceRowItem);

            NotifyPropertyChanged(nameof(DiscountAmount));
            NotifyPropertyChanged(nameof(NetAmountWithoutVat));
            NotifyPropertyChanged(nameof(NetAmountWithVat));
            NotifyPropertyChanged(nameof(VatAmount));
            NotifyPropertyChanged(nameof(Amount));
        }

        /// <summary>
        /// Loads the outbound transaction through the shared context and sets its state to
        /// InvoiceModel.WaitingForAccountingStateId; nothing is saved here.
        /// </summary>
        private void _updateDeliveryStatus(int outboundProductTransactionId)
        {
                var outboundProductTransaction = this.DbContext.ProductTransactions.Where(x => x.Id == outboundProductTransactionId).FirstOrDefault();
                    outboundProductTransaction.StateId = InvoiceModel.WaitingForAccountingStateId;

        }

        /// <summary>
        /// Takes the row off the view. For a stored row, it also marks the tracked invoice row and
        /// its non-deleted order expenses for removal in the shared DbContext, which takes effect
        /// at the next SaveChanges. A new row is only dropped from the collection.
        /// </summary>
        public void RemoveInvoiceRow(InvoiceRowItem invoiceRowItem)
        {

            InvoiceRowItems.Remove(invoiceRowItem);

            var invoiceRow = invoiceRowItem.GetEntity();

            if (!invoiceRow.IsNew)
            {
                invoiceRow = DbContext.InvoiceRows.Find(invoiceRow.Id);

                if (DbContext.Entry(invoiceRow).State != EntityState.Detached)
                {
                    DbContext.InvoiceRows.Remove(invoiceRow);
                }

                DbContext.OrderExpenses.RemoveRange(DbContext.OrderExpenses.Where(x => x.InvoiceRowId != null && x.InvoiceRowId == invoiceRow.Id && !x.IsDeleted));
            }
            
            NotifyPropertyChanged(nameof(DiscountAmount));
            NotifyPropertyChanged(nameof(NetAmountWithoutVat));
            NotifyPropertyChanged(nameof(NetAmountWithVat));
            NotifyPropertyChanged(nameof(VatAmount));
            NotifyPropertyChanged(nameof(Amount));

            // Once the last row is gone, the outbound manager's VatId is reset to null and its
            // IsFirstSelectedOutBound flag to true.
            if (!InvoiceRowItems.Any())
            {
                InvoiceOutboundManagerViewModel.VatId = null;
                InvoiceOutboundManagerViewModel.IsFirstSelectedOutBound = true;
            }
        }

        /// <summary>
        /// A null Model during loading, or an invoice not yet stored, disables deletion.
        /// </summary>
        private bool CanDelete()
        {
            if (Model == null)
            {
                return false;
            }

            return !Model.Entity.IsNew;
        }

        /// <summary>
        /// The busy flag is set before the read-only check and the confirmation dialog, so a second
        /// click while the dialog is open gets the saving message. The window closes only when
        /// Model.Delete reports success; otherwise an error alert is shown.
        /// </summary>
        private async void Delete()
        {
            if (_isSaving)
            {
                NotificationAlertManager.Send(string.Empty, Core.Properties.Resources.Default_Messages_Saving_Label, Notification.Wpf.NotificationType.Information);
                return;
            }

            _isSaving = true;

            if (IsViewStateReadOnly)
            {
                NotificationAlertManager.Send(string.Empty,
                                                string.Format(App.Resources.GetByKey($"AlertNotification.ViewReasons.{ProductTransactionHelpers.ViewReasons.StateBlocked}").ToString(),
                                                                App.Resources.GetByKey(DbContext.ComboBoxItems.Where(x => x.Id == Model.StateId && !x.IsDeleted).Select(x => x.NameResourceKey).FirstOrDefault())),
                                              Notification.Wpf.NotificationType.Error);
                _isSaving = false;

                return;
            }

            // A declined confirmation just clears the busy flag.
            bool confirm = await DialogsManager.PromptDeletionDialog(Window);

            if (confirm)
            {
                var result = Model.Delete(DbContext);

                _isSaving = false;

                if (!result)
                {
                    NotificationAlertManager.Send("", App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"), Notification.Wpf.NotificationType.Error);
                }

                if (result)
                {
                    Window.Close();
                }
            }
            else
            {
                _isSaving = false;
            }
        }

        /// <summary>
        /// Runs the guards, a duplicate check against other invoices, attaching rows, numbering,
        /// the write, expense recalculation, the read-only update and the row reload, in that
        /// order. Each guard that fails clears the busy flag and returns before anything is
        /// written.
        /// </summary>
        private async Task Save(string close)
        {
            if (_isSaving)
            {
                NotificationAlertManager.Send(string.Empty, Core.Properties.Resources.Default_Messages_Saving_Label, Notification.Wpf.NotificationType.Information);
                return;
            }

            _isSaving = true;

            try
            {
                if (IsViewStateReadOnly)
                {
                    NotificationAlertManager.Send(string.Empty,
                                                     string.Format(App.Resources.GetByKey($"AlertNotification.ViewReasons.{ProductTransactionHelpers.ViewReasons.StateBlocked}").ToString(),
                                                                     App.Resources.GetByKey(DbContext.ComboBoxItems.Where(x => x.Id == Model.StateId && !x.IsDeleted).Select(x => x.NameResourceKey).FirstOrDefault())),
                                                   Notification.Wpf.NotificationType.Error);
                    _isSaving = false;

                    return;
                }

                // A new invoice with no rows is not saved, and no message is shown.
                if (!InvoiceRowItems.Any() && Model.Entity.IsNew)
                {
                    _isSaving = false;

                    return;
                }

                // On failure, notifications for Errors and HasErrors let the view show the model's
                // validation messages.
                if (!Model.Validate())
                {
                    _isSaving = false;

                    Model.NotifyPropertyChanged(nameof(Model.Errors));
                    Model.NotifyPropertyChanged(nameof(Model.HasErrors));

                    return;
                }

                // Validates the additional fields stored for this record together with fields
                // added to the context's local set for this entity but not yet saved.
                if (!Model.ValidateAdditionalFields(DbContext.AdditionalFields.Where(x => x.RecordId == Model.Entity.Id && !x.IsDeleted).ToList().Concat(DbContext.AdditionalFields.Local.ToList().Where(x => x.EntityObject == Model.Entity)).Select(x => new AdditionalFieldModel(x)).ToList()))
                {
                    _isSaving = false;

                    Model.NotifyPropertyChanged(nameof(Model.Errors));
                    Model.NotifyPropertyChanged(nameof(Model.HasErrors));

                    return;
                }

                // A separate context reads only what is already in the database, so pending
                // changes in the shared DbContext do not affect the check. Each row whose
                // ProductTransactionRowId is already used by a non-deleted row of another invoice
                // adds one message. Example: row 3 already billed as row 2 of invoice 0042 gives
                // "03: B17.05 … (… 0042.02)".
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var messages = new List<string>();

                    foreach (var invoiceRowItem in InvoiceRowItems)
                    {
                        var invoiceRow = await context.InvoiceRows.Where(x => x.ProductTransactionRowId == invoiceRowItem.ProductTransactionRowId && !x.IsDeleted && x.InvoiceId != Model.Entity.Id).Select(x => new { x.Invoice.DocumentNumber, x.RowNumber }).FirstOrDefaultAsync();

                        if (invoiceRow != null)
                        {
                            var message = string.Format("{0:00}: {1} {2} ({3} {4}.{5:00})", invoiceRowItem.RowNumber, invoiceRowItem.ProductTransactionRow, Infralution.Localization.Wpf.Properties.Resources.Entities_ProductTransaction_Properties_AlreadyUsed_Label, Core.Properties.Resources.Entities_Default_Properties_Invoice_Label, invoiceRow.DocumentNumber, invoiceRow.RowNumber);

                            messages.Add(message);
                        }
                    }

                    // Any duplicate blocks the save, and each message is shown as its own error
                    // alert.
                    if (messages.Any())
                    {
                        foreach (var message in messages)
                        {
                            NotificationAlertManager.Send(Core.Properties.Resources.Default_Messages_Warning_Label, message, Notification.Wpf.NotificationType.Error);
                        }

                        _isSaving = false;

                        return;
                    }
                }

                // New rows are attached to the invoice entity so they are inserted with it. For
                // stored rows, only RowNumber is copied to the tracked entity, which is how moves
                // made with MoveUp or MoveDown are persisted.
                foreach (var invoiceRowItem in InvoiceRowItems)
                {
                    var invoiceRow = invoiceRowItem.GetEntity();

                    if (invoiceRow.IsNew)
                    {
                        Model.Entity.InvoiceRows.Add(invoiceRow);
                    }
                    else
                    {
                        var localInvoiceRow = DbContext.InvoiceRows.Find(invoiceRow.Id);

                        if (localInvoiceRow != null)
                        {
                            localInvoiceRow.RowNumber = invoiceRow.RowNumber;
                        }
                    }
                }

                // The next code comes from the table's counter in its own context, and that
                // context is saved at once, so the counter change is committed independently of
                // the invoice save that follows.
                if (string.IsNullOrEmpty(Model.Entity.DocumentNumber))
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var counter = CountersViewModel.GetCounter(Model.Table.Id, context);

                        Model.Entity.DocumentNumber = counter.GetNextAvailableCode();
                        context.SaveChanges();
                    }
                }

                // A detached entity is one not yet added to the shared context, that is, a first
                // save. Its state becomes WaitingForAccounting when the customized-code check
                // passes and Printed otherwise.
                if (DbContext.Entry(Model.Entity).State == EntityState.Detached)
                {
                    DbContext.Invoices.Add(Model.Entity);

                    if (Components.CustomizedCode.IsZaldaren())
                    {
                        Model.StateId = DynaOutboundProductTransactionModel.WaitingForAccountingStateId;
                    }
                    else
                    {
                        Model.StateId = DynaOutboundProductTransactionModel.PrintedStateId;
                    }
                }

                // Success is read as at least one changed entry, since a save may write several
                // entries, such as new rows together with the header.
                var saveResult = DbContext.SaveChanges();

                // After a successful write, existing order expenses of this invoice's rows are
                // soft-deleted, then expenses are recalculated row by row, saving whenever a row
                // ends up with non-deleted expenses.
                if (saveResult >= 1)
                {
                    var orderExpenses = await DbContext.OrderExpenses.Where(x => x.InvoiceRow.InvoiceId == Model.Entity.Id && !x.IsDeleted).ToListAsync();

                    if (orderExpenses.Any())
                    {
                        foreach (var orderExpense in orderExpenses)
                        {
                            orderExpense.IsDeleted = true;
                        }

                        DbContext.SaveChanges();
                    }

                    var invoiceRows = await DbContext.InvoiceRows.Where(x => x.InvoiceId == Model.Entity.Id && !x.IsDeleted).ToListAsync();

                    foreach (var invoiceRow in invoiceRows)
                    {
                        await InvoiceModel.CalculateRowAdditionalExpenses(DbContext, invoiceRow);

                        if (invoiceRow.OrderExpenses.Where(x => !x.IsDeleted).Any())
                        {
                            DbContext.SaveChanges();
                        }
                    }
              

                    // The state may have changed during this save, so read-only is recomputed with
                    // the same rule as in Initialize. A new invoice given WaitingForAccounting
                    // here becomes read-only right away.
                    IsViewStateReadOnly = false;

                    if (AppSettings.GetValue<bool>("ManufacturingInformations.IsStateIdSentForAccountingViewOnly"))
                    {
                        IsViewStateReadOnly = Model.StateId == DynaOutboundProductTransactionModel.SentForAccountingStateId || Model.StateId == DynaOutboundProductTransactionModel.WaitingForAccountingStateId || Model.StateId == DynaOutboundProductTransactionModel.AccountedStateId;
                    }
                    else
                    {
                        IsViewStateReadOnly = Model.StateId == DynaOutboundProductTransactionModel.WaitingForAccountingStateId || Model.StateId == DynaOutboundProductTransactionModel.AccountedStateId;
                    }

                    // The user id falls back to 0 when there is no current session.
                    DynaConnectivityHelper.Request(DbContext, SessionHandler.CurrentSession?.UserId ?? 0, "SAP#Invoices", Model.Entity.Id);
                    NotificationAlertManager.Send("", App.Resources.GetByKey("Default.Messages.Save.Label"), Notification.Wpf.NotificationType.Success);

                    // Rows are reloaded from the views database so the items match what was
                    // stored.
                    await LoadInvoiceRowItems();

                    if (close == "S")
                    {
                        _isSaving = false;
                        Window.Close();
                    }
                }
                else
                {
                    foreach (var invoiceRow in Model.Entity.InvoiceRows.Where(x => x.IsNew).ToList())
                    {
                        Model.Entity.InvoiceRows.Remove(invoiceRow);

                        if (DbContext.Entry(invoiceRow).State != EntityState.Detached)
                        {
                            try
                            {
                                DbContext.InvoiceRows.Remove(invoiceRow);
                            }
                            catch (Exception)
                            {
                            }

                        }
                    }

                    NotificationAlertManager.Send("", App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"), Notification.Wpf.NotificationType.Error);
                }

                _isSaving = false;
            }
            finally
            {
                // Clears the busy flag even when an exception escapes, so later Save or Delete
                // calls are not blocked.
                _isSaving = false;
            }
        }

        /// <summary>
        /// Row removal from the command: refused with the state-blocked alert when the view is
        /// read-only, otherwise passed to RemoveInvoiceRow.
        /// </summary>
        private void RemoveFromInvoice(InvoiceRowItem param)
        {
            if (IsViewStateReadOnly)
            {
                NotificationAlertManager.Send(string.Empty,
                                                string.Format(App.Resources.GetByKey($"AlertNotification.ViewReasons.{ProductTransactionHelpers.ViewReasons.StateBlocked}").ToString(),
                                                                App.Resources.GetByKey(DbContext.ComboBoxItems.Where(x => x.Id == Model.StateId && !x.IsDeleted).Select(x => x.NameResourceKey).FirstOrDefault())),
                                              Notification.Wpf.NotificationType.Error);

                return;
            }

            RemoveInvoiceRow(param);
        }

        #region Notes

        /// <summary>
        /// Returns false while Model is null, which is the case until Initialize has created it.
        /// </summary>
        public bool CanOpenNotes()
        {
            return Model?.AreNotesSupported ?? false;
        }

        /// <summary>
        /// Opens a modal notes window whose view model works on the shared DbContext's note sets
        /// for the current Model.
        /// </summary>
        public void OpenNotes()
        {
            var viewModel = new NotesViewModel<Invoice, InvoiceModel>(DbContext.NoteUsages, DbContext.Notes, Model);
            var view = new NotesWindow(viewModel);

            WindowsManager.OpenWindowDialog(view, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        #endregion

        #region Attachments

        /// <summary>
        /// Returns false while Model is null.
        /// </summary>
        public bool CanOpenAttachments()
        {
            return Model?.AreAttachmentsSupported ?? false;
        }

        /// <summary>
        /// Opens a modal attachments window over the shared DbContext's attachment sets for the
        /// current Model.
        /// </summary>
        public void OpenAttachments()
        {
            var viewModel = new AttachmentsViewModel<Invoice, InvoiceModel>(DbContext.AttachmentTypes, DbContext.Attachments, Model);
            var view = new AttachmentsWindow(viewModel);

            WindowsManager.OpenWindowDialog(view, Window, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
        }

        #endregion

        #region Additional Fields

        /// <summary>
        /// Returns false while Model is null.
        /// </summary>
        public bool CanOpenAdditionalFields()
        {
            return Model?.AreAdditionalFieldsSupported ?? false;
        }

        /// <summary>
        /// Opens a modal window for editing the invoice's additional fields, using the shared
        /// context's definitions and values.
        /// </summary>
        public void OpenAdditionalFields()
        {
            var viewModel = new AdditionalFieldsViewModel<Invoice, InvoiceModel>(DbContext.AdditionalFieldDefinitions, DbContext.AdditionalFields, Model);
            var view = new AdditionalFieldsWindow(viewModel);

            WindowsManager.OpenWindowDialog(view, Window, Core.Properties.Resources.AdditionalFields_InlineEditableList_Title_Label);
        }

        #endregion

        /// <summary>
        /// Calls the base cleanup first, then disposes the two search view models and clears their
        /// fields, at most once because of the disposedValue flag.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    CustomersSearchListViewModel.Dispose();
                    _customersSearchListViewModel = null;

                    DeadlinesDynaSearchListViewModel.Dispose();
                    _deadlinesDynaSearchListViewModel = null;
                }

                disposedValue = true;
            }
        }

        #endregion
    }
}
