/*
 * Supplies the quick filter for routings through two rules that test whether MixedFilterString
 * appears in the routing's Code or in its Description. Each rule is labelled with a localized
 * generic property label.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls;
using ERP.Core.UserControls.Routings;
using ERP.Database;
using ERP.Database.Views;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// RoutingsFilterViewModel viewmodel.
    /// </summary>
    internal class RoutingsFilterViewModel : BaseFilterViewModel<RoutingModel, Routing>
    {
        #region Public Constructors

        /// <summary>
        /// Constructor for RoutingsFilterViewModel.
        /// </summary>
        public RoutingsFilterViewModel(Action filterAction) : base(filterAction, true)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Filters field values saved
        /// </summary>
        public override void InitializeViewModel(Boolean shouldLoadAdvancedFilters = true)
        {
            // A new list replaces FilterableFields on each call; the two rules are separate
            // filterable fields, each matching its own column by substring.
            FilterableFields = new List<FilterableField<Routing>>
            {
                new FilterableField<Routing>(routing => routing.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<Routing>(routing => routing.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
            };
        }
        #endregion Public Methods
    }
}
