/*
 * Hosts the parameter editor for a simple subcontractor work cost, backed by a view model built
 * from that cost.
 */
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsEditParams
{
    public partial class EasySubcontractorWorkCostEditParams : UserControl
    {
        /// <summary>
        /// The save callback, which receives the list of estimate models, reaches the view model
        /// unchanged.
        /// </summary>
        public EasySubcontractorWorkCostEditParams(EasySubcontractorWorkCost easySubcontractorWorkCost, Action<List<Models.EstimateModel>> saveCallback)
        {
            DataContext = new EasySubcontractorWorkCostEditParamsViewModel(easySubcontractorWorkCost, saveCallback);
            InitializeComponent();
        }
    }
}
