/*
 * Holds the filter state for the purchase-request list and the predicates that turn that state
 * into row tests. Each filter value is a nullable property that raises change notifications. The
 * predicate list and the advanced-filter control are built once, on first read, and the IsConsume
 * flag decides which variant is built. The predicates capture this and read the properties each
 * time they run, so changing a filter value takes effect without rebuilding the list. The
 * constructor sets default values: status "RequestMade", the current user as in-charge user, and
 * the current user's role. CleanUpProperties resets part of that state.
 */
using ERP.Database.Views;
using ERP.Domain.Components;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media;
using ERP.Core.UserControls.PurchaseRequestsView;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Helpers;
using Microsoft.Win32;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Driver;
using ERP.Core.Helpers;
using Color = System.Windows.Media.Color;
using Resources = ERP.Core.Properties.Resources;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;
using Customer = ERP.Database.Customer;

namespace ERP.Core.ViewModels.PurchaseRequestsView
{
    public class PurchaseRequestsViewFilterViewModel : BaseViewFilterViewModel<PurchaseRequestItem>
    {
        #region Properties

        /// <summary>
        /// Cache for the predicate list. It stays null until FilterableFields is first read.
        /// </summary>
        private List<FilterableViewField<PurchaseRequestItem>> _filterableFields;

        public override List<FilterableViewField<PurchaseRequestItem>> FilterableFields
        {
            get
            {
                // The list is built only once. IsConsume is checked at that first read only, so
                // changing it later does not switch the list to the other variant.
                if (_filterableFields == null)
                {
                    if (IsConsume)
                    {
                        // The consume variant drops the supplier, customer and delivery-date
                        // filters. Because && binds tighter than ||, each id test reads (row.Id ==
                        // Id && Id != null) || Id == null. With ProductId null every row passes.
                        // With ProductId 7 only rows whose ProductId is 7 pass. The in-charge and
                        // role tests fall back to the applicant's values when a row has no
                        // in-charge user or role. For example, with InChargeUserId 5, a row with
                        // InChargeUserId null and ApplicantUserId 5 matches. The date fields pass
                        // a separate check for whether StartDate or EndDate is set.
                        _filterableFields = new List<FilterableViewField<PurchaseRequestItem>>
                        {
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => purchaseRequest.ProductId == ProductId && ProductId != null || ProductId == null, App.Resources.GetByKey("Entities.Product.Properties.Product.Label")),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => purchaseRequest.ProductGroupId == ProductGroupId && ProductGroupId != null || ProductGroupId == null, App.Resources.GetByKey("Views.MainWindow.Menu.Items.ProductGroups.Text")),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => purchaseRequest.ApplicantUserId == ApplicantUserId && ApplicantUserId != null || ApplicantUserId == null, App.Resources.GetByKey("Entities.Requirements.Properties.ApplicantUser.Label"), false),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => purchaseRequest.GrantingUserId == GrantingUserId && GrantingUserId != null || GrantingUserId == null, App.Resources.GetByKey("Entities.Requirements.Properties.GrantingUser.Label"), false),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => purchaseRequest.StatusId == StatusId && StatusId != null || StatusId == null, App.Resources.GetByKey("Entities.Default.Properties.Status.Label"), true),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => purchaseRequest.ProductionOrderDocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.ProductionOrderFilter.Label"), false, false),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => purchaseRequest.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Order.Properties.DocumentNumber.Label"), false, false),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => InChargeUserId != null && purchaseRequest.InChargeUserId == InChargeUserId || (purchaseRequest.InChargeUserId == null && purchaseRequest.ApplicantUserId == InChargeUserId) || InChargeUserId == null, App.Resources.GetByKey("Entities.Requirements.Properties.InChargeUser.Label"), false),
                            new FilterableViewField<PurchaseRequestItem>(() => StartDate.HasValue, purchaseRequest => purchaseRequest.DocumentDate >= StartDate, Core.Properties.Resources.Entities_Default_Properties_From_Label),
                            new FilterableViewField<PurchaseRequestItem>(()=> EndDate.HasValue, purchaseRequest => purchaseRequest.DocumentDate <= EndDate, Core.Properties.Resources.Entities_Default_Properties_To_Label),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => CurrentUserRoleId != null && purchaseRequest.InChargeUserRoleId == CurrentUserRoleId || (purchaseRequest.InChargeUserRoleId == null && purchaseRequest.ApplicantUserRoleId == CurrentUserRoleId) || CurrentUserRoleId == null, CurrentUserRole, false),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => SelectedRoleId != null && purchaseRequest.InChargeUserRoleId == SelectedRoleId || (purchaseRequest.InChargeUserRoleId == null && purchaseRequest.ApplicantUserRoleId == SelectedRoleId) || SelectedRoleId == null, App.Resources.GetByKey("Entities.Rules.Properties.Role.Label"), false),
                        };
                    }
                    else
                    {
                        // The default variant adds the supplier, customer and delivery-date
                        // filters to the consume set. The delivery date passes every row when Date
                        // is null; otherwise it needs DeliveryDate == Date exactly, time included.
                        // The document-number and production-order fields test Contains against
                        // MixedFilterString.
                        _filterableFields = new List<FilterableViewField<PurchaseRequestItem>>
                        {
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => purchaseRequest.SupplierId == SupplierId && SupplierId != null || SupplierId == null, App.Resources.GetByKey("Entities.Properties.Suppliers.Label"), false),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => purchaseRequest.ProductId == ProductId && ProductId != null || ProductId == null, App.Resources.GetByKey("Entities.Product.Properties.Product.Label")),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => purchaseRequest.ProductGroupId == ProductGroupId && ProductGroupId != null || ProductGroupId == null, App.Resources.GetByKey("Views.MainWindow.Menu.Items.ProductGroups.Text")),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => purchaseRequest.ApplicantUserId == ApplicantUserId && ApplicantUserId != null || ApplicantUserId == null, App.Resources.GetByKey("Entities.Requirements.Properties.ApplicantUser.Label"), false),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => purchaseRequest.GrantingUserId == GrantingUserId && GrantingUserId != null || GrantingUserId == null, App.Resources.GetByKey("Entities.Requirements.Properties.GrantingUser.Label"), false),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => purchaseRequest.StatusId == StatusId && StatusId != null || StatusId == null, App.Resources.GetByKey("Entities.Default.Properties.Status.Label"), true),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => purchaseRequest.CustomerId == CustomerId && CustomerId != null || CustomerId == null, App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"), false),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => purchaseRequest.ProductionOrderDocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.ProductionOrderFilter.Label"), false, false),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => Date == null || (Date != null  && purchaseRequest.DeliveryDate == Date), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DeliveryDate.Label"), false),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => purchaseRequest.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Order.Properties.DocumentNumber.Label"), false, false),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => InChargeUserId != null && purchaseRequest.InChargeUserId == InChargeUserId || (purchaseRequest.InChargeUserId == null && purchaseRequest.ApplicantUserId == InChargeUserId) || InChargeUserId == null, App.Resources.GetByKey("Entities.Requirements.Properties.InChargeUser.Label"), false),
                            new FilterableViewField<PurchaseRequestItem>(() => StartDate.HasValue, purchaseRequest => purchaseRequest.DocumentDate >= StartDate, Core.Properties.Resources.Entities_Default_Properties_From_Label),
                            new FilterableViewField<PurchaseRequestItem>(()=> EndDate.HasValue, purchaseRequest => purchaseRequest.DocumentDate <= EndDate, Core.Properties.Resources.Entities_Default_Properties_To_Label),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => CurrentUserRoleId != null && purchaseRequest.InChargeUserRoleId == CurrentUserRoleId || (purchaseRequest.InChargeUserRoleId == null && purchaseRequest.ApplicantUserRoleId == CurrentUserRoleId) || CurrentUserRoleId == null, CurrentUserRole, false),
                            new FilterableViewField<PurchaseRequestItem>(purchaseRequest => SelectedRoleId != null && purchaseRequest.InChargeUserRoleId == SelectedRoleId || (purchaseRequest.InChargeUserRoleId == null && purchaseRequest.ApplicantUserRoleId == SelectedRoleId) || SelectedRoleId == null, App.Resources.GetByKey("Entities.Rules.Properties.Role.Label"), false),
                        };
                    }
                   
                }

                return _filterableFields;
            }
            
        }

        private UserControl _advancedFilter = null;

        public override UserControl AdvancedFilter
        {
            get
            {
                // The control is created once, on first read, and receives this view model. The
                // consume or regular panel is chosen from IsConsume at that moment and kept
                // afterwards.
                if (_advancedFilter == null)
                    if(IsConsume)
                    {
                        _advancedFilter = new ConsumePurchaseRequestsViewAdvancedFilter(this);
                    }
                    else
                    {
                        _advancedFilter = new PurchaseRequestsViewAdvancedFilter(this);
                    }
                return _advancedFilter;
            }
        }

        private int? _currentUserRoleId;
        public int? CurrentUserRoleId
        {
            get { return _currentUserRoleId; }
            set
            {
                // The setter also announces CurrentUserRole, because that text labels the role
                // predicate built from this id.
                _currentUserRoleId = value;
                NotifyPropertyChanged(nameof(CurrentUserRoleId));
                NotifyPropertyChanged(nameof(CurrentUserRole));
            }
        }

        private string _currentUserRole;
        public string CurrentUserRole
        {
            get
            {
                // The label joins two resource strings, for example "In charge (Role)", and is
                // kept unless the stored text is null or whitespace.
                if (string.IsNullOrWhiteSpace(_currentUserRole))
                {
                    _currentUserRole = $"{App.Resources.GetByKey("Entities.Requirements.Properties.InChargeUser.Label")} ({App.Resources.GetByKey("Entities.Rules.Properties.Role.Label")})";
                }
                    

                return _currentUserRole;
            }
        }

        /// <summary>
        /// This role filter is chosen in the panel, unlike CurrentUserRoleId, which comes from the
        /// logged-in user. It is tested with the same in-charge-or-applicant fallback.
        /// </summary>
        private int? _selectedRoleId;

        public int? SelectedRoleId
        {
            get { return _selectedRoleId; }
            set 
            { 
                _selectedRoleId = value;
                NotifyPropertyChanged(nameof(SelectedRoleId));
            }
        }

        private int? _productGroupId;
        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        private int? _statusId;
        public int? StatusId
        {
            get { return _statusId; }
            set
            {
                _statusId = value;
                NotifyPropertyChanged(nameof(StatusId));
            }
        }

        private int? _applicantUserId;
        public int? ApplicantUserId
        {
            get { return _applicantUserId; }
            set
            {
                _applicantUserId = value;
                NotifyPropertyChanged(nameof(ApplicantUserId));
            }
        }

        private int? _grantingUserId;
        public int? GrantingUserId
        {
            get { return _grantingUserId; }
            set
            {
                _grantingUserId = value;
                NotifyPropertyChanged(nameof(GrantingUserId));
            }
        }


        private int? _inChargeUserId;
        public int? InChargeUserId
        {
            get { return _inChargeUserId; }
            set
            {
                _inChargeUserId = value;
                NotifyPropertyChanged(nameof(InChargeUserId));
            }
        }

        private int? _supplierId;
        public int? SupplierId
        {
            get { return _supplierId; }
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        private int? _customerId;

        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        private int? _productId;

        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        /// <summary>
        /// Compared for exact equality with DeliveryDate, and only in the non-consume predicate
        /// list.
        /// </summary>
        private DateTime? _date;

        public DateTime? Date
        {
            get { return _date; }
            set 
            {
                 _date = value;
                NotifyPropertyChanged(nameof(Date));
            }
        }

        /// <summary>
        /// StartDate and EndDate are inclusive bounds on DocumentDate. Each bound applies only
        /// while it has a value, so setting just one of them leaves the range open on the other
        /// side.
        /// </summary>
        private DateTime? _startDate;

        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                _startDate = value;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        private DateTime? _endDate;

        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        /// <summary>
        /// Read lazily by FilterableFields and AdvancedFilter, so it must already be set when
        /// either one is first read.
        /// </summary>
        public bool IsConsume { get; set; }

        #endregion 

        #region Constructor

        /// <summary>
        /// The filter argument becomes FilterAction. isConsume selects the predicate set and the
        /// panel that are built.
        /// </summary>
        public PurchaseRequestsViewFilterViewModel(Func<Task> filter, bool isConsume = false)
        {
            // Assigned first, before the property setters and base calls below, so that any read
            // of FilterableFields or AdvancedFilter during construction caches the right variant.
            this.IsConsume = isConsume;
            this._filterableFields = null;
            // The default status id is read from app settings rather than fixed in code, so the
            // list starts on requests in the "RequestMade" state.
            StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");
            // By default the list is narrowed to requests the current user is in charge of, or
            // applied for when no in-charge user is set, and to that user's role the same way.
            InChargeUserId = AuthenticationHelper.CurrentUser.Id;
            CurrentUserRoleId = AuthenticationHelper.CurrentUser.RoleId;
            FilterAction = filter;
            InitializeViewModel();
            LoadUserFilterableFields();
        }

        #endregion
        
        /// <summary>
        /// Intentionally empty: all setup for this view model happens in the constructor.
        /// </summary>
        public override void InitializeViewModel()
        {

        }

        /// <summary>
        /// The reset restores the default status instead of clearing it, and nulls the other lookup
        /// ids. This override does not touch InChargeUserId, CurrentUserRoleId, Date, StartDate or
        /// EndDate, so those keep their values after the reset.
        /// </summary>
        public override void CleanUpProperties()
        {
            base.CleanUpProperties();
            StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");
            SupplierId = null;
            CustomerId = null;
            ProductId = null;
            GrantingUserId = null;
            ApplicantUserId = null;
            ProductGroupId = null;
            SelectedRoleId = null;
        }
    }
}
