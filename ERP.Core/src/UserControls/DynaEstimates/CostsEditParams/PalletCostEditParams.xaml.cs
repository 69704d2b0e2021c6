/*
 * Presents a pallet cost for editing by binding the view to a view model created from it.
 */
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsEditParams
{
    public partial class PalletCostEditParams : UserControl
    {
        /// <summary>
        /// The cost and the save callback go to the view model before InitializeComponent runs.
        /// </summary>
        public PalletCostEditParams(PalletCost palletCost, Action<List<Models.EstimateModel>> saveCallback)
        {
            DataContext = new PalletCostEditParamsViewModel(palletCost, saveCallback);
            InitializeComponent();
        }
    }
}
