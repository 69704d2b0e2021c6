/*
 * Editable estimates list whose view model is created with the flag true before the markup loads.
 */
namespace ERP.Core.UserControls.DynaEstimates
{
    using System.Windows.Controls;
    using ERP.Core.ViewModels;

    public partial class EstimatesEditableList : UserControl, DynaUserControl
    {
		public EstimatesEditableList()
		{
			DataContext = new EstimatesEditableListViewModel(true);

			InitializeComponent();
		}
    }
}
