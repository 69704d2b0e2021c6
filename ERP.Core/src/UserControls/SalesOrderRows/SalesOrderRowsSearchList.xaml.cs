/*
 * Search list for sales order rows. The parameterless constructor only loads XAML. The other
 * builds a SalesOrderRowsSearchListViewModel from a row id and an optional window.
 */
namespace ERP.Core.UserControls.SalesOrderRows
{
    using ApplicationFunctionalities.Templates.Windows;

    using ERP.Core.ViewModels;
    using System.Windows;
    using System.Windows.Controls;

    public partial class SalesOrderRowsSearchList : UserControl, DynaUserControl
    {
        public SalesOrderRowsSearchList()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// dynaWindow defaults to null and is passed to the view model unchanged.
        /// </summary>
        public SalesOrderRowsSearchList(
            int salesOrderRowId,
            DynaWindow dynaWindow = null
        )
        {
            this.DataContext = new SalesOrderRowsSearchListViewModel(salesOrderRowId, dynaWindow);

            this.InitializeComponent();
        }
    }
}
