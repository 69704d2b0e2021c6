/*
 * Builds the SQL for a confirmed pallets dyna report by writing the chosen filters into the text
 * of the query passed in. Product and category come through a product groups and categories child,
 * which reads and writes this view model's ProductId and ProductCategoryId through delegates.
 * Customer, production order row and deposit come from search lists and combo items that are built
 * the first time they are read. There are three date ranges, for confirmation, production and real
 * production, and each setter keeps its start no later than its end. GetCustomQuery replaces each
 * NULL placeholder with the chosen id or date and leaves unset filters as NULL.
 */
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Text;

namespace ERP.Core.ViewModels
{
    public class ConfirmedPalletsReportViewModel : BaseDynaReportViewModel
    {
        /// <summary>
        /// The child view models and the deposit items are created the first time they are read and
        /// are then cached for the life of this view model.
        /// </summary>
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        private ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsDynaSearchListViewModel;
        private CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;
        private Dictionary<int, string> _depositsComboItems;
        private int? _productionOrderRowId;
        private int? _customerId;
        private int? _productId;
        private int? _productCategoryId;
        private int? _depositId;
        private DateTime? _confirmStartDate;
        private DateTime? _confirmEndDate;
        private DateTime? _productionStartDate;
        private DateTime? _productionEndDate;
        private DateTime? _realProductionStartDate;
        private DateTime? _realProductionEndDate;

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The two leading nulls are passed as they are. The four delegates let the
                    // child set and read ProductCategoryId and ProductId here, so a pick made in
                    // the child lands in the properties that GetCustomQuery writes into the query.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        null,
                        null,
                        value => ProductCategoryId = value,
                        () => ProductCategoryId,
                        value => ProductId = value,
                        () => ProductId);

                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.CanAddPermission = false;
                    // This limits the product search to finished goods, so only those can become
                    // the product filter.
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == ProductGroupProductTypes.FinishedGood);

                    // Adding is switched off on the category list as well as on the product list.
                    _productGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.CanAddPermission = false;
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        public ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsDynaSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsDynaSearchListViewModel == null)
                {
                    _productionOrderRowsDynaSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(Window);
                    _productionOrderRowsDynaSearchListViewModel.CanAddPermission = false;
                    // The lambda reads CustomerId from this view model whenever the search list
                    // evaluates it, not a value copied here. Choosing a customer later therefore
                    // narrows the rows to that customer, and with no customer the condition is
                    // true for every row.
                    _productionOrderRowsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => CustomerId.HasValue ? x.CustomerId == CustomerId : true);
                }

                return _productionOrderRowsDynaSearchListViewModel;
            }
        }

        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get
            {
                if (_customersDynaSearchListViewModel == null)
                {
                    _customersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                    _customersDynaSearchListViewModel.CanAddPermission = false;
                }

                return _customersDynaSearchListViewModel;
            }
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    // The deposit items are loaded once from ProductTransactionHelpers, and later
                    // reads return the same dictionary.
                    _depositsComboItems = ProductTransactionHelpers.GetUserAvailableDeposits();
                }

                return _depositsComboItems;
            }
        }

        public int? ProductionOrderRowId
        {
            get
            {
                return _productionOrderRowId;
            }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged("ProductionOrderRowId");
            }
        }

        public int? CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        public int? ProductId
        {
            get
            {
                return _productId;
            }
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }
        
        public int? ProductCategoryId
        {
            get
            {
                return _productCategoryId;
            }
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged("ProductCategoryId");
            }
        }

        public int? DepositId
        {
            get
            {
                return _depositId;
            }
            set
            {
                _depositId = value;
                NotifyPropertyChanged("DepositId");
            }
        }

        public DateTime? ConfirmStartDate
        {
            get
            {
                return _confirmStartDate;
            }
            set
            {
                // ConfirmStartDate is kept only if it is not after ConfirmEndDate; null or a later
                // value clears it. The production and real production ranges use the same guard,
                // so the order in which a pair is filled decides which value survives.
                if (value != null && (ConfirmEndDate == null || value <= ConfirmEndDate))
                {
                    _confirmStartDate = value;
                }
                else
                {
                    _confirmStartDate = null;
                }

                // The notification is raised even when the value was rejected, so listeners see
                // the field cleared.
                NotifyPropertyChanged("ConfirmStartDate");
            }
        }

        public DateTime? ConfirmEndDate
        {
            get
            {
                return _confirmEndDate;
            }
            set
            {
                // Equal dates are accepted. An end earlier than the start, such as the 3rd against
                // a start on the 5th, clears ConfirmEndDate and leaves the start untouched.
                if (value != null && (ConfirmStartDate == null || value >= ConfirmStartDate))
                {
                    _confirmEndDate = value;
                }
                else
                {
                    _confirmEndDate = null;
                }

                NotifyPropertyChanged("ConfirmEndDate");
            }
        }

        public DateTime? ProductionStartDate
        {
            get
            {
                return _productionStartDate;
            }
            set
            {
                // This has the same guard as the confirmation range but is checked only against
                // ProductionEndDate; the three ranges never constrain each other.
                if (value != null && (ProductionEndDate == null || value <= ProductionEndDate))
                {
                    _productionStartDate = value;
                }
                else
                {
                    _productionStartDate = null;
                }

                NotifyPropertyChanged("ProductionStartDate");
            }
        }

        public DateTime? ProductionEndDate
        {
            get
            {
                return _productionEndDate;
            }
            set
            {
                // An end earlier than ProductionStartDate clears this field rather than the start.
                if (value != null && (ProductionStartDate == null || value >= ProductionStartDate))
                {
                    _productionEndDate = value;
                }
                else
                {
                    _productionEndDate = null;
                }

                NotifyPropertyChanged("ProductionEndDate");
            }
        }

        public DateTime? RealProductionStartDate
        {
            get
            {
                return _realProductionStartDate;
            }
            set
            {
                // This is checked only against RealProductionEndDate, independently of the
                // production range above.
                if (value != null && (RealProductionEndDate == null || value <= RealProductionEndDate))
                {
                    _realProductionStartDate = value;
                }
                else
                {
                    _realProductionStartDate = null;
                }

                NotifyPropertyChanged("RealProductionStartDate");
            }
        }

        public DateTime? RealProductionEndDate
        {
            get
            {
                return _realProductionEndDate;
            }
            set
            {
                // An end before RealProductionStartDate, or null, leaves this field null.
                if (value != null && (RealProductionStartDate == null || value >= RealProductionStartDate))
                {
                    _realProductionEndDate = value;
                }
                else
                {
                    _realProductionEndDate = null;
                }

                NotifyPropertyChanged("RealProductionEndDate");
            }
        }

        public ConfirmedPalletsReportViewModel(string dynaReportName)
            : base(dynaReportName)
        {
        }

        /// <summary>
        /// The method works on the query with a newline appended and swaps every exact occurrence
        /// of each placeholder. A placeholder that the query does not contain is passed over
        /// without error, and an unset filter keeps its NULL.
        /// </summary>
        public override string GetCustomQuery(string query)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(query);

            // An id filter is written only when IsNullOrZero reports false. For ProductId 42, the
            // text "@ProductId = NULL" becomes "@ProductId = 42", and a ProductId of 0 leaves the
            // text as it is.
            if (!ProductId.IsNullOrZero())
            {
                sb.Replace("@ProductId = NULL", "@ProductId = " + ProductId.ToString());
            }

            if (!ProductCategoryId.IsNullOrZero())
            {
                // The category is sent separately from the product, so both can be set at once.
                sb.Replace("@ProductCategoryId = NULL", "@ProductCategoryId = " + ProductCategoryId.ToString());
            }

            // The customer goes into the query on its own, in addition to narrowing the production
            // order row search list.
            if (!CustomerId.IsNullOrZero())
            {
                sb.Replace("@CustomerId = NULL", "@CustomerId = " + CustomerId.ToString());
            }

            if (!ProductionOrderRowId.IsNullOrZero())
            {
                sb.Replace("@ProductionOrderRowId = NULL", "@ProductionOrderRowId = " + ProductionOrderRowId.ToString());
            }

            // A zero deposit id keeps NULL, like an unset one.
            if (!DepositId.IsNullOrZero())
            {
                sb.Replace("@DepositId = NULL", "@DepositId = " + DepositId.ToString());
            }

            // Each date is written as a two-digit day, two-digit month and four-digit year joined
            // by hyphens, and is parsed with CONVERT style 105 so the server reads the day first.
            // Only the exact "SET @Name = NULL" line is replaced.
            if (ConfirmStartDate != null)
            {
                sb.Replace("SET @ConfirmStartDate = NULL", "SET @ConfirmStartDate = CONVERT(datetime, '" + (ConfirmStartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }
            if (ConfirmEndDate != null)
            {
                sb.Replace("SET @ConfirmEndDate = NULL", "SET @ConfirmEndDate = CONVERT(datetime, '" + (ConfirmEndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            // Production dates follow the same format and the same rule of replacing only when
            // set.
            if (ProductionStartDate != null)
            {
                sb.Replace("SET @ProductionStartDate = NULL", "SET @ProductionStartDate = CONVERT(datetime, '" + (ProductionStartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }
            if (ProductionEndDate != null)
            {
                sb.Replace("SET @ProductionEndDate = NULL", "SET @ProductionEndDate = CONVERT(datetime, '" + (ProductionEndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            // Real production dates are handled the same way as the two ranges above.
            if (RealProductionStartDate != null)
            {
                sb.Replace("SET @RealProductionStartDate = NULL", "SET @RealProductionStartDate = CONVERT(datetime, '" + (RealProductionStartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }
            if (RealProductionEndDate != null)
            {
                sb.Replace("SET @RealProductionEndDate = NULL", "SET @RealProductionEndDate = CONVERT(datetime, '" + (RealProductionEndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Crystal export is reported as unavailable for this report.
        /// </summary>
        public override bool CanExportCrystal()
        {
            return false;
        }

        public override async void ExportCrystal()
        {
        }

        /// <summary>
        /// Any filter set is accepted, including every filter left empty, so the report can run
        /// with no narrowing at all.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }
    }
}
