/*
 * Presents a corrugated sheet waste cost for editing, with a matching view model as the data
 * context.
 */
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsEditParams
{
    public partial class CorrugatedSheetWasteCostEditParams : UserControl
    {
        /// <summary>
        /// The save callback is not used here; it is handed to the view model together with the
        /// waste cost.
        /// </summary>
        public CorrugatedSheetWasteCostEditParams(CorrugatedSheetWasteCost corrugatedSheetWasteCost, Action<List<Models.EstimateModel>> saveCallback)
        {
            DataContext = new CorrugatedSheetWasteCostEditParamsViewModel(corrugatedSheetWasteCost, saveCallback);
            InitializeComponent();
        }
    }
}
