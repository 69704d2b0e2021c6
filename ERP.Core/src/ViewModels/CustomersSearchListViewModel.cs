/*
 * Backs the customer search-list picker. InitializeViewModel sets up a small paged query sorted by
 * Name1, and Add and Open route the user to the standard-customer or prospect forms. When the
 * prospect option is on, Add first asks the user which kind of customer to create. Once the new
 * customer's window is done, a callback reports its Id to AfterAdd and selects it in the list. Two
 * builder methods set up a blocked-customer popup, one for orders and one for outbound product
 * transactions. They differ only in which block id triggers it.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CustomersProspect;
using ERP.Core.UserControls.Customers;
using ERP.Core.ViewModels.CustomersProspect;
using ERP.Core.ViewModels.CustomersViews;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Helpers;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class CustomersSearchListViewModel : BaseSearchListViewModel<Models.CustomerModel, Customer>
    {
        private bool disposedValue;

        /// <summary>
        /// Each read returns a new list with one menu entry.
        /// </summary>
        public override List<string> MenuItems { get { return new List<string> { "ERP.Core.UserControls.CustomersView.CustomersViewList" }; } }
        public bool CanAddProspect { get; set; }

        /// <summary>
        /// All three constructors pass true as the last base argument; they differ only in the id
        /// and database context they supply.
        /// </summary>
        public CustomersSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {

        }

        public CustomersSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {

        }

        public CustomersSearchListViewModel(int id, ErpDatabaseContainer dbContext, DynaWindow dynaWindow = null) : base(id, dbContext, dynaWindow, true)
        {

        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Filter changes call Filter, which reloads the result list.
            FilterViewModel = new CustomersFilterViewModel(() => { Filter(); });

            // This set of includes differs from the editable list: it adds InvoiceCustomer and
            // drops SalesAgent2, TransportArea and CustomersStatisticalGroup.
            var trackedIncludes = new List<string> { "City", "Bank", "CarriageType", "Commercial", "PaymentMethod", "SalesAgent", "TransportType", "InvoiceCustomer" };

            GuestSalesAgent1Path = "SalesAgentId";
            GuestSalesAgent2Path = "SalesAgent2Id";
            GuestCommercial1Path = "CommercialId";
            GuestCommercial2Path = "Commercial2Id";
            GuestCommercial3Path = "Commercial3Id";
            GuestCustomerPath = "Id";

            var queryBuilder = new QueryBuilder<Customer>(DbContext.Customers, includes: trackedIncludes);

            // A condition that matches every row.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            var sortableFields = new List<SortableField<Customer>>
            {
                new SortableField<Customer>(entity => entity.Name1, 1, 0)
            };

            var sorter = new Sorter<Customer>(sortableFields);

            // The picker shows 5 rows per page, against 15 in the editable list.
            Paginator = new Paginator<Customer>(queryBuilder, 5, sorter: sorter);
        }

        public override Models.CustomerModel ModelBuilder(Customer entity)
        {
            return new Models.CustomerModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            return new SearchListWindow(new CustomersSearchList() { DataContext = this });
        }

        public async override void Add()
        {
            if (CanAddProspect)
            {
                // Cancel counts as Affirmative, so dismissing the question falls through to the
                // standard customer form.
                var result = await DialogManager.ShowMessageAsync(Window, App.Resources.GetByKey("Choise.Label"), App.Resources.GetByKey("Question.CustomerOrProspect"), MessageDialogStyle.AffirmativeAndNegative, new MetroDialogSettings { AffirmativeButtonText = App.Resources.GetByKey("ComboBoxes.CustomerTypes.Items.RealCustomer"), NegativeButtonText = App.Resources.GetByKey("ComboBoxes.CustomerTypes.Items.ProspectCustomer"), DialogResultOnCancel = MessageDialogResult.Affirmative });

                if (result != MessageDialogResult.Affirmative)
                {
                    // The model is disposed when OpenWindow returns.
                    using (var customer = new Models.CustomerModel(new Customer()))
                    {
                        WindowsManager.OpenWindow(CustomersProspectViewListViewModel.GetAddWindow(null, customer), "Customers.CustomerAdd.Title.Label", () =>
                        {
                            // Reports the new customer's Id to AfterAdd and selects that customer
                            // in the list.
                            AfterAdd?.Invoke(customer.Entity.Id);
                            SetSelectedModel(customer.Entity.Id);
                        });
                    }

                    return;
                }
            }

            using (var customer = new Models.CustomerModel(new Customer()))
            {
                WindowsManager.OpenWindow(CustomersViewListViewModel.GetAddWindow(null, customer), "Customers.CustomerAdd.Title.Label", () =>
                {
                    AfterAdd?.Invoke(customer.Entity.Id);
                    SetSelectedModel(customer.Entity.Id);
                });
            }
        }

        public override void Open(Models.CustomerModel model, bool canEdit)
        {
            DynaWindow customerWindow = null;
            UserControl customerControl = null;

            // The prospect type id comes from app settings; a customer with that type opens the
            // prospect form, and any other type opens the standard form.
            var prospectCustomerTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerTypes:Prospect");

            if (model.Entity.CustomerTypeId == prospectCustomerTypeId)
            {
                // A null owner list is passed, so the form is not tied to this view model's list.
                customerControl = new CustomerProspectEdit(null, model.Entity.Id);
            }
            else 
            {
                customerControl = new CustomerEdit(null, model.Entity.Id);    
            }

            // canEdit picks the window type around the same control, ViewWindow when editing is
            // not allowed.
            if (canEdit)
            {
                customerWindow = new EditWindow(customerControl);
            }
            else
            {
                customerWindow = new ViewWindow(customerControl);
            }

            customerWindow.WindowState = System.Windows.WindowState.Maximized;
            customerWindow.SizeToContent = System.Windows.SizeToContent.Manual;

            // Opened as a dialog owned by the picker's Window.
            WindowsManager.OpenWindowDialog(customerWindow, Window, "Customers.CustomerEdit.Title.Label");
        }

        public override void Sort(SortableField<Customer> sortableField)
        {
            // Sets the field's sort direction, then rebuilds the model list from the paginator.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first; after that only the local flag is set.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public override System.Threading.Tasks.Task OnValidationTickElapsed()
        {
            // Re-evaluates the view command's CanExecute on each validation tick, so its enabled
            // state follows the current selection.
            ViewCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        public void BuildOrdersCustomPopup()
        {
            // The popup delegates are read later, against whatever SelectedModel is current at
            // that time.
            GetCustomPopupTitle = () => { return Properties.Resources.Entities_Default_Properties_BlockedCustomer_Label; };
            GetCustomPopupBody = () => { return SelectedModel != null ? SelectedModel.GetBlockedCustomerInfos() : string.Empty; };
            // Shown for a fully blocked customer, an orders block or a manual block; with no
            // selection it returns false and the body is empty.
            GetShouldShowCustomPopup = () => { if (SelectedModel == null) { return false; } return (SelectedModel.Entity.BlockId == Models.CustomerModel.BlockedId || SelectedModel.Entity.BlockId == Models.CustomerModel.OrdersBlockId || SelectedModel.Entity.IsBlockIdManual == true); };
        }

        public void BuildOutboundProductTransactionsCustomPopup()
        {
            GetCustomPopupTitle = () => { return Properties.Resources.Entities_Default_Properties_BlockedCustomer_Label; };
            GetCustomPopupBody = () => { return SelectedModel != null ? SelectedModel.GetBlockedCustomerInfos() : string.Empty; };
            // Same as the orders popup, but checks ShippingsBlockId instead of OrdersBlockId.
            GetShouldShowCustomPopup = () => { if (SelectedModel == null) { return false; } return (SelectedModel.Entity.BlockId == Models.CustomerModel.BlockedId || SelectedModel.Entity.BlockId == Models.CustomerModel.ShippingsBlockId || SelectedModel.Entity.IsBlockIdManual == true); };
        }
    }
}
