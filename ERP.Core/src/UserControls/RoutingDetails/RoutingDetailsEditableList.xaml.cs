/*
 * Code-behind for the routing details list, which only loads its XAML and takes its data context
 * from outside.
 */
using ERP.Core.UserControls.Styles;
using System.Windows.Controls;

namespace ERP.Core.UserControls.RoutingDetails
{
    /// <summary>
    /// Logica di interazione per RoutingDetailsEditableList.xaml
    /// </summary>
    public partial class RoutingDetailsEditableList : UserControl, DynaUserControl
    {
        public RoutingDetailsEditableList()
        {
            InitializeComponent();
        }
    }
}
