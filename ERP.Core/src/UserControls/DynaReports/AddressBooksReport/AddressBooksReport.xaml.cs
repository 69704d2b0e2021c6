/*
 * Code-behind for a report control. Its constructor creates the view model with the string "ABR"
 * as given and sets it as the data context before the XAML layout loads.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.AddressBooksReport
{
    /// <summary>
    /// Logica di interazione per AddressBooksReport.xaml
    /// </summary>
    public partial class AddressBooksReport : UserControl, DynaUserControl
    {
        #region Init
        /// <summary>
        /// StartView
        /// </summary>
        public AddressBooksReport()
        {
            this.DataContext = new AddressBooksReportViewModel("ABR");
            InitializeComponent();
        }
        #endregion
    }
}
