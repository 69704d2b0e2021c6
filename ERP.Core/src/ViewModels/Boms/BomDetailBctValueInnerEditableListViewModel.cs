/*
 * Keeps the BCT value rows of one BOM editable. Each row is an entity in the parent's collection,
 * wrapped in a model, and each model gets an item view model for display. Add and Delete change
 * the parent collection, the database context and the item list together, and then raise a change
 * notice for ModelsList.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.Boms
{
    public class BomDetailBctValueInnerEditableListViewModel : BaseInnerEditableListViewModel<BomDetailBctValueModel, BomDetailBctValue>
    {
        private ObservableCollection<BomDetailBctValueCollectionItemViewModel> _bomDetailBctValueCollectionItemViewModels;
        public ObservableCollection<BomDetailBctValueCollectionItemViewModel> BomDetailBctValueCollectionItemViewModels
        {
            get
            {
                // Built once, on first read, from the models then in ModelsList. After that, Add
                // and Delete edit this collection directly.
                if (_bomDetailBctValueCollectionItemViewModels == null)
                    _bomDetailBctValueCollectionItemViewModels = new ObservableCollection<BomDetailBctValueCollectionItemViewModel>(ModelsList.Select(x => new BomDetailBctValueCollectionItemViewModel(x, Window, DbContext, this)));
                return _bomDetailBctValueCollectionItemViewModels;
            }
        }
        private BomModel BomModel;

        public BomDetailBctValueInnerEditableListViewModel(BomModel bomModel, ObservableCollection<BomDetailBctValue> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
            BomModel = bomModel;
        }

        public override void Add(object param)
        {
            // The new row takes the BOM entity's current Id as its BomId.
            BomDetailBctValue bomDetailBctValue = new BomDetailBctValue { BomId = BomModel.Entity.Id };
            BomDetailBctValueModel model = new BomDetailBctValueModel(bomDetailBctValue);

            FatherCollection.Add(bomDetailBctValue);
            // If the item list has never been read, no item is added here. The lazy getter builds
            // the list from ModelsList when it is first read.
            if (_bomDetailBctValueCollectionItemViewModels != null)
                BomDetailBctValueCollectionItemViewModels.Add(new BomDetailBctValueCollectionItemViewModel(model, Window, DbContext, this));

            NotifyPropertyChanged("ModelsList");
        }

        public override void Delete(BomDetailBctValueModel model)
        {
            FatherCollection.Remove(model.Entity);
            // Remove detaches a row still in the Added state, so an unsaved row is not inserted
            // on save; a stored row is marked for deletion.
            if (DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
                DbContext.BomDetailBctValues.Remove(model.Entity);
            // Reading the property builds the list if needed. First throws
            // InvalidOperationException when no item wraps this model.
            BomDetailBctValueCollectionItemViewModels.Remove(BomDetailBctValueCollectionItemViewModels.First(x => x.Model == model));
            NotifyPropertyChanged("ModelsList");
        }

        public override void Edit(BomDetailBctValueModel model)
        {
        }

        public override BomDetailBctValueModel ModelBuilder(BomDetailBctValue entity)
        {
            return new BomDetailBctValueModel(entity);
        }
    }
}
