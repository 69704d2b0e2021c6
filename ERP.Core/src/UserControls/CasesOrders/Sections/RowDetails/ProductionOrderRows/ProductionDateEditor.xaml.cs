/*
 * Editor for a production date, with two ways to build the same view model: from an existing
 * production order row item, or from an order, machine id and row.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CasesOrders.Sections.RowDetails.ProductionOrderRows
{
    /// <summary>
    /// Logica di interazione per ProductionDateEditor.xaml
    /// </summary>
    public partial class ProductionDateEditor : UserControl
    {
        /// <summary>
        /// The sales order row is optional and defaults to null; it is passed to the view model
        /// together with the row item.
        /// </summary>
        public ProductionDateEditor(
            ProductionOrderRowCollectionItemViewModel productionOrderRowCollectionItemViewModel,
            SalesOrderRow salesOrderRow = null)
        {
            DataContext = new ViewModels.ProductionOrderRows.ProductionDateEditorViewModel(
                    productionOrderRowCollectionItemViewModel, salesOrderRow)
                ;
            
            InitializeComponent();
        }

        /// <summary>
        /// order must not be null, because its CustomerId is read here and passed in addition to
        /// the order itself; setMachine is a callback that receives a machine id.
        /// </summary>
        public ProductionDateEditor(Order order,
            int machineId,
            ProductionOrderRow productionOrderRow,
            Action<int> setMachine)
        {
            DataContext = new ViewModels.ProductionOrderRows.ProductionDateEditorViewModel(
                    order.CustomerId, machineId, order, productionOrderRow, setMachine)
                ;

            InitializeComponent();
        }
    }
}
