/*
 * Hosts the roll-cut BOM add form. The parameterless constructor only loads the XAML; the other
 * also binds a new add view model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Boms;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Boms.RollCuts
{
	/// <summary>
	/// Interaction logic for RollCutBomAdd.xaml
	/// </summary>
	public partial class RollCutBomAdd : UserControl
	{
		public RollCutBomAdd()
		{
			InitializeComponent();
		}

		public RollCutBomAdd(BomsEditableListViewModel bomsEditableListViewModel, BomModel bomModel, bool shouldSetOldBomOutOfProduction = false) {
			// All three arguments pass straight through. The flag defaults to false, so callers
			// omit it unless they need it true.
			DataContext = new RollCutBomAddViewModel(bomsEditableListViewModel, bomModel, shouldSetOldBomOutOfProduction);

			InitializeComponent();
		}
	}
}
