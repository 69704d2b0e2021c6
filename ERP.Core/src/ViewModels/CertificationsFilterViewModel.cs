/*
 * Builds the certifications filter. The base class receives the callback to run when filtering.
 * InitializeViewModel fills the list of fields, each pairing a predicate over the shared
 * MixedFilterString with a localized label.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Filter for certifications, matching the shared filter text against code and description.
    /// </summary>
    public class CertificationsFilterViewModel : BaseFilterViewModel<CertificationModel, Certification>
    {
        public CertificationsFilterViewModel(Action filter) : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The lambdas read MixedFilterString when they run, not when the list is built, so
            // later edits to the text take effect without rebuilding the list.
            FilterableFields = new List<FilterableField<Certification>>
            {
                new FilterableField<Certification>(certification => certification.Code.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                new FilterableField<Certification>(certification => certification.Description.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true)
            };
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
