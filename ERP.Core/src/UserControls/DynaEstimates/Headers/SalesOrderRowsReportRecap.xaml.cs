/*
 * Recap of sales order rows for a report; the constructor only calls InitializeComponent, leaving
 * bound data to a DataContext set by other code.
 */
using ERP.Database;
using System.Data.Entity;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.Headers
{
    /// <summary>
    /// Logica di interazione per SalesOrderRowsReportRecap.xaml
    /// </summary>
    public partial class SalesOrderRowsReportRecap : UserControl
    {
        public SalesOrderRowsReportRecap()
        {
            InitializeComponent();
        }
    }
}
