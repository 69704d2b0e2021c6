using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.QualityCatalogRows.QualityCatalogQualityRows;
using ERP.Database;
using Humanizer;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.QualityCatalogRows.QualityCatalogQualityRowQuantities
{
    /// <summary>
    /// Edit view model for one quantity lot of a quality catalog row. Changes act directly on the
    /// tracked entity, so saving only refreshes the owning grid and persistence is left to the
    /// owner's context.
    /// </summary>
    public class QualityCatalogQualityRowQuantityEditViewModel : BaseEditViewModel<QualityCatalogQualityRowQuantityModel, QualityCatalogQualityRowQuantity>
    {
        /// <summary>
        /// Initializes a new instance of the class <see cref="QualityCatalogQualityRowQuantityEditViewModel"/>
        /// </summary>
        /// <param name="editableListViewModel">The owner editable list view model</param>
        /// <param name="model">The element model</param>
        public QualityCatalogQualityRowQuantityEditViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<QualityCatalogQualityRowQuantityModel, QualityCatalogQualityRowQuantity> editableListViewModel, QualityCatalogQualityRowQuantityModel model)
            : base(editableListViewModel, model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the class <see cref="QualityCatalogQualityRowQuantityEditViewModel"/>
        /// </summary>
        /// <param name="innerEditableListViewModel">The owner inner editable list view model</param>
        /// <param name="model">The element model</param>
        public QualityCatalogQualityRowQuantityEditViewModel(BaseInnerEditableListViewModel<QualityCatalogQualityRowQuantityModel, QualityCatalogQualityRowQuantity> innerEditableListViewModel, QualityCatalogQualityRowQuantityModel model)
            : base(innerEditableListViewModel, model)
        {
            // Only the inner-list constructor initializes the view model; the other overload
            // relies on the base alone.
            InitializeViewModel();
        }

        /// <summary>
        /// Saves this instance
        /// </summary>
        /// <returns>A task representing an asynchronous operation, with success value as result</returns>
        public override async Task<bool> SaveAsync()
        {
            // Notifica a lista da grid de edição
            (SourceInnerEditableListViewModel as QualityCatalogQualityRows.QualityCatalogQualityRowQuantitiesInnerEditableListViewModel).NotifyPropertyChanged("ModelsList");

            // Nothing is written to the database here; the lot stays pending in the shared context
            // until the owner saves.
            return true;
        }

        /// <summary>
        /// Cancels this edit operation
        /// </summary>
        /// <returns>A task representing an asynchronous operation</returns>
        public override async Task CancelAsync()
        {
        }

        /// <summary>
        /// Removes the lot from the father collection and, when the context tracks it, marks it for
        /// deletion so the owner's save deletes the row.
        /// </summary>
        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);

            // A lot added in this session but never attached is Detached, and removing it from the
            // set would not be valid, so only tracked lots are removed there.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.QualityCatalogQualityRowQuantities.Remove(Model.Entity);
            }

            // ModelsList is rebuilt on every read, so this notification is what makes the grid
            // drop the removed lot.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
