/*
 * Confirms deletion of a Rate: it runs the base deletion, then refilters the list it came from so
 * the removed row disappears.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
	public class RateDeleteViewModel : BaseDeleteViewModel<RateModel, Rate>
	{
		public RateDeleteViewModel(IEditableListViewModel<RateModel, Rate> editableListViewModel, RateModel model) : base(editableListViewModel, model)
		{
		}

		public override void Delete()
		{
			base.Delete();

			SourceEditableListViewModel.Filter();
		}
	}
}
