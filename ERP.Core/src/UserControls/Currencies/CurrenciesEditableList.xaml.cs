/*
 * Hosts the currency editable list and gives it a new view model built with true.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Currencies
{
    /// <summary>
    /// Lógica de interacción para CurrenciesEditableList.xaml
    /// </summary>
    public partial class CurrenciesEditableList : System.Windows.Controls.UserControl, DynaUserControl
    {
        public CurrenciesEditableList()
        {
            // Assigned before the markup loads, so bindings created during InitializeComponent
            // resolve against this view model.
            DataContext = new CurrenciesEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
