/*
 * Code-behind for adding a currency. One constructor only loads the markup; the other first wraps
 * the owning list's view model and a currency model in an add view model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Currencies
{
    /// <summary>
    /// Lógica de interacción para CurrencyAdd.xaml
    /// </summary>
    public partial class CurrencyAdd : UserControl, DynaUserControl
    {
        public CurrencyAdd()
        {
            InitializeComponent();
        }

        public CurrencyAdd(CurrenciesEditableListViewModel editableListViewModel, CurrencyModel model)
        {
            DataContext = new CurrencyAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
