/*
 * Backs an advanced filter panel for pallet items with five search lists and seven id-to-text
 * dictionaries for combo boxes. Each property builds its value on first read, stores it in a
 * backing field and returns that same object on later reads. The product search reads the group
 * from the basic filter through ProductGroupId each time it queries. Choosing a customer in the
 * customer search rewrites the product filter's customer references. Each combo dictionary is
 * loaded through a short-lived model that is disposed right after the query, and deleted rows are
 * skipped.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Pallets;
using ERP.Database;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Advanced filter for the pallet quality-check list: search lists and combo boxes that are
    /// loaded lazily, each only once per instance.
    /// </summary>
    public class PalletsQualityControlsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<Database.Views.PalletItem>
    {
        /// <summary>
        /// Every backing field stays null until its getter first runs. Four of the five search
        /// lists can also be replaced through a setter; the inbound transaction rows list cannot.
        /// </summary>
        private DynaProductTransactionRowsSearchListViewModel _inboundProductTransactionRowsSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private CustomersSearchListViewModel _CustomersSearchListViewModel;
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        /// <summary>
        /// The dictionaries are keyed by entity Id and have no setter, and nothing in this class
        /// clears them. Rows added to the database after the first read only show up in a new
        /// instance.
        /// </summary>
        private Dictionary<int, string> _palletQualityStatusComboItems;
        private Dictionary<int, string> _productGroupsComboItems;
        private Dictionary<int, string> _hasBeenDownloadedComboItems;
        private Dictionary<int, string> _machinesComboItems;
        private Dictionary<int, string> _depositLocationsComboItems;
        private Dictionary<int, string> _depositsComboItems;
        private Dictionary<int, string> _paperTypesComboItems;

        /// <summary>
        /// The inbound-treatment condition is added just once, when the list is created. Since
        /// there is no setter, every caller gets a list that carries this condition.
        /// </summary>
        public DynaProductTransactionRowsSearchListViewModel InboundProductTransactionRowsSearchListViewModel
        {
            get
            {
                if (_inboundProductTransactionRowsSearchListViewModel == null)
                {
                    _inboundProductTransactionRowsSearchListViewModel = new DynaProductTransactionRowsSearchListViewModel(Window);
                    // Only rows of transactions whose type has the inbound treatment are offered.
                    _inboundProductTransactionRowsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId);
                }

                return _inboundProductTransactionRowsSearchListViewModel;
            }
        }
        /// <summary>
        /// Reading this property from the customer handler also creates the list if needed, so the
        /// group condition is in place before customer references are written into its filter.
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                    // The expression reads ProductGroupId each time the query is built, so a
                    // change of group in the filter affects the next search; null or 0 means no
                    // group restriction.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => ProductGroupId == null || ProductGroupId == 0 || ProductGroupId == x.ProductGroupId);
                }

                return _productsSearchListViewModel;
            }

            // A list assigned here does not get the group condition, and the setter raises no
            // change notification. Assigning null makes the next read build a new list that does
            // get the condition.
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
                    // No default condition is added, so the list applies only its own filtering.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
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
                    _CustomersSearchListViewModel = new CustomersSearchListViewModel(Window);
                    // The handler is attached only when this instance creates the list; a list
                    // assigned through the setter is not subscribed.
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
        /// The handler reads CustomersSearchListViewModel and ProductsSearchListViewModel through
        /// their getters, not through the sender. Example: selecting customer 7 leaves exactly one
        /// reference {CustomerId 7, Reference ""}; switching to customer 9 replaces it with one for
        /// 9; clearing the selection leaves none.
        /// </summary>
        private void OnCustomersSearchListPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Clearing the customer removes every customer reference from the product filter,
            // while each new selection replaces them with one reference with an empty Reference.
            if (e.PropertyName == "SelectedModel")
            {
                if (CustomersSearchListViewModel.SelectedModel == null)
                {
                    ProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.ProductCustomerReferences.Clear();
                }
                else
                {
                    ProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.ProductCustomerReferences.Clear();
                    ProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.ProductCustomerReferences.Add(new ProductCustomerReference() { CustomerId = CustomersSearchListViewModel.SelectedModel.Entity.Id, Reference = string.Empty });
                }

                // The name passed here must match the property name, or bindings will not re-read
                // the product list and its changed filter.
                NotifyPropertyChanged("ProductsSearchListViewModel");
            }

        }

        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                }

                return _productionOrderRowsSearchListViewModel;
            }
            // This is the only search-list setter that raises a change notification, so a view
            // bound to it picks up the replacement list.
            set
            {
                _productionOrderRowsSearchListViewModel = value;
                NotifyPropertyChanged("ProductionOrderRowsSearchListViewModel");
            }
        }

        public Dictionary<int, string> PalletQualityStatusComboItems
        {
            get
            {
                if (_palletQualityStatusComboItems == null)
                {
                    // ToDictionary runs inside the using block, so all results are read before the
                    // model is disposed. The list of strings passed with the condition names the
                    // ComboBox navigation that the condition reads. ToDictionary throws if two
                    // rows share an Id.
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // The entry name is used as the fallback when its resource key has no
                        // translation.
                        _palletQualityStatusComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PalletQualityStatus", new List<string>() { "ComboBox" })
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _palletQualityStatusComboItems;
            }
        }
        public Dictionary<int, string> ProductGroupsComboItems
        {
            get
            {
                if (_productGroupsComboItems == null)
                {
                    // Groups without IsCQNeeded are left out. A group chosen earlier would
                    // therefore have no entry in this dictionary.
                    using (ProductGroupModel productGroupModel = new ProductGroupModel())
                    {
                        // Only product groups that need quality checks are offered.
                        _productGroupsComboItems = productGroupModel.GetEntities(x => !x.IsDeleted && x.IsCQNeeded)
                            .Select(x => new { x.Id, Description = x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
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
                    // The cached text is the translation current at first read. This property has
                    // no fallback text, so GetByKey's own result is used when the key has no
                    // translation.
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // The items come from the combo box described as "ProducingCustomerTypes",
                        // and the text has no fallback, unlike the quality status list.
                        _hasBeenDownloadedComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ProducingCustomerTypes", new List<string>() { "ComboBox" })
                            .Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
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
                    using (MachineModel machineModel = new MachineModel())
                    {
                        // Every machine that is not deleted is offered, with its Description as
                        // the shown text.
                        _machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Description = x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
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
                    using (DepositLocationModel depositLocationModel = new DepositLocationModel())
                    {
                        // Every deposit location that is not deleted is offered. It is not
                        // narrowed by the deposit chosen in DepositsComboItems.
                        _depositLocationsComboItems = depositLocationModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Description = x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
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
                    using (DepositModel depositModel = new DepositModel())
                    {
                        // Every deposit that is not deleted is offered, keyed by deposit Id.
                        _depositsComboItems = depositModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Description = x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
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
                    using (PaperTypeModel paperTypeModel = new PaperTypeModel())
                    {
                        // The shown text joins Code and Description. For example, code "A1" with
                        // description "Kraft" gives "A1 - Kraft".
                        _paperTypesComboItems = paperTypeModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Description = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _paperTypesComboItems;
            }
        }

        /// <summary>
        /// This is null when FilterViewModel is missing or is of another type. The product search
        /// treats that the same as 0, so no group condition applies. The property is read-only and
        /// raises no notification of its own.
        /// </summary>
        public int? ProductGroupId
        {
            get
            {
                return (FilterViewModel as PalletsQualityControlsViewFilterViewModel)?.ProductGroupId;
            }
        }

        /// <summary>
        /// Holds any object a caller stores; nothing in this class reads or sets it.
        /// </summary>
        public object CurrentList { get; set; }

        /// <summary>
        /// Only hands the filter view model to the base class. No list or dictionary is loaded
        /// until its property is first read.
        /// </summary>
        public PalletsQualityControlsViewAdvancedFilterViewModel(BaseViewFilterViewModel<Database.Views.PalletItem> searchViewModel) : base(searchViewModel) { }

        /// <summary>
        /// The override is empty, so a culture change does not rebuild the cached combo texts.
        /// Resource-based texts stay in the language that was active when each dictionary was first
        /// read.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }
    }
}
