/*
 * Hosts the editing controls for a transport cost, with a view model built from that cost.
 */
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsEditParams
{
    public partial class TransportCostEditParams : UserControl
    {
        /// <summary>
        /// The save callback receives the estimate model list and is handed to the view model
        /// before the markup loads.
        /// </summary>
        public TransportCostEditParams(TransportCost transportCost, Action<List<Models.EstimateModel>> saveCallback)
        {
            DataContext = new TransportCostEditParamsViewModel(transportCost, saveCallback);
            InitializeComponent();
        }
    }
}
