/*
 * Shows, for one deposit, the machines whose post-machine locations hold finished-product output,
 * and keeps that list filled while the view is open. Setting DepositId or ProductionOrderRowId
 * drops the cached Machines collection; the next read of Machines creates an empty one and starts
 * a database load into it. A DispatcherTimer repeats that load every ten seconds, and each load
 * stops the timer while it runs. Per-machine commands refresh one machine's orders, open a detail
 * window, or push a production order row through the Gazella API.
 */
using DynaConnect.Gazella.Requests;
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.FreshPallets;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation.Results;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Web.WebView2.Core;
using MongoDB.Bson;
using MongoDB.Driver;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.FreshPallets
{
	public class FreshPalletsViewModel : BaseViewModel, ISensibleMenuItem
	{
		#region Fields

		private DelegateCommand _syncDynaConnectCommand;        
		private DelegateCommand _refreshCommand;
		private DelegateCommand _openDetailsCommand;

		private ObservableCollection<MachineItem> _machines;

		private int? _depositId;
		private int? _productionOrderRowId;

		private bool _isLoading;
		private CancellationToken _currentCancellationToken = CancellationToken.None;
		private CancellationTokenSource _cancellationTokenSource;

		private bool disposedValue;

		#endregion

		#region Properties		

		private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;

		private Dictionary<int, string> _depositsComboItems;
		
		/// <summary>
		/// Built once on first read and cached; the command parameter must be a MachineOrderItem or
		/// the cast throws.
		/// </summary>
		public DelegateCommand SyncDynaConnectCommand =>
                    _syncDynaConnectCommand
				?? (_syncDynaConnectCommand = new DelegateCommand(param =>
				{
				SyncDynaConnect((MachineOrderItem)param);
				},
				param =>
				{
				return CanSyncDynaConnect((MachineOrderItem)param);
				}));        

		
		public DelegateCommand RefreshCommand =>
		_refreshCommand
				?? (_refreshCommand = new DelegateCommand(param =>
				{
					Refresh((MachineItem)param);
				}));

		/// <summary>
		/// Skips a null item or one that is already loading, so repeated clicks do not start
		/// overlapping loads of the same machine's location orders.
		/// </summary>
		private void Refresh(MachineItem param)
		{
			if (param == null)
			{
				return;
			}

			if (param.IsLoading)
			{
				return;
			}

			param.LoadLocationOrders();
		}

		/// <summary>
		/// Needs a pallet with a ProductionOrderRowId on the item; First() and Value throw if there
		/// is none; such errors are reported as well and the progress dialog is closed.
		/// </summary>
		private async void SyncDynaConnect(MachineOrderItem param)
		{
            // Shows an indeterminate progress dialog over the main window; it is closed after both
            // the success and the error paths, because the handlers below catch every exception.
            var loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, string.Empty, string.Empty);
            loader.SetIndeterminate();
			try
			{
                var login = await global::DynaConnect.Gazella.Api.Authenticate("", "");
                // The string returned by Authenticate is shown to the user as a success
                // notification.
                NotificationAlertManager.Send("Your Token", login, Notification.Wpf.NotificationType.Success);
				// Uses the ProductionOrderRowId of the first default pallet only; the Guid
				// returned by the API is shown next.
				var guid = await global::DynaConnect.Gazella.Api.CreateOrUpdateProductionOrderRow(param.DefaultPallets.First().Pallet.ProductionOrderRowId.Value);
                NotificationAlertManager.Send("Your Guid", guid, Notification.Wpf.NotificationType.Success);
            }
			catch(GazellaExceptions e)
			{
                NotificationAlertManager.Send("Error", e.Message, Notification.Wpf.NotificationType.Error);
            }
			catch(Exception e)
			{
                NotificationAlertManager.Send("Error", e.Message, Notification.Wpf.NotificationType.Error);
            }
            await loader.CloseAsync();
        }

		/// <summary>
		/// Enabled only when the customization check IsPapelera returns true; the item itself plays
		/// no part in the decision.
		/// </summary>
		private bool CanSyncDynaConnect(MachineOrderItem param)
		{
			return ERP.Core.Components.CustomizedCode.IsPapelera();
		}


		public DelegateCommand OpenDetailsCommand =>
					_openDetailsCommand
				?? (_openDetailsCommand = new DelegateCommand(param =>
				{
					OpenDetail((MachineOrderItem)param);
				}));

		/// <summary>
		/// Opens a centered child window that hosts FreshPalletsDetail for the item and this view
		/// model; its title comes from a localized resource key.
		/// </summary>
		private async Task OpenDetail(MachineOrderItem param)
		{
			Child _childWindow = new Child(new FreshPalletsDetail(param, this));
			_childWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			WindowsManager.OpenWindow(_childWindow, Core.App.Resources.GetByKey("FreshPallets.FreshPalletDetail.Label"));
		}

		/// <summary>
		/// The field is assigned before _loadMachines runs, so the load's own reads of Machines get
		/// this same collection and do not start a second load. The load is not awaited, so callers
		/// first see an empty collection that fills later.
		/// </summary>
		public ObservableCollection<MachineItem> Machines
		{
			get
			{
				if (_machines == null)
				{
					_machines = new ObservableCollection<MachineItem>();					
					_loadMachines();
				}
				return _machines;
			}
		}

		public int? DepositId
		{
			get
			{
				return _depositId;
			}
			// Clearing _machines and raising Machines makes bindings read the property again,
			// which rebuilds the list for the new deposit.
			set
			{
				_depositId = value;
				this._machines = null;
				this.NotifyPropertyChanged(nameof(DepositId));
                this.NotifyPropertyChanged(nameof(Machines));
            }
		}

		public int? ProductionOrderRowId
		{
			get
			{
				return _productionOrderRowId;
			}
			// Also resets Machines, because each MachineItem is built with the
			// ProductionOrderRowId that is current when the item is created.
			set
			{
				_productionOrderRowId = value;
				this._machines = null;
				this.NotifyPropertyChanged(nameof(ProductionOrderRowId));
				this.NotifyPropertyChanged(nameof(Machines));
			}
		}


		public bool IsLoading
		{
			get
			{
				return _isLoading;
			}
			set
			{
				_isLoading = value;
				this.NotifyPropertyChanged(nameof(IsLoading));
			}
		}

		/// <summary>
		/// Created lazily, so after _loadMachines sets it to null the next read gives a fresh,
		/// uncancelled source.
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
		/// The signature lists edit before add, so callers must pass arguments in that order and
		/// not in the order of the assignments.
		/// </summary>
		public void SetPermissions(bool canEditPermission, bool canAddPermission, bool canViewPermission, bool canExportExcelPermission, bool canExportCrystalPermission, bool canDuplicatePermission, bool canDeletePermission)
		{
			this.CanAddPermission = canAddPermission;
			this.CanEditPermission = canEditPermission;
			this.CanViewPermission = canViewPermission;
			this.CanExportExcelPermission = canExportExcelPermission;
			this.CanExportCrystalPermission = canExportCrystalPermission;
			this.CanDeletePermission = canDeletePermission;
			this.CanDuplicatePermission = canDuplicatePermission;
		}


		public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
		{
			get
			{
				if (_productionOrderRowsSearchListViewModel == null)
				{
					_productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(this.Window);
				}

				return _productionOrderRowsSearchListViewModel;
			}
		}

		/// <summary>
		/// Loaded once per instance from non-deleted deposits and never refreshed; for example, Id
		/// 3, Code "D1" and Description "Main" give the entry 3 → "D1 - Main".
		/// </summary>
		public Dictionary<int, string> DepositsComboItems
		{
			get
			{
				if (_depositsComboItems == null)
				{
					using (ErpDatabaseContainer _container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						_depositsComboItems = _container.Deposits
							.Where(x => x.IsDeleted == false)
							.ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
				}
				return _depositsComboItems;
			}
		}


		#endregion

		#region Permissions
		/// <summary>
		/// Defines permission to add new records
		/// </summary>
		public bool CanAddPermission { get; set; } = true;
		/// <summary>
		/// Defines permission to edit records
		/// </summary>
		public bool CanEditPermission { get; set; } = true;
		/// <summary>
		/// Defines permission to view the details of a record
		/// </summary>
		public bool CanViewPermission { get; set; } = true;
		/// <summary>
		/// Defines permission to export records to Excel
		/// </summary>
		public bool CanExportExcelPermission { get; set; } = true;
		/// <summary>
		/// Defines permission to export records to crystal
		/// </summary>
		public bool CanExportCrystalPermission { get; set; } = true;
		/// <summary>
		/// Defines permission to duplicate records
		/// </summary>
		public bool CanDuplicatePermission { get; set; } = true;
		/// <summary>
		/// Defines permission to delete records
		/// </summary>
		public bool CanDeletePermission { get; set; } = true;

		#endregion


		#region Constructors

		/// <summary>
		/// Passes false to the base constructor, then starts a ten-second timer whose ticks reload
		/// the machine list.
		/// </summary>
		public FreshPalletsViewModel() : base(false)
		{
			ValidatorTimer = new DispatcherTimer();
			ValidatorTimer.Interval = TimeSpan.FromSeconds(10);
			ValidatorTimer.Tick += async (sender, e) =>
			{
				await this.OnValidationTickElapsed();
			};
			ValidatorTimer.Start();
			PerformFirstTick();
		}

		/// <summary>
		/// Skips a tick while a load is still marked as loading, so loads do not pile up.
		/// </summary>
		public override async Task OnValidationTickElapsed()
		{
			if (!this.IsLoading)
			{
				await _loadMachines();
			}
		}

		/// <summary>
		/// Stops the timer first and restarts it at the end, so no tick can fire during a load; the
		/// null-conditional start covers a timer that Dispose has already cleared.
		/// </summary>
		private async Task _loadMachines()
		{
			ValidatorTimer.Stop();
			// With no deposit, or deposit 0, nothing is queried and only the timer is restarted.
			if (!DepositId.IsNullOrZero())
			{
				// After the first load has taken a token, each later load cancels and disposes the
				// previous source, so a query still running from an earlier load is stopped.
				if (_currentCancellationToken != CancellationToken.None)
				{
					CancellationTokenSource.Cancel();
					CancellationTokenSource.Dispose();
					CancellationTokenSource = null;
				}

				if (Application.Current.MainWindow != null)
				{
					// The loading flag is raised only while the list is empty, so periodic reloads
					// of a filled list do not show the loading state again.
					if (!this.Machines.Any())
					{
						Application.Current.MainWindow.Dispatcher.Invoke(() => { this.IsLoading = true; });
					}
				}

				await Task.Delay(200);

				_currentCancellationToken = CancellationTokenSource.Token;
				try
				{
					using (ErpDatabaseContainer _container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Selects distinct machines linked to non-deleted locations of the deposit
						// whose location type name is "Post-Macchina" and which have a non-deleted
						// output material whose product type name is "Prodotto Finito".
						var machines = await _container.DepositLocations
							.Where(x => x.DepositId == this.DepositId && x.IsDeleted == false && x.LocationTypeIdComboBoxItem.Name == "Post-Macchina" && x.MachineId != null
								&& x.Machine.MachineMaterials.Any(y => y.IsDeleted == false && y.IsInputMaterial == false && y.Material.ProductTypeIdComboBoxItem.Name == "Prodotto Finito"))
							.Select(x => new { Id = x.Machine.Id, Code = x.Machine.Code, Description = x.Machine.Description })
							.Distinct()
							.ToListAsync(_currentCancellationToken);
						// Adds only machines whose Id is not in the list yet; machines that no
						// longer match are never removed here.
						foreach (var machine in machines)
						{
							if (!this.Machines.Any(x => x.Id == machine.Id))
							{
								this.Machines.Add(
									new MachineItem(machine.Id, machine.Code, machine.Description, this.DepositId.Value, this.ProductionOrderRowId)
									);
							}
						}

					}

					if (Application.Current.MainWindow != null)
					{
						Application.Current.MainWindow.Dispatcher.Invoke(() => { this.IsLoading = false; });
					}

				}
				catch (Exception)
				{
					if (Application.Current.MainWindow != null)
					{
						Application.Current.MainWindow.Dispatcher.Invoke(() => { this.IsLoading = false; });
					}
				}
			}
			ValidatorTimer?.Start();
		}
		#endregion

		#region Finalizer

		#region IDisposable Support
		/// <summary>
		/// Disposes of the managed and unmanaged resources of this class
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Calls the base first; the guard then makes sure the timer, machine items and search
			// list view model are released once.
			base.Dispose(disposing);
			if (!disposedValue)
			{
				if (disposing)
				{
					this.ValidatorTimer.Stop();
					this.ValidatorTimer = null;
					// Each MachineItem is disposed before the collection is cleared and dropped.
					foreach (var item in this.Machines)
					{
						item.Dispose();
					}
					this.Machines.Clear();
					this._machines = null;
					this.ProductionOrderRowsSearchListViewModel.Dispose();
					this._productionOrderRowsSearchListViewModel = null;
				}
				disposedValue = true;
			}
		}
		#endregion

		#endregion
	}
}
