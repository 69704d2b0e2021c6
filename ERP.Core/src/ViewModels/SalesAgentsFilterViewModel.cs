/*
 * Defines the quick filter for sales agents. InitializeViewModel builds two filterable fields, one
 * matching agents whose Code contains MixedFilterString and one matching on Description, and
 * labels each from a localized resource.
 */
using System;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels
{
    public class SalesAgentsFilterViewModel : BaseFilterViewModel<SalesAgentModel, SalesAgent>
    {
        public SalesAgentsFilterViewModel(Action filter) : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Both predicates read MixedFilterString when they are evaluated, so they follow the
            // current filter text. The two fields differ only in their predicate, their label and
            // the third constructor argument, which is true for Code and false for Description.
            FilterableFields = new List<FilterableField<SalesAgent>>()
            {
                new FilterableField<SalesAgent>(
                    salesAgent => salesAgent.Code.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),
                    true, false),
                new FilterableField<SalesAgent>(
                    salesAgent => salesAgent.Description.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Description.Label"),
                    false, false)
            };
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }

    }
}
