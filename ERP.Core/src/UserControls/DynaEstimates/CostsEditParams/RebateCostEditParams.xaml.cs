/*
 * Editor control for a rebate cost, bound to a view model that wraps the given cost.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsEditParams
{
    public partial class RebateCostEditParams : UserControl
    {
        /// <summary>
        /// The data context is in place before the markup loads, so bindings need no later refresh.
        /// </summary>
        public RebateCostEditParams(RebateCost RebateCost, Action<List<EstimateModel>> saveCallback)
        {
            DataContext = new RebateCostEditParamsViewModel(RebateCost, saveCallback);
            InitializeComponent();
        }
    }
}
