/*
 * Deletes a province with the base routine, then filters the source list again so that the list
 * reflects the deletion.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
	public class ProvinceDeleteViewModel : BaseDeleteViewModel<ProvinceModel, Province>
	{
		#region CONSTRUCTORS

		public ProvinceDeleteViewModel(IEditableListViewModel<ProvinceModel, Province> editableListViewModel, ProvinceModel model) : base(editableListViewModel, model)
		{
		}

		#endregion CONSTRUCTORS
		
		public override void Delete()
		{
			base.Delete();
			SourceEditableListViewModel.Filter();
		}

	}
}
