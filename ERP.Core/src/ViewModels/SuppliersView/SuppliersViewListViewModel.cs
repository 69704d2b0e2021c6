/*
 * Lists suppliers in a view with filtering and export, and opens the add, edit, view and undocked
 * windows for them. The filter view model gets BuildList as its callback. The constructor wires
 * export over ItemsCollection and then loads the list. Delete works through the shared DbContext.
 * The static window factories can also be used without an instance.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Suppliers;
using ERP.Core.UserControls.SuppliersView;
using ERP.Core.Models;
using ERP.Core.ViewModels.Suppliers;
using ERP.Database;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Data.Entity;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.SuppliersView
{
    public class SuppliersViewListViewModel : BaseViewListViewModel<SupplierItem>
    {
        public SuppliersViewFilterViewModel _suppliersViewFilterViewModel;
        /// <summary>
        /// Created on first read with BuildList as its callback, so applying the filter rebuilds
        /// the list.
        /// </summary>
        public override BaseViewFilterViewModel<SupplierItem> FilterViewModel =>
            _suppliersViewFilterViewModel ?? (_suppliersViewFilterViewModel = new SuppliersViewFilterViewModel(BuildList));
        #region Constructors
        /// <summary>
        /// The export view model is bound to ItemsCollection before BuildList fills it.
        /// </summary>
        public SuppliersViewListViewModel() : base()
        {
            BaseViewExportViewModel = new SuppliersViewExportViewModel(ItemsCollection);
            BuildList();
        }
        #endregion Constructors

        #region Methods

        #region Public Methods

        public override void Add(object param) => WindowsManager.OpenWindow(GetAddWindow(param), "Suppliers.SuppliersAdd.Title.Text");
        public override void Edit(SupplierItem SupplierItem) => WindowsManager.OpenWindow(GetEditWindow(SupplierItem.Id), "Suppliers.SuppliersEdit.Title.Text");
        public override void View(SupplierItem SupplierItem) => WindowsManager.OpenWindow(GetViewWindow(SupplierItem.Id), "Suppliers.SuppliersView.Title.Text");
        public override void Undock(object param) =>
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new SuppliersViewList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.Suppliers.Text");

        /// <summary>
        /// Loads the supplier by id into the shared DbContext, deletes it there and returns the
        /// model's result. The model is disposed afterwards.
        /// </summary>
        public override bool Delete(int id)
        {
            using (SupplierModel model = new SupplierModel(id, DbContext))
            {
                return model.Delete(DbContext);
            }
        }

        /// <summary>
        /// With no model given, a new empty Supplier is wrapped, so the add window always has an
        /// entity to edit.
        /// </summary>
        public static DynaWindow GetAddWindow(object param, SupplierModel SupplierModel = null)
        {
            if (SupplierModel is null) SupplierModel = new SupplierModel(new Supplier());
            return new AddWindow(new SupplierAdd(null, SupplierModel)) { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized };
        }

        public static DynaWindow GetEditWindow(int id) =>
            new EditWindow(new SupplierEdit(null, id)) { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized };

        /// <summary>
        /// Uses the same SupplierEdit control as the edit window. Only the window type differs.
        /// </summary>
        public static DynaWindow GetViewWindow(int id) =>
            new ViewWindow(new SupplierEdit(null, id)) { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized };

        /// <summary>
        /// Expects the window's DataContext to be a SupplierAddViewModel; any other type makes the
        /// cast yield null and the property access fail.
        /// </summary>
        public static ErpDatabaseContainer GetDbContext(DynaWindow addWindow) => (addWindow.DataContext as SupplierAddViewModel).DbContext;
        #endregion Public Methods

        #endregion Methods
    }
}
