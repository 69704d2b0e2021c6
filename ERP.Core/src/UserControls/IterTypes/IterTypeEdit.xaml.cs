/*
 * Form for editing an iter type: the parameterless constructor only loads the XAML, while the
 * other sets an edit view model built from the parent list's view model and the model before
 * InitializeComponent.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.IterTypes
{
	/// <summary>
	///     Interaction logic for IterTypeEdit.xaml
	/// </summary>
	public partial class IterTypeEdit : UserControl, DynaUserControl
	{
		public IterTypeEdit()
		{
			InitializeComponent();
		}

		public IterTypeEdit(IterTypesEditableListViewModel editableListViewModel, IterTypeModel model)
		{
			//bind data context
			DataContext = new IterTypeEditViewModel(editableListViewModel, model);

			//initialize  
			InitializeComponent();
		}
	}
}
