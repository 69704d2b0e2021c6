/*
 * A WPF user control that implements DynaUserControl and makes a new RatesEditableListViewModel,
 * built with true, its DataContext before InitializeComponent loads the markup.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Rates
{
    /// <summary>
    /// Interação lógica para RatesEditableList.xaml
    /// </summary>
    public partial class RatesEditableList : UserControl, DynaUserControl
    {
        public RatesEditableList()
        {
            this.DataContext = new ViewModels.RatesEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
