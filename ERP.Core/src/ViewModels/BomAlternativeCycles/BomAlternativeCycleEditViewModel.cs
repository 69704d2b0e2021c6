/*
 * Wraps one bill-of-materials alternative cycle for editing inside an inner editable list. Delete
 * is always allowed: it removes the entity from the list's parent collection, removes it from the
 * context only when tracked, then raises ModelsList and ItemCount changes so bound views refresh.
 * SaveAsync finishes at once with true and writes nothing.
 */
using System.Threading.Tasks;
using ERP.Core.ViewModels.Boms.BomAlternativeCycles;
using ERP.Core.ViewModels.BomComponents;
using ERP.Database;

namespace ERP.Core.ViewModels.BomAlternativeCycles
{
	public class
		BomAlternativeCycleEditViewModel : BaseEditViewModel<Models.BomAlternativeCycleModel, BomAlternativeCycle>
	{
		private BomComponentsInnerViewModel _bomComponentsInnerViewModel;

		public BomComponentsInnerViewModel BomComponentsInnerViewModel
		{
			get
			{
				// Built lazily on first read with no source list, this Model and DbContext; reads
				// return that instance until the setter replaces it.
				return _bomComponentsInnerViewModel ?? (_bomComponentsInnerViewModel =
					new BomComponentsInnerViewModel(null, Model, DbContext));
			}
			set
			{
				_bomComponentsInnerViewModel = value;
				NotifyPropertyChanged();
			}
		}

		public BomAlternativeCycleEditViewModel(BomAlternativeCycleInnerEditableListViewModel sourceListViewModel,
			Models.BomAlternativeCycleModel model, ErpDatabaseContainer dbContext)
			: base(sourceListViewModel, model, dbContext)
		{
		}

		public override bool CanDelete()
		{
			return true;
		}

		public override void Delete()
		{
			SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);

			// EF6 Remove throws on a detached entity, so untracked cycles are dropped only from
			// the collection.
			if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != System.Data.Entity.EntityState.Detached)
			{
				SourceInnerEditableListViewModel.DbContext.BomAlternativeCycles.Remove(Model.Entity);
			}

			SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
			SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(BomAlternativeCycleInnerEditableListViewModel.ItemCount));
		}

		public override Task<bool> SaveAsync()
		{
			return Task.FromResult(true);
		}
	}
}
