/*
 * Supplies the single free-text filter for the distance transport costs list, matching against the
 * supplier's name.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class DistanceTransportCostsFilterViewModel : BaseFilterViewModel<DistanceTransportCostModel, DistanceTransportCost>
    {
        public DistanceTransportCostsFilterViewModel(Action filter) : base(filter, true)
        {

        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // A record matches when its supplier's Name1 contains MixedFilterString. The label is
            // resolved once, when the fields are built.
            FilterableFields = new()
            {

                new(distanceTransportCost => distanceTransportCost.Supplier.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Supplier.Label")),


            };
        }
        /// <summary>
        /// Culture changes are ignored, so the filter label keeps the text it was given when
        /// InitializeViewModel ran.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {

        }
    }
}
