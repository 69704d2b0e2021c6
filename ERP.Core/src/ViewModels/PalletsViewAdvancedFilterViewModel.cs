/*
 * Supplies the option lists and lookup view models that the pallet advanced search binds to. Each
 * combo list is loaded from the database the first time its getter is read, keeps only non-deleted
 * rows, and is then cached in its field for the life of the instance, because nothing resets it.
 * The customer, production customer, production order row, product, supplier and product group
 * lookups are likewise built on first access and bound to the inherited Window. The product lookup
 * also reads the filter view model, so its list follows the product group chosen in the simple
 * filter.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.PalletsViews;
using ERP.Database;
using System.Linq;
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Properties;
using ERP.Database.Views;
using ERP.Core.ViewModels.ProductGroups;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel dedicated to the pallet advanced search.
    /// </summary>
    public class PalletsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<PalletItem>
    {

        #region Private fields
        /// <summary>
        /// Caches for the combo lists; each stays null until its property is first read and is
        /// filled once.
        /// </summary>
        private Dictionary<int, string> _hasBeenDownloadedComboItems;
        private Dictionary<int, string> _depositLocationsComboItems;
        private Dictionary<int, string> _machinesComboItems;
        private Dictionary<int, string> _depositsComboItems;
        private Dictionary<int, string> _certificationsComboItems;
        private Dictionary<int, string> _palletTypesComboItems;
        private Dictionary<int, string> _paperTypesComboItems;
        private Dictionary<int, string> _quarantineGroupsComboItems;
        private Dictionary<int, string> _quarantineTypesComboItems;

        /// <summary>
        /// Lookup view models; null until first read, and most can be replaced through their
        /// setters.
        /// </summary>
        private CustomersSearchListViewModel _CustomersSearchListViewModel;
        private CustomersSearchListViewModel _productionCustomersSearchListViewModel;
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private ProductGroupsDynaSearchListViewModel _productGroupsDynaSearchListViewModel;
        #endregion Private fields

        #region Public properties

        public Dictionary<int, string> HasBeenDownloadedComboItems
        {
            get
            {
                // Loads the combo box items whose parent ComboBox has the given description. The
                // ComboBox navigation is passed as an include so the filter on it can be applied,
                // and each label is resolved from NameResourceKey through App.Resources.
                if (_hasBeenDownloadedComboItems == null)
                    using (var model = new ComboBoxItemModel())
                        _hasBeenDownloadedComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == nameof(Resources.ProducingCustomerTypes), new List<string> { nameof(ComboBoxItem.ComboBox) }).Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, null, null) }).ToDictionary(x => x.Key, x => x.Value);

                return _hasBeenDownloadedComboItems;
            }
        }

        public Dictionary<int, string> DepositLocationsComboItems
        {
            get
            {
                // Each key is the location Id and each value is its Code. The rows are sorted by
                // Code before being added, so the dictionary's insertion order follows Code.
                if (_depositLocationsComboItems == null)
                    using (var model = new DepositLocationModel())
                        _depositLocationsComboItems = model.GetEntities(x => !x.IsDeleted)
                                                        .Select(x => new { Key = x.Id, Value = x.Code })
                                                        .OrderBy(x => x.Value)
                                                        .ToDictionary(x => x.Key, x => x.Value);

                return _depositLocationsComboItems;
            }
        }

        /// <summary>
        /// Obtém a lista de maquinismos para preencher a combobox.
        /// </summary>
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                // ToDictionary runs inside the using block, so the rows are read while the model
                // is still open.
                if (_machinesComboItems == null)
                    using (var model = new MachineModel())
                        _machinesComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);

                return _machinesComboItems;
            }
        }

        /// <summary>
        /// Obtém a lista de armazéns para preencher a combobox.
        /// </summary>
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                // Same pattern as the machines list, keyed by deposit Id and showing Description.
                if (_depositsComboItems == null)
                    using (var model = new DepositModel())
                        _depositsComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);

                return _depositsComboItems;
            }
        }

        public Dictionary<int, string> CertificationsComboItems
        {
            get
            {
                // Certifications are keyed by Id with Description as the label, in the order
                // GetEntities returns them.
                if (_certificationsComboItems == null)
                    using (var model = new CertificationModel())
                        _certificationsComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);

                return _certificationsComboItems;
            }
        }

        public Dictionary<int, string> PalletTypesComboItems
        {
            get
            {
                // Sorting by Code happens before the label is built. A type with Code "A1" and
                // Description1 "Standard" shows as "A1 - Standard", while a null or empty Code
                // shows only Description1.
                if (_palletTypesComboItems == null)
                    using (var model = new PalletTypeModel())
                        _palletTypesComboItems = model.GetEntities(x => !x.IsDeleted)
                                                    .OrderBy(x => x.Code)
                                                    .Select(x => new { Key = x.Id, Value = string.IsNullOrEmpty(x.Code) ? x.Description1 : $"{x.Code} - {x.Description1}" })
                                                    .ToDictionary(x => x.Key, x => x.Value);

                return _palletTypesComboItems;
            }
        }

        public Dictionary<int, string> PaperTypesComboItems
        {
            get
            {
                // Paper types use the same Id and Description mapping, with no sorting.
                if (_paperTypesComboItems == null)
                    using (var model = new PaperTypeModel())
                        _paperTypesComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);

                return _paperTypesComboItems;
            }
        }

        public Dictionary<int, string> QuarantineGroupsComboItems
        {
            get
            {
                // Same lookup as the other ComboBoxItem lists, but keyed to the ComboBox described
                // by the QuarantineGroups resource name.
                if (_quarantineGroupsComboItems == null)
                    using (var model = new ComboBoxItemModel())
                        _quarantineGroupsComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == nameof(Resources.QuarantineGroups), new List<string> { nameof(ComboBoxItem.ComboBox) })
                                                                                                                .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, null, null) })
                                                                                                                .ToDictionary(x => x.Key, x => x.Value);

                return _quarantineGroupsComboItems;
            }
        }

        public Dictionary<int, string> QuarantineTypesComboItems
        {
            get
            {
                // Uses the QuarantineTypes resource name as the ComboBox description. The labels
                // are translated through App.Resources on first read and are not refreshed
                // afterwards.
                if (_quarantineTypesComboItems == null)
                    using (var model = new ComboBoxItemModel())
                        _quarantineTypesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == nameof(Resources.QuarantineTypes), new List<string> { nameof(ComboBoxItem.ComboBox) })
                                                                                                                .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, null, null) })
                                                                                                                .ToDictionary(x => x.Key, x => x.Value);

                return _quarantineTypesComboItems;
            }
        }


        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                // A fresh lookup is created whenever the field is null, including after the setter
                // has stored null.
                if (_CustomersSearchListViewModel == null)
                    _CustomersSearchListViewModel = new CustomersSearchListViewModel(Window);

                return _CustomersSearchListViewModel;
            }

            set
            {
                _CustomersSearchListViewModel = value;
            }
        }        
        public CustomersSearchListViewModel ProductionCustomersSearchListViewModel
        {
            get
            {
                // A separate instance from CustomersSearchListViewModel, so customer and
                // production customer selections do not share state.
                if (_productionCustomersSearchListViewModel == null)
                    _productionCustomersSearchListViewModel = new CustomersSearchListViewModel(Window);

                return _productionCustomersSearchListViewModel;
            }

            set
            {
                _productionCustomersSearchListViewModel = value;
            }
        }
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                // Built with the same Window as the other lookups; the setter lets a caller supply
                // a preconfigured instance instead.
                if (_productionOrderRowsSearchListViewModel == null)
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);

                return _productionOrderRowsSearchListViewModel;
            }

            set
            {
                _productionOrderRowsSearchListViewModel = value;
            }
        }
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                    // Turns off isAddEnabled on this lookup before it is handed out.
                    _productsSearchListViewModel.isAddEnabled = false;
                    // The inherited FilterViewModel is cast to PalletsViewFilterViewModel. If the
                    // cast yields null, no group restriction is added and every product the
                    // paginator returns is offered.
                    var filterVm = FilterViewModel as PalletsViewFilterViewModel;
                    if (filterVm != null)
                    {
                        // The lambda captures filterVm, so ProductGroupId is read when the query
                        // is evaluated, not when the lookup is built. With ProductGroupId 5, only
                        // products in group 5 match; with no value, the condition is true and no
                        // product is excluded.
                        _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => 
                                filterVm.ProductGroupId.HasValue ? x.ProductGroupId == filterVm.ProductGroupId : true);
                    }                    
                }

                return _productsSearchListViewModel;
            }

            set
            {
                // An instance assigned here skips the isAddEnabled change and the group
                // restriction that the getter adds.
                _productsSearchListViewModel = value;
            }
        }
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                // Suppliers lookup, created lazily like the customer lookups.
                if (_suppliersSearchListViewModel == null)
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);

                return _suppliersSearchListViewModel;
            }

            set
            {
                _suppliersSearchListViewModel = value;
            }
        }

        /// <summary>
        /// This lookup has no setter, so the instance built on first read is the only one this
        /// class exposes.
        /// </summary>
        public ProductGroupsDynaSearchListViewModel ProductGroupsDynaSearchListViewModel
        {
            get
            {
                if (_productGroupsDynaSearchListViewModel == null)
                    _productGroupsDynaSearchListViewModel = new ProductGroupsDynaSearchListViewModel(Window);
                return _productGroupsDynaSearchListViewModel;
            }
        }
        #endregion Public properties

        #region Constructor

        /// <summary>
        /// Hands filterViewModel to the base class. The product lookup later casts the inherited
        /// FilterViewModel back to PalletsViewFilterViewModel to read its product group.
        /// </summary>
        public PalletsViewAdvancedFilterViewModel(PalletsViewFilterViewModel filterViewModel) : base(filterViewModel)
        {

        }

        #endregion Constructor
    }
}
