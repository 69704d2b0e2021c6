/*
 * Lists the customers whose type is the prospect type configured in app settings, and connects
 * that list to its filter and export view models. It opens the add, edit and undocked windows, and
 * handles delete. Edit refuses customers whose stored type is no longer the prospect type.
 * TrayAssemblySync talks to an external API in one of two modes. In tray-assembly mode it fetches
 * customers by supplier code and passes each one to the parser with a new database context.
 * Otherwise it sends the local customers linked to tray-assembly suppliers. Progress is shown in a
 * modal dialog throughout.
 */
using DynaConnect.CDM.Objects;
using DynaConnect.CDM.Requests;
using ERP.Serialization.MelsaNex.ObjectModels;
using ERP.Serialization.MelsaNex.Parsers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CustomersProspect;
using ERP.Core.UserControls.CustomersView;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.Customers;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Database;
using ERP.Database.Views;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.CustomersProspect
{
    class CustomersProspectViewListViewModel : BaseViewListViewModel<CustomerItem>
    {

        /// <summary>
        /// Backing field for FilterViewModel. It is created on first read with BuildList as its
        /// callback, so applying a filter reloads the list.
        /// </summary>
        public CustomersProspectViewFilterViewModel _customersViewFilterViewModel;
        public override BaseViewFilterViewModel<CustomerItem> FilterViewModel
        {
            get
            {
                if (_customersViewFilterViewModel == null)
                    _customersViewFilterViewModel = new CustomersProspectViewFilterViewModel(BuildList);

                return _customersViewFilterViewModel;
            }
        }

        #region Constructor

        public CustomersProspectViewListViewModel()
        {
            // Get prospect customer id from appsettings
            var prospectId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerTypes:Prospect");

            // Add default where expreissions
            DefaultWhereExpressions.Add(x => x.CustomerTypeId == prospectId);

            // Building CustomersProspectViewExportViewModel
            BaseViewExportViewModel = new CustomersProspectViewExportViewModel(ItemsCollection);

            // Call query
            BuildList();
        }

        #endregion Constructor

        private DelegateCommand _trayAssemblySyncCommand;
        public DelegateCommand TrayAssemblySyncCommand
        {
            get
            {
                // The command is only created while CanDispose is false. If it was never created,
                // reading it while CanDispose is true returns null.
                if (_trayAssemblySyncCommand == null && !CanDispose)
                    _trayAssemblySyncCommand = new DelegateCommand(param => TrayAssemblySync(param), param => CanTrayAssemblySync(param));

                return _trayAssemblySyncCommand;
            }
        }

        /// <summary>
        /// Whether the sync can run depends only on TrayAssemblyHelper.IsActive; the parameter is
        /// ignored.
        /// </summary>
        private bool CanTrayAssemblySync(object param)
        {
            return TrayAssemblyHelper.IsActive;
        }

        private async Task TrayAssemblySync(object param)
        {
            // Shows a non-cancelable progress dialog over the main window, with empty title and
            // message, and an indeterminate bar because the amount of work is not known.
            ProgressDialogController progressDialog = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty, false, null);
            progressDialog.SetIndeterminate();

            // Any exception is caught and shown, so the progress dialog is always closed afterwards.
            try
            {
                #region Tray Assembly

                // This branch and the Tray branch below check the same flag in opposite ways, so
                // only one of them runs as long as IsTrayAssembly does not change in between.
                if (TrayAssemblyHelper.IsTrayAssembly)
                {
                    // Init customers request
                    List<RequestFilter> customersList = new List<RequestFilter>
                    {
                        new RequestFilter("supplierCode", TrayAssemblyHelper.TrayAssemblyCode)
                    };

                    // Get Request
                    List<CustomerObjectModel> customersResponse = await Api.TryGetManyCustomers(customersList);

                    // Validations
                    if (customersResponse.Any())
                    {
                        // Uses its own context on the selected connection string, separate from
                        // this view model's DbContext, and disposes it when the loop ends. Each
                        // response item is decoded and passed with this context to GetId.
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            dbContext.Configuration.LazyLoadingEnabled = true;
                            foreach (CustomerObjectModel item in customersResponse)
                                CustomerMelsaNexParser.GetId(CustomerMelsaNexParser.DecodeForAssembly(item), dbContext);
                        }
                    }
                }

                #endregion Tray Assembly

                #region Tray

                if (!TrayAssemblyHelper.IsTrayAssembly)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = true;
                        // Picks customers not marked deleted that have at least one non-deleted
                        // distance whose supplier is a tray assembly. ToList runs the query while
                        // the context is still open, before the customers are encoded and sent.
                        await Api.TryCreateManyCustomers(CustomerMelsaNexParser.EncodeMany(dbContext.Customers.Where(x => !x.IsDeleted && x.Distances.Any(y => !y.IsDeleted && y.Supplier.IsTrayAssembly)).ToList()));
                    }
                }

                #endregion Tray
            }
            catch (Exception ex)
            {
                // Only the exception message reaches the user, as an error notification.
                ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, ex.Message, global::Notification.Wpf.NotificationType.Error, "");
            }

            await progressDialog.CloseAsync();
        }

        public override void Add(object param)
        {
            // The param goes to GetAddWindow, and the title is given as a resource key.
            WindowsManager.OpenWindow(GetAddWindow(param), "Customers.CustomerProspectAdd.Title.Label");
        }

        public override void Edit(CustomerItem CustomerItem)
        {
            using (CustomerModel customerModel = new CustomerModel(CustomerItem.Id, DbContext))
            {
                // FirstOrDefault returns 0 when the customer no longer exists. Any value other
                // than the configured prospect id, including that 0, leads to the error
                // notification instead of the edit window.
                int customerTypeId = DbContext.Customers
                    .Where(x => x.Id == CustomerItem.Id)
                    .Select(x => x.CustomerTypeId)
                    .FirstOrDefault();

                if (customerTypeId != AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerTypes:Prospect"))
                {
                    NotificationAlert.NotificationAlertManager.Send(string.Empty, App.Resources.GetByKey("Default.Messages.AlreadyConvertedCustomer.Snackbar"), Notification.Wpf.NotificationType.Error);
                    return;
                }

                WindowsManager.OpenWindow(GetEditWindow(CustomerItem.Id), "Customers.CustomerProspectEdit.Title.Label");
            }
        }

        public override void Undock(object param)
        {
            // The undocked window hosts CustomersProspectViewList.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new CustomersProspectViewList()))
            {
                // The undocked window opens maximized, with manual sizing so its content does not
                // dictate its size.
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.CustomersProspect.Text");
        }

        public override bool Delete(int id)
        {
            // Deletion is left to CustomerModel, using this view model's DbContext, and its result
            // is returned as is. The model is disposed afterwards.
            using (CustomerModel customerModel = new CustomerModel(id, DbContext))
            {
                return customerModel.Delete(DbContext);
            }
        }

        public static DynaWindow GetAddWindow(object param, CustomerModel CustomerModel = null)
        {
            // With no model supplied, the window starts from a new, empty Customer.
            if (CustomerModel == null)
            {
                CustomerModel = new CustomerModel(new Customer());
            }

            return new AddWindow(new CustomerProspectAdd(null, CustomerModel), false)
            {
                SizeToContent = SizeToContent.Manual,
                WindowState = WindowState.Maximized,
            };
        }

        public static DynaWindow GetEditWindow(int id)
        {
            // Like the add window, the edit window opens maximized with manual sizing. It receives
            // only the id.
            return new EditWindow(new CustomerProspectEdit(null, id), false)
            {
                SizeToContent = SizeToContent.Manual,
                WindowState = WindowState.Maximized,
            };
        }

        public static ErpDatabaseContainer GetDbContext(DynaWindow addWindow)
        {
            // The DataContext is cast with as, so a window whose DataContext is not a
            // CustomerAddViewModel makes this throw a NullReferenceException.
            return (addWindow.DataContext as CustomerAddViewModel).DbContext;
        }
    }
}
