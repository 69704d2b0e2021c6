/*
 * Supplies the choices for an advanced filter over a list of transformation documents: deposits,
 * holder deposits, machines, customers, suppliers, production order rows and products. Each
 * property fills its private field on first read and returns that field afterwards. Nothing in the
 * class resets a field, so a list built early is the one used for the filter's whole life. Combo
 * lists come from short-lived models and map Id to a display text. The search lists receive the
 * base Window as it is at their first read, and the deposits list depends on the parent filter
 * passed to the constructor.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions.TransformationProductTransactionsView
{
    /// <summary>
    /// Filter options for the transformation documents list; each combo and search list is built
    /// lazily on first read and then cached.
    /// </summary>
    public class TransformationProductTransactionsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<TransformationProductTransactionItem>
    {
        private Dictionary<int, string> _holderDepositsComboItems;
        public Dictionary<int, string> HolderDepositsComboItems
        {
            get
            {
                // ToDictionary runs the query inside the using block, so the dictionary is
                // complete before the model is disposed. ToDictionary throws if two entities share
                // an Id.
                if (this._holderDepositsComboItems == null)
                {
                    // Subcontractor work deposits are excluded. Items are ordered by Code but show
                    // the Description.
                    using (DepositModel depositModel = new DepositModel())
                        this._holderDepositsComboItems = depositModel.GetEntities(x => !x.IsDeleted && x.DepositTypeId != DepositModel.SubcontractorWorkDepositTypesId).OrderBy(x => x.Code)
                            .Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);
                }
                return this._holderDepositsComboItems;
            }
        }
        private Dictionary<int, string> _depositsComboItems;
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                // Because the result is cached, a later change to the filter's transaction type
                // does not rebuild this list. The first argument is 0 in this call.
                if (this._depositsComboItems == null)
                {
                    // The second argument is the negation of IsSubcontractorTreatmentIdProduction
                    // on the filter's transaction type. The cast assumes FilterViewModel is a
                    // TransformationProductTransactionsViewFilterViewModel; any other type leaves
                    // it null and the property access throws.
                    this._depositsComboItems = ProductTransactionHelpers.GetUserAvailableDeposits(0, !(FilterViewModel as TransformationProductTransactionsViewFilterViewModel).TransactionTypeModel.IsSubcontractorTreatmentIdProduction);
                }
                return this._depositsComboItems;
            }
        }

        private Dictionary<int, string> _machinesComboItems;
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (this._machinesComboItems == null)
                {
                    // Machines are labelled by Description alone, so two machines with the same
                    // description look identical in the combo.
                    using (MachineModel machineModel = new MachineModel())
                        this._machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);
                }
                return this._machinesComboItems;
            }
        }

        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                // The Window value at this first read is the one passed in; a null Window at that
                // moment is what the search list receives.
                if (this._customersSearchListViewModel == null)
                {
                    this._customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                return this._customersSearchListViewModel;
            }
        }

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                // Same rule as the customers list: the Window present at the first read is
                // captured.
                if (this._suppliersSearchListViewModel == null)
                {
                    this._suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }
                return this._suppliersSearchListViewModel;
            }
        }

        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;

        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                // Built once like the other search lists; later reads return this same instance.
                if (this._productionOrderRowsSearchListViewModel == null)
                {
                    this._productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                }
                return this._productionOrderRowsSearchListViewModel;
            }
        }

        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (this._productsDynaSearchListViewModel == null)
                {
                    // CanAddPermission is set right after creation, before the instance is
                    // returned, so no caller ever sees it with adding enabled.
                    this._productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                    // The product search here only selects products; adding a product from the
                    // filter is disabled.
                    this._productsDynaSearchListViewModel.CanAddPermission = false;
                }
                return this._productsDynaSearchListViewModel;
            }
        }
        /// <summary>
        /// The constructor only forwards filterViewModel to the base; the deposits getter later
        /// reads it back through FilterViewModel and casts it to this same type.
        /// </summary>
        public TransformationProductTransactionsViewAdvancedFilterViewModel(TransformationProductTransactionsViewFilterViewModel filterViewModel) : base(filterViewModel)
        {
        }
    }
}
