/*
 * Drives the customer quick-search list: it owns a lazily created filter view model wired to
 * rebuild the list, supplies the window that hosts the search control, and opens or adds
 * customers. Opening picks the editor from the item's customer type and the window kind from
 * canEdit. Adding opens an add window whose callback notifies AfterAdd and selects the new record.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Customers;
using ERP.Core.UserControls.CustomersProspect;
using ERP.Core.UserControls.CustomersView;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CustomersViews;
using ERP.Database;
using ERP.Database.DynaSearchs;
using Customer = ERP.Database.Customer;

namespace ERP.Core.ViewModels.CustomersView
{
    public class CustomersDynaSearchListViewModel : BaseDynaSearchListViewModel<CustomerDynaSearchItem>
    {
        private CustomersDynaSearchFilterViewModel _filterViewModel;

        public CustomersDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true) { }

        public CustomersDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true) { }

        public override BaseDynaSearchFilterViewModel<CustomerDynaSearchItem> FilterViewModel
        {
            get
            {
                // Created on first access with BuildList as its callback, so the filter view model
                // can trigger a list rebuild; later reads return the same instance.
                if (_filterViewModel == null)
                    _filterViewModel = new CustomersDynaSearchFilterViewModel(BuildList);
                return _filterViewModel;
            }
        }

        /// <summary>
        /// A new list is built on each read.
        /// </summary>
        public override List<string> MenuItems => new List<string> { "ERP.Core.UserControls.CustomersView.CustomersViewList" };

        public override DynaSearchListWindow GetSearchListWindow()
        {
            // DataContext is set to this view model so the search control binds to it.
            var customersDynaSearchList = new CustomersDynaSearchList { DataContext = this };
            return new DynaSearchListWindow(customersDynaSearchList);
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            base.InitializeViewModel(shouldLoadAdvancedFilters);
        }

        public override void Open(CustomerDynaSearchItem searchItem, bool canEdit)
        {
            DynaWindow window = null;
            UserControl control = null;

            // This is an exact, case-sensitive comparison: only the literal "Cliente Effettivo"
            // opens CustomerEdit, and any other value, including null, opens CustomerProspectEdit.
            if (searchItem.CustomerType == "Cliente Effettivo")
                control = new CustomerEdit(null, searchItem.Id);
            else
                control = new CustomerProspectEdit(null, searchItem.Id);

            // Both window kinds open maximized with SizeToContent.Manual; only the edit or view
            // choice depends on canEdit.
            if (canEdit)
                window = new EditWindow(control, false) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
            else
                window = new ViewWindow(control, false) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };

            WindowsManager.OpenWindowDialog(window, Window, "Customers.CustomerEdit.Title.Label");
        }

        public override void Add(object param)
        {
            using (CustomerModel model = new CustomerModel(new Customer()))
            {
                WindowsManager.OpenWindow(CustomersViewListViewModel.GetAddWindow(null, model), "Customers.CustomerAdd.Title.Label", () =>
                {
                    // Passes the new entity's Id to any AfterAdd subscribers, then selects that
                    // record in the list.
                    AfterAdd?.Invoke(model.Entity.Id);
                    SetSelectedModel(model.Entity.Id);
                });
            }
        }
    }
}
