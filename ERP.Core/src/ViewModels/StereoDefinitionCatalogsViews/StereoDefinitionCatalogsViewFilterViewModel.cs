/*
 * Builds the filter for the stereo definition catalog view list from supplier name text, an
 * effective-date and expiration-date range, and an active-today check. The predicates read the
 * current property values each time they are evaluated. The date setters keep EffectiveDate no
 * later than ExpirationDate. An advanced-filter control, created once, binds to this instance.
 * CleanUpProperties clears these criteria after the base reset.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.StereoDefinitionCatalogsViews
{
    /// <summary>
    /// The filter for the <see cref="StereoDefinitionCatalogsViewListViewModel"/>.
    /// </summary>
    public class StereoDefinitionCatalogsViewFilterViewModel : BaseViewFilterViewModel<Database.Views.StereoDefinitionCatalogItem>
    {
        /// <summary>
        /// Cached on the first read of FilterableFields. The predicates therefore read properties
        /// live rather than capturing values.
        /// </summary>
        List<FilterableViewField<Database.Views.StereoDefinitionCatalogItem>> _filterableFields;
        System.Windows.Controls.UserControl _advancedFilter;

        private int? _supplierId;
        private DateTime? _effectiveDate;
        private DateTime? _expirationDate;

        /// <inheritdoc/>
        public override List<FilterableViewField<Database.Views.StereoDefinitionCatalogItem>> FilterableFields
        {
            get
            {
                // Supplier name matching applies only while MixedFilterString is non-empty. Date
                // lines parse as (test && criterion set) || criterion null, comparing each
                // catalog's day-truncated date with the chosen date. The last field keeps catalogs
                // whose truncated effective date is on or before today and whose truncated
                // expiration date is on or after today. For example, a catalog that started
                // yesterday and ends tomorrow is kept, and one that ended yesterday is dropped.
                // TruncateTime needs a LINQ to Entities query.
                return _filterableFields ?? (_filterableFields = new List<FilterableViewField<Database.Views.StereoDefinitionCatalogItem>>
                {
                    new FilterableViewField<Database.Views.StereoDefinitionCatalogItem>(() => !string.IsNullOrEmpty(MixedFilterString), StereoDefinitionCatalog => StereoDefinitionCatalog.SupplierName1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Supplier.Properties.Name1.Label"), true, false),
                    new FilterableViewField<Database.Views.StereoDefinitionCatalogItem>(StereoDefinitionCatalog => DbFunctions.TruncateTime(StereoDefinitionCatalog.EffectiveDate) >= EffectiveDate && EffectiveDate != null || EffectiveDate == null, App.Resources.GetByKey("Entities.SalesCatalog.Properties.EffectiveDate.Label")),
                    new FilterableViewField<Database.Views.StereoDefinitionCatalogItem>(StereoDefinitionCatalog => DbFunctions.TruncateTime(StereoDefinitionCatalog.ExpirationDate) <= ExpirationDate && ExpirationDate != null || ExpirationDate == null, App.Resources.GetByKey("Entities.SalesCatalog.Properties.ExpirationDate.Label")),
                    new FilterableViewField<Database.Views.StereoDefinitionCatalogItem>(StereoDefinitionCatalog => DbFunctions.TruncateTime(StereoDefinitionCatalog.EffectiveDate) <= DbFunctions.TruncateTime(DateTime.Now) && DbFunctions.TruncateTime(StereoDefinitionCatalog.ExpirationDate) >= DbFunctions.TruncateTime(DateTime.Now), App.Resources.GetByKey("Entities.QualityCatalog.Properties.OnlyShowActives.Label"), true, true),
                });
            }
        }

        /// <inheritdoc/>
        public override System.Windows.Controls.UserControl AdvancedFilter
        {
            get
            {
                // Built once and handed this filter as its binding source.
                return _advancedFilter ?? (_advancedFilter = new UserControls.StereoDefinitionCatalogsView.StereoDefinitionCatalogsViewAdvancedFilter(this));
            }
        }


        #region Binding properties

        /// <summary>
        /// Gets or sets the supplier identifier.
        /// </summary>
        /// <value>
        /// The supplier identifier.
        /// </value>
        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged("SupplierId");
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
                // The new value is stored only when no ExpirationDate is set or it is not after
                // ExpirationDate; otherwise null is stored. A change notification follows either
                // way, so a bound control shows the result.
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
                // A value earlier than EffectiveDate is stored as null. With no EffectiveDate, any
                // value is accepted.
                _expirationDate = EffectiveDate == null || value >= EffectiveDate ? value : null;
                NotifyPropertyChanged("ExpirationDate");
            }
        }
        #endregion

        /// <inheritdoc/>
        public StereoDefinitionCatalogsViewFilterViewModel(Func<Task> filter) : base(filter)
        {

        }

        /// <inheritdoc/>
        public override void InitializeViewModel()
        {
        }

        /// <inheritdoc/>
        public override void CleanUpProperties()
        {
            // The base criteria reset first. Each setter then notifies, so bound controls clear.
            // Both date setters accept null in either order.
            base.CleanUpProperties();
            SupplierId = default(int?);
            EffectiveDate = default(DateTime?);
            ExpirationDate = default(DateTime?);
        }
    }
}
