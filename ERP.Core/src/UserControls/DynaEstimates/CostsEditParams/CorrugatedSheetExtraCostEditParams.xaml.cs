/*
 * Shows the parameters of an extra corrugated sheet cost through a view model made from that cost.
 */
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsEditParams
{
    public partial class CorrugatedSheetExtraCostEditParams : UserControl
    {
        /// <summary>
        /// The view model is assigned before InitializeComponent so that bindings declared in
        /// markup find their source at once.
        /// </summary>
        public CorrugatedSheetExtraCostEditParams(CorrugatedSheetExtraCost corrugatedSheetExtraCost, Action<List<Models.EstimateModel>> saveCallback)
        {
            DataContext = new CorrugatedSheetExtraCostEditParamsViewModel(corrugatedSheetExtraCost, saveCallback);
            InitializeComponent();
        }
    }
}
