/*
 * Shows the editing view for a finished-good cost, backed by a view model made from that cost.
 */
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsEditParams
{
    public partial class FinishedGoodCostEditParams : UserControl
    {

        /// <summary>
        /// The view model is created and assigned before the markup loads, so that its bindings see
        /// it at once.
        /// </summary>
        public FinishedGoodCostEditParams(FinishedGoodCost finishedGoodCost, Action<List<Models.EstimateModel>> saveCallback)
        {
            DataContext = new FinishedGoodCostEditParamsViewModel(finishedGoodCost, saveCallback);
            InitializeComponent();
        }
    }
}
