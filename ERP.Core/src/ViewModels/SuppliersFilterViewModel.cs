/*
 * Defines the seven text fields that the suppliers filter can search. Each field pairs a Contains
 * predicate on MixedFilterString with a label read from the application resources. The constructor
 * passes the caller's filter action to the base, which is built with true. The fields exist only
 * after InitializeViewModel runs, and their labels are the ones that were current at that moment.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Filter of the suppliers lists: the free text is matched as a substring of the supplier's
    /// codes, names and tax numbers, as in the suppliers view.
    /// </summary>
    public class SuppliersFilterViewModel : BaseFilterViewModel<SupplierModel, Supplier>
    {
        /// <summary>
        /// The filter action is only forwarded to the base class.
        /// </summary>
        public SuppliersFilterViewModel(Action filterAction) : base(filterAction, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The fiscal code and VAT number labels reuse the Customer entity's resource keys.
            // Each label is resolved once, when this list is built.
            FilterableFields = new List<FilterableField<Supplier>>
            {
                new FilterableField<Supplier>(supplier => supplier.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<Supplier>(supplier => supplier.ExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
                new FilterableField<Supplier>(supplier => supplier.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name.Label")),
                new FilterableField<Supplier>(supplier => supplier.Name2.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name2.Label")),
                new FilterableField<Supplier>(supplier => supplier.Name3.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name3.Label")),
                new FilterableField<Supplier>(supplier => supplier.FiscalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.FiscalCode.Label")),
                new FilterableField<Supplier>(supplier => supplier.VatNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.VatNumber.Label"))
            };
        }
    }
}
