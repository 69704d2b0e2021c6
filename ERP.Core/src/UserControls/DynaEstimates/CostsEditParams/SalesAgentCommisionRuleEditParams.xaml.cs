/*
 * Shows a sales-agent commission cost for editing; the control only wraps the cost, and the
 * callback that receives the saved estimates, in a view model.
 */
using ERP.Core.Models;
using ERP.Core.Windows;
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
    /// Logica di interazione per SalesAgentCommisionRuleEditParams.xaml
    /// </summary>
    public partial class SalesAgentCommisionRuleEditParams : UserControl
    {
        public SalesAgentCommisionRuleEditParams(SalesAgentCommissionCost salesAgentCommissionRule, Action<List<EstimateModel>> saveCallback)
        {
            // The DataContext is set first so the bindings created by InitializeComponent resolve
            // against this view model.
            DataContext = new SalesAgentCommissionRuleEditParamViewModel(salesAgentCommissionRule, saveCallback);
            InitializeComponent();
        }
    }
}
