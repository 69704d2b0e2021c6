/*
 * Specialises product creation for sheet products by attaching a ProductSheetDetailModel whose
 * actions write code and descriptions back into the product entity. Child view models are built
 * lazily on first read and cached in their backing fields. Among them, the product group list is
 * limited to corrugated sheet materials with the stock treatment read from settings. The
 * constructor wires the sheet detail actions before it filters groups and, when only one group
 * matches, selects it. QualityId keeps the entity and the sheet detail model in step, and
 * SaveAsync drops the cached catalog view model so it is rebuilt after a successful save.
 */
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Core.ViewModels.BomScoreTypes;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;

namespace ERP.Core.ViewModels
{
    public class ProductSheetDetailProductAddViewModel : ProductAddViewModel
    {

        /// <summary>
        /// Product groups search list view model
        /// </summary>
        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;
        /// <summary>
        /// The two default where expressions are added only when the list is first created. Later
        /// reads return the cached instance, so the filters are never added twice. The list starts
        /// from the entity's current ProductGroupId.
        /// </summary>
        public override ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get {
                if (_productGroupsSearchListViewModel == null)
                {
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Model.Entity.ProductGroupId, Window);

                    // Set options
                    var corrugatedSheetTypeId = ProductGroupProductTypes.CorrugatedSheet;
                    // Both values are read once into locals. The filter expressions therefore
                    // compare against fixed values rather than calling AppSettings each time they
                    // are evaluated.
                    var treatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");
                    _productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Material.ProductTypeId == corrugatedSheetTypeId);
                    _productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.TreatmentId == treatmentId);
                }

                return _productGroupsSearchListViewModel;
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
                    // SetDescription2 is read as a delegate value when the list is first built. If
                    // the delegate is reassigned after that, the change does not reach this list.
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
                // The getter returns null while the entity is still new. SaveAsync clears the
                // field so that the next read after saving builds the catalog list with the saved
                // Id.
                if (_catalogsProductEditViewModel == null && !Model.Entity.IsNew)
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
                // A null quality is stored as null on the entity but as 0 on the sheet detail
                // model. For example, setting null leaves Entity.QualityId null and
                // ProductSheetDetailModel.QualityId 0.
                Model.ProductSheetDetailModel.QualityId = value.GetValueOrDefault();
                NotifyPropertyChanged(nameof(QualityId));
            }
        }

        #region Constructors

        /// <summary>
        ///     <see cref="ProductEditViewModel" /> constructor
        /// </summary>
        public ProductSheetDetailProductAddViewModel(ERP.Core.Interfaces.ViewModels.Lists.IEditableListViewModel<ProductModel, Product> editableListViewModel, ProductModel entityModel)
            : base(editableListViewModel, entityModel)
        {
            // The sheet detail actions and the automatic group selection happen only when the
            // model passed in has no sheet detail model. A model that already carries one keeps
            // its own actions.
            if (Model.ProductSheetDetailModel == null)
            {
                Model.ProductSheetDetailModel = new ProductSheetDetailModel();
                #region Asignar métodos de Acciones productSheetDetail

                Model.ProductSheetDetailModel.SetCode = () =>
                {
                    // The code is generated only when the DrabeRia variant is off and the model has
                    // no counter. Otherwise the code is left as it is.
                    if (!Components.CustomizedCode.IsDrabeRia() && !Model.HasCounter)
                    {
                        Model.Entity.Code = Model.ProductSheetDetailModel.GetCode(Model.Entity);
                    }
                };

                Model.ProductSheetDetailModel.SetDescription1 = () =>
                {
                    // For example, a quality description "Q", a SheetWidth of 1000 and a
                    // SheetLength of 700 give "Q 1000 x 700".
                    Model.Entity.Description1 = $"{Model.ProductSheetDetailModel.GetQualityDescription()} {Model.ProductSheetDetailModel.Entity.SheetWidth} x {Model.ProductSheetDetailModel.Entity.SheetLength}";
                    };

                Model.ProductSheetDetailModel.SetDescription2 = () =>
                {
                    Model.Entity.Description2 = Model.ProductSheetDetailModel.GetScoresString();
                };

                #endregion

                // Filter product groups to fill Group combobox

                ProductGroupsSearchListViewModel.Filter();
                // A group is selected automatically only when exactly one matches. With no match
                // or with several, ProductGroupId keeps its current value.
                if (ProductGroupsSearchListViewModel.ModelsList != null && ProductGroupsSearchListViewModel.ModelsList.Count == 1)
                {
                    ProductGroupId = ProductGroupsSearchListViewModel.ModelsList.FirstOrDefault().Entity.Id;
                }
            }
        }

        #endregion
        #region Can Commands

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Dispose of managed resources.
                if (disposing)
                {
                    ValidatorTimer.Stop();
                    // Reading ProductGroupsSearchListViewModel here builds it if it was never
                    // requested, so it may be created just to be disposed. The disposedValue guard
                    // makes a second Dispose call do nothing, including the base call.
                    ProductGroupsSearchListViewModel.Dispose();
                    QualitiesDynaSearchListViewModel.Dispose();
                }
                disposedValue = true;
                base.Dispose(disposing);
            }
        }
        /// <summary>
        /// Override save method
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            var result = await base.SaveAsync();
            // The cached catalog list is cleared only on a successful save. The change
            // notification makes bindings read the getter again.
            if (result)
            {
                // Clean catalogs list
                _catalogsProductEditViewModel = null;
                NotifyPropertyChanged(nameof(CatalogsProductEditViewModel));
            }
            return result;
        }
    }
}
