/*
 * Action bar for the transport cost editable list. It receives the list's existing view model as
 * its DataContext instead of creating one, so its bindings and the list read and change the same
 * view model instance.
 */
using ERP.Core.ViewModels;

using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ERP.Core.UserControls.TransportCosts
	{
		/// <summary>
		/// Lógica de interacción para TransportCostsEditableListSelectableActions.xaml
		/// </summary>
		public partial class TransportCostsEditableListSelectableActions: UserControl
			{
				#region Constructors

				public TransportCostsEditableListSelectableActions(ViewModels.TransportCostsEditableListViewModel dataContext)
					{
						DataContext = dataContext;

						InitializeComponent();
					}

				#endregion Constructors
			}
	}
