/*
 * Holds the criteria for filtering rebate view rows and turns them into FilterableViewField
 * predicates. Those predicates read the current property values, so changing a criterion affects
 * the next filtering without rebuilding the list. An advanced-filter control, created once, is
 * handed this instance. The date setters keep EffectiveDate no later than ExpirationDate.
 * CleanUpProperties clears these criteria after the base reset.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading.Tasks;
using ERP.Database;

namespace ERP.Core.ViewModels.RebatesViews
{
    /// <summary>
    /// The filter for the <see cref="BaseViewListViewModel{T}"/>.
    /// </summary>
    public class RebatesViewFilterViewModel : BaseViewFilterViewModel<Database.Views.RebateItem>
    {
        /// <summary>
        /// Built on the first read of FilterableFields and reused afterwards. Because of that, the
        /// predicates must read properties rather than copying values.
        /// </summary>
        private List<FilterableViewField<Database.Views.RebateItem>> _filterableFields;
        private System.Windows.Controls.UserControl _advancedFilter;

        private RebateRecurringEffectivenessEnum? _rebateRecurringEffectivenessType;
        private int? _customerId;
        private int? _rebateType;
        private DateTime? _effectiveDate;
        private DateTime? _expirationDate;

        /// <inheritdoc/>
        public override List<FilterableViewField<Database.Views.RebateItem>> FilterableFields
        {
            get
            {
                // The name field applies only while MixedFilterString is non-empty and matches it
                // as a substring of CustomerName1. For type, customer and recurring effectiveness,
                // a null criterion lets every row through. The date lines parse as (date test &&
                // criterion set) || criterion null. The rebate's date is truncated to its day
                // before comparing, so a rebate starting at 14:30 on the chosen effective day
                // still matches. DbFunctions.TruncateTime can only run inside a LINQ to Entities
                // query.
                return _filterableFields ?? (_filterableFields = new List<FilterableViewField<Database.Views.RebateItem>>
                {
                    new FilterableViewField<Database.Views.RebateItem>(() => !string.IsNullOrEmpty(MixedFilterString), rebate => rebate.CustomerName1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label"), true, false),
                    new FilterableViewField<Database.Views.RebateItem>(rebate => RebateType == null || RebateType == rebate.Type, App.Resources.GetByKey("Entities.Default.Properties.Type.Label")),
                    new FilterableViewField<Database.Views.RebateItem>(rebate => CustomerId == null || CustomerId == rebate.CustomerId, App.Resources.GetByKey("Entities.Default.Properties.Customer.Label")),
                    new FilterableViewField<Database.Views.RebateItem>(rebate => DbFunctions.TruncateTime(rebate.EffectiveDate) >= EffectiveDate && EffectiveDate != null || EffectiveDate == null, App.Resources.GetByKey("Entities.SalesCatalog.Properties.EffectiveDate.Label")),
                    new FilterableViewField<Database.Views.RebateItem>(rebate => DbFunctions.TruncateTime(rebate.ExpirationDate) <= ExpirationDate && ExpirationDate != null || ExpirationDate == null, App.Resources.GetByKey("Entities.SalesCatalog.Properties.ExpirationDate.Label")),
                    new FilterableViewField<Database.Views.RebateItem>(rebate => RebateRecurringEffectivenessType == null || rebate.RecurringEffectivenessType == (int?)(int)RebateRecurringEffectivenessType, App.Resources.GetByKey("Entities.Default.Properties.RebateRecurringEffectivenessType.Label")),
                });
            }
        }

        public override System.Windows.Controls.UserControl AdvancedFilter
        {
            get
            {
                // Created once and given this filter, so the control binds to these properties.
                return _advancedFilter ?? (_advancedFilter = new UserControls.Rebates.RebatesViewAdvancedFilter(this));
            }
        }

        #region Binding properties

        /// <summary>
        /// Gets or sets the type of the rebate recurring effectiveness.
        /// </summary>
        /// <value>
        /// The type of the rebate recurring effectiveness.
        /// </value>
        public RebateRecurringEffectivenessEnum? RebateRecurringEffectivenessType
        {
            get => _rebateRecurringEffectivenessType;
            set
            {
                _rebateRecurringEffectivenessType = value;
                NotifyPropertyChanged("RebateRecurringEffectivenessType");
            }
        }

        /// <summary>
        /// Gets or sets the customer identifier.
        /// </summary>
        /// <value>
        /// The customer identifier.
        /// </value>
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        /// <summary>
        /// Gets or sets the type of the rebate.
        /// </summary>
        /// <value>
        /// The type of the rebate.
        /// </value>
        public int? RebateType
        {
            get => _rebateType;
            set
            {
                _rebateType = value;
                NotifyPropertyChanged("RebateType");
            }
        }

        /// <summary>
        /// Gets or sets the effective date.
        /// </summary>
        /// <value>
        /// The effective date.
        /// </value>
        public DateTime? EffectiveDate
        {
            get => _effectiveDate;
            set
            {
                // The new value is kept only when no ExpirationDate is set or it is not after
                // ExpirationDate; otherwise null is stored. For example, with ExpirationDate on
                // the 10th, choosing the 12th stores null. The notification still fires, so a
                // bound picker shows the cleared value.
                _effectiveDate = ExpirationDate == null || value <= ExpirationDate ? value : null;
                NotifyPropertyChanged("EffectiveDate");
            }
        }

        /// <summary>
        /// Gets or sets the expiration date.
        /// </summary>
        /// <value>
        /// The expiration date.
        /// </value>
        public DateTime? ExpirationDate
        {
            get => _expirationDate;
            set
            {
                // Mirror of the EffectiveDate rule: a value earlier than EffectiveDate is stored
                // as null.
                _expirationDate = EffectiveDate == null || value >= EffectiveDate ? value : null;
                NotifyPropertyChanged("ExpirationDate");
            }
        }

        #endregion

        /// <inheritdoc/>
        public RebatesViewFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        /// <inheritdoc/>
        public override void InitializeViewModel()
        {
        }

        /// <inheritdoc/>
        public override void CleanUpProperties()
        {
            // The base reset runs first. Each property setter then raises its own notification, so
            // bound controls clear too. Both date setters accept null in either order.
            base.CleanUpProperties();
            CustomerId = default(int?);
            EffectiveDate = default(DateTime?);
            ExpirationDate = default(DateTime?);
            RebateType = default(int?);
            RebateRecurringEffectivenessType = default(RebateRecurringEffectivenessEnum?);
        }
    }
}
