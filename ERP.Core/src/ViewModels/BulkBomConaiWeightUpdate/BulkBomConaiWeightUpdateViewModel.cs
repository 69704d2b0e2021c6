/*
 * Runs a report of BOMs whose stored CONAI weight differs from a calculated weight, and writes the
 * calculated weights back for the selected rows. The filter properties feed
 * _getBomsWithDifferentWeightAsync through GetQueryResults, and each result row is wrapped as a
 * BulkBomConaiWeightUpdateItem. UpdateBomsCommand is enabled only while a selected row still
 * differs. UpdateBoms asks for confirmation and shows a progress dialog. _updateBoms then rounds
 * and saves the weights and rebuilds the report. The command's CanExecute is raised again after
 * queries, on completion, on each validation tick and around loading.
 */
using ERP.Core.Interfaces;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.BulkBomConaiWeightUpdate;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.PaperTypes;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.Dictionary;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;

using static MahApps.Metro.Controls.Dialogs.MessageDialogResult;
using static MahApps.Metro.Controls.Dialogs.MessageDialogStyle;
using static Notification.Wpf.NotificationType;

namespace ERP.Core.ViewModels.BulkBomConaiWeightUpdate
{
    public class BulkBomConaiWeightUpdateViewModel : BaseUtilityDynaReportViewModel<BulkBomConaiWeightUpdateItem>
    {
        private DelegateCommand _updateBomsCommand;

        /// <summary>
        /// Created on first access. UpdateBoms is async but returns a Task, so the command starts
        /// it and does not wait for it to finish.
        /// </summary>
        public DelegateCommand UpdateBomsCommand => _updateBomsCommand ?? (_updateBomsCommand = new DelegateCommand(param => UpdateBoms(), param => CanUpdateBoms()));

        private UserControl _actions;
        public override UserControl Actions => _actions ?? (_actions = new BulkBomConaiWeightUpdateSelectableActions());

        private BomsDynaSearchListViewModel _bomsSearchListViewModel;
        /// <summary>
        /// The lookup view models are created on first access, using whatever Window holds at that
        /// moment, and they disable adding records.
        /// </summary>
        public BomsDynaSearchListViewModel BomsSearchListViewModel => _bomsSearchListViewModel ?? (_bomsSearchListViewModel = new BomsDynaSearchListViewModel(Window) { CanAddPermission = false });

        private ViewModels.CustomersView.CustomersDynaSearchListViewModel _customersSearchListViewModel;
        public ViewModels.CustomersView.CustomersDynaSearchListViewModel CustomersSearchListViewModel => _customersSearchListViewModel ?? (_customersSearchListViewModel = new ViewModels.CustomersView.CustomersDynaSearchListViewModel(Window) { CanAddPermission = false });

        private QualitiesView.QualitiesDynaSearchListViewModel _qualititesSearchListViewModel;
        public QualitiesView.QualitiesDynaSearchListViewModel QualititesSearchListViewModel => _qualititesSearchListViewModel ?? (_qualititesSearchListViewModel = new QualitiesView.QualitiesDynaSearchListViewModel(Window) { CanAddPermission = false });

        private BomStatusSelectionViewModel _bomStatusSelectionViewModel;
        public BomStatusSelectionViewModel BomStatusSelectionViewModel => _bomStatusSelectionViewModel ?? (_bomStatusSelectionViewModel = new BomStatusSelectionViewModel(Resources.EntityTypes_BomStatus_Label, false));

        private PaperTypeSelectionViewModel _paperTypeSelectionViewModel;
        public PaperTypeSelectionViewModel PaperTypeSelectionViewModel => _paperTypeSelectionViewModel ?? (_paperTypeSelectionViewModel = new PaperTypeSelectionViewModel(Resources.EntityTypes_PaperType_Label));

        private Dictionary<KeyWrapper<int>, string> _stateComboItems;
        /// <summary>
        /// Keys 1, 0 and -1 mean show different, show equal and show all. FilterByDifferentGrammage
        /// holds the chosen key, and _getFilterByDifferentGrammage converts it.
        /// </summary>
        public Dictionary<KeyWrapper<int>, string> StateComboItems => _stateComboItems ?? (_stateComboItems = new Dictionary<KeyWrapper<int>, string>
        {
            { new KeyWrapper<int>(1), App.Resources.GetByKey("Default.Tooltips.ShowDiffrent.Text") },
            { new KeyWrapper<int>(0), App.Resources.GetByKey("Default.Tooltips.ShowEquals.Text") },
            { new KeyWrapper<int>(-1), Resources.Entities_Drivers_Properties_ShowAll_Label }
        });

        private string _code;
        public string Code
        {
            get => _code;
            set
            {
                _code = value;
                NotifyPropertyChanged(nameof(Code));
            }
        }

        private string _description;
        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                NotifyPropertyChanged(nameof(Description));
            }
        }

        private int? _bomId;
        public int? BomId
        {
            get => _bomId;
            set
            {
                _bomId = value;
                NotifyPropertyChanged(nameof(BomId));
            }
        }

        private int? _customerId;
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        private int? _productionQualityId;
        public int? ProductionQualityId
        {
            get => _productionQualityId;
            set
            {
                _productionQualityId = value;
                NotifyPropertyChanged(nameof(ProductionQualityId));
            }
        }

        /// <summary>
        /// Starts at 1, so the first query lists only BOMs with differing weights; ClearFilters
        /// restores this default.
        /// </summary>
        private int _filterByDifferentGrammage = 1;
        public int FilterByDifferentGrammage
        {
            get => _filterByDifferentGrammage;
            set
            {
                _filterByDifferentGrammage = value;
                NotifyPropertyChanged(nameof(FilterByDifferentGrammage));
            }
        }

        /// <summary>
        /// -1 becomes null, meaning no filter. Otherwise Convert.ToBoolean maps 0 to false and any
        /// other number to true, so 1 becomes true.
        /// </summary>
        private bool? _getFilterByDifferentGrammage()
        {
            if (FilterByDifferentGrammage == -1)
                return null;
            return Convert.ToBoolean(FilterByDifferentGrammage);
        }

        /// <summary>
        /// Three-state header checkbox: true when every item is selected, false when none is, and
        /// null when selection is mixed. An empty Items returns true, because All is true on an
        /// empty sequence.
        /// </summary>
        public bool? AreAllItemsSelected
        {
            get
            {
                if (Items.All(x => x.IsSelected))
                    return true;
                if (Items.All(x => !x.IsSelected))
                    return false;

                return null;
            }
            set
            {
                // Assigning null changes no item and only raises the notification. The item
                // setters raise only their own property, so this notification keeps the header in
                // step.
                if (value != null)
                    foreach (var x in Items)
                        x.IsSelected = (bool)value;

                NotifyPropertyChanged(nameof(AreAllItemsSelected));
            }
        }

        public BulkBomConaiWeightUpdateViewModel()
        {
            // The export view model receives this view's Items, so it exports the rows currently
            // loaded.
            BaseViewExportViewModel = new BulkBomConaiWeightUpdateExportViewModel(Items);
        }

        /// <param name="param"></param>
        public override void Undock(object param)
        {
            // The param argument is not used. A new report control is hosted in a maximized child
            // window, with manual sizing so the maximized state is kept.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new UserControls.BulkBomConaiWeightUpdate.BulkBomConaiWeightUpdate()))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.BulkBomConaiWeightUpdate.Text");
        }

        public override UserControl GetDynamicList()
        {
            return new BulkBomConaiWeightUpdateList();
        }

        /// <param name="cancellationToken"></param>
        public override async Task<List<BulkBomConaiWeightUpdateItem>> GetQueryResults(CancellationToken cancellationToken)
        {
            // Rows are wrapped into this list while the context is still open, and the context is
            // disposed before the list is returned.
            var items = new List<BulkBomConaiWeightUpdateItem>();

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var results = await _getBomsWithDifferentWeightAsync(dbContext, cancellationToken);

                foreach (var result in results)
                    items.Add(new BulkBomConaiWeightUpdateItem(result));
            }

            // New rows can change whether an update is possible, so the command re-evaluates its
            // CanExecute.
            UpdateBomsCommand.RaiseCanExecuteChanged();

            return items;
        }

        /// <param name="dbContext"></param>
        /// <param name="cancellationToken"></param>
        public async Task<List<GetBomsWithDifferentWeightResult>> _getBomsWithDifferentWeightAsync(ErpDatabaseContainer dbContext, CancellationToken cancellationToken)
        {
            // Null or empty filters are passed through unchanged, so their effect rests on the
            // stored routine. The status and paper type ids come from the two selection view
            // models.
            var results = await dbContext.GetBomsWithDifferentWeightAsync(BomId: BomId,
                CustomerId: CustomerId,
                ProductionQualityId: ProductionQualityId,
                Code: Code,
                Description: Description,
                BomStatusIds: BomStatusSelectionViewModel.SelectedIds,
                PaperTypeIds: PaperTypeSelectionViewModel.SelectedIds,
                DifferentGrammage: _getFilterByDifferentGrammage());

            return results;
        }

        public override async Task InitializeViewModel()
        {

        }

        public override Task OnCompleted()
        {
            // After a build, the header checkbox state and the update command are refreshed.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                NotifyPropertyChanged(nameof(AreAllItemsSelected));
                UpdateBomsCommand.RaiseCanExecuteChanged();
            });

            return base.OnCompleted();
        }

        public override bool ValidateFilter()
        {
            // Every filter combination, including no filters at all, is accepted.
            return true;
        }

        public override Task OnValidationTickElapsed()
        {
            UpdateBomsCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        private bool CanUpdateBoms()
        {
            // True only when at least one selected row has mismatching weights. For example, three
            // selected rows that all match give false, because only mismatching rows are written.
            if (Items.Any(x => x.IsSelected)) return Items.Any(x => x.IsSelected && !x.IsWeightMatching);

            return false;
        }

        private async Task UpdateBoms()
        {
            var dialogSettings = new MetroDialogSettings
            {
                AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                NegativeButtonText = Resources.Default_Actions_No_Button_Text,
            };

            // The count in the title is the number of rows that will actually be written: selected
            // rows that mismatch. For 4 such rows the title ends with "(4)".
            var title = $"{App.Resources.GetByKey("BomRoutingMaterials.ShouldUpdateBom.Title.Label")} ({Items.Count(x => x.IsSelected && !x.IsWeightMatching)})";
            // With no Window set, the dialog opens on the application's main window. Any answer
            // other than Affirmative, including dismissing the dialog, stops here.
            var result = await DialogManager.ShowMessageAsync((Window ?? System.Windows.Application.Current.MainWindow) as MetroWindow, Resources.Default_Messages_Warning_Label, title, MessageDialogStyle.AffirmativeAndNegative, dialogSettings);
            if (result != MessageDialogResult.Affirmative)
                return;

            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                // IsLoading is set and CanExecute raised before the work starts, so the command
                // state is refreshed while saving.
                IsLoading = true;
                UpdateBomsCommand.RaiseCanExecuteChanged();
            });

            var loader = await DialogManager.ShowProgressAsync((Window ?? System.Windows.Application.Current.MainWindow) as MetroWindow, string.Empty, string.Empty, false);
            loader.SetIndeterminate();

            await Task.Delay(200);

            // The rows are taken again after confirmation. They are the database rows, not the
            // wrappers, because _updateBoms writes from Item.CalculatedWeight.
            var selectedItems = Items.Where(x => x.IsSelected && !x.IsWeightMatching).Select(x => x.Item).ToList();

            await _updateBoms(selectedItems);

            // The loader is closed only after saving, including the report rebuild that
            // _updateBoms starts on success.
            await loader.CloseAsync();

            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = false;
                UpdateBomsCommand.RaiseCanExecuteChanged();
            });
        }

        /// <param name="selectedItems"></param>
        private async Task _updateBoms(List<GetBomsWithDifferentWeightResult> selectedItems)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The number of decimals comes from application settings. Math.Round accepts 0 to
                // 28 decimals and throws outside that range.
                var conaiWeightDecimalsNumber = Domain.Components.AppSettings.GetValue<int>("ManufacturingInformations.ConaiWeightDecimalsNumber");

                foreach (var item in selectedItems)
                {
                    // Only the first detail row of the BOM is updated. If the BOM has no detail
                    // row, FirstOrDefaultAsync returns null and the assignment on the next line
                    // throws.
                    var bomDetail = await dbContext.BomDetails.FirstOrDefaultAsync(x => x.BomId == item.BomId);
                    // Math.Round on decimal rounds halves to even. For example, 12.345 with 2
                    // decimals gives 12.34, and 12.355 gives 12.36.
                    bomDetail.ConaiWeight = Math.Round(item.CalculatedWeight, conaiWeightDecimalsNumber);

                    // The BOM's product is optional. When one exists, it gets the same rounded
                    // weight as the detail row.
                    var product = await dbContext.Boms.Where(x => x.Id == item.BomId).Select(x => x.Product).FirstOrDefaultAsync();
                    if (product != null)
                        product.ConaiWeight = Math.Round(item.CalculatedWeight, conaiWeightDecimalsNumber);
                }

                // All rows are saved in one SaveChangesAsync call, so the result is the total
                // number of changed entries. If nothing changed it is 0, the error notification is
                // shown, and the report is not rebuilt.
                var result = await dbContext.SaveChangesAsync();
                if (result > 0)
                    NotificationAlertManager.Send(Resources.Default_Messages_Save_Label, Resources.Boms_Notification_ConaiWeightRecalculated_Label, Success);

                else
                {
                    NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label, Resources.Default_Messages_SaveError_Snackbar, Error);
                    return;
                }
            }

            // This runs after the context is disposed and reloads the rows, so updated BOMs show
            // their new matching state.
            await BuildReport();
        }

        public async Task ClearFilters()
        {
            Code = null;
            Description = null;

            BomId = null;
            CustomerId = null;
            ProductionQualityId = null;

            BomStatusSelectionViewModel.SelectedIds.Clear();
            PaperTypeSelectionViewModel.SelectedIds.Clear();

            FilterByDifferentGrammage = 1;

            // Items are deselected before Items is cleared, so the header checkbox notification is
            // raised while the rows still exist.
            AreAllItemsSelected = false;

            Items.Clear();

            // The list control is dropped and Items emptied, so the view shows no rows until the
            // next build.
            DynamicList = null;

            // IsLoading is reset here, which would end a stuck loading state, and both commands
            // re-evaluate against the now empty list.
            if (IsLoading)
                Dispatcher.CurrentDispatcher.Invoke(() => IsLoading = false);

            ExportExcelCommand.RaiseCanExecuteChanged();
            UpdateBomsCommand.RaiseCanExecuteChanged();
        }
    }
}
