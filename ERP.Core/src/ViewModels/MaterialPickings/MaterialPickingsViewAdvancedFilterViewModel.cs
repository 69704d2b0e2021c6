/*
 * Supplies the advanced filter panel of the material pickings list with two sources that are built
 * lazily. One is a quality search list that cannot add new qualities. The other is a map from
 * machine id to description, read from non-deleted machines. Each is created on first read and
 * then reused.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.MaterialPickings
{
	public class MaterialPickingsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<MaterialPickingItem>
	{
		private QualitiesDynaSearchListViewModel _qualitiesSearchListViewModel;
		private Dictionary<int, string> _machinesComboItems;

		public QualitiesDynaSearchListViewModel QualitiesSearchListViewModel
		{
			get
			{
				if (_qualitiesSearchListViewModel == null)
				{
					_qualitiesSearchListViewModel = new QualitiesDynaSearchListViewModel(Window)
					{
						CanAddPermission = false
					};
				}
				return _qualitiesSearchListViewModel;
			}
			set
			{
				_qualitiesSearchListViewModel = value;
			}
		}

		public Dictionary<int, string> MachinesComboItems
		{
			get
			{
				if (_machinesComboItems == null)
				{
					using (var machineModel = new MachineModel())
					{
						// The query runs only on the first read, so machines added or deleted
						// later are not seen by this instance.
						_machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted)
							.Select(x => new { x.Id, x.Description })
							.ToDictionary(x => x.Id, x => x.Description);
					}
				}
				return _machinesComboItems;
			}
		}

		public MaterialPickingsViewAdvancedFilterViewModel(BaseViewFilterViewModel<MaterialPickingItem> filterViewModel) : base(filterViewModel)
		{

		}
	}
}
