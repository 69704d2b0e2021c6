/*
 * Backs the advanced pallet filter with lookup data: search lists for products, suppliers,
 * customers and production order rows, plus id-to-label dictionaries for combo boxes. The product
 * search list is tied to the rest in two ways: the product group chosen in the pallet filter model
 * narrows it, and selecting a customer rewrites its customer references. Each search list and
 * dictionary is built on first read and then kept, so each combo box queries the database at most
 * once per instance.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class PalletsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<PalletModel, Pallet>
    {
        #region Fields
        // Search lists
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private CustomersSearchListViewModel _CustomersSearchListViewModel = null;
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        // Combo Boxes items
        private Dictionary<int, string> _productGroupsComboItems;
        private Dictionary<int, string> _hasBeenDownloadedComboItems;
        private Dictionary<int, string> _machinesComboItems;
        private Dictionary<int, string> _depositLocationsComboItems;
        private Dictionary<int, string> _depositsComboItems;
        private Dictionary<int, string> _paperTypesComboItems;
        private int? _productGroupId;
        #endregion
        #region Properties
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(this.Window);
                    // The expression reads this instance's ProductGroupId property rather than a
                    // copied value, so a group chosen later in the pallet filter applies when the
                    // product query runs. Null or 0 means no group restriction; with 3, only
                    // products of group 3 remain.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => ProductGroupId == null || ProductGroupId == 0 || ProductGroupId == x.ProductGroupId);
                }
                return _productsSearchListViewModel;
            }
            set
            {
                _productsSearchListViewModel = value;
            }
        }
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(this.Window);
                }
                return _suppliersSearchListViewModel;
            }
            set
            {
                _suppliersSearchListViewModel = value;
            }
        }
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_CustomersSearchListViewModel == null)
                {
                    _CustomersSearchListViewModel = new CustomersSearchListViewModel(this.Window);
                    // This subscription links the customer selection to the product filter; it is
                    // attached only when this getter creates the list, not when a list is assigned
                    // through the setter.
                    _CustomersSearchListViewModel.PropertyChanged += OnCustomersSearchListPropertyChanged;
                }
                return _CustomersSearchListViewModel;
            }
            set
            {
                _CustomersSearchListViewModel = value;
            }
        }
        private void OnCustomersSearchListPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SelectedModel changes are handled; other notifications from the customer list
            // are ignored.
            if (e.PropertyName == nameof(this.CustomersSearchListViewModel.SelectedModel))
            {
                if (this.CustomersSearchListViewModel.SelectedModel == null)
                {
                    // A cleared selection removes every customer reference from the product
                    // filter.
                    this.ProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.ProductCustomerReferences.Clear();
                }
                else
                {
                    // Each new selection replaces the earlier references, so only the selected
                    // customer stays in the product filter.
                    // The empty reference leaves the customer id as the only criterion.
                    this.ProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.ProductCustomerReferences.Clear();
                    this.ProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.ProductCustomerReferences.Add(new ProductCustomerReference()
                    {
                        CustomerId = this.CustomersSearchListViewModel.SelectedModel.Entity.Id,
                        Reference = string.Empty
                    });
                }
                // Raised in both branches so bindings to the product search list pick up the
                // changed filter.
                NotifyPropertyChanged(nameof(this.ProductsSearchListViewModel));
            }
        }
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(this.Window);
                }
                return _productionOrderRowsSearchListViewModel;
            }
            set
            {
                _productionOrderRowsSearchListViewModel = value;
                // Unlike the other search list setters, this one raises a change notification for
                // the new instance.
                NotifyPropertyChanged(nameof(ProductionOrderRowsSearchListViewModel));
            }
        }
        public Dictionary<int, string> ProductGroupsComboItems
        {
            get
            {
                if (_productGroupsComboItems == null)
                {
                    using ProductGroupModel model = new();
                    // Only non-deleted groups are loaded, keyed by id and labelled by description;
                    // the same pattern, with a different label, feeds the other combo
                    // dictionaries.
                    _productGroupsComboItems = model.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { Id = x.Id, Name = x.Description })
                        .ToDictionary(x => x.Id, x => x.Name);
                }
                return _productGroupsComboItems;
            }
        }
        public Dictionary<int, string> HasBeenDownloadedComboItems
        {
            get
            {
                if (_hasBeenDownloadedComboItems == null)
                {
                    using ComboBoxItemModel model = new();
                    // Only items of the combo box whose description is ProducingCustomerTypes are
                    // taken, with the ComboBox navigation requested as an include. Labels are
                    // resolved through App.Resources from NameResourceKey on first load and then
                    // kept as they are.
                    _hasBeenDownloadedComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ProducingCustomerTypes", new List<string>() { nameof(ComboBoxItem.ComboBox) })
                        .Select(x => new { Id = x.Id, Name = App.Resources.GetByKey(x.NameResourceKey) })
                        .ToDictionary(x => x.Id, x => x.Name);
                }
                return _hasBeenDownloadedComboItems;
            }
        }
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using MachineModel model = new();
                    _machinesComboItems = model.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { Id = x.Id, Name = x.Description })
                        .ToDictionary(x => x.Id, x => x.Name);
                }
                return _machinesComboItems;
            }
        }
        public Dictionary<int, string> DepositLocationsComboItems
        {
            get
            {
                if (_depositLocationsComboItems == null)
                {
                    using DepositLocationModel model = new();
                    // Deposit locations are labelled by Code, not by Description.
                    _depositLocationsComboItems = model.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { Id = x.Id, Name = x.Code })
                        .ToDictionary(x => x.Id, x => x.Name);
                }
                return _depositLocationsComboItems;
            }
        }
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using DepositModel model = new();
                    _depositsComboItems = model.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { Id = x.Id, Name = x.Description })
                        .ToDictionary(x => x.Id, x => x.Name);
                }
                return _depositsComboItems;
            }
        }
        public Dictionary<int, string> PaperTypesComboItems
        {
            get
            {
                if (_paperTypesComboItems == null)
                {
                    using PaperTypeModel model = new();
                    // Labels join code and description, so code P1 with description Kraft shows as
                    // "P1 - Kraft".
                    _paperTypesComboItems = model.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { Id = x.Id, Name = x.Code + " - " + x.Description })
                        .ToDictionary(x => x.Id, x => x.Name);
                }
                return _paperTypesComboItems;
            }
        }
        public int? ProductGroupId
        {
            // Null when the filter model is not a PalletFilterModel, which the product search list
            // condition treats as no group restriction.
            get { return (this.SearchViewModel.FilterModel as PalletFilterModel)?.ProductGroupId; }
        }
        public object CurrentList { get; set; }
        public string MainDialogHostIdentifier { get { return string.Empty; } }
        #endregion
        #region Constructors
        /// <summary>
        /// Only the search view model is passed on; every list and dictionary is created by its
        /// getter when first read.
        /// </summary>
        public PalletsAdvancedFilterViewModel(BaseFilterViewModel<PalletModel, Pallet> searchViewModel)
                : base(searchViewModel)
        {
        }
        #endregion
        #region Methods
        /// <summary>
        /// The override does nothing and does not call the base handler, so the labels already
        /// cached stay as they are.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
        #endregion
    }
}
