/*
 * Hosts the editing controls for a corrugated sheet cost, bound to a view model built from that
 * cost.
 */
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsEditParams
{
    public partial class CorrugatedSheetCostEditParams : UserControl
    {
        /// <summary>
        /// The callback that gets the saved estimate list goes straight to the view model, which
        /// exists before the markup loads.
        /// </summary>
        public CorrugatedSheetCostEditParams(CorrugatedSheetCost corrugatedSheetCost, System.Action<List<Models.EstimateModel>> saveCallback)
        {
            DataContext = new CorrugatedSheetCostEditParamsViewModel(corrugatedSheetCost, saveCallback);
            InitializeComponent();
        }
    }
}
