/*
 * Lists sales catalog rows from the views database and drives the actions around them: adding,
 * editing, deleting, recalculating, importing and exporting. Bulk actions select rows by combining
 * DefaultWhereExpressions with the filter view model's expressions, and most windows opened here
 * call BuildList or RefreshItem when they close so the list shows stored data again. An edited row
 * is refreshed in place by detaching it and its lot items from ViewsDbContext, loading a fresh
 * untracked copy and reinserting it at the same position. Commands, the filter view model,
 * includes and add types are built on first access and then reused.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.SalesCatalogRows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.Dialogs;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Windows;
using System.Data.SqlTypes;
using System.Linq.Dynamic.Core;
using System;
using System.Windows.Controls;
using ERP.Database;
using System.Threading.Tasks;
using System.Data.Entity;
using System.Collections.ObjectModel;
using ERP.Core.UserControls.SalesCatalogRowsView;
using Infralution.Localization.Wpf;

namespace ERP.Core.ViewModels.SalesCatalogRowsView
{
    public class SalesCatalogRowsViewListViewModel : BaseViewListViewModel<SalesCatalogRowItem>
    {
        private UserControl _editableListActions;
        public SalesCatalogRowsViewFilterViewModel _salesCatalogRowsViewFilterViewModel;
        private List<string> _defaultIncludes;
        private List<AddType> _addTypes;

        /// <summary>
        /// Created on first read; a later set replaces it and raises a change notification.
        /// </summary>
        public override UserControl EditableListActions
        {
            get
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new SalesCatalogRowsEditableListActions();
                }
                return _editableListActions;
            }
            set
            {
                _editableListActions = value;
                NotifyPropertyChanged(nameof(EditableListActions));
            }
        }

        public override BaseViewFilterViewModel<SalesCatalogRowItem> FilterViewModel
        {
            get
            {
                if (_salesCatalogRowsViewFilterViewModel == null)
                {
                    // The filter receives BuildList as its callback, so changing a filter can
                    // reload the list.
                    _salesCatalogRowsViewFilterViewModel = new SalesCatalogRowsViewFilterViewModel(BuildList);
                }
                return _salesCatalogRowsViewFilterViewModel;
            }
        }
        public override List<string> DefaultIncludes
        {
            get
            {
                if (_defaultIncludes == null)
                {
                    // Lot items are eager-loaded with each row; _removeItem, RefreshItem and
                    // Export all walk SalesCatalogRowLotItems.
                    _defaultIncludes = new List<string>() { "SalesCatalogRowLotItems" };
                }
                return _defaultIncludes;
            }
        }
        public override List<AddType> AddTypes
        {
            get
            {
                if (_addTypes == null)
                {
                    _addTypes = new List<AddType>();
                    // The second argument of each entry is the key that Add receives and switches
                    // on, so these strings must match its case labels.
                    _addTypes.Add(new AddType(App.Resources.GetByKey("Default.Tooltips.Add.Text"), "SingleAdd", MaterialDesignThemes.Wpf.PackIconKind.Add));
                    _addTypes.Add(new AddType(App.Resources.GetByKey("SalesCatalogRows.SalesCatalogRowMassiveAdd.Title.Label"), "MassiveAdd", MaterialDesignThemes.Wpf.PackIconKind.AddBox));
                }
                return _addTypes;
            }
        }

        private DelegateCommand _openCatalogRowsRecalculatorCommand;

        public DelegateCommand OpenCatalogRowsRecalculatorCommand
        {
            get
            {
                if (_openCatalogRowsRecalculatorCommand == null)
                {
                    _openCatalogRowsRecalculatorCommand = new DelegateCommand(
                       param => OpenCatalogRowsRecalculator(),
                       param => CanOpenCatalogRowsRecalculator()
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
        private DelegateCommand _openBuilderWindowCommand;
        public DelegateCommand OpenBuilderWindowCommand
        {
            get
            {
                if (_openBuilderWindowCommand == null)
                {
                    // The builder can be opened only while CustomizedCode.IsBeta is true.
                    _openBuilderWindowCommand = new DelegateCommand(
                       param => OpenBuilderWindow(),
                       param => CustomizedCode.IsBeta
                    );
                }
                return _openBuilderWindowCommand;

            }
        }
        private DelegateCommand _openExportWindowCommand;
        public DelegateCommand OpenExportWindowCommand
        {
            get
            {
                if (_openExportWindowCommand == null)
                {
                    _openExportWindowCommand = new DelegateCommand(
                       param => OpenExportWindow()
                    );
                }
                return _openExportWindowCommand;

            }
        }

        private DelegateCommand _openImportWindowCommand;

        public DelegateCommand OpenImportWindowCommand
        {
            get
            {
                if (_openImportWindowCommand == null)
                {
                    _openImportWindowCommand = new DelegateCommand(
                       param => OpenImportWindow(),
                       param => CanOpenImportWindow()
                    );
                }
                return _openImportWindowCommand;

            }
        }

        /// <summary>
        /// Recalculation requires edit permission rather than add permission.
        /// </summary>
        public bool CanOpenCatalogRowsRecalculator()
        {
            return CanEditPermission;
        }

        public void OpenCatalogRowsRecalculator()
        {
            // Seeding with x => true keeps the AND chain neutral: with no default or filter
            // expressions the query matches every row in the view.
            Expression<Func<SalesCatalogRowItem, bool>> expr = x => true;
            foreach (var expression in DefaultWhereExpressions)
            {
                expr = LinqKit.PredicateBuilder.And(expr, expression);
            }

            foreach (var expression in FilterViewModel.GetWhereExpressions())
            {
                expr = LinqKit.PredicateBuilder.And(expr, expression);
            }
            // Only the first 100 matching Ids are passed to the recalculator. When its window
            // closes, the whole list is rebuilt.
            var Ids = ViewsDbContext.Set<SalesCatalogRowItem>().Where(expr).Take(100).Select(x => x.Id).ToList();
            DynaWindow window = new Child(new SalesCatalogRowsRecalculator(Ids));
            window.WindowState = WindowState.Maximized;
            window.SizeToContent = SizeToContent.Manual;
            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.SalesCatalogRowsRecalc.Text", () => BuildList());
        }

        public async void OpenExportWindow()
        {
            DynaWindow window = new Child(new SalesCatalogRowExporter(DbContext));
            window.WindowState = WindowState.Maximized;
            window.SizeToContent = SizeToContent.Manual;
            WindowsManager.OpenWindowDialog(window, Window, "Entities.SalesCatalogRows.ExportWindow.Label");
        }
        public async void OpenBuilderWindow()
        {
            DynaWindow window = new Child(new SalesCatalogRowsBuilder());
            window.WindowState = WindowState.Maximized;
            window.SizeToContent = SizeToContent.Manual;
            WindowsManager.OpenWindowDialog(window, Window, "SalesCatalogRows.SalesCatalogRowMassiveAdd.Title.Label");
        }

        public bool CanOpenImportWindow()
        {
            return CanAddPermission;
        }

        public async void OpenImportWindow()
        {
            var fileContent = string.Empty;
            var filePath = string.Empty;
            using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog())
            {
                // Offers csv, xls and xlsx files, each as a separate choice.
                openFileDialog.Filter = "csv files (*.csv)|*.csv|xls files (*.xls)|*.xls|xlsx files (*.xlsx)|*.xlsx";
                openFileDialog.FilterIndex = 0;
                openFileDialog.RestoreDirectory = true;

                // If the dialog is cancelled, nothing is opened.
                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    filePath = openFileDialog.FileName;
                    // The importer receives the chosen path and the shared DbContext; the window
                    // size is bounded to 800 by 400 minimum and 800 maximum height.
                    DynaWindow window = new Child(new SalesCatalogRowsImporter(filePath, DbContext))
                    {
                        MinWidth = 800,
                        MinHeight = 400,
                        MaxHeight = 800
                    };
                    WindowsManager.OpenWindow(window, "Entities.SalesCatalogRows.ImportWindow.Label");
                }
            }
        }

        private DelegateCommand _deleteCatalogRowsCommand;

        public DelegateCommand DeleteCatalogRowsCommand
        {
            get
            {
                if (_deleteCatalogRowsCommand == null)
                {
                    _deleteCatalogRowsCommand = new DelegateCommand(
                       param => DeleteCatalogRows(),
                       param => CanDeleteCatalogRows()
                    );
                }
                return _deleteCatalogRowsCommand;
            }
            set
            {
                _deleteCatalogRowsCommand = value;
                NotifyPropertyChanged(nameof(DeleteCatalogRowsCommand));
            }
        }


        public bool CanDeleteCatalogRows()
        {
            return CanEditPermission;
        }

        /// <summary>
        /// Uses the same predicate as the recalculator but with no cap, so every row matching the
        /// defaults and filters is passed to the delete window. The query runs against the view
        /// set, not against ItemsCollection.
        /// </summary>
        public void DeleteCatalogRows()
        {
            Expression<Func<SalesCatalogRowItem, bool>> expr = x => true;
            foreach (var expression in DefaultWhereExpressions)
            {
                expr = LinqKit.PredicateBuilder.And(expr, expression);
            }

            foreach (var expression in FilterViewModel.GetWhereExpressions())
            {
                expr = LinqKit.PredicateBuilder.And(expr, expression);
            }
            var Ids = ViewsDbContext.Set<SalesCatalogRowItem>().Where(expr).Select(x => x.Id).ToList();
            var childWindow = new Child(new DeleteSalesCatalogRows(DbContext, null,Ids));
            childWindow.SetStaticDimensions(1000, 800);
            WindowsManager.OpenWindow(childWindow, "Views.MainWindow.Menu.Items.DeleteSalesCatalogRows.Text", () => BuildList());
        }
        /// <summary>
        /// Loads the list as soon as the view model is constructed.
        /// </summary>
        public SalesCatalogRowsViewListViewModel()
        {
            BuildList();
        }

        /// <summary>
        /// param is a key from AddTypes. A null or unknown key does nothing. SingleAdd opens the
        /// editor over a new, empty SalesCatalogRow, and MassiveAdd opens the massive editor with
        /// no model.
        /// </summary>
        public override void Add(object param)
        {
            if (param != null)
            {
                var str = param.ToString();
                switch (str)
                {
                    case "SingleAdd":
                        {
                            var addWindow = new AddWindow(new SalesCatalogRowAdd(null, new SalesCatalogRowModel(new SalesCatalogRow()), null), false);
                            addWindow.ResizeMode = ResizeMode.NoResize;
                            addWindow.SetStaticDimensions(800, 800);
                            WindowsManager.OpenWindow(addWindow, "SalesCatalogRows.SalesCatalogRowAdd.Title.Label");
                            break;
                        }
                    case "MassiveAdd":
                        {
                            var childWindow = new Child(new SalesCatalogRowMassiveEdit(null))
                            {

                                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                                ResizeMode = ResizeMode.NoResize
                            };
                            childWindow.SetStaticDimensions(700, 900);
                            WindowsManager.OpenWindow(childWindow, "SalesCatalogRows.SalesCatalogRowMassiveAdd.Title.Label");
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Lets the user choose between the massive editor on one row and the single-row
        /// editor (any other choice).
        /// </summary>
        public override async void Edit(SalesCatalogRowItem item)
        {
            // Waits for the user's choice before opening any window.
            var editOption = await DialogsManager.SingleOrMassiveEdit(CurrentWindow);
            switch (editOption)
            {
                case EditOption.MassiveEdit:
                    {
                        // The massive path loads the row by Id into a model built on its own
                        // container. Both paths refresh only this row when the window closes.
                        using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            using (var modelItem = new SalesCatalogRowModel(item.Id, context))
                            {
                                var childWindow = new Child(new SalesCatalogRowMassiveEdit(null,modelItem))
                                {

                                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                                    ResizeMode = ResizeMode.NoResize
                                };
                                childWindow.SetStaticDimensions(700, 900);
                                WindowsManager.OpenWindow(childWindow, "SalesCatalogRows.SalesCatalogRowEdit.Title.Label", () => RefreshItem(item));

                            }

                        }
                        break;
                    }
                default:
                    {
                        // The single-row editor receives only the row Id and loads the row itself.
                        var editWindow = new EditWindow(new SalesCatalogRowEdit(null, item.Id), false);
                        editWindow.ResizeMode = ResizeMode.NoResize;
                        editWindow.SetStaticDimensions(800, 800);

                        WindowsManager.OpenWindow(editWindow, "SalesCatalogRows.SalesCatalogRowEdit.Title.Label", () => RefreshItem(item));
                        break;
                    }
            }
        }
        /// <summary>
        /// Replaces a list row with a freshly loaded copy at the same position. Example: a row at
        /// index 3 is removed, reloaded by Id, and the new object is inserted at index 3.
        /// </summary>
        public virtual async Task RefreshItem(SalesCatalogRowItem viewItem)
        {
            // A row that is not in the list is only detached, so the context stops tracking it;
            // nothing is reloaded.
            if (!ItemsCollection.Contains(viewItem))
            {
                if (ViewsDbContext.Entry<SalesCatalogRowItem>(viewItem).State
                    != EntityState.Detached)
                {
                    ViewsDbContext.Entry<SalesCatalogRowItem>(viewItem)
                        .State = EntityState.Detached;
                }
            }
            if (ItemsCollection.Contains(viewItem))
            {
                // Removal comes before Attach because EF6 throws when attaching an entity whose
                // key is already tracked, so the old row and its lot items must be detached first.
                var index = _removeItem(viewItem);
                // If the row no longer exists, null comes back and the row stays out of the list.
                var refreshedItem = await _getRefreshedItem(viewItem);
                if (index != -1 && refreshedItem != null)
                {
                    try
                    {
                        // Any exception from Attach is caught, and the refreshed row is still
                        // passed on and inserted.
                        ViewsDbContext.SalesCatalogRowsEditableList.Attach(refreshedItem);
                    }
                    catch (Exception)
                    {

                    }
                    // Runs with both the old and the new object before the new one enters the
                    // list.
                    CustomRefreshItem(viewItem, refreshedItem);
                    ItemsCollection.Insert(index, refreshedItem);
                }
            }
        }
        /// <summary>
        /// Uses a separate short-lived context with AsNoTracking, so the copy reflects the database
        /// rather than ViewsDbContext's cache and can then be attached to ViewsDbContext.
        /// </summary>
        private async Task<SalesCatalogRowItem> _getRefreshedItem(SalesCatalogRowItem viewItem)
        {
            using (var dbContext = new Database.Views.ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                var item = await dbContext.SalesCatalogRowsEditableList.Include(x => x.SalesCatalogRowLotItems).AsNoTracking().Where(x => x.Id == viewItem.Id).FirstOrDefaultAsync();
                return item;
            }
        }
        /// <summary>
        /// Detaches the row and its lot items, then removes the row from ItemsCollection. Returns
        /// the row's former index, or -1 if it was not listed.
        /// </summary>
        private int _removeItem(SalesCatalogRowItem viewItem)
        {
            if (ViewsDbContext.Entry<SalesCatalogRowItem>(viewItem).State != EntityState.Detached)
            {
                // Children are detached before the parent. ToList copies the collection because
                // the overload removes items from it while the loop runs.
                if (viewItem.SalesCatalogRowLotItems.Any())
                {
                    foreach (var item in viewItem.SalesCatalogRowLotItems.ToList())
                    {
                        _removeItem(viewItem, item);
                    }
                }
                ViewsDbContext.Entry<SalesCatalogRowItem>(viewItem).State = EntityState.Detached;
            }
            if (ItemsCollection.Contains(viewItem))
            {
                var index = ItemsCollection.IndexOf(viewItem);
                if (index != -1)
                {
                    // If the row was tracked, the first loop has already emptied the collection.
                    // Otherwise the lot items are removed here without being detached.
                    if (viewItem.SalesCatalogRowLotItems.Any())
                    {
                        foreach (var item in viewItem.SalesCatalogRowLotItems.ToList())
                        {
                            viewItem.SalesCatalogRowLotItems.Remove(item);
                        }
                    }
                    ItemsCollection.RemoveAt(index);
                }
                return index;
            }
            return -1;
        }
        /// <summary>
        /// Detaches one lot item and removes it from its parent row. Returns its former index, or
        /// -1 if it was not in the row.
        /// </summary>
        private int _removeItem(SalesCatalogRowItem viewItem, SalesCatalogRowLotItem viewInnerItem)
        {
            if (ViewsDbContext.Entry<SalesCatalogRowLotItem>(viewInnerItem).State != EntityState.Detached)
            {
                ViewsDbContext.Entry<SalesCatalogRowLotItem>(viewInnerItem).State = EntityState.Detached;
            }
            if (viewItem.SalesCatalogRowLotItems.Contains(viewInnerItem))
            {
                var index = viewItem.SalesCatalogRowLotItems.IndexOf(viewInnerItem);
                if (index != -1)
                {

                    viewItem.SalesCatalogRowLotItems.RemoveAt(index);
                }
                return index;
            }
            return -1;

        }
        public override void Export()
        {
            // Export works on lot items, not rows: it flattens the lot items of every row
            // currently in ItemsCollection.
            var selectedSalesCatalogRowLotItems = new ObservableCollection<SalesCatalogRowLotItem>(ItemsCollection.SelectMany(x => x.SalesCatalogRowLotItems));
            var viewModel = new SalesCatalogRowsViewExportViewModel(selectedSalesCatalogRowLotItems);
            // The view model is disposed when OpenWindowDialog returns and the block ends.
            using (viewModel)
            {
                // Setting PageLimit to the item count puts everything on a single page.
                viewModel.PageLimit = selectedSalesCatalogRowLotItems.Count;
                var window = new BaseViewExportWindow(viewModel);
                WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
            }
        }
        /// <summary>
        /// Static add-permission check covering both the editable list and this view list.
        /// </summary>
        public static bool CheckCanAdd()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            { 
                var sensibleMenuItem = Models.SensibleMenuItemHelper.GetSensibleUserMenuItem(new List<string>() { "ERP.Core.UserControls.SalesCatalogRows.SalesCatalogRowsEditableList", "ERP.Core.UserControls.SalesCatalogRowsView.SalesCatalogRowsViewList" });
                // A missing menu item counts as allowed; otherwise its CanAdd flag decides.
                if (sensibleMenuItem == null || sensibleMenuItem.CanAdd)
                {
                    return true;
                }
                // On denial the user receives a warning notification before false is returned.
                NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.ApplicationFunctionalities_Action_CannotExecute_Text);
                return false;
            }
        }
    }
}
