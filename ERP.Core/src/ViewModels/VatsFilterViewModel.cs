/*
 * Builds the set of predicates used to filter VAT rate records by one typed-in string. The
 * constructor passes the callback that runs the filtering to the filter base class.
 * InitializeViewModel then fills FilterableFields with four predicates, each shown under a label
 * looked up by resource key.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Filter for VAT rates. Every field is advanced and is matched as a substring of the shared
    /// free-text filter string.
    /// </summary>
    class VatsFilterViewModel : BaseFilterViewModel<VatModel, Vat>
    {
        public VatsFilterViewModel(Action filterAction) : base(filterAction, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each lambda reads MixedFilterString when it is evaluated, not when this list is
            // built, so a new filter string takes effect without rebuilding the fields.
            this.FilterableFields = new List<FilterableField<Vat>>
            {
                new FilterableField<Vat>(
                    Vat => Vat.Code.Contains(this.MixedFilterString),
                    fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),
                    isAdvanced:true
                ),
                new FilterableField<Vat>(
                    Vat => Vat.ExternalCode.Contains(this.MixedFilterString),
                    fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"),
                    isAdvanced:true
                ),
                new FilterableField<Vat>(
                    Vat => Vat.Description.Contains(this.MixedFilterString),
                    fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Description.Label"),
                    isAdvanced:true
                ),
                new FilterableField<Vat>(
                    Vat => Vat.Percentage.ToString().Contains(this.MixedFilterString),
                    fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.VatPercentage.Label"),
                    isAdvanced:true
                )
            };
        }
    }
}
