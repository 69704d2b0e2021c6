/*
 * Code-behind for a shipping date editor with no parameterless constructor. Each constructor wraps
 * its arguments in a new ShippingDateEditorViewModel and sets it as data context before loading
 * the markup.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SalesOrderRows;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows
{
    public partial class ShippingDateEditor : UserControl
    {
        public ShippingDateEditor(SalesOrderRowCollectionItemViewModel salesOrderRowCollectionItemViewModel)
        {
            DataContext = new ShippingDateEditorViewModel(salesOrderRowCollectionItemViewModel);
            
            InitializeComponent();
        }

        /// <summary>
        /// This overload builds the view model from a customer id, a machine id and a database
        /// SalesOrderRow, with no row item view model.
        /// </summary>
        public ShippingDateEditor(int customerId, int machineId, SalesOrderRow salesOrderRow)
        {
            DataContext = new ShippingDateEditorViewModel(customerId, machineId, salesOrderRow);

            InitializeComponent();
        }
    }
}
