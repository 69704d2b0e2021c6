/*
 * Lists trips for picking. It reuses the trips view-list view model, built with true, as its
 * DataContext.
 */
using ERP.Core.ViewModels.TripViews;

using System.Windows.Controls;

namespace ERP.Core.UserControls.TripPickings
	{
		/// <summary>
		/// Lógica de interacción para TripPickingsViewList.xaml
		/// </summary>
		public partial class TripPickingsViewList: UserControl
			{
				#region Constructors

				public TripPickingsViewList()
					{
						DataContext = new TripsViewListViewModel(true);

						InitializeComponent();
					}

				#endregion Constructors
			}
	}
