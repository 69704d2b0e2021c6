/*
 * Code-behind for editing a currency. The second constructor builds an edit view model from the
 * owning list's view model and the currency id, then loads the markup.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Currencies
{
    /// <summary>
    /// Lógica de interacción para CurrencyEdit.xaml
    /// </summary>
    public partial class CurrencyEdit : UserControl, DynaUserControl
    {
        public CurrencyEdit()
        {
            InitializeComponent();
        }

        public CurrencyEdit(CurrenciesEditableListViewModel editableListViewModel, int currencyId)
        {
            DataContext = new CurrencyEditViewModel(editableListViewModel, currencyId);

            InitializeComponent();
        }
    }
}
