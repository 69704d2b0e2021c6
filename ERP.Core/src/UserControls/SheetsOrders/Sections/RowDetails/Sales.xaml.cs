/*
 * Code-behind for the sales row-details section, implementing DynaUserControl; it only loads its
 * XAML.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.SheetsOrders.Sections.RowDetails
{
    public partial class Sales : UserControl, DynaUserControl
    {
        #region Constructor

        public Sales()
        {
            InitializeComponent();
        }

        #endregion
    }
}
