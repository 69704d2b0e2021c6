/*
 * Code-behind for the inner editable list of trip row pallets. It only loads its XAML and sets no
 * DataContext in code, so bindings use an inherited or XAML-defined context.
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
		/// Lógica de interacción para TripRowPalletsInnerEditableList.xaml
		/// </summary>
		public partial class TripRowPalletsInnerEditableList: UserControl, DynaUserControl
			{
				#region Constructors

				public TripRowPalletsInnerEditableList()
					{
						InitializeComponent();
					}

				#endregion Constructors
			}
	}
