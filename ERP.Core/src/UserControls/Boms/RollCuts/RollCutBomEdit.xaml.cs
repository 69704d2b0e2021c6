/*
 * Hosts the roll-cut BOM edit form, binding it to an edit view model built from the owning list
 * view model and a BOM id.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Boms;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Boms.RollCuts
{
	/// <summary>
	/// Interaction logic for RollCutBomEdit.xaml
	/// </summary>
	public partial class RollCutBomEdit : UserControl
	{
		public RollCutBomEdit()
		{
			InitializeComponent();
		}

		public RollCutBomEdit(BomsEditableListViewModel bomsEditableListViewModel, int bomId)
		{
			// Unlike the add form, the view model gets an id here rather than a BOM model.
			DataContext = new RollCutBomEditViewModel(bomsEditableListViewModel, bomId);

			InitializeComponent();
		}
	}
}
