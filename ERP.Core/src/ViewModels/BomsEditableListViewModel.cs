/*
 * Shows bill-of-materials (Bom) records in a paged, filterable editable list and opens the windows
 * that add, edit, duplicate, bulk-edit, export, print and inspect them. The constructor builds the
 * filter view model, a Paginator over DbContext.Boms with its sorter, and an export view model on
 * that same paginator, then loads the first page with Filter. Commands are built lazily in their
 * property getters, and OnValidationTickElapsed re-evaluates the ones whose enablement depends on
 * list or selection state. Add and Duplicate choose the bag or the box add form from the
 * installation type. Duplicate copies notes into the add window's own database context before
 * showing the window.
 */
namespace ERP.Core.ViewModels
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using Components;
    using Core.UserControls.ApplicationFunctionalities;
    using Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using Core.UserControls.Boms;
    using Database;
    using Interfaces;
    using MahApps.Metro.Controls.Dialogs;
    using Models;
    using ERP.Core.UserControls.BagBoms;
    using ERP.Core.UserControls.DynaEstimates;
    using MaterialDesignThemes.Wpf;
    using Domain.Extensions;
    using ERP.Domain.Utilities;
    using ERP.Domain.Components;
    using ERP.Domain.Components.Exporter;
    using ERP.Domain.Components.Exporter.FormatExporter;
    using ERP.Domain.Components.Queries;
    using System.Data.Entity;
    using ERP.Domain.Interfaces;
    using ERP.Core.UserControls.BomOrdersRecap;
    using ERP.Core.ViewModels.Boms;
    using ERP.Core.ViewModels.BomsViews;
    using System.Windows.Controls.Primitives;
    using ERP.Core.ViewModels.BomOrdersRecap;
    using ERP.Core.Properties;

    #endregion

    public class BomsEditableListViewModel : BaseEditableListViewModel<BomModel, Bom>
    {
        #region Fields

        /// <summary>
        /// Each command field is created on the first read of its property; the four commands
        /// without a setter can only be created that way.
        /// </summary>
        private DelegateCommand _showOrdersRecapCommand;
        private DelegateCommand _bulkEditCommand;
        private DelegateCommand _duplicateCommand;
        private DelegateCommand _printSelectedBomsCommand;
        private DelegateCommand _viewBomAttachmentsCommand;
        private DelegateCommand _openEstimatesBuilderCommand;

        /// <summary>
        /// Action controls are built on first read and kept for the life of this view model unless
        /// a setter replaces them.
        /// </summary>
        private UserControl _editableListActions;
        private UserControl _editableListSelectableActions;

        /// <summary>
        /// Built once on the first read of AddTypes, so the installation checks are run only at
        /// that time.
        /// </summary>
        private List<AddType> _addTypes;

        #endregion

        #region Properties
        public DelegateCommand ShowOrdersRecapCommand
        {
            get
            {
                // While CanDispose is true, no command is created, and the getter returns whatever
                // the field already holds, which may be null.
                if (_showOrdersRecapCommand == null && !CanDispose)
                {
                    _showOrdersRecapCommand = new DelegateCommand(param => ShowOrdersRecap(param), param => CanShowOrdersRecap(param));
                }
                return _showOrdersRecapCommand;
            }
            set
            {
                _showOrdersRecapCommand = value;
                NotifyPropertyChanged(nameof(ShowOrdersRecapCommand));
            }
        }

        public DelegateCommand BulkEditCommand
        {
            get
            {
                if (_bulkEditCommand == null)
                {
                    _bulkEditCommand = new DelegateCommand(param => OpenBulkEdit(param), param => CanBulkEdit(param));
                }
                return _bulkEditCommand;
            }
            set
            {
                _bulkEditCommand = value;
                NotifyPropertyChanged(nameof(BulkEditCommand));
            }
        }

        public DelegateCommand DuplicateCommand
        {
            get
            {
                if (_duplicateCommand == null)
                {
                    _duplicateCommand = new DelegateCommand(param => Duplicate(param as BomModel), param => CanDuplicate(param as BomModel));
                }
                return _duplicateCommand;
            }
        }

        public DelegateCommand PrintSelectedBomsCommand
        {
            get
            {
                if (_printSelectedBomsCommand == null)
                {
                    _printSelectedBomsCommand = new DelegateCommand(param => PrintSelectedBoms(param as BomModel), param => CanPrintSelectedBoms(param as BomModel));
                }
                return _printSelectedBomsCommand;
            }
        }

        public DelegateCommand ViewBomAttachmentsCommand
        {
            get
            {
                if (_viewBomAttachmentsCommand == null)
                {
                    _viewBomAttachmentsCommand = new DelegateCommand(param => ViewBomAttachments(param as BomModel));
                }
                return _viewBomAttachmentsCommand;
            }
        }

        public DelegateCommand OpenEstimatesBuilderCommand
        {
            get
            {
                if (_openEstimatesBuilderCommand == null)
                {
                    _openEstimatesBuilderCommand = new DelegateCommand(param => OpenEstimatesBuilder(param as BomModel), param => CanOpenEstimatesBuilder(param as BomModel));
                }
                return _openEstimatesBuilderCommand;
            }
        }

        /// <summary>
        /// A null model disables the command; otherwise the status id on the Bom's BomDetail
        /// decides through BomStatusModel.CanOpenEstimate.
        /// </summary>
        private bool CanOpenEstimatesBuilder(BomModel bomModel)
        {
            return bomModel != null && BomStatusModel.CanOpenEstimate(bomModel.Entity.BomDetail.BomStatusId);

        }

        private void OpenEstimatesBuilder(BomModel bomModel)
        {
            // The estimates window opens maximized, and its title is the localized estimate label
            // followed by a space and the Bom code.
            var estimatesWindow = new EstimatesBuilderWindow(new EstimatesBuilder(bomModel))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };
           WindowsManager.OpenWindow(estimatesWindow, Core.Properties.Resources.Entities_Estimate_Properties_Title_Label + " "+ bomModel.Entity.Code);
        }

        public override UserControl EditableListActions
        {
            get 
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new BomsEditableListActions();
                }
                return _editableListActions;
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
                if (_editableListSelectableActions == null)
                {
                    // The selectable actions control receives this view model when it is
                    // constructed.
                    _editableListSelectableActions = new BomsEditableListSelectableActions(this);
                }
                return _editableListSelectableActions;
            }
            set
            {
                _editableListSelectableActions = value;
                NotifyPropertyChanged(nameof(EditableListSelectableActions));
            }
        }

        public override List<AddType> AddTypes
        {
            get
            {
                if (_addTypes == null)
                {
                    _addTypes = new List<AddType>();

                    // Installation checks are independent, so an installation that is both a
                    // box-type and a bags factory gets two entries; the keys "BomAdd" and
                    // "BagBomAdd" are the values that Add compares its parameter against.
                    if (InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsSheetsFactory() || InstallationUtils.IsBoxFactory() || InstallationUtils.IsFoldingCartonFactory())
                    {
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Boms.BoxBomAdd.Title.Label"), "BomAdd", PackIconKind.FileCancel));
                    }

                    if (InstallationUtils.IsBagsFactory())
                    {
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Boms.BagBomAdd.Title.Label"), "BagBomAdd", PackIconKind.PackageVariant));
                    }
                }
                return _addTypes;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// shouldPaginate is passed straight to the base list.
        /// </summary>
        public BomsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // These are property paths, starting from Bom, to the customer and to the customer's
            // agent and commercial ids; they are set before the Filter call at the end of the
            // constructor.
            GuestSalesAgent1Path = "Customer.SalesAgentId";
            GuestSalesAgent2Path = "Customer.SalesAgent2Id";
            GuestCustomerPath = "CustomerId";
            GuestCommercial1Path = "Customer.CommercialId";
            GuestCommercial2Path = "Customer.Commercial2Id";
            GuestCommercial3Path = "Customer.Commercial3Id";
            // The callback lets the filter view model reload the list by calling Filter.
            FilterViewModel = new Boms.BomsFilterViewModel(() => Filter(), true);

            // Default order is Code descending in the primary sort bag; product descriptions,
            // customer name and Id (descending) are the other sortable fields.
            Paginator = new Domain.Components.Paginator.Paginator<Bom>(
                new QueryBuilder<Bom>(DbContext.Boms, null, null, null, BomModel.DefaultIncludes),
                15,
                7,
                new Domain.Components.Sorter.Sorter<Bom>(new List<Domain.Components.Sorter.SortableField<Bom>>
                    {
                        new Domain.Components.Sorter.SortableField<Bom>(x => x.Code, Domain.Components.Sorter.SortableField<Bom>.SortOrders.Descending, Domain.Components.Sorter.SortableField<Bom>.SortBags.PrimarySortBag),

                        new Domain.Components.Sorter.SortableField<Bom>(x => x.Product.Description1),
                        new Domain.Components.Sorter.SortableField<Bom>(x => x.Customer.Name1),
                        new Domain.Components.Sorter.SortableField<Bom>(x => x.Id, Domain.Components.Sorter.SortableField<Bom>.SortOrders.Descending),
                        new Domain.Components.Sorter.SortableField<Bom>(x => x.Product.Description2)
                    })
                );

            // The export view model receives this same paginator instance, so exports use the
            // query the list is currently built on.
            DynaExportViewModel = new Boms.BomsExportViewModel((Domain.Components.Paginator.Paginator<Bom>)Paginator);

            // Runs last because it needs both FilterViewModel and Paginator to exist.
            Filter();
        }

        /// <summary>
        /// Adds a single extra where clause, built by the filter view model from the dimension
        /// values in the current filter model.
        /// </summary>
        public override List<System.Linq.Expressions.Expression<Func<Bom, bool>>> GetCustomWhereExpressions()
        {
            var whereExpressions = new List<System.Linq.Expressions.Expression<Func<Bom, bool>>>();

            whereExpressions.Add(((BomsFilterViewModel)FilterViewModel).GetDimensionsExpression((BomFilterModel)FilterViewModel.FilterModel));

            return whereExpressions;
        }

        /// <summary>
        /// These three commands depend on data that can change without the command being told, such
        /// as selection flags or loaded orders recap rows, so their can-execute state is polled on
        /// every tick.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            ShowOrdersRecapCommand.RaiseCanExecuteChanged();
            OpenEstimatesBuilderCommand.RaiseCanExecuteChanged();
            PrintSelectedBomsCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        #endregion

        #region Methods

        #region Override Methods

        public override BomModel ModelBuilder(Bom entity)
        {
            return new BomModel(entity);
        }

        /// <summary>
        /// With no parameter, the form follows the installation: the bag form for a bags factory,
        /// otherwise the box form.
        /// </summary>
        public override void Add(object param)
        {
            if (param == null)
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

            // Any value other than "BagBomAdd", including "BomAdd" or an unknown key, opens the
            // box form.
            if (param.ToString() == "BagBomAdd")
            {
                WindowsManager.OpenWindow(
                    new AddWindow(new BagBomAdd(this, new BomModel(new Bom()))) {
                        WindowState = WindowState.Maximized,
                        SizeToContent = SizeToContent.Manual
                    },
                    "Boms.BomNotesSummary.Bom");
            } 
            else
            {
                WindowsManager.OpenWindow(
                    new AddWindow(new BomAdd(this, new BomModel(new Bom()))) {
                        WindowState = WindowState.Maximized,
                        SizeToContent = SizeToContent.Manual
                    },
                    "Boms.BomNotesSummary.Bom");
            }  
        }

        public override async void Edit(BomModel model)
        {
			// The edit window is opened from the Bom's id and type alone, not from this model
			// instance.
			BomsViewListViewModel.OpenEditWindow(model.Entity.Id, model.Entity.Type);
        }

        public override void Delete(BomModel model)
        {
            // After deletion, Filter reloads the page so the removed record disappears.
            model.Delete(DbContext);

            Filter();
        }

        #endregion

        #region Duplicate

        public bool CanDuplicate()
        {
            return true;
        }

        /// <summary>
        /// Builds an unsaved copy of the Bom, applies configured description and status rules,
        /// copies notes, then opens the add form so the user saves it.
        /// </summary>
        public void Duplicate(BomModel model)
        {
            // AfterDuplicate runs before OriginalBomId is set, so the link back to the source is
            // applied last.
            BomModel copy = new BomModel(model.Duplicate(DbContext));
            copy.AfterDuplicate();
            copy.Entity.OriginalBomId = model.Entity.Id;

            // Each description is copied only if its own setting is true; otherwise the copy keeps
            // whatever Duplicate and AfterDuplicate produced.
            if (AppSettings.GetValue<bool>("ManufacturingInformations.CanDuplicateFatherBomDescription"))
            {
                copy.Description1 = model.Description1;
            }
            if(AppSettings.GetValue<bool>("ManufacturingInformations.CanDuplicateFatherBomDescription2"))
            {
                copy.Description2 = model.Description2;
            }
            if(AppSettings.GetValue<bool>("ManufacturingInformations.CanDuplicateFatherBomDescription3"))
            {
                copy.Description3 = model.Description3;
            }

            // A missing or empty setting leaves the status unchanged, as does a code that matches
            // no BomStatus; without a session the change is recorded with user id 0.
            var bomStatusCodeDuplicateBom = AppSettings.GetValue("ManufacturingInformations.BomStatusCodeDuplicateBom");

            if (!string.IsNullOrEmpty(bomStatusCodeDuplicateBom))
            {
                var bomStatus = DbContext.BomStatus.Where(x => x.Code == bomStatusCodeDuplicateBom).FirstOrDefault();
                if (bomStatus != null)
                {
                    copy.Entity.BomDetail.ChangeStatus(bomStatus.Id, SessionHandler.CurrentSession?.UserId ?? 0);
                }
            }

            // The window is built before the notes are copied because the notes are added through
            // the add form's own database context, not this list's.
            DynaWindow addWindow = GetAddWindow(this, copy);
            ErpDatabaseContainer dbContext = GetDbContext(addWindow);

            // Id of the first non-deleted note usage of this entity that is flagged
            // ShowOnPalletLabel; when there is none, FirstOrDefault yields 0.
            int pdfTemplateNoteId = DbContext.NoteUsages.Where(x => x.EntityName == model.Table.EntityName && !x.IsDeleted && x.ShowOnPalletLabel).Select(x => x.Id).FirstOrDefault();

            foreach (Note note in model.Notes)
            {
                // Under this customized-code check, notes of that usage are not copied; all other
                // notes are always copied.
                if (CustomizedCode.IsWELVIVIO() && (note.UsageId == pdfTemplateNoteId))
                {
                    continue;
                }
                else
                {
                    Note newNote = new Note();
                    // -1 keeps the new note from pointing at the source Bom's record; only usage
                    // and text are carried over.
                    newNote.TableRecordId = -1;
                    newNote.UsageId = note.UsageId;
                    newNote.Text = note.Text;
                    copy.AddNote(dbContext, newNote);
                }
            }

            WindowsManager.OpenWindow(addWindow, "Boms.BomNotesSummary.Bom");
        }

        #endregion

        /// <summary>
        /// After the base handling, a new window hosting a fresh BomsEditableList opens maximized.
        /// </summary>
        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(
                new Child(
                        ContentPresenterTemplate.BuildContentPresenterTemplate(
                            new BomsEditableList()
                            )
                    )
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                },
                "Views.MainWindow.Menu.Items.Boms.Text");
        }

        #region    Orders Recap

        public bool CanShowOrdersRecap(object param)
        {
            BomModel bomModel = param as BomModel;

            // Disabled when the parameter is not a BomModel or the Bom has no orders recap rows.
            return bomModel != null && bomModel.OrdersRecapModels.Any();
        }

        public void ShowOrdersRecap(object param)
        {
            BomModel bomModel = param as BomModel;
            if (bomModel != null)
            {
                Child childWindow = new Child(
                    new BomOrdersRecapView()
                    {
                        DataContext = new BomOrdersRecapViewModel(
                            bomModel.OrdersRecapModels
                            )
                    });
                childWindow.WindowState = WindowState.Normal;
                childWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                childWindow.ShowMaxRestoreButton = false;
                // Recap window opens centered, not maximizable, at a fixed 800 by 800.
                childWindow.SetStaticDimensions(800, 800);

                WindowsManager.OpenWindow(childWindow, "Boms.BomOrdersRecap.Title.Label");
            }
        }

        #endregion

        #region Bulk Editing

        private bool CanBulkEdit(object param)
        {
            return true;
        }

        /// <summary>
        /// The parameter is ignored; the bulk editor has its own view model and does not receive
        /// the current selection.
        /// </summary>
        private void OpenBulkEdit(object param)
        {
            var childWindow = new Child(new Core.UserControls.Boms.BomsBulkEdit()
            {
                DataContext = new BomsBulkEditViewModel()
            })
            {
                WindowState = WindowState.Normal,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                SizeToContent = SizeToContent.Manual,
                
                Width = SystemParameters.WorkArea.Width * 0.5,
                Height = SystemParameters.WorkArea.Height * 0.9,
            };

            WindowsManager.OpenWindow(childWindow, "Default.Actions.BulkEdit.Text");
        }
        #endregion

        public void ViewBomAttachments(BomModel bomModel)
        {
            Child childWindow = new Child(
                    new BomMaterialsAttachments()
                    {
                        DataContext = new BomMaterialsAttachmentsViewModel(bomModel)
                    });
            childWindow.SetStaticDimensions(1000, 500);
            childWindow.ShowMaxRestoreButton = false;
            childWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            childWindow.WindowState = WindowState.Normal;
            // Opened as a dialog owned by this view model's Window; a null label gives an empty
            // title.
            WindowsManager.OpenWindowDialog(childWindow, Window, Core.Properties.Resources.Entities_ProductionOrderRow_Properties_BomAttachments_Label ?? "");
        }

        /// <summary>
        /// The parameter is ignored; the result depends on the whole loaded list, and stays false
        /// until ModelsListAsync has completed successfully.
        /// </summary>
        public bool CanPrintSelectedBoms(BomModel bom)
        {
            if (this.ModelsListAsync.IsSuccessfullyCompleted)
            {
                return this.ModelsListAsync.Result.Any(x => x.IsSelected == true); ;
            } else
            {
                return false;
            }
           
        }

        /// <summary>
        /// Exports every selected model into one PDF and opens it; nothing happens if the list has
        /// not loaded successfully.
        /// </summary>
        public async void PrintSelectedBoms(BomModel bom)
        {
            if (this.ModelsListAsync.IsSuccessfullyCompleted)
            {
                // An indeterminate progress dialog with empty title and message covers the main
                // window during export.
                ProgressDialogController loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, string.Empty, string.Empty);

                loader.SetIndeterminate();

                try
                {
                    List<BomModel> boms = this.ModelsListAsync.Result.Where(x => x.IsSelected == true).ToList();
                    foreach (var bom1 in boms)
                    {
                        // Each selected model is initialised before being handed to the exporter
                        // as its data source.
                        bom1._initModel();
                    }
                    PdfExporter<Bom> pdfExporter = new PdfExporter<Bom>()
                    {
                        DataSource = boms
                    };

                    // Uses the first PdfTemplate whose type item is named "Bom".
                    PdfTemplate pdfTemplate = DbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "Bom");
                    PdfTemplateModel pdfTemplateModel = new PdfTemplateModel(pdfTemplate);

                    // ExportTask returns the generated file's path; the progress dialog is closed
                    // before the file is opened with Process.Start.
                    string generatedFilePath = await Exporter.ExportTask(pdfExporter, pdfTemplateModel, null, null, new Progress<int>(), false, true);

                    await loader.CloseAsync();

                    Process.Start(generatedFilePath);
                }
                catch
                {
                    // Any exception in the export closes the progress dialog if it is still open;
                    // no file is opened and no message is shown.
                    if (loader.IsOpen)
                    {
                        await loader.CloseAsync();
                    }
                }
            }
            
        }

        #region Static methods

        /// <summary>
        /// Static so that Duplicate can build the form for an existing model; the bag-or-box choice
        /// matches the default used by Add when no parameter is given.
        /// </summary>
        public static DynaWindow GetAddWindow(BomsEditableListViewModel editableListViewModel, BomModel bomModel)
        {
            if (InstallationUtils.IsBagsFactory())
            {
                return new AddWindow(new BagBomAdd(editableListViewModel, bomModel)) {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                };
            }
            else
            {
                return new AddWindow(new BomAdd(editableListViewModel, bomModel)) {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                };
            }
        }

        /// <summary>
        /// Casts the window's DataContext to the add view model that GetAddWindow created for the
        /// same installation type and returns that form's database context.
        /// </summary>
        public static ErpDatabaseContainer GetDbContext(DynaWindow addWindow)
        {
            if (InstallationUtils.IsBagsFactory())
            {
                return (addWindow.DataContext as BagBomAddViewModel).DbContext;
            }
            else
            {
                return (addWindow.DataContext as BomAddViewModel).DbContext;
            }
        }
        #endregion
        #endregion
       
    }
}
