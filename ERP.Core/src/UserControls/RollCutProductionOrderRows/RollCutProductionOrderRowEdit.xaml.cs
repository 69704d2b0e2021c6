/*
 * Builds the edit screen for one roll-cut job by creating its edit view model from the given
 * callback, context, order and job number and using it as data context.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.RollCutProductionOrderRows
{
    /// <summary>
    /// Interaction logic for RollCutProductionOrderRowEdit.xaml
    /// </summary>
    public partial class RollCutProductionOrderRowEdit : UserControl
    {
        public RollCutProductionOrderRowEdit(Action reloadContent, ErpDatabaseContainer dbContext, RollCutOrderModel rollCutOrderModel, int jobNumber)
        {
            // The data context is assigned before InitializeComponent, so bindings declared in the
            // XAML resolve against this view model.
            DataContext = new RollCutProductionOrderJobEditViewModel(reloadContent, dbContext, rollCutOrderModel, jobNumber);

            InitializeComponent();
        }
    }
}
