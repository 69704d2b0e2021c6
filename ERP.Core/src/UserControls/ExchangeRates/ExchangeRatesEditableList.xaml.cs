/*
 * Code-behind for the exchange rates editable list, which supplies its own list view model as data
 * context before its XAML loads.
 */
namespace ERP.Core.UserControls.ExchangeRates
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ExchangeRatesEditableList.xaml
    /// </summary>
    public partial class ExchangeRatesEditableList : UserControl, DynaUserControl
    {
        public ExchangeRatesEditableList()
        {
            this.DataContext = new ViewModels.ExchangeRatesEditableListViewModel();
            this.InitializeComponent();
        }
    }
}
