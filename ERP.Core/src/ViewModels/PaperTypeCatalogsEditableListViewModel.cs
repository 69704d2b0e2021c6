/*
 * Drives the paper type catalog list. The constructor wires a filter view model, a query over
 * PaperTypeCatalogs that includes PaperType, a sorter and a paginator, and then loads the first
 * list. Add, Edit and View open windows by key. Edit and View first ask for single or massive
 * mode; massive mode seeds its dialog from a freshly read entity. ExportAll writes a PDF from
 * either the selected loaded rows or the whole query. AreAllItemsSelected chooses between the two,
 * and each validation tick refreshes whether export is allowed.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.PaperTypeCatalogs;
using ERP.Core.ViewModels.Dialogs;
using ERP.Core.ViewModels.PaperTypeCatalogs;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using static ERP.Domain.DatabaseContextManager;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class PaperTypeCatalogsEditableListViewModel : BaseEditableListViewModel<PaperTypeCatalogModel, PaperTypeCatalog>
    {
        /// <summary>
        /// Built once, on the first read of AddTypes.
        /// </summary>
        private List<AddType> _addTypes;
        private UserControl _editableListSelectableActions;
        #region Public properties

        public override List<AddType> AddTypes
        {
            get
            {
                if (_addTypes == null)
                {
                    // The second string in each entry is the parameter that Add switches on, so
                    // these keys must match its case labels.
                    _addTypes = new List<AddType>()
                    {
                        new AddType(App.Resources.GetByKey("Default.Tooltips.Add.Text"), "SingleAdd", (MaterialDesignThemes.Wpf.PackIconKind)4364),
                        new AddType(App.Resources.GetByKey("PaperTypeCatalogs.PaperTypeCatalogMassiveAdd.Title.Label"), "MassiveAdd", (MaterialDesignThemes.Wpf.PackIconKind)4354)
                    };
                }
                return _addTypes;
            }
        }
        public override UserControl EditableListSelectableActions
        {
            get
            {
                // Created lazily on the first read; the setter replaces it and notifies the view.
                if (_editableListSelectableActions == null) _editableListSelectableActions = new PaperTypeCatalogsEditableListActions();
                return _editableListSelectableActions;
            }
            set
            {
                _editableListSelectableActions = value;
                NotifyPropertyChanged("EditableListSelectableActions");
            }
        }

        public DelegateCommand ExportAllCommand
        {
            get
            {
                // Enabled through CanExportAll. OnValidationTickElapsed calls
                // RaiseCanExecuteChanged on each tick, so the enabled state follows selection
                // changes.
                if (_exportAllCommand == null)
                    _exportAllCommand = new DelegateCommand(
                        _ => ExportAll(),
                        _ => CanExportAll()
                    );
                return _exportAllCommand;
            }
        }
        public bool CanExportAll()
        {
            // Export is allowed only when the loaded list exists and at least one row is selected.
            // Setting AreAllItemsSelected marks every loaded row, so it also enables export.
            return ModelsListAsync.Result != null &&
                ModelsListAsync.Result.Any() &&
                ModelsListAsync.Result.Any(x => x.IsSelected);
        }
        private ERP.Core.Interfaces.DelegateCommand _exportAllCommand;
        private bool _areAllItemsSelected;
        public async Task ExportAll()
        {
            ProgressDialogController loader = null;
            try
            {
                // The indeterminate progress dialog stays up for the whole export and is closed
                // on both success and failure.
                loader = await DialogManager.ShowProgressAsync((MetroWindow)CurrentWindow, string.Empty, string.Empty);
                loader.SetIndeterminate();
                // With select-all, the paginator's query builder runs again and every row it
                // returns is exported, not just the loaded page. Otherwise only the selected rows
                // already loaded are used.
                var exporter = new PdfExporter<PaperTypeCatalog>
                {
                    DataSource = AreAllItemsSelected ? Paginator.QueryBuilder.BuildQuery().ToList().Select(x => new PaperTypeCatalogModel(x)) : ModelsListAsync.Result.Where(x => x.IsSelected)
                };
                // The template is looked up by the name of its type combo item.
                var pdfTemplate = DbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "PaperTypeCatalogs");
                var pdfTemplateModel = new PdfTemplateModel(pdfTemplate);
                // Progress goes to a fresh Progress<int> with no handler, so the indeterminate
                // loader is the only feedback.
                var pdfPath = await Exporter.ExportTask<PaperTypeCatalog>(exporter, pdfTemplateModel, null, null, new Progress<int>());
                // An empty or null path skips opening; otherwise the file is opened through the
                // shell's default handler.
                if (!string.IsNullOrEmpty(pdfPath)) System.Diagnostics.Process.Start(pdfPath);
                await loader.CloseAsync();
            }
            catch (Exception ex)
            {
                // The loader is still null if ShowProgressAsync itself threw, hence the check
                // before closing.
                if (loader != null) await loader.CloseAsync();
                await DialogManager.ShowMessageAsync((MetroWindow)CurrentWindow, string.Empty, ex.Message);
            }

        }
        public bool AreAllItemsSelected
        {
            get => _areAllItemsSelected;
            // Pushes the same value onto each loaded row so the row checkboxes follow the header.
            // ExportAll reads this flag to choose between the full query and the selected rows.
            set
            {
                _areAllItemsSelected = value;
                if (ModelsListAsync.Result != null) foreach (var model in ModelsListAsync.Result) model.IsSelected = value;
                NotifyPropertyChanged("AreAllItemsSelected");
            }
        }
        #endregion Public properties

        #region Constructor
        /// <summary>
        /// Init a new instance of the Paper type catalog editable list view model class
        /// </summary>
        public PaperTypeCatalogsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            #region Filter and Paginator
            // The filter view model is given Filter as its callback.
            FilterViewModel = new PaperTypeCatalogsFilterViewModel(() => Filter());

            // PaperType is included eagerly because one sort field orders by PaperType.Code.
            var foreignKeysToInclude = new List<string>() { nameof(PaperType) };

            var queryBuilder = new QueryBuilder<PaperTypeCatalog>(DbContext.PaperTypeCatalogs, includes: foreignKeysToInclude);

            // A match-all default predicate, so no rows are excluded before the user's filter
            // applies.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            var sortableFields = new List<SortableField<PaperTypeCatalog>>
            {
                new SortableField<PaperTypeCatalog>(entity => entity.EffectiveDate, 1, 0),
                new SortableField<PaperTypeCatalog>(entity => entity.ExpirationDate),
                new SortableField<PaperTypeCatalog>(entity => entity.PaperType.Code),
                new SortableField<PaperTypeCatalog>(entity => entity.CostCatalogA),
                new SortableField<PaperTypeCatalog>(entity => entity.CostCatalogB),
                new SortableField<PaperTypeCatalog>(entity => entity.CostCatalogC),
                new SortableField<PaperTypeCatalog>(entity => entity.CostCatalogD)
            };
            var sorter = new Sorter<PaperTypeCatalog>(sortableFields);

            // The paginator owns the query builder and sorter; ExportAll reuses its QueryBuilder
            // for select-all exports.
            Paginator = new Paginator<PaperTypeCatalog>(queryBuilder, 15, 7, sorter);
            #endregion Filter and Paginator

            // The export view model receives this same paginator, so it works over the same query.
            DynaExportViewModel = new PaperTypeCatalogsExportViewModel(Paginator as Paginator<PaperTypeCatalog>);

            // Called last, once the filter, paginator and export view model are in place.
            BuildListAsync(ModelBuilder);
        }
        #endregion Constructor

        #region Public methods

        public override Task OnValidationTickElapsed()
        {
            // Refreshes the export command's enabled state before the base tick logic runs.
            ExportAllCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Wraps each loaded entity in its model; the constructor passes this method to
        /// BuildListAsync.
        /// </summary>
        public override PaperTypeCatalogModel ModelBuilder(PaperTypeCatalog entity)
        {
            return new PaperTypeCatalogModel(entity);
        }


        /// <summary>
        /// Show the add a model dialog
        /// </summary>
        public override void Add(object param)
        {
            // param is a key from AddTypes; any other key opens nothing.
            switch (param.ToString())
            {
                case "SingleAdd":
                    // A single add starts from a blank entity.
                    var addWindow = new AddWindow(new PaperTypeCatalogAdd(this, new PaperTypeCatalogModel(new PaperTypeCatalog())));
                    WindowsManager.OpenWindow(addWindow, "PaperTypeCatalogs.PaperTypeCatalogAdd.Title.Label");
                    break;
                case "MassiveAdd":
                    // A massive add opens a centered, fixed-size, non-resizable child window
                    // without building an entity first.
                    var child = new Child(new PaperTypeCatalogMassiveAdd(this));
                    child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    child.ResizeMode = ResizeMode.NoResize;
                    child.SetStaticDimensions(700, 900);
                    WindowsManager.OpenWindow(child, "PaperTypeCatalogs.PaperTypeCatalogMassiveAdd.Title.Label");
                    break;
            }

        }

        /// <summary>
        /// Shows the edit a model dialog
        /// </summary>
        /// <param name="model">Paper type catalog model to edit</param>
        public override async void Edit(PaperTypeCatalogModel model)
        {
            // The user picks single or massive mode first; any other option matches no case, so
            // nothing opens.
            EditOption option = await DialogsManager.SingleOrMassiveEdit(CurrentWindow);

            switch (option)
            {
                case EditOption.MassiveEdit:
                    // A separate, short-lived context on the selected connection reads the stored
                    // effective date, expiration date and cost rate that seed the massive edit
                    // dialog.
                    using (var database = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var entityPaperTypeCatalog = database.PaperTypeCatalogs.Where(x => x.Id == model.Entity.Id).FirstOrDefault();
                        // break leaves the switch and disposes the context, so a row that no
                        // longer exists opens nothing.
                        if (entityPaperTypeCatalog == null) break;
                        var child = new Child(new PaperTypeCatalogMassiveEdit(entityPaperTypeCatalog.EffectiveDate, entityPaperTypeCatalog.ExpirationDate, entityPaperTypeCatalog.CostRate, this));
                        child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        child.ResizeMode = ResizeMode.NoResize;
                        child.SetStaticDimensions(700, 900);
                        WindowsManager.OpenWindow(child, "PaperTypeCatalogs.PaperTypeCatalogEdit.Title.Label");
                    }
                    break;
                case EditOption.SingleEdit:
                    // The single edit control receives only the Id, not the loaded model.
                    var editWindow = new EditWindow(new Core.UserControls.PaperTypeCatalogs.PaperTypeCatalogEdit(this, model.Entity.Id));
                    WindowsManager.OpenWindow(editWindow, "PaperTypeCatalogs.PaperTypeCatalogEdit.Title.Label");
                    break;
            }
        }

        /// <summary>
        /// Follows the same flow as Edit but opens view windows: the massive dialog's view model
        /// gets IsOpenedInView set, and single mode uses a ViewWindow.
        /// </summary>
        public override async void View(PaperTypeCatalogModel model)
        {
            EditOption option = await DialogsManager.SingleOrMassiveEdit(CurrentWindow);

            switch (option)
            {
                case EditOption.MassiveEdit:
                    using (var database = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var entityPaperTypeCatalog = database.PaperTypeCatalogs.Where(x => x.Id == model.Entity.Id).FirstOrDefault();
                        if (entityPaperTypeCatalog == null) break;
                        // The view model is flagged before the window opens, so the dialog starts
                        // in view mode.
                        var view = new PaperTypeCatalogMassiveEdit(entityPaperTypeCatalog.EffectiveDate, entityPaperTypeCatalog.ExpirationDate, entityPaperTypeCatalog.CostRate, this);
                        (view.DataContext as PaperTypeCatalogMassiveEditViewModel).IsOpenedInView = true;
                        var child = new Child(view);
                        child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        child.ResizeMode = ResizeMode.NoResize;
                        child.SetStaticDimensions(700, 900);
                        WindowsManager.OpenWindow(child, "PaperTypeCatalogs.PaperTypeCatalogEdit.Title.Label");
                    }
                    break;
                case EditOption.SingleEdit:
                    var viewWindow = new ViewWindow(new Core.UserControls.PaperTypeCatalogs.PaperTypeCatalogEdit(this, model.Entity.Id));
                    WindowsManager.OpenWindow(viewWindow, "PaperTypeCatalogs.PaperTypeCatalogView.Title.Label");
                    break;
            }
        }

        /// <summary>
        /// Show the delete a model dialog
        /// </summary>
        /// <param name="model">Paper type catalog to delete</param>
        public override void Delete(PaperTypeCatalogModel model)
        {
            // The confirmation dialog is bound to a delete view model built for this list and the
            // chosen model.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new PaperTypeCatalogDeleteViewModel(this, model) }));
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            // After the base class handles undocking, a new list control is hosted maximized in
            // its own window with manual sizing.
            var dynaWindow = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new PaperTypeCatalogsEditableList())) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
            WindowsManager.OpenWindow(dynaWindow, "Views.MainWindow.Menu.Items.PaperTypeCatalogs.Text");
        }



        #endregion Public methods


    }
}
