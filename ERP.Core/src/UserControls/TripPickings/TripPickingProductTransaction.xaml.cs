/*
 * Shows the product transactions generated for a trip picking. The caller supplies the collection
 * of outbound transactions, the trip model, and trip rows already grouped by an object key. All
 * three go into a new view model before the XAML loads.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

using ERP.Core.Models;
using ERP.Domain.Helpers;



namespace ERP.Core.UserControls.TripPickings
	{
		/// <summary>
		/// Lógica de interacción para TripPickingProductTransaction.xaml
		/// </summary>
		public partial class TripPickingProductTransaction: UserControl
			{
				#region Constructors

				public TripPickingProductTransaction()
					{
						InitializeComponent();
					}

				/// <summary>
				/// The grouped rows arrive already grouped, so this control does no grouping of its
				/// own.
				/// </summary>
				public TripPickingProductTransaction(ObservableCollection<DynaOutboundProductTransactionModel> productTransactions, TripModel tripModel, IEnumerable<IGrouping<object, TripPickingHelper.TripPickingCreateProductTransactionsItem>> distinctedTripRowModels)
					{
						DataContext = new ViewModels.TripPickingProductTransactionsViewModel(productTransactions, tripModel, distinctedTripRowModels);

						InitializeComponent();
					}

				#endregion Constructors
			}
	}
