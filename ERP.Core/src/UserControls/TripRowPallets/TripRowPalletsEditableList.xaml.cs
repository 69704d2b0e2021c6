/*
 * Code-behind for the trip row pallets editable list that only loads its XAML. No DataContext is
 * set in code, so the XAML or the parent supplies it.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Database.Views;

using Infralution.Localization.Wpf;

using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ERP.Core.UserControls.TripRowPallets
	{
		/// <summary>
		/// Lógica de interacción para TripRowPalletsEditableList.xaml
		/// </summary>
		public partial class TripRowPalletsEditableList: UserControl
			{
				#region Constructors

				public TripRowPalletsEditableList()
					{
						InitializeComponent();
					}

				#endregion Constructors
			}
	}
