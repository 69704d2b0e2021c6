/*
 * Lets the user apply one chosen system status to a set of products whose ids arrive as strings.
 * On construction the ids are parsed and, on a background thread, either stereo definitions or
 * tools (picked by IsCliche) for those products are loaded, each with its current system status
 * text and a list of BOM codes. Picking a system status also looks up the BOM status linked to it,
 * and the save command stays disabled until a nonzero system status is chosen. Saving updates
 * every loaded product through ProductModel, shows a success notification and then reloads the
 * list so the current status column shows the new value.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Domain.Extensions;
using System.Collections.ObjectModel;
using ERP.Core.Properties;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core;
using ERP.Database.Views;
using System.Threading;
using ERP.Core.Models;
using System.Windows;
using ERP.Domain;

namespace ERP.Core.ViewModels.DynaReports.BomRoutingMaterialsReports
{
    public class BomRoutingMaterialsReportBulkEditSystemStatusViewModel : BaseViewModel
    {
        /// <summary>
        /// The save async command
        /// </summary>
        private DelegateCommand _saveAsyncCommand;
        /// <summary>
        /// Gets the save asynchronous command.
        /// </summary>
        /// <value>
        /// The save asynchronous command.
        /// </value>
        public DelegateCommand SaveAsyncCommand
        {
            get
            {
                // Created on first read and reused; CanSaveAsync decides whether it can run, and
                // the SystemStatusId and BomStatusId setters call RaiseCanExecuteChanged so the
                // button state follows the selection.
                return _saveAsyncCommand ?? (_saveAsyncCommand = new DelegateCommand(param => SaveAsync(), param => CanSaveAsync()));
            }
        }

        /// <summary>
        /// The original list
        /// </summary>
        private ObservableCollection<string> _originalList;
        /// <summary>
        /// Gets or sets the original list.
        /// </summary>
        /// <value>
        /// The original list.
        /// </value>
        public ObservableCollection<string> OriginalList
        {
            get
            {
                if (_originalList == null)
                    _originalList = new ObservableCollection<string>();

                return _originalList;
            }
            set
            {
                _originalList = value;
                NotifyPropertyChanged("OriginalList");
            }
        }

        /// <summary>
        /// A plain List raises no change events of its own, so after a load the UI is told to
        /// refresh through NotifyPropertyChanged("SystemList") on the dispatcher.
        /// </summary>
        private List<SystemStatusBulkEditItem> _systemList;
        public List<SystemStatusBulkEditItem> SystemList
        {
            get
            {
                if(_systemList == null)
                    _systemList = new List<SystemStatusBulkEditItem>();

                return _systemList;
            }
            set
            {
                _systemList = value;
                NotifyPropertyChanged("SystemList");
            }
        }

        private int? _systemStatusId;

        public int? SystemStatusId
        {
            get { return _systemStatusId; }
            set 
            { 
                _systemStatusId = value;
                NotifyPropertyChanged("SystemStatusId");

                // Choosing a system status copies its linked BomStatusId; if no row has that id,
                // FirstOrDefault gives the default of that property's type. Clearing the selection
                // clears BomStatusId too.
                if (_systemStatusId.HasValue)
                {
                    using (var systemStatusModel = new SystemStatusModel())
                    {
                        BomStatusId = systemStatusModel.GetEntities(x => x.Id == value).Select(x => x.BomStatusId).FirstOrDefault();
                    }
                }
                else
                    BomStatusId = null;

                // Re-evaluates CanSaveAsync after the selection changes.
                SaveAsyncCommand.RaiseCanExecuteChanged();                    
            }
        }
        private int? _bomStatusId;

        public int? BomStatusId
        {
            get { return _bomStatusId; }
            set 
            { 
                _bomStatusId = value;
                NotifyPropertyChanged("BomStatusId");

                SaveAsyncCommand.RaiseCanExecuteChanged();
            }
        }


        public bool IsCliche { get; set; }



        private CancellationTokenSource _cancellationTokenSource;
        public CancellationTokenSource CancellationTokenSource
        {
            get 
            { 
                if(_cancellationTokenSource == null)
                    _cancellationTokenSource = new CancellationTokenSource();

                return _cancellationTokenSource; 
            }
            set { _cancellationTokenSource = value; }
        }

        /// <summary>
        /// CancellationToken.None marks that no load is running; _convertList sets it to the
        /// current source's token while loading and puts None back after a successful load.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        private bool _isLoading = false;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is loading.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is loading; otherwise, <c>false</c>.
        /// </value>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        private Dictionary<int, string> _systemStatusComboItems;
        /// <summary>
        /// Gets the system status combo items.
        /// </summary>
        public Dictionary<int, string> SystemStatusComboItems
        {
            get
            {
                if (_systemStatusComboItems == null)
                {
                    using (var helper = new SystemStatusModel())
                    {
                        // Built once per instance from non-deleted statuses, keyed by Id, with
                        // labels such as "Code - Description"; later reads return the cached
                        // dictionary.
                        _systemStatusComboItems = helper.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _systemStatusComboItems;
            }
        }
        private Dictionary<int, string> _bomStatusComboItems;
        /// <summary>
        /// Gets the bom status combo items.
        /// </summary>
        public Dictionary<int, string> BomStatusComboItems
        {
            get
            {
                if (_bomStatusComboItems == null)
                {
                    using (var helper = new BomStatusModel())
                    {
                        // Same caching and label format as SystemStatusComboItems, but for BOM
                        // statuses.
                        _bomStatusComboItems = helper.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _bomStatusComboItems;
            }
        }

        public BomRoutingMaterialsReportBulkEditSystemStatusViewModel(ObservableCollection<string> selectedItems, bool isCliche)
            : base(true)
        {
            OriginalList = selectedItems;
            IsCliche = isCliche;

            // Starts the first load of rows for the passed product ids.
            _convertList();
        }
        private async Task _convertList()
        {
            // If an earlier load still holds a token, its source is cancelled, disposed and
            // dropped so the CancellationTokenSource getter creates a fresh one below.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            // Rows from a previous load are removed first, so a reload never mixes old and new
            // rows.
            SystemList.Clear();

            if (Application.Current.MainWindow != null)
            {
                // IsLoading is set through the main window's dispatcher; when there is no main
                // window the flag is not touched.
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                }
                );
            }

            await Task.Delay(200);
            // The token is taken only after the 200 ms pause, from the current source.
            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // Each string must parse as an int; for ["12", "x"] int.Parse throws, the catch
                // below only clears IsLoading, and SystemList stays empty.
                List<int> itemList = OriginalList.Select(int.Parse).ToList();
                List<SystemStatusBulkEditItem> systems = await _loadSystems(itemList, _currentCancellationToken);
                foreach (var system in systems)
                {
                    SystemList.Add(system);
                }
                // Reset to None only on success, marking that no load is running.
                _currentCancellationToken = CancellationToken.None;
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        NotifyPropertyChanged("SystemList");
                    }
                    );
                }
            }
            catch (Exception)
            {
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    }
                    );
                }
            }

        }
        /// <summary>
        /// The parameter shares the field's name and hides it here; the token is handed to
        /// Task.Run, so the query runs off the calling thread.
        /// </summary>
        private async Task<List<SystemStatusBulkEditItem>> _loadSystems(List<int> ids, CancellationToken _currentCancellationToken)
        {
            List<SystemStatusBulkEditItem> result = await Task.Run(() => _getQueryResults(ids),
                _currentCancellationToken);
            return result;
        }
        private List<SystemStatusBulkEditItem> _getQueryResults(List<int> ids)
        {
            // Both branches return rows of the same shape; IsCliche only picks whether products
            // are matched in StereoDefinitions or in Tools, skipping deleted entries.
            if (IsCliche)
            {
                // The first projection runs as one query and is materialized by ToList; after
                // that, each product runs its own BomComponents query for BOM codes.
                // CurrentSystemStatus is an empty string when the record has no SystemStatusId.
                return DbContext.StereoDefinitions.Where(x=> !x.IsDeleted && ids.Contains(x.ProductId))
                    .Select(x => new { x.ProductId, x.Product.Code, Description = x.Product.Description1, CurrentSystemStatus = x.SystemStatusId.HasValue ?  x.SystemStatus.Code + " - " + x.SystemStatus.Description : "" })
                                .ToList()
                                .Select(x => new { x.ProductId, x.Code, x.Description, x.CurrentSystemStatus, BomList = 
                                    DbContext.BomComponents.Where(y=>!y.IsDeleted && y.BomRouting.BomRoutingMaterials.Any(u=>!u.IsDeleted &&u.ProductId == x.ProductId) ).Select(y=>y.Bom.Code).ToList()
                                }).Select(x => new SystemStatusBulkEditItem()
                                {
                                    ProductId = x.ProductId,
                                    Code = x.Code,
                                    Description = x.Description,
                                    CurrentSystemStatus = x.CurrentSystemStatus,
                                    BomsList = x.BomList
                                }).ToList();
            }
            else
            {
                return DbContext.Tools.Where(x => !x.IsDeleted && ids.Contains(x.ProductId))
                        .Select(x => new { x.ProductId, x.Product.Code, Description = x.Product.Description1, CurrentSystemStatus = x.SystemStatusId.HasValue ? x.SystemStatus.Code + " - " + x.SystemStatus.Description : "" })
                                .ToList()
                                .Select(x => new { x.ProductId, x.Code, x.Description, x.CurrentSystemStatus, BomList =
                                    DbContext.BomComponents.Where(y => !y.IsDeleted && y.BomRouting.BomRoutingMaterials.Any(u => !u.IsDeleted && u.ProductId == x.ProductId)).Select(y => y.Bom.Code).ToList()
                                }).Select(x => new SystemStatusBulkEditItem()
                                {
                                    ProductId = x.ProductId,
                                    Code = x.Code,
                                    Description = x.Description,
                                    CurrentSystemStatus = x.CurrentSystemStatus,
                                    BomsList = x.BomList
                                }).ToList();
            }

        }

        #region Validations
        /// <summary>
        /// Determines whether this instance [can save asynchronous].
        /// </summary>
        /// <returns></returns>
        public bool CanSaveAsync()
        {
            // Saving needs a chosen system status that IsNullOrZero does not flag; BomStatusId may
            // be null.
            return !SystemStatusId.IsNullOrZero();
        }
        #endregion

        public async Task SaveAsync()
        {
            await Task.Run(() =>
            {
                // Runs on a background thread over the rows loaded last. SystemStatusId.Value
                // depends on CanSaveAsync having blocked the command while it was null.
                foreach (var system in SystemList)
                {
                    ProductModel.UpdateSystemStatusAndSendMaterialAvailability(system.ProductId, DbContext, SystemStatusId.Value, true, false, BomStatusId);
                }
            }
            );
            // Sent once, after every product has been updated.
            NotificationAlertManager.Send("", Resources.Default_Messages_Save_Label, Notification.Wpf.NotificationType.Success, "");

            // Reloads the rows so CurrentSystemStatus shows the status just saved.
            await _convertList();

        }

        /// <summary>
        /// One grid row per product that the bulk edit will change.
        /// </summary>
        public class SystemStatusBulkEditItem : BaseViewItem
        {
            public int ProductId { get; set; }
            public string Code { get; set; }
            public string Description { get; set; }
            public string CurrentSystemStatus { get; set; }

            /// <summary>
            /// BOM codes from the per-product query in _getQueryResults.
            /// </summary>
            public List<string> BomsList { get; set; }

        }
    }
}
