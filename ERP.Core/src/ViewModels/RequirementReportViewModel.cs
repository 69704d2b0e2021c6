/*
 * Holds the filters for the requirements report and passes them to the report's SQL command as
 * named parameters. Lookup lists for statuses and users are loaded from the database on first
 * access and cached for the life of the view model. The product group and product selection writes
 * back into this view model through delegates. Start and end dates are kept in order by their
 * setters. Validation uses a FluentValidation validator that requires a product group only when
 * the current user is assigned product groups.
 */
using ERP.Core.Helpers;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Core.ViewModels.SuppliersView;
using Microsoft.Win32;
using SpreadsheetLight;
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Models;
using System.Data.SqlClient;
using ERP.Database.Helpers;
using FluentValidation;
using ERP.Database.Authentication;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class RequirementReportViewModel : BaseDynaReportViewModel
    {
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        private ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsDynaSearchListViewModel;
        private SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;
        private Dictionary<int, string> _purchaseRequestStatusComboItems;
        private Dictionary<int, string> _userComboItems;
        private int? _productGroupId;
        private int? _productId;
        private int? _supplierId;
        private int? _productionOrderRowId;
        private int? _userId;
        private int? _statusId;
        private DateTime? _startDate;
        private DateTime? _endDate;

        /// <summary>
        /// The current user's product groups are read once in the constructor; they are public so
        /// RequirementReportValidator can read them.
        /// </summary>
        public List<int> _userProductGroups;

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The child view model gets setter and getter delegates, so what it picks
                    // writes straight into ProductGroupId and ProductId; the two nulls fill the
                    // middle pair of arguments.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => ProductGroupId = value,
                        () => ProductGroupId,
                        null, null,
                        value => ProductId = value,
                        () => ProductId);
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
                }

                return _productionOrderRowsDynaSearchListViewModel;
            }
        }

        public SuppliersDynaSearchListViewModel SuppliersDynaSearchListViewModel
        {
            get
            {
                if (_suppliersDynaSearchListViewModel == null)
                {
                    _suppliersDynaSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);
                }

                return _suppliersDynaSearchListViewModel;
            }
        }

        public Dictionary<int, string> PurchaseRequestStatusComboItems
        {
            get
            {
                if (_purchaseRequestStatusComboItems == null)
                {
                    // The model is disposed as soon as the dictionary is built; the result is
                    // cached, so status changes made later are not seen by this instance.
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Only non-deleted items of the "RequirementsStatus" combo box are kept,
                        // with "ComboBox" included so its Description can be filtered; each label
                        // is looked up by its resource key.
                        _purchaseRequestStatusComboItems = comboBoxItemModel.GetEntities(
                            x => !x.IsDeleted && x.ComboBox.Description == "RequirementsStatus",
                            new List<string>() { "ComboBox" })
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = App.Resources.GetByKey(x.NameResourceKey)
                            }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _purchaseRequestStatusComboItems;
            }
        }

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var userModel = new UserModel())
                    {
                        // A null username is shown as an empty string so the dictionary never
                        // holds null values.
                        _userComboItems = userModel.GetEntities(x => !x.isDeleted)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Username ?? ""
                            }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _userComboItems;
            }
        }

        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged("ProductGroupId");
            }
        }

        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set
            {
                _supplierId = value;
                NotifyPropertyChanged("SupplierId");
            }
        }

        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged("ProductionOrderRowId");
            }
        }

        public int? UserId
        {
            get { return _userId; }
            set
            {
                _userId = value;
                NotifyPropertyChanged("UserId");
            }
        }

        public int? StatusId
        {
            get { return _statusId; }
            set
            {
                _statusId = value;
                NotifyPropertyChanged("StatusId");
            }
        }

        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // A start date after the current EndDate is not kept: StartDate becomes null
                // instead of keeping its old value. With no EndDate set, any value is accepted.
                _startDate = value <= EndDate || EndDate == null ? value : null;
                NotifyPropertyChanged("StartDate");
            }
        }

        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                // The mirror rule: an end date before the current StartDate clears EndDate to
                // null.
                _endDate = value >= StartDate || StartDate == null ? value : null;
                NotifyPropertyChanged("EndDate");
            }
        }

        public RequirementReportViewModel(string dynareportName) : base(dynareportName)
        {
            _userProductGroups = AuthenticationHelper.GetUserProductGroups();
        }

        public override void ManageQueryParams(SqlCommand sqlCommand)
        {
            // Every filter is sent as a named parameter, so the names here must match those used
            // in the report query; null filters are passed the same way.
            sqlCommand.Parameters.AddWithNullableValue("@ProductId", ProductId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductGroupId", ProductGroupId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductionOrderRowId", ProductionOrderRowId);
            sqlCommand.Parameters.AddWithNullableValue("@SupplierId", SupplierId);
            sqlCommand.Parameters.AddWithNullableValue("@StatusId", StatusId);
            sqlCommand.Parameters.AddWithNullableValue("@UserId", UserId);
            sqlCommand.Parameters.AddWithNullableValue("@StartDate", StartDate);
            sqlCommand.Parameters.AddWithNullableValue("@EndDate", EndDate);
        }

        public override bool CanExportCrystal()
        {
            return false;
        }

        public override bool ValidateFilter()
        {
            // The validator is created on the first validation and then reused for later runs
            // through base.Validate.
            if (Validator == null)
            {
                Validator = new RequirementReportValidator();
            }

            return base.Validate();
        }
    }

    /// <summary>
    /// Declared against the base report type, but its rules cast to RequirementReportViewModel, so
    /// it only works on instances of that class.
    /// </summary>
    public class RequirementReportValidator : AbstractValidator<BaseDynaReportViewModel>
    {
        public RequirementReportValidator()
        {
            // When the user has at least one product group, ProductGroupId must be set, and the
            // error names the field using the product group label; users with no groups can run
            // the report unfiltered.
            When(report => (report as RequirementReportViewModel)._userProductGroups.Any(), () =>
            {
                RuleFor(report => (report as RequirementReportViewModel).ProductGroupId)
                    .NotNull()
                    .WithName(Core.Properties.Resources.Entities_Product_Properties_ProductGroup_Label);
            });
        }
    }
}
