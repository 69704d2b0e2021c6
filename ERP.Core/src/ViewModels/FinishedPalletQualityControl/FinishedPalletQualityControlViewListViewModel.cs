/*
 * Backs a list screen for quality control of finished pallets. The constructor limits the
 * inherited PalletItem list to pallets whose product group's material has the finished-good
 * product type, then builds it. Suitable and unsuitable commands, one row or all selected rows,
 * write a configured status id to the pallet through the shared DbContext, save and refresh the
 * row. Quality data reload and PDF export each show a progress dialog and use their own
 * ErpDatabaseContainer. Editing additional fields waits for a modal window to close, saves, and
 * can copy the values to the other open pallets of the same production order row.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.FinishedPalletQualityControl;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Utilities.Pdf;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.FinishedPalletQualityControl;

namespace ERP.Core.ViewModels.FinishedPalletQualityControl
{
    /// <summary>
    /// List view model over PalletItem rows; IsLoading, ItemsCollection, DbContext and RefreshItem
    /// come from the base list, and the DbContext is shared by most methods here.
    /// </summary>
    public class FinishedPalletQualityControlViewListViewModel : BaseViewListViewModel<PalletItem>
    {
        private bool _selectAll;

        /// <summary>
        /// Setting this pushes the value into every row currently in ItemsCollection, so checking
        /// it selects all loaded rows and clearing it deselects them; rows loaded afterwards keep
        /// their own IsSelected.
        /// </summary>
        public bool SelectAll
        {
            get { return _selectAll; }
            set
            {
                _selectAll = value;

                foreach (PalletItem item in ItemsCollection)
                {
                    item.IsSelected = _selectAll;
                }
                NotifyPropertyChanged("SelectAll");
            }
        }

        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Created lazily, so reading it after it has been set to null yields a new source rather
        /// than null.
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
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        private FinishedPalletQualityControlViewFilterViewModel _finishedPalletQualityControlViewFilterViewModel;
        /// <summary>
        /// Built on first access and reused; the filter view model is constructed with this view
        /// model's BuildList method.
        /// </summary>
        public override BaseViewFilterViewModel<PalletItem> FilterViewModel
        {
            get
            {
                if (_finishedPalletQualityControlViewFilterViewModel == null)
                {
                    _finishedPalletQualityControlViewFilterViewModel = new FinishedPalletQualityControlViewFilterViewModel(BuildList);
                }
                return _finishedPalletQualityControlViewFilterViewModel;
            }
        }

        private System.Windows.Controls.UserControl _editableListSelectableActions;
        /// <summary>
        /// The actions bar is created once with this view model as its argument, so its bindings
        /// reach the commands defined here.
        /// </summary>
        public override System.Windows.Controls.UserControl EditableListSelectableActions
        {
            get
            {
                if (_editableListSelectableActions == null)
                {
                    _editableListSelectableActions = new UserControls.FinishedPalletQualityControl.FinishedPalletsQualityControlsViewListActions(this);
                }
                return _editableListSelectableActions;
            }
        }

        /// <summary>
        /// The command parameter must be a PalletItem; a null parameter casts to null and
        /// ValidatePallet then returns after clearing IsLoading. The returned Task is started but
        /// not awaited by the command.
        /// </summary>
        private DelegateCommand _suitablePalletCommand;
        public DelegateCommand SuitablePalletCommand
        {
            get
            {
                if (_suitablePalletCommand == null)
                {
                    _suitablePalletCommand = new DelegateCommand(
                        delegate (object param)
                        {
                            ValidatePallet((PalletItem)param, true);
                        });
                }
                return _suitablePalletCommand;
            }
        }

        private DelegateCommand _unsuitablePalletCommand;
        public DelegateCommand UnsuitablePalletCommand
        {
            get
            {
                if (_unsuitablePalletCommand == null)
                {
                    _unsuitablePalletCommand = new DelegateCommand(
                        delegate (object param)
                        {
                            ValidatePallet((PalletItem)param, false);
                        });
                }
                return _unsuitablePalletCommand;
            }
        }

        /// <summary>
        /// The parameter must be a boxed int holding the outbound transaction id, since it is
        /// unboxed directly.
        /// </summary>
        private DelegateCommand _openOutboundCommand;
        public DelegateCommand OpenOutboundCommand
        {
            get
            {
                if (_openOutboundCommand == null)
                {
                    _openOutboundCommand = new DelegateCommand(
                        delegate (object param)
                        {
                            OpenOutbound((int)param);
                        });
                }
                return _openOutboundCommand;
            }
        }

        private DelegateCommand _exportQualityDocCommand;

        public DelegateCommand ExportQualityDocCommand
        {
            get
            {
                if (_exportQualityDocCommand == null)
                {
                    _exportQualityDocCommand = new DelegateCommand(
                        delegate (object param)
                        {
                            ExportQualityDoc((PalletItem)param);
                        });
                }
                return _exportQualityDocCommand;
            }
        }

        /// <summary>
        /// The parameter is the PalletItem whose quality data is reloaded; null makes ReloadData
        /// return before showing any progress dialog.
        /// </summary>
        private DelegateCommand _reloadDataDocCommand;
        public DelegateCommand ReloadDataCommand
        {
            get
            {
                if (_reloadDataDocCommand == null)
                {
                    _reloadDataDocCommand = new DelegateCommand(
                        delegate (object param)
                        {
                            ReloadData((PalletItem)param);
                        });
                }
                return _reloadDataDocCommand;
            }
        }

        private DelegateCommand _bulkSetQControlCommand;

        /// <summary>
        /// The parameter is a string: "true" marks the selected rows suitable, any other non-null
        /// string marks them unsuitable, and null does nothing. CanExecute needs at least one
        /// selected row and is re-evaluated on each validation tick.
        /// </summary>
        public DelegateCommand BulkSetQControlCommand
        {
            get
            {
                if (_bulkSetQControlCommand == null)
                {
                    _bulkSetQControlCommand = new DelegateCommand(
                        delegate (object param)
                        {
                            BulkSetQControl((string)param);
                        },
                        delegate (object param)
                        {
                            return CanBulkSetQControl();
                        });
                }
                return _bulkSetQControlCommand;
            }
        }

        /// <summary>
        /// The finished-good product group ids are loaded into memory once, and the default filter
        /// tests membership in that list. It is added before BuildList so the first build already
        /// applies it; product groups created later are not included until a new instance is made.
        /// </summary>
        public FinishedPalletQualityControlViewListViewModel()
        {
            var finishedGoodId = Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;
            var finishedGoodsIds = DbContext.ProductGroups.Where(x => x.Material.ProductTypeId == finishedGoodId).Select(x => x.Id).ToList();
            DefaultWhereExpressions.Add(x => finishedGoodsIds.Contains(x.ProductGroupId));
            BuildList();
        }

        /// <summary>
        /// Copies each permission flag onto the base properties one to one.
        /// </summary>
        public override void SetPermissions(bool canEditPermission, bool canAddPermission, bool canViewPermission, bool canExportExcelPermission, bool canExportCrystalPermission, bool canDuplicatePermission, bool canDeletePermission)
        {
            this.CanAddPermission = canAddPermission;
            this.CanEditPermission = canEditPermission;
            this.CanViewPermission = canViewPermission;
            this.CanExportExcelPermission = canExportExcelPermission;
            this.CanExportCrystalPermission = canExportCrystalPermission;
            this.CanDeletePermission = canDeletePermission;
            this.CanDuplicatePermission = canDuplicatePermission;
        }

        /// <summary>
        /// Raising CanExecuteChanged on each tick makes the buttons re-query their state, which
        /// matters for the bulk command whose availability follows row selection.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            SuitablePalletCommand.RaiseCanExecuteChanged();
            UnsuitablePalletCommand.RaiseCanExecuteChanged();
            ExportQualityDocCommand.RaiseCanExecuteChanged();
            BulkSetQControlCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// New pallets cannot be added from this screen, and Add and Edit are overridden to do
        /// nothing.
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
        /// Opens a separate maximized window holding a new FinishedPalletQualityControlViewList
        /// with manual sizing; the title argument is a resource key.
        /// </summary>
        public override void Undock(object param)
        {
            var contentPresenterTemplate = ContentPresenterTemplate.BuildContentPresenterTemplate(new FinishedPalletQualityControlViewList());
            Child child = new Child(contentPresenterTemplate)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.Pallets.Text");
        }

        /// <summary>
        /// The PalletModel works on the shared DbContext and is disposed once the delete result is
        /// known.
        /// </summary>
        public override bool Delete(int id)
        {
            using (PalletModel pallet = new PalletModel())
            {
                return pallet.Delete(id, DbContext);
            }
        }

        /// <summary>
        /// Loads the additional fields of every listed pallet in one query, attaches each row's own
        /// fields, and opens the Excel export window. The dictionary maps entity-prefixed names to
        /// entity-prefixed descriptions, e.g. entity "Pallets" with field "Color" gives key
        /// "Pallets_Color". Any exception only closes the progress dialog.
        /// </summary>
        public override async void Export()
        {
            var loader = await ((MetroWindow)App.Current.MainWindow).ShowProgressAsync(string.Empty, string.Empty);
            loader.SetIndeterminate();

            try
            {
                // The ids are copied to a list so the query filters by them in a single round
                // trip.
                var palletIds = ItemsCollection.Select(x => x.Id).ToList();

                List<FinishedPalletAdditionalFieldsItem> finishedPalletAdditionalFieldsItems =
                        await ViewsDbContext.FinishedPalletsAdditionalFieldsEditableList.Where(x => palletIds.Contains(x.PalletId)).AsNoTracking().ToListAsync();

                var additionals = finishedPalletAdditionalFieldsItems.Select(x => new { Name = x.AdditionalFieldEntityName + "_" + x.Name, Description = x.AdditionalFieldEntityName + "_" + x.Description }).Distinct().ToDictionary(x => x.Name, x => x.Description);

                // Every row gets only the fields whose PalletId matches its Id, and then receives
                // the shared dictionary of all names seen across the list.
                ItemsCollection.ToList().ForEach(x =>
                {
                    x.FinishedPalletAdditionalFieldsItem = new ObservableCollection<FinishedPalletAdditionalFieldsItem>(finishedPalletAdditionalFieldsItems.Where(y => y.PalletId == x.Id));
                    x.PurgeFinishedPalletQualityAdditionalFields(additionals);
                });

                // The progress dialog is closed before the export window opens, and the export
                // view model is disposed when OpenWindowDialog returns.
                await loader.CloseAsync();

                using (FinishedPalletQualityControlViewExportViewModel finishedPalletQualityControlViewExportViewModel =
                new FinishedPalletQualityControlViewExportViewModel(ItemsCollection, additionals))
                {
                    var baseViewExportWindow = new BaseViewExportWindow(finishedPalletQualityControlViewExportViewModel);
                    WindowsManager.OpenWindowDialog(baseViewExportWindow, Application.Current.MainWindow, "EXPORT EXCEL");
                }
            }
            catch (Exception e)
            {
                await loader.CloseAsync();
            }
        }

        /// <summary>
        /// Reloads the quality data of the pallet's production order row through
        /// UpdateQualityDataAsync, using the order's document number and the row number plus one
        /// padded to two digits, e.g. RowNumber 4 gives "05". Exceptions are swallowed, so the
        /// progress dialog is always closed.
        /// </summary>
        public async Task ReloadData(PalletItem palletItem)
        {
            if (palletItem == null)
            {
                return;
            }
            var loader = await ((MetroWindow)App.Current.MainWindow).ShowProgressAsync(string.Empty, string.Empty);
            loader.SetIndeterminate();
            try
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Only ProductionOrderRow.Order is included, since the document number and row
                    // number are all this call reads.
                    var palletModel = new PalletModel(palletItem.Id, dbContext, new List<string> { "ProductionOrderRow.Order" });
                    var deleted = await dbContext.UpdateQualityDataAsync(palletModel.Entity.ProductionOrderRow.Order.DocumentNumber, string.Format("{0:D2}", palletModel.Entity.ProductionOrderRow.RowNumber + 1).Trim());
                }
            }
            catch (Exception) { }

            if (loader != null)
            {
                await loader.CloseAsync();
            }
        }

        /// <summary>
        /// Exports the quality PDF for one pallet using a fresh context. The helper catches its own
        /// exceptions, so the progress dialog is closed afterwards in both cases.
        /// </summary>
        public async Task ExportQualityDoc(PalletItem palletItem)
        {
            if (palletItem == null)
            {
                return;
            }
            var loader = await ((MetroWindow)App.Current.MainWindow).ShowProgressAsync(string.Empty, string.Empty);
            loader.SetIndeterminate();

            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                await _exportQualityDocument(palletItem.Id, dbContext);
            }

            if (loader != null)
            {
                await loader.CloseAsync();
            }
        }

        /// <summary>
        /// Builds a one-element data source from the pallet, renders it with the PDF template whose
        /// type name is "QualityDocument", and writes it under the base path of the
        /// "OutboundProductTransaction" attachment type, or a null path when that type is missing.
        /// Page numbers are stamped for the single copy, the models are disposed, and the file is
        /// opened by Process.Start, which uses the application associated with it. Failures show a
        /// snackbar message and write the exception to the console.
        /// </summary>
        private async Task _exportQualityDocument(int palletId, ErpDatabaseContainer sourceDbContext, bool sendableCopy = false, bool shouldSeePrice = false, Action<string> callback = null)
        {
            try
            {
                IEnumerable<PalletModel> copies = new List<PalletModel>()
                {
                    new PalletModel(palletId, sourceDbContext, PalletModel.DefaultIncludes)
                };
                var pdfExporter = new PdfExporter<Pallet>();
                pdfExporter.DataSource = copies;
                string filePath = "";
                using (PdfTemplateModel pdfTemplateModel = new PdfTemplateModel(sourceDbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "QualityDocument")))
                {
                    var path = sourceDbContext.AttachmentTypes.FirstOrDefault(x => x.Name == "OutboundProductTransaction")?.AbsoluteBasePath;
                    filePath = await Exporter.ExportTask(pdfExporter, pdfTemplateModel, path, null, new Progress<int>(), false, true);
                }

                PdfUtils.SetPageNumbers(filePath, copies.Count(), App.Resources);

                foreach (PalletModel palletToDispose in copies)
                {
                    palletToDispose.Dispose();
                }

                Process.Start(filePath);
            }
            catch (Exception e)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// A null id disables the action. Otherwise a temporary PalletModel on the shared DbContext
        /// reports whether any additional field definitions apply to the pallet.
        /// </summary>
        public override bool CanOpenAdditionalFields(int? param)
        {
            if (param == null) { return false; }
            using (var palletModel = new PalletModel((int)param, DbContext))
            {
                return palletModel.HasAdditionalFieldDefinitions;
            }
        }

        /// <summary>
        /// Adds the Lote_de_Produccion field only when the pallet does not already have it and an
        /// active definition with that name exists. It is saved right away, so the additional
        /// fields window built afterwards from the same context already contains it.
        /// </summary>
        private void _addLoteDeProduccion(PalletModel palletModel, ErpDatabaseContainer dbContext)
        {
            if (!palletModel.BaseAdditionalFields.ContainsKey("Lote_de_Produccion"))
            {
                if (dbContext.AdditionalFieldDefinitions.Where(x => x.Name == "Lote_de_Produccion" && x.IsDeleted == false).Any())
                {
                    var entity = new AdditionalField();
                    entity.RecordId = palletModel.Entity.Id;
                    // The lot value is the production date as dd-MM-yy; unless IsQuameren is true,
                    // the sequence is appended with at least two digits, e.g. date 05-03-24 and
                    // sequence 7 give "05-03-24.07".
                    entity.Value = palletModel.ProductionDate.ToString("dd-MM-yy") ?? "";
                    if (!Components.CustomizedCode.IsQuameren())
                    {
                        entity.Value = entity.Value + "." + palletModel.Entity.Sequence.ToString("0#");
                    }
                    entity.AdditionalFieldDefinitionId = dbContext.AdditionalFieldDefinitions.Where(x => x.Name == "Lote_de_Produccion").Select(x => x.Id).First();
                    entity.IsDeleted = false;
                    dbContext.AdditionalFields.Add(entity);
                    dbContext.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Opens the additional fields editor for one pallet and keeps its context and model alive
        /// until the window closes, because the await happens inside both using blocks. After a
        /// save with no errors, the user can copy the values to the pallet's siblings.
        /// </summary>
        public async override void OpenAdditionalFieldsCommandAction(int? param)
        {
            if (param != null)
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                using (var palletModel = new PalletModel((int)param, dbContext, PalletModel.DefaultIncludes))
                {
                    // The production lot field is created only for the three customizations
                    // checked here.
                    if (Components.CustomizedCode.IsQuameren() || Components.CustomizedCode.IsVeltatec() || Components.CustomizedCode.IsDORDANIA())
                    {
                        _addLoteDeProduccion(palletModel, dbContext);
                    }
                    // The product group code is passed as the custom prefix for the pallet's
                    // fields.
                    var productGroupCode = palletModel.Product.ProductGroup.Code;
                    var dataContext = new AdditionalFieldsViewModel<Pallet, PalletModel>(
                        dbContext.AdditionalFieldDefinitions,
                        dbContext.AdditionalFields,
                        palletModel,
                        customPrefix: productGroupCode
                    );

                    // When any active Bom definition has a name containing "Especificacion", the
                    // BOM fields of the pallet's production order row are appended to the same
                    // collection, so one window edits both sets.
                    if (dbContext.AdditionalFieldDefinitions.Where(x => x.Table.EntityName == "Bom" && x.Name.IndexOf("Especificacion") != -1 && x.IsDeleted == false).Any())
                    {
                        var dataContextResistance = new AdditionalFieldsViewModel<Bom, BomModel>(
                            dbContext.AdditionalFieldDefinitions,
                            dbContext.AdditionalFields,
                            palletModel.ProductionOrderRowModel.BomModel
                        );

                        foreach (var additionalField in dataContextResistance.AdditionalFields)
                        {
                            dataContext.AdditionalFields.Add(additionalField);
                        }
                    }

                    AdditionalFieldsWindow additionalFieldsWindow = new AdditionalFieldsWindow(dataContext);
                    additionalFieldsWindow.Width = 350;
                    additionalFieldsWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                    // The semaphore starts at zero, and only the window's close callback releases
                    // it, so the code below runs after the user closes the window.
                    var signal = new SemaphoreSlim(0, 1);
                    WindowsManager.OpenWindowDialogNoDispose(additionalFieldsWindow, Properties.Resources.AdditionalFields_InlineEditableList_Title_Label, () =>
                    {
                        signal.Release();
                    });
                    await signal.WaitAsync();

                    // Changes are saved only when the view model reports no errors; otherwise they
                    // are left unsaved on the context that is disposed at the end of the using
                    // block.
                    if (!dataContext.HasErrors)
                    {
                        dbContext.SaveChanges();
                        // This query does not exclude the edited pallet, so it is also true when
                        // that pallet is the only open one; _copyToSiblings then finds no targets
                        // and does nothing.
                        var anyInfeasible = dbContext.Pallets.Where(x => x.ProductionOrderRowId == palletModel.Entity.ProductionOrderRowId && x.IsDeleted == false && x.HasBeenDownloaded == false).Any();

                        if (anyInfeasible)
                        {
                            MessageDialogResult result = await ((MetroWindow)App.Current.MainWindow).ShowMessageAsync(Properties.Resources.Entities_FinishedPalletQualityControl_Properties_UpdatePallets_Label, "",
                                MessageDialogStyle.AffirmativeAndNegative);

                            // A negative answer to the first question copies nothing. After a
                            // positive answer, the second question picks the mode: negative fills
                            // only siblings without their own fields, positive overwrites all
                            // siblings. Any other dialog result leaves the siblings unchanged.
                            switch (result)
                            {
                                case MessageDialogResult.Negative:
                                    break;
                                case MessageDialogResult.Affirmative:
                                    MessageDialogResult subResult = await ((MetroWindow)App.Current.MainWindow).ShowMessageAsync(Properties.Resources.Entities_FinishedPalletQualityControl_Properties_OverwritePallets_Label, "", MessageDialogStyle.AffirmativeAndNegative);
                                    switch (subResult)
                                    {
                                        case MessageDialogResult.Negative:
                                            // _copyToSiblings contains no await, so it runs to
                                            // completion here, before the context and model are
                                            // disposed.
                                            _copyToSiblings(palletModel, dbContext, false);
                                            break;
                                        case MessageDialogResult.Affirmative:
                                            _copyToSiblings(palletModel, dbContext, true);
                                            break;
                                    }
                                    break;
                            }
                        }
                    }
                    // Disposing the view model and clearing the window's DataContext releases the
                    // editor's references once the dialog has closed.
                    dataContext.Dispose();
                    dataContext = null;
                    additionalFieldsWindow.DataContext = null;
                }
            }
        }

        /// <summary>
        /// Targets are the other pallets on the same production order row that are neither deleted
        /// nor downloaded. The sources are the edited pallet's active fields whose definition table
        /// is "Pallets". A target counts as empty when its only such field is Lote_de_Produccion,
        /// so it is filled even without overwrite. Each filled target has its Pallets fields
        /// removed and replaced by copies, and everything is saved in one SaveChanges. IsLoading is
        /// set only when targets exist.
        /// </summary>
        private async void _copyToSiblings(PalletModel palletIdToAvoid, ErpDatabaseContainer dbContext, bool overwrite)
        {
            try
            {
                List<int> srcIds = dbContext.Pallets.Where(x => x.Id != palletIdToAvoid.Entity.Id && x.ProductionOrderRowId == palletIdToAvoid.Entity.ProductionOrderRowId && x.IsDeleted == false && x.HasBeenDownloaded == false).Select(x => x.Id).ToList();
                if (srcIds.Any())
                {
                    if (App.Current.MainWindow != null)
                    {
                        // IsLoading is changed through the dispatcher so the bound UI property is
                        // updated on the UI thread.
                        App.Current.MainWindow.Dispatcher.Invoke(() => {
                        IsLoading = true;
                        });
                    }
                    // The definition is included because each copy checks the source definition's
                    // name.
                    var additionalFields = dbContext.AdditionalFields.Include("AdditionalFieldDefinition").Where(x => x.RecordId == palletIdToAvoid.Entity.Id && x.AdditionalFieldDefinition.Table.Name == "Pallets" && x.IsDeleted == false).ToList();

                    if (additionalFields != null && additionalFields.Any())
                    {
                        MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("FinishedPalletQualityControl.SnackBar.CopyingToSiblings.Label"));
                        foreach (int palletId in srcIds)
                        {
                            var hasAdditionalFields = dbContext.AdditionalFields.Where(y => y.IsDeleted == false && y.RecordId == palletId && y.AdditionalFieldDefinition.Table.Name == "Pallets" && y.AdditionalFieldDefinition.Name != "Lote_de_Produccion").Any();

                            if (!hasAdditionalFields || overwrite)
                            {
                                // The target's existing Pallets fields, including its old lot
                                // field, are removed before the copies are added, so no field
                                // appears twice.
                                dbContext.AdditionalFields.RemoveRange(dbContext.AdditionalFields.Where(y => y.IsDeleted == false && y.RecordId == palletId && y.AdditionalFieldDefinition.Table.Name == "Pallets"));

                                var includes = new List<string> { "InboundProductTransactionRow.ProductTransaction" };
                                // The target's model is loaded here because its lot value must
                                // come from its own production date and sequence, not from the
                                // source pallet.
                                using (var palletModel = new PalletModel(palletId, dbContext, includes))
                                {
                                    foreach (var sourceAdd in additionalFields)
                                    {
                                        var add = new AdditionalField();
                                        add.AdditionalFieldDefinitionId = sourceAdd.AdditionalFieldDefinitionId;
                                        add.RecordId = palletId;
                                        add.IsDeleted = false;
                                        if (sourceAdd.AdditionalFieldDefinition.Name == "Lote_de_Produccion")
                                        {
                                            // Same lot format as in _addLoteDeProduccion, e.g.
                                            // sequence 3 on 12-01-24 gives "12-01-24.03" unless
                                            // the CustomizedCode check drops the suffix.
                                            add.Value = palletModel.ProductionDate.ToString("dd-MM-yy") ?? "";
                                            if (!Components.CustomizedCode.IsQuameren())
                                            {
                                                add.Value = add.Value + "." + palletModel.Entity.Sequence.ToString("0#");
                                            }
                                        }
                                        else
                                        {
                                            add.Value = sourceAdd.Value;
                                        }
                                        dbContext.AdditionalFields.Add(add);
                                    }
                                }
                            }
                        }
                        // One save after the loop commits the removals and additions for all
                        // targets together.
                        dbContext.SaveChanges();
                        MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("FinishedPalletQualityControl.SnackBar.Done.Label"));
                    }
                    if (App.Current.MainWindow != null)
                    {
                        App.Current.MainWindow.Dispatcher.Invoke(() => {
                            IsLoading = false;
                        });
                    }
                }
            }
            catch (Exception e)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("FinishedPalletQualityControl.SnackBar.Errors.Label"));
                if (App.Current.MainWindow != null)
                {
                    App.Current.MainWindow.Dispatcher.Invoke(() => {
                        IsLoading = false;
                    });
                }
            }
        }

        /// <summary>
        /// Builds the outbound transaction model on the shared DbContext and hands it to the
        /// outbound edit window opener.
        /// </summary>
        public void OpenOutbound(int outboundId)
        {
            DynaOutboundProductTransactionsEditableListViewModel.OpenDynaOutboundProductTransactionEditWindow(new DynaOutboundProductTransactionModel(outboundId, this.DbContext), true);
        }

        /// <summary>
        /// Enables the bulk command only while at least one loaded row is selected.
        /// </summary>
        public bool CanBulkSetQControl()
        {
            return ItemsCollection.Any(x => x.IsSelected);
        }

        /// <summary>
        /// The selected rows are copied to a list first, because each ValidatePallet call clears
        /// IsSelected and refreshes the row. The rows are handled one at a time, so the saves on
        /// the shared DbContext never overlap. Clearing SelectAll at the end deselects every row.
        /// </summary>
        public async Task BulkSetQControl(string isSuitable)
        {
            if (isSuitable == null)
            {
                return;
            }
            foreach (PalletItem item in ItemsCollection.Where(x => x.IsSelected).ToList())
            {
                await ValidatePallet(item, isSuitable == "true");
            }

            SelectAll = false;
        }

        /// <summary>
        /// Writes the suitable or unsuitable status id to the pallet through the shared DbContext,
        /// saves, then deselects and refreshes the row. IsLoading is set first and cleared on every
        /// path: the null return, success and any exception.
        /// </summary>
        public async Task ValidatePallet(PalletItem palletItem, bool suitable = false)
        {
            if (App.Current.MainWindow != null)
            {
                App.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            try
            {
                if (palletItem == null)
                {
                    if (App.Current.MainWindow != null)
                    {
                        App.Current.MainWindow.Dispatcher.Invoke(() =>
                        {
                            IsLoading = false;
                        });
                    }
                    return;
                }

                // When no pallet has this id, FirstOrDefault returns null, the assignment below
                // throws, and the catch only clears IsLoading.
                var pallet = DbContext.Pallets.Where(x => x.Id == palletItem.Id).FirstOrDefault();

                if (suitable)
                {
                    // The status ids come from application settings; the two keys differ only in
                    // their final Suitable or Unsuitable part.
                    var suitableId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletQualityStatus:Suitable");

                    pallet.CQControlId = suitableId;
                }
                else
                {
                    var unsuitableId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletQualityStatus:Unsuitable");

                    pallet.CQControlId = unsuitableId;
                }

                await DbContext.SaveChangesAsync();
                // Deselecting the row removes it from the bulk selection, so CanBulkSetQControl
                // turns false once every selected row has been handled.
                palletItem.IsSelected = false;

                await RefreshItem(palletItem);

                if (App.Current.MainWindow != null)
                {
                    App.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
            catch (Exception)
            {
                if (App.Current.MainWindow != null)
                {
                    App.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }
    }
}
