/*
 * Action bar for either estimates list; it reuses the view model instance the caller passes in
 * rather than creating its own, so the actions act on that list's state.
 */
namespace ERP.Core.UserControls.DynaEstimates
{
    using System.Windows.Controls;
    using ERP.Core.ViewModels;

    /// <summary>
    /// Interaction logic for EstimatesEditableListSelectableActions.xaml
    /// </summary>
    public partial class EstimatesEditableListSelectableActions : UserControl
    {
		public EstimatesEditableListSelectableActions(EstimatesEditableListViewModel dataContext)
		{
			DataContext = dataContext;

			InitializeComponent();
		}

		public EstimatesEditableListSelectableActions(EstimatesViewListViewModel dataContext)
		{
			DataContext = dataContext;

			InitializeComponent();
		}
    }
}
