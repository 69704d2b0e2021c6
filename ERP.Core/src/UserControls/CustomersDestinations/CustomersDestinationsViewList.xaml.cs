/*
 * Code-behind for the customer destinations view list. It only loads markup and sets no data
 * context.
 */
using ERP.Database;
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;

namespace ERP.Core.UserControls.CustomersDestinations
{
    public partial class CustomersDestinationsViewList : UserControl, DynaUserControl
    {
        public CustomersDestinationsViewList()
        {
            InitializeComponent();
        }
    }
}
