/*
 * Lets the user edit a dynamic cost through a view model created from it.
 */
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsEditParams
{
    public partial class DynamicCostEditParams : UserControl
    {
        /// <summary>
        /// The cost and the estimate-list save callback both go to the view model before the markup
        /// is loaded.
        /// </summary>
        public DynamicCostEditParams(DynamicCost dynamicCost, Action<List<Models.EstimateModel>> saveCallback)
        {
            DataContext = new DynamicCostEditParamsViewModel(dynamicCost, saveCallback);
            InitializeComponent();
        }
    }
}
