/*
 * Code-behind for the destination edit view. It only loads its XAML and sets no data context of
 * its own, so bindings depend on the markup or parent element.
 */
using ERP.Core.ViewModels;
using Microsoft.Maps.MapControl.WPF;
using System.Data.SqlClient;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Destinations
{
    /// <summary>
    /// Interaction logic for DestinationEdit.xaml
    /// </summary>
    public partial class DestinationEdit : UserControl, SolmelioUserControl
    {
        public DestinationEdit()
        {

            InitializeComponent();
        }

    }
}
