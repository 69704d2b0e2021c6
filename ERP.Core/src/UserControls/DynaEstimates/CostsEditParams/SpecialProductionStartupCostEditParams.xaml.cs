/*
 * Builds a combined production-and-startup editor. A base production cost editor is nested inside
 * it, and that editor's view model is wrapped in another view model.
 */
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsEditParams
{
    public partial class SpecialProductionStartupCostEditParams : UserControl
    {
        public SpecialProductionStartupCostEditParams(FixProductionCost fixProductionCost, FixStartupCost startupProductionCost, Action<List<Models.EstimateModel>> saveCallback)
        {
            // The markup loads first here, unlike in the sibling editors, because ProductionCost
            // must exist before the nested editor is placed in it.
            InitializeComponent();
            ProductionCost.Content = new BaseProductionCostEditParams(fixProductionCost, saveCallback);
            // The outer view model gets the nested editor's own view model instance, so both views
            // work on the same production cost state.
            DataContext = new SpecialProductionStartupCostEditParamsViewModel((ProductionCost.Content as UserControl).DataContext as BaseProductionCostEditParamsViewModel);
        }
    }
}
