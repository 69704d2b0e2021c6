/*
 * Edits the parameters of a dynamic discount cost, binding the view to a dedicated view model.
 */
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsEditParams
{
    public partial class DynamicDiscountCostEditParams : UserControl
    {
        /// <summary>
        /// The data context is assigned ahead of InitializeComponent, so bindings resolve on first
        /// load rather than after a later context change.
        /// </summary>
        public DynamicDiscountCostEditParams(DynamicDiscountCost dynamicDiscountCost, Action<List<Models.EstimateModel>> saveCallback)
        {
            DataContext = new DynamicDiscountCostEditParamsViewModel(dynamicDiscountCost, saveCallback);
            InitializeComponent();
        }
    }
}
