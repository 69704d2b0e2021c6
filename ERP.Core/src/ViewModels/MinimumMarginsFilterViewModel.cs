/*
 * Gives the minimum margin list a single search field. It matches MixedFilterString inside the
 * description of the related estimate structure detail.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels
{
    internal class MinimumMarginsFilterViewModel : BaseFilterViewModel<MinimumMarginModel, MinimumMargin>
    {
        public MinimumMarginsFilterViewModel(Action filterAction) : base(filterAction, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The label reuses the menu item text for estimate structure details instead of a
            // property label.
            FilterableFields = new List<FilterableField<MinimumMargin>>()
            {
                new FilterableField<MinimumMargin>(x => x.EstimateStructureDetail.Description.Contains(MixedFilterString), App.Resources.GetByKey("Views.MainWindow.Menu.Items.EstimateStructureDetails.Text"), true)
            };
        }
    }
}
