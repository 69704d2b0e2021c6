
/*
 * List of BOM projects whose view model is either supplied by the caller or, with the
 * parameterless constructor, created new.
 */
namespace ERP.Core.UserControls.BomProjects {
	public partial class BomProjectsViewList {
		public BomProjectsViewList(ViewModels.BomProjects.BomProjectsEditableListViewModel bomProjectsViewListViewModel) {
			DataContext = bomProjectsViewListViewModel;
			InitializeComponent();
		}

		public BomProjectsViewList() {
			DataContext = new ViewModels.BomProjects.BomProjectsEditableListViewModel();
			InitializeComponent();
		}

	}
}
