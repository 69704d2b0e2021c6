/*
 * Lists open sales order rows whose advance-invoice type is enabled, optionally narrowed by
 * customer, product, row and type, and turns the checked ones into advance-invoice and third-party
 * documents. Setting any filter property starts LoadAvailableAdvanceInvoiceItems, which waits 200
 * ms behind a cancellation token, runs one database query in _loadAvailableAdvanceInvoiceItems and
 * then adds each item's quality-deposit stock. CreateAdvanceInvoiceCommand is enabled only while
 * at least one item is checked and every checked item allows creation, and it is re-checked on
 * each validation tick. On confirmation, _createAdvanceInvoice groups the checked items by
 * customer and commercial terms, numbers each group's advance invoice from a counter, builds
 * matching rows in both documents and saves them through the shared DbContext. Row quantity and
 * price depend on the advance-invoice type.
 */
#region

using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Notification.Wpf;
using ERP.Core.Helpers;

#endregion

namespace ERP.Core.ViewModels.SalesOrderRows
{
	public class SalesOrderRowsAdvanceInvoicesViewModel : BaseViewModel
	{
		private DelegateCommand _createAdvanceInvoiceCommand;
		private CustomersSearchListViewModel _customersSearchListViewModel;
		private ProductsDynaSearchListViewModel _productsSearchListViewModel;
		private SalesOrderRowsSearchListViewModel _salesOrderRowsSearchListViewModel;
		/// <summary>
		/// Id-to-text map for the type combo, built on first read and kept for the life of this
		/// instance.
		/// </summary>
		private Dictionary<int, string> _advanceInvoiceTypesComboItems;
		/// <summary>
		/// Enabled advance-invoice type ids, built once. The list query, the combo items and the
		/// row search's default filter all read this list.
		/// </summary>
		private List<int> _advanceInvoiceTypes;
		private int? _customerId;
		private int? _productId;
		private int? _salesOrderRowId;
		private int? _advanceInvoiceTypeId;

		/// <summary>
		/// The load replaces this source after cancelling it, so each load gets a fresh token.
		/// </summary>
		private CancellationTokenSource _cancellationTokenSource;
		/// <summary>
		/// CancellationToken.None means no load is pending. Any other value means a load has
		/// started and has not reset it, so the next load cancels it first.
		/// </summary>
		private CancellationToken _currentCancellationToken = CancellationToken.None;
		private bool _isLoading;
		private bool _selectAll = false;
		private ObservableCollection<AdvanceInvoiceItem> _advanceInvoiceItems;


		#region Commands

		/// <summary>
		/// Created on first read. Execute runs CreateAdvanceInvoice, and can-execute asks
		/// CanCreateAdvanceInvoice, which OnValidationTickElapsed re-triggers on each tick.
		/// </summary>
		public DelegateCommand CreateAdvanceInvoiceCommand
		{
			get
			{
				if (this._createAdvanceInvoiceCommand == null)
				{
					this._createAdvanceInvoiceCommand = new DelegateCommand(param => this.CreateAdvanceInvoice(), param => this.CanCreateAdvanceInvoice());
				}

				return this._createAdvanceInvoiceCommand;
			}
		}

		#endregion


		#region Properties

		public CustomersSearchListViewModel CustomersSearchListViewModel
		{
			get
			{
				if (this._customersSearchListViewModel == null)
				{
					this._customersSearchListViewModel = new CustomersSearchListViewModel(this.Window);
				}

				return this._customersSearchListViewModel;
			}
		}

		public ProductsDynaSearchListViewModel ProductsSearchListViewModel
		{
			get
			{
				if (this._productsSearchListViewModel == null)
				{
					this._productsSearchListViewModel = new ProductsDynaSearchListViewModel(this.Window);
				    // The product search in this view does not offer adding products.
				    this._productsSearchListViewModel.CanAddPermission = false;
				}

				return this._productsSearchListViewModel;
			}
		}

		public SalesOrderRowsSearchListViewModel SalesOrderRowsSearchListViewModel
		{
			get
			{
				if (this._salesOrderRowsSearchListViewModel == null)
				{
					this._salesOrderRowsSearchListViewModel = new SalesOrderRowsSearchListViewModel(this.Window);
					// These default filters limit the row search to open, non-deleted rows with an
					// enabled advance-invoice type, the same rules the main list query applies.
					// The second lambda captures this, so it reads AdvanceInvoiceTypes.
					this._salesOrderRowsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsClosed == false && x.IsDeleted == false);
					this._salesOrderRowsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.AdvanceInvoiceTypeId != null && this.AdvanceInvoiceTypes.Contains(x.AdvanceInvoiceTypeId.Value));
				}

				return this._salesOrderRowsSearchListViewModel;
			}
		}

		public Dictionary<int, string> AdvanceInvoiceTypesComboItems
		{
			get
			{
				if (_advanceInvoiceTypesComboItems == null)
				{
					using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
					{
						// Loads only non-deleted entries of the combo described as
						// AdvanceInvoiceTypes whose ids are enabled, with ComboBox included. The
						// text is the resource string for each entry's NameResourceKey.
						this._advanceInvoiceTypesComboItems = comboBoxItemModel.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "AdvanceInvoiceTypes" && AdvanceInvoiceTypes.Contains(x.Id), new List<string> { nameof(ComboBoxItem.ComboBox) }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
					}
				}

				return this._advanceInvoiceTypesComboItems;
			}
		}

		public List<int> AdvanceInvoiceTypes
		{
			get
			{
				if (this._advanceInvoiceTypes == null)
				{
					// The on-production type and both tray-assembly types are enabled in every
					// case.
					this._advanceInvoiceTypes = new List<int>
					{
						SalesOrderRowModel.OnProductionAdvanceInvoiceTypeId,
						SalesOrderRowModel.TrayAssemblyAssembledOutboundAdvanceInvoiceTypeId,
						SalesOrderRowModel.TrayAssemblyNotAssembledOutboundAdvanceInvoiceTypeId
					};

					// The on-order type is added only when this setting is false. Because the list
					// is cached, a changed setting applies only to a new instance.
					var advanceInvoiceUseAdvanceProcedure = AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceUseAdvancedProcedure");
					if (!advanceInvoiceUseAdvanceProcedure)
					{
						this._advanceInvoiceTypes.Add(SalesOrderRowModel.OnOrderAdvanceInvoiceTypeId);
					}
				}

				return _advanceInvoiceTypes;
			}
		}

		/// <summary>
		/// Each filter setter (customer, product, row, type) stores its value, starts a reload
		/// without awaiting it, and then notifies. A null value means that field does not filter
		/// the query.
		/// </summary>
		public int? CustomerId
		{
			get { return this._customerId; }
			set
			{
				this._customerId = value;
				this.LoadAvailableAdvanceInvoiceItems();
				this.NotifyPropertyChanged("CustomerId");
			}
		}

		public int? ProductId
		{
			get { return this._productId; }
			set
			{
				this._productId = value;
				this.LoadAvailableAdvanceInvoiceItems();
				this.NotifyPropertyChanged("ProductId");
			}
		}

		public int? SalesOrderRowId
		{
			get { return this._salesOrderRowId; }
			set
			{
				this._salesOrderRowId = value;
				this.LoadAvailableAdvanceInvoiceItems();
				this.NotifyPropertyChanged("SalesOrderRowId");
			}
		}

		public int? AdvanceInvoiceTypeId
		{
			get { return this._advanceInvoiceTypeId; }
			set
			{
				this._advanceInvoiceTypeId = value;
				this.LoadAvailableAdvanceInvoiceItems();
				this.NotifyPropertyChanged("AdvanceInvoiceTypeId");
			}
		}

		/// <summary>
		/// Creates a source on first read after the load has cancelled and nulled the previous one.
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
			set => _cancellationTokenSource = value;
		}

		public bool IsLoading
		{
			get { return _isLoading; }
			set
			{
				_isLoading = value;
				NotifyPropertyChanged("IsLoading");
			}
		}

		/// <summary>
		/// Pushes the value to every item currently listed. The load sets it back to false after
		/// refilling the list.
		/// </summary>
		public bool SelectAll
		{
			get => _selectAll;
			set
			{
				_selectAll = value;
				if (AdvanceInvoiceItems != null)
				{
					foreach (var advanceInvoiceItem in AdvanceInvoiceItems)
					{
						advanceInvoiceItem.IsChecked = value;
					}
				}

				NotifyPropertyChanged("SelectAll");
			}
		}

		public ObservableCollection<AdvanceInvoiceItem> AdvanceInvoiceItems
		{
			get
			{
				if (_advanceInvoiceItems == null) _advanceInvoiceItems = new ObservableCollection<AdvanceInvoiceItem>();
				return _advanceInvoiceItems;
			}
		}

		#endregion


		#region Ctors
		/// <summary>
		/// Initialize is started without awaiting, so construction returns before the first load
		/// runs.
		/// </summary>
		public SalesOrderRowsAdvanceInvoicesViewModel() : base(true)
		{
			Initialize();
		}

		public async Task Initialize()
		{
			// The first load starts 200 ms later and uses whatever filters are set by then.
			await Task.Delay(200);
			await LoadAvailableAdvanceInvoiceItems();
		}
		#endregion

		#region Event handlers

		/// <summary>
		/// Raising CanExecuteChanged on each tick makes the command re-evaluate the checked items.
		/// </summary>
		public override Task OnValidationTickElapsed()
		{
			this.CreateAdvanceInvoiceCommand.RaiseCanExecuteChanged();
			return base.OnValidationTickElapsed();
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Debounced reload. It cancels any pending load, clears the list and shows loading, then
		/// waits 200 ms and queries. For each item it reads stock movements in quality deposits and
		/// stores the latest stock. Items are added one at a time, so a cancellation between items
		/// leaves a partial list.
		/// </summary>
		public async Task LoadAvailableAdvanceInvoiceItems()
		{
			// A pending token means an earlier call is still waiting or loading. Cancelling its
			// source makes that call stop at its next check. The field is nulled so the property
			// creates a new source.
			if (_currentCancellationToken != CancellationToken.None)
			{
				CancellationTokenSource.Cancel();
				CancellationTokenSource.Dispose();
				_cancellationTokenSource = null;
			}
			this.AdvanceInvoiceItems.Clear();

			// IsLoading is set through the main window's dispatcher. Without a main window the
			// flag is left unchanged.
			if (Application.Current.MainWindow != null)
			{
				Application.Current.MainWindow.Dispatcher.Invoke(() =>
				{
					IsLoading = true;
				});
			}

			// The token is captured before the delay, so filter changes made in quick
			// succession cancel each other before any query starts.
			_currentCancellationToken = CancellationTokenSource.Token;
			// A local copy lets this call check its own token after a later call has replaced the
			// field.
			var loadCancellationToken = _currentCancellationToken;

			await Task.Delay(200);
			// If another filter change arrived during the delay, this call ends without querying.
			if (loadCancellationToken.IsCancellationRequested)
			{
				return;
			}

			try
			{
				var advanceInvoiceItems = await this
					._loadAvailableAdvanceInvoiceItems(loadCancellationToken);

                foreach (var advanceInvoiceItem in advanceInvoiceItems)
                {
                    // Yields between items so each added item can reach the view before the next
                    // movement query.
                    await Task.Delay(1);
                    // Movements for this product and production-order row, restricted to deposits
                    // of DepositModel.QualityDepositTypesId.
                    var productStockMovements = await DbContext.GetProductStockMovements(advanceInvoiceItem.SalesOrderRow.ProductId, advanceInvoiceItem.ProductionOrderRow.Id, null, null, false, true, DepositModel.QualityDepositTypesId, null, App.IsF1, false).ToListAsync();
                    if (loadCancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                    // Orders the movements by date and then by transaction row id, and takes the
                    // Stock of the last one, which is the running stock after the latest movement.
                    // The date is transport, then issue, then document date when
                    // ShouldUseTransportDateTime is set, otherwise issue, then document. Example:
                    // stock 10 on day one and 4 on day two gives 4. No movements give zero.
                    var qualityDepositsStockQuantity = productStockMovements.OrderBy(x => DynaTransactionTypeModel.ShouldUseTransportDateTime ? (x.TransportDateTime ?? x.IssueDate ?? x.DocumentDate.Value) : (x.IssueDate ?? x.DocumentDate.Value)).ThenBy(x => x.ProductTransactionRowId).Select(x => x.Stock).ToList().LastOrDefault() ?? decimal.Zero;

                    advanceInvoiceItem.QualityDepositsStockQuantity = qualityDepositsStockQuantity;
					this.AdvanceInvoiceItems.Add(advanceInvoiceItem);
				}

				// Unchecks every new item and clears the pending token so the next load does not
				// cancel anything.
				this.SelectAll = false;
				_currentCancellationToken = CancellationToken.None;

				if (Application.Current.MainWindow != null)
				{
					Application.Current.MainWindow.Dispatcher.Invoke(() =>
					{
						IsLoading = false;
						// The collection instance never changes, so the property change is raised
						// explicitly after filling it.
						NotifyPropertyChanged(nameof(AdvanceInvoiceItems));
					});
				}
			}
			catch (Exception e)
			{
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
		}

		/// <summary>
		/// Runs on its own database context. The filter properties are read as closure values when
		/// the query runs, and the parameter token cancels both queries.
		/// </summary>
		private async Task<List<AdvanceInvoiceItem>> _loadAvailableAdvanceInvoiceItems(CancellationToken _currentCancellationToken)
		{
			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				// Subcontractor-load treatment id, used below to find each production row's
				// supplier.
				int load = DynaTransactionTypeModel.SubcontractorLoadId;

				var onOrderTypeId = SalesOrderRowModel.OnOrderAdvanceInvoiceTypeId;
				var productionTypeId = SalesOrderRowModel.OnProductionAdvanceInvoiceTypeId;
				var trayAssemblyAssembledOutboundTypeId = SalesOrderRowModel.TrayAssemblyAssembledOutboundAdvanceInvoiceTypeId;
				var trayAssemblyNotAssembledOutboundTypeId = SalesOrderRowModel.TrayAssemblyNotAssembledOutboundAdvanceInvoiceTypeId;
				var thirdPartyInvoice = DynaTransactionTypeModel.InvoiceThirdPartyTreatmentId;

				// A timeout of 500 seconds for the large projection query below.
				dbContext.Database.CommandTimeout = 500;

				// First step: the ids of open, non-deleted rows that match every filter that is
				// set and have an enabled type. Example: with CustomerId 5 and the other filters
				// null, every open row on customer 5's orders with an enabled type is kept.
				var salesOrderRowIds = await dbContext.SalesOrderRows
					.Where(x => x.IsDeleted == false && x.IsClosed == false)
					.Where(x => CustomerId == null || x.Order.CustomerId == CustomerId)
					.Where(x => ProductId == null || x.ProductId == ProductId)
					.Where(x => SalesOrderRowId == null || x.Id == SalesOrderRowId)
					.Where(x => AdvanceInvoiceTypeId == null || x.AdvanceInvoiceTypeId == AdvanceInvoiceTypeId)
					.Where(x => x.AdvanceInvoiceTypeId != null && AdvanceInvoiceTypes.Contains(x.AdvanceInvoiceTypeId.Value))
					.Select(x => x.Id).ToListAsync(_currentCancellationToken);

				// Pairs each row with the first non-deleted production-order row that has the same
				// row number and a production order id equal to the sales order id, and drops rows
				// without one. On-order and on-production rows stay only while no non-deleted
				// transaction row points at any of their deliveries. Tray-assembly rows stay only
				// while the third-party invoiced quantity is below Stock.ShippedToSubcontractor.
				// Example: with 100 shipped, 60 invoiced stays and 100 invoiced drops.
				var availableItems = dbContext.SalesOrderRows.Where(x => salesOrderRowIds.Contains(x.Id))
					.Select(x => new
					{
						SalesOrderRow = x,
						ProductionOrderRow = dbContext.ProductionOrderRows.Where(productionOrderRow =>
                            productionOrderRow.RowNumber == x.RowNumber && productionOrderRow.ProductionOrderId == x.SalesOrderId && productionOrderRow.IsDeleted == false)
							.FirstOrDefault()
					})
					.Where(x => x.ProductionOrderRow != null)
					.Where(x => (
								   (x.SalesOrderRow.AdvanceInvoiceTypeId == productionTypeId
								   || x.SalesOrderRow.AdvanceInvoiceTypeId == onOrderTypeId)
								   && !dbContext.ProductTransactionRows.Any(y => y.IsDeleted == false && x.SalesOrderRow.Deliveries.Any(z => z.Id == y.DeliveryId))
							   )
							   ||
							   (x.SalesOrderRow.AdvanceInvoiceTypeId == trayAssemblyAssembledOutboundTypeId
								|| x.SalesOrderRow.AdvanceInvoiceTypeId == trayAssemblyNotAssembledOutboundTypeId)
				)
					.Select(x =>
						 new
						 {
							 SalesOrderRow = x.SalesOrderRow,
							 ProductionOrderRow = x.ProductionOrderRow,
							 Stock = dbContext.GetProductionOrderRowStock(x.ProductionOrderRow.Id,
								 x.SalesOrderRow.ProductId, null, null, false, true, null, null).FirstOrDefault(),
							 AdvanceInvoiceQuantity = dbContext.ProductTransactionRows
							 .Where(y =>
							 y.ProductTransaction.TransactionType.ThirdPartyTreatmentId == thirdPartyInvoice && y.Delivery.SalesOrderRowId == x.SalesOrderRow.Id && !y.IsDeleted)
							 .Select(y => y.MainQuantity).DefaultIfEmpty(0).Sum()
						 })
					.Where(x => (
								   x.SalesOrderRow.AdvanceInvoiceTypeId != trayAssemblyAssembledOutboundTypeId
								   && x.SalesOrderRow.AdvanceInvoiceTypeId != trayAssemblyNotAssembledOutboundTypeId
							   )
							   ||
							   (
								   (x.SalesOrderRow.AdvanceInvoiceTypeId == trayAssemblyAssembledOutboundTypeId
								   || x.SalesOrderRow.AdvanceInvoiceTypeId == trayAssemblyNotAssembledOutboundTypeId)
								   && x.AdvanceInvoiceQuantity < x.Stock.ShippedToSubcontractor
							   )
				)
					.Select(x => new
					{
						OrderNumber = x.SalesOrderRow.Order.DocumentNumber,
						RowNumber = x.SalesOrderRow.RowNumber,
						Product = x.SalesOrderRow.Product,
						Customer = x.SalesOrderRow.Order.Customer,
						OrderedQuantity = x.SalesOrderRow.Quantity,
						Stock = x.Stock,
						AdvanceInvoicedQuantity = x.AdvanceInvoiceQuantity,
						AdvanceInvoiceTypeDescription = x.SalesOrderRow.AdvanceInvoiceTypeIdComboBoxItem.NameResourceKey,
						AdvanceInvoiceTypeId = x.SalesOrderRow.AdvanceInvoiceTypeId.Value,
						DecimalsNumber = x.SalesOrderRow.Product.ProductGroup.DecimalsNumber,
						SalesOrderRow = x.SalesOrderRow,
						ProductionOrderRow = x.ProductionOrderRow,
						SubcontractorSupplierId = dbContext.ProductTransactionRows
							.Where(y => y.ProductionOrderRowId == x.ProductionOrderRow.Id && !y.IsDeleted && y.ProductTransaction.TransactionType.SubcontractorTreatmentId == load).Select(y => y.ProductTransaction.SupplierId).FirstOrDefault()
					}).OrderByDescending(x => x.SalesOrderRow.Id);

				// Returns rows newest first by sales order row id. AdvanceInvoicedQuantity is the
				// MainQuantity sum of third-party invoice rows on this row's deliveries, or zero.
				// SubcontractorSupplierId comes from the first subcontractor-load transaction row
				// of the production row.
				var data = await availableItems.ToListAsync(_currentCancellationToken);

				// QualityDepositsStockQuantity is not set here. LoadAvailableAdvanceInvoiceItems
				// fills it for each item afterwards.
				return data.Select(x => new AdvanceInvoiceItem(
					x.OrderNumber,
					x.RowNumber,
					x.Product,
					x.Customer,
					x.OrderedQuantity,
					x.Stock,
					x.AdvanceInvoicedQuantity,
					x.AdvanceInvoiceTypeDescription,
					x.DecimalsNumber,
					x.AdvanceInvoiceTypeId,
					x.SalesOrderRow,
					x.ProductionOrderRow,
					x.SubcontractorSupplierId
				)).ToList();
			}
		}

		/// <summary>
		/// False when nothing is checked. Otherwise every checked item must report
		/// CanCreateAdvanceInvoice.
		/// </summary>
		private bool CanCreateAdvanceInvoice()
		{
			if (this.AdvanceInvoiceItems.Any(x => x.IsChecked))
			{
				return this.AdvanceInvoiceItems.Where(x => x.IsChecked).All(x => x.CanCreateAdvanceInvoice);
			}

			return false;
		}

		private async Task CreateAdvanceInvoice()
		{
			try
			{
				// Yes and No buttons. Closing the dialog counts as No.
				MetroDialogSettings settings = new MetroDialogSettings
				{
					AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
					NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
					DialogResultOnCancel = MessageDialogResult.Negative
				};

				var saveResult = await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MetroWindow, App.Resources.GetByKey("Dialogs.ConfirmCreationAdvanceInvoiceDialog.Message.Text"), string.Empty,
					MessageDialogStyle.AffirmativeAndNegative, settings);

				// Only Yes acts. On success, the list reload is started without awaiting and a
				// success notice is sent. Failures inside _createAdvanceInvoice send their own
				// error notices, and exceptions send a generic save error.
				switch (saveResult)
				{
					case MessageDialogResult.Affirmative:
						{
							var result = await this._createAdvanceInvoice(this.AdvanceInvoiceItems.Where(x => x.IsChecked).ToList());
							if (result)
							{
								this.LoadAvailableAdvanceInvoiceItems();
								NotificationAlertManager.Send(Properties.Resources.Default_Messages_Save_Label, "", NotificationType.Success);
							}
						}
						break;
				}
			}
			catch (Exception ex)
			{
				NotificationAlertManager.Send(Properties.Resources.Default_Messages_SaveError_Snackbar, "", NotificationType.Error);
			}
		}

		/// <summary>
		/// Resolves the printed state, the default deposit and the two transaction types from
		/// settings first. Any missing id ends with its own error before anything is written.
		/// </summary>
		private async Task<bool> _createAdvanceInvoice(List<AdvanceInvoiceItem> advanceInvoiceItems)
		{
			var stateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");
			var depositCode = AppSettings.GetValue("DepositInformations.CodiceDepositoDefault");
			var depositId = await DbContext.Deposits.Where(x => x.Code == depositCode && x.IsDeleted == false).Select(x => x.Id).FirstOrDefaultAsync();

			// FirstOrDefaultAsync yields 0 when no deposit matches, and IsNullOrZero on the
			// nullable cast catches that.
			if (((int?)depositId).IsNullOrZero())
			{
				NotificationAlertManager.Send(Properties.Resources.Default_Messages_SaveError_MissingDepositId, "", NotificationType.Error);
				return false;
			}

			var salesOrderRowAdvanceInvoiceTransactionTypeCode = AppSettings.GetValue("DepositInformations.SalesOrderRowAdvanceInvoiceTransactionType");
			var salesOrderRowAdvanceInvoiceTransactionTypeId = await DbContext.TransactionTypes.Where(x => x.Code == salesOrderRowAdvanceInvoiceTransactionTypeCode && x.IsDeleted == false).Select(x => x.Id).FirstOrDefaultAsync();

			if (((int?)salesOrderRowAdvanceInvoiceTransactionTypeId).IsNullOrZero())
			{
				NotificationAlertManager.Send(Properties.Resources.Default_Messages_SaveError_MissingSalesOrderRowAdvanceInvoiceTransactionTypeId, "", NotificationType.Error);
				return false;
			}

			var thirdPartyTreatmentTransactionTypeCode = AppSettings.GetValue("DepositInformations.ThirdPartyLoadTreatmentTransactionType");
			var thirdPartyTreatmentTransactionTypeId = await DbContext.TransactionTypes.Where(x => x.Code == thirdPartyTreatmentTransactionTypeCode && x.IsDeleted == false).Select(x => x.Id).FirstOrDefaultAsync();
			if (((int?)thirdPartyTreatmentTransactionTypeId).IsNullOrZero())
			{
				NotificationAlertManager.Send(Properties.Resources.Default_Messages_SaveError_MissingThirdPartyTreatmentTransactionTypeId, "", NotificationType.Error);
				return false;
			}

			// FirstAsync throws when no row matches. These ids pick the counter for DocumentNumber
			// by transaction type.
			var tableId = await DbContext.Tables.Where(x => x.Name == "ProductTransactions").Select(x => x.Id).FirstAsync();
			var tableFieldId = await DbContext.TableFields.Where(x => x.Name == "TransactionTypeId" && x.TableId == tableId).Select(x => x.Id).FirstAsync();

			var _response = 0;
			// Each group becomes one advance invoice and one third-party document. The key
			// combines the customer with payment method, deadline, carriage, transport, currency,
			// exchange rate, both agents and both discounts. Example: two rows of one customer
			// that differ only in Discount1 give two separate documents.
			var advanceInvoiceItemsGroupByCustomer = advanceInvoiceItems.GroupBy(x => new { x.Customer.Id, x.SalesOrderRow.PaymentMethodId, x.SalesOrderRow.DeadlineId, x.SalesOrderRow.CarriageTypeId, x.SalesOrderRow.TransportTypeId, x.SalesOrderRow.CurrencyId, x.SalesOrderRow.ExchangeRateValue, x.SalesOrderRow.SalesAgentId, x.SalesOrderRow.SalesAgent2Id, x.SalesOrderRow.Discount1, x.SalesOrderRow.Discount2 }).ToList();
			foreach (var groupBy in advanceInvoiceItemsGroupByCustomer)
			{
				var currencyId = groupBy.Key.CurrencyId;
				var customer = groupBy.First().Customer;
				// Uses the customer's default destination if one exists, else any non-deleted
				// destination. With no destination the document's DestinationId is null.
				var defaultDestination = await DbContext.CustomersDestinations.Where(x => x.CustomerId == customer.Id && x.IsDeleted == false && x.IsDefault == true).FirstOrDefaultAsync() ??
										 await DbContext.CustomersDestinations.Where(x => x.CustomerId == customer.Id && x.IsDeleted == false).FirstOrDefaultAsync();
				int? destinationId = defaultDestination?.DestinationId;

				#region Advance Invoice Doc

				var advanceInvoiceProductTransaction = new ProductTransaction
				{
					TransactionTypeId = salesOrderRowAdvanceInvoiceTransactionTypeId,
					UserId = SessionHandler.CurrentSession?.UserId ?? 0,
					DocumentDate = DateTime.Now.Date,
					StateId = stateId,
					DepositId = depositId,
					CustomerId = customer.Id,
					DestinationId = destinationId,
					PaymentMethodId = groupBy.Key.PaymentMethodId,
					DeadlineId = groupBy.Key.DeadlineId,
					CarriageTypeId = groupBy.Key.CarriageTypeId,
					TransportTypeId = groupBy.Key.TransportTypeId,
					CurrencyId = groupBy.Key.CurrencyId,
					ExchangeRateValue = groupBy.Key.ExchangeRateValue,
					SalesAgentId = groupBy.Key.SalesAgentId,
					SalesAgent2Id = groupBy.Key.SalesAgent2Id,
					Discount1 = groupBy.Key.Discount1,
					Discount2 = groupBy.Key.Discount2,
				};

				// On a worker thread with a separate context, takes the next code and counter id
				// for this transaction type from the counter and saves that context. It returns
				// false when no counter exists or SaveChanges reports -1.
				var advanceInvoiceTransactionModelResult = await Task.Run(() =>
				{
					using (ProductTransactionModel productTransactionModel = new ProductTransactionModel(advanceInvoiceProductTransaction))
					using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						CounterModel counter = CountersViewModel.GetCounter(tableId, tableFieldId, salesOrderRowAdvanceInvoiceTransactionTypeId.ToString(), dbContext);
						CounterModel docNumberCounter = productTransactionModel.GetCounterModel(counter, dbContext);

						if (docNumberCounter != null)
						{
							productTransactionModel.Entity.DocumentNumber = docNumberCounter.GetNextAvailableCodeAndId(out int counterId);
							productTransactionModel.Entity.DocumentNumberCounterId = counterId;

							return dbContext.SaveChanges() != -1;
						}

						return false;
					}
				});

				// A failure stops the loop. Groups saved in earlier iterations remain saved.
				if (!advanceInvoiceTransactionModelResult)
				{
					NotificationAlertManager.Send(Properties.Resources.Default_Messages_SaveError_Snackbar, "", NotificationType.Error);
					return false;
				}

				// Rows added to the header's collection below are tracked through this header.
				DbContext.ProductTransactions.Add(advanceInvoiceProductTransaction);

				var forEachAdvanceInvoiceProductTransactions = groupBy.ToList();

				foreach (AdvanceInvoiceItem advanceInvoiceItem in forEachAdvanceInvoiceProductTransactions)
				{
					var productTransactionRow = await _buildAdvanceInvoiceProductTransactionRowFromSalesOrderRow(advanceInvoiceProductTransaction, advanceInvoiceItem);
					// A null row means no delivery could be copied. The header and its rows are
					// detached so a later save on the shared context does not write them.
					if (productTransactionRow == null)
					{
						foreach (var addedRow in advanceInvoiceProductTransaction.ProductTransactionRows.ToList())
						{
							DbContext.Entry(addedRow).State = EntityState.Detached;
						}
						DbContext.Entry(advanceInvoiceProductTransaction).State = EntityState.Detached;
						NotificationAlertManager.Send(Properties.Resources.Default_Messages_SaveError_Snackbar, "", NotificationType.Error);
						return false;
					}
					advanceInvoiceProductTransaction.ProductTransactionRows.Add(productTransactionRow);
					// Row numbers follow collection order, starting at 1.
					productTransactionRow.RowNumber = advanceInvoiceProductTransaction.ProductTransactionRows.IndexOf(productTransactionRow) + 1;
				}

				#endregion

				#region Third Party Doc

				// Same commercial terms as the advance invoice, with issue dates set and no
				// destination.
				var thirdPartyProductTransaction = new ProductTransaction
				{
					TransactionTypeId = thirdPartyTreatmentTransactionTypeId,
					UserId = SessionHandler.CurrentSession?.UserId ?? 0,
					DocumentDate = DateTime.Now.Date,
					IssueDate = DateTime.Now.Date,
					IssueDateTime = DateTime.Now.Date,
					StateId = stateId,
					DepositId = depositId,
					CustomerId = customer.Id,
					PaymentMethodId = groupBy.Key.PaymentMethodId,
					DeadlineId = groupBy.Key.DeadlineId,
					CarriageTypeId = groupBy.Key.CarriageTypeId,
					TransportTypeId = groupBy.Key.TransportTypeId,
					CurrencyId = groupBy.Key.CurrencyId,
					ExchangeRateValue = groupBy.Key.ExchangeRateValue,
					SalesAgentId = groupBy.Key.SalesAgentId,
					SalesAgent2Id = groupBy.Key.SalesAgent2Id,
					Discount1 = groupBy.Key.Discount1,
					Discount2 = groupBy.Key.Discount2,
				};

				// Both documents of a group share one document number and counter id.
				thirdPartyProductTransaction.DocumentNumber = advanceInvoiceProductTransaction.DocumentNumber;
				thirdPartyProductTransaction.DocumentNumberCounterId = advanceInvoiceProductTransaction.DocumentNumberCounterId;

				DbContext.ProductTransactions.Add(thirdPartyProductTransaction);

				foreach (AdvanceInvoiceItem advanceInvoiceItem in forEachAdvanceInvoiceProductTransactions)
				{
					var productTransactionRow = await _buildThirdPartyLoadProductTransactionRowFromSalesOrderRow(thirdPartyProductTransaction, advanceInvoiceItem);
					thirdPartyProductTransaction.ProductTransactionRows.Add(productTransactionRow);
					productTransactionRow.RowNumber = thirdPartyProductTransaction.ProductTransactionRows.IndexOf(productTransactionRow) + 1;
				}

				#endregion

				// Saves both documents of the group in one call. A result of zero or less counts
				// as failure.
				_response = await DbContext.SaveChangesAsync();

				if (_response <= 0)
				{
					NotificationAlertManager.Send(Properties.Resources.Default_Messages_SaveError_Snackbar, "", NotificationType.Error);
					return false;
				}

				// Builds pallet movements from the advance invoice id, which exists only after the
				// save above, then saves again. Zero changes is accepted here.
				PalletMovementHelper.Build(advanceInvoiceProductTransaction.Id, DbContext);

				_response = await DbContext.SaveChangesAsync();
				if (_response < 0)
				{
					NotificationAlertManager.Send(Properties.Resources.Default_Messages_SaveError_Snackbar, "", NotificationType.Error);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Copies the earliest-shipping non-deleted delivery of the sales order row as a new
		/// delivery, using a separate context, and links the new row to that copy. It returns null
		/// when no delivery exists or the insert does not report exactly one change. FirstAsync
		/// throws if the product is deleted.
		/// </summary>
		public async Task<ProductTransactionRow> _buildAdvanceInvoiceProductTransactionRowFromSalesOrderRow(
			ProductTransaction productTransaction, AdvanceInvoiceItem advanceInvoiceItem)
		{
			var product = await DbContext.Products.Where(x => x.Id == advanceInvoiceItem.SalesOrderRow.ProductId && x.IsDeleted == false)
				.FirstAsync();

			var delivery = await DbContext.Deliveries.Where(x => x.SalesOrderRowId == advanceInvoiceItem.SalesOrderRow.Id && x.IsDeleted == false)
				.OrderBy(x => x.ShippingDate).AsNoTracking().FirstOrDefaultAsync();

			var deliveryId = 0;
			if (delivery != null)
			{
				using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					// The delivery was read without tracking, so resetting its Id makes Add insert
					// it as a new record.
					delivery.Id = 0;

					using (DeliveryModel model = new DeliveryModel(delivery))
					{
						dbContext.Deliveries.Add(model.Entity);
						var response = dbContext.SaveChanges();
						if (response == 1)
						{
							deliveryId = model.Entity.Id;
						}
					}
				}
			}

			if (((int?)deliveryId).IsNullOrZero())
			{
				return null;
			}

			// All three measure units come from the sales order row. UdcNumber starts at 0 and is
			// filled after the quantity is known.
			var productTransactionRow = new ProductTransactionRow
			{
				ProductTransaction = productTransaction,
				IsClosed = false,
				ProductId = product.Id,
				Description1 = product.Description1,
				Description2 = product.Description2,
				Description3 = product.Description3,
				Dimension1 = product.Dimension1 ?? 0,
				Dimension2 = product.Dimension2 ?? 0,
				Dimension3 = product.Dimension3 ?? 0,
				MainMeasureUnitId = advanceInvoiceItem.SalesOrderRow.MeasureUnitId,
				AlternativeMeasureUnitId = advanceInvoiceItem.SalesOrderRow.MeasureUnitId,
				InvoiceMeasureUnitId = advanceInvoiceItem.SalesOrderRow.MeasureUnitId,
				UdcNumber = 0,
				Discount1 = advanceInvoiceItem.SalesOrderRow.RowDiscount1,
				Discount2 = advanceInvoiceItem.SalesOrderRow.RowDiscount2,
				Grammage = product.Grammage,
				IsDeleted = false,
				ProductCategoryId = product.ProductCategoryId,
				DeliveryId = deliveryId,
				IsPalletMovement = false,
				CreationDate = DateTime.Now,
				ConaiPriceDate = DateTime.Now.Date,
				ConaiId = product.ConaiId,
				ConaiWeight = product.ConaiWeight,
				VatId = product.VatId,
			};

			var (quantity, price) = await _getQuantityAndPrice(advanceInvoiceItem, productTransactionRow, product);

			productTransactionRow.MainQuantity = quantity;
			productTransactionRow.AlternativeQuantity = quantity;
			productTransactionRow.InvoiceQuantity = quantity;
			productTransactionRow.ValuePerUnit = price;
			productTransactionRow.InvoiceValuePerUnit = price;
			// This must follow the quantity assignment, because _getUdcNumber divides
			// MainQuantity.
			productTransactionRow.UdcNumber = await _getUdcNumber(advanceInvoiceItem, productTransactionRow);

			return productTransactionRow;
		}

		/// <summary>
		/// Same product fields as the advance-invoice row, but it links the production-order row
		/// instead of a delivery and keeps UdcNumber at 0.
		/// </summary>
		public async Task<ProductTransactionRow> _buildThirdPartyLoadProductTransactionRowFromSalesOrderRow(
			ProductTransaction productTransaction, AdvanceInvoiceItem advanceInvoiceItem)
		{
			var product = await DbContext.Products.Where(x => x.Id == advanceInvoiceItem.SalesOrderRow.ProductId && x.IsDeleted == false)
				.FirstAsync();

			var productTransactionRow = new ProductTransactionRow
			{
				ProductTransaction = productTransaction,
				IsClosed = false,
				ProductId = product.Id,
				Description1 = product.Description1,
				Description2 = product.Description2,
				Description3 = product.Description3,
				Dimension1 = product.Dimension1 ?? 0,
				Dimension2 = product.Dimension2 ?? 0,
				Dimension3 = product.Dimension3 ?? 0,
				MainMeasureUnitId = advanceInvoiceItem.SalesOrderRow.MeasureUnitId,
				AlternativeMeasureUnitId = advanceInvoiceItem.SalesOrderRow.MeasureUnitId,
				InvoiceMeasureUnitId = advanceInvoiceItem.SalesOrderRow.MeasureUnitId,
				UdcNumber = 0,
				Discount1 = advanceInvoiceItem.SalesOrderRow.RowDiscount1,
				Discount2 = advanceInvoiceItem.SalesOrderRow.RowDiscount2,
				Grammage = product.Grammage,
				IsDeleted = false,
				ProductCategoryId = product.ProductCategoryId,
				IsPalletMovement = false,
				CreationDate = DateTime.Now,
				ProductionOrderRowId = advanceInvoiceItem.ProductionOrderRow.Id,
				ConaiPriceDate = DateTime.Now.Date,
				ConaiId = product.ConaiId,
				ConaiWeight = product.ConaiWeight,
				VatId = product.VatId,
			};

			var (quantity, price) = await _getQuantityAndPrice(advanceInvoiceItem, productTransactionRow, product);

			productTransactionRow.MainQuantity = quantity;
			productTransactionRow.AlternativeQuantity = quantity;
			productTransactionRow.InvoiceQuantity = quantity;
			productTransactionRow.ValuePerUnit = price;
			productTransactionRow.InvoiceValuePerUnit = price;

			return productTransactionRow;
		}

		/// <summary>
		/// Picks quantity and price by advance-invoice type. A type outside the four gives zero for
		/// both. Tray-assembly quantities are the subcontractor quantity minus what is already
		/// advance invoiced. The not-assembled price is the sales price minus the assembly price.
		/// </summary>
		private async Task<(decimal quantity, decimal price)> _getQuantityAndPrice(AdvanceInvoiceItem advanceInvoiceItem, ProductTransactionRow productTransactionRow, Product product)
		{
			decimal quantity = default(decimal);
			decimal price = default(decimal);

			if (advanceInvoiceItem.AdvanceInvoiceTypeId == SalesOrderRowModel.OnOrderAdvanceInvoiceTypeId)
			{
				quantity = advanceInvoiceItem.SalesOrderRow.Quantity;
				price = advanceInvoiceItem.SalesOrderRow.Price;
			}
			else if (advanceInvoiceItem.AdvanceInvoiceTypeId == SalesOrderRowModel.OnProductionAdvanceInvoiceTypeId)
			{
				// Example: 120 produced with 20 in quality deposits gives 100 at the sales order
				// row price.
				quantity = advanceInvoiceItem.ProducedQuantity - advanceInvoiceItem.QualityDepositsStockQuantity;
				price = advanceInvoiceItem.SalesOrderRow.Price;
			}
			else if (advanceInvoiceItem.AdvanceInvoiceTypeId == SalesOrderRowModel.TrayAssemblyAssembledOutboundAdvanceInvoiceTypeId)
			{
				quantity = advanceInvoiceItem.SubcontractorQuantity - advanceInvoiceItem.AdvanceInvoicedQuantity;
				var salesPrice = await ERP.Core.Helpers.TrayAssemblyHelper.GetSalesPriceAsync(DbContext, productTransactionRow);
				price = salesPrice;
			}
			else if (advanceInvoiceItem.AdvanceInvoiceTypeId == SalesOrderRowModel.TrayAssemblyNotAssembledOutboundAdvanceInvoiceTypeId)
			{
				quantity = advanceInvoiceItem.SubcontractorQuantity - advanceInvoiceItem.AdvanceInvoicedQuantity;
				var salesPrice = await ERP.Core.Helpers.TrayAssemblyHelper.GetSalesPriceAsync(DbContext, productTransactionRow);
				// The advance-invoice header has no IssueDate, so its rows use DocumentDate.
				// Third-party headers set IssueDate.
				var assemblyPrice = await ERP.Core.Helpers.TrayAssemblyHelper.GetAssemblyPriceAsync(DbContext, advanceInvoiceItem.SubcontractorSupplierId, productTransactionRow.ProductTransaction.CustomerId, product.Code, productTransactionRow.ProductTransaction.IssueDate ?? productTransactionRow.ProductTransaction.DocumentDate, true);
				// Example: a sales price of 5.00 and an assembly price of 1.50 give 3.50.
				price = salesPrice - assemblyPrice;
			}

			return (quantity, price);
		}

		/// <summary>
		/// Only on-production rows get a count. Any other type returns 0.
		/// </summary>
		private async Task<int> _getUdcNumber(AdvanceInvoiceItem advanceInvoiceItem, ProductTransactionRow productTransactionRow)
		{
			if (advanceInvoiceItem.AdvanceInvoiceTypeId != SalesOrderRowModel.OnProductionAdvanceInvoiceTypeId)
			{
				return 0;
			}

			// Counts pallets for this product and production row that are not in quality deposits,
			// not downloaded and not deleted.
			var numberOfPallets = await DbContext.Pallets.Where(x =>
				x.ProductId == advanceInvoiceItem.Product.Id &&
				x.ProductionOrderRowId == advanceInvoiceItem.ProductionOrderRow.Id &&
				x.DepositLocation.Deposit.DepositTypeId != DepositModel.QualityDepositTypesId &&
				x.HasBeenDownloaded == false &&
				x.IsDeleted == false).CountAsync();

			if (numberOfPallets != 0)
			{
				return numberOfPallets;
			}

			if (productTransactionRow.MainQuantity == decimal.Zero)
			{
				return 0;
			}

			// With no pallets, the count comes from quantity per pallet on the first BOM routing
			// of the product's components.
			var bomRouting = await DbContext.BomComponents.Where(x => x.ProductId == advanceInvoiceItem.Product.Id && x.IsDeleted == false).Select(x => x.BomRouting)
				.FirstOrDefaultAsync();

			if (bomRouting != null && !bomRouting.QuantityPerPallet.IsNullOrZero())
			{
				// Convert.ToInt32 rounds to the nearest integer, with halves going to even.
				// Example: 1000 / 300 gives 3, and 750 / 300 = 2.5 gives 2.
				return Convert.ToInt32(productTransactionRow.MainQuantity / (decimal)bomRouting.QuantityPerPallet.Value);
			}

			return 0;
		}
		#endregion
	}
}
