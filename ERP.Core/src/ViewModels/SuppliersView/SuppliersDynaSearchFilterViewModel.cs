/*
 * Supplies the supplier search with its filter choices: a list of fields, each pairing a predicate
 * over SupplierDynaSearchItem with a label looked up in App.Resources. Eleven predicates match the
 * shared MixedFilterString text against one supplier property each, and one more keeps only active
 * suppliers. The list is built on the first read of FilterableFields and then reused. The
 * Func<Task> given at construction goes to the base class; SuppliersDynaSearchListViewModel passes
 * its BuildList here, so running a filter reloads that list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.SuppliersView
{
    /// <summary>
    /// The generic argument ties every predicate here to SupplierDynaSearchItem, the same row type
    /// that SuppliersDynaSearchListViewModel lists.
    /// </summary>
    public class SuppliersDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<SupplierDynaSearchItem>
    {
        /// <summary>
        /// Backing cache for FilterableFields, null until the first read and then the same list
        /// instance for the life of this view model, so a caller that changes its entries changes
        /// what every later read returns.
        /// </summary>
        private List<FilterableDynaSearchField<SupplierDynaSearchItem>> _filterableFields;
        /// <summary>
        /// Overrides the base declaration, so any read of FilterableFields through a base-class
        /// reference also gets this supplier-specific list.
        /// </summary>
        public override List<FilterableDynaSearchField<SupplierDynaSearchItem>> FilterableFields
        {
            // Labels are resolved from App.Resources only on the first read, so a resource change
            // made afterwards does not show up in these labels.
            get
            {
                // Built once and cached; the lambdas read MixedFilterString at evaluation time, so
                // later changes to the filter text still take effect without rebuilding the list.
                if (_filterableFields == null)
                {
                    // Each text filter calls Contains directly on the property, so a null Code,
                    // Name2, PhoneNumber or similar value throws when evaluated in memory; the
                    // order here is the order the fields are listed to the user.
                    _filterableFields = new List<FilterableDynaSearchField<SupplierDynaSearchItem>>()
                    {
                        new FilterableDynaSearchField<SupplierDynaSearchItem>(
                            supplier => supplier.Code.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Default.Properties.Code.Label")
                            ),
                        new FilterableDynaSearchField<SupplierDynaSearchItem>(
                            supplier => supplier.ExternalCode.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")
                            ),
                        new FilterableDynaSearchField<SupplierDynaSearchItem>(
                            supplier => supplier.Name1.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Default.Properties.Name.Label")
                            ),
                        new FilterableDynaSearchField<SupplierDynaSearchItem>(
                            supplier => supplier.Name2.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Default.Properties.Name2.Label")
                            ),
                        new FilterableDynaSearchField<SupplierDynaSearchItem>(
                            supplier => supplier.Name3.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Default.Properties.Name3.Label")
                            ),
                        new FilterableDynaSearchField<SupplierDynaSearchItem>(
                            supplier => supplier.Address.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Default.Properties.Address.Label")
                            ),
                        new FilterableDynaSearchField<SupplierDynaSearchItem>(
                            supplier => supplier.PhoneNumber.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label")
                            ),
                        new FilterableDynaSearchField<SupplierDynaSearchItem>(
                            supplier => supplier.FiscalCode.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Customer.Properties.FiscalCode.Label")
                            ),
                        new FilterableDynaSearchField<SupplierDynaSearchItem>(
                            supplier => supplier.VatNumber.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Customer.Properties.VatNumber.Label")
                            ),
                        new FilterableDynaSearchField<SupplierDynaSearchItem>(
                            supplier => supplier.Cap.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Customer.Properties.Cap.Label")
                            ),
                        new FilterableDynaSearchField<SupplierDynaSearchItem>(
                            supplier => supplier.CityName.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Default.Properties.City.Label")
                            ),
                        new FilterableDynaSearchField<SupplierDynaSearchItem>(
                            supplier => supplier.IsActive == true,
                            App.Resources.GetByKey("Entities.QualityCatalog.Properties.OnlyShowActives.Label"),
                            true,
                            true
                            ),
                    };
                }
                // The last field ignores the filter text and keeps only active suppliers; its two
                // extra true arguments set it apart from the text fields, which take the
                // constructor's defaults.
                return _filterableFields;
            }
        }

        /// <summary>
        /// Does nothing because the filter fields are created lazily by FilterableFields, so
        /// calling or skipping this has no effect on the filter.
        /// </summary>
        public override void InitializeViewModel()
        {
        }

        /// <summary>
        /// Passes the filter callback unchanged to the base constructor, and this class keeps no
        /// reference of its own to it.
        /// </summary>
        public SuppliersDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {
        }
    }
}
