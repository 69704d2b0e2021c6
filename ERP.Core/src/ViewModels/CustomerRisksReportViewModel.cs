/*
 * Drives the customer risk report screen: filter properties bound to the UI (customer, block,
 * sales agent and three credit checks) become Entity Framework where-clauses in
 * _getWhereExpressions, which _getQuery chains into one query. CreateReport runs that query on a
 * background task, wraps each customer in a CustomerModel and shows the result in a dynamic list
 * created on the UI thread. Excel export builds the same query again in a new context for the
 * export window. Crystal export passes the raw filter values to a separate viewer view model. Both
 * exports therefore follow the filters current at export time rather than the rows already loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CustomersReports.DynamicLists;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.DynaReports.CustomerRiskReport;
using ERP.Core.Interfaces;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ZetaLongPaths;


namespace ERP.Core.ViewModels
{
	public class CustomerRisksReportViewModel : BaseReportViewModel<CustomerModel, Customer>
	{
		#region Attributes
		//--Search list ViewModel
		private CustomersSearchListViewModel _customersSearchListViewModel;

		//--ComboBox items
		private Dictionary<int, string> _customerBlockComboItems;

		private Dictionary<int, string> _salesAgentsComboItems;

		//--Binding
		private int? _customerId;

		private int? _blockId;

		private int? _salesAgentId;
		
		private bool _shouldSeeOnlyCustomersWithoutCredit;


		private bool _shouldSeeOnlyCustomersWithCreditLimit;

		private bool _shouldSeeOnlyCustomersWithBankCreditLimit;
		
		
		//--Command
		private DelegateCommand _createReportCommand;

		private ObservableCollection<CustomerModel> _customerModels;

		#endregion

		#region Bindable Properties

		
		
		/// <summary>
		/// Created lazily on first access and then kept for the life of this view model, using
		/// whatever Window holds at that first access.
		/// </summary>
		public CustomersSearchListViewModel CustomersSearchListViewModel
		{
			get
			{
				//--If the viewModel is null then instantiate it
				if (_customersSearchListViewModel == null)
					_customersSearchListViewModel = new CustomersSearchListViewModel(Window);
				return _customersSearchListViewModel;
			}
		}
		
		public Dictionary<int, string> CustomerBlockComboItems
		{
			get
			{
				// Loaded from the database on the first read and cached; nothing in this class
				// resets the cache, so later changes to block items are not picked up.
				if (_customerBlockComboItems == null)
				{
					using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
					{
						// Keeps only non-deleted items of the combo box described as
						// "CustomerBlocks". Each key is the item Id, which the block filter
						// compares with Customer.BlockId; each value is the item's name resource,
						// looked up through App.Resources.
						_customerBlockComboItems = comboBoxItemModel
							.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "CustomerBlocks", new List<string>() { nameof(ComboBoxItem.ComboBox) })
							.Select(x => new
							{
								Key = x.Id,
								Value = App.Resources.GetByKey(x.NameResourceKey)
							})
							.ToDictionary(x => x.Key, y => y.Value);
					}
				}

				return _customerBlockComboItems;
			}
		}

		public Dictionary<int, string> SalesAgentsComboItems
		{
			get
			{
				if (_salesAgentsComboItems == null)
				{
					using (SalesAgentModel salesAgentModel = new SalesAgentModel())
					{
						// Keys are sales agent Ids, matched against either agent slot of a
						// customer by the filter. The display text joins Code and Description with
						// " - ": code A1 and description North give "A1 - North".
						_salesAgentsComboItems = salesAgentModel
							.GetEntities(x => !x.IsDeleted)
							.ToDictionary(key => key.Id, value => value.Code + " - " + value.Description);
					}
				}

				return _salesAgentsComboItems;
			}
		}
		
		public int? CustomerId
		{
			get => _customerId;
			set
			{
				_customerId = value;
				NotifyPropertyChanged(nameof(CustomerId));
			}
		}

		public int? BlockId
		{
			get => _blockId;
			set
			{
				_blockId = value;
				NotifyPropertyChanged(nameof(BlockId));
			}
		}

		public int? SalesAgentId
		{
			get => _salesAgentId;
			set
			{
				_salesAgentId = value;
				NotifyPropertyChanged(nameof(SalesAgentId));
			}
		}
		
		
		public bool ShouldSeeOnlyCustomersWithoutCredit
		{
			get => _shouldSeeOnlyCustomersWithoutCredit;
			set
			{
				_shouldSeeOnlyCustomersWithoutCredit = value;
				NotifyPropertyChanged(nameof(ShouldSeeOnlyCustomersWithoutCredit));
			}
		}
		public bool ShouldSeeOnlyCustomersWithCreditLimit
		{
			get => _shouldSeeOnlyCustomersWithCreditLimit;
			set
			{
				_shouldSeeOnlyCustomersWithCreditLimit = value;
				NotifyPropertyChanged(nameof(ShouldSeeOnlyCustomersWithCreditLimit));
			}
		}

		public bool ShouldSeeOnlyCustomersWithBankCreditLimit
		{
			get => _shouldSeeOnlyCustomersWithBankCreditLimit;
			set
			{
				_shouldSeeOnlyCustomersWithBankCreditLimit = value;
				NotifyPropertyChanged(nameof(ShouldSeeOnlyCustomersWithBankCreditLimit));
			}
		}
		
		
		public DelegateCommand CreateReportCommand
		{
			get
			{
				// Created on first access; execution calls CreateReport, and enabling defers to
				// CanCreateReport.
				if (_createReportCommand == null)
					_createReportCommand = new DelegateCommand(param => CreateReport(),
						param => CanCreateReport());

				return _createReportCommand;
			}
		}


		#endregion

		#region Constructor

		public CustomerRisksReportViewModel()
		{
		}

		#endregion

		#region Methods

		#region Commands Bindable Methods
		
		public override Task OnValidationTickElapsed()
		{
			// Raising this on every validation tick makes the UI run CanExportCrystal again, so
			// the button follows the template file as it appears on disk or is removed.
			ExportCrystalCommand.RaiseCanExecuteChanged();

			return base.OnValidationTickElapsed();
		}

		#endregion

		#region Create report


		public ObservableCollection<CustomerModel> CustomerModels
		{
			get => _customerModels;
			set
			{
				_customerModels = value;
				NotifyPropertyChanged(nameof(CustomerModels));
			}
		}

		public override void CreateReport()
		{
			// Clearing the list first removes the previous result from view while the new query
			// runs.
			DynamicList = null;
			Mouse.OverrideCursor = Cursors.Wait;
			StartReport();

			// Filled off the UI thread before being assigned to CustomerModels, so no bound view
			// observes it while items are being added.
			ObservableCollection<CustomerModel> customerModels = new ObservableCollection<CustomerModel>();
			
			Task.Run(() =>
			{ 
				try
				{
					// Each run opens its own context. Entities are materialized while it is open,
					// and the eager include in _getQuery means BlockIdComboBoxItem is already
					// loaded once the context is disposed.
					using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						IQueryable<Customer> query = _getQuery(dbContext);
					
						// Enumerating the query is what executes it; the filter properties
						// captured by the where-clauses are read at this moment.
						foreach (Customer customer in query)
						{
							CustomerModel model = new CustomerModel(customer);

							customerModels.Add(model);
						}
					}

					CustomerModels = customerModels;
				
					StopReport();
				
					// The dynamic list is a WPF control, so it has to be created on the dispatcher
					// thread and not on the Task.Run thread. Raising CanExecuteChanged here lets
					// the export buttons react to the new CustomerModels count.
					Application.Current.Dispatcher.Invoke(() =>
					{
						DynamicList = new CustomerRisksReportDynamicList() { DataContext = CustomerModels };

						ExportExcelCommand.RaiseCanExecuteChanged();
						ExportCrystalCommand.RaiseCanExecuteChanged();

						Mouse.OverrideCursor = null;
					});
				}
				catch (Exception ex)
				{
					// On failure the busy state and cursor are still reset, so the screen is not
					// left waiting. CustomerModels keeps its value from the previous run, while
					// DynamicList stays null.
					StopReport();

					Application.Current.Dispatcher.Invoke(() =>
					{
						Mouse.OverrideCursor = null;
						MessageBox.Show(ex.Message);
					});
				}
			});
			
		}

		#endregion

		#region Excel export

		public override bool CanExportExcel()
		{
			// Excel export is allowed only after a run that returned at least one customer;
			// CustomerModels is null before the first run.
			return CustomerModels != null && CustomerModels.Count > 0;
		}

		public override async void ExportExcel()
		{
			// The export view model receives a query that has not run yet and is bound to this
			// context, which is disposed as soon as OpenWindowDialog returns.
			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				DynaExportWindow window = new DynaExportWindow(new CustomerRisksReportExportViewModel(_getQuery(dbContext)));

				WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
			}
		}
		#endregion
		
		#region Crystal export

		public override bool CanExportCrystal()
		{
			// Enabled only when CustomerRisksCrystal.rpt exists in the CustomerRiskReport folder
			// under the client Crystal templates path; ZlpIOHelper performs the existence check.
			if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\CustomerRiskReport\\CustomerRisksCrystal.rpt"))
			{
				return false;
			}

			return true;
		}

		public override async void ExportCrystal()
		{
			// The viewer receives the six filter values directly, not the loaded CustomerModels,
			// and runs its own selection from them.
			CustomerRiskReportCrystalViewerViewModel vm = new CustomerRiskReportCrystalViewerViewModel(CustomerId, SalesAgentId, BlockId, ShouldSeeOnlyCustomersWithoutCredit, ShouldSeeOnlyCustomersWithCreditLimit, ShouldSeeOnlyCustomersWithBankCreditLimit);
			
			WindowsManager.OpenWindow(new CrystalViewerWindow(vm)
			{
				SizeToContent = SizeToContent.Manual,
				WindowStartupLocation = WindowStartupLocation.CenterScreen,
				WindowState = WindowState.Maximized
			}, "Views.MainWindow.Menu.Items.CustomerRisksReport.Text");
		}
		#endregion

		#region Helper Functions

		private List<System.Linq.Expressions.Expression<Func<Customer, bool>>> _getWhereExpressions(ErpDatabaseContainer dbContext)
		{
			List<System.Linq.Expressions.Expression<Func<Customer, bool>>> whereExpressions = new List<System.Linq.Expressions.Expression<Func<Customer, bool>>>();

            // Deleted customers are always excluded; every other clause is added on top of this
            // one.
            whereExpressions.Add(x => !x.IsDeleted);

			// IsNullOrZero treats both null and 0 as no selection, so a cleared combo box or a
			// zero Id adds no filter. The lambdas capture the properties themselves, so the values
			// used are those current when the query executes.
			if (!CustomerId.IsNullOrZero())
				whereExpressions.Add(x => x.Id == CustomerId);

			if (!BlockId.IsNullOrZero())
				whereExpressions.Add(x => x.BlockId == BlockId);

            // A customer matches when the chosen agent sits in either SalesAgentId or
            // SalesAgent2Id.
            if (!SalesAgentId.IsNullOrZero())
                whereExpressions.Add(x => x.SalesAgentId == SalesAgentId || x.SalesAgent2Id == SalesAgentId);
			
			// Keeps customers whose two limits together fall below the sum of the nine risk
			// amounts, with null amounts counted as 0. Example: CreditLimit 1000 and a null
			// BankCreditLimit give 1000. PendingOrdersRisk 600 and ShippedRisk 500, with the other
			// risks null, give 1100. Since 1000 < 1100 the customer is kept; equal totals are not
			// kept.
			if (ShouldSeeOnlyCustomersWithoutCredit)
				whereExpressions.Add(x => (0 + (x.CreditLimit ?? 0) + (x.BankCreditLimit ?? 0)) < (0 +
				                                                                                   (x.PendingOrdersRisk ?? 0) +
				                                                                                   (x.StockRisk ?? 0) +
				                                                                                   (x.ShippedRisk ?? 0) +
				                                                                                   (x.AccountingRisk ?? 0) +
				                                                                                   (x.AdvanceAccountingRisk ?? 0) +
				                                                                                   (x.CashRisk ?? 0) +
				                                                                                   (x.ExpensesRisk ?? 0) +
				                                                                                   (x.ExpiredAccountingRisk ?? 0) +
				                                                                                   (x.UnpaidBillsRisk ?? 0)));

			// Both limit filters count null as 0 and keep only strictly positive limits; with both
			// on, a customer needs both limits above zero.
			if (ShouldSeeOnlyCustomersWithCreditLimit)
				whereExpressions.Add(x => (x.CreditLimit ?? 0) > 0);

			if (ShouldSeeOnlyCustomersWithBankCreditLimit)
				whereExpressions.Add(x => (x.BankCreditLimit ?? 0) > 0);

			return whereExpressions;
		}
		
		/// <summary>
		/// Builds a deferred query: nothing reaches the database until the caller enumerates it,
		/// and the result stays tied to the given context. Each Where call is chained onto the
		/// last, so all clauses combine with AND.
		/// </summary>
		private IQueryable<Customer> _getQuery(ErpDatabaseContainer dbContext)
		{
			List<System.Linq.Expressions.Expression<Func<Customer, bool>>> whereExpressions = _getWhereExpressions(dbContext);
			// BlockIdComboBoxItem is eagerly included because the export's block column reads its
			// Name.
			List<string> includes = new List<string>{ nameof(Customer.BlockIdComboBoxItem)};

			//--Get query
			IQueryable<Customer> query = dbContext.Customers;

			foreach (string include in includes)
				query = query.Include(include);

			foreach (System.Linq.Expressions.Expression<Func<Customer, bool>> whereExpression in whereExpressions)
				query = query.Where(whereExpression);

			return query;
		}

		#endregion

		#endregion
	}
}
