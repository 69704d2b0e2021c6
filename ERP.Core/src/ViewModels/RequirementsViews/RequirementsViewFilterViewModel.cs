/*
 * Holds the filter criteria for a list of requirement items and turns them into named predicate
 * expressions for the base filter view model to apply. The constructor seeds default values and
 * then calls _setFilterableFields to build the field list. Most predicates read this object's
 * properties through their closures, so editing a property changes the result without rebuilding
 * the list. The date predicates are the exception: their branch is fixed when they are built, so
 * UpdateFilterableFields replaces them by position. Which extra fields are added depends on the
 * requirement list type passed in, the installation checks and whether any series exist.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.RequirementsView;
using ERP.Database.Views;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using LinqKit;
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Windows.Controls;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.RequirementsViews
{
    public class RequirementsViewFilterViewModel : BaseViewFilterViewModel<RequirementItem>
    {
        /// <summary>
        /// Values for SelectedDateType: Customer (0) makes the date predicates use
        /// FirstDeliveryShippingDate, and any other value makes them use DeliveryDate.
        /// </summary>
        public enum DeliveryDateTypeEnum
        {
            Customer,
            Supplier
        }

        /// <summary>
        /// Decides which list-specific fields _setFilterableFields adds, and is passed on to the
        /// advanced filter control.
        /// </summary>
        private RequirementListTypeEnum _requirementListTypeEnum;
        private List<int> _productTypes;
        /// <summary>
        /// Optional callback, possibly null, invoked by the group-by field on carton lists.
        /// </summary>
        private Action<bool> _updateGrouping;

        private List<FilterableViewField<RequirementItem>> _filterableFields;
        public override List<FilterableViewField<RequirementItem>> FilterableFields
        {
            get
            {
                // Falls back to an empty list when this is read before _setFilterableFields has
                // run.
                if (_filterableFields == null) _filterableFields = new List<FilterableViewField<RequirementItem>>();
                return _filterableFields;
            }
        }

        private UserControl _advancedFilter;
        public override UserControl AdvancedFilter
        {
            get
            {
                // Created on first access, after the constructor has stored the list type and
                // product types it is given.
                if (_advancedFilter == null) _advancedFilter = new RequirementsViewAdvancedFilter(this, _requirementListTypeEnum, _productTypes);

                return _advancedFilter;
            }
        }

        private ProductGroupSelectionViewModel _productGroupSelectionViewModel;
        /// <summary>
        /// Its SelectedIds drive the product group predicate, and an empty selection lets every
        /// item through.
        /// </summary>
        public ProductGroupSelectionViewModel ProductGroupSelectionViewModel
        {
            get
            {
                if (_productGroupSelectionViewModel == null) _productGroupSelectionViewModel = new ProductGroupSelectionViewModel(Properties.Resources.Views_MainWindow_Menu_Items_ProductGroups_Text);
                return _productGroupSelectionViewModel;
            }
        }

        private FluteDefinitionSelectionViewModel _fluteDefinitionSelectionViewModel;
        /// <summary>
        /// Its SelectedIds drive the flute predicate added for carton lists.
        /// </summary>
        public FluteDefinitionSelectionViewModel FluteDefinitionSelectionViewModel
        {
            get
            {
                if (_fluteDefinitionSelectionViewModel == null) _fluteDefinitionSelectionViewModel = new FluteDefinitionSelectionViewModel(Properties.Resources.Views_MainWindow_Menu_Items_FluteDefinitions_Text);
                return _fluteDefinitionSelectionViewModel;
            }
        }


        private int? _productGroupId;
        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set { _productGroupId = value; NotifyPropertyChanged(); }
        }

        private int? _statusId;
        public int? StatusId
        {
            get { return _statusId; }
            set { _statusId = value; NotifyPropertyChanged(); }
        }
        private int? _applicantUserId;
        public int? ApplicantUserId
        {
            get { return _applicantUserId; }
            set { _applicantUserId = value; NotifyPropertyChanged(); }
        }
        private int? _grantingUserId;
        public int? GrantingUserId
        {
            get { return _grantingUserId; }
            set { _grantingUserId = value; NotifyPropertyChanged(); }
        }
        private int? _inChargeUserId;
        public int? InChargeUserId
        {
            get { return _inChargeUserId; }
            set { _inChargeUserId = value; NotifyPropertyChanged(); }
        }
        private int? _supplierId;
        public int? SupplierId
        {
            get { return _supplierId; }
            set { _supplierId = value; NotifyPropertyChanged(); }
        }
        private int? _customerId;
        public int? CustomerId
        {
            get { return _customerId; }
            set { _customerId = value; NotifyPropertyChanged(); }
        }
        private int? _productId;
        public int? ProductId
        {
            get { return _productId; }
            set { _productId = value; NotifyPropertyChanged(); }
        }
        private int? _qualityId;
        public int? QualityId
        {
            get { return _qualityId; }
            set { _qualityId = value; NotifyPropertyChanged(); }
        }
        private int? _sheetWidth;
        public int? SheetWidth
        {
            get { return _sheetWidth; }
            set { _sheetWidth = value; NotifyPropertyChanged(); }
        }
        private int? _sheetLength;
        public int? SheetLength
        {
            get { return _sheetLength; }
            set { _sheetLength = value; NotifyPropertyChanged(); }
        }
        /// <summary>
        /// Percentage applied to both SheetWidth and SheetLength in the dimensions predicate; null
        /// counts as 0, which requires an exact size match.
        /// </summary>
        private decimal? _tollerance;
        public decimal? Tollerance
        {
            get { return _tollerance; }
            set { _tollerance = value; NotifyPropertyChanged(); }
        }

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // A start later than the current EndDate is stored as null instead; e.g. with
                // EndDate 10 March, setting 12 March leaves StartDate null.
                _startDate = (EndDate == null || (value != null && value <= EndDate)) ? value : null;
                NotifyPropertyChanged();
            }
        }

        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                // Mirror of the StartDate rule: an end earlier than the current StartDate is
                // stored as null.
                _endDate = (StartDate == null || (value != null && value >= StartDate)) ? value : null;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Starts at 0, which equals DeliveryDateTypeEnum.Customer, so customer shipping dates are
        /// used until this changes.
        /// </summary>
        private int _selectedDateType = 0;
        public int SelectedDateType
        {
            get
            {
                return _selectedDateType;
            }
            set
            {
                _selectedDateType = value;
                NotifyPropertyChanged();
            }
        }
        public RequirementsViewFilterViewModel(Func<Task> filter, RequirementListTypeEnum requirementListTypeEnum,
            List<int> productTypes = null, Action<bool> updateGrouping = null)
        {
            // Seeds the status filter from the RequestMade setting; the status predicate ignores a
            // value of 0.
            StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");
            // Without a session this stores 0, and the in-charge predicate then compares items
            // against 0, because only null disables it.
            InChargeUserId = SessionHandler.CurrentSession?.UserId ?? 0;
            _requirementListTypeEnum = requirementListTypeEnum;
            _productTypes = productTypes;
            _updateGrouping = updateGrouping;
            // Runs after the list type is stored because _setFilterableFields branches on it, and
            // before LoadUserFilterableFields is called.
            _setFilterableFields();
            FilterAction = filter;
            InitializeViewModel();
            LoadUserFilterableFields();
        }

        /// <summary>
        /// Starts from an always-true expression and ANDs in the width and length checks with
        /// LinqKit's PredicateBuilder.
        /// </summary>
        public Expression<Func<RequirementItem, bool>> GetDimensionsExpression()
        {
            Expression<Func<RequirementItem, bool>> expression = x => true;
            return PredicateBuilder.And(expression, _getSheetDimensionsExpression());
        }
        /// <summary>
        /// Each dimension check is skipped when its property is null (the default of int?);
        /// otherwise the item's dimension must lie within plus or minus Tollerance percent, e.g.
        /// SheetWidth 1000 with Tollerance 5 accepts ProductDimension1 from 950 to 1050. The
        /// properties are read through the closure, so the expression built once in
        /// _setFilterableFields follows later edits.
        /// </summary>
        private Expression<Func<RequirementItem, bool>> _getSheetDimensionsExpression()
        {
            return PredicateBuilder.And<RequirementItem>
                (
                    (RequirementItem =>
                        (SheetWidth == default) || (RequirementItem.ProductDimension1 >= SheetWidth - SheetWidth * (Tollerance ?? 0) / 100 && RequirementItem.ProductDimension1 <= SheetWidth + SheetWidth * (Tollerance ?? 0) / 100)
                    ),
                    (RequirementItem =>
                        (SheetLength == default) || (RequirementItem.ProductDimension2 >= SheetLength - SheetLength * (Tollerance ?? 0) / 100 && RequirementItem.ProductDimension2 <= SheetLength + SheetLength * (Tollerance ?? 0) / 100)
                    )
                );
        }
        
        /// <summary>
        /// Returns an always-true expression while StartDate is null; otherwise it compares against
        /// the date field chosen by SelectedDateType and excludes items that lack that date. The
        /// branch is chosen at call time, which is why UpdateFilterableFields rebuilds it.
        /// </summary>
        public Expression<Func<RequirementItem, bool>> GetStartDateExpression()
        {
            Expression<Func<RequirementItem, bool>> cond = x => true;
            if (StartDate != null)
            {
                if (SelectedDateType == (int)DeliveryDateTypeEnum.Customer)
                {
                    cond = x => x.FirstDeliveryShippingDate.HasValue && StartDate <= x.FirstDeliveryShippingDate;
                }
                else
                {
                    cond = x => x.DeliveryDate.HasValue && StartDate <= x.DeliveryDate;
                }
            }
            return cond;
        }
        /// <summary>
        /// Upper-bound counterpart of GetStartDateExpression; both bounds are inclusive.
        /// </summary>
        public Expression<Func<RequirementItem, bool>> GetEndDateExpression()
        {
            Expression<Func<RequirementItem, bool>> cond = x => true;
            if (EndDate != null)
            {
                if (SelectedDateType == (int)DeliveryDateTypeEnum.Customer)
                {
                    cond = x => x.FirstDeliveryShippingDate.HasValue && EndDate >= x.FirstDeliveryShippingDate;
                }
                else
                {
                    cond = x => x.DeliveryDate.HasValue && EndDate >= x.DeliveryDate;
                }
            }
            return cond;
        }
        private void _setFilterableFields()
        {
            // Read once here; the raw-material predicate compares ProductTypeId against this
            // captured value.
            var paperRoll = ProductGroupProductTypes.PaperRoll;
            // Order matters: entries 9 and 10 (From and To) are replaced by index in
            // UpdateFilterableFields. Each nullable-id predicate passes every item while its
            // property is null. The status predicate treats null or 0 as no filter. A status found
            // in RequirementModel.AvailableStatus matches any item whose status is in that set,
            // with a null item status counting as 0; any other status must match exactly.
            _filterableFields = new List<FilterableViewField<RequirementItem>>
            {
                new FilterableViewField<RequirementItem>(requirement => requirement.DocumentNumber.Contains(MixedFilterString),   Properties.Resources.Entities_Order_Properties_DocumentNumber_Label, true, false),
                new FilterableViewField<RequirementItem>(requirement => (requirement.ApplicantUserId == ApplicantUserId && ApplicantUserId != null) || ApplicantUserId == null,       App.Resources.GetByKey("Entities.Requirements.Properties.ApplicantUser.Label")),
                new FilterableViewField<RequirementItem>(requirement => (requirement.GrantingUserId == GrantingUserId && GrantingUserId != null) || GrantingUserId == null,          App.Resources.GetByKey("Entities.Requirements.Properties.GrantingUser.Label")),
                new FilterableViewField<RequirementItem>(requirement => (ProductGroupSelectionViewModel.SelectedIds.Contains(requirement.ProductProductGroupId) || ProductGroupSelectionViewModel.SelectedIds.Count == 0), App.Resources.GetByKey("Entities.Product.Properties.ProductGroup.Label")),
                new FilterableViewField<RequirementItem>(requirement => StatusId == null || StatusId == 0 || (RequirementModel.AvailableStatus.Contains(StatusId.Value) ? RequirementModel.AvailableStatus.Contains(requirement.StatusId.GetValueOrDefault()) : requirement.StatusId == StatusId), Properties.Resources.Entities_Default_Properties_Status_Label, true, true),
                new FilterableViewField<RequirementItem>(requirement => (requirement.SupplierId == SupplierId && SupplierId != null) || SupplierId == null,                       App.Resources.GetByKey("Entities.Properties.Suppliers.Label")),
                new FilterableViewField<RequirementItem>(requirement => (requirement.ProductId == ProductId && ProductId != null) || ProductId == null,                             App.Resources.GetByKey("Entities.Product.Properties.Product.Label")),
                new FilterableViewField<RequirementItem>(requirement => (requirement.CustomerId == CustomerId && CustomerId != null) || CustomerId == null,                          App.Resources.GetByKey("Entities.Default.Properties.Customer.Label")),
                new FilterableViewField<RequirementItem>(requirement => (requirement.InChargeUserId == InChargeUserId && InChargeUserId != null) || InChargeUserId == null,       App.Resources.GetByKey("Entities.Requirements.Properties.InChargeUser.Label")),
                new FilterableViewField<RequirementItem>(GetStartDateExpression(), Properties.Resources.Entities_Default_Properties_From_Label,            false, true),
                new FilterableViewField<RequirementItem>(GetEndDateExpression(),   Properties.Resources.Entities_Default_Properties_To_Label,               false, true)
            };
            // Purchase lists in the listed installation types get an extra field that keeps only
            // paper-roll product types.
            if (_requirementListTypeEnum == RequirementListTypeEnum.Purchase)
            {
                if(InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsRollsFactory() || InstallationUtils.IsSheetsFactory() || InstallationUtils.IsBagsFactory())
                {
                    _filterableFields.Add(new FilterableViewField<RequirementItem>(requirement => requirement.ProductTypeId == paperRoll, App.Resources.GetByKey("Entities.RequirementsFilter.OnlyRawMaterial.Label"), false, true));
                }
            }
            // Carton lists add quality, dimensions, code and description text search, flute
            // selection and a group-by entry. The flute predicate passes everything when nothing
            // is selected; otherwise it drops items that have no FluteDefinitionId.
            if (_requirementListTypeEnum == RequirementListTypeEnum.Carton)
            {
                _filterableFields.Add(new FilterableViewField<RequirementItem>(requirement => (requirement.QualityId == QualityId && QualityId != null) || QualityId == null,            App.Resources.GetByKey("Entities.Product.Properties.Quality.Label")));
                _filterableFields.Add(new FilterableViewField<RequirementItem>(GetDimensionsExpression(),                                                                                   App.Resources.GetByKey("AdvancedFilter.Default.FinderByDimensions.Label")));
                _filterableFields.Add(new FilterableViewField<RequirementItem>(requirement => requirement.ProductCode.Contains(MixedFilterString),                                         Properties.Resources.Entities_Product_Properties_Code_Label,                             true, false));
                _filterableFields.Add(new FilterableViewField<RequirementItem>(requirement => requirement.ProductDescription1.Contains(MixedFilterString) || requirement.ProductDescription2.Contains(MixedFilterString) || requirement.ProductDescription3.Contains(MixedFilterString), Properties.Resources.Entities_Product_Properties_ProductDescription_Label, true, false));
                _filterableFields.Add(new FilterableViewField<RequirementItem>(requirement => (FluteDefinitionSelectionViewModel.SelectedIds.Count > 0 && requirement.FluteDefinitionId != null && FluteDefinitionSelectionViewModel.SelectedIds.Contains(requirement.FluteDefinitionId.Value)) || FluteDefinitionSelectionViewModel.SelectedIds.Count == 0, App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label")));
                // The group-by entry filters nothing, because its predicate is always true; its
                // callback forwards the bool to _updateGrouping when one was supplied.
                _filterableFields.Add(new FilterableViewField<RequirementItem>(requirement => true, $"{App.Resources.GetByKey("ProductTransactionRowsReport.GroupBy.Label")} {App.Resources.GetByKey("Entities.GroupType.Properties.QualityFormat.Label")}", true, true, null, null, (param) =>
                {
                    if (_updateGrouping != null)
                        _updateGrouping(param);
                }));

            }

            if (SeriesHelpers.HasSeries)
            {
                // Adds one field per series, each matching items whose SeriesId equals that
                // series' Id.
                SeriesHelpers.IterateSeries(series =>
                {
                    _filterableFields.Add(new FilterableViewField<RequirementItem>(item => item.SeriesId != null && item.SeriesId == series.Id, series.Description, false, false, "Series"));
                });
            }
            // Raised by hand because the backing field was assigned directly rather than through a
            // setter.
            NotifyPropertyChanged("FilterableFields");
        }
        public override void UpdateFilterableFields()
        {
            // Indexes 9 and 10 are the From and To entries in the order built by
            // _setFilterableFields. Rebuilding them lets a changed StartDate, EndDate or
            // SelectedDateType pick the right branch, including a switch from or to the
            // always-true expression.
            FilterableFields[9].Predicate = GetStartDateExpression();
            FilterableFields[10].Predicate = GetEndDateExpression();
        }



        /// <summary>
        /// Left empty; the constructor calls it after FilterAction is set.
        /// </summary>
        public override void InitializeViewModel()
        {
        }

        public override void CleanUpProperties()
        {
            // After the base reset, this restores the status default from settings and clears the
            // party, product and product group ids. InChargeUserId, QualityId, sheet sizes,
            // tolerance, dates and date type are not touched by this override.
            base.CleanUpProperties();
            StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");
            SupplierId = null;
            CustomerId = null;
            ProductId = null;
            GrantingUserId = null;
            ApplicantUserId = null;
            ProductGroupId = null;
        }
    }
}
