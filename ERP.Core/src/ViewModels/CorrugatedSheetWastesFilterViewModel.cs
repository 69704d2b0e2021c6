/*
 * Supplies the single text filter for corrugated sheet wastes, passing the filter callback and
 * true to the base filter view model.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class CorrugatedSheetWastesFilterViewModel : BaseFilterViewModel<CorrugatedSheetWasteModel, CorrugatedSheetWaste>
    {
        public CorrugatedSheetWastesFilterViewModel(Action filter) : base(filter, true) { }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            this.FilterableFields = new List<FilterableField<CorrugatedSheetWaste>>
            {
                new FilterableField<CorrugatedSheetWaste>(corrugatedSheetWaste => corrugatedSheetWaste.QuantityM2.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.Widget.Properties.M2.Label"), true),
            };
        }
    }
}
