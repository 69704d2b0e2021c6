/*
 * Backs the edit window for a prospect customer. It loads the customer through a CustomerModel
 * tied to the base class's DbContext, exposes lazily built lookup dictionaries and child list view
 * models for each tab, and saves through that same context. The first read of each lookup property
 * queries the database once and caches the result, and the city setter also drops the
 * transport-area list so it reloads for the new city. ConvertToRealClient switches the customer
 * type, settles a new code by prompt or generation, stamps the conversion time, saves, and on
 * success reopens the record in the full customer editor.
 */
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Customers;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.AddressBooks;
using ERP.Core.ViewModels.Deadlines;
using ERP.Database;
using ERP.Domain.Components;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.CustomersProspect
{
    /// <summary>
    /// Model and DbContext come from BaseEditViewModel. Each tab view model below is created on
    /// first access, and the destinations and address-book lists receive that same DbContext that
    /// SaveAsync passes to Model.Save.
    /// </summary>
    public class CustomerProspectEditViewModel : BaseEditViewModel<CustomerModel, Customer>
    {
        /// <summary>
        /// Set once this class's part of Dispose has run, so a later call skips the cleanup block.
        /// </summary>
        private bool disposedValue;

        #region Commands
        private DelegateCommand _convertToRealClientCommand;
        public DelegateCommand ConvertToRealClientCommand
        {
            get
            {
                if (_convertToRealClientCommand == null)
                {
                    // The command parameter is ignored and the returned task is not awaited, so
                    // Execute returns once ConvertToRealClient reaches its first awaited dialog.
                    _convertToRealClientCommand = new DelegateCommand((param) => ConvertToRealClient());
                }

                return _convertToRealClientCommand;
            }
        }
        #endregion

        #region Properties

        #region Basic Data tab
        /// <summary>
        /// Reads and writes the entity's CityId directly. Writing also discards the cached
        /// transport areas and raises their change notification, so a bound combo queries again for
        /// the new city.
        /// </summary>
        public int CustomerCityId
        {
            get
            {
                return Model.Entity.CityId;
            }
            set
            {
                Model.Entity.CityId = value;

                _transportAreaComboItems = null;
                NotifyPropertyChanged(nameof(TransportAreaComboItems));
            }
        }

        private GeographicsSearchListViewModel _geographicsSearchListViewModel = null;
        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            get
            {
                if (_geographicsSearchListViewModel == null)
                {                    
                    // Built with the city id current at first read; a later CustomerCityId change
                    // does not rebuild it.
                    _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Model.Entity.CityId, this.Window);
                }

                return _geographicsSearchListViewModel;
            }
            set
            {
                _geographicsSearchListViewModel = value;
            }
        }

        private DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel = null;
        public DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
        {
            get
            {
                if (_deadlinesDynaSearchListViewModel == null)
                {
                    // Seeded with the entity's DeadlineId as it is at first access.
                    _deadlinesDynaSearchListViewModel = new DeadlinesDynaSearchListViewModel(Model.Entity.DeadlineId, this.Window);
                }

                return _deadlinesDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Each combo dictionary below is null until its getter first runs, then holds the
        /// non-deleted rows keyed by Id and is reused on every later read.
        /// </summary>
        private Dictionary<int, string> _salesAgentComboItems = null;
        public Dictionary<int, string> SalesAgentComboItems
        {
            get
            {
                if (_salesAgentComboItems == null)
                {
                    using (var salesAgentModel = new SalesAgentModel())
                    {
                        // The disposable model is used only for this query. Each label joins code
                        // and description: Code "A01" and Description "North" give "A01 - North".
                        _salesAgentComboItems = salesAgentModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _salesAgentComboItems;
            }
        }

        private Dictionary<int, string> _commercialComboItems = null;
        public Dictionary<int, string> CommercialComboItems
        {
            get
            {
                if (_commercialComboItems == null)
                {
                    using (var commercialModel = new CommercialModel())
                    {
                        _commercialComboItems = commercialModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _commercialComboItems;
            }
        }

        private Dictionary<int, string> _paymentMethodComboItems = null;
        public Dictionary<int, string> PaymentMethodComboItems
        {
            get
            {
                if (_paymentMethodComboItems == null)
                {
                    using (var paymentMethodModel = new PaymentMethodModel())
                    {
                        _paymentMethodComboItems = paymentMethodModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _paymentMethodComboItems;
            }
        }

        private Dictionary<int, string> _carriageTypeComboItems = null;
        public Dictionary<int, string> CarriageTypeComboItems
        {
            get
            {
                if (_carriageTypeComboItems == null)
                {
                    using (var carriageTypeModel = new CarriageTypeModel())
                    {
                        _carriageTypeComboItems = carriageTypeModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _carriageTypeComboItems;
            }
        }

        private Dictionary<int, string> _transportTypeComboItems = null;
        public Dictionary<int, string> TransportTypeComboItems
        {
            get
            {
                if (_transportTypeComboItems == null)
                {
                    using (var transportTypeModel = new TransportTypeModel())
                    {
                        _transportTypeComboItems = transportTypeModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _transportTypeComboItems;
            }
        }

        private Dictionary<int, string> _transportAreaComboItems = null;
        public Dictionary<int, string> TransportAreaComboItems
        {
            get
            {
                // Falls back to every non-deleted area when the selected city has none of its own.
                // For example, with CityId 12 and no active area rows for city 12, the combo lists
                // all areas instead of being empty. Labels here are the description alone.
                if (_transportAreaComboItems == null)
                {
                    using (var transportAreaModel = new TransportAreaModel())
                    {
                        // The existence check runs against the shared DbContext, while the list
                        // itself comes from the separate TransportAreaModel.
                        if (DbContext.TransportAreas.Any(x => x.CityId == CustomerCityId && !x.IsDeleted))
                        {
                            _transportAreaComboItems = transportAreaModel.GetEntities(x => !x.IsDeleted && x.CityId == CustomerCityId).ToDictionary(x => x.Id, x => x.Description);
                        }
                        else
                        {
                            _transportAreaComboItems = transportAreaModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                        }
                    }
                }

                return _transportAreaComboItems;
            }
        }

        private Dictionary<int, string> _documentTypeComboItems = null;
        public Dictionary<int, string> DocumentTypeComboItems
        {
            get
            {
                if (_documentTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Items are picked by the Description of their owning ComboBox, and that
                        // navigation is requested for loading. Each label is the localized text
                        // for the item's NameResourceKey, not a stored description.
                        _documentTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DocumentTypes", new List<string> { "ComboBox" })
                                                                   .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                                                                   .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _documentTypeComboItems;
            }
        }

        private Dictionary<int, string> _palletServiceComboItems = null;
        public Dictionary<int, string> PalletServiceComboItems
        {
            get
            {
                if (_palletServiceComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Same lookup as document types but for the "PalletServices" group,
                        // without the extra include list.
                        _palletServiceComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PalletServices")
                                                                    .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }

                return _palletServiceComboItems;
            }
        }

        #endregion

        #region Destinations tab
        private CustomersDestinationsInnerEditableListViewModel _customersDestinationsInnerEditableListViewModel = null;
        public CustomersDestinationsInnerEditableListViewModel CustomersDestinationsInnerEditableListViewModel
        {
            get
            {
                if (_customersDestinationsInnerEditableListViewModel == null)
                {
                    // Gets the entity, its CustomerDestinations collection and the shared
                    // DbContext, so the tab works on the same collection and context that
                    // SaveAsync later saves.
                    _customersDestinationsInnerEditableListViewModel = new CustomersDestinationsInnerEditableListViewModel(Model.Entity, Model.Entity.CustomerDestinations, DbContext);
                }

                return _customersDestinationsInnerEditableListViewModel;
            }
        }
        #endregion

        #region Address books tab
        private AddressBooksInnerEditableListViewModel _addressBooksInnerEditableListViewModel = null;
        public AddressBooksInnerEditableListViewModel AddressBooksInnerEditableListViewModel
        {
            get
            {
                if (_addressBooksInnerEditableListViewModel == null)
                {
                    // Works on the entity's AddressBooks collection together with the shared
                    // DbContext.
                    _addressBooksInnerEditableListViewModel = new AddressBooksInnerEditableListViewModel(Model.Entity.AddressBooks, DbContext, "Customer");
                }

                return _addressBooksInnerEditableListViewModel;
            }
        }
        #endregion

        #region Logical data tab
        private CustomersStatisticalGroupsSearchListViewModel _customersStatisticalGroupsSearchListViewModel = null;
        public CustomersStatisticalGroupsSearchListViewModel CustomersStatisticalGroupsSearchList
        {
            get
            {
                if (_customersStatisticalGroupsSearchListViewModel == null)
                {
                    // A customer without a statistical group passes default(int), that is 0,
                    // instead of null.
                    _customersStatisticalGroupsSearchListViewModel = new CustomersStatisticalGroupsSearchListViewModel(Model.Entity.StatisticalGroupId ?? default, this.Window);
                }

                return _customersStatisticalGroupsSearchListViewModel;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Overrides the base cancel with no action and does not call the base, so cancelling
        /// neither reverts the entity nor touches the context here.
        /// </summary>
        public override async System.Threading.Tasks.Task CancelAsync()
        {
        }

        /// <summary>
        /// Persists through Model.Save on the shared DbContext, and a non-null result counts as
        /// success. On success the source list is re-filtered so it reflects the save. Either
        /// outcome is reported as a snackbar message, and the bool lets ConvertToRealClient decide
        /// whether to reopen the record.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> SaveAsync()
        {
            var customer = Model.Save(DbContext);

            if (customer != null)
            {
                if (SourceEditableListViewModel != null)
                {
                    SourceEditableListViewModel.Filter();
                }

                // Enqueue goes through the window's Dispatcher so the message is posted on the UI
                // thread whatever thread this code continues on.
                Window.Dispatcher.Invoke(() =>
                {
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });

                return false;
            }

        }

        /// <summary>
        /// Turns the prospect into an effective customer. Yes asks for a code until one passes
        /// Model.Validate, while No keeps the prospect code in ProspectConversionCode and lets
        /// SetCustomerCode assign one. After the dialog the conversion time is stamped and the
        /// record is saved.
        /// </summary>
        public async System.Threading.Tasks.Task ConvertToRealClient()
        {
            // The type is changed before the dialog and put back if the user cancels the code
            // input.
            var previousCustomerTypeId = Model.Entity.CustomerTypeId;
            // The effective type id is read from application settings, so the validation in the
            // Yes branch already runs with the converted type set.
            Model.Entity.CustomerTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerTypes:Effective");

            var settings = new MetroDialogSettings()
            {
                AffirmativeButtonText = Properties.Resources.Default_Actions_Yes_Button_Text,
                NegativeButtonText = Properties.Resources.Default_Actions_No_Button_Text,
            };
            var result = await DialogManager.ShowMessageAsync(this.Window, Properties.Resources.Entities_Customer_Properties_ProspectConversion_Label, string.Empty, MessageDialogStyle.AffirmativeAndNegative, settings);
            if (result == MessageDialogResult.Affirmative)
            {
                var newCode = string.Empty;
                // Empty input, such as confirming a blank box, just prompts again. Only null from
                // the input dialog, its cancel, leaves the loop early.
                while (string.IsNullOrEmpty(newCode))
                {
                    newCode = await DialogManager.ShowInputAsync(this.Window, Properties.Resources.Entities_Customer_Properties_CustomerCode_Label, string.Empty);
                    // Cancelling the code prompt restores the original type and returns without
                    // saving. Code and ProspectConversionCode hold their original values here
                    // because any failed attempt was already reverted.
                    if (newCode == null)
                    {
                        Model.Entity.CustomerTypeId = previousCustomerTypeId;
                        return;
                    }

                    if (!string.IsNullOrEmpty(newCode))
                    {
                        // Example: prospect code "P001" and input "C100" give
                        // ProspectConversionCode "P001" and Code "C100". If validation fails, Code
                        // goes back to "P001", ProspectConversionCode is cleared and the prompt
                        // repeats.
                        Model.Entity.ProspectConversionCode = Model.Entity.Code;
                        Model.Entity.Code = newCode;
                        if (!Model.Validate())
                        {
                            newCode = string.Empty;
                            Model.Entity.Code = Model.Entity.ProspectConversionCode;
                            Model.Entity.ProspectConversionCode = null;
                        }
                    }
                }
            }

            // No keeps the old code as ProspectConversionCode before SetCustomerCode assigns a
            // customer code using the shared context.
            if (result == MessageDialogResult.Negative)
            {
                Model.Entity.ProspectConversionCode = Model.Entity.Code;
                Model.SetCustomerCode(DbContext);
            }

            // Reached after the dialog branches unless the code prompt was cancelled; the
            // timestamp uses local time.
            Model.Entity.ProspectConversionDateTime = DateTime.Now;


            // SaveAsync shows its own success or error message. On failure the window stays open
            // with the changed type, code and timestamp still on the entity.
            var saved = await this.SaveAsync();
            if (saved)
            {
                // The prospect window is closed first, then the same record, found by Id, reopens
                // maximized in the full customer editor with no source list.
                this.Window.Close();
                WindowsManager.OpenWindow(new EditWindow(new CustomerEdit(null, Model.Entity.Id), false)
                {
                    SizeToContent = System.Windows.SizeToContent.Manual,
                    WindowState = System.Windows.WindowState.Maximized,
                }, "Customers.CustomerEdit.Title.Label");
            }
        }

        public override void OnAfterWindowLoaded()
        {
            // Reading the property creates the destinations list if no tab has done so yet. It
            // receives the window here, after loading and before the base handler runs.
            this.CustomersDestinationsInnerEditableListViewModel.Window = Window;
            base.OnAfterWindowLoaded();
        }

        #region IDisposable
        /// <summary>
        /// Calls base.Dispose on every call, then, only once, drops the cached combo dictionaries
        /// and disposes each child view model that was actually created. The checks use the fields,
        /// so tabs that were never opened are not built just to be disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_paymentMethodComboItems != null)
                        _paymentMethodComboItems = null;

                    if (_carriageTypeComboItems != null)
                        _carriageTypeComboItems = null;

                    if (_transportTypeComboItems != null)
                        _transportTypeComboItems = null;

                    if (_salesAgentComboItems != null)
                        _salesAgentComboItems = null;

                    if (_commercialComboItems != null)
                        _commercialComboItems = null;

                    if (_transportAreaComboItems != null)
                        _transportAreaComboItems = null;

                    if (_palletServiceComboItems != null)
                        _palletServiceComboItems = null;

                    if (_geographicsSearchListViewModel != null)
                    {
                        _geographicsSearchListViewModel.Dispose();
                        _geographicsSearchListViewModel = null;
                    }

                    if (_deadlinesDynaSearchListViewModel != null)
                    {
                        _deadlinesDynaSearchListViewModel.Dispose();
                        _deadlinesDynaSearchListViewModel = null;
                    }

                    if (_customersDestinationsInnerEditableListViewModel != null)
                    {
                        _customersDestinationsInnerEditableListViewModel.Dispose();
                        _customersDestinationsInnerEditableListViewModel = null;
                    }

                    if (_addressBooksInnerEditableListViewModel != null)
                    {
                        _addressBooksInnerEditableListViewModel.Dispose();
                        _addressBooksInnerEditableListViewModel = null;
                    }

                    if (_customersStatisticalGroupsSearchListViewModel != null)
                    {
                        _customersStatisticalGroupsSearchListViewModel.Dispose();
                        _customersStatisticalGroupsSearchListViewModel = null;
                    }
                }

                disposedValue = true;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The base constructor gets the source list, the id and a null third argument; the body
        /// then loads the customer by id with a CustomerModel on the base's DbContext.
        /// </summary>
        public CustomerProspectEditViewModel(IEditableListViewModel<CustomerModel, Customer> editableListViewModel, int customerId)
            : base(editableListViewModel, customerId, null)
        {
            // Include paths load, together with the customer, its address-book details and, for
            // each destination, its address books with details, city, pallet service item and
            // timetables.
            var relatedTablesToLoad = new List<string>
            {
                $"{nameof(Customer.AddressBooks)}.{nameof(AddressBook.AddressBookDetails)}",
                $"{nameof(Customer.CustomerDestinations)}.{nameof(CustomerDestination.Destination)}.{nameof(Destination.AddressBooks)}.{nameof(AddressBook.AddressBookDetails)}",
                $"{nameof(Customer.CustomerDestinations)}.{nameof(CustomerDestination.Destination)}.{nameof(Destination.City)}",
                $"{nameof(Customer.CustomerDestinations)}.{nameof(CustomerDestination.Destination)}.{nameof(Destination.PalletServiceIdComboBoxItem)}",
                $"{nameof(Customer.CustomerDestinations)}.{nameof(CustomerDestination.Destination)}.{nameof(Destination.DestinationTimetables)}"
            };

            Model = new CustomerModel(customerId, DbContext, relatedTablesToLoad);

            // When the customized-code check holds, the customer's active additional field values
            // and their definitions are loaded into the context. Then GetOrCreateAdditionalField
            // is called once for each index from 0 up to the number of active definitions for this
            // customer's table.
            if (CustomizedCode.IsFentenia())
            {
                DbContext.AdditionalFields.Where(x => x.RecordId == Model.Entity.Id && !x.IsDeleted).Include("AdditionalFieldDefinition").Load();
                for (int i = 0; i < DbContext.AdditionalFieldDefinitions.Where(x => x.TableId == Model.Table.Id && !x.IsDeleted).Count(); i++)
                {
                    AdditionalFieldsViewModel<Customer, CustomerModel>.GetOrCreateAdditionalField(DbContext.AdditionalFields, DbContext.AdditionalFieldDefinitions, i, Model);
                }
            }
        }
        #endregion
    }
}
