/*
 * Editor control for the first discount cost, bound to a view model that wraps the given cost.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams;
using System;
using System.Collections.Generic;
using ERP.Core.Models;

namespace ERP.Core.UserControls.DynaEstimates.CostsEditParams
{
    public partial class Discount1CostEditParams : UserControl
    {
        /// <summary>
        /// The view model is created first so the markup binds to it during InitializeComponent.
        /// </summary>
        public Discount1CostEditParams(Discount1Cost discount1Cost, Action<List<EstimateModel>> saveCallback)
        {
            DataContext = new Discount1CostEditParamsViewModel(discount1Cost, saveCallback);
            InitializeComponent();
        }
    }
}
