/*
 * Supplies the outbound transaction edit screen with its trip, pallet and recap commands and with
 * the lookup search lists for carrier, driver, trip, customers, suppliers, destinations, linked
 * transactions and deadlines. Each command and list is built on its first get and cached in its
 * backing field. Each list is seeded with the id currently on Model.Entity, so Model must be set
 * before any of them is read. The carrier, driver and trip lists are chained: adding a carrier
 * preselects its last linked driver, the driver and trip lists are filtered by the current
 * carrier, and a newly added driver is linked to that carrier.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;

using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Utils;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
	public partial class DynaOutboundProductTransactionEditViewModel : BaseEditViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
	{
		#region Fields

		/// <summary>
		/// Command backing fields stay null until their property is first read, then keep the same
		/// instance.
		/// </summary>
		private ERP.Core.Interfaces.DelegateCommand _buildTripCommand;
		private ERP.Core.Interfaces.DelegateCommand _printTripDocumentCommand;
		private ERP.Core.Interfaces.DelegateCommand _openPalletMovementsCommand;
		private ERP.Core.Interfaces.DelegateCommand _updateRowsRecapCommand;
		private ERP.Core.Interfaces.DelegateCommand _closeTripCommand;

		/// <summary>
		/// Search list backing fields, each created on first access from the matching id on
		/// Model.Entity.
		/// </summary>
		private CarriersSearchListViewModel _carriersSearchListViewModel;
		private DriversSearchListViewModel _driversSearchListViewModel;
		private TripsSearchListViewModel _tripsSearchListViewModel;
		private CustomersSearchListViewModel _invoiceCustomersSearchListViewModel;
		private CustomersSearchListViewModel _customersSearchListViewModel;
		private SuppliersSearchListViewModel _suppliersSearchListViewModel;
		private SuppliersSearchListViewModel _authorSuppliersSearchListViewModel;
		private CustomersDestinations.CustomersDestinationsDynaSearchListViewModel _customersDestinationsSearchListViewModel;
		private ProductTransactionsSearchListViewModel _linkedProductTransactionsSearchListViewModel;
		private Deadlines.DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;

		private Dictionary<int, string> _userComboItems;
		private Dictionary<int, string> _plantsComboItems;
		private Dictionary<int, string> _salesAgentsComboItems;
		private Dictionary<int, string> _appereancesComboItems;
		private Dictionary<int, string> _depositsComboItems;
		private Dictionary<int, string> _paymentMethodsComboItems;
		private Dictionary<int, string> _carriageTypesComboItems;
		private Dictionary<int, string> _transportTypesComboItems;
		private Dictionary<int, string> _currenciesComboItems;
		private Dictionary<int, string> _seriesComboItems;

		private DynaOutboundProductTransactionRowsInnerEditableListViewModel _outboundProductTransactionRowsInnerEditableListViewModel;
		private DynaOutboundProductTransactionRowsInnerEditableListViewModel _palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel;
		private PalletMovementsInnerEditableListViewModel _palletMovementsInnerEditableListViewModel;
		private ObservableCollection<DynaOutboundProductTransactionRowModel> _dynaOutboundProductTransactionRowsRecap;

		private List<int> _userProductGroups;
		private bool _canAlterCoreInformations;
		private bool disposedValue;

		#endregion

		#region Properties

		/// <summary>
		/// Execution is gated by CanBuildTrip, which the command calls through its can-execute
		/// delegate.
		/// </summary>
		public DelegateCommand BuildTripCommand
		{
			get
			{
				if (_buildTripCommand == null)
				{
					_buildTripCommand = new DelegateCommand(param => BuildTrip(), param => CanBuildTrip());
				}
				return _buildTripCommand;
			}
		}
		public DelegateCommand PrintTripDocumentCommand
		{
			get
			{
				if (_printTripDocumentCommand == null)
				{
					_printTripDocumentCommand = new DelegateCommand(param => PrintTripDocument(), param => CanPrintTripDocument());
				}

				return _printTripDocumentCommand;
			}
		}
		public DelegateCommand OpenPalletMovementsCommand
		{
			get
			{
				if (_openPalletMovementsCommand == null)
				{
					_openPalletMovementsCommand = new DelegateCommand(param => OpenPalletMovements(), param => CanOpenPalletMovements());
				}

				return _openPalletMovementsCommand;
			}
		}
		/// <summary>
		/// Built without a can-execute delegate, unlike the other commands here.
		/// </summary>
		public DelegateCommand UpdateRowsRecapCommand
		{
			get
			{
				if (_updateRowsRecapCommand == null)
				{
					_updateRowsRecapCommand = new DelegateCommand(param => RefreshProductTransactionRowsRecap());
				}

				return _updateRowsRecapCommand;
			}
		}
		public DelegateCommand CloseTripCommand
		{
			get
			{
				if (_closeTripCommand == null)
				{
					_closeTripCommand = new DelegateCommand(param => CloseTrip(), param => CanCloseTrip());
				}

				return _closeTripCommand;
			}
		}

		public CarriersSearchListViewModel CarriersSearchListViewModel
		{
			get
			{
				if (_carriersSearchListViewModel == null)
				{
					// A null CarrierId is passed as 0.
					_carriersSearchListViewModel = new CarriersSearchListViewModel(Model.Entity.CarrierId.GetValueOrDefault(), Window);
					_carriersSearchListViewModel.isAddEnabled = true;
					// After a carrier is created from the list, its most recently linked driver
					// becomes the transaction's driver.
					_carriersSearchListViewModel.AfterAdd = (insertedId) =>
					{
						if (!insertedId.IsNullOrZero())
						{
							// Drivers are eagerly included so the carrier's driver links are
							// loaded by this single query.
							var carrier = DbContext.Carriers.Include(x => x.CarrierDrivers).Where(x => x.Id == insertedId && !x.IsDeleted).FirstOrDefault();

							// Runs only when the carrier has at least one driver link, and the
							// last link in the loaded collection wins.
							if (carrier.CarrierDrivers.LastOrDefault() != null)
							{
								Model.DriverId = carrier.CarrierDrivers.Last().DriverId;

								// ToList runs the query before DriverModel is constructed, because
								// that constructor cannot be translated to SQL.
								DriversSearchListViewModel.SelectedModel = DbContext.Drivers.Where(x => x.Id == Model.Entity.DriverId.Value && !x.IsDeleted).ToList().Select(x => new DriverModel(x)).FirstOrDefault();
								// Raised so the bound driver selector shows the newly chosen
								// driver.
								NotifyPropertyChanged(nameof(DriversSearchListViewModel));
							}
						}
					};
				}
				return _carriersSearchListViewModel;
			}
		}
		public DriversSearchListViewModel DriversSearchListViewModel
		{
			get
			{
				if (_driversSearchListViewModel == null)
				{
					_driversSearchListViewModel = new DriversSearchListViewModel(Model.Entity.DriverId.GetValueOrDefault(), Window);
					// Adding drivers is allowed only when a carrier is set, and this is decided
					// once when the list is created.
					_driversSearchListViewModel.isAddEnabled = !Model.Entity.CarrierId.IsNullOrZero();

					// With no carrier, every driver passes; otherwise only drivers with a
					// non-deleted link to that carrier. The lambda reads Model.Entity.CarrierId
					// when the filter is evaluated, so a later carrier change is picked up.
					_driversSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => (Model.Entity.CarrierId == null || (Model.Entity.CarrierId != null && _driversSearchListViewModel.DbContext.CarriersDrivers.Any(y => y.CarrierId == Model.Entity.CarrierId && !y.IsDeleted && y.DriverId == x.Id))));
					// A driver created from this list is immediately linked to the current carrier
					// and saved through the list's own DbContext.
					_driversSearchListViewModel.AfterAdd = (insertedId) =>
					{
						if (!insertedId.IsNullOrZero())
						{
							var carrierDriver = new CarrierDriver
							{
								CarrierId = Model.Entity.CarrierId.Value,
								DriverId = insertedId
							};

							_driversSearchListViewModel.DbContext.CarriersDrivers.Add(carrierDriver);
							_driversSearchListViewModel.DbContext.SaveChanges();
						}
					};
				}
				return _driversSearchListViewModel;
			}
			// Replacing the list raises change notification so bindings pick up the new instance.
			set
			{
				_driversSearchListViewModel = value;
				NotifyPropertyChanged(nameof(DriversSearchListViewModel));
			}
		}
		public TripsSearchListViewModel TripsSearchListViewModel
		{
			get
			{
				if (_tripsSearchListViewModel == null)
				{
					_tripsSearchListViewModel = new TripsSearchListViewModel(Model.Entity.TripId.GetValueOrDefault(), Window);
					// A carrier of 0 or null removes the restriction; for example, with CarrierId
					// 5 only trips whose CarrierId is 5 are listed.
					_tripsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => (Model.Entity.CarrierId == 0 || Model.Entity.CarrierId == null || x.CarrierId == Model.Entity.CarrierId));
				}
				return _tripsSearchListViewModel;
			}
		}
		public CustomersSearchListViewModel InvoiceCustomersSearchListViewModel
		{
			get
			{
				if (_invoiceCustomersSearchListViewModel == null)
				{
					_invoiceCustomersSearchListViewModel =  new CustomersSearchListViewModel(Model.Entity.InvoiceCustomerId.GetValueOrDefault(), Window);
				}
				return _invoiceCustomersSearchListViewModel;
			}
		}
		/// <summary>
		/// The method is async void, so it catches and reports errors itself instead of letting
		/// them escape to the caller.
		/// </summary>
		async private void TrayAssemblySyncCustomer(CustomerModel customerModel)
		{
			try
			{
				await TrayAssemblyHelper.SyncCustomer(customerModel);
			}
			catch (Exception ex)
			{
				// The outer and inner exception messages are shown as two separate error
				// notifications.
				NotificationAlertManager.Send("ERROR:", ex.Message, Notification.Wpf.NotificationType.Error, "");
				if (ex.InnerException != null)
				{
					NotificationAlertManager.Send("ERROR:", ex.InnerException.Message, Notification.Wpf.NotificationType.Error, "");
				}
			}
		}
		public CustomersSearchListViewModel CustomersSearchListViewModel
		{
			get
			{
				if (_customersSearchListViewModel == null)
				{
					// Seeded from the CustomerId property instead of reading Model.Entity
					// directly.
					_customersSearchListViewModel = new CustomersSearchListViewModel(CustomerId.GetValueOrDefault(), Window);

					// Only in tray assembly mode does a change of selected customer trigger a
					// customer sync.
					if (Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly)
					{
						_customersSearchListViewModel.OnSelectedModelChanged = TrayAssemblySyncCustomer;
					}
				}
				return _customersSearchListViewModel;
			}
		}
		public SuppliersSearchListViewModel SuppliersSearchListViewModel
		{
			get
			{
				if (_suppliersSearchListViewModel == null)
				{
					_suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId.GetValueOrDefault(), Window);
				}
				return _suppliersSearchListViewModel;
			}
		}
		/// <summary>
		/// True only outside tray assembly mode when the transaction type's tray assembly action is
		/// free product or collect; a null action gives false.
		/// </summary>
		public bool ShouldSeeAuthorSupplier
		{
			get
			{
				return Model.TransactionTypeModel.Entity.TrayAssemblyActionType.HasValue && !Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly &&
				(Model.TransactionTypeModel.Entity.TrayAssemblyActionType == (int)TrayAssemblyActionType.TrayAssemblyFreeProduct ||
				Model.TransactionTypeModel.Entity.TrayAssemblyActionType == (int)TrayAssemblyActionType.TrayAssemblyCollect);
			}
		}
		public SuppliersSearchListViewModel AuthorSuppliersSearchListViewModel
		{
			get
			{
				if (_authorSuppliersSearchListViewModel == null)
				{
					_authorSuppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.AuthorSupplierId.GetValueOrDefault(), Window);
				}
				return _authorSuppliersSearchListViewModel;
			}
		}
		public CustomersDestinations.CustomersDestinationsDynaSearchListViewModel CustomersDestinationsSearchListViewModel
		{
			get
			{
				if (_customersDestinationsSearchListViewModel == null)
				{
					_customersDestinationsSearchListViewModel = new CustomersDestinations.CustomersDestinationsDynaSearchListViewModel(CustomerDestinationId.GetValueOrDefault(), Window);

					// For customer account types, destinations are limited to the current
					// customer, and a CustomerId of 0 or null shows all of them.
					if (Model.TransactionTypeModel.IsAccountTypeIdCustomer)
					{
						_customersDestinationsSearchListViewModel.DefaultWhereExpressions.Add(x => (this.CustomerId == 0 || this.CustomerId == null || x.CustomerId == this.CustomerId));
					}

					// For deposit account types, destinations must belong to the holder deposit,
					// with a null holder treated as 0. If both account flags are true, both
					// filters apply together.
					if (Model.TransactionTypeModel.IsAccountTypeIdDeposit)
					{
						_customersDestinationsSearchListViewModel.DefaultWhereExpressions.Add(x => (x.CustomerDepositId == (Model.Entity.HolderDepositId ?? 0)));
					}

				}
				return _customersDestinationsSearchListViewModel;
			}
		}
		public ProductTransactionsSearchListViewModel LinkedProductTransactionsSearchListViewModel
		{
			get
			{
				if (_linkedProductTransactionsSearchListViewModel == null)
				{
					// A null LinkedProductTransactionId is passed as 0.
					_linkedProductTransactionsSearchListViewModel = new ProductTransactionsSearchListViewModel(Model.Entity.LinkedProductTransactionId.GetValueOrDefault(), Window);
				}
				return _linkedProductTransactionsSearchListViewModel;
			}
		}
		public Deadlines.DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
		{
			get
			{
				if (_deadlinesDynaSearchListViewModel == null)
				{
					// A null DeadlineId is passed as 0.
					_deadlinesDynaSearchListViewModel = new Deadlines.DeadlinesDynaSearchListViewModel(Model.Entity.DeadlineId.GetValueOrDefault(), Window);
				}
				return _deadlinesDynaSearchListViewModel;
			}
		}

		#endregion
	}
}
