/*
 * Code-behind for the destinations dyna search list. It only loads markup and, unlike the others
 * here, does not implement DynaUserControl.
 */
using System.Windows.Controls;
using Application = System.Windows.Application;

namespace ERP.Core.UserControls.CustomersDestinations
{
    public partial class CustomerDestinationsDynaSearchList : UserControl
    {
        public CustomerDestinationsDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
