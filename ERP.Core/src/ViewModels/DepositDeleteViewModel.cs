/*
 * Confirms and deletes one deposit, then refreshes the list it came from.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
	public class DepositDeleteViewModel : BaseDeleteViewModel<DepositModel, Database.Deposit>
	{
		public DepositDeleteViewModel(IEditableListViewModel<DepositModel, Database.Deposit> editableListViewModel, DepositModel model) : base(editableListViewModel, model)
		{
		}
		public override void Delete()
		{
			base.Delete();
			// Filtering again after the base deletion drops the removed deposit from the visible
			// list.
			SourceEditableListViewModel.Filter();
		}
	}
}
