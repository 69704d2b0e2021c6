/*
 * Quick pallet selection for trip picking. An id and a database context from the caller go into a
 * new view model, which becomes the DataContext before InitializeComponent.
 */
using System.Windows.Controls;

using ERP.Core.ViewModels.TripPickings;
using ERP.Database;

namespace ERP.Core.UserControls.TripPickings
	{
		/// <summary>
		/// Lógica de interacción para TripPickingsQuickPalletSelection.xaml
		/// </summary>
		public partial class TripPickingsQuickPalletSelection: UserControl
			{
				#region Constructors

				public TripPickingsQuickPalletSelection()
					{
						InitializeComponent();
					}

				public TripPickingsQuickPalletSelection(int id, Database.ErpDatabaseContainer dbContext)
					{
						DataContext = new TripPickingsQuickPalletSelectionViewModel(id, dbContext);

						InitializeComponent();
					}

				#endregion Constructors
			}
	}
