/*
 * Manages the destinations linked to one customer by editing the shared FatherCollection of
 * CustomerDestination rows, which the base class shows as CustomerDestinationModel items. Rows can
 * come from three sources: an add window, a search dialog over existing destinations (offered only
 * when the multiple-customers setting is on), or a copy of the customer's own address data. That
 * copy either updates a row whose destination code equals the customer code or creates a new one.
 * After each change to rows or their flags, the code raises a property change for "ModelsList" so
 * the bound list is refreshed. On each validation tick the additional-fields command re-checks
 * whether it can run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CustomersDestinations;
using ERP.Database;
using ERP.Core.ViewModels.CustomersDestinations;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Database.DynaSearchs;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Domain.Components;
using MahApps.Metro.Controls.Dialogs;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.Properties;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    public class CustomersDestinationsInnerEditableListViewModel : BaseInnerEditableListViewModel<CustomerDestinationModel, CustomerDestination>
    {
        #region Properties

        /// <summary>
        /// Cache for AddTypes; it stays null until the property is first read.
        /// </summary>
        private List<AddType> _addTypes;
        private DelegateCommand _importCustomerDestination;
        private DelegateCommand _setIsDefaultDestinationCommand;
        private DelegateCommand _openAdditionalFieldsCommand;
        public Customer Customer { get; set; }

        /// <summary>
        /// The list is built on first read and then cached, so the setting is checked only once per
        /// instance. The second argument, "Add" or "Search", matches the strings that Add compares
        /// param.ToString() against.
        /// </summary>
        public List<AddType> AddTypes
        {
            get
            {
                if (_addTypes == null)
                {
                    _addTypes = new List<AddType>
                    {
                        new AddType(App.Resources.GetByKey("Entities.Default.Properties.New.Label"), "Add",MaterialDesignThemes.Wpf.PackIconKind.AddCircle),
                    };
                    if (AppSettings.GetValue<bool>("Customers.IsDestinationPerMultipleCustomersEnabled") == true)
                    {
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Default.DynaSearchList.PlaceHolder.SearchListSearch.Text"), "Search",MaterialDesignThemes.Wpf.PackIconKind.Search));
                    }
                }

                return _addTypes;
            }
        }

        /// <summary>
        /// Each command is created on first access and the same instance is returned afterwards, so
        /// every binding shares it.
        /// </summary>
        public DelegateCommand ImportCustomerDestination
        {
            get
            {
                if (_importCustomerDestination == null)
                {
                    _importCustomerDestination = new DelegateCommand(param => ImportCustomerDestinationTask());
                }

                return _importCustomerDestination;
            }
        }

        public DelegateCommand SetIsDefaultDestinationCommand
        {
            get
            {
                if (_setIsDefaultDestinationCommand == null)
                {
                    _setIsDefaultDestinationCommand = new DelegateCommand(param => SetDefaultDestination());
                }

                return _setIsDefaultDestinationCommand;
            }
        }

        public DelegateCommand OpenAdditionalFieldsCommand
        {
            get
            {
                if (_openAdditionalFieldsCommand == null)
                {
                    // The command parameter is cast to Destination for both delegates, so a
                    // parameter of another type throws. A null parameter passes the cast, and
                    // CanOpenAdditionalFields returns false for it.
                    _openAdditionalFieldsCommand = new DelegateCommand(param => OpenAdditionalFieldsCommandAction((Destination)param), param => CanOpenAdditionalFields((Destination)param));
                }

                return _openAdditionalFieldsCommand;
            }
        }

        #endregion Properties
        #region Constructors and Destructor

        /// <summary>
        /// fatherEntity is kept as Customer because ImportCustomerDestinationTask copies its code,
        /// names and address fields. The collection and context go to the base class, which builds
        /// its models from that collection.
        /// </summary>
        public CustomersDestinationsInnerEditableListViewModel(Customer fatherEntity, ObservableCollection<CustomerDestination> fatherCollection,
            ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext)
        {
            this.Customer = fatherEntity;
        }
        #endregion Constructors and Destructor

        #region Methods
        /// <summary>
        /// A null parameter or "Add" opens the add window, "Search" picks an existing destination,
        /// and any other string does nothing. The new destination starts with the code "######".
        /// </summary>
        public override async void Add(object param)
        {
            if (param == null || param.ToString() == "Add")
            {
                var customerDestinationAddWindow = new AddWindow(
                    new CustomerDestinationAdd(this,
                        new CustomerDestinationModel(new CustomerDestination
                        { Destination = new Destination() { Code = "######" } })), false)
                { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized };
                // The add window is opened as a dialog owned by this view model's Window.
                WindowsManager.OpenWindowDialog(customerDestinationAddWindow, Window, "Destinations.DestinationAdd.Title.Label");
            }
            else if (param.ToString() == "Search")
            {
                //Non posso selezionare una destinazione che ho già inserito perché dava errore di chiave duplicata
                List<int> ids = FatherCollection.Where(x => x.IsDeleted == false).Select(x => x.DestinationId).Where(x => x != 0).ToList();
                // The ids list leaves out deleted rows and rows whose DestinationId is still 0.
                // For example, rows with ids 5, 8 (deleted) and 0 give [5], so destination 8 can
                // be picked again.
                using (CustomersDestinationsDynaSearchListViewModel customersDestinationsDynaSearchListViewModel = new CustomersDestinationsDynaSearchListViewModel(Window))
                {
                    // This added condition removes the destinations already linked to this
                    // customer from the search results.
                    customersDestinationsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => !ids.Contains(x.Id));
                    // The result is checked with IsNullOrZero, so null or 0, meaning nothing was
                    // picked, leaves the collection unchanged.
                    var destinationId = await customersDestinationsDynaSearchListViewModel.SelectDestinationItem();

                    if (!MathExtensions.IsNullOrZero(destinationId))
                    {
                        // The picked destination is loaded from the context together with its
                        // address book details, city, both sales agents, transport area,
                        // PalletServiceIdComboBoxItem and timetables.
                        Destination destination = DbContext.Destinations.Where(x => x.Id == destinationId)
                            .Include("AddressBooks.AddressBookDetails")
                            .Include("City")
                            .Include("SalesAgent")
                            .Include("SalesAgent2")
                            .Include("TransportArea")
                            .Include("PalletServiceIdComboBoxItem")
                            .Include("DestinationTimetables")
                            .FirstOrDefault();
                        // If no row matches the id, FirstOrDefault returns null and nothing is
                        // added.
                        if (destination != null)
                        {
                            // The new link sets both DestinationId and the Destination entity, so
                            // the loaded graph is attached to this row.
                            FatherCollection.Add(new CustomerDestination() { DestinationId = destination.Id, Destination = destination });
                            this.NotifyPropertyChanged("ModelsList");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The edit window gets the existing model itself rather than a copy, and it opens
        /// maximized as a dialog.
        /// </summary>
        public override void Edit(CustomerDestinationModel model)
        {
            var widnow = new EditWindow(new CustomerDestinationEdit(this, model), false) { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized };
            WindowsManager.OpenWindowDialog(widnow, Window, "Destinations.DestinationEdit.Title.Label");
        }

        public override void Delete(CustomerDestinationModel model)
        {

        }

        /// <summary>
        /// On each tick CanExecute of the additional-fields command is raised again, so its enabled
        /// state follows the current destination. The base tick logic runs afterwards.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            OpenAdditionalFieldsCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Used by the base class to wrap each CustomerDestination of the collection in a model.
        /// </summary>
        public override CustomerDestinationModel ModelBuilder(CustomerDestination entity)
        {
            return new CustomerDestinationModel(entity);
        }

        /// <summary>
        /// The user is asked only when a default already exists; if none does, the selected row, if
        /// any, is marked as default directly.
        /// </summary>
        public async void SetDefaultDestination()
        {
            MetroDialogSettings dialogSettings = new MetroDialogSettings()
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                DialogResultOnCancel = MessageDialogResult.Negative
            };
            string message = App.Resources.GetByKey("Entities.Destination.Properties.DefaultDestination.Message");
            // The existing defaults are taken from ModelsList, which means they are read through
            // the models and not from FatherCollection directly.
            List<CustomerDestinationModel> defaultDestinations = ModelsList.Where(x => x.Entity.IsDefault == true).ToList();
            if (defaultDestinations.Count() >= 1)
            {
                // Closing the dialog counts as Negative through DialogResultOnCancel, so only an
                // explicit Yes changes any flag.
                var result = await DialogManager.ShowMessageAsync(Window, message, string.Empty, MessageDialogStyle.AffirmativeAndNegative, dialogSettings);
                if (result == MessageDialogResult.Affirmative)
                {
                    // Every existing default is cleared before the selected row is flagged. For
                    // example, if row A is the default and B is selected, confirming leaves A
                    // false and B true.
                    foreach (CustomerDestinationModel destination in defaultDestinations)
                    {
                        destination.Entity.IsDefault = false;
                    }
                    SelectedModel.Entity.IsDefault = true;
                    this.NotifyPropertyChanged("ModelsList");
                }
            }
            else if (SelectedModel != null)
            {
                SelectedModel.Entity.IsDefault = true;
                this.NotifyPropertyChanged("ModelsList");
            }
        }

        /// <summary>
        /// The customer's code, names, city, address, postal code, distance, transport area and
        /// pallet service are copied into a destination. The first non-deleted row whose
        /// destination code equals the customer code is updated in place; if there is none, a new
        /// destination is created.
        /// </summary>
        public void ImportCustomerDestinationTask()
        {
            CustomerDestination importedCustomerDestination;
            //Cerco tra le destinazioni inserite se è gia presente una che ha lo stesso codice del cliente
            foreach (CustomerDestination customerDestinations in FatherCollection.Where(x => x.IsDeleted == false))
            {
                // The codes are compared with ordinal string equality, so a difference in case
                // counts as no match.
                if (Customer.Code == customerDestinations.Destination.Code)
                {
                    customerDestinations.Destination.ExternalCode = Customer.ExternalCode;
                    // If the customer has no external code, the destination's own code is used.
                    // For example, a null ExternalCode with code "C001" gives "C001".
                    if (string.IsNullOrEmpty(customerDestinations.Destination.ExternalCode))
                    {
                        customerDestinations.Destination.ExternalCode = customerDestinations.Destination.Code;
                    }
                    customerDestinations.Destination.Name1 = Customer.Name1;
                    customerDestinations.Destination.Name2 = Customer.Name2;
                    customerDestinations.Destination.Name3 = Customer.Name3;
                    customerDestinations.Destination.CityId = Customer.CityId;
                    customerDestinations.Destination.Address = Customer.Address;
                    customerDestinations.Destination.Cap = Customer.Cap;
                    customerDestinations.Destination.Distance = Customer.Distance;
                    customerDestinations.Destination.TransportAreaId = Customer.TransportAreaId;
                    customerDestinations.Destination.PalletServiceId = Customer.PalletServiceId;
                    // PalletServiceFallBacksToDefault is always set to true, whatever value the
                    // row had before.
                    customerDestinations.Destination.PalletServiceFallBacksToDefault = true;
                    this.NotifyPropertyChanged("ModelsList");
                    // The method returns after the first match, so any later rows with the same
                    // code are left unchanged.
                    return;
                }
            }
            //Se non sono riuscito a fare un update di qualche destinazione va creata una nuova destinazione copiando i suoi valori
            importedCustomerDestination =
                    new CustomerDestination { Destination = new Destination() };
            importedCustomerDestination.Destination.Code = Customer.Code;
            importedCustomerDestination.Destination.ExternalCode = Customer.ExternalCode;
            if (string.IsNullOrEmpty(importedCustomerDestination.Destination.ExternalCode))
            {
                importedCustomerDestination.Destination.ExternalCode = importedCustomerDestination.Destination.Code;
            }
            importedCustomerDestination.Destination.Name1 = Customer.Name1;
            importedCustomerDestination.Destination.Name2 = Customer.Name2;
            importedCustomerDestination.Destination.Name3 = Customer.Name3;
            importedCustomerDestination.Destination.CityId = Customer.CityId;
            importedCustomerDestination.Destination.Address = Customer.Address;
            importedCustomerDestination.Destination.Cap = Customer.Cap;
            importedCustomerDestination.Destination.Distance = Customer.Distance;
            importedCustomerDestination.Destination.TransportAreaId = Customer.TransportAreaId;
            importedCustomerDestination.Destination.PalletServiceId = Customer.PalletServiceId;
            importedCustomerDestination.Destination.PalletServiceFallBacksToDefault = true;

            // The model is created only to call Validate and is disposed afterwards. A destination
            // that fails validation is not added, and no message is shown.
            using (CustomerDestinationModel newCustomerDestination = new CustomerDestinationModel(importedCustomerDestination))
            {
                if (newCustomerDestination.Validate() == true)
                {
                    FatherCollection.Add(importedCustomerDestination);
                    this.NotifyPropertyChanged("ModelsList");
                }
            }

        }



        /// <summary>
        /// Builds a short-lived DestinationModel only to read HasAdditionalFieldDefinitions, and
        /// disposes it before returning.
        /// </summary>
        public bool CanOpenAdditionalFields(Destination param)
        {
            if (param == null)
            {
                return false;
            }

            using (DestinationModel destinationModel = new DestinationModel(param))
            {
                return destinationModel.HasAdditionalFieldDefinitions;
            }
        }

        public void OpenAdditionalFieldsCommandAction(Destination param)
        {
            if (param != null)
            {
                using (DestinationModel destinationModel = new DestinationModel(param))
                {
                    // The additional-fields view model reads both the field definitions and the
                    // stored values from this view model's DbContext and is bound to the wrapped
                    // destination.
                    var viewModel = new AdditionalFieldsViewModel<Destination, DestinationModel>(DbContext.AdditionalFieldDefinitions, DbContext.AdditionalFields, destinationModel, false, null, false);
                    UserControls.ApplicationFunctionalities.Templates.Windows.AdditionalFieldsWindow view = new UserControls.ApplicationFunctionalities.Templates.Windows.AdditionalFieldsWindow(viewModel) { Width = 350.0, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen };
                    WindowsManager.OpenWindowDialogNoDispose(view, Resources.AdditionalFields_InlineEditableList_Title_Label);
                }
            }
        }
        #endregion Methods
    }
}
