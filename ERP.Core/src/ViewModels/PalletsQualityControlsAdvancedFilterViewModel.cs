/*
 * Supplies the data behind an advanced pallet filter for quality control: search lists for inbound
 * transaction rows, products, suppliers, customers and production order rows, plus id-to-text
 * dictionaries for combo boxes. Each search list and dictionary is created on its first read and
 * cached for the life of this view model, so each of their database queries runs once per
 * instance. The products list reads ProductGroupId from the search view model's filter model.
 * Choosing a customer rewrites the product filter's customer references. Together, the customer
 * and product-group choices narrow the product search.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class PalletsQualityControlsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<PalletModel, Pallet>
    {
        private DynaProductTransactionRowsSearchListViewModel _inboundProductTransactionRowsSearchListViewModel;
        /// <summary>
        /// Built once with a default condition that keeps only rows whose transaction type has the
        /// inbound treatment id; the condition is added only when this getter creates the list.
        /// </summary>
        public DynaProductTransactionRowsSearchListViewModel InboundProductTransactionRowsSearchListViewModel
        {
            get
            {
                if (_inboundProductTransactionRowsSearchListViewModel==null)
                {
                    _inboundProductTransactionRowsSearchListViewModel = new DynaProductTransactionRowsSearchListViewModel(Window);
                    _inboundProductTransactionRowsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId);
                }
                return _inboundProductTransactionRowsSearchListViewModel;
            }
        }

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                    // The lambda reads ProductGroupId through this view model rather than a copied
                    // value, so it follows the filter model's current group whenever the
                    // expression is evaluated. Example: ProductGroupId 4 keeps only products in
                    // group 4, while null or 0 makes the first two tests true and no product is
                    // excluded.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => (ProductGroupId == null || ProductGroupId == 0 ||ProductGroupId == x.ProductGroupId));
                }
                return _productsSearchListViewModel;
            }
            // An instance assigned here replaces the cached one as is: it gets none of the
            // product-group condition added in the getter, and no change notification is raised.
            set
            {
                _productsSearchListViewModel = value;
            }
        }

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }
                return _suppliersSearchListViewModel;
            }
            // Assignment swaps the cached instance with no change notification, so bindings keep
            // showing the previous list until they re-read.
            set
            {
                _suppliersSearchListViewModel = value;
            }
        }
        
        private CustomersSearchListViewModel _CustomersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_CustomersSearchListViewModel == null)
                {
                    _CustomersSearchListViewModel = new CustomersSearchListViewModel(Window);
                    // The handler is attached only when the getter creates the list; a list
                    // assigned through the setter is not subscribed, so customer picks on it leave
                    // the product filter unchanged.
                    _CustomersSearchListViewModel.PropertyChanged += OnCustomersSearchListPropertyChanged;
                }
                return _CustomersSearchListViewModel;
            }
            set
            {
                _CustomersSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Keeps the product search filter in step with the chosen customer. Picking a customer
        /// replaces the customer references with one with an empty Reference. Clearing the choice
        /// removes every reference.
        /// </summary>
        private void OnCustomersSearchListPropertyChanged(object sender,PropertyChangedEventArgs e)
        {
            // Only changes to the selected customer are handled; every other property change is
            // ignored.
            if (e.PropertyName == nameof(CustomersSearchListViewModel.SelectedModel))
            {
                if (CustomersSearchListViewModel.SelectedModel == null)
                {
                    // Reading ProductsSearchListViewModel here creates the products list, with its
                    // group condition, if it did not exist yet.
                    ProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.ProductCustomerReferences.Clear();
                }
                else
                {
                    // Clearing first keeps at most one customer reference, so switching from
                    // customer 7 to customer 9 leaves a single reference with CustomerId 9.
                    ProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.ProductCustomerReferences.Clear();
                    ProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.ProductCustomerReferences.Add(new ProductCustomerReference { CustomerId = CustomersSearchListViewModel.SelectedModel.Entity.Id, Reference = string.Empty });
                }
                // Raised in both branches so bindings on the products list re-read it after its
                // filter entity changed.
                NotifyPropertyChanged(nameof(ProductsSearchListViewModel));
            }
        }


        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel 
        { get 
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                }
                return _productionOrderRowsSearchListViewModel; 
            } 
            set 
            { 
                _productionOrderRowsSearchListViewModel = value;
                // Unlike the other setters in this class, this one raises a change notification so
                // bindings pick up the new instance.
                NotifyPropertyChanged(nameof(ProductionOrderRowsSearchListViewModel));
            } 
        }

        private Dictionary<int, string> _palletQualityStatusComboItems;
        public Dictionary<int, string> PalletQualityStatusComboItems
        {
            get
            {
                // Loaded once; later reads return the cached dictionary even if the underlying
                // rows change, and each entry is keyed by the item's Id.
                if (_palletQualityStatusComboItems == null)
                {
                    using (var modelClass = new ComboBoxItemModel())
                    {
                        // The ComboBox navigation is included because the condition filters on its
                        // Description; only non-deleted items of the "PalletQualityStatus" combo
                        // are kept.
                        var entities = modelClass.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PalletQualityStatus", new List<string> { nameof(ComboBox) });
                        // Display text is looked up by the item's resource key, with the item's
                        // Name passed along to GetByKey.
                        _palletQualityStatusComboItems = entities.ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }
                return _palletQualityStatusComboItems;
            }
        }

        private Dictionary<int, string> _productGroupsComboItems;
        public Dictionary<int, string> ProductGroupsComboItems
        {
            get
            {
                if (_productGroupsComboItems == null)
                {
                    using (var modelClass = new ProductGroupModel())
                    {
                        // Only non-deleted product groups flagged IsCQNeeded are offered, the same
                        // flag the quality-control list uses to restrict its pallets.
                        _productGroupsComboItems = modelClass.GetEntities(x => !x.IsDeleted && x.IsCQNeeded)
                        .Select(x => new { x.Id, x.Description })
                        .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _productGroupsComboItems;
            }
        }

        private Dictionary<int, string> _hasBeenDownloadedComboItems;
        public Dictionary<int, string> HasBeenDownloadedComboItems
        {
            get
            {
                if (_hasBeenDownloadedComboItems == null)
                {
                    using (var modelClass = new ComboBoxItemModel())
                    {
                        var entities = modelClass.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ProducingCustomerTypes", new List<string> { nameof(ComboBox) });
                        // Items come from the combo described as "ProducingCustomerTypes"; text is
                        // resolved from the resource key alone, with no Name passed as in the
                        // quality status list.
                        _hasBeenDownloadedComboItems = entities.Select(x => new { x.Id, NameResourceKey = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.NameResourceKey);
                    }
                }
                return _hasBeenDownloadedComboItems;
            }
        }


        /// <summary>
        /// Machines, deposit locations and deposits each load every non-deleted row once, keyed by
        /// Id with its Description as text.
        /// </summary>
        private Dictionary<int, string> _machinesComboItems;
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (var modelClass = new MachineModel())
                    {
                        _machinesComboItems = modelClass.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { x.Id, x.Description})
                        .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _machinesComboItems;
            }
        }

        private Dictionary<int, string> _depositLocationsComboItems;
        public Dictionary<int, string> DepositLocationsComboItems
        {
            get
            {
                if (_depositLocationsComboItems == null)
                {
                    using (var modelClass = new DepositLocationModel())
                    {
                        _depositLocationsComboItems = modelClass.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { x.Id, x.Description })
                        .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _depositLocationsComboItems;
            }
        }

        private Dictionary<int, string> _depositsComboItems;
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (var modelClass = new DepositModel())
                    {
                        _depositsComboItems = modelClass.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { x.Id, x.Description })
                        .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _depositsComboItems;
            }
        }

        private Dictionary<int, string> _paperTypesComboItems;
        public Dictionary<int, string> PaperTypesComboItems
        {
            get
            {
                if (_paperTypesComboItems == null)
                {
                    using (var modelClass = new PaperTypeModel())
                    {
                        // Text joins code and description, so Code "P12" with Description "Kraft"
                        // shows as "P12 - Kraft".
                        _paperTypesComboItems = modelClass.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { x.Id, Description = $"{x.Code} - {x.Description}" })
                        .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _paperTypesComboItems;
            }
        }

        /// <summary>
        /// Null when the search view model's filter model is not a PalletFilterModel or has no
        /// group set; the products condition treats null like 0, as no restriction.
        /// </summary>
        public int? ProductGroupId => (SearchViewModel.FilterModel as PalletFilterModel)?.ProductGroupId;


        public PalletsQualityControlsAdvancedFilterViewModel(BaseFilterViewModel<PalletModel, Pallet> searchViewModel) : base(searchViewModel)
        {
        }

        #region Update CurrentList

        public object CurrentList { get; set; }
        #endregion
        /// <summary>
        /// The empty override means culture changes trigger no refresh here, so cached combo texts
        /// keep the language they were loaded in.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }
    }
}
