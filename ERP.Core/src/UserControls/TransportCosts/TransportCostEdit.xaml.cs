/*
 * Form for editing an existing transport cost. The record is identified by id and comes with the
 * owning editable list's view model. As in the add form, combo box drop-downs are closed as soon
 * as they open.
 */
using ERP.Core.ViewModels;


using System;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransportCosts
	{
		/// <summary>
		/// Lógica de interacción para TransportCostEdit.xaml
		/// </summary>
		public partial class TransportCostEdit: UserControl, DynaUserControl
			{
				#region Constructors

				/// <summary>
				/// This constructor leaves DataContext unset, so bindings rely on the XAML or on an
				/// inherited context.
				/// </summary>
				public TransportCostEdit()
					{
						InitializeComponent();
					}

				/// <summary>
				/// Only the id is passed here, so loading the record is left to the edit view
				/// model. The list view model is shared with it.
				/// </summary>
				public TransportCostEdit(TransportCostsEditableListViewModel editableListViewModel, int transportCostId)
					{
						DataContext = new TransportCostEditViewModel(editableListViewModel, transportCostId);

						InitializeComponent();
					}

				#endregion Constructors

				#region Methods

				/// <summary>
				/// Forces the drop-down shut each time it opens. The cast assumes the sender is a
				/// ComboBox.
				/// </summary>
				private void Combo_DropDownOpened(object sender, System.EventArgs e)
					{
						ComboBox combo = sender as ComboBox;
						combo.IsDropDownOpen = false;
					}

					#endregion Methods
			}
	}
