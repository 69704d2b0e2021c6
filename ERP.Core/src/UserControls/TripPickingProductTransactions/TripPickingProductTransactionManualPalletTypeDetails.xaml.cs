/*
 * Shows manual pallet-type details for a single product transaction by creating a view model from
 * that transaction and using it as the data context.
 */
using ERP.Core.ViewModels.TripPickings;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TripPickingProductTransactions
{
	/// <summary>
	/// Lógica de interacción para TripPickingProductTransactionManualPalletTypeDetails.xaml
	/// </summary>
	public partial class TripPickingProductTransactionManualPalletTypeDetails : UserControl
	{
		public TripPickingProductTransactionManualPalletTypeDetails(ProductTransaction productTransaction)
		{
			// Assigning the view model before InitializeComponent lets the markup's bindings find
			// it as soon as they are created.
			this.DataContext = new TripPickingProductTransactionManualPalletTypeDetailsViewModel(productTransaction);
			InitializeComponent();
		}

	}
}
