/*
 * Shows a quality catalog's minimum-quantity rows as an inline list over the parent entity's
 * collection (FatherCollection). Each row is wrapped in a collection item view model that gets the
 * window, the context and this list. Add and Delete change FatherCollection, the wrapper
 * collection and, for deletes, the DbContext, then raise change notifications so bound views
 * refresh.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Core.ViewModels.QualityCatalogRows;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class QualityCatalogMinimumQuantitiesInnerEditableListViewModel : BaseInnerEditableListViewModel<QualityCatalogMinimumQuantityModel, QualityCatalogMinimumQuantity>
    {
        /// <summary>
        /// The wrappers are built lazily from ModelsList on first read and are then kept in step by
        /// Add and Delete.
        /// </summary>
        public ObservableCollection<QualityCatalogMinimumQuantitysCollectionItemViewModel> QualityCatalogMinimumQuantitysCollectionItemViewModels
        {
            get
            {
                if (_qualityCatalogMinimumQuantitysCollectionItemViewModel == null)
                {
                    _qualityCatalogMinimumQuantitysCollectionItemViewModel = new ObservableCollection<QualityCatalogMinimumQuantitysCollectionItemViewModel>(
                            ModelsList
                            .Select(x => new QualityCatalogMinimumQuantitysCollectionItemViewModel(x, Window, DbContext, this))
                        );
                }

                return _qualityCatalogMinimumQuantitysCollectionItemViewModel;
            }
        }
        private ObservableCollection<QualityCatalogMinimumQuantitysCollectionItemViewModel> _qualityCatalogMinimumQuantitysCollectionItemViewModel;

        public QualityCatalogMinimumQuantitiesInnerEditableListViewModel(ObservableCollection<QualityCatalogMinimumQuantity> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        #region Methods
        public override QualityCatalogMinimumQuantityModel ModelBuilder(QualityCatalogMinimumQuantity entity)
        {
            return new QualityCatalogMinimumQuantityModel(entity);
        }

        public override void Add(object param)
        {
            var x = new QualityCatalogMinimumQuantity();
            var model = new QualityCatalogMinimumQuantityModel(x);
            FatherCollection.Add(x);

            // If the wrappers have not been built yet, nothing is added here; the getter builds
            // them later from ModelsList.
            if (_qualityCatalogMinimumQuantitysCollectionItemViewModel != null)
            {
                QualityCatalogMinimumQuantitysCollectionItemViewModels.Add(new QualityCatalogMinimumQuantitysCollectionItemViewModel(model, Window, DbContext, this));
            }
            NotifyPropertyChanged("ModelsList");
        }

        public override void Delete(QualityCatalogMinimumQuantityModel model)
        {
            FatherCollection.Remove(model.Entity);

            // Only entities the context tracks are removed from the DbSet, since EF6's
            // DbSet.Remove throws for a detached entity.
            if (DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                DbContext.QualityCatalogMinimumQuantities.Remove(model.Entity);
            }

            // Reading the property builds the wrapper collection first if needed. The wrapper is
            // found by reference equality on its Model.
            QualityCatalogMinimumQuantitysCollectionItemViewModels.Remove(QualityCatalogMinimumQuantitysCollectionItemViewModels.First(x => x.Model == model));
            NotifyPropertyChanged("ModelsList");
            NotifyPropertyChanged("QualityCatalogMinimumQuantitysCollectionItemViewModels");
        }

        /// <summary>
        /// Edit does nothing in this list.
        /// </summary>
        public override void Edit(QualityCatalogMinimumQuantityModel model) { }
        #endregion
    }
}
