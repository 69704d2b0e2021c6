/*
 * Defines the filterable fields for customer destinations: three free-text substring tests against
 * the destination's code, external code and first name line, and a fixed condition on the
 * destination's active flag. Only that last field is created active, and it ignores
 * MixedFilterString entirely. The labels are resolved once, when the list is built.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Free-text filter for customer destinations. Every field reads through Destination.
    /// </summary>
    public class CustomersDestinationsFilterViewModel : BaseFilterViewModel<CustomerDestinationModel, CustomerDestination>
    {
        #region Attributes and constructors

        public CustomersDestinationsFilterViewModel(Action filter) : base(filter) { }

        #endregion Attributes and constructors

        #region ViewModel implementation

        /// <summary>
        /// Calling this again replaces the whole list, including the active states given below.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {

            // With the search text "A1", a destination whose Code is "XA1" passes the first field,
            // and only Name1 is searched, not any other name line; the fourth field passes only
            // destinations whose IsActive is true, whatever the text.
            this.FilterableFields = new List<FilterableField<CustomerDestination>>
            {
                //Mixed
                new FilterableField<CustomerDestination>(
                      predicate: customerDestination => customerDestination.Destination.Code.Contains(MixedFilterString)
                    , fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),

                new FilterableField<CustomerDestination>(
                      predicate: customerDestination => customerDestination.Destination.ExternalCode.Contains(MixedFilterString)
                    , fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),

                new FilterableField<CustomerDestination>(
                      predicate: customerDestination => customerDestination.Destination.Name1.Contains(MixedFilterString)
                    , fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Name.Label")),

                new FilterableField<CustomerDestination>(
                      predicate: customerDestination =>  customerDestination.Destination.IsActive == true
                    , fieldDisplayName: App.Resources.GetByKey("Entities.QualityCatalog.Properties.OnlyShowActives.Label")
                    , isActive: true),
            };
        }

        /// <summary>
        /// This override is left empty, so a change of culture does not rebuild the filter labels.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args){}

        #endregion ViewModel implementation

    }
}
