/*
 * Code-behind that loads the XAML and leaves the DataContext to be inherited or set elsewhere.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.AlarmStocks
{
    public partial class AlarmStocksViewList : System.Windows.Controls.UserControl, DynaUserControl
    {
        public AlarmStocksViewList()
        {
            InitializeComponent();
        }
    }
}
