/*
 * Gives the supplier search list its supplier-specific behaviour, layered on the generic search
 * list base. It creates its filter view model lazily, opens the supplier add window, and opens an
 * existing supplier in either an edit or a read-only window. When an add window closes, the
 * callback reports the new supplier's Id through AfterAdd and then selects that supplier in the
 * list.
 */
using System.Collections.Generic;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.UserControls.Suppliers;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database.DynaSearchs;
using ERP.Database;
using System.Windows.Controls;
using System.Windows.Threading;
using Supplier = ERP.Database.Supplier;

namespace ERP.Core.ViewModels.SuppliersView
{
    public class SuppliersDynaSearchListViewModel : BaseDynaSearchListViewModel<SupplierDynaSearchItem>
    {
        private SuppliersDynaSearchFilterViewModel _filterViewModel;

        public override BaseDynaSearchFilterViewModel<SupplierDynaSearchItem> FilterViewModel
        {
            get
            {
                // Built on first read and then reused. The filter receives BuildList as a
                // callback, so the filter and the list share one rebuild path.
                if (_filterViewModel == null)
                    _filterViewModel = new SuppliersDynaSearchFilterViewModel(BuildList);
                return _filterViewModel;
            }
        }

        public override void Add(object param)
        {
            // The add window is built around a model that wraps a fresh, unsaved Supplier.
            using (var supplierModel = new SupplierModel(new Supplier()))
            {
                WindowsManager.OpenWindow(SuppliersViewListViewModel.GetAddWindow(null, supplierModel), "Suppliers.SuppliersAdd.Title.Text", () =>
                {
                    // The Id is read when the callback runs, so it is the Id the window assigned
                    // to the entity. AfterAdd is optional; the selection is made either way.
                    AfterAdd?.Invoke(supplierModel.Entity.Id);
                    SetSelectedModel(supplierModel.Entity.Id);
                });
            }
        }

        /// <summary>
        /// Each read returns a new list with one menu entry key.
        /// </summary>
        public override List<string> MenuItems => new List<string>() { "ERP.Core.UserControls.SuppliersView.SuppliersViewList" };

        public SuppliersDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {
        }

        public SuppliersDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
        }

        public override void Open(SupplierDynaSearchItem searchItem, bool canEdit)
        {
            DynaWindow window = null;
            SuppliersEditableListViewModel model = null;
            // Only the item's Id is handed to the edit control; no list view model is supplied.
            var userControl = new SupplierEdit(model, searchItem.Id);
            // The same control goes into an EditWindow when editing is allowed, otherwise into a
            // read-only ViewWindow.
            if (canEdit)
            {
                window = new EditWindow(userControl, false);
            }
            else
            {
                window = new ViewWindow(userControl, false);
            }
            WindowsManager.OpenWindow(window, "Suppliers.SuppliersEdit.Title.Text");
        }

        public override DynaSearchListWindow GetSearchListWindow()
        {
            // The list control binds to this view model through its DataContext.
            return new DynaSearchListWindow(new SuppliersDynaSearchList { DataContext = this });
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
        }
    }
}
