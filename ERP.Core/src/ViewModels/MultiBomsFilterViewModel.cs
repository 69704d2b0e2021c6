/*
 * Gives the multi-BOM list three free-text fields, matching the mixed search string against the
 * code, the product's first description and the customer's first name line. The base class
 * receives the callback that reruns the list and the flag for advanced filters.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Free-text filter of the multi-BOM search list: code, product description and customer name.
    /// </summary>
    public class MultiBomsFilterViewModel : BaseFilterViewModel<MultiBomModel, MultiBom>
    {
        public MultiBomsFilterViewModel(Action filter, bool shouldLoadAdvancedFilters = true)
            : base(filter, shouldLoadAdvancedFilters)
        {
        }

        /// <summary>
        /// shouldLoadAdvancedFilters is not read: all three fields are built in every case. Labels
        /// come from resources at the moment this runs.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The same columns the list sorts by.
            FilterableFields = new List<FilterableField<MultiBom>>
            {
                new FilterableField<MultiBom>(multiBom => multiBom.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<MultiBom>(multiBom => multiBom.Product.Description1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description.Label")),
                new FilterableField<MultiBom>(multiBom => multiBom.Customer.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label")),
            };
        }

        /// <summary>
        /// Left empty, so a culture change does not rebuild FilterableFields, and the labels stay
        /// in the language they were read in.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
