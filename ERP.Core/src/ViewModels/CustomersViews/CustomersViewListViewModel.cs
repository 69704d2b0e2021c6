/*
 * Lists customers other than prospects and drives their add, edit, view, undock, delete and export
 * actions, plus a customer sync with an external API. The constructor sets the default where
 * clause and include before the first BuildList, and the filter view model, created on first use,
 * receives BuildList as its action. The sync command shows a progress dialog and calls both sync
 * directions in turn; IsTrayAssembly decides whether customers are pulled from the API into the
 * selected database or pushed from that database to the API. Static factories build maximized add,
 * edit and view windows around the customer controls.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database.Views;
using ERP.Domain.Helpers;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.UserControls.CustomersView;

using ERP.Database;
using DynaConnect.CDM;
using DynaConnect.CDM.Objects;
using DynaConnect.CDM.Requests;
using ERP.Domain;
using static ERP.Domain.Helpers.TrayAssemblyHelper;
using ERP.Serialization.MelsaNex.Parsers;
using ERP.Serialization.MelsaNex.ObjectModels;

namespace ERP.Core.ViewModels.CustomersViews
{
    public class CustomersViewListViewModel : BaseViewListViewModel<CustomerItem>
    {
        /// <summary>
        /// Holds the filter view model once FilterViewModel has created it; stays null until the
        /// first read of that property.
        /// </summary>
        public CustomersViewFilterViewModel _customersViewFilterViewModel;

        public override BaseViewFilterViewModel<CustomerItem> FilterViewModel
        {
            get
            {
                // Created on first read with BuildList as the action it receives; every later read
                // returns the same instance.
                if (_customersViewFilterViewModel == null)
                {

                    _customersViewFilterViewModel = new CustomersViewFilterViewModel(BuildList);

                }

                return _customersViewFilterViewModel;
            }
        }

        /// <summary>
        /// Cached so every read of EditableListActions returns the same CustomersViewListActions
        /// control.
        /// </summary>
        private UserControl _editableListActions;
        private Interfaces.DelegateCommand _trayAssemblySyncCommand;

        public CustomersViewListViewModel()
        {
            // Reads the prospect customer type id from application settings and adds a default
            // where clause that drops customers of that type from the list.
            int prospectId= ERP.Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerTypes:Prospect");
            DefaultWhereExpressions.Add(x => x.CustomerTypeId != prospectId);

            // The export view model is given ItemsCollection, the collection this list fills.
            BaseViewExportViewModel = new CustomersViewExportViewModel(ItemsCollection);

            // Loads each customer's CustomerDestinationItems with the list; Export flattens these
            // when the destinations export is chosen.
            this.DefaultIncludes.Add("CustomerDestinationItems");

            // Runs last, so the first build already uses the prospect filter and the destination
            // include.
            BuildList();
        }

        public override UserControl EditableListActions
        {
            get
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new CustomersViewListActions();
                }
                return _editableListActions;
            }
        }



        public Interfaces.DelegateCommand TrayAssemblySyncCommand
        {
            get
            {

                if (_trayAssemblySyncCommand == null)  
                    if(!CanDispose)
                {
                    // The command can execute only while TrayAssemblyHelper.IsActive is true, as
                    // CanTrayAssemblySync returns that flag.
                    _trayAssemblySyncCommand = new Interfaces.DelegateCommand(param => TrayAssemblySync(param), param => CanTrayAssemblySync(param));
                }

                return _trayAssemblySyncCommand;
            }
        }

        private bool CanTrayAssemblySync(object param)
        {
            return TrayAssemblyHelper.IsActive;
        }

        private async Task TrayAssemblySync(object param)
        {
            // Opens a non-cancelable progress dialog with empty title and message on the main
            // window, set to indeterminate for the whole sync.
            ProgressDialogController progressDialog = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty, false, null);
            progressDialog.SetIndeterminate();
            try
            {

                // Both directions are called in order, and each checks IsTrayAssembly itself, so
                // at most one of them does any work.
                await TrayAssemblySync();
                await NotTrayAssemblySync();
            }
            catch (Exception ex)
            {
                // An exception from either direction is shown as an error notification carrying
                // its message instead of propagating.
                ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, ex.Message, Notification.Wpf.NotificationType.Error, "");
            }
            // Runs after the catch, so the dialog closes after both a successful and a failed
            // sync.
            await progressDialog.CloseAsync();
        }

        /// <summary>
        /// Pull direction, only when IsTrayAssembly is true: asks the API for customers whose
        /// supplierCode equals TrayAssemblyCode and imports each one into the selected database.
        /// </summary>
        public static async Task TrayAssemblySync()
        {
            if (IsTrayAssembly == true)
            {
                List<RequestFilter> requestFilters = new List<RequestFilter>();

                requestFilters.Add(new RequestFilter("supplierCode", TrayAssemblyCode));
                List<CustomerObjectModel> customerObjectModels=await Api.TryGetManyCustomers(requestFilters);
                // An empty result opens no database context.
                if (customerObjectModels.Any())
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading on, navigation properties of entities loaded through
                        // this context load on first access.
                        dbContext.Configuration.LazyLoadingEnabled = true;
                        foreach (CustomerObjectModel customer in customerObjectModels)
                        {
                           // Each customer is decoded for assembly and passed to
                           // CustomerMelsaNexParser.GetId on a thread-pool task that is awaited
                           // before the next one starts, so the shared dbContext serves one
                           // customer at a time.
                           await Task.Run (() =>
                            {
                                CustomerMelsaNexParser.GetId(CustomerMelsaNexParser.DecodeForAssembly(customer),dbContext,false);
                            });
                            
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Push direction, only when IsTrayAssembly is false: sends local customers to the API.
        /// </summary>
        public static async Task NotTrayAssemblySync()
        {
            if (IsTrayAssembly == false)
            {

                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = true;

                    // Selects customers that are not deleted and have at least one non-deleted
                    // distance whose supplier is a tray assembly, materializes them with ToList,
                    // encodes them together and sends them in one TryCreateManyCustomers call.
                    await Api.TryCreateManyCustomers(
                        CustomerMelsaNexParser.EncodeMany(
                            dbContext.Customers.Where(x => x.IsDeleted == false && x.Distances.Any(y=>y.IsDeleted==false && y.Supplier.IsTrayAssembly==true)).ToList()));
                }
            }
        }


        public override void Add(object param)
        {
            // Builds the add window around a new blank customer model, since no model is passed
            // on.
            WindowsManager.OpenWindow(GetAddWindow(param), "Customers.CustomerAdd.Title.Label");
        }

        public override void Edit(CustomerItem CustomerItem)
        {
             // Only the customer's Id is handed on; the edit control gets the id, not the list
             // item.
             WindowsManager.OpenWindow(GetEditWindow(CustomerItem.Id), "Customers.CustomerEdit.Title.Label");

        }
        public override void View(CustomerItem CustomerItem)
        {
            WindowsManager.OpenWindow(GetViewWindow(CustomerItem.Id), "Customers.CustomerView.Title.Label");
        }
        /// <summary>
        /// Opens a separate maximized window holding a new CustomersViewList instance.
        /// </summary>
        public override void Undock(object param)
        {
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new CustomersViewList())) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.Customers.Text");
        }
        public override bool Delete(int id)
        {
            // The CustomerModel is created over this list's DbContext, deletes through that same
            // context and is disposed when the using block ends.
            using (var customerModel = new Models.CustomerModel(id, DbContext))
                return customerModel.Delete(DbContext);
        }
        public override async void Export()
        {
            // The affirmative button carries the customers menu text and the negative button the
            // destination grouping text, so Negative means exporting customer destinations.
            MetroDialogSettings settings = new MetroDialogSettings()
            {
                AffirmativeButtonText = App.Resources.GetByKey("Views.MainWindow.Menu.Items.Customers.Text"),
                NegativeButtonText = App.Resources.GetByKey("ComboBoxes.OrderConfirmationRules.Items.GroupCustomerDestination"),
            };

            var result = await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MetroWindow, App.Resources.GetByKey("Entities.TabItem.Properties.Type.Label"), string.Empty, MessageDialogStyle.AffirmativeAndNegative, settings);
            if (result == MessageDialogResult.Negative)
            {
                // Flattens the destinations of every loaded customer into one collection; the
                // export view model is disposed when the using block ends.
                using (var exportVm = new CustomersDestinationsViewExportViewModel(new ObservableCollection<CustomerDestinationItem>(ItemsCollection.SelectMany(x => x.CustomerDestinationItems))))
                {
                    // PageLimit is set to the total destination count, e.g. three loaded customers
                    // with 2, 0 and 4 destinations give 10.
                    exportVm.PageLimit = ItemsCollection.SelectMany(x => x.CustomerDestinationItems).Count();
                    var window = new BaseViewExportWindow(exportVm);
                    WindowsManager.OpenWindowDialog(window, Application.Current.MainWindow as MetroWindow, "EXPORT EXCEL");
                }
            }
            else
            {
                // Any result other than Negative runs the base customers export.
                base.Export();
            }
        }
        public static bool CheckCanAdd()
        {
            using (new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var sensiblePage = SensibleMenuItemHelper.GetSensibleUserMenuItem(typeof(UserControls.CustomersView.CustomersViewList).FullName);

                // Adding is allowed when no sensible menu item exists for CustomersViewList or
                // when that item has CanAdd set; otherwise an error notification is sent and false
                // is returned.
                if (sensiblePage == null || sensiblePage.CanAdd == true)
                {
                    return true;
                }
                else
                {
                    ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.ApplicationFunctionalities_Action_CannotExecute_Text, Notification.Wpf.NotificationType.Error, "");
                    return false;
                }

            }
        }

        public static DynaWindow GetAddWindow(object param, Models.CustomerModel CustomerModel = null)
        {
            // Uses the given CustomerModel when there is one, otherwise a model over a new
            // Customer; param is not used.
            return new AddWindow(new UserControls.Customers.CustomerAdd(null, CustomerModel != null ? CustomerModel : new Models.CustomerModel(new Database.Customer())), false)
            {
                SizeToContent = SizeToContent.Manual,
                WindowState = WindowState.Maximized
            };
        }

        public static DynaWindow GetEditWindow(int id)
        {
            return new EditWindow(new UserControls.Customers.CustomerEdit(null, id), false)
            {
                SizeToContent = SizeToContent.Manual,
                WindowState = WindowState.Maximized
            };
        }

        public static DynaWindow GetViewWindow(int id)
        {
            // Same CustomerEdit control as GetEditWindow; only the wrapping window type differs.
            return new ViewWindow(new UserControls.Customers.CustomerEdit(null, id), false)
            {
                SizeToContent = SizeToContent.Manual,
                WindowState = WindowState.Maximized
            };
        }
        public static Database.ErpDatabaseContainer GetDbContext(DynaWindow addWindow)
        {
            // The window's DataContext must be a CustomerAddViewModel; with any other type the as
            // cast yields null and reading DbContext throws NullReferenceException.
            return (addWindow.DataContext as CustomerAddViewModel).DbContext;
        }

    }
}
