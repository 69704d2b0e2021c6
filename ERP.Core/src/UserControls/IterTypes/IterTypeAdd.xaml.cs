/*
 * Form for adding an iter type: the parameterless constructor only loads the XAML, while the other
 * sets an add view model built from the parent list's view model and the model before
 * InitializeComponent.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.IterTypes
{
	/// <summary>
	///     Interaction logic for IterTypeAdd.xaml
	/// </summary>
	public partial class IterTypeAdd : UserControl, DynaUserControl
	{
		public IterTypeAdd()
		{
			InitializeComponent();
		}

		public IterTypeAdd(IterTypesEditableListViewModel editableListViewModel, IterTypeModel model)
		{
			//bind data context
			DataContext = new IterTypeAddViewModel(editableListViewModel, model);

			//initialize  
			InitializeComponent();
		}
	}
}
