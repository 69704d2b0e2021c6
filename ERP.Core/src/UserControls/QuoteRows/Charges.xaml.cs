/*
 * Code-behind for the charges panel. With no DataContext set here, it uses the one inherited from
 * its host.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.QuoteRows
{
    public partial class Charges : UserControl, DynaUserControl
    {
        public Charges()
        {
            InitializeComponent();
        }
    }
}
