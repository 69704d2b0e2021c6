/*
 * Drives a WPF screen that records pallets returned against an earlier outbound product
 * transaction. Setting ProductTransactionId loads that document and fills the customer,
 * destination and carrier selectors. It then groups the pallet rules of the configured return
 * transaction type into from/to rows and lists each pallet product the customer has moved, with
 * its balance at the destination. SaveAsync creates an inbound transaction linked to the source
 * and builds pallet movements for each row with a nonzero quantity. When any row has a quantity to
 * throw away, it also creates a second linked transaction for that write-off. Each database
 * operation opens its own context, and saving stays disabled until InitializeViewModel has
 * finished.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions;
using ERP.Core.UserControls.PalletMovements;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.ProductTransactions;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using Infralution.Localization.Wpf;
using Microsoft.Win32;
using Notification.Wpf;

namespace ERP.Core.ViewModels
{
	public class PalletMovementReturnAddViewModel : BaseViewModel
	{
		#region Commands

		private DelegateCommand _cancelAsyncCommand;

		private DelegateCommand _saveAsyncCommand;

		private DelegateCommand _openExistingDocumentCommand;

		#region Commands Interfaces

		/// <summary>
		/// Each command is created on the first get, so every binding and every
		/// RaiseCanExecuteChanged call reaches the same instance. Dispose drops all three.
		/// </summary>
		public DelegateCommand CancelAsyncCommand
		{
			get
			{
				if (_cancelAsyncCommand == null)
				{
					_cancelAsyncCommand = new DelegateCommand(param =>
					{
						CancelAsync();
					});
				}

				return _cancelAsyncCommand;
			}
		}

		/// <summary>
		/// The task returned by SaveAsync is not awaited by the command. Whether the command is
		/// enabled comes from CanSave, which is re-queried on each validation tick.
		/// </summary>
		public DelegateCommand SaveAsyncCommand
		{
			get
			{
				if (_saveAsyncCommand == null)
				{
					_saveAsyncCommand = new DelegateCommand(param =>
					{
						SaveAsync();
					}, param => CanSave());
				}

				return _saveAsyncCommand;
			}
		}

		/// <summary>
		/// Enabled only when a transaction is chosen and a return document already exists for it.
		/// The IsDocumentAlreadyExisting and ProductTransactionId setters both re-raise it.
		/// </summary>
		public DelegateCommand OpenExistingDocumentCommand
		{
			get
			{
				if (_openExistingDocumentCommand == null)
				{
					_openExistingDocumentCommand = new DelegateCommand(param =>
					{
						OpenExistingDocument();
					}, param => CanOpenExistingDocument());
				}

				return _openExistingDocumentCommand;
			}
		}

		#endregion Commands Interfaces

		#endregion Commands

		#region Properties

		#region SearchsListViewModels
		/// <summary>
		/// The search list view models are created in InitializeViewModel against the host window.
		/// They stay null until it reaches them, yet ClearFields and Filter call them directly.
		/// </summary>
		private CustomersSearchListViewModel _customersSearchListViewModel;
		public CustomersSearchListViewModel CustomersSearchListViewModel
		{
			get
			{
				return _customersSearchListViewModel;
			}
		}
		private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
		public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
		{
			get
			{
				return _customersDestinationsSearchListViewModel;
			}
		}
		private CarriersSearchListViewModel _carriersSearchListViewModel;
		public CarriersSearchListViewModel CarriersSearchListViewModel
		{
			get
			{
				return _carriersSearchListViewModel;
			}
		}
		/// <summary>
		/// InitializeViewModel restricts this search to outbound transactions that have pallet
		/// movements. When Year has a value, it also limits it to documents of that year.
		/// </summary>
		private ProductTransactionsDynaSearchListViewModel _productTransactionsSearchListViewModel;
		public ProductTransactionsDynaSearchListViewModel ProductTransactionsSearchListViewModel
		{
			get
			{
				return _productTransactionsSearchListViewModel;
			}
		}
		#endregion SearchsLists_ViewModels

		#region BaseProperties

		private bool _isDocumentAlreadyExisting;
		/// <summary>
		/// The setter also refreshes OpenExistingDocumentCommand, so the open button follows every
		/// change of this flag.
		/// </summary>
		public bool IsDocumentAlreadyExisting
		{
			get
			{
				return _isDocumentAlreadyExisting;
			}
			set
			{
				_isDocumentAlreadyExisting = value;

				OpenExistingDocumentCommand.RaiseCanExecuteChanged();

				NotifyPropertyChanged(nameof(IsDocumentAlreadyExisting));
			}
		}

		#region FilterProperties

		private List<int> _years;

		/// <summary>
		/// Holds the distinct years of non-deleted outbound transactions, newest first. With no
		/// such transactions, DefaultIfEmpty leaves just the current year.
		/// </summary>
		public List<int> Years
		{
			get
			{
				return _years;
			}
			set
			{
				_years = value;
				NotifyPropertyChanged(nameof(Years));
			}
		}

		private int? _year;
		/// <summary>
		/// The search filter added in InitializeViewModel closes over this view model, so it reads
		/// the current Year when it runs rather than the value at construction. Null means no year
		/// filter.
		/// </summary>
		public int? Year
		{
			get
			{
				return _year;
			}
			set
			{
				_year = value;
				NotifyPropertyChanged(nameof(Year));
			}
		}

		private int? _productTransactionId;
		/// <summary>
		/// A value starts Filter without awaiting it, so the setter returns while loading
		/// continues. Null only resets the already-existing flag. A zero is passed on to Filter
		/// like any other value.
		/// </summary>
		public int? ProductTransactionId
		{
			get
			{
				return _productTransactionId;
			}
			set
			{
				_productTransactionId = value;

				if (_productTransactionId.HasValue)
				{
					Filter();
				}
				else
				{
					IsDocumentAlreadyExisting = false;
				}

				NotifyPropertyChanged(nameof(ProductTransactionId));

				OpenExistingDocumentCommand.RaiseCanExecuteChanged();
			}
		}

		#endregion FilterProperties

		#region PalletMovementReturnAdd_Properties

		#region Observable_PalletMovementModel_List

		private PalletMovementReturnAdd _palletMovementReturnAdd;
		/// <summary>
		/// The page used to move keyboard focus, to the first row after a load and to the document
		/// number field after a clear.
		/// </summary>
		public PalletMovementReturnAdd PalletMovementReturnAdd
		{
			get
			{
				return _palletMovementReturnAdd;
			}
			set
			{
				_palletMovementReturnAdd = value;
				NotifyPropertyChanged(nameof(PalletMovementReturnAdd));
			}
		}

		private ProductTransaction _filteredProductTransaction;
		/// <summary>
		/// The source outbound transaction, loaded without tracking together with its destination's
		/// customer links, pallet movements and transaction type. SaveAsync copies most header
		/// fields from it.
		/// </summary>
		public ProductTransaction FilteredProductTransaction
		{
			get
			{
				return _filteredProductTransaction;
			}
			set
			{
				_filteredProductTransaction = value;
				NotifyPropertyChanged(nameof(FilteredProductTransaction));
			}
		}

		private List<TransactionTypePalletRuleItem> _transactionTypePalletRulesList;
		/// <summary>
		/// Rows built by _getParsedTransactionTypeRules. It is null while no document is loaded,
		/// which keeps CanSave false.
		/// </summary>
		public List<TransactionTypePalletRuleItem> TransactionTypePalletRulesList
		{
			get
			{
				return _transactionTypePalletRulesList;
			}
		}

		private ObservableCollection<PalletMovementModel> _filteredPalletMovementModelsList;
		/// <summary>
		/// One row per pallet product, holding its balance and the Quantity and QuantityToThrowAway
		/// the user enters. It is cleared by ClearFields and trimmed to rows with a quantity by
		/// SaveAsync.
		/// </summary>
		public ObservableCollection<PalletMovementModel> FilteredPalletMovementModelsList
		{
			get
			{
				return _filteredPalletMovementModelsList;
			}
		}
		/// <summary>
		/// The date returned by ProductsValues.GetLastDate, and the boundary every new document
		/// date must lie after. It keeps its default until InitializeViewModel loads it.
		/// </summary>
		private DateTime _lastDate { get; set; }

		#endregion Observable_PalletMovementModel_List

		private DateTime _documentDate = DateTime.Today;

		/// <summary>
		/// The setter keeps two rules. The stored date is always after _lastDate, and IssueDate
		/// never precedes it. For example, with _lastDate on the 10th, a value of the 10th or
		/// earlier becomes the 11th; if IssueDate was the 9th, it is moved to the 11th as well.
		/// </summary>
		public DateTime DocumentDate
		{
			get
			{
				return _documentDate;
			}
			set
			{
				_documentDate = value;

				// Equality also counts as too early, because the date must be strictly after
				// _lastDate.
				if (_lastDate >= _documentDate)
				{
					_documentDate = _lastDate.AddDays(1);
				}

				if (_documentDate > IssueDate)
				{
					IssueDate = _documentDate;
				}

				NotifyPropertyChanged(nameof(DocumentDate));
			}
		}

		private DateTime _issueDate = DateTime.Today;

		/// <summary>
		/// No clamping happens here. IssueDateMinDate supplies the lower bound for the picker, and
		/// the DocumentDate setter pushes this value forward when needed.
		/// </summary>
		public DateTime IssueDate
		{
			get
			{
				return _issueDate;
			}
			set
			{
				_issueDate = value;
				NotifyPropertyChanged(nameof(IssueDate));
			}
		}


		private Dictionary<int, string> _depositsComboItems;

		/// <summary>
		/// Deposit id mapped to "Code - Description" text, built in InitializeViewModel in
		/// descending order of that text.
		/// </summary>
		public Dictionary<int, string> DepositsComboItems
		{
			get
			{
				return _depositsComboItems;
			}
			set
			{
				_depositsComboItems = value;
				NotifyPropertyChanged(nameof(DepositsComboItems));
			}
		}

		private int _depositId;
		/// <summary>
		/// Prefilled from the source transaction's deposit. At save time, a value of 0 falls back
		/// to the source deposit.
		/// </summary>
		public int DepositId
		{
			get
			{
				return _depositId;
			}
			set
			{
				_depositId = value;
				NotifyPropertyChanged(nameof(DepositId));
			}
		}

		/// <summary>
		/// Set during SaveAsync so that CanSave disables the save command while a save runs.
		/// </summary>
		public bool IsSaving { get; set; }

		#endregion PalletMovementReturnAdd_Properties

		#region New_NotInherited_Properties

		/// <summary>
		/// The earliest selectable document date. Its change is raised only once, right after
		/// _lastDate is loaded.
		/// </summary>
		public DateTime MinDate
		{
			get
			{
				return _lastDate.AddDays(1);
			}
		}

		public DateTime MaxDate
		{
			get
			{
				return DateTime.Today;
			}
		}
		/// <summary>
		/// The later of the day after _lastDate and the current DocumentDate. Its change is raised
		/// only in InitializeViewModel, not when DocumentDate changes.
		/// </summary>
		public DateTime IssueDateMinDate
		{
			get
			{
				var lastDatePlus1Day = _lastDate.AddDays(1);
				return lastDatePlus1Day > DocumentDate ? lastDatePlus1Day : DocumentDate;
			}
		}

		/// <summary>
		/// These flags start true, so no missing-setting warning shows before CanSave first runs.
		/// CanSave recomputes the two waste flags on each call.
		/// </summary>
		private bool _isQuantityTransactionTypeSettingSetupped { get; set; } = true;
		private bool _isQuantityToWasteTransactionTypeSettingSetupped { get; set; } = true;
		private bool _isQuantityToWasteMachineSettingSetupped { get; set; } = true;

		#endregion New_NotInherited_Properties

		#endregion BaseProperties

		#endregion Properties

		/// <summary>
		/// InitializeViewModel is started without awaiting it, so the constructor returns before
		/// deposits, years, settings and search lists exist. CanSave stays false until
		/// initialization ends.
		/// </summary>
		public PalletMovementReturnAddViewModel(PalletMovementReturnAdd palletMovementReturnAdd) : base(true)
		{
			PalletMovementReturnAdd = palletMovementReturnAdd;
			Year = DateTime.Today.Year;

			InitializeViewModel();
		}

		#region Methods

		private bool _isViewModelInitialized { get; set; }

		/// <summary>
		/// Loads the lookups, the date boundary and the three configured records in one context. It
		/// creates the search lists only if they are null, so running it again keeps existing
		/// instances and their filters.
		/// </summary>
		public async Task InitializeViewModel()
		{
			using (ERP.Database.ErpDatabaseContainer dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				// Only non-deleted deposits of the internal or external deposit types are offered.
				var deposits = await dbContext.Deposits.Where(x => !x.IsDeleted && (x.DepositTypeId == DepositModel.InternalDepositTypesId || x.DepositTypeId == DepositModel.ExternDepositTypesId)).ToListAsync();
				DepositsComboItems = deposits.Select(x => new
				{
					Key = x.Id,
					Value = x.Code + " - " + x.Description
				}).OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);
				Years = (await dbContext.ProductTransactions.Where(x => x.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId && !x.IsDeleted).Select(x => x.DocumentDate.Year).DefaultIfEmpty(DateTime.Today.Year).Distinct().OrderByDescending(x => x).ToListAsync());

				_lastDate = ERP.Core.Components.ProductsValues.ProductsValues.GetLastDate(dbContext);

				// MinDate and IssueDateMinDate are computed from _lastDate, so their changes must
				// be raised after it is loaded.
				NotifyPropertyChanged(nameof(MinDate));
				NotifyPropertyChanged(nameof(IssueDateMinDate));

				// The codes come from app settings. A code with no non-deleted match leaves the
				// field null, and CanSave checks that field before allowing a save.
				string quantityTransactionTypeCode = ERP.Domain.Components.AppSettings.GetValue<string>("DepositInformations.ReturnedPallet");
				TransactionType quantityTransactionType = await dbContext.TransactionTypes.Where(x => !x.IsDeleted && x.Code == quantityTransactionTypeCode).AsNoTracking().FirstOrDefaultAsync();
				_quantityTransactionType = quantityTransactionType; //Pode ser NULL.

				string quantityToWasteTransactionTypeCode = ERP.Domain.Components.AppSettings.GetValue<string>("DepositInformations.ReturnedPalletToThrowAway");
				TransactionType quantityToWasteTransactionType = await dbContext.TransactionTypes.Where(x => !x.IsDeleted && x.Code == quantityToWasteTransactionTypeCode).AsNoTracking().FirstOrDefaultAsync();
				_quantityToWasteTransactionType = quantityToWasteTransactionType;  //Pode ser NULL.

				string quantityToWasteMachineCode = ERP.Domain.Components.AppSettings.GetValue<string>("DepositInformations.ReturnedPalletToThrowAwayMachineCode");
				Machine quantityToWasteMachine = await dbContext.Machines.Where(x => !x.IsDeleted && x.Code == quantityToWasteMachineCode).AsNoTracking().FirstOrDefaultAsync();
				_quantityToWasteMachine = quantityToWasteMachine; //Pode ser NULL.

				// The collection is created once and only cleared afterwards, so bindings to it
				// survive each new filter.
				if (_filteredPalletMovementModelsList == null)
				{
					_filteredPalletMovementModelsList = new ObservableCollection<PalletMovementModel>();
					NotifyPropertyChanged(nameof(FilteredPalletMovementModelsList));
				}

				if (_customersSearchListViewModel == null)
				{
					_customersSearchListViewModel = new CustomersSearchListViewModel(Window);
					NotifyPropertyChanged(nameof(CustomersSearchListViewModel));
				}

				if (_customersDestinationsSearchListViewModel == null)
				{
					_customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(Window);
					NotifyPropertyChanged(nameof(CustomersDestinationsSearchListViewModel));
				}

				if (_carriersSearchListViewModel == null)
				{
					_carriersSearchListViewModel = new CarriersSearchListViewModel(Window);
					NotifyPropertyChanged(nameof(CarriersSearchListViewModel));
				}

				if (_productTransactionsSearchListViewModel == null)
				{
					_productTransactionsSearchListViewModel = new ProductTransactionsDynaSearchListViewModel(Window);
					// Together these three filters limit the search to outbound documents with
					// pallet movements in the selected year, or in any year when Year is null.
					_productTransactionsSearchListViewModel.DefaultWhereExpressions.Add(x => x.TransactionTypeTreatmentId == DynaTransactionTypeModel.OutboundTreatmentId);
					_productTransactionsSearchListViewModel.DefaultWhereExpressions.Add(x => x.HasPalletMovements == true);
					_productTransactionsSearchListViewModel.DefaultWhereExpressions.Add(x => !Year.HasValue || (Year.HasValue && x.DocumentDate.Year == Year.Value));
					NotifyPropertyChanged(nameof(ProductTransactionsSearchListViewModel));
				}

				_isViewModelInitialized = true;
			}
		}

		/// <summary>
		/// The inbound return transaction type used for saved documents. Its Id also selects which
		/// pallet rules are loaded.
		/// </summary>
		private TransactionType _quantityTransactionType { get; set; }
		public bool IsQuantityTransactionTypeSettingSetupped
		{
			get
			{
				return _isQuantityTransactionTypeSettingSetupped;
			}
		}
		/// <summary>
		/// The write-off transaction type and machine, required only when some row has a quantity
		/// to throw away.
		/// </summary>
		private TransactionType _quantityToWasteTransactionType { get; set; }
		public bool IsQuantityToWasteTransactionTypeSettingSetupped
		{
			get
			{
				return _isQuantityToWasteTransactionTypeSettingSetupped;
			}
		}
		private Machine _quantityToWasteMachine { get; set; }
		public bool IsQuantityToWasteMachineSettingSetupped
		{
			get
			{
				return _isQuantityToWasteMachineSettingSetupped;
			}
		}
		public bool CanOpenExistingDocument()
		{
			// IsNullOrZero treats both null and 0 as no transaction chosen.
			return ProductTransactionId.IsNullOrZero() == false && IsDocumentAlreadyExisting == true;
		}

		/// <summary>
		/// Opens the first non-deleted transaction linked to the selected one. When CanOpen
		/// refuses, only its first message is shown. When it allows read-only access, every message
		/// is shown and a view window opens; otherwise an edit window opens. Either window is
		/// maximized.
		/// </summary>
		public void OpenExistingDocument()
		{
			using (ERP.Database.ErpDatabaseContainer dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				DynaWindow dynaWindow = null;
				int productTransactionId = dbContext.ProductTransactions.First(x => x.LinkedProductTransactionId == ProductTransactionId.Value && !x.IsDeleted).Id;

				var model = new DynaInboundProductTransactionModel(productTransactionId, dbContext);

				bool allowSave = DynaInboundProductTransactionModel.CanOpen(model.Entity.Id, out bool readOnly, out List<string> allMessages);

				if (allowSave == false)
				{
					NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, allMessages.First(), NotificationType.Notification, "");
					return;
				}

				var productTransaction = new DynaInboundProductTransactionEdit(null, model.Entity.Id);

				if (readOnly == true)
				{
					foreach (var message in allMessages)
					{
						NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, message, NotificationType.Notification, "");
					}

					dynaWindow = new ViewWindow(productTransaction);
				}
				else
				{
					dynaWindow = new EditWindow(productTransaction);
				}

				dynaWindow.WindowState = WindowState.Maximized;
				dynaWindow.SizeToContent = SizeToContent.Manual;

				WindowsManager.OpenWindow(dynaWindow, model.TransactionTypeModel.Entity.Description);
			}
		}

		/// <summary>
		/// Marshals IsLoading onto the main window's dispatcher, so it can be called from code that
		/// resumes after an await. With no main window, nothing changes. There is no await inside,
		/// so the task completes synchronously.
		/// </summary>
		public async Task SetIsLoading(bool value)
		{
			if (Application.Current.MainWindow != null)
			{
				Application.Current.MainWindow.Dispatcher.Invoke(() =>
				{
					IsLoading = value;
				});
			}
		}

		/// <summary>
		/// Clears the form, then reloads it for ProductTransactionId. The setter calls this only
		/// when that id has a value. The method stops before listing products when a matching
		/// return already exists. When the id matches no transaction, only the loading flag is
		/// reset.
		/// </summary>
		public async Task Filter()
		{
			await SetIsLoading(true);

			ClearFields();

			using (ERP.Database.ErpDatabaseContainer dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				var productTransaction = await dbContext.ProductTransactions.Include("Destination.CustomerDestinations").Include("PalletMovements").Include("TransactionType").AsNoTracking().FirstOrDefaultAsync(x => x.Id == ProductTransactionId.Value);

				FilteredProductTransaction = (productTransaction);

				if (FilteredProductTransaction != null)
				{
					_transactionTypePalletRulesList = _getParsedTransactionTypeRules(FilteredProductTransaction, dbContext);
					NotifyPropertyChanged(nameof(TransactionTypePalletRulesList));

					DepositId = FilteredProductTransaction.DepositId;

					// The transport date is preferred over the document date. Assigning through
					// the setter clamps it after _lastDate.
					DocumentDate = FilteredProductTransaction.TransportDateTime.HasValue ? FilteredProductTransaction.TransportDateTime.Value.Date : FilteredProductTransaction.DocumentDate;


					// This setting chooses between copying the document date and using today as
					// the issue date.
					bool isEqu = AppSettings.GetValue<bool>("PalletMovements.ReturnPalletIssueDateSameAsEmissionDate");
					if (isEqu)
					{
						IssueDate = DocumentDate;
					}
					else
					{
						IssueDate = DateTime.Today;
					}

					// Selects the destination's customer link that belongs to the transaction's
					// customer. A missing destination, link or customer selects 0, which clears
					// the selector.
					CustomersDestinationsSearchListViewModel.SetSelectedModel(FilteredProductTransaction.Destination?.CustomerDestinations?.FirstOrDefault(x => !x.IsDeleted && x.CustomerId == FilteredProductTransaction.CustomerId)?.Id ?? 0);
					CustomersSearchListViewModel.SetSelectedModel(FilteredProductTransaction.CustomerId ?? 0);
					CarriersSearchListViewModel.SetSelectedModel(FilteredProductTransaction.CarrierId ?? 0);

					IsDocumentAlreadyExisting = await _checkIfMovementIsAlreadyExisting(dbContext);

					if (IsDocumentAlreadyExisting == true)
					{
						await SetIsLoading(false);
						return;
					}

					var resultList = new List<PalletMovementModel>();

					// Lists every distinct product in non-deleted pallet movements of any
					// transaction for the same customer, not only the selected one. A null
					// customer is compared as 0.
					List<Product> products = await dbContext.PalletMovements.Where(x => !x.IsDeleted && x.ProductTransaction.CustomerId == (FilteredProductTransaction.CustomerId ?? 0)).Select(x => x.Product).Distinct().ToListAsync();

					// Pallet movement subjects refer to records by table id and record id. This
					// looks up the id of the Destinations table, or 0 if it is absent.
					int destinationTableId = await dbContext.Tables.Where(x => x.Name == "Destinations").Select(x => x.Id).FirstOrDefaultAsync();

					foreach (var product in products)
					{
						var palletMovementModel = new PalletMovementModel(new PalletMovement());

						palletMovementModel.Entity.ProductId = product.Id;
						// The balance is the sum of all movement quantities whose subject is this
						// transaction's destination. For example, +10 and -4 give 6. With no
						// movements, DefaultIfEmpty gives 0, and the cast to int drops any
						// fraction.
						palletMovementModel.Balance = (int)await dbContext.PalletMovements.Where(x => !x.IsDeleted && x.Subject.TableId == destinationTableId && x.Subject.TableRecordId == (FilteredProductTransaction.DestinationId ?? 0) && x.ProductId == product.Id).Select(x => x.Quantity).DefaultIfEmpty(0).SumAsync();

						palletMovementModel.Quantity = 0;
						palletMovementModel.QuantityToThrowAway = 0;

						resultList.Add(palletMovementModel);
					}

					foreach (var item in resultList)
					{
						// Yielding between additions lets the dispatcher process work while rows
						// are added one at a time.
						await Task.Delay(1);
						FilteredPalletMovementModelsList.Add(item);
					}

					await SetIsLoading(false);

					PalletMovementReturnAdd.FocusFirstRow();
				}
				else
				{
					await SetIsLoading(false);
				}
			}
		}

		/// <summary>
		/// Walks the rules of _quantityTransactionType in Sequence order and accumulates them into
		/// one row until both a from and a to subject resolve, then emits that row. For example,
		/// rule 1 resolving only the from subject and rule 2 only the to subject give one row
		/// holding both rules. Rules left in an unfinished row at the end are dropped. Without a
		/// transaction type, the rules are looked up with id 0.
		/// </summary>
		private List<TransactionTypePalletRuleItem> _getParsedTransactionTypeRules(ProductTransaction productTransaction, ErpDatabaseContainer dbContext)
		{
			int transactionTypeId = _quantityTransactionType?.Id ?? 0;

			List<TransactionTypePalletRule> transactionTypePalletRules = dbContext.TransactionTypePalletRules.Where(x => !x.IsDeleted).Where(x => x.TransactionTypeId == transactionTypeId).OrderBy(x => x.Sequence).ToList();

			var result = new List<TransactionTypePalletRuleItem>();
			TransactionTypePalletRuleItem finalRow = null;

			foreach (var item in transactionTypePalletRules)
			{
				if (finalRow == null)
				{
					finalRow = new TransactionTypePalletRuleItem();
				}

				if (item.FromSubjectTypeId.IsNullOrZero() == false)
				{
					// The last argument is true for the from side and false for the to side of the
					// same rule.
					int fromSubjectId = PalletMovementHelper.GetSubjectId(item.FromSubjectTypeId.Value, productTransaction, dbContext, true);

					if (((int?)fromSubjectId).IsNullOrZero() == false)
					{
						// The subject model is disposed as soon as its style and full name are
						// copied into the row.
						using (var subjectModel = new SubjectModel(fromSubjectId, dbContext))
						{
							finalRow.FromSubjectId = fromSubjectId;
							finalRow.FromSubjectStyle = subjectModel.SubjectStyle;
							finalRow.FromSubjectName = subjectModel.SubjectFullName;
						}
					}
				}

				if (item.ToSubjectTypeId.IsNullOrZero() == false)
				{
					int toSubjectId = PalletMovementHelper.GetSubjectId(item.ToSubjectTypeId.Value, productTransaction, dbContext, false);

					if (((int?)toSubjectId).IsNullOrZero() == false)
					{
						using (var subjectModel = new SubjectModel(toSubjectId, dbContext))
						{
							finalRow.ToSubjectId = toSubjectId;
							finalRow.ToSubjectStyle = subjectModel.SubjectStyle;
							finalRow.ToSubjectName = subjectModel.SubjectFullName;
						}
					}
				}

				// Every emitted row starts selected, so CanSave's any-selected check passes until
				// the user clears them.
				finalRow.IsSelected = true;
				finalRow.TransactionTypePalletRules.Add(item);

				// A row is finished only when both ids are nonzero. Later rules keep adding to it
				// until then, even if they overwrite an already resolved side.
				if (((int?)finalRow.FromSubjectId).IsNullOrZero() == false && ((int?)finalRow.ToSubjectId).IsNullOrZero() == false)
				{
					result.Add(finalRow);
					finalRow = null;
				}
			}

			return result;
		}

		/// <summary>
		/// Resets the loaded document, the rules, the existing flag, the three selectors and the
		/// rows, then focuses the document number. DocumentDate, IssueDate and DepositId keep their
		/// values.
		/// </summary>
		public void ClearFields()
		{
			_transactionTypePalletRulesList = null;
			NotifyPropertyChanged(nameof(TransactionTypePalletRulesList));

			FilteredProductTransaction = null;
			IsDocumentAlreadyExisting = false;

			CustomersDestinationsSearchListViewModel.SetSelectedModel(0);
			CustomersSearchListViewModel.SetSelectedModel(0);
			CarriersSearchListViewModel.SetSelectedModel(0);

			FilteredPalletMovementModelsList.Clear();

			PalletMovementReturnAdd.FocusDocumentNumber();
		}

		/// <summary>
		/// Looks for a non-deleted inbound transaction of any inbound type that has the same
		/// document number, the same customer (null as 0) and the same document year as the loaded
		/// source.
		/// </summary>
		private async Task<bool> _checkIfMovementIsAlreadyExisting(ERP.Database.ErpDatabaseContainer dbContext)
		{
			return await dbContext.ProductTransactions.AnyAsync(x => x.DocumentNumber == FilteredProductTransaction.DocumentNumber && x.CustomerId == (FilteredProductTransaction.CustomerId ?? 0) && x.DocumentDate.Year == FilteredProductTransaction.DocumentDate.Year && x.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId && !x.IsDeleted);
		}

		/// <summary>
		/// Clearing comes first. Setting the id to null then only resets the existing flag and does
		/// not start a new Filter.
		/// </summary>
		public async Task CancelAsync()
		{
			ClearFields();

			ProductTransactionId = null;
		}

		/// <summary>
		/// Re-queries both commands on each validation tick, which re-runs CanSave and refreshes
		/// its warning flags.
		/// </summary>
		public override async Task OnValidationTickElapsed()
		{
			SaveAsyncCommand.RaiseCanExecuteChanged();
			CancelAsyncCommand.RaiseCanExecuteChanged();
			await base.OnValidationTickElapsed();
		}

		/// <summary>
		/// The checks run cheapest first. Reaching the waste step has a side effect: the two waste
		/// flags are recomputed and raised each time. Those settings are required only when some
		/// row has a nonzero QuantityToThrowAway. Saving then needs at least one row with a nonzero
		/// Quantity; throw-away amounts alone do not qualify.
		/// </summary>
		public bool CanSave()
		{
			if (IsSaving)
			{
				return false;
			}

			if (_isViewModelInitialized == false)
			{
				return false;
			}

			if (IsDocumentAlreadyExisting == true)
			{
				return false;
			}

			if (TransactionTypePalletRulesList == null)
			{
				return false;
			}

			if (TransactionTypePalletRulesList.Any(x => x.IsSelected) == false)
			{
				return false;
			}

			if (_quantityTransactionType == null)
			{
				return false;
			}

			if (FilteredPalletMovementModelsList.Any(x => x.QuantityToThrowAway != 0))
			{
				_isQuantityToWasteTransactionTypeSettingSetupped = _quantityToWasteTransactionType != null;
				_isQuantityToWasteMachineSettingSetupped = _quantityToWasteMachine != null;
			}
			else
			{
				_isQuantityToWasteTransactionTypeSettingSetupped = true;
				_isQuantityToWasteMachineSettingSetupped = true;
			}

			NotifyPropertyChanged(nameof(IsQuantityToWasteTransactionTypeSettingSetupped));
			NotifyPropertyChanged(nameof(IsQuantityToWasteMachineSettingSetupped));

			if (_isQuantityToWasteTransactionTypeSettingSetupped == false || _isQuantityToWasteMachineSettingSetupped == false)
			{
				return false;
			}

			return FilteredPalletMovementModelsList.Any(x => x.Quantity != 0);
		}

		public bool CanSaveOutboundProductTransaction()
		{
			return FilteredPalletMovementModelsList.Any(x => x.QuantityToThrowAway != 0);
		}

		/// <summary>
		/// Re-checks for an existing return, builds and saves the linked inbound transaction, and
		/// then, when needed, saves the write-off transaction and its rows. Any zero count from
		/// SaveChangesAsync ends in the error snackbar with the form cleared. Success shows the
		/// save message and clears the form.
		/// </summary>
		public async Task<bool> SaveAsync()
		{
			using (ERP.Database.ErpDatabaseContainer dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				//Validar se já foi emitida determinada nota de movimento de paletes para determinado cliente, ano e número de documento.
				IsSaving = true;
				// The check is repeated against the database at save time rather than trusting the
				// flag set by Filter.
				IsDocumentAlreadyExisting = await _checkIfMovementIsAlreadyExisting(dbContext);

				if (IsDocumentAlreadyExisting == true)
				{
					return false;
				}

				var productTransaction = new ProductTransaction
				{
					TransactionTypeId = _quantityTransactionType.Id
				};

				// The new inbound document copies the source header. The chosen DocumentDate,
				// IssueDate and deposit replace the source values, and LinkedProductTransactionId
				// ties it back to the source.
				var model = new DynaInboundProductTransactionModel(productTransaction);

				model.Entity.DocumentNumber = FilteredProductTransaction.DocumentNumber;
				model.Entity.DocumentDate = DocumentDate;
				model.Entity.IssueDate = IssueDate.Date;
				model.Entity.IssueDateTime = IssueDate;
				model.CustomerId = FilteredProductTransaction.CustomerId;

				// A DepositId of 0 falls back to the source transaction's deposit.
				model.LightInboundDepositId = DepositId != 0 ? DepositId : FilteredProductTransaction.DepositId;

				model.Entity.DestinationId = FilteredProductTransaction.DestinationId;
				model.CarrierId = FilteredProductTransaction.CarrierId;

				model.Entity.PaymentMethodId = FilteredProductTransaction.PaymentMethodId;
				model.Entity.CarriageTypeId = FilteredProductTransaction.CarriageTypeId;
				model.Entity.TransportTypeId = FilteredProductTransaction.TransportTypeId;
				model.Entity.DeadlineId = FilteredProductTransaction.DeadlineId;

				model.CurrencyId = FilteredProductTransaction.CurrencyId;
				model.Entity.LinkedProductTransactionId = FilteredProductTransaction.Id;

				// In this customized branch, the source row is loaded with tracking, so the
				// CustomerIssueDate set here is written by the SaveChangesAsync below.
				if (ERP.Core.Components.CustomizedCode.IsLandebex())
				{
					var newPT = dbContext.ProductTransactions.Where(x => x.Id == FilteredProductTransaction.Id).FirstOrDefault();

					if (newPT != null)
					{
						newPT.CustomerIssueDate = IssueDate;
					}
				}

				model.Save(dbContext);

				// Iterates over a copy because rows with no quantity are removed from the bound
				// collection during the loop. Every remaining row gets movements from the selected
				// rules, flattened across rows and ordered by Sequence.
				foreach (var palletMovementModel in FilteredPalletMovementModelsList.ToList())
				{
					if (((decimal?)palletMovementModel.Quantity).IsNullOrZero())
					{
						FilteredPalletMovementModelsList.Remove(palletMovementModel);
					}
					else
					{
						PalletMovementHelper.ForceBuildPalletMovements(model.Entity, TransactionTypePalletRulesList.Where(x => x.IsSelected).SelectMany(x => x.TransactionTypePalletRules).OrderBy(x => x.Sequence).ToList(), palletMovementModel.Entity, dbContext);
					}
				}

				// SaveChangesAsync returns the number of state entries written, not an id.
				int id = await dbContext.SaveChangesAsync();

				IsSaving = false;

				// Any written row counts as success here; a count of zero from
				// SaveChangesAsync falls through to the error path below.
				if (id > 0)
				{
					PalletMovementHelper.BuildStockMovement(DbContext, model.Entity.Id);

					if (CanSaveOutboundProductTransaction() == true)
					{
						var outProductTransaction = new ProductTransaction();
						outProductTransaction.DocumentNumber = FilteredProductTransaction.DocumentNumber;
						// The write-off takes its dates and deposit from the source transaction,
						// not from the dates or deposit chosen on this screen.
						outProductTransaction.DocumentDate = FilteredProductTransaction.DocumentDate;
						outProductTransaction.IssueDate = FilteredProductTransaction.DocumentDate.Date;
						outProductTransaction.IssueDateTime = FilteredProductTransaction.DocumentDate;
						outProductTransaction.TransactionTypeId = _quantityToWasteTransactionType.Id;
						outProductTransaction.StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing");
						outProductTransaction.LinkedProductTransactionId = model.Entity.Id;
						outProductTransaction.DepositId = FilteredProductTransaction.DepositId;
						outProductTransaction.MachineId = _quantityToWasteMachine.Id;

						dbContext.ProductTransactions.Add(outProductTransaction);

						// The header is saved first so that, under Entity Framework,
						// outProductTransaction carries its generated key when its rows are built.
						id = await dbContext.SaveChangesAsync();

						if (id == 0)
						{
							Application.Current.Dispatcher.Invoke(() =>
							{
								MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
							});

							return false;
						}

						var movementRows = new List<(int, decimal)>();

						// Only rows with a nonzero throw-away quantity become write-off rows, as
						// product id and quantity pairs.
						foreach (var toThrowAway in FilteredPalletMovementModelsList.Where(x => !((decimal?)x.QuantityToThrowAway).IsNullOrZero()))
						{
							movementRows.Add((toThrowAway.Entity.ProductId, toThrowAway.QuantityToThrowAway));
						}

						PalletMovementHelper.ForceBuildPalletMovementRows(outProductTransaction, movementRows, dbContext);

						id = await dbContext.SaveChangesAsync();
					}

					// When there is a write-off, id now holds the count from saving its rows, so
					// success requires at least one row written there too.
					if (id > 0)
					{
						ClearFields();

						ProductTransactionId = null;

						Application.Current.Dispatcher.Invoke(() =>
						{
							MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null));
						});

						return true;
					}
				}

				// Reached whenever any save step wrote no rows. The form is cleared here as well,
				// so the entered quantities are lost.
				ClearFields();

				ProductTransactionId = null;
				Application.Current.Dispatcher.Invoke(() =>
				{
					MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
				});

				return false;
			}
		}

		#region Dispose

		#region Included_Code

		#region CleanNotNeededMembers

		#region MembersToDispose_CleanCode

		#endregion MembersToDispose_CleanCode

		#endregion CleanNotNeededMembers

		#region CustomDispose

		private bool disposedValue;

		/// <summary>
		/// The base is disposed first, and the disposedValue flag runs the cleanup once. The search
		/// list view models are disposed. The commands and collections are only released.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (!disposedValue)
			{
				if (disposing)
				{
					_cancelAsyncCommand = null;

					_saveAsyncCommand = null;

					_openExistingDocumentCommand = null;

					_depositsComboItems = null;

					_years = null;

					_filteredPalletMovementModelsList = null;

					#region Clean_All_RecordsSearchListsViewModels

					if (_customersSearchListViewModel != null)
					{
						CustomersSearchListViewModel.Dispose();
						_customersSearchListViewModel = null;
					}

					if (_customersDestinationsSearchListViewModel != null)
					{
						CustomersDestinationsSearchListViewModel.Dispose();
						_customersDestinationsSearchListViewModel = null;
					}

					if (_carriersSearchListViewModel != null)
					{
						CarriersSearchListViewModel.Dispose();
						_carriersSearchListViewModel = null;
					}

					if (_productTransactionsSearchListViewModel != null)
					{
						ProductTransactionsSearchListViewModel.Dispose();
						_productTransactionsSearchListViewModel = null;
					}

					#endregion Clean_All_RecordsSearchListsViewModels
				}

				disposedValue = true;
			}
		}

		#endregion CustomDispose

		#region ClassesUsed

		/// <summary>
		/// One from/to subject pair with the display style and name for each side and the rules
		/// that produced it. An id of 0 means that side did not resolve.
		/// </summary>
		public class TransactionTypePalletRuleItem : BaseViewItem
		{
			public Dictionary<string, string> FromSubjectStyle { get; set; }
			public string FromSubjectName { get; set; }
			public int FromSubjectId { get; set; }

			public Dictionary<string, string> ToSubjectStyle { get; set; }

			public string ToSubjectName { get; set; }

			public int ToSubjectId { get; set; }

			public List<TransactionTypePalletRule> TransactionTypePalletRules { get; set; } = new List<TransactionTypePalletRule>();
		}

		#endregion ClassesUsed

		#endregion Included_Code

		#endregion Dispose

		#endregion Methods
	}
}
