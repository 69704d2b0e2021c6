/*
 * Holds the filter state for a list of purchase orders: nullable ids, a date range and an
 * open/closed row choice, each tested by a predicate over PurchaseOrderItem. The predicates are
 * built once, lazily. Because they read this instance's properties when they run, changing a
 * property changes their result without rebuilding the list. A null property lets every order
 * through that filter. The open/closed predicate is the exception: its shape is picked when it is
 * built, so UpdateFilterableFields must be called after PurchaseOrderRowsFilterId changes to swap
 * it in at its fixed list position.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.PurchaseOrdersView;
using ERP.Database.Views;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.PurchaseOrdersView
{
    /// <summary>
    /// Supplies the base class with the field list and the advanced filter control. Every
    /// text-matching predicate here compares against the inherited MixedFilterString.
    /// </summary>
    public class PurchaseOrdersViewFilterViewModel : BaseViewFilterViewModel<PurchaseOrderItem>
    {
        /// <summary>
        /// Null until FilterableFields is first read. After that the same list instance is kept,
        /// and within this class only entry 12's predicate is ever replaced.
        /// </summary>
        private List<FilterableViewField<PurchaseOrderItem>> _filterableFields;
        private UserControl _advancedFilter;
        private int? _supplierId = null;
        private int? _applicantUserId = null;
        private int? _purchaseOrderStatusId = null;
        /// <summary>
        /// Both ids are read from application settings on every access, not cached.
        /// _getIsClosedExpression compares them with PurchaseOrderRowsFilterId.
        /// </summary>
        public static int OnlyClosed => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PurchaseOrderRowsEditableListFilters:OnlyClosed");
        public static int OnlyOpen => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PurchaseOrderRowsEditableListFilters:OnlyOpen");

        /// <summary>
        /// Like the three ids above, each of these backing fields starts null, which leaves its
        /// filter inactive until a value is set through the matching property.
        /// </summary>
        private int? _stateId;
        private int? _userId;
        private int? _purchaseOrderReasonId;
        private int? _depositId;
        private int? _supplierStatisticalGroupId;
        private int? _productGroupId;
        private int? _productCategoryId;
        private int? _productId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private int? _costCenterId;
        private int? _productionOrderRowId;

        /// <summary>
        /// Each entry pairs a predicate with a localized label from App.Resources. Text entries
        /// test MixedFilterString against a column. Id entries follow the pattern "(column == Id
        /// &amp;&amp; Id != null) || Id == null", so an unset id matches everything; with
        /// SupplierId 7, only orders whose SupplierId is 7 remain. Row-level ids such as ProductId,
        /// CostCenterId or ProductionOrderRowId pass an order when any of its PurchaseOrderRowItems
        /// matches.
        /// </summary>
        public override List<FilterableViewField<PurchaseOrderItem>> FilterableFields
        {
            get
            {
                // The list is built once and later reads return the cached list, so added or
                // reordered entries only take effect through this block.
                if (_filterableFields == null)
                {
                    // Entry order matters: UpdateFilterableFields replaces the predicate at index
                    // 12, which must stay the _getIsClosedExpression entry (DocumentNumber is 0,
                    // EndDate is 11). StartDate and EndDate are both inclusive, so a StartDate
                    // equal to DocumentDate keeps the order. The applicant entry passes an order
                    // when any row has a purchase-request applicant or a requirement applicant
                    // equal to ApplicantUserId. In the cost-center and production-order-row
                    // entries && binds tighter than ||, so they read as (Any(...) && Id != null)
                    // || Id == null, the same rule as the others.
                    _filterableFields =
                    [
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => purchaseOrder.DocumentNumber.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label")
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => purchaseOrder.DocumentDate.ToString().Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label")
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => purchaseOrder.PaymentMethodDescription.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label")
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => purchaseOrder.RDA.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.PurchaseOrder.Properties.PurchaseRequestReference.Label")
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => (purchaseOrder.SupplierId == SupplierId && SupplierId != null) || SupplierId == null,
                            App.Resources.GetByKey("Entities.Properties.Suppliers.Label"),
                            false, true
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => purchaseOrder.SupplierName.Contains(MixedFilterString) || 
                            purchaseOrder.SupplierName2.Contains(MixedFilterString) || 
                            purchaseOrder.SupplierName3.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.PurchaseOrder.SupplierFilter.Label")
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => ProductGroupId == null || (ProductGroupId != null && 
                            purchaseOrder.PurchaseOrderRowItems.Any(purchaseOrderRowItem => 
                            purchaseOrderRowItem.ProductGroupId == ProductGroupId)),
                            App.Resources.GetByKey("Entities.Product.Properties.ProductGroup.Label"), false, true
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => ProductId == null || (ProductId != null && 
                            purchaseOrder.PurchaseOrderRowItems.Any(purchaseOrderRowItem => 
                            purchaseOrderRowItem.ProductId == ProductId)),
                            App.Resources.GetByKey("Entities.Product.Properties.Product.Label"), false, true
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => ProductCategoryId == null || (ProductCategoryId != null && 
                            purchaseOrder.PurchaseOrderRowItems.Any(purchaseOrderRowItem => 
                            purchaseOrderRowItem.ProductCategoryId == ProductCategoryId)),
                            App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label"), false, true
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => (purchaseOrder.SupplierStatisticalGroupId == SupplierStatisticalGroupId && SupplierStatisticalGroupId != null)
                            || SupplierStatisticalGroupId == null,
                            App.Resources.GetByKey("Entities.Customer.Properties.StatisticalGroup.Label"),
                            false, true
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => (purchaseOrder.DocumentDate >= StartDate && StartDate != null)
                            || StartDate == null,
                            App.Resources.GetByKey("Entities.ProjectRowActualDuration.Properties.StartDate.Label"),
                            false, true
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => (purchaseOrder.DocumentDate <= EndDate && EndDate != null)
                            || EndDate == null,
                            App.Resources.GetByKey("Entities.ProjectRowActualDuration.Properties.EndDate.Label"),
                            false, true
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            _getIsClosedExpression(),
                            App.Resources.GetByKey("Entities.Order.Properties.Show.Label"), false, true
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => (purchaseOrder.StateId == StateId && StateId != null) || StateId == null,
                            App.Resources.GetByKey("Entities.ProductTransaction.Properties.State.Label"), false, true
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => (purchaseOrder.DepositId == DepositId && DepositId != null) || DepositId == null,
                            App.Resources.GetByKey("Entities.Default.Properties.Deposit.Label"), false, true
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => purchaseOrder.DepositDescription.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositFilter.Label")
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => (purchaseOrder.PurchaseOrderReasonId == PurchaseOrderReasonId 
                            && PurchaseOrderReasonId != null) || PurchaseOrderReasonId == null,
                            App.Resources.GetByKey("Entities.PurchaseOrderReason.Item.Label"), false, true
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => purchaseOrder.PurchaseOrderRowItems.Any(y => y.CostCenterId == CostCenterId) && CostCenterId != null || CostCenterId == null,
                            App.Resources.GetByKey("Entities.CostCenter.CostCenter.Label"), false, true
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => purchaseOrder.PurchaseOrderRowItems.Any(y => y.ProductionOrderRowId == ProductionOrderRowId) && ProductionOrderRowId != null || ProductionOrderRowId == null,
                            App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrderRow.Label"), false, true
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => UserId == null || (UserId != null && purchaseOrder.UserId == UserId),
                            App.Resources.GetByKey("Entities.Lock.Properties.User.Label"), false, true
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => purchaseOrder.PurchaseOrderRowItems.Any(y => y.PurchaseRequestDocumentNumber.Contains(MixedFilterString)),
                            App.Resources.GetByKey("Entities.PurchaseOrder.Properties.PurchaseRequestReference.Label")
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => (ApplicantUserId != null && purchaseOrder.PurchaseOrderRowItems.Any(y => 
                            (y.PurchaseRequestApplicantUserId != null && y.PurchaseRequestApplicantUserId == ApplicantUserId)
                            || (y.RequirementApplicantUserId != null && y.RequirementApplicantUserId == ApplicantUserId))
                            || ApplicantUserId == null),
                            App.Resources.GetByKey("Entities.Requirements.Properties.ApplicantUser.Label"), false, true
                        ),
                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => (purchaseOrder.PurchaseOrderStatusId == PurchaseOrderStatusId 
                            && PurchaseOrderStatusId != null) || PurchaseOrderStatusId == null,
                            App.Resources.GetByKey("Entities.PurchaseOrder.Properties.PurchaseOrderStatus.Label"), false, true
                        ),

                        new FilterableViewField<PurchaseOrderItem>(
                            purchaseOrder => purchaseOrder.PurchaseOrderRowItems.Any(purchaseOrder => purchaseOrder.PurchaseReference.Contains(MixedFilterString)),
                            App.Resources.GetByKey("Entities.PurchaseOrderRow.Properties.PurchaseReference.Label"), false, true
                        )
                    ];

                    // Series entries are appended after the fixed ones, so they never shift index
                    // 12.
                    if (SeriesHelpers.HasSeries)
                    {
                        // Adds one entry per series. An item matches only when its SeriesId is set
                        // and equals that series' Id, so items with a null SeriesId match no
                        // series entry.
                        SeriesHelpers.IterateSeries(
                            series => _filterableFields.Add(new FilterableViewField<PurchaseOrderItem>(
                                item => item.SeriesId != null && item.SeriesId == series.Id,
                                series.Description, false, false, "Series", null))
                        );
                    }
                }

                return _filterableFields;
            }
        }

        public override UserControl AdvancedFilter
        {
            get
            {
                // Created on first read and reused afterwards. The control receives this same
                // instance, whose properties the list predicates read.
                _advancedFilter ??= new PurchaseOrdersViewAdvancedFilter(this);

                return _advancedFilter;
            }
        }

        /// <summary>
        /// The function is only handed to the base constructor; this class never calls it.
        /// </summary>
        public PurchaseOrdersViewFilterViewModel(Func<System.Threading.Tasks.Task> filter) : base(filter) { }

        /// <summary>
        /// Like every filter property below, the setter stores the value and raises a change
        /// notification even when the value is unchanged. It does not rebuild the predicates, which
        /// read the property whenever they are evaluated.
        /// </summary>
        public int? SupplierId
        {
            get { return _supplierId; }
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        /// <summary>
        /// Matched against two applicant columns on the rows; see the applicant entry in
        /// FilterableFields.
        /// </summary>
        public int? ApplicantUserId
        {
            get { return _applicantUserId; }
            set
            {
                _applicantUserId = value;
                NotifyPropertyChanged(nameof(ApplicantUserId));
            }
        }

        public int? PurchaseOrderStatusId
        {
            get { return _purchaseOrderStatusId; }
            set
            {
                _purchaseOrderStatusId = value;
                NotifyPropertyChanged(nameof(PurchaseOrderStatusId));
            }
        }

        public int? StateId
        {
            get { return _stateId; }
            set
            {
                _stateId = value;
                NotifyPropertyChanged(nameof(StateId));
            }
        }

        public int? UserId
        {
            get { return _userId; }
            set
            {
                _userId = value;
                NotifyPropertyChanged(nameof(UserId));
            }
        }

        public int? PurchaseOrderReasonId
        {
            get { return _purchaseOrderReasonId; }
            set
            {
                _purchaseOrderReasonId = value;
                NotifyPropertyChanged(nameof(PurchaseOrderReasonId));
            }
        }

        public int? DepositId
        {
            get { return _depositId; }
            set
            {
                _depositId = value;
                NotifyPropertyChanged(nameof(DepositId));
            }
        }
         
        public int? SupplierStatisticalGroupId
        {
            get { return _supplierStatisticalGroupId; }
            set
            {
                _supplierStatisticalGroupId = value;
                NotifyPropertyChanged(nameof(SupplierStatisticalGroupId));
            }
        }

        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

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
        /// Compared inclusively with DocumentDate. A null date removes this bound, so setting only
        /// StartDate gives an open-ended range.
        /// </summary>
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                _startDate = value;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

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
        /// Starts at PurchaseOrderRowFilterModel.OnlyOpen rather than null. Unlike the other
        /// properties, setting it does not change filtering on its own: the closed-row predicate is
        /// fixed when built, so UpdateFilterableFields must run afterwards.
        /// </summary>
        private int? _purchaseOrderRowsFilterId = PurchaseOrderRowFilterModel.OnlyOpen;
        public int? PurchaseOrderRowsFilterId
        {
            get { return _purchaseOrderRowsFilterId; }
            set
            {
                _purchaseOrderRowsFilterId = value;
                NotifyPropertyChanged(nameof(PurchaseOrderRowsFilterId));
            }
        }

        /// <summary>
        /// Chooses the predicate from PurchaseOrderRowsFilterId at call time. With OnlyOpen, an
        /// order whose rows are closed and open passes because Any(!IsClosed) is true. With
        /// OnlyClosed, the same order fails All(IsClosed).
        /// </summary>
        private Expression<Func<PurchaseOrderItem, bool>> _getIsClosedExpression()
        {
            // A null or zero id skips both checks and falls through to the accept-all predicate.
            if (!PurchaseOrderRowsFilterId.IsNullOrZero())
            {
                if (PurchaseOrderRowsFilterId == OnlyOpen)
                    return purchaseOrderItem => purchaseOrderItem.PurchaseOrderRowItems.Any(y => !y.IsClosed);
                // All is true on an empty sequence and Any is false, so an order with no rows
                // passes OnlyClosed but fails OnlyOpen.
                if (PurchaseOrderRowsFilterId == OnlyClosed)
                    return purchaseOrderItem => purchaseOrderItem.PurchaseOrderRowItems.All(y => y.IsClosed);
            }

            // Also reached when the id matches neither settings value, so an unrecognised id shows
            // every order.
            return x => true;
        }

        /// <summary>
        /// Matches when any row has this cost center; null disables the filter.
        /// </summary>
        public int? CostCenterId
        {
            get { return _costCenterId; }
            set
            {
                _costCenterId = value;
                NotifyPropertyChanged(nameof(CostCenterId));
            }
        }

        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
            }
        }

        public override void InitializeViewModel()
        {
        }

        /// <summary>
        /// Needed because entry 12's predicate shape depends on PurchaseOrderRowsFilterId. The
        /// other entries read their properties on each evaluation and need no refresh. Reading
        /// FilterableFields here also builds the list if it has not been built yet.
        /// </summary>
        public override void UpdateFilterableFields()
        {
            // Index 12 is the position of the _getIsClosedExpression entry in the list built
            // above. Inserting or removing an earlier entry would make this line overwrite a
            // different filter.
            this.FilterableFields[12].Predicate = _getIsClosedExpression();
        }
    }
}
