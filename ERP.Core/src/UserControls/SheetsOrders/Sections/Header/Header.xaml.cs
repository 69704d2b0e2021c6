/*
 * Code-behind for the header section of an order, implementing DynaUserControl; its only
 * constructor loads the XAML and it adds no other logic.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels.SheetsOrderRows;
using ERP.Database;

namespace ERP.Core.UserControls.SheetsOrders.Sections.Header
{
    /// <summary>
    /// Logica di interazione per Header.xaml
    /// </summary>
    public partial class Header : UserControl, DynaUserControl
    {
        public Header()
        {
            InitializeComponent();
        }
    }
}
