/*
 * Code-behind for the scores row-details section, implementing DynaUserControl; it only loads its
 * XAML.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.SheetsOrders.Sections.RowDetails
{
    public partial class Scores : UserControl, DynaUserControl
    {
        #region Constructor

        public Scores()
        {
            InitializeComponent();
        }

        #endregion
    }
}
