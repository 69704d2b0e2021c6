/*
 * Code-behind for the Charges WPF user control; its constructor only loads the XAML markup, and
 * the class is marked as a DynaUserControl.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;

namespace ERP.Core.UserControls.ContractRows
{
    /// <summary>
    /// Interaction logic for Charges.xaml
    /// </summary>

    public partial class Charges : UserControl, DynaUserControl
    {
        public Charges()
        {
            InitializeComponent();           
        }        
    }
}
