/*
 * Drives the bill-of-materials list screen. It narrows rows by the logged-in user's role, runs the
 * add, edit, view, duplicate, new-version and delete flows, and opens side windows for notes,
 * attachments, estimates, order and shipping recaps, multi-BOM links, bulk edit and PDF printing.
 * Commands are built lazily for the list's action controls, and a validation tick re-raises their
 * CanExecute state. Static helpers choose the add or edit form from the BOM type (box, bag or
 * roll-cut) and decide when an edit request falls back to a read-only view window. Most instance
 * actions read through the shared DbContext, while delete checks, printing and estimates open
 * their own database contexts.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Boms;
using ERP.Core.UserControls.BomShippedRecap;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.Boms.RollCuts;
using System.Data.Entity;
using ERP.Database.Views;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Helpers;
using Notification.Wpf;
using ERP.Core.Helpers;
using TomsToolbox.Essentials;
using Resource = ERP.Core.Properties.Resources;
using WindowsManager = ERP.Core.UserControls.ApplicationFunctionalities.WindowsManager;
using ERP.Core.ViewModels.Dialogs;
using ERP.Core.ViewModels.BomOrdersRecap;
using ERP.Core.UserControls.Estimates;
using ERP.Core.ViewModels.Boms;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MaterialDesignThemes.Wpf;
using ERP.Database.Authentication;
using ERP.Domain.Helpers;
using static ERP.Domain.DatabaseContextManager;
using ERP.Core.UserControls.MultiBoms;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using System.Diagnostics;
using ERP.Core.UserControls.BagBoms;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using Resources = ERP.Core.Properties.Resources;
using ERP.Domain.Components.NotificationAlert;
using ERP.Core.UserControls.DynaEstimates;
using ERP.Domain.Components;
using ERP.Domain.Estimates;
using EstimateHub = ERP.Core.UserControls.Estimates.EstimateHub;
using Infralution.Localization.Wpf;
using ERP.Database;

namespace ERP.Core.ViewModels.BomsViews
{
    public class BomsViewListViewModel : BaseViewListViewModel<BomItem>
    {
        /// <summary>
        /// Opens the notes of the row's BOM.
        /// </summary>
        public override void OpenNotes(BomItem item)
        {
            // A null row, for example when no row is current, opens nothing.
            if (item == null)
                return;
            // The dialog works on a fresh BomModel loaded by id through the shared DbContext, not
            // on the list row object, so it edits the stored BOM.
            var notesViewModel = new NotesViewModel<Bom, BomModel>(DbContext.NoteUsages, DbContext.Notes, new BomModel(item.Id, DbContext), true, null);
            WindowsManager.OpenWindowDialog(new NotesWindow(notesViewModel), Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        /// <summary>
        /// Opens the attachments of the row's BOM.
        /// </summary>
        public override void OpenAttachments(BomItem item)
        {
            // Same null guard as OpenNotes.
            if (item == null)
                return;
            // Like OpenNotes, this builds a new BomModel from the row id rather than reusing the
            // list row.
            var attachmentsViewModel = new AttachmentsViewModel<Bom, BomModel>(DbContext.AttachmentTypes, DbContext.Attachments, new BomModel(item.Id, DbContext), false, null);
            WindowsManager.OpenWindowDialog(new AttachmentsWindow(attachmentsViewModel), Window, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
        }

        #region Properties & Variables

        /// <summary>
        /// Exposes the installation's company code to bindings.
        /// </summary>
        public string CustomizedCodeString => CustomizedCode.CompanyCode;

        #region Filter

        /// <summary>
        /// Created on the first read of FilterViewModel and given BuildList, the method that
        /// reloads the rows. It stays null while ShouldLoadAdvancedFilter is false.
        /// </summary>
        public BomsViewFilterViewModel _bomsViewFilterViewModel = null;
        public override BaseViewFilterViewModel<BomItem> FilterViewModel
        {
            get
            {
                // Returns null while advanced filtering is off. Once built, the same instance is
                // returned even if the flag changes later.
                if (_bomsViewFilterViewModel == null && ShouldLoadAdvancedFilter)
                    _bomsViewFilterViewModel = new BomsViewFilterViewModel(BuildList);
                return _bomsViewFilterViewModel;
            }
        }

        #endregion

        #region Action Commands

        private UserControl _editableListActions = null;
        public override UserControl EditableListActions
        {
            get
            {
                // Built on first read and then reused for the life of this view model.
                if (_editableListActions == null)
                    _editableListActions = new BomsEditableListActions();
                return _editableListActions;
            }
        }

        private UserControl _editableListSelectableActions = null;
        public override UserControl EditableListSelectableActions
        {
            get
            {
                // The selectable-actions control receives this view model, so its buttons can bind
                // to the commands below.
                if (_editableListSelectableActions == null)
                    _editableListSelectableActions = new BomsEditableListSelectableActions(this);
                return _editableListSelectableActions;
            }
        }

        private DelegateCommand _bomShippedRecapCommand;
        public DelegateCommand OpenBomShippedRecapCommand
        {
            get
            {
                if (_bomShippedRecapCommand == null)
                    _bomShippedRecapCommand = new DelegateCommand((param) => OpenBomShippedRecap((int)param));
                return _bomShippedRecapCommand;
            }
        }

        private DelegateCommand _openBomNotesSummaryCommand;
        public DelegateCommand OpenBomNotesSummaryCommand
        {
            get
            {
                if (_openBomNotesSummaryCommand == null)
                    _openBomNotesSummaryCommand = new DelegateCommand((param) => OpenBomNotesSummary((int)param));
                return _openBomNotesSummaryCommand;
            }
        }

        private DelegateCommand _openLinkedMultiBomsCommand;
        public DelegateCommand OpenLinkedMultiBomsCommand
        {
            get
            {
                // The parameter is cast with as, so a parameter that is not a BomItem reaches both
                // delegates as null, and CanOpenLinkedMultiBoms then reports false.
                if (_openLinkedMultiBomsCommand == null)
                    _openLinkedMultiBomsCommand = new DelegateCommand(
                        (param) => OpenLinkedMultiBoms(param as BomItem),
                        (param) => CanOpenLinkedMultiBoms(param as BomItem)
                    );
                return _openLinkedMultiBomsCommand;
            }
        }

        private DelegateCommand _showOrdersRecapCommand;
        public DelegateCommand ShowOrdersRecapCommand
        {
            get
            {
                // The command is built only while CanDispose is false. Otherwise the getter keeps
                // returning null until a later read finds CanDispose false.
                if (_showOrdersRecapCommand == null && !CanDispose)
                    _showOrdersRecapCommand = new DelegateCommand(
                        (param) => ShowOrdersRecap(param as BomItem),
                        (param) => CanShowOrdersRecap(param as BomItem)
                    );
                return _showOrdersRecapCommand;
            }
        }

        private DelegateCommand _bulkEditCommand;
        public DelegateCommand BulkEditCommand
        {
            get
            {
                // Enabled only when the user has edit permission on this list (CanEditPermission).
                if (_bulkEditCommand == null)
                    _bulkEditCommand = new DelegateCommand((param) => OpenBulkEdit(), (param) => CanBulkEdit());
                return _bulkEditCommand;
            }
        }

        private DelegateCommand _printSelectedBomsCommand;
        public DelegateCommand PrintSelectedBomsCommand
        {
            get
            {
                // A null parameter prints every selected row. A row parameter prints just that
                // BOM.
                if (_printSelectedBomsCommand == null)
                    _printSelectedBomsCommand = new DelegateCommand(
                        (param) => PrintSelectedBoms(param as BomItem),
                        (param) => CanPrintSelectedBoms(param as BomItem)
                    );
                return _printSelectedBomsCommand;
            }
        }

        private DelegateCommand _viewBomAttachmentsCommand;
        public DelegateCommand ViewBomAttachmentsCommand
        {
            get
            {
                if (_viewBomAttachmentsCommand == null)
                    _viewBomAttachmentsCommand = new DelegateCommand((param) => ViewBomAttachments((int)param));
                return _viewBomAttachmentsCommand;
            }
        }

        private DelegateCommand _openEstimatesBuilderCommand;
        public DelegateCommand OpenEstimatesBuilderCommand
        {
            get
            {
                // Enablement follows the row's BOM status; see CanOpenEstimatesBuilder.
                if (_openEstimatesBuilderCommand == null)
                    _openEstimatesBuilderCommand = new DelegateCommand(
                        (param) => OpenEstimatesBuilder(param as BomItem),
                        (param) => CanOpenEstimatesBuilder(param as BomItem)
                    );
                return _openEstimatesBuilderCommand;
            }
        }

        #endregion

        #region UI Props

        private bool _selectAll;
        public bool SelectAll
        {
            get => _selectAll;
            // Setting the value marks every row currently in ItemsCollection. For example, true on
            // 50 loaded rows sets IsSelected on all 50. ItemsCollection and SelectAll are then
            // re-notified so the grid checkboxes refresh.
            set
            {
                _selectAll = value;
                foreach (var b in ItemsCollection)
                    b.IsSelected = _selectAll;
                NotifyPropertyChanged(nameof(ItemsCollection));
                NotifyPropertyChanged(nameof(SelectAll));
            }
        }

        private bool _canEditSecureField;
        public bool CanEditSecureField
        {
            get => _canEditSecureField;
            set
            {
                _canEditSecureField = value;
                // Raises change notification so bound secure-field editors enable or disable.
                NotifyPropertyChanged(nameof(CanEditSecureField));
            }
        }

        /// <summary>
        /// Cache for AddTypes, filled on its first read.
        /// </summary>
        private List<AddType> _addTypes;

        /// <summary>
        /// Read by FilterViewModel. It must be false before the first read of FilterViewModel to
        /// keep the advanced filter from being built.
        /// </summary>
        public bool ShouldLoadAdvancedFilter { get; set; } = true;
        #endregion

        #endregion

        #region Constructors
        /// <summary>
        /// Default list: hides prototype BOMs through a default where-expression, turns on
        /// duplication and loads rows at once.
        /// </summary>
        public BomsViewListViewModel()
        {
            // The expression is added before BuildList, so the first load already excludes
            // prototypes.
            DefaultWhereExpressions.Add(x => x.Type != (int)BomType.Prototype);

            // The export view model shares ItemsCollection, so it works on the same rows the list
            // holds.
            BaseViewExportViewModel = new BomsViewExportViewModel(ItemsCollection, _bomsViewFilterViewModel);
            IsDuplicationEnabled = true;
            BuildList();
        }

        /// <summary>
        /// Role-scoped list. A sales agent sees only BOMs where they are the first or second agent,
        /// and a commercial only BOMs where they are one of the three commercials. Unlike the
        /// parameterless constructor, this one adds no prototype filter and does not set
        /// IsDuplicationEnabled. Passing shouldBuildList as false lets the caller set properties
        /// before any rows load.
        /// </summary>
        public BomsViewListViewModel(bool shouldLoadAdvancedFilter, bool shouldBuildList = true)
        {
            AuthenticationEntityModel authenticationEntityModel = new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity());
            // Both checks pattern-match the same entity. A user who is neither a sales agent nor a
            // commercial gets no extra filter.
            if (authenticationEntityModel.PersonalInformationsEntity is SalesAgent salesAgent)
                DefaultWhereExpressions.Add(x => x.SalesAgentId == salesAgent.Id || x.SalesAgent2Id == salesAgent.Id);
            if (authenticationEntityModel.PersonalInformationsEntity is Commercial commercial)
                DefaultWhereExpressions.Add(x => x.CommercialId == commercial.Id || x.Commercial2Id == commercial.Id || x.Commercial3Id == commercial.Id);

            BaseViewExportViewModel = new BomsViewExportViewModel(ItemsCollection, _bomsViewFilterViewModel);
            ShouldLoadAdvancedFilter = shouldLoadAdvancedFilter;
            // Clearing the field keeps FilterViewModel returning null for this instance.
            if (!ShouldLoadAdvancedFilter)
            {
                _bomsViewFilterViewModel = null;
            }
            if (shouldBuildList)
            {
                // Loads rows only after the role filters are in DefaultWhereExpressions, so the
                // first load is already restricted.
                BuildList();
            }
        }
        #endregion

        #region Overrides

        public override List<AddType> AddTypes
        {
            get
            {
                // Built once. There is one entry per product family the installation supports, so
                // an installation with both box and bag flags offers two entries. The form keys
                // match the strings GetAddWindow compares.
                if (_addTypes == null)
                {
                    _addTypes = new List<AddType>();
                    if (InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsSheetsFactory() || InstallationUtils.IsBoxFactory() || InstallationUtils.IsFoldingCartonFactory())
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Boms.BoxBomAdd.Title.Label"), "BomAdd", PackIconKind.BoxShadow));
                    if (InstallationUtils.IsBagsFactory())
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Boms.BagBomAdd.Title.Label"), "BagBomAdd", PackIconKind.Bag));
                    if (InstallationUtils.IsRollsFactory())
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Boms.RollCutBomAdd.Title.Label"), "RollCutBomAdd", PackIconKind.PackageVariantClosed));
                }
                return _addTypes;
            }
        }

        public override async Task OnValidationTickElapsed()
        {
            // These four commands decide CanExecute from row data or selection, which can change
            // without the commands being told. Each tick re-queries them before the base tick
            // runs.
            ShowOrdersRecapCommand.RaiseCanExecuteChanged();
            OpenEstimatesBuilderCommand.RaiseCanExecuteChanged();
            PrintSelectedBomsCommand.RaiseCanExecuteChanged();
            OpenLinkedMultiBomsCommand.RaiseCanExecuteChanged();
            await base.OnValidationTickElapsed();
        }

        public override void Add(object param)
        {
            // param is a form key or null. GetAddWindow turns null into the installation's default
            // form.
            WindowsManager.OpenWindow(GetAddWindow(param), "Boms.BomNotesSummary.Bom");
        }

        public override async void Edit(BomItem bomItem)
        {
            // This is async void: the lock check is awaited first, and no window opens when
            // LockedAlert returns false.
            bool responseLockedAlert = await LockHelpers.LockedAlert(bomItem.Id, "Bom");
            if (!responseLockedAlert)
            {
                return;
            }

            // When the edit window closes, only this row is refreshed, not the whole list.
            // _getEditWindow may still return a read-only window.
            WindowsManager.OpenWindow(_getEditWindow(bomItem.Id, bomItem.Type), "Boms.BomNotesSummary.Bom", () => RefreshItem(bomItem));
        }

        public override void View(BomItem bomItem)
        {
            // No lock check here: viewing always opens the read-only window for the row's type.
            WindowsManager.OpenWindow(_getViewWindow(bomItem.Id, bomItem.Type), "Boms.BomNotesSummary.Bom");
        }

        public override void Undock(object param)
        {
            // Opens a new, separate BomsViewList control in its own maximized window instead of
            // moving this one.
            WindowsManager.OpenWindow(
                new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new BomsViewList()))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual,
                },
                "Views.MainWindow.Menu.Items.Boms.Text"
            );
        }

        /// <summary>
        /// A BOM can be deleted only if the base check passes and nothing still references it. No
        /// live multi-BOM component may use it, and no live multi-BOM may have its product. No live
        /// production order row, sales order row or quote row may use its product or the product of
        /// any of its live components. No live estimate's BOM may have its product. Any exception
        /// during these checks makes the result false.
        /// </summary>
        public override bool CanDelete(int? Id)
        {
            // A private context keeps these lookups out of the shared DbContext.
            using (ErpDatabaseContainer context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                if (base.CanDelete(Id))
                {
                    try
                    {
                        // Id.Value throws on a null id; the catch below turns that into false.
                        using (BomModel Model = new BomModel(Id.Value, context))
                        {
                            // The first test finds the BOM as a component of a multi-BOM; the
                            // second finds a multi-BOM built for the same product.
                            bool IsInUseOnMultiBom = context.MultiBomComponents.Where(x => x.BomId == Model.Entity.Id && !x.IsDeleted).Any();
                            bool IsInUseOnMultiBomComponent = context.MultiBoms.Where(x => x.ProductId == Model.Entity.ProductId && !x.IsDeleted).Any();

                            if (IsInUseOnMultiBom || IsInUseOnMultiBomComponent)
                            {
                                return false;
                            }
                            else 
                            {
                                // Components count too. If the BOM's product is P1 and one live
                                // component is P2, a live production, sales or quote row for P2
                                // blocks deletion just as one for P1 would. Estimates are matched
                                // only on the BOM's own product.
                                return !context.ProductionOrderRows.Any(
                                    productionOrderRow =>
                                          !productionOrderRow.IsDeleted && 
                                        (
                                            productionOrderRow.ProductId == Model.Entity.ProductId
                                        ||
                                            Model.Entity.BomComponents.Any(
                                                bomComponent =>
                                                      !bomComponent.IsDeleted &&
                                                      bomComponent.ProductId == productionOrderRow.ProductId
                                            )
                                        )
                                ) &&
                                !context.SalesOrderRows.Any(
                                    salesOrderRows =>
                                          !salesOrderRows.IsDeleted && 
                                        (
                                            salesOrderRows.ProductId == Model.Entity.ProductId
                                        ||
                                            Model.Entity.BomComponents.Any(
                                                bomComponent =>
                                                      !bomComponent.IsDeleted &&
                                                      bomComponent.ProductId == salesOrderRows.ProductId
                                            )
                                        )
                                )
                                &&
                                !context.Estimates.Any(
                                    (estimate) => !estimate.IsDeleted && estimate.Bom.ProductId == Model.Entity.ProductId
                                )
                                &&
                                !context.QuoteRows.Any(
                                    quoteRow =>
                                          !quoteRow.IsDeleted &&
                                        (
                                            quoteRow.ProductId == Model.Entity.ProductId
                                        ||
                                            Model.Entity.BomComponents.Any(
                                                bomComponent =>
                                                      !bomComponent.IsDeleted &&
                                                      bomComponent.ProductId == quoteRow.ProductId
                                            )
                                        )
                                );
                            }
                        }
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

#pragma warning disable CA1822 // Mark members as static
        public override bool Delete(int id)
#pragma warning restore CA1822 // Mark members as static
        {
            // Loads with DefaultEditIncludes and returns whatever the model's own Delete reports.
            using (BomModel model = new BomModel(id, DbContext, BomModel.DefaultEditIncludes))
            {
                return model.Delete(DbContext);
            }
        }

        /// <summary>
        /// Duplicate button flow. When versioning is enabled the user chooses between duplicate,
        /// new version and abort; otherwise only duplicate is offered. Both duplicate paths may ask
        /// whether the copy should start in the estimate status.
        /// </summary>
        public override async void DuplicateCommandAction(int bomId) // I have overidden the duplicate actions, since this control also handles Boxes and Bags nice and easily.
        {
            if (CanCreateNewVersion())
            {
                var canCreate = await DialogsManager.PromptDuplicateOrVersionDialog(Application.Current.MainWindow as MetroWindow);
                // Abort leaves without changing anything.
                if (canCreate == VersionResultType.Abort) return;
                if (canCreate == VersionResultType.Duplicate)
                {
                    // A non-zero id means an estimate status is configured, and only then is the
                    // question asked. Any answer other than Yes resets the id to 0, which
                    // _duplicate treats as keeping the status the copy already has.
                    int estimateBomStatusId = BomStatusModel.GetEstimateStatusId();
                    if (!estimateBomStatusId.IsNullOrZero())
                    {
                        MetroDialogSettings modalSettings = new MetroDialogSettings()
                        {
                            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                            NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                        };

                        var completedEstimateAsk = await DialogManager.ShowMessageAsync(
                               Application.Current.MainWindow as MetroWindow,
                               App.Resources.GetByKey("Entities.Bom.Properties.DuplicateAsEstimateBom.Label"),
                               string.Empty,
                               MessageDialogStyle.AffirmativeAndNegative,
                               modalSettings);

                        if (completedEstimateAsk != MessageDialogResult.Affirmative)
                        {
                            estimateBomStatusId = 0;
                        }
                    }

                    _duplicate(bomId, estimateBomStatusId);
                }
                if (canCreate == VersionResultType.NewVersion)
                {
                    // A separate yes/no confirmation. CreateNewVersion then asks its own
                    // out-of-production question.
                    bool result = await DialogsManager.PromptYesNoDialog(Application.Current.MainWindow as MetroWindow, Resource.BomEdit_ConfirmCreateNewVersion_Label, "");
                    if (result)
                        await CreateNewVersion(bomId);
                }
            }
            else
            {
                // With versioning disabled, a plain duplicate prompt is followed by the same
                // estimate-status question as above.
                bool result = await DialogsManager.PromptDuplicateDialog(Application.Current.MainWindow as MetroWindow);
                if (result)
                {
                    int estimateBomStatusId = BomStatusModel.GetEstimateStatusId();
                    if (!estimateBomStatusId.IsNullOrZero())
                    {
                        MetroDialogSettings modalSettings = new MetroDialogSettings()
                        {
                            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                            NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                        };

                        var completedEstimateAsk = await DialogManager.ShowMessageAsync(
                               Application.Current.MainWindow as MetroWindow,
                               App.Resources.GetByKey("Entities.Bom.Properties.DuplicateAsEstimateBom.Label"),
                               string.Empty,
                               MessageDialogStyle.AffirmativeAndNegative,
                               modalSettings);

                        if (completedEstimateAsk != MessageDialogResult.Affirmative)
                        {
                            estimateBomStatusId = 0;
                        }
                    }

                    _duplicate(bomId,  estimateBomStatusId);
                }
            }
        }

        /// <summary>
        /// Builds a copy of the BOM and opens it in an add form. The steps run in order: the copy
        /// is created and post-processed from the old model, the form and its view model are built
        /// around it, and only then are notes added through the form's own context.
        /// </summary>
        private void _duplicate(int id, int estimateStatusId = 0)
        {
            using (BomModel oldModel = new BomModel(id, DbContext, BomModel.DefaultEditIncludes))
            {
                // Duplicate returns the new entity from the old model. AfterDuplicate and
                // ParseFromOriginalBomModel then adjust the new model, the latter using the old
                // one as source.
                BomModel model = new BomModel(oldModel.Duplicate(DbContext));
                model.AfterDuplicate();
                model.ParseFromOriginalBomModel(DbContext, oldModel);
                
                // Only a non-zero status id overrides the copy's status; with 0 the status carried
                // over from the original stays.
                if (!estimateStatusId.IsNullOrZero())
                {
                    model.BomStatusId = estimateStatusId;
                }

                // Type 2 switches to the bag form and type 5 to the roll-cut form. Every other type
                // opens the box form.
                string addFormType = "BomAdd";
                if (model.Entity.Type == (int)BomType.Bag)
                {
                    addFormType = "BagBomAdd";
                }
                if (model.Entity.Type == (int)BomType.RollCut)
                {
                    addFormType = "RollCutBomAdd";
                }

                // GetDbContext picks the view-model type from the entity type, so it has to agree
                // with the form chosen from addFormType above. A mismatch would make its as-cast
                // null.
                DynaWindow window = GetAddWindow(addFormType, model);
                ErpDatabaseContainer dbContext = GetDbContext(window, model);
                // This is the id of the first live note usage for this entity that is shown on
                // pallet labels, or 0 when there is none. Notes with that usage are skipped below
                // when the customized-code check asks for it.
                int excludeNoteUsageId = DbContext.NoteUsages.Where(x => x.EntityName == oldModel.Table.EntityName && !x.IsDeleted && x.ShowOnPalletLabel).Select(x => x.Id).FirstOrDefault();

                if (CustomizedCode.IsLandebex())
                {
                    // In this customized branch, notes and attachments are copied for the BOM, for
                    // each live component and for each component's routing. Each source is found
                    // through the OldId its copy carries.
                    BomEditViewModel._duplicateNotesAndAttachments(dbContext, model.Entity, model.Entity.OldId, "Bom");
                    foreach (BomComponent item in model.Entity.BomComponents.Where((x) => !x.IsDeleted))
                    {
                        BomEditViewModel._duplicateNotesAndAttachments(dbContext, item, item.OldId, "BomComponent");
                        if (item.BomRouting != null)
                        {
                            BomEditViewModel._duplicateNotesAndAttachments(dbContext, item.BomRouting, item.BomRouting.OldId, "BomRouting");
                        }
                    }
                }
                else
                {
                    // Otherwise only the BOM's own notes are copied, as new Note rows with the
                    // same usage and text. Attachments and component notes are not copied on this
                    // path.
                    foreach (var note in oldModel.Notes)
                    {
                        if (CustomizedCode.IsWELVIVIO() && note.UsageId == excludeNoteUsageId)
                            continue;

                        Note newNote = new Note();
                        newNote.TableRecordId = -1;
                        newNote.UsageId = note.UsageId;
                        newNote.Text = note.Text;
                        model.AddNote(dbContext, newNote );
                    }
                }

                // The window opens without a close callback, so the list is not rebuilt after the
                // copy is saved.
                WindowsManager.OpenWindow(window, "Boms.BomNotesSummary.Bom");
            }
        }

        /// <summary>
        /// The base duplicate path skips every prompt and keeps the original's status.
        /// </summary>
        public override void Duplicate(int id) => _duplicate(id, 0);

        public bool CanCreateNewVersion()
        {
            // Read from app settings on each call. False sends DuplicateCommandAction to the plain
            // duplicate prompt.
            return AppSettings.GetValue<bool>("Boms.CanCreateVersion");
        }

        /// <summary>
        /// This works like duplication but goes through CreateNewVersion. The answer to the
        /// out-of-production question is passed to the add form, which decides what to do with the
        /// old entry. As with duplication, type 5 opens the roll-cut form.
        /// </summary>
        public async Task CreateNewVersion(int bomId)
        {
            using (BomModel oldModel = new BomModel(bomId, DbContext, BomModel.DefaultEditIncludes))
            {
                BomModel model = oldModel.CreateNewVersion(DbContext);

                // The question is asked before the form exists. Its yes/no answer reaches the
                // form's constructor through GetAddWindow.
                bool result = await DialogsManager.PromptYesNoDialog(
                    Application.Current.MainWindow as MetroWindow,
                    "",
                    App.Resources.GetByKey("Bom.CreateVersion.ShouldSetOldBomOutOfProduction.Label"));

                string addFormType = "BomAdd";
                if (model.Entity.Type == (int)BomType.Bag)
                {
                    addFormType = "BagBomAdd";
                }
                if (model.Entity.Type == (int)BomType.RollCut)
                {
                    addFormType = "RollCutBomAdd";
                }

                DynaWindow window = GetAddWindow(addFormType, model, result);
                ErpDatabaseContainer dbContext = GetDbContext(window, model);
                int excludeNoteUsageId = DbContext.NoteUsages.Where(x => x.EntityName == oldModel.Table.EntityName && !x.IsDeleted && x.ShowOnPalletLabel).Select(x => x.Id).FirstOrDefault();

                // Only the BOM's own notes are copied, with the same pallet-label exclusion as
                // _duplicate. There is no attachment-copy branch here.
                foreach (var note in oldModel.Notes)
                {
                    if (CustomizedCode.IsWELVIVIO() && note.UsageId == excludeNoteUsageId)
                        continue;

                    Note newNote = new Note();
                    newNote.TableRecordId = -1;
                    newNote.UsageId = note.UsageId;
                    newNote.Text = note.Text;
                    model.AddNote(dbContext, newNote );
                }
                
                // Unlike _duplicate, closing this add window reloads all rows through BuildList.
                WindowsManager.OpenWindow(window, "Boms.BomNotesSummary.Bom", () => BuildList());
            }
        }
        #endregion

        #region Estimates

        /// <summary>
        /// Set by a host screen. When it is set and returns a quote, that quote's customer, and for
        /// the hub its order series, are passed to the estimate window; otherwise both stay null.
        /// </summary>
        public Func<Quote> GetCurrentQuote { get; set; }
        /// <summary>
        /// Handed to the estimate window as its closing handler, so the host can react to or cancel
        /// the close.
        /// </summary>
        public System.ComponentModel.CancelEventHandler OnEstimatesWindowClosingCallBack { get; set; }

        private bool CanOpenEstimatesBuilder(BomItem bomItem)
        {
            // A null row disables the command.
            if (bomItem == null)
                return false;
            return BomStatusModel.CanOpenEstimate(bomItem.BomStatusId);
        }

        private void OpenEstimatesBuilder(BomItem bomItem)
        {
            // This context outlives the method. The BomModel wrappers below are disposed on
            // return, but the context is disposed only by the window's close callback, because the
            // window keeps working with entities loaded through it.
            var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
            // There are two estimate UIs. In the customized configuration the hub receives the BOM
            // entity with estimate includes plus customer and series; the other builder receives
            // the BomModel and only the customer.
            if (CustomizedCode.IsBeta)
            {
                using (var bomModel = new BomModel(bomItem.Id, dbContext, EstimateHelper.DefaultIncludes))
                {
                    int? customerId = null;
                    int? ordersSeriesId = null;
                    if (GetCurrentQuote != null)
                    {
                        var currentQuote = GetCurrentQuote();
                        if (currentQuote != null)
                        {
                            customerId = currentQuote.CustomerId;
                            ordersSeriesId = currentQuote.SeriesId;
                        }
                    }
                    WindowsManager.OpenWindow(new Child(new EstimateHub(bomModel.Entity, customerId, ordersSeriesId))
                    {
                        SizeToContent = SizeToContent.Manual,
                        WindowState = WindowState.Maximized,
                    }, $"{Resources.Entities_Estimate_Properties_Title_Label} {bomItem.BomCode}", () =>
                    {
                        dbContext.Dispose();
                        dbContext = null;
                    }, OnEstimatesWindowClosingCallBack);
                }
            }
            else
            {
                using (var bomModel = new BomModel(bomItem.Id, dbContext, BomModel.DefaultIncludes))
                {
                    int? customerId = null;
                    if (GetCurrentQuote != null)
                    {
                        var currentQuote = GetCurrentQuote();
                        if (currentQuote != null)
                        {
                            customerId = currentQuote.CustomerId;
                        }
                    }
                    var window = new EstimatesBuilderWindow(new EstimatesBuilder(bomModel, customerId));
                    window.WindowState = WindowState.Maximized;
                    window.SizeToContent = SizeToContent.Manual;
                    WindowsManager.OpenWindow(window, $"{Resources.Entities_Estimate_Properties_Title_Label} {bomModel.Entity.Code}", () =>
                    {
                        dbContext.Dispose();
                        dbContext = null;
                    }, OnEstimatesWindowClosingCallBack);
                }
            }
        }

        public bool CanShowOrdersRecap(BomItem bomItem)
        {
            // Enabled only for rows with a last order date; a null row is disabled.
            if (bomItem != null)
                return bomItem.LastOrderDate != null;
            return false;
        }

        public void ShowOrdersRecap(BomItem bomItem)
        {
            // The recap rows come from the model's OrdersRecapModels and are handed to the view
            // model before the model is disposed at the end of the using block.
            using (var model = new BomModel(bomItem.Id, DbContext))
            {
                var window = new Child(new UserControls.BomOrdersRecap.BomOrdersRecapView() { DataContext = new BomOrdersRecapViewModel(model.OrdersRecapModels) })
                {
                    WindowState = WindowState.Normal,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    ShowMaxRestoreButton = false,
                };
                window.SetStaticDimensions(800, 800);
                WindowsManager.OpenWindow(window, "Boms.BomOrdersRecap.Title.Label");
            }
        }

        private bool CanBulkEdit()
        {
            // Mirrors the list's edit permission; the bulk-edit window gets its own view model.
            return CanEditPermission;
        }

        private void OpenBulkEdit()
        {
            var child = new Child(new BomsBulkEdit() { DataContext = new BomsBulkEditViewModel() });

            child.WindowState = WindowState.Normal;
            child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            child.SizeToContent = SizeToContent.Manual;

            // The window is sized from the screen work area. For example, a 1920x1040 work area
            // gives a 960x936 window.
            child.Width = SystemParameters.WorkArea.Width * 0.5;
            child.Height = SystemParameters.WorkArea.Height * 0.9;

            WindowsManager.OpenWindow(child, "Default.Actions.BulkEdit.Text");
        }

        public void ViewBomAttachments(int id)
        {
            using (var model = new BomModel(id, DbContext))
            {
                // Opened modally over this list's window at a fixed 1000x500. The empty-string
                // fallback covers a missing resource text.
                var window = new Child(new BomMaterialsAttachments() { DataContext = new BomMaterialsAttachmentsViewModel(model) });
                window.SetStaticDimensions(1000, 500);
                window.ShowMaxRestoreButton = false;
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                window.WindowState = WindowState.Normal;
                WindowsManager.OpenWindowDialog(window, Window, Resources.Entities_ProductionOrderRow_Properties_BomAttachments_Label ?? "");
            }
        }
        
        public bool CanPrintSelectedBoms(BomItem param)
        {
            // Without a row argument, printing needs at least one selected row. A concrete row can
            // always be printed.
            if (param == null)
            {
                return ItemsCollection.Any((x) => x.IsSelected);
            }
            return true;
        }

        /// <summary>
        /// Prints BOMs to PDF with a user-chosen template on a private context. Failures are
        /// swallowed after closing the progress dialog, so the user sees no error.
        /// </summary>
        public async void PrintSelectedBoms(BomItem param)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // With lazy loading on, navigation properties not covered by DefaultEditIncludes
                // load on access during export.
                dbContext.Configuration.LazyLoadingEnabled = true;
                // An empty template name returns before the progress dialog opens.
                string selectedFormName = await PdfTemplateHelper.GetPdfsPath(CurrentWindow, "*Bom");
                string templateType = selectedFormName;
                if (string.IsNullOrEmpty(templateType))
                    return;
                ProgressDialogController loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
                loader.SetIndeterminate();
                try
                {

                    List<BomModel> bomModels = new List<BomModel>();

                    if (param == null)
                    {
                        // Selected ids are snapshotted first, then each BOM is loaded and
                        // initialised on its own through _initModel.
                        List<int> list = ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList();
                        foreach (var modelId in list)
                        {
                            var model = new BomModel(modelId, dbContext, BomModel.DefaultEditIncludes);
                            model._initModel();
                            bomModels.Add(model);
                        }
                    }
                    else
                    {
                        var model = new BomModel(param.Id, dbContext, BomModel.DefaultEditIncludes);
                        model._initModel();
                        bomModels.Add(model);
                    }

                    PdfExporter<Bom> pdfExporter = new PdfExporter<Bom>
                    {
                        DataSource = bomModels
                    };

                    // The template is looked up by the chosen type name. FirstOrDefault gives null
                    // when no template has that name.
                    PdfTemplate pdfTemplate = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == templateType);

                    using (PdfTemplateModel pdfTemplateModel = new PdfTemplateModel(pdfTemplate))
                    {
                        if (CustomizedCode.IsMilalor())
                        {
                            // This customized path exports one file per BOM and opens all the
                            // files together after every export finishes.
                            List<string> paths = new List<string>();
                            foreach (BomModel model in pdfExporter.DataSource as List<BomModel>)
                            {
                                //NOTES:
                                // The following instanciation is called many times, because in order to provide custom layers for specific boms,
                                // we need to provide the contents of different pdf pages depending on the data within the bom.
                                PdfExporter<Bom> individualPdfExporter = new PdfExporter<Bom>();
                                individualPdfExporter.DataSource = new List<BomModel>() { model };

                                PdfExporter<Bom> temp = individualPdfExporter;
                                // The stored template model is used only for the plain Bom type;
                                // other types are exported by name.
                                if (templateType == "Bom")
                                {
                                    paths.Add(await Exporter.ExportTask(temp, pdfTemplateModel));
                                }
                                else
                                {
                                    paths.Add(await Exporter.ExportTask(temp, templateType));
                                }
                            }

                            ProcessExtensions.StartAll(paths);
                            await loader.CloseAsync();
                        }
                        else
                        {
                            // The default path exports all BOMs into a single file.
                            if(templateType == "Bom")
                            {
                                // The target path and attachment type come from the first BOM's
                                // code only, even when several BOMs are printed.
                                string path = BomModel.GetAttachmentPath(dbContext, bomModels.First().Entity.Code, out bool overrideAttachment, out AttachmentType attachmentType);
                                string generatedFilePath = await Exporter.ExportTask(pdfExporter, pdfTemplateModel, path, null, new Progress<int>(), !overrideAttachment, overrideAttachment); // Export with config;
                                // When an attachment type is configured, the file is linked to
                                // each printed BOM. A BOM that already has a live attachment with
                                // the same type, folder and file name is skipped, so reprinting
                                // adds no duplicates. All changes are saved once after the loop.
                                if(attachmentType != null)
                                {
                                    foreach (BomModel bomModel in bomModels)
                                    {
                                        Attachment newAttachment = AttachmentModel.Build(generatedFilePath, attachmentType.Id); // attachment helper
                                        if( !dbContext.Attachments.Any( x => !( x.IsDeleted ) && x.AttachmentTypeId == newAttachment.AttachmentTypeId && x.TableRecordId == bomModel.Entity.Id && x.RelativeFolderPath == newAttachment.RelativeFolderPath && x.FileName == newAttachment.FileName ) ) //attachment helper
                                        {
                                            bomModel.AddAttachment( dbContext, newAttachment); // attachment helper
                                        }
                                    }
                                    await dbContext.SaveChangesAsync();
                                }
                                Process.Start(generatedFilePath);
                                await loader.CloseAsync();
                            }
                            else
                            {
                                string generatedFilePath = await Exporter.ExportTask(pdfExporter, templateType);
                                Process.Start(generatedFilePath);
                                await loader.CloseAsync();
                            }
                        }
                    }
                }
                catch
                {
                    // Any failure only closes the progress dialog; no message is shown.
                    await loader.CloseAsync();
                }
            }
        }

        private void OpenBomNotesSummary(int id)
        {
            // The notes summary is built from the entity loaded with DefaultIncludes through the
            // shared DbContext, in a fixed 800x800 control.
            using (BomModel model = new BomModel(id, DbContext, BomModel.DefaultIncludes))
            {
                var control = new UserControls.Boms.BomNotesSummary(model.Entity, DbContext)
                {
                    Width = 800,
                    Height = 800
                };
                var window = new Child(control);
                WindowsManager.OpenWindow(window, "Entities.Bom.Properties.NotesSummary.Label");
            }
        }

        public bool CanOpenLinkedMultiBoms(BomItem bomItem)
        {
            // Enabled when the row is itself a multi-BOM or belongs to at least one.
            return bomItem != null && (bomItem.HasAnyMultiBom || bomItem.IsMultiBom);
        }

        public async void OpenLinkedMultiBoms(BomItem bomItem)
        {
            if (bomItem != null)
            {
                // The cast requires MultiBomId to have a value whenever IsMultiBom is true. Other
                // rows list the multi-BOMs linked to the BOM id.
                if (bomItem.IsMultiBom)
                {
                    WindowsManager.OpenWindow(new EditWindow(new MultiBomEdit(null, (int)bomItem.MultiBomId))
                    {
                        WindowState = WindowState.Maximized,
                        SizeToContent = SizeToContent.Manual,
                    }, "MultiBoms.MultiBomEdit.Title.Label");
                }
                else
                {
                    WindowsManager.OpenWindow(
                        new Child(new BomsViewLinkedMultiBoms(bomItem.Id))
                        {
                            SizeToContent = SizeToContent.Manual,
                            WindowStartupLocation = WindowStartupLocation.CenterScreen,
                            Width = 1200,
                            Height = 600
                        },
                        "Entities.Default.Properties.Summary.Label"
                    );
                }
            }
        }

        private void OpenBomShippedRecap(int id)
        {
            // Opens the shipped recap for this BOM id as a non-modal window.
            Child window = new Child(new UserControls.BomShippedRecap.BomShippedRecap(id, true));
            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.Shippeds.Text");
        }

        #endregion

        #region Static Code

        /// <summary>
        /// Resolves the add form. A null param means the bag form on installations where
        /// IsBagsFactory is true, otherwise the box form. For example, an installation flagged as
        /// both box and bags factory gets the bag form from Add(null). The strings BagBomAdd and
        /// RollCutBomAdd select those forms, and any other value selects the box form. Without a
        /// model, a blank Bom is used. The out-of-production flag is false except when
        /// CreateNewVersion passes the user's answer.
        /// </summary>
        public static DynaWindow GetAddWindow(object param, BomModel bomModel = null, bool shouldSetOldBomOutOfProduction = false)
        {
            if (bomModel == null)
                bomModel = new BomModel(new Bom());

            if (param == null) // This sets making a Boxes list the default.
            {
                if (InstallationUtils.IsBagsFactory())
                {
                    param = "BagBomAdd";
                }
                else
                {
                    param = "BomAdd";
                }
            }

            if (param.ToString() == "BagBomAdd")
            {
                return new AddWindow(new BagBomAdd(null, bomModel, shouldSetOldBomOutOfProduction))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual,
                };
            }

            if (param.ToString() == "RollCutBomAdd")
            {
                return new AddWindow(new RollCutBomAdd(null, bomModel, shouldSetOldBomOutOfProduction))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual,
                };
            }

            return new AddWindow(new BomAdd(null, bomModel, shouldSetOldBomOutOfProduction))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };
        }

        /// <summary>
        /// Returns the context owned by the form's view model, so later changes such as copied
        /// notes go through the same context the form works with. The branches mirror GetAddWindow:
        /// a bag entity, or no entity on a bag installation, maps to BagBomAddViewModel, roll-cut
        /// to RollCutBomAddViewModel, and everything else to BomAddViewModel. bomModel is
        /// dereferenced, so callers must pass one.
        /// </summary>
        public static ErpDatabaseContainer GetDbContext(DynaWindow addWindow, BomModel bomModel = null)
        {
            if (bomModel.Entity != null && bomModel.Entity.Type == (int)BomType.Bag ||
                InstallationUtils.IsBagsFactory() && bomModel.Entity == null)
            {
                return (addWindow.DataContext as BagBomAddViewModel).DbContext;
            }
            if (bomModel.Entity != null && bomModel.Entity.Type == (int)BomType.RollCut)
            {
                return (addWindow.DataContext as RollCutBomAddViewModel).DbContext;
            }
            return (addWindow.DataContext as BomAddViewModel).DbContext;
        }

        /// <summary>
        /// Decides whether an edit request gets an editable or a read-only window. The checks run
        /// in order: a customized rule that locks BOMs with live production order rows for
        /// non-super-users; a secure field that limits users or roles to BOMs in the default
        /// status; a second customized rule that locks BOMs whose product has an open production
        /// row in Double routing status unless the user is in a fixed id list; and finally the
        /// BOM's own IsReadOnly flag. The first rule that applies returns a view window.
        /// </summary>
        private static DynaWindow _getEditWindow(int bomId, int bomTypeId)
        {
            // NOTE:
            // Using a business logic for read-only in UI is not a real clever practice
            // No-Edit window has to be defined by rules, but alas
            if (CustomizedCode.IsPapelera())
            {
                using (ErpDatabaseContainer context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                using (BomModel bomModel = new BomModel(bomId, context))
                {
                    bool hasAnyAttachedOrderRow = context.ProductionOrderRows.Any(x => x.ProductId == bomModel.Entity.ProductId && !x.IsDeleted);
                    if (!CustomizedCode.IsPapeleraSuperUser() && hasAnyAttachedOrderRow)
                    {
                        return _getViewWindow(bomId, bomTypeId);
                    }
                }
            }

            int roleId;
            // RoleId comes from the authentication database. A missing session or user gives 0
            // through FirstOrDefault.
            var currentUserId = SessionHandler.CurrentSession?.UserId;
            using (AuthenticationDatabaseContainer adbc = new AuthenticationDatabaseContainer())
                roleId = adbc.Users.Where(x => x.Id == currentUserId).Select(x => x.RoleId).FirstOrDefault();
            using (ErpDatabaseContainer context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                BomStatus defaultBomStatus = context.BomStatus.Where(x => !x.IsDeleted && x.IsDefault).FirstOrDefault();

                using (BomModel bomModel = new BomModel(bomId, context))
                {
                    // First throws when no secure field named CanEditOnlyDefaultStatusBoms exists
                    // or the BOM has no live BomDetails row. The restriction can be granted per
                    // user or per role, and the default status is needed only when one applies.
                    int onlyDefaultStatusId = context.SecureFields.Where(x => x.Name == "CanEditOnlyDefaultStatusBoms").First().Id;
                    bool userHasTheRestriction = context.UserSecureFields.Any(x => !x.IsDeleted &&  x.UserId == SessionHandler.CurrentSession.UserId && x.SecureFieldId == onlyDefaultStatusId);
                    bool roleHasTheRestriction = context.UserSecureFields.Any(x => !x.IsDeleted && x.RoleId == roleId && x.SecureFieldId == onlyDefaultStatusId);

                    int bomBomDetailStatus = context.BomDetails.Where(x => !x.IsDeleted && x.BomId == bomId).First().BomStatusId;

                    // For example, a restricted user opening a BOM whose detail status differs
                    // from the default status gets the view window, while the same BOM in the
                    // default status opens for editing.
                    if ((userHasTheRestriction || roleHasTheRestriction) && bomBomDetailStatus != defaultBomStatus.Id)
                    {
                        return _getViewWindow(bomId, bomTypeId);
                    }
                }
            }

            if (CustomizedCode.IsQuameren())
            {
                // Users whose session id is not in this fixed list are checked; a missing session
                // counts as id 0.
                List<int> adminUserIds = new List<int>() { 1, 3205, 3206, 3235, 3229, 3220, 3236 };
                if (!adminUserIds.Contains(SessionHandler.CurrentSession?.UserId ?? 0))
                {
                    ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                    using (BomModel bomModel = new BomModel(bomId, dbContext))
                    if (dbContext.ProductionOrderRows.Any(x => x.ProductId == bomModel.Entity.ProductId && !x.IsDeleted && !x.IsClosed && dbContext.ProductionOrderRowRoutingStatus.Any(y => y.ProductionOrderRowId == x.Id && !y.IsDeleted && y.StatusId == (int)RoutingStatusCode.Double)))
                    {
                        return _getViewWindow(bomId, bomTypeId);
                    }
                }

            }

            bool IsReadOnly = false;
            using (ErpDatabaseContainer context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // A missing BOM row yields false, so the editable window is used.
                IsReadOnly = context.Boms.Where(x => x.Id == bomId).Select(x => x.IsReadOnly).FirstOrDefault();
            }

            DynaWindow Window;
            // Type ids 2 and 5 select the bag and roll-cut editors, as in _duplicate; any other id
            // gets the box editor.
            if (bomTypeId == 2)
            {
                if (IsReadOnly)
                    Window = new ViewWindow(new BagBomEdit(null, bomId));
                else
                    Window = new EditWindow(new BagBomEdit(null, bomId));
            }
            else if (bomTypeId == 5)
            {
                if (IsReadOnly)
                    Window = new ViewWindow(new RollCutBomEdit(null, bomId));
                else
                    Window = new EditWindow(new RollCutBomEdit(null, bomId));
            }
            else
            {
                if (IsReadOnly)
                    Window = new ViewWindow(new BomEdit(null, bomId));
                else
                    Window = new EditWindow(new BomEdit(null, bomId));
            }
            // Both editable and read-only results open maximized with manual sizing.
            Window.WindowState = WindowState.Maximized;
            Window.SizeToContent = SizeToContent.Manual;
            return Window;
        }

        /// <summary>
        /// The same type switch as the edit window, but always read-only. View uses it directly,
        /// and every edit restriction falls back to it.
        /// </summary>
        private static DynaWindow _getViewWindow(int bomId, int bomTypeId)
        {
            DynaWindow Window;
            if (bomTypeId == 2)
            {
                Window = new ViewWindow(new BagBomEdit(null, bomId));
            }
            else if (bomTypeId == 5)
            {
                Window = new ViewWindow(new RollCutBomEdit(null, bomId));
            }
            else
            {
                Window = new ViewWindow(new BomEdit(null, bomId));
            }

            Window.WindowState = WindowState.Maximized;
            Window.SizeToContent = SizeToContent.Manual;

            return Window;
        }

        /// <summary>
        /// Convenience overload that looks up the type of a live BOM. A deleted or missing id opens
        /// nothing.
        /// </summary>
        public static void OpenEditWindow(int bomId, Action onClosed = null, System.ComponentModel.CancelEventHandler willCloseEvent = null)
        {
            using (ErpDatabaseContainer context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                Bom bom = context.Boms.Where(x => !x.IsDeleted && x.Id == bomId).FirstOrDefault();
                if (bom != null)
                    OpenEditWindow(bomId, bom.Type, onClosed, willCloseEvent);
            }
        }
        
        /// <summary>
        /// Static edit entry for other screens: the lock check comes first, then the menu
        /// permission for the BOM list.
        /// </summary>
        public static async void OpenEditWindow(int bomId, int bomTypeId, Action onClosed = null, System.ComponentModel.CancelEventHandler willCloseEvent = null)
        {
            bool responseLockedAlert = await LockHelpers.LockedAlert(bomId, "Bom");
            if (!responseLockedAlert)
            {
                return;
            }

            using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // No permission record, or CanEdit, opens _getEditWindow, which may still return a
                // view window. CanView alone gives the view window. With neither, an error
                // notification is sent and no window opens.
                var sensible = SensibleMenuItemHelper.GetSensibleUserMenuItem("ERP.Core.UserControls.Boms.BomsViewList");
                if (sensible == null || sensible.CanEdit)
                {
                    WindowsManager.OpenWindow(_getEditWindow(bomId, bomTypeId), "Boms.BomNotesSummary.Bom", onClosed, willCloseEvent);
                }
                else if (sensible.CanView)
                {
                    WindowsManager.OpenWindow(_getViewWindow(bomId, bomTypeId), "Boms.BomNotesSummary.Bom", onClosed, willCloseEvent);
                }
                else
                {
                    NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, Resources.ApplicationFunctionalities_Action_CannotExecute_Text, NotificationType.Error, "");
                }
            }
        }

        public static void OpenViewWindow(int bomId, int bomType, Action onClosed = null, System.ComponentModel.CancelEventHandler willCloseEvent = null)
        {
            // No lock or permission check; the caller supplies the BOM type.
            WindowsManager.OpenWindow( _getViewWindow(bomId, bomType), "Boms.BomNotesSummary.Bom", onClosed, willCloseEvent);
        }

        #endregion
    }
}
