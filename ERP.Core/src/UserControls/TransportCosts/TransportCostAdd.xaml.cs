/*
 * Form for adding a transport cost. The parameterized constructor pairs the owning editable list's
 * view model with a model in a new add view model. The code-behind also stops combo boxes from
 * showing their drop-down list.
 */
using ERP.Core.ViewModels;


using System;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransportCosts
	{
		/// <summary>
		/// Lógica de interacción para TransportCostAdd.xaml
		/// </summary>
		public partial class TransportCostAdd: UserControl, DynaUserControl
			{
				#region Constructors

				/// <summary>
				/// This constructor sets no DataContext, so bindings depend on the XAML or the
				/// parent.
				/// </summary>
				public TransportCostAdd()
					{
						InitializeComponent();
					}

				/// <summary>
				/// The list view model is handed on so the add view model can work with the same
				/// list instance the caller holds.
				/// </summary>
				public TransportCostAdd(TransportCostsEditableListViewModel editableListViewModel, Models.TransportCostModel model)
					{
						DataContext = new TransportCostAddViewModel(editableListViewModel, model);
						

						InitializeComponent();
					}

				#endregion Constructors

				#region Methods

				/// <summary>
				/// Closes any ComboBox this handler is attached to as soon as it opens, so its list
				/// never stays open. The handler expects the sender to be a ComboBox.
				/// </summary>
				private void Combo_DropDownOpened(object sender, System.EventArgs e)
					{
						ComboBox combo = sender as ComboBox;
						combo.IsDropDownOpen = false;
					}

					#endregion Methods
			}
	}
