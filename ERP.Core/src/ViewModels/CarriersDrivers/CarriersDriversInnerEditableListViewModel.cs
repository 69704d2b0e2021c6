/*
 * Edits one carrier's drivers as an inner list. The entities live in the father collection passed
 * in, and each model is wrapped in an item view model that shares this view model's window and
 * database context. Add and Delete change the father collection and the wrapper list, and Delete
 * also changes the context. Both then raise ModelsList.
 */
using ERP.Core.Factories;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.CarriersDrivers
{
    public class CarriersDriversInnerEditableListViewModel : BaseInnerEditableListViewModel<CarrierDriverModel, CarrierDriver>
    {
        private CarrierModel _carrierModel;

        private ObservableCollection<CarriersDriversCollectionItemViewModel> _carriersDriversCollectionItemViewModels;

        public CarrierModel CarrierModel
        {
            get { return _carrierModel; }
            set
            {
                _carrierModel = value;
                NotifyPropertyChanged("CarrierModel");
            }
        }

        public ObservableCollection<CarriersDriversCollectionItemViewModel> CarriersDriversCollectionItemViewModels
        {
            get
            {
                // Wrappers are built from ModelsList on the first read only, and later changes
                // reach them only through Add and Delete.
                if (_carriersDriversCollectionItemViewModels == null)
                {
                    _carriersDriversCollectionItemViewModels = new ObservableCollection<CarriersDriversCollectionItemViewModel>(
                        ModelsList.Select(x => new CarriersDriversCollectionItemViewModel(x, Window, DbContext, this)));
                }
                return _carriersDriversCollectionItemViewModels;
            }
        }

        public CarriersDriversInnerEditableListViewModel(CarrierModel carrierModel, ObservableCollection<CarrierDriver> fatherCollection, ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext)
        {
            CarrierModel = carrierModel;
        }

        public override void Add(object param)
        {
            CarrierDriver entity = new CarrierDriver();
            CarrierDriverModel model = new CarrierDriverModel(entity);

            FatherCollection.Add(entity);

            // A new wrapper is added only to a wrapper list that already exists. Reading the
            // property here would build that list first.
            if (_carriersDriversCollectionItemViewModels != null)
            {
                CarriersDriversCollectionItemViewModels.Add(new CarriersDriversCollectionItemViewModel(model, Window, DbContext, this));
            }

            NotifyPropertyChanged("ModelsList");
        }

        public override void Delete(CarrierDriverModel model)
        {
            FatherCollection.Remove(model.Entity);
            // Only an entity the context tracks is removed through CarriersDrivers. A detached
            // entity is only taken out of the father collection.
            if (DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                DbContext.CarriersDrivers.Remove(model.Entity);
            }
            // Reading the property builds the wrappers if needed, and First throws when no wrapper
            // holds this model.
            CarriersDriversCollectionItemViewModels.Remove(CarriersDriversCollectionItemViewModels.First(x => x.Model == model));
            NotifyPropertyChanged("ModelsList");
        }

        public override void Edit(CarrierDriverModel model)
        {
        }

        public override CarrierDriverModel ModelBuilder(CarrierDriver entity)
        {
            return new CarrierDriverModel(entity);
        }
    }
}
