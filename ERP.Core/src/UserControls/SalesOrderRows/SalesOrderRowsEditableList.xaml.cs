/*
 * Code-behind that only loads the XAML; it sets no DataContext, so WPF inherits the parent's.
 */
namespace ERP.Core.UserControls.SalesOrderRows
{
    using System.Windows.Controls;

    using ViewModels;

    public partial class SalesOrderRowsEditableList : UserControl, DynaUserControl
    {
        public SalesOrderRowsEditableList()
        {
            this.InitializeComponent();
        }
    }
}
