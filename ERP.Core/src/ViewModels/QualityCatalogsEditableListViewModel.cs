/*
 * Drives the editable list of quality catalogs. The constructor wires up a filter view model, a
 * query over QualityCatalogs that includes Customer and Supplier, a sorter and a paginator, then
 * builds the list and runs a first filter. ModelBuilder turns each entity into a
 * QualityCatalogModel. Add and Edit open windows obtained from QualityCatalogsViewListViewModel,
 * with the catalog type chosen from the installation kind. Commands open the export and row
 * recalculation dialogs, and the action controls and the add types are created on first read and
 * then cached.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.QualityCatalogs;
using ERP.Core.ViewModels.QualityCatalogs;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Utilities;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel del QualityCatalogEditableList.
    /// </summary>
    public class QualityCatalogsEditableListViewModel : BaseEditableListViewModel<QualityCatalogModel, QualityCatalog>
    {
        #region properties

        private UserControl _editableListActions;
        public override UserControl EditableListActions
        {
            get
            {
                // The control is created on first read and reused after that; assigning through
                // the setter replaces it and raises change notification for bound views.
                if (_editableListActions == null)
                {
                    _editableListActions = new QualityCatalogsEditableListActions();
                }
                return _editableListActions;
            }
            set
            {
                _editableListActions = value;
                NotifyPropertyChanged(nameof(EditableListActions));
            }
        }

        /// <summary>
        /// Comando de la acción de exportar
        /// </summary>
        private DelegateCommand _openExportWindowCommand;
        /// <summary>
        /// The command is built once on first access, and its can-execute check goes through
        /// CanOpenExportWindow.
        /// </summary>
        public DelegateCommand OpenExportWindowCommand
        {
            get
            {
                if (_openExportWindowCommand == null)
                {
                    _openExportWindowCommand = new DelegateCommand(
                        (param) => OpenExportWindow(),
                        (param) => CanOpenExportWindow()
                    );
                }
                return _openExportWindowCommand;
            }
        }

        private DelegateCommand _openCatalogRowsRecalculatorCommand;
        /// <summary>
        /// Unlike the export command, this one has a setter that raises change notification; the
        /// lazily built default is used only while the field is null.
        /// </summary>
        public DelegateCommand OpenCatalogRowsRecalculatorCommand
        {
            get
            {
                if (_openCatalogRowsRecalculatorCommand == null)
                {
                    _openCatalogRowsRecalculatorCommand = new DelegateCommand(
                        (param) => OpenCatalogRowsRecalculator(),
                        (param) => CanOpenCatalogRowsRecalculator()
                    );
                }
                return _openCatalogRowsRecalculatorCommand;
            }
            set
            {
                _openCatalogRowsRecalculatorCommand = value;
                NotifyPropertyChanged(nameof(OpenCatalogRowsRecalculatorCommand));
            }
        }

        private DelegateCommand _openImportWindowCommand;

        public DelegateCommand OpenImportWindowCommand
        {
            get
            {
                if (_openImportWindowCommand == null)
                {
                    // No can-execute delegate is passed here, unlike the export and recalculator
                    // commands.
                    _openImportWindowCommand = new DelegateCommand((param) => OpenImportWindow());
                }

                return _openImportWindowCommand;
            }
        }

        private List<AddType> _addTypes;
        public override List<AddType> AddTypes
        {
            get
            {
                if (_addTypes == null)
                {
                    _addTypes = new List<AddType>();
                    // Each matching factory kind adds its own entry, so an installation of several
                    // kinds lists several types, and the integrated, sheets and box kinds all
                    // share the corrugated sheet entry. The list is cached after the first read,
                    // so these checks run only once.
                    if (InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsSheetsFactory() || InstallationUtils.IsBoxFactory())
                    {
                        // The key string is the same one Add falls back to, so both paths name the
                        // types alike.
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Qualities.CorrugatedSheetQualityCatalogAdd.Title.Label"), "CorrugatedSheet", (PackIconKind)4141));
                    }
                    if (InstallationUtils.IsFoldingCartonFactory())
                    {
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Qualities.FoldingCartonQualityCatalogAdd.Title.Label"), "FoldingCarton", (PackIconKind)2316));
                    }
                    if (InstallationUtils.IsBagsFactory())
                    {
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Qualities.BagQualityCatalogAdd.Title.Label"), "Bag", (PackIconKind)4921));
                    }
                }
                return _addTypes;
            }
        }

        #endregion properties

        #region constructors + loads + generic methods

        public QualityCatalogsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model receives Filter as its callback.
            FilterViewModel = new QualityCatalogsFilterViewModel(() => Filter());
            // Customer and Supplier are included because the first two sort fields read Name1
            // through these navigation properties.
            List<string> includes = new List<string>()
            {
                nameof(QualityCatalog.Customer),
                nameof(QualityCatalog.Supplier),
            };
            var queryBuilder = new QueryBuilder<QualityCatalog>(DbContext.QualityCatalogs, null, null, null, includes);
            // Only the customer name field passes the extra argument 1. Numbers and dates become
            // text keys here, so wherever the sorter orders by them the comparison is textual: 100
            // comes before 20.
            var sortableFields = new List<SortableField<QualityCatalog>>() {
                new SortableField<QualityCatalog>(entity => entity.Customer.Name1, 1),
                new SortableField<QualityCatalog>(entity => entity.Supplier.Name1),
                new SortableField<QualityCatalog>(entity => entity.MinM2.ToString()),
                new SortableField<QualityCatalog>(entity => entity.EffectiveDate.ToString()),
                new SortableField<QualityCatalog>(entity => entity.ExpirationDate.ToString()),
                new SortableField<QualityCatalog>(entity => entity.Code),
                new SortableField<QualityCatalog>(entity => entity.ExternalCode)
            };
            var sorter = new Sorter<QualityCatalog>(sortableFields);
            
            // The query builder and the sorter are handed to the paginator, which is assigned
            // before the list is built and filtered in the last two steps.
            Paginator = new Paginator<QualityCatalog>(queryBuilder,15,7,sorter);
            BuildListAsync(ModelBuilder);
            Filter();
        }

        #endregion constructors + loads + generic methods

        #region methods

        public override QualityCatalogModel ModelBuilder(QualityCatalog entity)
        {
            // Every entity in this list is wrapped with the flag set to true.
            return new QualityCatalogModel(entity, true);
        }

        public override void Add(object param)
        {
            // A null parameter falls back by installation kind, checking bags first, then folding
            // carton, else corrugated sheet. For example, an installation that is both bags and
            // folding carton gets Bag.
            if(param == null)
            {
                if (InstallationUtils.IsBagsFactory())
                {
                    param = "Bag";
                }
                else if (InstallationUtils.IsFoldingCartonFactory())
                {
                    param = "FoldingCarton";
                }
                else
                {
                    param = "CorrugatedSheet";
                }
            }
            WindowsManager.OpenWindow(QualityCatalogsViewListViewModel.GetAddWindow(param.ToString()), "QualityCatalogs.QualityCatalogAdd.Title.Label");
        }

        public override void Edit(QualityCatalogModel model)
        {
            // The edit window is chosen from the entity's stored Type and loads the catalog by its
            // Id; a null model throws here.
            WindowsManager.OpenWindow(QualityCatalogsViewListViewModel.GetEditWindow(model.Entity.Type, model.Entity.Id), "QualityCatalogs.QualityCatalogEdit.Title.Label");
        }

        public override void UndockEditableList(object param)
        {
            // The base handling runs first, and then a new maximized child window is opened that
            // hosts a fresh QualityCatalogsEditableList.
            base.UndockEditableList(param);
            WindowsManager.OpenWindow(
                new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new QualityCatalogsEditableList())) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual },
                "Views.MainWindow.Menu.Items.QualityCatalogs.Text"
            );
        }

        /// <summary>
        /// Export is offered only when CustomizedCode.IsVellalor returns true, so the command stays
        /// disabled for every other installation.
        /// </summary>
        public bool CanOpenExportWindow()
        {
            return CustomizedCode.IsVellalor();
        }
        /// <summary>
        /// Abre la ventana de exportación pasando el listado de modelos a exportar.
        /// </summary>
        public void OpenExportWindow()
        {
            var modelsToExport = new List<QualityCatalogModel>();
            var exporter = new Child(new QualityCatalogExporter(modelsToExport, DbContext));
            // The exporter is shown modally over this view model's Window at a fixed 1300 by 800.
            exporter.SetStaticDimensions(1300, 800);
            WindowsManager.OpenWindowDialog(exporter, Window, "Views.MainWindow.Menu.Items.QualityCatalogs.Text");
        }

        public async void OpenImportWindow()
        {
            string filePath = string.Empty;
            string fileExt = string.Empty;
            using (var ofd = new System.Windows.Forms.OpenFileDialog())
            {
                ofd.Filter = "csv files (*.csv)|*.csv";
                ofd.FilterIndex = 0;
                ofd.RestoreDirectory = true;
            }
        }

        public bool CanOpenCatalogRowsRecalculator()
        {
            // This check always returns true, so the recalculator command does not depend on the
            // installation or on the selection.
            return true;
        }

        public void OpenCatalogRowsRecalculator()
        {
            // The recalculator shares this list's DbContext, and Filter is passed to the dialog as
            // its callback.
            var windowContent = new QualityCatalogsRecalculator(DbContext);
            var window = new Child(windowContent);
            window.SetStaticDimensions(1400, 800);
            WindowsManager.OpenWindowDialog(window, Window, "Views.MainWindow.Menu.Items.QualityCatalogRowsRecalc.Text", () => Filter());
        }

        public override void Delete(QualityCatalogModel model)
        {
        }

        #endregion methods
    }
}
