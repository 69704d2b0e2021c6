/*
 * Runs a filterable list of pallets, limited to the user's product groups, and the actions on its
 * selected rows: changing the deposit location, creating or adding to a transfer, massive unload,
 * confirming suspended pallets, printing or exporting labels, and an Excel export. Selection lives
 * in the IsSelected flag of each PalletItem in ItemsCollection. Every can-execute check and action
 * reads it. Commands are created lazily, and the selection-dependent ones are re-evaluated on each
 * validation tick. Most actions open a modal child window and, when it closes, rebuild the list or
 * refresh the affected rows. Database work mostly uses short-lived contexts, while Edit and Delete
 * use the inherited DbContext.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactions.DynaTransformationProductTransactions.TransformationProductTransactionsView;
using ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions.TransformationProductTransactionsView;
using ERP.Core.ViewModels.Pallets;
using ERP.Core.ViewModels.PalletsView;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using LinqKit;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Components;
using DynaConnect;
using DynaConnect.ZEBRA;
using ERP.Core.UserControls;
using ERP.Core.UserControls.PalletsView;
using ERP.Core.UserControls.Pallets;
using ERP.Core.ViewModels.Pallets;
using ERP.Core.ViewModels.PalletsView;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Core.Helpers;
using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels.PalletsViews
{
    /// <summary>
    /// Pallet list view model on top of the shared list base, which supplies ItemsCollection,
    /// DefaultWhereExpressions, BuildList, RefreshItem, DbContext and Window used throughout.
    /// </summary>
    public class PalletsViewListViewModel : BomsViews.BaseViewListViewModel<PalletItem>
    {
        #region Declarations

        /// <summary>
        /// Backing fields for the commands. Each command property builds its command on first read
        /// and then reuses it, so RaiseCanExecuteChanged in OnValidationTickElapsed reaches the
        /// same instance the view is bound to.
        /// </summary>
        private DelegateCommand _createOrAddToTransferCommand;
        private DelegateCommand _changeDepositLocationCommand;
        private DelegateCommand _massiveUnloadCommand;
        private DelegateCommand _openGhostLabelCommand;
        private DelegateCommand _printAllCommand;
        private DelegateCommand _manageSuspendedCommand;
        private DelegateCommand _exportPDFsCommand;
        /// <summary>
        /// Backing fields for the toolbar controls. The getters create the default controls only if
        /// nothing was assigned through the setters first.
        /// </summary>
        private UserControl _editableListActions;
        private UserControl _editableListSelectableActions;

        #endregion

        #region Properties

        /// <summary>
        /// The parameter is cast with "as int?", so any non-int parameter arrives as null. Only the
        /// selection decides whether the command can execute.
        /// </summary>
        public DelegateCommand CreateOrAddToTransferCommand => _createOrAddToTransferCommand ?? (_createOrAddToTransferCommand = new DelegateCommand(param => CreateOrAddToTransfer(param as int?), param => CanCreateOrAddToTransfer(param as int?)));

        public DelegateCommand ChangeDepositLocationCommand => _changeDepositLocationCommand ?? (_changeDepositLocationCommand = new DelegateCommand(param => ChangeDepositLocation(), param => CanChangeDepositLocation()));

        public DelegateCommand MassiveUnloadCommand => _massiveUnloadCommand ?? (_massiveUnloadCommand = new DelegateCommand(param => MassiveUnload(), param => CanMassiveUnload()));

        public DelegateCommand OpenGhostLabelCommand => _openGhostLabelCommand ?? (_openGhostLabelCommand = new DelegateCommand(param => OpenGhostLabel()));

        public DelegateCommand PrintAllCommand => _printAllCommand ?? (_printAllCommand = new DelegateCommand(param => PrintAll(), param => CanPrintAll()));

        /// <summary>
        /// No can-execute predicate is given, so the command is always enabled. A null parameter
        /// makes ManageSuspended fall back to the selected rows.
        /// </summary>
        public DelegateCommand ManageSuspendedCommand => _manageSuspendedCommand ?? (_manageSuspendedCommand = new DelegateCommand(param => ManageSuspended((PalletItem)param)));

        public DelegateCommand ExportPDFsCommand => _exportPDFsCommand ?? (_exportPDFsCommand = new DelegateCommand(param => ExportPDFs(), param => CanExportPDFs()));

        private PalletsViewFilterViewModel _palletsViewFilterViewModel;
        /// <summary>
        /// BuildList is handed to the filter view model as its callback, so applying filters
        /// reloads this list.
        /// </summary>
        public override BaseViewFilterViewModel<PalletItem> FilterViewModel => _palletsViewFilterViewModel ?? (_palletsViewFilterViewModel = new PalletsViewFilterViewModel(BuildList));
        public override UserControl EditableListActions
        {
            get
            {
                return _editableListActions ?? (_editableListActions = new PalletsEditableListActions());
            }
            set
            {
                _editableListActions = value;
                NotifyPropertyChanged(nameof(EditableListActions));
            }
        }
        public override UserControl EditableListSelectableActions
        {
            get
            {
                return _editableListSelectableActions ?? (_editableListSelectableActions = new PalletsEditableListSelectableActions());
            }
            set
            {
                _editableListSelectableActions = value;
                NotifyPropertyChanged(nameof(EditableListSelectableActions));
            }
        }

        /// <summary>
        /// The getter is true for an empty list, because All over no items returns true. The setter
        /// writes every row and then notifies. Toggling a single row does not raise this property's
        /// notification from here.
        /// </summary>
        public bool AreAllItemsSelected
        {
            get { return ItemsCollection.All(x => x.IsSelected); }
            set
            {
                foreach (var itemModel in ItemsCollection)
                {
                    itemModel.IsSelected = value;
                }
                NotifyPropertyChanged(nameof(AreAllItemsSelected));
            }
        }

        /// <summary>
        /// The setting is read from AppSettings on the first access and then cached for the
        /// lifetime of this instance.
        /// </summary>
        private bool? _isUDCDecimalNumberVisible;
        public bool IsUDCDecimalNumberVisible
        {
            get
            {
                if (!_isUDCDecimalNumberVisible.HasValue)
                    _isUDCDecimalNumberVisible = AppSettings.GetValue<bool>("DepositInformations.IsUDCDecimalNumberVisible");
                return _isUDCDecimalNumberVisible.Value;
            }
        }
        #endregion

        #region Constructors

        public PalletsViewListViewModel()
        {
            // When the user has product groups, only rows in those groups are shown. An empty
            // group list adds no filter, so every group stays visible.
            var productGroupIds = ERP.Core.Helpers.AuthenticationHelper.GetUserProductGroups();

            if (productGroupIds.Any())
                DefaultWhereExpressions.Add(entity => productGroupIds.Contains(entity.ProductGroupId));

            // Rows whose Sscc starts with "*" are excluded unless App.IsF1 is true.
            Expression<Func<PalletItem, bool>> whereF1 = entity => App.IsF1 || !entity.Sscc.StartsWith("*");

            DefaultWhereExpressions.Add(whereF1);

            // BuildList runs after both default filters are registered, so the first load already
            // applies them.
            BuildList();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Opens the ghost label finder in a fixed 700 by 700 modal window. The list is not
        /// reloaded afterwards.
        /// </summary>
        public void OpenGhostLabel()
        {
            var child = new Child(new PalletsGhostFinder() { DataContext = new PalletsGhostFinderViewModel() });
            child.SetStaticDimensions(700, 700);
            WindowsManager.OpenWindowDialog(child, Window, "Etichetta Fantasma");
        }

        /// <summary>
        /// Depends only on App.IsF1, not on the selection.
        /// </summary>
        public bool CanPrintAll()
        {
            return App.IsF1;
        }


        /// <summary>
        /// Opens the label export dialog in a 500 by 300 modal window. The current selection is not
        /// passed to it.
        /// </summary>
        public void PrintAll()
        {
            var child = new Child(new PalletLabelsExport() { DataContext = new PalletLabelsExportViewModel() });
            child.SetStaticDimensions(500, 300);
            WindowsManager.OpenWindowDialog(child, Window, "PDF");
        }

        /// <summary>
        /// True only when the selected rows share exactly one DepositId. For example, three
        /// selected rows on deposits 4, 4, 4 form one group, so the result is true. Deposits 4, 4,
        /// 7 form two groups, so it is false. No selection gives zero groups, so it is false.
        /// </summary>
        public bool CanChangeDepositLocation()
        {
            return ItemsCollection.Where(x => x.IsSelected).GroupBy(x => x.DepositId).ToList().Count == 1;
        }

        public void ChangeDepositLocation()
        {
            // Passes the selected ids and their common DepositId. First relies on the can-execute
            // check having ensured at least one selected row.
            Child child = new Child(new PalletsChangeDepositLocation(ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList(), ItemsCollection.Where(x => x.IsSelected).Select(x => x.DepositId).First()));
            child.SetStaticDimensions(300, 200);
            child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            child.WindowState = WindowState.Normal;
            // When the dialog closes, each selected row is refreshed in turn. ToList snapshots the
            // selection before the awaits.
            WindowsManager.OpenWindowDialog(child, Window, App.Resources.GetByKey("DepositLocations.DepositLocationEdit.Title.Text"), async () =>
            {
                foreach (var item in ItemsCollection.Where(x => x.IsSelected).ToList())
                {
                    await RefreshItem(item);
                }
            });
        }

        /// <summary>
        /// Any selected row that has already been downloaded disables the command. Otherwise the
        /// single-deposit rule applies. With nothing selected, All is true on the empty set, but
        /// zero groups still gives false.
        /// </summary>
        public bool CanCreateOrAddToTransfer(int? param)
        {
            if (ItemsCollection.Where(x => x.IsSelected).All(x => !x.HasBeenDownloaded))
                return ItemsCollection.Where(x => x.IsSelected).GroupBy(x => x.DepositId).ToList().Count == 1;
            return false;
        }
        public async Task CreateOrAddToTransfer(int? param)
        {
            // Only the ids of the selected rows are used. The rows are then reloaded from the
            // views database, so the transfer dialog gets current values. Ids no longer found in
            // PalletsEditableList drop out.
            var selectedPalletIds = ItemsCollection.Where(x => x.IsSelected).ToList();

            using (var viewsDbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                var palletIds = selectedPalletIds.Select(x => x.Id).ToList();
                selectedPalletIds = await viewsDbContext.PalletsEditableList.Where(x => palletIds.Contains(x.Id)).ToListAsync();
            }

            var palletTransfersManagementViewModel = new PalletTransfersManagementViewModel(selectedPalletIds);
            Child child = new Child(new PalletTransfersManagement() { DataContext = palletTransfersManagementViewModel });
            child.SetStaticDimensions(650, 700);
            child.ShowMaxRestoreButton = false;
            child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            child.WindowState = WindowState.Normal;
            // The whole list is rebuilt when the transfer dialog closes.
            WindowsManager.OpenWindowDialog(child, Window, Resources.PalletsViewList_AddToTransfer_Label, () =>
            {
                BuildList();
            });
        }

        /// <summary>
        /// Requires at least one selected row, and no selected row may be downloaded or suspended.
        /// </summary>
        public bool CanMassiveUnload()
        {
            var selectedItems = ItemsCollection.Where(x => x.IsSelected).ToList();

            if (selectedItems.Any())
                return selectedItems.All(x => !x.HasBeenDownloaded && !x.IsSuspended);

            return false;
        }
        public void MassiveUnload()
        {
            // The dialog's view model receives the selected rows and later exposes the ids of the
            // transactions it created and the transaction type it used.
            var vm = new PalletsMassiveUnloadViewModel(ItemsCollection.Where(x => x.IsSelected).ToList());
            Child child = new Child(new PalletsMassiveUnload() { DataContext = vm });
            child.SetStaticDimensions(450, 350);
            child.ShowMaxRestoreButton = false;
            child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            child.WindowState = WindowState.Normal;
            WindowsManager.OpenWindowDialog(child, Window, "PalletsViewList.MassiveUnload.Label", () =>
            {
                // If the dialog created no transactions, for example because it was closed without
                // unloading, nothing else happens.
                var createdProductTransactionIds = vm.CreatedProductTransactionIds;

                if (!createdProductTransactionIds.Any())
                    return;

                BuildList();

                // Opens a maximized, non-modal list of the new transformation transactions.
                // Filterable fields are cleared, the page limit is set to 0, and the only extra
                // filter is the set of created ids. The window title is the transaction type's
                // description.
                using (var transactionTypeModel = new DynaTransactionTypeModel(vm.TransactionTypeId.Value, DbContext))
                {
                    var transformationProductTransactionsViewList = new TransformationProductTransactionsViewList();
                    var firstListViewModel = transformationProductTransactionsViewList.DataContext as TransformationProductTransactionsViewListViewModel;
                    firstListViewModel.TransactionTypeModel = transactionTypeModel;
                    firstListViewModel.FilterViewModel.FilterableFields.Clear();
                    firstListViewModel.SetPageLimit(0);
                    firstListViewModel.DefaultWhereExpressions.Add(x => createdProductTransactionIds.Contains(x.Id));
                    firstListViewModel.BuildList();

                    WindowsManager.OpenWindow(new Child(UserControls.ApplicationFunctionalities.ContentPresenterTemplate
                    .BuildContentPresenterTemplate(transformationProductTransactionsViewList))
                    { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, transactionTypeModel.Entity.Description);
                }
            });
        }

        /// <summary>
        /// A row passed as the command parameter takes precedence. Otherwise all selected rows are
        /// used. With neither, the method returns without asking.
        /// </summary>
        private async Task ManageSuspended(PalletItem selectedPalletItem)
        {
            var palletItems = new List<PalletItem>();

            if (selectedPalletItem != null)
            {
                palletItems.Add(selectedPalletItem);
            }
            else
            {
                palletItems.AddRange(ItemsCollection.Where(x => x.IsSelected));
            }

            if (palletItems.Any())
            {
                var confirmDialogText = App.Resources.GetByKey("Dialogs.AreYouSure.Message.Text");

                // Cancelling the dialog counts as a negative answer, so nothing is changed.
                var dialogSettings = new MetroDialogSettings
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                    DialogResultOnCancel = MessageDialogResult.Negative
                };

                var result = await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MetroWindow, confirmDialogText, string.Empty, MessageDialogStyle.AffirmativeAndNegative, dialogSettings);

                if (result == MessageDialogResult.Affirmative)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Ids are de-duplicated. Only pallets that are neither deleted nor
                        // downloaded are loaded, together with the transaction type and product
                        // chain that the suspension check and ConfirmPallet use.
                        var palletIds = palletItems.Select(x => x.Id).Distinct().ToList();
                        var pallets = await dbContext.Pallets
                            .Where(x => palletIds.Contains(x.Id) && !x.IsDeleted && !x.HasBeenDownloaded)
                            .Include(x => x.InboundProductTransactionRow.ProductTransaction.TransactionType)
                            .Include(x => x.Product.ProductGroup.Material)
                            .ToListAsync();

                        // Pallets that are not suspended are refreshed directly. Suspended ones
                        // are refreshed only if their transaction type has the transformation
                        // treatment and ConfirmPallet succeeds. Otherwise they are skipped without
                        // a refresh.
                        foreach (Pallet pallet in pallets)
                        {
                            // First always finds a match, because the loaded pallets were queried
                            // by ids taken from palletItems.
                            var palletItem = palletItems.First(x => x.Id == pallet.Id);

                            if (pallet.InboundProductTransactionRow.IsSuspended)
                            {
                                if (pallet.InboundProductTransactionRow.ProductTransaction.TransactionType.TreatmentId != DynaTransactionTypeModel.TransformationTreatmentId)
                                    continue;

                                if (!await TransformationHelpers.ConfirmPallet(pallet, dbContext))
                                    continue;
                            }

                            await RefreshItem(palletItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enabled when at least one row is selected.
        /// </summary>
        public bool CanExportPDFs()
        {
            return ItemsCollection.Any(x => x.IsSelected);
        }

        public async Task ExportPDFs()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading is turned on for this context, so navigation properties reached
                // later through it are loaded on access.
                dbContext.Configuration.LazyLoadingEnabled = true;

                List<string> files = new List<string>();

                // The default class for external printing requests. It changes only if the user
                // picks Pdf in the dialog below.
                DrDataTransferClass drDataTransferClass = DrDataTransferClass.PalletExternalPrintRequired;

                List<PalletItem> specialPallets = ItemsCollection.Where(x => x.IsSelected && x.IsExternalLabelPrinting).ToList();

                // When any selected pallet uses external label printing, the user sees one line
                // per pallet, as "Sscc | group - code - description". Pressing the Pdf
                // (affirmative) button switches the request class to PalletExternalPrintRequired2.
                // The print button keeps the default.
                if (specialPallets.Any())
                {
                    string pdfSelection;
                    string palletText = Resources.PalletsView_PalletsNeedPrintingRequest_Text + ":\n\n";

                    foreach (PalletItem palletItem in specialPallets)
                    {
                        palletText += palletItem.Sscc + " | " + palletItem.ProductGroupDescription + " - " + palletItem.ProductCode + " - " + palletItem.ProductDescription1 + "\n";
                    }

                    var dialogSettings = new MetroDialogSettings { AffirmativeButtonText = "Pdf", NegativeButtonText = Resources.Default_Tooltips_Print_Text };

                    var result = await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MetroWindow, Resources.Entities_BomDetail_Properties_LabelType_Label, palletText, MessageDialogStyle.AffirmativeAndNegative, dialogSettings);
                    pdfSelection = result.ToString();

                    if (pdfSelection == "Affirmative")
                    {
                        drDataTransferClass = DrDataTransferClass.PalletExternalPrintRequired2;
                    }
                }

                // A progress dialog that cannot be cancelled and shows no percentage stays open
                // while the pallets are processed.
                var loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty, false);
                loader.SetIndeterminate();

                try
                {
                    // Each selected pallet takes one route. External-label pallets get a sync log
                    // entry with the chosen class. If the connection is up and the product group
                    // allows it, a ZEBRA print request is sent with a notification per pallet.
                    // Otherwise a PDF is generated and its path collected.
                    foreach (PalletItem pallet in ItemsCollection.Where(x => x.IsSelected))
                    {
                        if (pallet.IsExternalLabelPrinting)
                        {
                            SyncDataLog.Write(dbContext, drDataTransferClass, pallet.Id, null);
                        }
                        else if (BaseHelper.IsConnected && BaseHelper.CanPrintLabel(pallet.ProductGroupCode))
                        {
                            DynaConnectivityHelper.Request(dbContext, AuthenticationHelper.CurrentUser.Id, "ZEBRA#PrintLabelSingle", pallet.Id);
                            NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Pallet.Properties.PrintRequested.Label"), string.Empty, NotificationType.Success, "");
                        }
                        else
                        {
                            // PDF format print

                            PalletModel palletModel = new PalletModel(pallet.Id, dbContext);

                            var exporter = new PdfExporter<ProductTransactionRowPallet>();

                            // On this customized branch the exporter gets the pallet row wrapped
                            // in a nested list. Otherwise it gets the single model.
                            if (CustomizedCode.IsMilalor())
                            {
                                exporter.DataSource = new List<List<DynaInboundProductTransactionRowPalletModel>>() { new List<DynaInboundProductTransactionRowPalletModel>() { palletModel.ProductTransactionRowPalletModel } };
                            }
                            else
                            {
                                exporter.DataSource = palletModel.ProductTransactionRowPalletModel;
                            }

                            Progress<int> progress = new Progress<int>();
                            // The PDF layout is chosen from the production order row id and the
                            // product id of the pallet's transaction row.
                            string file = await Exporter.ExportTask(exporter, CustomizedCode.GetProductTransactionRowPalletCustomizedPdfType(palletModel.ProductTransactionRowPalletModel.Entity.ProductTransactionRow.ProductionOrderRowId, palletModel.ProductTransactionRowPalletModel.Entity.ProductTransactionRow.ProductId), progress: progress);

                            files.Add(file);
                        }

                        // The pallet is marked as printed on this context after whichever route it
                        // took. The flags are stored by the SaveChanges call that follows the
                        // loop, which also runs after the catch.
                        dbContext.Pallets.First(x => x.Id == pallet.Id).HasBeenPrinted = true;
                    }

                    // One summary notification is sent for the external printing requests.
                    if (specialPallets != null && specialPallets.Any())
                    {
                        NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Pallet.Properties.PrintRequested.Label"), string.Empty, NotificationType.Success, "");
                    }
                }
                catch (Exception exception) { await loader.CloseAsync(); }
                await loader.CloseAsync();

                dbContext.SaveChanges();

                // All generated PDFs are opened after saving.
                if (files != null && files.Any())
                    ProcessExtensions.StartAll(files);
            }
        }

        /// <summary>
        /// Re-raises CanExecuteChanged for the commands that have predicates, because their state
        /// depends on the selection and on App.IsF1. OpenGhostLabel and ManageSuspended have no
        /// predicate and are left out.
        /// </summary>
        public async override Task OnValidationTickElapsed()
        {
            ChangeDepositLocationCommand.RaiseCanExecuteChanged();
            CreateOrAddToTransferCommand.RaiseCanExecuteChanged();

            MassiveUnloadCommand.RaiseCanExecuteChanged();

            PrintAllCommand.RaiseCanExecuteChanged();
            ExportPDFsCommand.RaiseCanExecuteChanged();

            await base.OnValidationTickElapsed();
        }

        #endregion

        #region Base methods

        /// <summary>
        /// Adding pallets from this list is disabled: CanAdd is false and Add does nothing.
        /// </summary>
        public override bool CanAdd(object param)
        {
            return false;
        }

        public override void Add(object param)
        {
        }

        public override void Edit(PalletItem PalletItem)
        {
            // Opens the pallet view on a model loaded through the inherited DbContext with the
            // default includes. The inherited DbContext is set to null when that window closes.
            using (var vm = new PalletModel(PalletItem.Id, DbContext, PalletModel.DefaultIncludes))
            {
                WindowsManager.OpenWindow(new ViewWindow(new PalletView(null, vm)), "Pallets.PalletView.Title.Label", () =>
                {
                    DbContext = null;
                });
            }
        }

        /// <summary>
        /// Viewing opens the same window as editing.
        /// </summary>
        public override void View(PalletItem PalletItem)
        {
            Edit(PalletItem);
        }

        public override void Undock(object param)
        {
            // Opens a separate maximized window hosting a new pallet list. Its title is passed as
            // a resource key.
            WindowsManager.OpenWindow(new Child(UserControls.ApplicationFunctionalities.ContentPresenterTemplate
                .BuildContentPresenterTemplate(new UserControls.PalletsView.PalletsViewList()))
            { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.Pallets.Text");
        }

        /// <summary>
        /// Delegates to PalletModel.Delete using the inherited DbContext and returns its result.
        /// </summary>
        public override bool Delete(int id)
        {
            using (var vm = new PalletModel())
            {
                return vm.Delete(id, DbContext);
            }
        }

        public override void Export()
        {
            // Exports the rows currently loaded, sorted by Sscc. PageLimit is set to the row
            // count, so the export page holds all of them.
            var pageModel = new PalletsViewExportViewModel(new ObservableCollection<PalletItem>(ItemsCollection.ToList().OrderBy(x => x.Sscc)));
            pageModel.PageLimit = ItemsCollection.Count();
            var window = new BaseViewExportWindow(pageModel);
            WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
        }

        #endregion
    }
}
