/*
 * Add view model for one quantity step of a quality catalog quality row. Saving attaches the
 * entity to the parent row's in-memory collection and asks the inner list to refresh its
 * ModelsList. Nothing is written to the database here.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels.QualityCatalogRows.QualityCatalogQualityRows;
using ERP.Database;
using System;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.QualityCatalogRows.QualityCatalogQualityRowQuantities
{
    public class QualityCatalogQualityRowQuantityAddViewModel : BaseAddViewModel<QualityCatalogQualityRowQuantityModel, QualityCatalogQualityRowQuantity>
    {
        public QualityCatalogQualityRowQuantityAddViewModel(IEditableListViewModel<QualityCatalogQualityRowQuantityModel, QualityCatalogQualityRowQuantity> editableListViewModel, QualityCatalogQualityRowQuantityModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public QualityCatalogQualityRowQuantityAddViewModel(BaseInnerEditableListViewModel<QualityCatalogQualityRowQuantityModel, QualityCatalogQualityRowQuantity> innerEditableListViewModel, QualityCatalogQualityRowQuantityModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Cancelling has nothing to undo, because the entity only joins the parent collection when
        /// it is saved.
        /// </summary>
        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // The Contains check stops a second save of the same entity from adding it to the
            // parent collection twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            (SourceInnerEditableListViewModel as QualityCatalogQualityRowQuantitiesInnerEditableListViewModel).NotifyPropertyChanged("ModelsList");

            // Always reports success, because no validation happens before the entity is attached.
            return true;
        }
    }
}
