/*
 * Add dialog for a rebate product group that edits an entity held in a parent's inner list instead
 * of saving it on its own. Saving only places the entity in the parent's collection and tells that
 * list to refresh. The product group search list is built on demand and released on dispose.
 */
using System;
using System.Linq;
using System.Windows;
using ERP.Core.Models;
using ERP.Database;
using MaterialDesignThemes.Wpf;
using TomsToolbox.Essentials;
using ERP.Core.ViewModels.Filters;
using System.Threading.Tasks;
using ERP.Core.ViewModels.ProductGroups;
using ERP.Core.Factories;
using ERP.Core.Interfaces.ViewModels;

namespace ERP.Core.ViewModels
{
	public class RebateProductGroupAddViewModel : BaseAddViewModel<RebateProductGroupModel, RebateProductGroup>
	{
		private ProductGroupsDynaSearchListViewModel _productGroupsSearchListViewModel;
		public ProductGroupsDynaSearchListViewModel ProductGroupsSearchListViewModel
		{
			get
			{
				// Built on first access, so the entity's product group id is read only at that
				// moment.
				if (_productGroupsSearchListViewModel == null)
				{
					_productGroupsSearchListViewModel = new ProductGroupsDynaSearchListViewModel(Model.Entity.ProductGroupId, Window);
				}
				return _productGroupsSearchListViewModel;
			}
		}
		
		public RebateProductGroupAddViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<RebateProductGroupModel, RebateProductGroup> editableListViewModel, RebateProductGroupModel entityModel)
				: base(editableListViewModel, entityModel) { }

		public RebateProductGroupAddViewModel(BaseInnerEditableListViewModel<RebateProductGroupModel, RebateProductGroup> innerEditableListViewModel, RebateProductGroupModel entityModel)
			: base(innerEditableListViewModel, entityModel) { }

		public override async Task<bool> SaveAsync()
		{
			// The containment check stops a repeated save from adding the same entity twice. The
			// ModelsList notification makes the parent list refresh its rows.
			if (SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity) == false)
				SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);

			SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
			return true;
		}
		
		#region IDisposable Support
		private bool disposedValue = false;
		
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// The flag makes repeated Dispose calls release the search list only once. Nulling the
			// field means a later get would build a fresh one.
			if (!disposedValue)
			{
				if (disposing)
				{
					if (_productGroupsSearchListViewModel != null)
					{
                        _productGroupsSearchListViewModel.Dispose();
                        _productGroupsSearchListViewModel = null;
					}
				}

				disposedValue = true;
			}
		}
		#endregion

	}
}
