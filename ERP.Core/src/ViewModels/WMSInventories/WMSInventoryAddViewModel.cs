/*
 * Backs a form that creates an inventory record for a deposit, optionally narrowed by location,
 * production order row, customer, product and load mode. The UI binds to the selection properties.
 * Every setter re-evaluates both commands, which are enabled only while a non-zero deposit is
 * selected. The constructor preselects the employee's deposit that belongs to the current
 * database. Both commands build one Inventory entity, save it through the shared DbContext, and
 * then either close the window or clear the optional fields so the user can enter another record.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.WMSInventories
{
    public class WMSInventoryAddViewModel : BaseViewModel
    {
        /// <summary>
        /// Created lazily on first read and sharing CanCreateInventoryRoom, so both commands are
        /// always enabled or disabled together.
        /// </summary>
        private DelegateCommand _createInventoryRoomCommand;
        private DelegateCommand _createAndCloseInventoryRoomCommand;

        public DelegateCommand CreateInventoryRoomCommand
        {
            get
            {
                if (_createInventoryRoomCommand == null)
                {
                    // The command parameter is ignored; everything needed is read from this view
                    // model's properties.
                    _createInventoryRoomCommand = new DelegateCommand(param => CreateInventoryRoom(), param => CanCreateInventoryRoom());
                }

                return _createInventoryRoomCommand;
            }
        }

        public DelegateCommand CreateAndCloseInventoryRoomCommand
        {
            get
            {
                if (_createAndCloseInventoryRoomCommand == null)
                {
                    // Same can-execute check as the plain create command; only the action differs,
                    // closing the window after a successful save.
                    _createAndCloseInventoryRoomCommand = new DelegateCommand(param => CreateAndCloseInventoryRoom(), param => CanCreateInventoryRoom());
                }

                return _createAndCloseInventoryRoomCommand;
            }
        }

        private int _depositId;
        private int? _depositLocationId;
        private int? _productionOrderRowId;
        private int? _customerId;
        private int? _productId;
        private bool _isModeLoad;

        /// <summary>
        /// Changing the deposit clears the cached location list, so the next read of
        /// DepositLocationComboItems reloads locations for the new deposit. Notifying that property
        /// makes the bound combo re-query it.
        /// </summary>
        public int DepositId
        {
            get { return _depositId; }
            set
            {
                _depositId = value;
                CreateInventoryRoomCommand.RaiseCanExecuteChanged();
                CreateAndCloseInventoryRoomCommand.RaiseCanExecuteChanged();
                _depositLocationComboItems = null;
                NotifyPropertyChanged(nameof(DepositLocationComboItems));
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        public int? DepositLocationId
        {
            get { return _depositLocationId; }
            set
            {
                _depositLocationId = value;
                // Only DepositId feeds the can-execute check, but each setter refreshes both
                // commands the same way.
                CreateInventoryRoomCommand.RaiseCanExecuteChanged();
                CreateAndCloseInventoryRoomCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(DepositLocationId));
            }
        }

        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set
            {
                _productionOrderRowId = value;
                CreateInventoryRoomCommand.RaiseCanExecuteChanged();
                CreateAndCloseInventoryRoomCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
            }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                CreateInventoryRoomCommand.RaiseCanExecuteChanged();
                CreateAndCloseInventoryRoomCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                CreateInventoryRoomCommand.RaiseCanExecuteChanged();
                CreateAndCloseInventoryRoomCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public bool IsModeLoad
        {
            get { return _isModeLoad; }
            set
            {
                _isModeLoad = value;
                CreateInventoryRoomCommand.RaiseCanExecuteChanged();
                CreateAndCloseInventoryRoomCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(IsModeLoad));
            }
        }


        /// <summary>
        /// Both dictionaries map entity Id to the text shown in the combo box.
        /// </summary>
        private Dictionary<int, string> _depositsComboItems;
        private Dictionary<int, string> _depositLocationComboItems;
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (DepositModel depositModel = new DepositModel())
                    {
                        // Loaded once per view model from non-deleted deposits, labelled "Code -
                        // Description". For example, code "D1" with description "Main" shows "D1 -
                        // Main".
                        _depositsComboItems = depositModel.GetEntities(x => x.IsDeleted == false).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _depositsComboItems;
            }
        }
        public Dictionary<int, string> DepositLocationComboItems
        {
            get
            {
                // While DepositId is zero this returns null and caches nothing, so the list loads
                // on the first read after a deposit is chosen.
                if (_depositLocationComboItems == null && !MathExtensions.IsNullOrZero(DepositId))
                {
                    using (DepositLocationModel depositLocationModel = new DepositLocationModel())
                    {
                        // Only non-deleted locations of the selected deposit are included, and a
                        // null Code is shown as an empty string.
                        _depositLocationComboItems = depositLocationModel.GetEntities(x => x.IsDeleted == false && x.DepositId == DepositId).Select(x => new { Key = x.Id, Value = x.Code ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _depositLocationComboItems;
            }
        }
        
        /// <summary>
        /// Each search list view model is created once, on first access, and receives this view
        /// model's Window.
        /// </summary>
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                }
                return _productionOrderRowsSearchListViewModel;
            }
        }
        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }
                return _productsSearchListViewModel;
            }
        }
        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                return _customersSearchListViewModel;
            }
        }

        /// <summary>
        /// Picks the current user's employee deposit whose database builds the same connection
        /// string as the one currently selected; TableRecordId holds that deposit's id.
        /// </summary>
        public WMSInventoryAddViewModel() : base(true)
        {
            AuthenticationEntity authEntity = SessionHandler.GetAuthenticationEntity();
            string currentDb = Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString;

            var depositId = (new AuthenticationEntityModel(authEntity).PersonalInformationsEntity as Employee).EmployeeDeposits
                .Where(x => Domain.DatabaseContextManager.BuildConnectionString(x.Database) == currentDb)
                .Select(y => y.TableRecordId)
                .FirstOrDefault();

            // FirstOrDefault yields 0 when no deposit matches. In that case DepositId stays 0, no
            // location list loads, and both commands stay disabled until the user picks a deposit.
            if (depositId != 0)
            {
                DepositId = depositId;
            }
        }

        private bool CanCreateInventoryRoom()
        {
            // DepositId is a plain int, so this effectively tests for zero.
            return !MathExtensions.IsNullOrZero(DepositId);
        }

        public async Task CreateAndCloseInventoryRoom()
        {
            // Success means the save reported exactly one written entry; any other count leaves
            // the window open with no message.
            if (await _createInventoryRoom() == 1)
            {
                ((Window)Window).Close();
            }
        }

        public async Task CreateInventoryRoom()
        {
            if (await _createInventoryRoom() == 1)
            {
                // On success the deposit is kept and only the optional fields are reset, so
                // another inventory can be entered for the same deposit; the setters refresh the
                // commands and bindings.
                NotificationAlertManager.Send(Properties.Resources.Default_Messages_SaveSuccess_Snackbar, "", NotificationType.Success, "");
                
                DepositLocationId = null;
                ProductionOrderRowId = null;
                CustomerId = null;
                ProductId = null;
                IsModeLoad = false;
            }
            else
            {
                // Any count other than 1 shows a warning, while an exception thrown by the save is
                // not caught here.
                NotificationAlertManager.Send(Properties.Resources.Default_Messages_SaveError_Snackbar, "", NotificationType.Warning, "");
            }
        }

        private async Task<int> _createInventoryRoom()
        {
            // StartingUserId falls back to 0 when there is no current session; the timestamp is
            // local time.
            Inventory entityTemp = new Inventory
            {
                StartingUserId = Domain.Components.SessionHandler.CurrentSession?.UserId ?? 0,
                DateTime = DateTime.Now,
                DepositId = DepositId,
                DepositLocationId = DepositLocationId,
                ProductionOrderRowId = ProductionOrderRowId,
                CustomerId = CustomerId,
                ProductId = ProductId,
                IsModeLoad = IsModeLoad
            };

            // SaveChangesAsync returns the number of entries written, which the callers compare
            // with 1 for this single new Inventory.
            DbContext.Inventories.Add(entityTemp);
            return await DbContext.SaveChangesAsync();
        }
    }
}
