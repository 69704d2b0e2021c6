/*
 * Builds the filter for the tray assembly cost list: a cached list of predicates over
 * TrayAssemblyCostItem that match text against MixedFilterString, match the selected customer,
 * supplier, product or tool family ids, or split rows into active and expired by date. The
 * advanced filter control and the predicates both read the id and date properties of this one
 * instance. Each setter raises a change notification, and the two date setters check each other's
 * value. The callback given to the constructor goes to the base class, and CleanUpProperties
 * resets the selectors through their setters.
 */
using ERP.Core.UserControls.TrayAssemblyCosts;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.TrayAssemblyCosts
{
    public class TrayAssemblyCostsViewFilterViewModel : BaseViewFilterViewModel<TrayAssemblyCostItem>
    {
        #region Attributes

        /// <summary>
        /// Stays null until FilterableFields is first read, then holds the same list for the life
        /// of this view model.
        /// </summary>
        private List<FilterableViewField<TrayAssemblyCostItem>> _filterableFields;

        /// <summary>
        /// Created once and given this instance, so the control and the predicates work on the same
        /// properties.
        /// </summary>
        private UserControl _advancedFilter;

        /// <summary>
        /// For each id, null means no restriction in its predicate; with SupplierId set to 7, only
        /// rows whose SupplierId is 7 pass.
        /// </summary>
        private int? _toolFamilyId;
        private int? _customerId;
        private int? _productId;
        private int? _supplierId;
        /// <summary>
        /// Each date setter reads the other date, so the order of assignment matters: a set
        /// expiration date limits which effective dates are kept, and a set effective date limits
        /// which expiration dates are kept.
        /// </summary>
        private DateTime? _effectiveDate;
        private DateTime? _expirationDate;

        #endregion Attributes

        #region Properties

        /// <summary>
        /// Text fields use Contains on the shared MixedFilterString, id fields are flagged
        /// isAdvanced, and the two date fields share the group "ActiveOrExpired". A row that
        /// expires today passes the active test, because both sides are cut to the date by
        /// DbFunctions.TruncateTime, and fails the expired test, which needs ExpirationDate
        /// strictly before DateTime.Today.
        /// </summary>
        public override List<FilterableViewField<TrayAssemblyCostItem>> FilterableFields
        {
            get
            {
                // The field list is built once and cached, but each predicate reads the current
                // filter properties when it runs, so later changes still take effect.
                return _filterableFields ?? (_filterableFields = new List<FilterableViewField<TrayAssemblyCostItem>>
                {
                    new FilterableViewField<TrayAssemblyCostItem>(trayAssemblyCost =>
                        trayAssemblyCost.SupplierCode.Contains(MixedFilterString),
                        App.Resources.GetByKey("Entities.Default.Properties.SupplierCode.Label", null)),

                    new FilterableViewField<TrayAssemblyCostItem>(trayAssemblyCost =>
                        trayAssemblyCost.SupplierName1.Contains(MixedFilterString),
                        App.Resources.GetByKey("Entities.Supplier.Properties.Name1.Label", null)),

                    new FilterableViewField<TrayAssemblyCostItem>(trayAssemblyCost =>
                        trayAssemblyCost.ProductCode.Contains(MixedFilterString),
                        App.Resources.GetByKey("Entities.Product.Properties.Code.Label", null)),

                    new FilterableViewField<TrayAssemblyCostItem>(trayAssemblyCost =>
                        trayAssemblyCost.ProductDescription1.Contains(MixedFilterString),
                        App.Resources.GetByKey("Entities.Product.Properties.ProductDescription.Label", null)),

                    new FilterableViewField<TrayAssemblyCostItem>(trayAssemblyCost =>
                        SupplierId == null || (SupplierId != null && SupplierId.Value == trayAssemblyCost.SupplierId),
                        App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label", null),
                        isAdvanced: true),

                    new FilterableViewField<TrayAssemblyCostItem>(trayAssemblyCost =>
                        CustomerId == null || (CustomerId != null && CustomerId.Value == trayAssemblyCost.CustomerId),
                        App.Resources.GetByKey("Entities.Default.Properties.Customer.Label", null),
                        isAdvanced: true),

                    new FilterableViewField<TrayAssemblyCostItem>(trayAssemblyCost =>
                        ProductId == null || (ProductId != null && ProductId.Value == trayAssemblyCost.ProductId),
                        App.Resources.GetByKey("Entities.Product.Properties.Product.Label", null),
                        isAdvanced: true),

                    new FilterableViewField<TrayAssemblyCostItem>(trayAssemblyCost =>
                        DbFunctions.TruncateTime(trayAssemblyCost.EffectiveDate) <= DbFunctions.TruncateTime(DateTime.Now) &&
                        DbFunctions.TruncateTime(trayAssemblyCost.ExpirationDate) >= DbFunctions.TruncateTime(DateTime.Now),
                        App.Resources.GetByKey("Entities.SalesCatalog.Properties.ShowActives.Label", null),
                        group: "ActiveOrExpired"),

                    new FilterableViewField<TrayAssemblyCostItem>(trayAssemblyCost =>
                        trayAssemblyCost.ExpirationDate < DateTime.Today,
                        App.Resources.GetByKey("Entities.QualityCatalog.Properties.ShowExpired.Label", null),
                        false,
                        group: "ActiveOrExpired"),

                    new FilterableViewField<TrayAssemblyCostItem>(trayAssemblyCost =>
                        ToolFamilyId == null || (trayAssemblyCost.ToolFamilyId == ToolFamilyId),
                        App.Resources.GetByKey("Entities.ToolFamilies.Properties.ToolFamily.Label", null),
                        isAdvanced: true)
                });
            }
        }

        public override UserControl AdvancedFilter
        {
            get
            {
                // Built on first read only; later reads return the same control.
                return _advancedFilter ?? (_advancedFilter = new TrayAssemblyCostsViewAdvancedFilter(this));
            }
        }

        /// <summary>
        /// Its predicate compares the nullable value directly, so when ToolFamilyId is null every
        /// row passes.
        /// </summary>
        public int? ToolFamilyId
        {
            get { return _toolFamilyId; }
            // The notification is raised on every assignment, even when the new value equals the
            // old one.
            set
            {
                _toolFamilyId = value;
                NotifyPropertyChanged("ToolFamilyId");
            }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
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

        public DateTime? EffectiveDate
        {
            get { return _effectiveDate; }
            set
            {
                // The effective date is kept only when no expiration date is set, or when it lies
                // between now and the expiration date; otherwise it is replaced by the current
                // moment. A past date is therefore rejected once an expiration date exists.
                _effectiveDate = ExpirationDate != null && ExpirationDate >= value && value >= DateTime.Now || ExpirationDate == null ? value : DateTime.Now;
                // The notification follows any replacement, so a bound control shows DateTime.Now
                // rather than the entered date. With the expiration date set, entering an
                // effective date from yesterday stores the current moment.
                NotifyPropertyChanged("EffectiveDate");
            }
        }

        public DateTime? ExpirationDate
        {
            get { return _expirationDate; }
            set
            {
                // An expiration date earlier than the effective date is discarded and the field
                // becomes null, not clamped. With effective 10 March, setting 5 March leaves the
                // expiration empty.
                _expirationDate = EffectiveDate != null && value >= EffectiveDate || EffectiveDate == null ? value : new DateTime?();
                // When the entered date is rejected, the notification reports null, and the bound
                // control is emptied.
                NotifyPropertyChanged("ExpirationDate");
            }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// The filter callback passed in is the list's rebuild, run whenever the filter is applied.
        /// </summary>
        public TrayAssemblyCostsViewFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Nothing to prepare here: the field list and the advanced control are built lazily by
        /// their getters.
        /// </summary>
        public override void InitializeViewModel() { }

        /// <summary>
        /// Only the id selectors are cleared here; the dates are left to the base cleanup.
        /// </summary>
        public override void CleanUpProperties()
        {
            // Limpiar campos de la view ViewModel
            CustomerId = null;
            // The ids are cleared through their setters, so each change notification reaches the
            // advanced filter control and its selectors are emptied too.
            SupplierId = null;
            ToolFamilyId = null;
            ProductId = null;

            // Runs after the ids are cleared, so the id selectors are already null when the base
            // cleanup runs.
            base.CleanUpProperties();
        }
        #endregion Methods
    }
}
