using ERP.Core.Models;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.DestinationTimetables
{
    /// <summary>
    /// Inline editing of a destination's timetables. Changes are made to the destination's
    /// collection and the shared context, and the row view models are kept in step with them.
    /// </summary>
    public class DestinationTimetablesInnerEditableListViewModel : BaseInnerEditableListViewModel<DestinationTimetableModel, DestinationTimetable>
    {
        private ObservableCollection<DestinationTimeTableCollectionItemViewModel> _destinationTimeTableCollectionItemViewModels;

        public ObservableCollection<DestinationTimeTableCollectionItemViewModel> DestinationTimeTableCollectionItemViewModels
        {
            get
            {
                if (_destinationTimeTableCollectionItemViewModels == null)
                {
                    _destinationTimeTableCollectionItemViewModels = new ObservableCollection<DestinationTimeTableCollectionItemViewModel>(
                        ModelsList.Select(x => new DestinationTimeTableCollectionItemViewModel(x, Window, DbContext, this)));
                }
                return _destinationTimeTableCollectionItemViewModels;
            }
        }

        public DestinationTimetablesInnerEditableListViewModel(ObservableCollection<DestinationTimetable> fatherCollection, ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext)
        {
        }

        public override void Add(object param)
        {
            DestinationTimetable entity = new DestinationTimetable();
            DestinationTimetableModel model = new DestinationTimetableModel(entity);

            // The new row goes into the destination's collection, so it is saved with it.
            FatherCollection.Add(entity);

            if (_destinationTimeTableCollectionItemViewModels != null)
            {
                DestinationTimeTableCollectionItemViewModels.Add(new DestinationTimeTableCollectionItemViewModel(model, Window, DbContext, this));
            }

            NotifyPropertyChanged("ModelsList");
        }

        public override void Delete(DestinationTimetableModel model)
        {
            FatherCollection.Remove(model.Entity);
            // A row never attached (just added) is only taken out of the collection.
            if (DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                DbContext.DestinationTimetables.Remove(model.Entity);
            }
            var item = DestinationTimeTableCollectionItemViewModels.FirstOrDefault(x => x.Model == model);
            if (item != null)
                DestinationTimeTableCollectionItemViewModels.Remove(item);
            NotifyPropertyChanged("ModelsList");
        }

        public override void Edit(DestinationTimetableModel model)
        {
        }

        public override DestinationTimetableModel ModelBuilder(DestinationTimetable entity)
        {
            return new DestinationTimetableModel(entity);
        }
    }
}
