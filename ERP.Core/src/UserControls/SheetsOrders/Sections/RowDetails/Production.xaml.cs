/*
 * Code-behind for the production row-details section, implementing DynaUserControl; its only
 * constructor loads the XAML layout.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.SheetsOrders.Sections.RowDetails
{
    /// <summary>
    ///     Logica di interazione per Production.xaml
    /// </summary>
    public partial class Production : UserControl, DynaUserControl
    {
        #region Constructor

        public Production()
        {
            InitializeComponent();
        }

        #endregion
    }
}
