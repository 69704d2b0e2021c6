/*
 * Edit form for adding a customer of the prospect type, bound to a CustomerModel whose entity the
 * constructor tags with the prospect customer type id from settings. Lookup lists for the combo
 * boxes and the child search and inner list view models are all built lazily on first read and
 * then cached in fields. The transport area list depends on the customer's city and is rebuilt
 * only when the city is set through CustomerCityId. Saving goes through the model with the shared
 * DbContext, refreshes the originating list and reports the outcome on the window's dispatcher,
 * and Dispose releases the cached lists and child view models.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.AddressBooks;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.Deadlines;
using ERP.Core.ViewModels.Products;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Services;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.CustomersProspect
{
    public class CustomerProspectAddViewModel : BaseAddViewModel<CustomerModel, Customer>
    {
        public int CustomerCityId 
        {
            get { return this.Model.Entity.CityId; }

            // Clearing the cached transport areas and raising the change notification makes the
            // combo re-read its items filtered by the new city; writing Model.Entity.CityId
            // directly skips this refresh.
            set { this.Model.Entity.CityId= value; _transportAreaComboItems = null; NotifyPropertyChanged(nameof(TransportAreaComboItems)); }
        }
      
        //Research:
        private GeographicsSearchListViewModel _geographicsSearchListViewModel;
        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            get
            {
                if (_geographicsSearchListViewModel == null)
                {
                    // The city id is read only at first access, so a later city change does not
                    // rebuild this search list unless the setter replaces it.
                    _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Model.Entity.CityId, Window);
                }
                return _geographicsSearchListViewModel;
            }
            set
            {
                _geographicsSearchListViewModel = value;
            }
        }


        //Research:
        private DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;
        public DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
        {
            get
            {
                if (_deadlinesDynaSearchListViewModel == null)
                {
                    // Like the geographic search, it is seeded once with the deadline id the
                    // entity holds when first read.
                    _deadlinesDynaSearchListViewModel =
                        new DeadlinesDynaSearchListViewModel(Model.Entity.DeadlineId, Window);
                }
                return _deadlinesDynaSearchListViewModel;
            }
            
        }

      
        //ComboBoxItems
        #region ComboBoxItems
        private Dictionary<int, string> _salesAgentComboItems;
        public Dictionary<int, string> SalesAgentComboItems
        {
            get
            {
                if (_salesAgentComboItems == null)
                {
                    // The model is disposed right after the query, so the dictionary is the only
                    // thing kept; items are keyed by id and shown as "Code - Description", leaving
                    // deleted agents out.
                    using (var model = new SalesAgentModel())
                    {
                        _salesAgentComboItems = model.GetEntities(x =>
                        !x.IsDeleted
                        ).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _salesAgentComboItems;
            }
        }

        private Dictionary<int, string> _commercialComboItems;
        public Dictionary<int, string> CommercialComboItems
        {
            get
            {
                if (_commercialComboItems == null)
                {
                    using (var model = new CommercialModel())
                    {
                        _commercialComboItems = model.GetEntities(x =>
                        !x.IsDeleted
                        ).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _commercialComboItems;
            }
        }


        private Dictionary<int, string> _paymentMethodComboItems;
        public Dictionary<int, string> PaymentMethodComboItems
        {
            get
            {
                if (_paymentMethodComboItems == null)
                {
                    using (var model = new PaymentMethodModel())
                    {
                        _paymentMethodComboItems = model.GetEntities(x =>
                        !x.IsDeleted
                        ).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _paymentMethodComboItems;
            }
        }

        private Dictionary<int, string> _carriageTypeComboItems;
        public Dictionary<int, string> CarriageTypeComboItems
        {
            get
            {
                if (_carriageTypeComboItems == null)
                {
                    using (var model = new CarriageTypeModel())
                    {
                        _carriageTypeComboItems = model.GetEntities(x =>
                        !x.IsDeleted
                        ).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _carriageTypeComboItems;
            }
        }

        private Dictionary<int, string> _transportTypeComboItems;
        public Dictionary<int, string> TransportTypeComboItems
        {
            get
            {
                if (_transportTypeComboItems == null)
                {
                    using (var model = new TransportTypeModel())
                    {
                        _transportTypeComboItems = model.GetEntities(x =>
                        !x.IsDeleted
                        ).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _transportTypeComboItems;
            }
        }

        private Dictionary<int, string> _transportAreaComboItems;
        public Dictionary<int, string> TransportAreaComboItems
        {
            get
            {
                if (_transportAreaComboItems == null)
                {
                    using (var model = new TransportAreaModel())
                    {
                        // Areas are narrowed to the customer's city only when that city has at
                        // least one non-deleted area; for example, a city with areas 3 and 7
                        // yields just {3, 7}, while a city with none falls back to every
                        // non-deleted area. Unlike the other lists, the text shown is the
                        // description alone.
                        if (DbContext.TransportAreas.Any(x => x.CityId == this.CustomerCityId && !x.IsDeleted))
                        {
                            _transportAreaComboItems = model.GetEntities(x =>
                            !x.IsDeleted && x.CityId == this.CustomerCityId
                            ).ToDictionary(x => x.Id, x => x.Description);
                        }
                        else
                        {
                            _transportAreaComboItems = model.GetEntities(x =>
                            !x.IsDeleted
                            ).ToDictionary(x => x.Id, x => x.Description);
                        }
                    }
                }
                return _transportAreaComboItems;
            }
        }


        private Dictionary<int, string> _documentTypeComboItems;
        public Dictionary<int, string> DocumentTypeComboItems
        {
            get
            {
                if (_documentTypeComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        // The "ComboBox" include loads each item's parent combo box, whose
                        // description picks the "DocumentTypes" group; the text shown is the
                        // localized resource looked up by the item's NameResourceKey.
                        _documentTypeComboItems = model.GetEntities(
                            x => !x.IsDeleted && x.ComboBox.Description == "DocumentTypes",
                            new List<string> { "ComboBox" }).Select(x => new
                            {
                                key = x.Id,
                                value = App.Resources.GetByKey(x.NameResourceKey)
                            }).ToDictionary(x => x.key, x => x.value);
                    }
                }
                return _documentTypeComboItems;
            }
        }

       
        private Dictionary<int, string> _palletServiceComboItems;
        public Dictionary<int, string> PalletServiceComboItems
        {
            get
            {
                if (_palletServiceComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        // Same pattern as document types, restricted to the "PalletServices" group
                        // and shown by localized resource text.
                        _palletServiceComboItems = model.GetEntities(
                            x => !x.IsDeleted && x.ComboBox.Description == "PalletServices").ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }
                return _palletServiceComboItems;
            }
        }

        #endregion

        #region [FormVariables]

        private CustomersDestinationsInnerEditableListViewModel _customersDestinationsInnerEditableListViewModel;
        public CustomersDestinationsInnerEditableListViewModel CustomersDestinationsInnerEditableListViewModel
        {
            get
            {
                if (_customersDestinationsInnerEditableListViewModel == null)
                {
                    // Built with the entity, its destination collection and this view model's own
                    // DbContext, so rows edited in the inner list share the context that SaveAsync
                    // passes to Model.Save.
                    _customersDestinationsInnerEditableListViewModel = new CustomersDestinationsInnerEditableListViewModel(Model.Entity, Model.Entity.CustomerDestinations, DbContext);
                }
                return _customersDestinationsInnerEditableListViewModel;

            }
        }


        private AddressBooksInnerEditableListViewModel _addressBooksInnerEditableListViewModel;
        public AddressBooksInnerEditableListViewModel AddressBooksInnerEditableListViewModel
        {
            get
            {
                if (_addressBooksInnerEditableListViewModel == null)
                {
                    // The same DbContext is shared here too, and the "Customer" argument is passed
                    // along with the entity's address book collection.
                    _addressBooksInnerEditableListViewModel = new AddressBooksInnerEditableListViewModel(Model.Entity.AddressBooks, DbContext, "Customer");
                }
                return _addressBooksInnerEditableListViewModel;
            }
        }

        private CustomersStatisticalGroupsSearchListViewModel _customersStatisticalGroupsSearchListViewModel;
        public CustomersStatisticalGroupsSearchListViewModel CustomersStatisticalGroupsSearchList
        {
            get
            {
                if (_customersStatisticalGroupsSearchListViewModel == null)
                {
                    // A customer without a statistical group is passed as 0.
                    _customersStatisticalGroupsSearchListViewModel = new CustomersStatisticalGroupsSearchListViewModel((Model.Entity.StatisticalGroupId ?? 0), Window);
                }
                return _customersStatisticalGroupsSearchListViewModel;

            }

        }

        #endregion

        public CustomerProspectAddViewModel(IEditableListViewModel<CustomerModel, Customer> editableListViewModel, CustomerModel entityModel)
            : base(editableListViewModel, entityModel)
        {
            // The prospect type id comes from application settings and overwrites any type the
            // incoming entity already had.
            var customerTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerTypes:Prospect");
            entityModel.Entity.CustomerTypeId = customerTypeId;

            // 20-05 Defecto porque no se está inicializando nunca y Descuentos comerciales se queda siempre vacio.

            if (Model.Entity.Discount1.IsNullOrZero())
                Model.Entity.Discount1 = 0;

            if (Model.Entity.Discount2.IsNullOrZero())
                Model.Entity.Discount2 = 0;

            // Maghreb
            if(CustomizedCode.IsMaghreb())
            {
                var i = 0;
                // For each index from 0 up to the number of non-deleted additional field
                // definitions for this model's table, an additional field is fetched or created on
                // the model; the count query is run again on each pass of the loop.
                while (i < DbContext.AdditionalFieldDefinitions.Where(x => x.TableId == this.Model.Table.Id && !x.IsDeleted).Count())
                {
                    AdditionalFieldsViewModel<Customer, CustomerModel>.GetOrCreateAdditionalField(DbContext.AdditionalFields, DbContext.AdditionalFieldDefinitions, i, Model);
                    i++;
                }
            }


        }

        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // Model.Save returns the saved customer, or null when saving did not succeed, which
            // selects between the success and error paths below.
            var customer = Model.Save(DbContext);
            if (customer != null)
            {
                if (this.SourceEditableListViewModel != null)
                {
                    // Re-running the source list's filter lets it show the newly added prospect.
                    this.SourceEditableListViewModel.Filter();
                }

                // Dispatcher.Invoke runs the snackbar message synchronously on the window's UI
                // thread.
                Window.Dispatcher.Invoke(() =>
                {
                    // Saved succesfully snackbar
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }

            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });

            // Returning false tells the caller the save did not go through, after the error
            // message has been queued.
            return false;
        }

        public override void OnAfterWindowLoaded()
        {
            // Reading the property creates the destinations inner list if needed and hands it the
            // window, which its constructor does not receive.
            CustomersDestinationsInnerEditableListViewModel.Window = Window;
            base.OnAfterWindowLoaded();
        }

        #region[Dispose]

        // Dispose
        private bool disposedValue = false;

        /// <summary>
        /// The base class is disposed first; the disposedValue flag then makes a second call skip
        /// this block. The cached lookup dictionaries are just dropped, so the next read would
        /// query again, while child view models are disposed before their fields are cleared.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                // Dispose managed resources.
                if (disposing)
                {
                    if (_paymentMethodComboItems != null) { _paymentMethodComboItems = null; }
                    if (_carriageTypeComboItems != null) { _carriageTypeComboItems = null; }
                    if (_transportTypeComboItems != null) { _transportTypeComboItems = null; }
                    if (_salesAgentComboItems != null) { _salesAgentComboItems = null; }
                    if (_commercialComboItems != null) { _commercialComboItems = null; }
                    if (_transportAreaComboItems != null) { _transportAreaComboItems = null; }
                    if (_palletServiceComboItems != null) { _palletServiceComboItems = null; }
                    if (_geographicsSearchListViewModel != null) { _geographicsSearchListViewModel.Dispose(); _geographicsSearchListViewModel = null; }
                    if (_deadlinesDynaSearchListViewModel != null) { _deadlinesDynaSearchListViewModel.Dispose(); _deadlinesDynaSearchListViewModel = null; }
                    if (_customersDestinationsInnerEditableListViewModel != null) { _customersDestinationsInnerEditableListViewModel.Dispose(); _customersDestinationsInnerEditableListViewModel = null; }
                    if (_addressBooksInnerEditableListViewModel != null) { _addressBooksInnerEditableListViewModel.Dispose(); _addressBooksInnerEditableListViewModel = null; }
                    if (_customersStatisticalGroupsSearchListViewModel != null) { _customersStatisticalGroupsSearchListViewModel.Dispose(); _customersStatisticalGroupsSearchListViewModel = null; }
                }
                disposedValue = true;
            }
        }
        #endregion
    }
}
