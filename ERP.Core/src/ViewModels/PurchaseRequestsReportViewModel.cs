/*
 * Collects filter values for a purchase-requests dynamic report and turns them into SQL text by
 * rewriting placeholder assignments in the report's query. The lookup lists for deposits,
 * machines, request statuses and users are each built on first read and then cached. The same
 * holds for the child view models used to pick a product group and product and to search
 * production order rows and suppliers. The product picker writes its choices back through
 * delegates into ProductGroupId and ProductId. The product groups assigned to the current user are
 * read once in the constructor, and validation uses them to decide whether a product group is
 * required before the report runs.
 */
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class PurchaseRequestsReportViewModel : BaseDynaReportViewModel
    {
        #region Fields

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        private ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsDynaSearchListViewModel;
        private SuppliersView.SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;

        private Dictionary<int, string> _depositComboItems;
        private Dictionary<int, string> _machineComboItems;
        private Dictionary<int, string> _purchaseRequestStatusComboItems;
        private Dictionary<int, string> _userComboItems;

        private int? _productGroupId;
        private int? _productId;
        private int? _depositId;
        private int? _supplierId;
        private int? _productionOrderRowId;
        private int? _userId;
        private int? _statusId;
        private int? _machineId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        /// <summary>
        /// Product groups assigned to the current user, read once at construction.
        /// PurchaseRequestsReportValidator reads this field directly, and a non-empty list makes
        /// the product group a required filter.
        /// </summary>
        public List<int> _userProductGroups;

        #endregion

        #region Properties

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel is null)
                {
                    // The getter and setter delegates let the picker read and set this report's
                    // ProductGroupId and ProductId, so a choice made in the picker becomes a
                    // filter value without further wiring.
                    _productGroupsProductCategoriesViewModel =
                        new ProductGroupsProductCategoriesViewModel(
                            (value) => ProductGroupId = value,
                            () => ProductGroupId,
                            null,
                            null,
                            (value) => ProductId = value,
                            () => ProductId,
                            false,
                            true,
                            true,
                            true);
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        public ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsDynaSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsDynaSearchListViewModel is null)
                {
                    // Both search list view models are built on first access with the report's
                    // Window and reused afterwards.
                    _productionOrderRowsDynaSearchListViewModel =
                        new ProductionOrderRowsDynaSearchListViewModel(Window);
                }

                return _productionOrderRowsDynaSearchListViewModel;
            }
        }

        public SuppliersView.SuppliersDynaSearchListViewModel SuppliersDynaSearchListViewModel
        {
            get
            {
                if (_suppliersDynaSearchListViewModel is null)
                {
                    _suppliersDynaSearchListViewModel =
                        new SuppliersView.SuppliersDynaSearchListViewModel(Window);
                }

                return _suppliersDynaSearchListViewModel;
            }
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositComboItems is null)
                {
                    using (var statusModel = new DepositModel())
                    {
                        // Only non-deleted deposits are offered, each labelled as its code and
                        // description joined by " - ". The list is never cleared, so deposits
                        // added later do not appear in this view model.
                        _depositComboItems = statusModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Description = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _depositComboItems;
            }
        }

        public Dictionary<int, string> MachineComboItems
        {
            get
            {
                if (_machineComboItems is null)
                {
                    using (var statusModel = new MachineModel())
                    {
                        _machineComboItems = statusModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Description = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _machineComboItems;
            }
        }

        public Dictionary<int, string> PurchaseRequestStatusComboItems
        {
            get
            {
                if (_purchaseRequestStatusComboItems is null)
                {
                    using (var statusModel = new ComboBoxItemModel())
                    {
                        // Statuses are the non-deleted items of the combo box whose description is
                        // RequirementsStatus. The ComboBox navigation is loaded for that filter,
                        // and each label is the localized resource text for the item's key.
                        _purchaseRequestStatusComboItems = statusModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "RequirementsStatus", new List<string> { "ComboBox" })
                            .Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _purchaseRequestStatusComboItems;
            }
        }

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems is null)
                {
                    using (var statusModel = new UserModel())
                    {
                        // Users without a username get an empty label rather than a null one.
                        _userComboItems = statusModel.GetEntities(x => !x.isDeleted)
                            .Select(x => new { x.Id, Description = x.Username ?? "" })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _userComboItems;
            }
        }

        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;

                NotifyPropertyChanged("ProductGroupId");
            }
        }

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;

                NotifyPropertyChanged("ProductId");
            }
        }

        public int? DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;

                NotifyPropertyChanged("DepositId");
            }
        }

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;

                NotifyPropertyChanged("SupplierId");
            }
        }

        public int? ProductionOrderRowId
        {
            get => _productionOrderRowId;
            set
            {
                _productionOrderRowId = value;

                NotifyPropertyChanged("ProductionOrderRowId");
            }
        }

        public int? UserId
        {
            get => _userId;
            set
            {
                _userId = value;

                NotifyPropertyChanged("UserId");
            }
        }

        public int? StatusId
        {
            get => _statusId;
            set
            {
                _statusId = value;

                NotifyPropertyChanged("StatusId");
            }
        }

        public int? MachineId
        {
            get => _machineId;
            set
            {
                _machineId = value;

                NotifyPropertyChanged("MachineId");
            }
        }

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start date later than the current end date is refused by storing null. For
                // example, with EndDate on the 10th of a month, setting the 12th of the same month
                // leaves StartDate empty. Any value is kept while EndDate is unset.
                _startDate = EndDate is null || value <= EndDate ? value : null;

                NotifyPropertyChanged("StartDate");
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Mirrors StartDate: an end date earlier than the current start date is stored as
                // null, so the range can never end before it starts.
                _endDate = StartDate is null || value >= StartDate ? value : null;

                NotifyPropertyChanged("EndDate");
            }
        }

        #endregion

        #region Constructors

        public PurchaseRequestsReportViewModel(string dynareportName) : base(dynareportName)
        {
            _userProductGroups = AuthenticationHelper.GetUserProductGroups();
        }

        #endregion

        #region Methods

        public override string GetCustomQuery(string query)
        {
            var sb = new StringBuilder();
            sb.AppendLine(query);

            // Example: ProductId 42 turns "@ProductId = NULL" into "@ProductId = 42"; ProductId 0
            // or null leaves the text unchanged.
            if (!ProductId.IsNullOrZero())
                sb.Replace("@ProductId = NULL", "@ProductId = " + ProductId);

            if (!ProductGroupId.IsNullOrZero())
                sb.Replace("@ProductGroupId = NULL", "@ProductGroupId = " + ProductGroupId);

            if (!DepositId.IsNullOrZero())
                sb.Replace("@DepositId = NULL", "@DepositId = " + DepositId);

            if (!MachineId.IsNullOrZero())
                sb.Replace("@MachineId = NULL", "@MachineId = " + MachineId);

            if (!ProductionOrderRowId.IsNullOrZero())
                sb.Replace("@ProductionOrderRowId = NULL", "@ProductionOrderRowId = " + ProductionOrderRowId);

            if (!SupplierId.IsNullOrZero())
                sb.Replace("@SupplierId = NULL", "@SupplierId = " + SupplierId);

            if (!StatusId.IsNullOrZero())
                sb.Replace("@StatusId = NULL", "@StatusId = " + StatusId);

            if (!UserId.IsNullOrZero())
                sb.Replace("@UserId = NULL", "@UserId = " + UserId);

            // Dates are written as day-month-year text and parsed by SQL Server CONVERT style 105,
            // which expects dd-mm-yyyy; the 5th of March becomes "05-03-" followed by the
            // four-digit year. Unlike the Id filters, the matched text here includes the SET
            // keyword.
            if (StartDate != null)
                sb.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");

            if (EndDate != null)
                sb.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");

            return sb.ToString();
        }

        public override bool CanExportCrystal()
        {
            // Crystal export is not offered for this report.
            return false;
        }

        public override bool ValidateFilter()
        {
            // The validator is created on the first validation and reused; Validate then reports
            // whether the current filter values pass it.
            if (Validator is null)
                Validator = new PurchaseRequestsReportValidator();

            return Validate();
        }

        #endregion
    }

    public class PurchaseRequestsReportValidator : AbstractValidator<BaseDynaReportViewModel>
    {
        public PurchaseRequestsReportValidator()
        {
            // The rule applies only when the user has at least one assigned product group; then
            // ProductGroupId must be set, and the error uses the localized product group label.
            // NotNull checks for null only, so 0 passes this rule, while GetCustomQuery leaves the
            // product-group placeholder as NULL for 0.
            When(report => (report as PurchaseRequestsReportViewModel)._userProductGroups.Any(), () =>
            {
                RuleFor(report => (report as PurchaseRequestsReportViewModel).ProductGroupId)
                    .NotNull().WithName(Resources.Entities_Product_Properties_ProductGroup_Label);
            });
        }
    }
}
