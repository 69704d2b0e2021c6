/*
 * Deletes a requirement through the base delete logic, then re-runs the source list's Filter so
 * the list drops the removed row and keeps its current filter text.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Windows;

namespace ERP.Core.ViewModels {
	public class RequirementDeleteViewModel : BaseDeleteViewModel<RequirementModel, Requirement> {

		public RequirementDeleteViewModel(IEditableListViewModel<RequirementModel, Database.Requirement> editableListViewModel, RequirementModel model) : base(editableListViewModel, model) {

		}

		public override void Delete() {
			base.Delete();
			SourceEditableListViewModel.Filter();
		}

	}
}
