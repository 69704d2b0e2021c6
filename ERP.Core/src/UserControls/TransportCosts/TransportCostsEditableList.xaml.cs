/*
 * Hosts the editable transport cost list. It builds its own list view model, passing true to its
 * constructor, and sets it as the DataContext before the XAML loads.
 */
using System.Windows.Controls;

using ERP.Core.ViewModels;
namespace ERP.Core.UserControls.TransportCosts
	{
		/// <summary>
		/// Lógica de interacción para TransportCostsEditableList.xaml
		/// </summary>
		public partial class TransportCostsEditableList: UserControl, DynaUserControl
			{
				#region Constructors

				public TransportCostsEditableList()
					{
						DataContext = new TransportCostsEditableListViewModel(true);

						InitializeComponent();
					}

				#endregion Constructors
			}
	}
