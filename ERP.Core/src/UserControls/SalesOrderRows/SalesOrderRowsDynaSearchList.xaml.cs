/*
 * Code-behind with no logic; the constructor only loads the XAML layout.
 */
namespace ERP.Core.UserControls.SalesOrderRows
{
    using System.Windows.Controls;

    public partial class SalesOrderRowsDynaSearchList : UserControl
    {
        public SalesOrderRowsDynaSearchList()
        {
            this.InitializeComponent();
        }
    }
}
