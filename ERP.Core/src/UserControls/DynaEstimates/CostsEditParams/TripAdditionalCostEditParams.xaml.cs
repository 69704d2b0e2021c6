/*
 * Edit form for a trip additional cost, whose view model receives the cost and a callback taking a
 * list of estimates.
 */
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams;
using System.Windows.Controls;
using ERP.Core.Models;
using System;
using System.Collections.Generic;

namespace ERP.Core.UserControls.DynaEstimates.CostsEditParams
{
    /// <summary>
    /// Logica di interazione per TripAdditionalCostEditParams.xaml
    /// </summary>
    public partial class TripAdditionalCostEditParams : UserControl
    {
        public TripAdditionalCostEditParams(TripAdditionalCost tripAdditionalCost, Action<List<EstimateModel>> saveCallback)
        {
            // Assigned ahead of InitializeComponent so bindings attach to the view model when the
            // XAML is built.
            DataContext = new TripAdditionalCostEditParamsViewModel(tripAdditionalCost, saveCallback);
            InitializeComponent();
        }
    }
}
