/*
 * Specialises editing of an existing sheet product. The constructor reloads the product with its
 * related data and attaches the product's sheet detail, with its score types, from the database.
 * It then wires actions that rewrite the entity's Code, Description1 and Description2 from that
 * detail. Child view models for product groups, qualities, score types and catalogs are built
 * lazily on first read and cached. The group list is filtered to corrugated sheet materials with
 * the stock treatment. QualityId keeps the entity and sheet detail model in step, and CanDelete
 * defers to the model.
 */
using System.Data.Entity;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.ViewModels.BomScoreTypes;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;

namespace ERP.Core.ViewModels
{
    public class ProductSheetDetailProductEditViewModel : ProductEditViewModel
    {

        /// <summary>
        /// Product groups search list view model
        /// </summary>
        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;
        public override ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    // The list starts from the entity's current ProductGroupId. The two filters
                    // are added only on first creation, so repeated reads do not stack them.
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Model.Entity.ProductGroupId, Window);

                    // Set options
                    var corrugatedSheetTypeId = ProductGroupProductTypes.CorrugatedSheet;
                    // The setting is read once into a local, so the where expression compares
                    // against a fixed value rather than a method call.
                    var treatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");
                    _productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Material.ProductTypeId == corrugatedSheetTypeId);
                    _productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.TreatmentId == treatmentId);
                }

                return _productGroupsSearchListViewModel;
            }
        }

        /// <summary>
        /// Qualities search list view model
        /// </summary>
        private QualitiesDynaSearchListViewModel _qualitiesSearchListViewModel;
        public override QualitiesDynaSearchListViewModel QualitiesDynaSearchListViewModel
        {
            get
            {
                if (_qualitiesSearchListViewModel == null)
                {
                    // The list starts from the sheet detail model's QualityId, which the QualityId
                    // setter keeps aligned with the entity (0 when the entity's value is null).
                    _qualitiesSearchListViewModel = new QualitiesDynaSearchListViewModel(Model.ProductSheetDetailModel.QualityId, Window);
                }
                return _qualitiesSearchListViewModel;
            }
        }

        /// <summary>
        /// Score types search list view model
        /// </summary>
        private ProductSheetDetailScoreTypesInnerEditableListViewModel _productSheetDetailScoreTypesInnerEditableListViewModel;
        public ProductSheetDetailScoreTypesInnerEditableListViewModel ProductSheetDetailScoreTypesInnerEditableListViewModel
        {
            get
            {
                if (_productSheetDetailScoreTypesInnerEditableListViewModel == null)
                {
                    // SetDescription2 is captured as it stands on first read. Because the
                    // constructor assigns it before any caller can read this property, the list
                    // gets the description action.
                    _productSheetDetailScoreTypesInnerEditableListViewModel = new ProductSheetDetailScoreTypesInnerEditableListViewModel(
                        Model.ProductSheetDetailModel.Entity.ProductSheetDetailScoreTypes,
                        DbContext,
                        Model.ProductSheetDetailModel.SetDescription2
                    );
                }
                return _productSheetDetailScoreTypesInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Material cost catalog list view model
        /// </summary>
        private CatalogsProductEditViewModel _catalogsProductEditViewModel;
        /// <summary>
        /// Material cost catalog list view model
        /// </summary>
        public CatalogsProductEditViewModel CatalogsProductEditViewModel
        {
            get
            {
                // Unlike the add view model, this getter does not check IsNew and always builds
                // the catalog list for the loaded product's Id.
                if (_catalogsProductEditViewModel == null)
                {
                    _catalogsProductEditViewModel = new CatalogsProductEditViewModel(Model.Entity.Id);
                }
                return _catalogsProductEditViewModel;
            }
        }

        private bool disposedValue;

        /// <summary>
        /// Product quality id
        /// </summary>
        public int? QualityId
        {
            get => Model.Entity.QualityId;
            set
            {
                Model.Entity.QualityId = value;
                // GetValueOrDefault turns a null quality into 0 for the sheet detail model.
                Model.ProductSheetDetailModel.QualityId = value.GetValueOrDefault();
                NotifyPropertyChanged(nameof(QualityId));
            }
        }

        #region Constructors

        /// <summary>
        ///     <see cref="ProductEditViewModel" /> constructor
        /// </summary>
        public ProductSheetDetailProductEditViewModel(ERP.Core.Interfaces.ViewModels.Lists.IEditableListViewModel<ProductModel, Product> editableListViewModel, int productId)
            : base(editableListViewModel, productId)
        {
            // The base constructor also receives productId, and Model is then replaced with a
            // freshly loaded ProductModel. The include paths bring ProductGroup.Material, the
            // customer and supplier references and the sheet details along with the product.
            Model = new ProductModel(productId, DbContext, new System.Collections.Generic.List<string>
            {
                "ProductGroup.Material",
                "ProductCustomerReferences",
                "ProductSupplierReferences",
                "ProductSheetDetails",
            });

            // Only non-deleted rows count. The query has no ordering, so with several matching
            // rows FirstOrDefault takes whichever comes first; with none, null is passed to the
            // ProductSheetDetailModel constructor.
            var productSheetDetail = DbContext.ProductSheetDetails.Include(x => x.ProductSheetDetailScoreTypes)
                .Where(x => x.ProductId == productId && !x.IsDeleted).FirstOrDefault();
            Model.ProductSheetDetailModel = new ProductSheetDetailModel(productSheetDetail);

            #region Asignar métodos de Acciones productSheetDetail

            // Unlike the add view model, every call overwrites Code with the value GetCode builds,
            // whatever the customisation or counter state.
            Model.ProductSheetDetailModel.SetCode = () =>
            {
                Model.Entity.Code = Model.ProductSheetDetailModel.GetCode(Model.Entity);
            };

            Model.ProductSheetDetailModel.SetDescription1 = () =>
            {
                Model.Entity.Description1 = $"{Model.ProductSheetDetailModel.GetQualityDescription()} {Model.ProductSheetDetailModel.Entity.SheetWidth} x {Model.ProductSheetDetailModel.Entity.SheetLength}";
            };

            Model.ProductSheetDetailModel.SetDescription2 = () =>
            {
                Model.Entity.Description2 = Model.ProductSheetDetailModel.GetScoresString();
            };

            #endregion
        }

        #endregion
        #region Can Commands

        /// <summary>
        /// Method that checks if we can delete the entity
        /// </summary>
        public override bool CanDelete()
        {
            // Deletion is allowed exactly when the loaded model's CanDeleteProduct is true.
            return Model.CanDeleteProduct;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Dispose of managed resources.
                if (disposing)
                {
                    ValidatorTimer.Stop();
                    // Both properties are lazy getters in this class, so either list may be
                    // created here only to be disposed. The disposedValue guard makes repeated
                    // Dispose calls do nothing.
                    ProductGroupsSearchListViewModel.Dispose();
                    QualitiesDynaSearchListViewModel.Dispose();
                }
                disposedValue = true;
                base.Dispose(disposing);
            }
        }

    }
}
