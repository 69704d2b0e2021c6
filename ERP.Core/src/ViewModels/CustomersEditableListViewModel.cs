/*
 * Runs the customer editable list: the constructor builds the query, sort fields and paginator and
 * loads the first page, while the overrides open add, edit, delete and undocked windows for the
 * selected customer. Two extra commands sit on top of the base list. One pushes all customers out
 * through an external export manager. The other syncs customers with a remote API in two guarded
 * phases chosen by the tray-assembly flag. Both commands show an indeterminate MahApps progress
 * dialog on the main window while they run.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Customers;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Helpers;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using DynaConnect;
using DynaConnect.CDM;
using DynaConnect.CDM.Objects;
using ERP.Serialization.MelsaNex.Parsers;
using RequestApi = DynaConnect.CDM.Requests.Api;
using System.Windows.Controls;
using ERP.Core.Exceptions;

namespace ERP.Core.ViewModels
{
    public class CustomersEditableListViewModel : BaseEditableListViewModel<CustomerModel, Customer>
    {
        #region Properties

        #region Delegate Commands

        /// <summary>
        /// Created lazily by its getter and kept for later reads.
        /// </summary>
        private DelegateCommand _exportAllCommand;
        public DelegateCommand ExportAllCommand
        {
            get
            {
                // The command is built only while CanDispose is false; if CanDispose is true
                // before the first read, the getter returns null.
                if (_exportAllCommand == null && CanDispose == false)
                {
                    _exportAllCommand = new DelegateCommand((param) => ExportAll(param), (param) => CanExportAll(param));
                }

                return _exportAllCommand;
            }
        }

        private DelegateCommand _trayAssemblySyncCommand;
        public DelegateCommand TrayAssemblySyncCommand
        {
            get
            {
                if (_trayAssemblySyncCommand == null && CanDispose == false)
                {
                    // Enabled only while TrayAssemblyHelper.IsActive is true; see
                    // CanTrayAssemblySync.
                    _trayAssemblySyncCommand = new DelegateCommand((param) => TrayAssemblySync(param), (param) => CanTrayAssemblySync(param));
                }

                return _trayAssemblySyncCommand;
            }
        }

        #endregion

        #region Binders

        /// <summary>
        /// Built on first read, so every read returns the same actions control.
        /// </summary>
        private UserControl _editableListActions;
        public override UserControl EditableListActions
        {
            get
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new CustomersEditableListActions();
                }

                return _editableListActions;
            }
        }

        #endregion

        /// <summary>
        /// Returns the base list unchanged.
        /// </summary>
        public override List<Expression<Func<Customer, bool>>> GuestDefaultWhereExpressions
        {
            get
            {
                return base.GuestDefaultWhereExpressions;
            }
        }

        #endregion

        public CustomersEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model calls back into Filter whenever the filter changes, so the
            // list reloads with the new criteria.
            FilterViewModel = new CustomersFilterViewModel(() => { Filter(); });

            // Navigation properties loaded with each customer; the related-entity sort fields
            // below read City, Bank, SalesAgent2 and the rest through these.
            var trackedIncludes = new List<string> { "City", "Bank", "CarriageType", "Commercial", "PaymentMethod", "SalesAgent", "SalesAgent2", "TransportType", "TransportArea", "CustomersStatisticalGroup" };

            // Customer foreign-key property names handed to the base class under its guest paths.
            GuestSalesAgent1Path = "SalesAgentId";
            GuestSalesAgent2Path = "SalesAgent2Id";
            GuestCommercial1Path = "CommercialId";
            GuestCommercial2Path = "Commercial2Id";
            GuestCommercial3Path = "Commercial3Id";
            GuestCustomerPath = "Id";

            var queryBuilder = new QueryBuilder<Customer>(DbContext.Customers, includes: trackedIncludes);
            // A default condition that matches every row, so no customer is left out before the
            // user filters.
            queryBuilder.DefaultWhereExpressions.Add((entity) => true);

            // The Code and Name1 fields carry the extra arguments 0 and 1; every other field uses
            // the constructor's defaults.
            var sortableFields = new List<SortableField<Customer>>
                {
                    new SortableField<Customer>(entity => entity.Code, 0),
                    new SortableField<Customer>(entity => entity.Name1, 1),
                    new SortableField<Customer>(entity => entity.Email),
                    new SortableField<Customer>(entity => entity.PhoneNumber),
                    new SortableField<Customer>(entity => entity.Address),
                    new SortableField<Customer>(entity => entity.Cap),
                    new SortableField<Customer>(entity => entity.City.Name),
                    new SortableField<Customer>(entity => entity.Bank.AccountNumber),
                    new SortableField<Customer>(entity => entity.CarriageType.Description),
                    new SortableField<Customer>(entity => entity.Commercial.Description),
                    new SortableField<Customer>(entity => entity.FaxNumber),
                    new SortableField<Customer>(entity => entity.FiscalCode),
                    new SortableField<Customer>(entity => entity.PaymentMethod.Description),
                    new SortableField<Customer>(entity => entity.SalesAgent.Description),
                    new SortableField<Customer>(entity => entity.TransportType.Description),
                    new SortableField<Customer>(entity => entity.VatNumber),
                    new SortableField<Customer>(entity => entity.Discount1),
                    new SortableField<Customer>(entity => entity.Discount2),
                    new SortableField<Customer>(entity => entity.TransportArea.Description),
                    new SortableField<Customer>(entity => entity.CustomersStatisticalGroup.Description),
                    new SortableField<Customer>(entity => entity.SalesAgent2.Description),
                    new SortableField<Customer>(entity => entity.Name2),
                    new SortableField<Customer>(entity => entity.Name3),
            };

            var sorter = new Sorter<Customer>(sortableFields);

            // 15 rows per page. The same paginator is passed on to the export view model, so both
            // work from one query and sort state.
            Paginator = new Paginator<Customer>(queryBuilder, 15, sorter: sorter);
            DynaExportViewModel = new Customers.CustomersExportViewModel(Paginator as Paginator<Customer>);

            // Loads the first page; it has to come after Paginator is assigned, because Filter
            // works through it.
            Filter();
        }

        public override CustomerModel ModelBuilder(Customer entity)
        {
            return new CustomerModel(entity);
        }

        public override void Add(object param)
        {
            // A new, empty Customer is wrapped in a model, so the add form starts blank; the
            // window opens maximized with manual sizing.
            WindowsManager.OpenWindow(new AddWindow(new CustomerAdd(this, new CustomerModel(new Customer())))
            {
                SizeToContent = SizeToContent.Manual,
                WindowState = WindowState.Maximized
            }, "Customers.CustomerAdd.Title.Label");
        }

        public override void Edit(CustomerModel model)
        {
            // Only the entity Id is passed, so the edit control loads the customer itself rather
            // than editing the list's model.
            WindowsManager.OpenWindow(new EditWindow(new CustomerEdit(this, model.Entity.Id))
            {
                SizeToContent = SizeToContent.Manual,
                WindowState = WindowState.Maximized
            }, "Customers.CustomerEdit.Title.Label");
        }

        public override void Delete(CustomerModel model)
        {
            // The confirm dialog's view model holds a reference to this list, so it can reach the
            // list after a delete; the title is left empty.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog
            {
                DataContext = new CustomerDeleteViewModel(this, model) { }
            }), string.Empty);
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            // After the base step, a new window opens holding a fresh customer list control.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new CustomersEditableList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.Customers.Text");
        }

        /// <summary>
        /// Export All action function.
        /// </summary>
        private bool CanExportAll(object param)
        {
            // The export command is enabled only while the export manager reports a live
            // connection.
            return KodakManager.IsConnected;
        }

        /// <summary>
        /// Export All action function.
        /// </summary>
        private async Task ExportAll(object param)
        {
            // Non-cancellable progress dialog; SetIndeterminate shows activity without a
            // percentage.
            var progressDialog = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, string.Empty, string.Empty, false);
            progressDialog.SetIndeterminate();

            try
            {
                // The finally block closes the dialog even when the export throws.
                await KodakManager.ExportCustomersAsync();
            }
            finally
            {
                await progressDialog.CloseAsync();
            }
        }

        /// <summary>
        /// Tray Assembly sync action function.
        /// </summary>
        private bool CanTrayAssemblySync(object param)
        {
            // The sync command is enabled only while the tray-assembly helper is active.
            return TrayAssemblyHelper.IsActive;
        }

        /// <summary>
        /// Tray Assembly sync action function.
        /// </summary>
        private async Task TrayAssemblySync(object param)
        {
            var progressDialog = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, string.Empty, string.Empty, false);
            progressDialog.SetIndeterminate();

            #region Get Tray Assembly Customer

            try
            {
                // Phase one runs only on a tray-assembly installation; phase two tests the
                // opposite value of the same flag.
                if (TrayAssemblyHelper.IsTrayAssembly)
                {
                    // Asks the remote API for customers whose supplierCode equals this
                    // installation's tray-assembly code.
                    var trayAssemblyCustomerRequestFilters = new List<RequestFilter> { new RequestFilter("supplierCode", TrayAssemblyHelper.TrayAssemblyCode) };
                    var trayAssemblyCustomers = await RequestApi.TryGetManyCustomers(trayAssemblyCustomerRequestFilters);

                    if (trayAssemblyCustomers.Any())
                    {
                        // A short-lived context on the selected connection string, with lazy
                        // loading on, is disposed when the loop ends.
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            dbContext.Configuration.LazyLoadingEnabled = true;

                            foreach (var trayAssemblyCustomer in trayAssemblyCustomers)
                            {
                                // Each remote customer is decoded in assembly form and passed to
                                // GetId together with this context.
                                CustomerMelsaNexParser.GetId(CustomerMelsaNexParser.DecodeForAssembly(trayAssemblyCustomer), dbContext);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // A failure in phase one is reported as a notification and swallowed, so phase two
                // and the dialog close still run.
                ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, exc.Message, Notification.Wpf.NotificationType.Error, "");
            }

            #endregion

            #region Sync

            try
            {
                if (TrayAssemblyHelper.IsTrayAssembly == false)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = true;
                        // Sends every customer that is not deleted and has at least one
                        // non-deleted distance whose supplier is a tray assembly; ToList runs the
                        // query before encoding.
                        await RequestApi.TryCreateManyCustomers(
                            CustomerMelsaNexParser.EncodeMany(dbContext.Customers.Where(x => x.IsDeleted == false && x.Distances.Any(y => y.IsDeleted == false && y.Supplier.IsTrayAssembly == true)).ToList())
                        );
                    }
                }
            }
            catch (Exception exc)
            {
                // Phase-two errors are reported the same way as phase one.
                ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, exc.Message, Notification.Wpf.NotificationType.Error, "");
            }

            #endregion

            // Reached in every case, because both phases catch their own exceptions.
            await progressDialog.CloseAsync();
        }
    }
}
