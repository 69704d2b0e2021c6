/*
 * Shows price choices for a charge, passing the charge, currency id and customer id straight to
 * its view model, which is set before the XAML loads.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Charges;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Charges
{
	/// <summary>
	/// Logica di interazione per ChargesAndSalesCatalogsPriceSelector.xaml
	/// </summary>
	public partial class ChargesAndSalesCatalogsPriceSelector : UserControl
	{
		public ChargesAndSalesCatalogsPriceSelector(ChargeModel chargeModel, int currencyId, int customerId)
		{
            DataContext = new ChargesAndSalesCatalogsPriceSelectorViewModel(chargeModel, currencyId, customerId);
            
            InitializeComponent();
		}

    }
}
