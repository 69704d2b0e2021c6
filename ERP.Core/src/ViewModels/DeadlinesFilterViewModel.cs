/*
 * Defines the quick-filter fields for deadlines, each matching the shared filter text as a
 * substring of the code, the external code or the description. The column labels come from
 * resource keys, and the filter action passed to the constructor goes on to the base class.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ERP.Core.ViewModels
{
    public class DeadlinesFilterViewModel : BaseFilterViewModel<DeadlineModel, Deadline>
    {
        public DeadlinesFilterViewModel(Action filter) : base(filter) { }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each lambda reads MixedFilterString when the expression is evaluated, not when this
            // list is built. The filter therefore uses the text current at query time. The labels
            // are looked up once, here.
            FilterableFields = new List<FilterableField<Deadline>>()
            {
                new FilterableField<Deadline>(deadline => deadline.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                new FilterableField<Deadline>(deadline => deadline.ExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
                new FilterableField<Deadline>(deadline => deadline.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
            };
        }

        /// <summary>
        /// The handler is empty, so a culture change does not rebuild FilterableFields. Labels keep
        /// the language they had when InitializeViewModel ran.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args) { }
    }
}
