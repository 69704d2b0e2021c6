/*
 * Lists pallets whose product group requires quality control and lets the user mark them suitable
 * or unsuitable, one at a time or in bulk. Each mark writes a configured status id to the pallet,
 * saves, then refreshes that row. Per-pallet additional fields can be edited and then copied to
 * sibling pallets that share the same inbound transaction row. Selected pallets can also be sent
 * to a transfer dialog, exported as a quality PDF, or exported to a spreadsheet with their
 * additional fields merged in. Command enablement depends on the rows' IsSelected flags, which the
 * base class's validation tick re-checks.
 */
namespace ERP.Core.ViewModels.PalletsQualityControls
{
    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities;
    using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using ERP.Core.UserControls.PalletsQualityControls;
    using ERP.Core.UserControls.PalletsView;
    using ERP.Core.ViewModels.AdditionalFields;
    using ERP.Core.ViewModels.BomsViews;
    using ERP.Core.ViewModels.Pallets;
    using ERP.Core.ViewModels.PalletsView;
    using ERP.Database;
    using ERP.Database.Views;
    using ERP.Domain.Components.Exporter;
    using ERP.Domain.Components.Exporter.FormatExporter;
    using ERP.Domain.Utilities.Pdf;
    using MahApps.Metro.Controls.Dialogs;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;

    using ERP.Domain.Components;
    using ERP.Core.Properties;
    using ERP.Domain.ComboBoxItems;
    using System.ComponentModel;
    using ERP.Domain.Utilities;

    /// <summary>
    /// The base list supplies ItemsCollection, DbContext, ViewsDbContext, BuildList and the default
    /// filter expressions used below.
    /// </summary>
    public class PalletsQualityControlsViewListViewModel : BaseViewListViewModel<PalletItem>
    {
        private DelegateCommand _suitablePalletCommand;
        private DelegateCommand _bulkSetQControlCommand;
        private DelegateCommand _unsuitablePalletCommand;
        private DelegateCommand _exportQualityDocCommand;
        private DelegateCommand _createOrAddToTransferCommand;
        /// <summary>
        /// Backing value for SelectAll; it is not kept in sync when rows are selected one by one.
        /// </summary>
        private bool _selectAll;
        private PalletsQualityControlsViewFilterViewModel _palletsQualityControlsViewFilterViewModel;
        private UserControl _editableListSelectableActions;

        /// <summary>
        /// Commands are created lazily on first read and cached, so the same instance receives
        /// every RaiseCanExecuteChanged call.
        /// </summary>
        public DelegateCommand SuitablePalletCommand
        {
            get
            {
                return this._suitablePalletCommand ?? (this._suitablePalletCommand = new DelegateCommand(
 (param) =>
 {
     this.ValidatePallet((PalletItem)param, true);
 }));
            }
        }

        public DelegateCommand BulkSetQControlCommand
        {
            get
            {
                return this._bulkSetQControlCommand ?? (this._bulkSetQControlCommand = new DelegateCommand(
 (param) =>
 {
     // The parameter arrives as a string, so "true" marks pallets suitable and any other non-null
     // string marks them unsuitable.
     this.BulkSetQControl((string)param);
 }, (param) =>
 {
     return this.CanBulkSetQControl();
 }));
            }
        }

        public DelegateCommand UnsuitablePalletCommand
        {
            get
            {
                return this._unsuitablePalletCommand ?? (this._unsuitablePalletCommand = new DelegateCommand(
 (param) =>
 {
     this.ValidatePallet((PalletItem)param, false);
 }));
            }
        }

        public DelegateCommand ExportQualityDocCommand
        {
            get
            {
                return this._exportQualityDocCommand ?? (this._exportQualityDocCommand = new DelegateCommand(
 (param) =>
 {
     this.ExportQualityDoc(param);
 }));
            }
        }

        public DelegateCommand CreateOrAddToTransferCommand
        {
            get
            {
                return this._createOrAddToTransferCommand ?? (this._createOrAddToTransferCommand = new DelegateCommand(
 (param) =>
 {
     // A parameter that is not an int becomes null; neither handler reads it.
     this.CreateOrAddToTransfer(param as int?);
 }, (param) =>
 {
     return this.CanCreateOrAddToTransfer(param as int?);
 }));
            }
        }

        /// <summary>
        /// Setting this pushes the value onto every loaded row and then raises the notification, so
        /// the header checkbox and the rows change together.
        /// </summary>
        public bool SelectAll
        {
            get
            {
                return this._selectAll;
            }

            set
            {
                this._selectAll = value;
                foreach (var item in this.ItemsCollection)
                {
                    item.IsSelected = this._selectAll;
                }

                this.NotifyPropertyChanged(nameof(this.SelectAll));
            }
        }

        public override BaseViewFilterViewModel<PalletItem> FilterViewModel
        {
            get
            {
                // BuildList is passed as the callback, so a change in the filter reloads this
                // list.
                return this._palletsQualityControlsViewFilterViewModel ?? (this._palletsQualityControlsViewFilterViewModel = new PalletsQualityControlsViewFilterViewModel(this.BuildList));
            }
        }

        public override UserControl EditableListSelectableActions
        {
            get
            {
                return this._editableListSelectableActions ?? (this._editableListSelectableActions = new PalletsQualityControlsViewListActions(this));
            }
        }

        public PalletsQualityControlsViewListViewModel()
            : base()
        {
            // The ids are read once, when the view model is built. They cover groups flagged
            // IsCQNeeded whose material is not a finished good. The query result is materialised
            // into a list so that the expression below sends a fixed set of ids to the database.
            var isCQNeededIds = DbContext.ProductGroups.Where(x => x.IsCQNeeded && x.Material.ProductTypeId != ProductGroupProductTypes.FinishedGood).Select(x => x.Id).ToList();
            // Added before the first BuildList call, so every load and every filter result is
            // limited to these product groups.
            this.DefaultWhereExpressions.Add(x => isCQNeededIds.Contains(x.ProductGroupId));
            this.IsSelectable = true;
            this.BuildList();
        }

        /// <summary>
        /// Returns false, so the base add action is not enabled for this list.
        /// </summary>
        public override bool CanAdd(object param)
        {
            return false;
        }

        public override void Add(object param)
        {
        }

        public override void Edit(PalletItem viewItem)
        {
        }

        /// <summary>
        /// Opens a fresh, maximized copy of the view in its own window; the resource key is passed
        /// as the window title.
        /// </summary>
        public override void Undock(object param)
        {
            var child = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new PalletsQualityControlsView()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.PalletsQualityControls.Text");
        }

        /// <summary>
        /// The command predicates read the current selection, so they are re-evaluated on each tick
        /// so that buttons follow checkbox changes.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            this.SuitablePalletCommand.RaiseCanExecuteChanged();
            this.UnsuitablePalletCommand.RaiseCanExecuteChanged();
            this.ExportQualityDocCommand.RaiseCanExecuteChanged();
            this.BulkSetQControlCommand.RaiseCanExecuteChanged();
            this.CreateOrAddToTransferCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Enabled while at least one loaded row is ticked.
        /// </summary>
        public bool CanBulkSetQControl()
        {
            return this.ItemsCollection.Any(x => x.IsSelected);
        }

        public async Task BulkSetQControl(string isSuitable)
        {
            if (isSuitable == null)
            {
                return;
            }

            // The selected rows are copied first because ValidatePallet clears IsSelected and
            // refreshes rows, which would change a live Where enumeration.
            foreach (var pallet in this.ItemsCollection.Where(x => x.IsSelected).ToList())
            {
                // Pallets are updated one after another, each with its own save and refresh.
                await ValidatePallet(pallet, isSuitable == "true");
            }

            // Clears any row still ticked and resets the header checkbox.
            this.SelectAll = false;
        }

        /// <summary>
        /// The pallet is loaded from this view model's shared DbContext, so the save below also
        /// commits any other pending changes in that context.
        /// </summary>
        public async Task ValidatePallet(PalletItem palletItem, bool suitable = false)
        {
            try
            {
                if (palletItem == null)
                {
                    return;
                }

                var pallet = this.DbContext.Pallets.Where(x => x.Id == palletItem.Id).FirstOrDefault();

                if (suitable)
                {
                    // The status ids come from application settings rather than constants, so a
                    // different database only needs a different setting.
                    var cQControlId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletQualityStatus:Suitable");

                    pallet.CQControlId = cQControlId;
                }
                else
                {
                    var cQControlId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletQualityStatus:Unsuitable");

                    pallet.CQControlId = cQControlId;
                }

                await this.DbContext.SaveChangesAsync();
                // Unticked only after a successful save, so a row that failed stays selected.
                palletItem.IsSelected = false;
                await this.RefreshItem(palletItem);
            }
            catch (Exception)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
            }
        }

        /// <summary>
        /// Only the null check uses the parameter. For a non-null id the answer is whether any
        /// non-deleted field definition exists for the Pallet entity.
        /// </summary>
        public override bool CanOpenAdditionalFields(int? param)
        {
            if (param == null)
            {
                return false;
            }

            using (var context = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // A short-lived context with AsNoTracking keeps this frequently polled check out
                // of the shared context.
                return context.AdditionalFieldDefinitions
                              .Where(x => !x.IsDeleted && x.Table.EntityName == typeof(Pallet).Name)
                              .AsNoTracking()
                              .Any();
            }
        }

        /// <summary>
        /// A dedicated context and pallet model are created here, so the additional-field edits and
        /// their save stay separate from the list's DbContext.
        /// </summary>
        public override void OpenAdditionalFieldsCommandAction(int? param)
        {
            if (param != null)
            {
                using (var dbContext = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                using (var palletModel = new PalletModel(param.Value, dbContext, PalletModel.DefaultIncludes))
                {
                    // The product group code is passed as customPrefix to
                    // AdditionalFieldsViewModel.
                    var includeRelatedEntities = palletModel.Product.ProductGroup.Code;

                    var dataContext = new AdditionalFieldsViewModel<Pallet, PalletModel>(dbContext.AdditionalFieldDefinitions, dbContext.AdditionalFields, palletModel, customPrefix: includeRelatedEntities);

                    var window = new AdditionalFieldsWindow(dataContext) { Width = 350, WindowStartupLocation = WindowStartupLocation.CenterScreen };

                    // The callback runs when the dialog closes. It saves only when the view model
                    // reports no validation errors, and otherwise discards the edits without a
                    // message.
                    WindowsManager.OpenWindowDialogNoDispose(window, Properties.Resources.AdditionalFields_InlineEditableList_Title_Label, () =>
                    {
                        if (!dataContext.HasErrors)
                        {
                            dbContext.SaveChanges();

                            // The check looks for non-deleted, not-downloaded pallets on the same
                            // production order row. The copy itself selects siblings by inbound
                            // transaction row.
                            if (dbContext.Pallets.Any(x => x.ProductionOrderRowId == palletModel.Entity.ProductionOrderRowId && !x.IsDeleted && !x.HasBeenDownloaded))
                            {
                                // The first prompt asks whether to update other pallets at all.
                                // Any answer other than Yes stops here, after the edited pallet
                                // has already been saved.
                                var updatePallets = MessageBox.Show(Properties.Resources.Entities_FinishedPalletQualityControl_Properties_UpdatePallets_Label, "", MessageBoxButton.YesNo);

                                if (updatePallets != MessageBoxResult.Yes)
                                {
                                    return;
                                }

                                var overwritePallets = MessageBox.Show(Properties.Resources.Entities_FinishedPalletQualityControl_Properties_OverwritePallets_Label, "", MessageBoxButton.YesNo);

                                // The second prompt picks the mode: Yes replaces existing sibling
                                // fields, while No fills only siblings that have none.
                                switch (overwritePallets)
                                {
                                    case MessageBoxResult.Yes:
                                        _copyToSiblings(palletModel, dbContext, overwrite: true);
                                        break;
                                    case MessageBoxResult.No:
                                        _copyToSiblings(palletModel, dbContext, overwrite: false);
                                        break;
                                }
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Runs synchronously despite async void, since nothing inside is awaited. Errors are
        /// caught below so that they cannot escape to the dispatcher.
        /// </summary>
        private async void _copyToSiblings(PalletModel palletIdToAvoid, ErpDatabaseContainer dbContext, bool overwrite)
        {
            try
            {
                // Siblings are the other pallets on the same inbound transaction row that are
                // neither deleted nor downloaded. Only their ids are loaded.
                var allPallets = dbContext.Pallets.Where(x => x.Id != palletIdToAvoid.Entity.Id && x.InboundProductTransactionRowId == palletIdToAvoid.Entity.InboundProductTransactionRowId && !x.IsDeleted && !x.HasBeenDownloaded).Select(x => x.Id).ToList();

                if (allPallets.Any())
                {
                    // IsLoading is set through the main window dispatcher so that bound UI sees
                    // the change on its own thread. The step is skipped when there is no main
                    // window.
                    if (Application.Current.MainWindow != null)
                    {
                        Application.Current.MainWindow.Dispatcher.Invoke(() =>
                        {
                            IsLoading = true;
                        });
                    }

                    // The source values are the edited pallet's live fields on the "Pallets"
                    // table, loaded together with their definitions.
                    var additionalFieldsOfPallet = dbContext.AdditionalFields
                                                            .Include(nameof(AdditionalField.AdditionalFieldDefinition))
                                                            .Where(x => x.RecordId == palletIdToAvoid.Entity.Id && x.AdditionalFieldDefinition.Table.Name == "Pallets" && !x.IsDeleted)
                                                            .ToList();
                    if (additionalFieldsOfPallet?.Any() ?? false)
                    {
                        MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources
                                                                     .GetByKey("FinishedPalletQualityControl.SnackBar.CopyingToSiblings.Label"));

                        foreach (var palletId in allPallets)
                        {
                            // A field defined as "Lote_de_Produccion" does not count here. For
                            // example, with overwrite false, a sibling holding only that field
                            // still counts as empty and is filled.
                            var alreadyHasAdditionalFields = dbContext.AdditionalFields.Any(y => !y.IsDeleted && y.RecordId == palletId && y.AdditionalFieldDefinition.Table.Name == "Pallets" && y.AdditionalFieldDefinition.Name != "Lote_de_Produccion");
                            // Either no existing fields (as counted above) or overwrite mode leads
                            // to a full replacement. Otherwise the sibling is left untouched.
                            if (!alreadyHasAdditionalFields || overwrite)
                            {
                                // All of the sibling's pallet fields are removed, including
                                // "Lote_de_Produccion", before the copies are added. This way no
                                // definition ends up with two values.
                                dbContext.AdditionalFields.RemoveRange(
                                                               dbContext.AdditionalFields.Where(y => !y.IsDeleted && y.RecordId == palletId && y.AdditionalFieldDefinition.Table.Name == "Pallets")
                                                          );

                                foreach (var additionalField in additionalFieldsOfPallet)
                                {
                                    var newAdditionalField = new AdditionalField();
                                    newAdditionalField.AdditionalFieldDefinitionId = additionalField.AdditionalFieldDefinitionId;
                                    newAdditionalField.RecordId = palletId;
                                    newAdditionalField.IsDeleted = false;
                                    newAdditionalField.Value = additionalField.Value;
                                    dbContext.AdditionalFields.Add(newAdditionalField);
                                }
                            }
                        }
                        // One save covers every sibling, so a failure rolls back none of it in
                        // memory and shows the error snackbar.
                        dbContext.SaveChanges();

                        MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources
                                                                     .GetByKey("FinishedPalletQualityControl.SnackBar.Done.Label"));
                    }
                    // When the source pallet has no fields, nothing is copied, but the loading
                    // flag is still cleared here.
                    if (Application.Current.MainWindow != null)
                    {
                        Application.Current.MainWindow.Dispatcher.Invoke(() =>
                        {
                            IsLoading = false;
                        });
                    }
                }
            }
            catch (Exception)
            {
                // IsLoading is cleared on failure too, so the list does not stay stuck in its busy
                // state.
                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources
                                                             .GetByKey("FinishedPalletQualityControl.SnackBar.Errors.Label"));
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
        /// Needs the selection to be all not downloaded, on exactly one deposit and with exactly
        /// one quality status. With nothing selected, All is true but there are zero groups, so the
        /// result is false. For example, two pallets on deposits 3 and 4 give two groups and
        /// disable the command.
        /// </summary>
        public bool CanCreateOrAddToTransfer(int? param)
        {
            if (ItemsCollection.Where(x => x.IsSelected).All(x => !x.HasBeenDownloaded) &&
                ItemsCollection.Where(x => x.IsSelected).ToList().GroupBy(x => x.DepositId).Count() == 1 &&
                ItemsCollection.Where(x => x.IsSelected).ToList().GroupBy(x => x.CQControlId).Count() == 1
                )
                return true;

            return false;
        }

        public async Task CreateOrAddToTransfer(int? param)
        {
            // The selected rows are handed to the transfer view model as they are; the parameter
            // is not used.
            var pallets = ItemsCollection.Where(x => x.IsSelected).ToList();

            var palletTransfersManagementVm = new PalletTransfersManagementViewModel(pallets);

            var palletTransfersManagement = new PalletTransfersManagement()
            {
                DataContext = palletTransfersManagementVm
            };

            Child child = new Child(palletTransfersManagement);
            child.SetStaticDimensions(650, 700);
            child.ShowMaxRestoreButton = false;
            child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            child.WindowState = WindowState.Normal;

            WindowsManager.OpenWindowDialog(
                childWindow: child,
                owner: Window,
                nameResourceKey: Properties.Resources.PalletsViewList_AddToTransfer_Label,
                onClosed: async () =>
                {
                    // The list is rebuilt after the dialog closes, so rows moved by a transfer
                    // show their new state.
                    BuildList();
                });
        }

        /// <summary>
        /// Only a PalletItem parameter starts an export; anything else, including null, does
        /// nothing.
        /// </summary>
        public async Task ExportQualityDoc(object param)
        {
            if (param == null)
            {
                return;
            }

            // The indeterminate progress dialog stays open until the export finishes. Export
            // errors are caught inside, so it is always closed.
            if (param is PalletItem)
            {
                var loader = await DialogManager.ShowProgressAsync(System.Windows.Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, string.Empty, string.Empty, false);
                loader.SetIndeterminate();

                await _exportQualityDocument((param as PalletItem).Id, this.DbContext, false, false);

                await loader?.CloseAsync();
            }
        }

        /// <summary>
        /// The document is built from a PalletModel loaded through the given context using the
        /// default includes.
        /// </summary>
        private async Task _exportQualityDocument(int palletId, ErpDatabaseContainer sourceDbContext, bool sendableCopy = false, bool shouldSeePrice = false, Action<string> callback = null)
        {
            try
            {
                // The exporter takes a list of models, so this single pallet still goes in as a
                // one-item list.
                var copies = new List<PalletModel>()
                {
                    new PalletModel(palletId, sourceDbContext, PalletModel.DefaultIncludes),
                };

                var qualityDocumentGenericExporter = new PdfExporter<Pallet>()
                {
                    DataSource = copies,
                };

                var fileCreated = string.Empty;

                // The template is the first one whose type item is named "QualityDocument", and
                // the model is disposed when the export ends.
                using (PdfTemplateModel pdfTemplateModel = new PdfTemplateModel(
                    sourceDbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "QualityDocument")))
                {
                    // The output is written under the base path of the
                    // "OutboundProductTransaction" attachment type, or with a null path when that
                    // type is missing.
                    var attachmentTypeInfo = sourceDbContext.AttachmentTypes.FirstOrDefault(x => x.Name == "OutboundProductTransaction");

                    fileCreated = await Exporter.ExportTask(qualityDocumentGenericExporter, pdfTemplateModel, attachmentTypeInfo?.AbsoluteBasePath, null, new Progress<int>(), false, true);

                }

                // Page numbering uses the number of copies, which is 1 here.
                PdfUtils.SetPageNumbers(fileCreated, copies.Count(), App.Resources);

                foreach (var copy in copies)
                {
                    copy.Dispose();
                }

                // The file is opened with the system's default program for its type.
                Process.Start(fileCreated);
            }
            catch (Exception)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
            }
        }

        /// <summary>
        /// The progress dialog is shown before the query, and it is closed on both the success path
        /// and the failure path.
        /// </summary>
        public override async void Export()
        {
            var loader = await DialogManager.ShowProgressAsync(System.Windows.Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, string.Empty, string.Empty, false);
            loader.SetIndeterminate();

            try
            {

                // Covers every loaded row, not just selected ones, so the spreadsheet matches the
                // visible list.
                var palletIds = this.ItemsCollection.Select(x => x.Id).ToList();

                var palletQualityControlAdditionalFieldsItems = await
                            ViewsDbContext.PalletQualityControlAdditionalFieldsEditableList.Where(x => palletIds.Contains(x.PalletId))
                                  .AsNoTracking()
                                  .ToListAsync();
                // Keys and descriptions are prefixed with the entity name. For example, entity
                // "Pallet" with field "Color" gives key "Pallet_Color". Distinct removes repeated
                // pairs, but a key seen with two different descriptions makes ToDictionary throw,
                // which ends in the catch below.
                var additionals =
                    palletQualityControlAdditionalFieldsItems.Select(
                            x => new { Name = x.AdditionalFieldEntityName + "_" + x.Name, Description = x.AdditionalFieldEntityName + "_" + x.Description }).
                        Distinct().
                        ToDictionary(
                        x => x.Name,
                        x => x.Description);
                // Each row receives only its own field values and is then trimmed against the
                // shared dictionary, so every row is matched against the same set of column keys.
                this.ItemsCollection.ToList().ForEach(x =>
                {
                    x.PalletQualityControlAdditionalFieldItems = new System.Collections.ObjectModel.ObservableCollection<PalletQualityControlAdditionalFieldItem>(
                        palletQualityControlAdditionalFieldsItems.Where(y => y.PalletId == x.Id));

                    x.PurgePalletQualityAdditionalFields(additionals);
                });


                // Closed before the export window opens so that the progress dialog does not sit
                // over it.
                await loader?.CloseAsync();
                // The export view model receives the enriched rows and the column dictionary, and
                // it is disposed when this block exits.
                using (PalletsQualityControlsViewExportViewModel palletsQualityControlsViewExportViewModel = new PalletsQualityControlsViewExportViewModel(ItemsCollection, additionals))
                {
                    var child = new BaseViewExportWindow(palletsQualityControlsViewExportViewModel);
                    WindowsManager.OpenWindowDialog(child, System.Windows.Application.Current.MainWindow, "EXPORT EXCEL");
                }
            }
            catch (Exception)
            {
                // On failure only the loader is closed and no message is shown.
                await loader?.CloseAsync();
            }
        }

    }
}
