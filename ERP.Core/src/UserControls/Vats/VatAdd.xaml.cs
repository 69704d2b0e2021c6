/*
 * Loads the control's XAML, and the two-argument constructor first binds it to a new add view
 * model.
 */
using System.Windows.Controls;

using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Vats {
	
	public partial class VatAdd : UserControl, DynaUserControl 
	{
		public VatAdd()
		{
			InitializeComponent();
		}

		public VatAdd(VatsEditableListViewModel editableListViewModel, VatModel model)
		{
			// Assigned before InitializeComponent so XAML bindings find their source as they are
			// created.
			DataContext = new VatAddViewModel(editableListViewModel, model);

			InitializeComponent();
		}
	}
}
