/*
 * Supplies the lookup sources behind the incidents advanced filter. There are four search-list
 * view models (customers, suppliers, products, production-order rows) and four id-to-text
 * dictionaries for combo boxes. Each property builds its value on first read and caches it in its
 * backing field for the life of this view model. Lists read from the database therefore reflect
 * the data as it was on that first read. The filter view model given to the constructor is passed
 * only to the base class.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.Incidents
{
    public class IncidentsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<IncidentItem>
    {
        #region Constructores y destructores

        /// <summary>
        /// Nothing is built here; every lookup below is created lazily by its property getter.
        /// </summary>
        public IncidentsViewAdvancedFilterViewModel(BaseViewFilterViewModel<IncidentItem> filterViewModel) : base(filterViewModel)
        {
        }

        #endregion

        #region Atributos

        /// <summary>
        /// Backing fields stay null until the matching property is first read.
        /// </summary>
        private ERP.Core.ViewModels.CustomersView.CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;
        private ERP.Core.ViewModels.SuppliersView.SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;
        private ERP.Core.ViewModels.ProductsView.ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        private ERP.Core.ViewModels.ProductionOrderRows.ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsDynaSearchListViewModel;

        /// <summary>
        /// Combo dictionaries are keyed by entity id, with the display text as the value.
        /// </summary>
        private Dictionary<int, string> _incidentReasonsComboItems;
        private Dictionary<int, string> _incidentTypesComboItems;
        private Dictionary<int, string> _salesAgentsComboItems;
        private Dictionary<int, string> _commercialsComboItems;

        #endregion

        #region Propiedades

        /// <summary>
        /// The first read creates the customer search list bound to this.Window, with adding turned
        /// off. The setter replaces the cached instance and raises change notification. Assigning
        /// null makes the next read build a fresh instance with adding turned off again.
        /// </summary>
        public ERP.Core.ViewModels.CustomersView.CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get
            {
                if (this._customersDynaSearchListViewModel == null)
                {
                    this._customersDynaSearchListViewModel = new ERP.Core.ViewModels.CustomersView.CustomersDynaSearchListViewModel(this.Window);
                    this._customersDynaSearchListViewModel.CanAddPermission = false;
                }
                return this._customersDynaSearchListViewModel;
            }
            set
            {
                this._customersDynaSearchListViewModel = value;
                NotifyPropertyChanged("CustomersDynaSearchListViewModel");
            }
        }

        /// <summary>
        /// Works the same way as the customer list, but for suppliers: it is built once with adding
        /// turned off and can be replaced through the setter.
        /// </summary>
        public ERP.Core.ViewModels.SuppliersView.SuppliersDynaSearchListViewModel SuppliersDynaSearchListViewModel
        {
            get
            {
                if (this._suppliersDynaSearchListViewModel == null)
                {
                    this._suppliersDynaSearchListViewModel = new ERP.Core.ViewModels.SuppliersView.SuppliersDynaSearchListViewModel(this.Window);
                    this._suppliersDynaSearchListViewModel.CanAddPermission = false;
                }
                return this._suppliersDynaSearchListViewModel;
            }
            set
            {
                this._suppliersDynaSearchListViewModel = value;
                NotifyPropertyChanged("SuppliersDynaSearchListViewModel");
            }
        }

        /// <summary>
        /// Works the same way as the customer list, but for products: it is built once with adding
        /// turned off and can be replaced through the setter.
        /// </summary>
        public ERP.Core.ViewModels.ProductsView.ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (this._productsDynaSearchListViewModel == null)
                {
                    this._productsDynaSearchListViewModel = new ERP.Core.ViewModels.ProductsView.ProductsDynaSearchListViewModel(this.Window);
                    this._productsDynaSearchListViewModel.CanAddPermission = false;
                }
                return this._productsDynaSearchListViewModel;
            }
            set
            {
                this._productsDynaSearchListViewModel = value;
                NotifyPropertyChanged("ProductsDynaSearchListViewModel");
            }
        }

        /// <summary>
        /// Unlike the other three lists, this one has no setter, and CanAddPermission is left as
        /// its constructor sets it.
        /// </summary>
        public ERP.Core.ViewModels.ProductionOrderRows.ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsDynaSearchListViewModel
        {
            get
            {
                if (this._productionOrderRowsDynaSearchListViewModel == null)
                {
                    this._productionOrderRowsDynaSearchListViewModel = new ERP.Core.ViewModels.ProductionOrderRows.ProductionOrderRowsDynaSearchListViewModel(this.Window);
                }

                return this._productionOrderRowsDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Opens a short-lived database context with the currently selected connection string. It
        /// reads only non-deleted incident reasons and disposes the context once ToDictionary has
        /// run the query. ToDictionary throws if two rows share an Id.
        /// </summary>
        public Dictionary<int, string> IncidentReasonsComboItems
        {
            get
            {
                if (this._incidentReasonsComboItems == null)
                {
                    using (var dbContext = new ERP.Database.ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        this._incidentReasonsComboItems = dbContext.IncidentReasons.Where(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                }
                return this._incidentReasonsComboItems;
            }
        }

        /// <summary>
        /// Holds a fixed pair of entries, keys 0 and 1, labelled with the deposit-type internal and
        /// external resource strings; no database access is involved.
        /// </summary>
        public Dictionary<int, string> IncidentTypesComboItems
        {
            get
            {
                if (this._incidentTypesComboItems == null)
                {
                    this._incidentTypesComboItems = new Dictionary<int, string>();
                    this._incidentTypesComboItems.Add(0, ERP.Core.Properties.Resources.ComboBoxes_DepositTypes_Items_Internal);
                    this._incidentTypesComboItems.Add(1, ERP.Core.Properties.Resources.ComboBoxes_DepositTypes_Items_Extern);
                }
                return this._incidentTypesComboItems;
            }
        }

        /// <summary>
        /// Display text is code and description joined by " - ", so code "A1" with description
        /// "North" shows as "A1 - North". The model is disposed as soon as the dictionary is built.
        /// </summary>
        public Dictionary<int, string> SalesAgentsComboItems
        {
            get
            {
                if (this._salesAgentsComboItems == null)
                {
                    using (var model = new ERP.Core.Models.SalesAgentModel())
                        this._salesAgentsComboItems = model.GetEntities(x => x.IsDeleted == false, null).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                }
                return this._salesAgentsComboItems;
            }
        }

        /// <summary>
        /// Uses the same "Code - Description" format and one-time load as the sales agents, but
        /// through CommercialModel.
        /// </summary>
        public Dictionary<int, string> CommercialsComboItems
        {
            get
            {
                if (this._commercialsComboItems == null)
                {
                    using (var model = new ERP.Core.Models.CommercialModel())
                        this._commercialsComboItems = model.GetEntities(x => x.IsDeleted == false, null).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                }
                return this._commercialsComboItems;
            }
        }

        #endregion
    }
}
