/*
 * Code-behind for the transport cost selector that only loads its XAML. No DataContext is set
 * here, so its bindings rely on the XAML or on an inherited context.
 */
using ERP.Domain.Helpers;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ERP.Core.UserControls.TransportCosts
	{
		/// <summary>
		/// Lógica de interacción para Selector.xaml
		/// </summary>
		public partial class Selector: UserControl, DynaUserControl
			{
				#region Constructors

				public Selector()
					{
						InitializeComponent();
					}

				#endregion Constructors
			}
	}
