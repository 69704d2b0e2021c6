/*
 * Keeps a product's alternative stereo definitions in step in three places: the parent entity
 * collection passed in, the database context, and a list of row view models. The row list is built
 * lazily from ModelsList on the first read of its property. Each row gets this list's window,
 * context and the list itself. Add and Delete change the parent collection first, then the row
 * list, and then raise a change for ModelsList so bindings refresh.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.AlternativeStereoDefinitions
{
    /// <summary>
    /// List of the alternative stereo definitions of a product's stereo definition. Each row is
    /// wrapped in an item view model that shares this list's window and context.
    /// </summary>
    public class AlternativeStereoDefinitionsInnerEditableListViewModel : BaseInnerEditableListViewModel<AlternativeStereoDefinitionModel, AlternativeStereoDefinition>
    {
        private ProductModel _productModel;
        public ProductModel ProductModel { get { return _productModel; } set { _productModel = value; NotifyPropertyChanged(nameof(ProductModel)); } }

        private ObservableCollection<AlternativeStereoDefinitionsCollectionItemViewModel> _alternativeStereoDefinitionsCollectionItemViewModels;
        public ObservableCollection<AlternativeStereoDefinitionsCollectionItemViewModel> AlternativeStereoDefinitionsCollectionItemViewModels
        {
            get
            {
                // The list is built only once. After that, Add and Delete update it by hand
                // instead of rebuilding it.
                if (_alternativeStereoDefinitionsCollectionItemViewModels == null)
                {
                    _alternativeStereoDefinitionsCollectionItemViewModels =
                        new ObservableCollection<AlternativeStereoDefinitionsCollectionItemViewModel>(
                            ModelsList.Select(x => new AlternativeStereoDefinitionsCollectionItemViewModel(x, Window, DbContext, this)));
                }

                return _alternativeStereoDefinitionsCollectionItemViewModels;
            }
        }

        public AlternativeStereoDefinitionsInnerEditableListViewModel(ProductModel productModel, ObservableCollection<AlternativeStereoDefinition> fatherCollection, ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext)
        {
            // Add reads ProductModel.StereoDefinitionModel, so both must be set before any row is
            // added.
            ProductModel = productModel;
        }

        /// <summary>
        /// A new row belongs to the product's stereo definition; its alternative is chosen in the row.
        /// </summary>
        public override void Add(object param)
        {
            var stereoDefinition = ProductModel.StereoDefinitionModel.Entity;
            // Both the foreign key and the navigation property are set, so the new row refers to
            // the stereo definition by id and by reference.
            var entity = new AlternativeStereoDefinition { StereoDefinitionId = stereoDefinition.Id, StereoDefinition = stereoDefinition };
            var item = new AlternativeStereoDefinitionModel(entity);
            FatherCollection.Add(entity);

            // This checks the field, not the property, so an unread row list is not built here.
            // When it is built later from ModelsList, the new row is not added a second time.
            if (_alternativeStereoDefinitionsCollectionItemViewModels != null)
            {
                AlternativeStereoDefinitionsCollectionItemViewModels.Add(new AlternativeStereoDefinitionsCollectionItemViewModel(item, Window, DbContext, this));
            }

            NotifyPropertyChanged(nameof(ModelsList));
        }

        /// <summary>
        /// The row leaves the parent collection; a tracked entity is also removed from the set, so
        /// it gets deleted on save.
        /// </summary>
        public override void Delete(AlternativeStereoDefinitionModel model)
        {
            FatherCollection.Remove(model.Entity);

            if (DbContext.Entry(model.Entity).State != EntityState.Detached)
            {
                DbContext.Set<AlternativeStereoDefinition>().Remove(model.Entity);
            }

            // Rows are matched to the model by reference. Reading the property here builds the row
            // list if it was never read.
            var item = AlternativeStereoDefinitionsCollectionItemViewModels.FirstOrDefault(x => x.Model == model);
            if (item != null)
                AlternativeStereoDefinitionsCollectionItemViewModels.Remove(item);
            NotifyPropertyChanged(nameof(ModelsList));
        }

        public override void Edit(AlternativeStereoDefinitionModel model) { }

        public override AlternativeStereoDefinitionModel ModelBuilder(AlternativeStereoDefinition entity)
        {
            return new AlternativeStereoDefinitionModel(entity);
        }
    }
}
