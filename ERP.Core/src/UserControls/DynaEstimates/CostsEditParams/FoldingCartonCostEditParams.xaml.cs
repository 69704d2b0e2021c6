/*
 * Shows a folding-carton cost for editing; all behaviour lives in a view model built from the cost
 * and its save callback.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ERP.Core.UserControls.DynaEstimates.CostsEditParams
{
    /// <summary>
    /// Interaction logic for FoldingCartonCostEditParams.xaml
    /// </summary>
    public partial class FoldingCartonCostEditParams : UserControl
    {
        public FoldingCartonCostEditParams(FoldingCartonCost FoldingCartonCost, Action<List<EstimateModel>> saveCallback)
        {
            // Assigned before InitializeComponent so the bindings built from the XAML already see
            // the view model.
            DataContext = new FoldingCartonCostEditParamsViewModel(FoldingCartonCost, saveCallback);
            InitializeComponent();
        }

    }
}
