/*
 * Trip picking control. The parameterized constructor passes a source collection of trip items, a
 * trip id and a database context to a new view model. The parameterless one leaves DataContext
 * unset.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;

using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Database.Views;

namespace ERP.Core.UserControls.TripPickings
	{
		/// <summary>
		/// Lógica de interacción para TripPicking.xaml
		/// </summary>
		public partial class TripPicking: UserControl
			{
				#region Constructors

				public TripPicking()
					{
						InitializeComponent();
					}

				/// <summary>
				/// The caller's collection and database context are passed on as given.
				/// </summary>
				public TripPicking(ObservableCollection<TripItem> sourceObservableCollection, int tripId, Database.ErpDatabaseContainer dbContext)
					{
						DataContext = new TripPickingViewModel(sourceObservableCollection, tripId, dbContext);

						InitializeComponent();
					}

				#endregion Constructors
			}
	}
