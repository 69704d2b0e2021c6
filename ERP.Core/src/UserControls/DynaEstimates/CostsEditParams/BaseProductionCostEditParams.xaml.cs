/*
 * Hosts the editor for a base production cost and takes a fixed, amortization or variable
 * production cost. Each of the three is wrapped in the same view model type, which becomes the
 * control's data context.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsEditParams
{
    public partial class BaseProductionCostEditParams : UserControl
    {
        /// <summary>
        /// Each overload passes its cost, and the callback that receives the saved estimate list,
        /// to the view model constructor for that type. The data context is set before
        /// InitializeComponent, so the markup bindings resolve against the view model as soon as
        /// they load.
        /// </summary>
        public BaseProductionCostEditParams(FixProductionCost baseProductionCost, Action<List<EstimateModel>> saveCallback)
        {
            DataContext = new BaseProductionCostEditParamsViewModel(baseProductionCost, saveCallback);
            InitializeComponent();
        }

        public BaseProductionCostEditParams(AmortizationProductionCost baseProductionCost, Action<List<EstimateModel>> saveCallback)
        {
            DataContext = new BaseProductionCostEditParamsViewModel(baseProductionCost, saveCallback);
            InitializeComponent();
        }

        public BaseProductionCostEditParams(VariableProductionCost baseProductionCost, Action<List<EstimateModel>> saveCallback)
        {
            DataContext = new BaseProductionCostEditParamsViewModel(baseProductionCost, saveCallback);
            InitializeComponent();
        }
    }
}
