/*
 * Hosts the form for adding a roll-cut production order row, and hands the reload callback,
 * database context and order model to the view model used as its data context.
 */
#region using

using System;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Core.Models;

#endregion using


namespace ERP.Core.UserControls.RollCutProductionOrderRows
{
    /// <summary>
    /// Interaction logic for RollCutProductionOrderRowAdd.xaml.
    /// </summary>
    public partial class RollCutProductionOrderRowAdd : UserControl
    {

        public RollCutProductionOrderRowAdd(Action reloadContent, ErpDatabaseContainer dbContext, RollCutOrderModel rollCutOrderModel)
        {
            DataContext = new RollCutProductionOrderJobAddViewModel(reloadContent, dbContext, rollCutOrderModel);
            InitializeComponent();
        }
    }
}
