/*
 * Supports the dialog that edits an existing product group, which is loaded by Id rather than
 * handed in by the caller. The constructor loads the group with its ProductGroupProductCategories
 * before calling InitializeViewModel. Lookups for treatments, value types, requirement
 * managements, measure units, materials and product categories are read lazily and cached per
 * instance. MaterialId and CanEditWastesPopup apply the same dry-waste rule as the add dialog.
 * Saving validates the group and every category row, saves through DbContext and re-filters the
 * source list.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Model is not passed in. The constructor assigns it from the database after the base receives
    /// a null model.
    /// </summary>
    public class ProductGroupEditViewModel : BaseEditViewModel<ProductGroupModel, ERP.Database.ProductGroup>
    {
        #region Private properties

        /// <summary>
        /// Built lazily over the loaded entity's category collection, and null until first read.
        /// </summary>
        private ProductGroupsProductCategoriesInnerEditableListViewModel _productCategoriesInnerEditableListViewModel;
        /// <summary>
        /// Lookup caches. Each is filled once by its getter and kept for as long as this view model
        /// exists.
        /// </summary>
        private Dictionary<int, string> _treatmentComboItems;
        private Dictionary<int, string> _productGroupsValueTypeComboItems;
        private Dictionary<int, string> _requirementManagementComboItems;
        private Dictionary<int, string> _measureUnitComboItems;
        private Dictionary<int, string> _materialComboItems;
        private Dictionary<int, string> _productCategoryComboItems;

        #endregion

        #region Public properties

        /// <summary>
        /// The inner list of category links receives this view model's DbContext, the same context
        /// SaveAsync passes to Model.Save.
        /// </summary>
        public ProductGroupsProductCategoriesInnerEditableListViewModel ProductCategoriesInnerEditableListViewModel
        {
            get
            {
                if (_productCategoriesInnerEditableListViewModel == null)
                {
                    _productCategoriesInnerEditableListViewModel = new ProductGroupsProductCategoriesInnerEditableListViewModel(Model.Entity.ProductGroupProductCategories, Model.Entity, DbContext);
                }
                return _productCategoriesInnerEditableListViewModel;
            }
            set
            {
                // Replacing the inner list raises a notification for the property, so listeners
                // see the new instance.
                _productCategoriesInnerEditableListViewModel = value;

                NotifyPropertyChanged(nameof(ProductCategoriesInnerEditableListViewModel));
            }
        }

        /// <summary>
        /// Combo box items not marked deleted under the "ProductGroupTreatments" combo box, keyed
        /// by Id and labelled through App.Resources with NameResourceKey and Name.
        /// </summary>
        public Dictionary<int, string> TreatmentComboItems
        {
            get
            {
                if (_treatmentComboItems == null)
                {
                    // The dictionary is built before the using block disposes the model. Duplicate
                    // Ids would make ToDictionary throw.
                    using (var comboItemsModel = new ComboBoxItemModel())
                    {
                        _treatmentComboItems = comboItemsModel.GetEntities(
                                                                            x => !x.IsDeleted && x.ComboBox.Description == "ProductGroupTreatments",
                                                                            new List<string>() { "ComboBox" }
                                                                            ).ToDictionary(
                                                                                            x => x.Id,
                                                                                            x => App.Resources.GetByKey(x.NameResourceKey, x.Name) as string
                                                                                            );
                    }
                }

                return _treatmentComboItems;
            }
        }
        /// <summary>
        /// Same lookup as treatments, for the "ProductGroupsValueTypes" combo box.
        /// </summary>
        public Dictionary<int, string> ProductGroupsValueTypeComboItems
        {
            get
            {
                if (_productGroupsValueTypeComboItems == null)
                {
                    using (var comboItemsModel = new ComboBoxItemModel())
                    {
                        _productGroupsValueTypeComboItems = comboItemsModel.GetEntities(
                                                                                        x => !x.IsDeleted && x.ComboBox.Description == "ProductGroupsValueTypes",
                                                                                        new List<string>() { "ComboBox" }
                                                                                        ).ToDictionary(
                                                                                                        x => x.Id,
                                                                                                        x => App.Resources.GetByKey(x.NameResourceKey, x.Name) as string
                                                                                                        );
                    }
                }

                return _productGroupsValueTypeComboItems;
            }
        }
        /// <summary>
        /// Same lookup, for the "RequirementManagements" combo box.
        /// </summary>
        public Dictionary<int, string> RequirementManagementComboItems
        {
            get
            {
                if (_requirementManagementComboItems == null)
                {
                    using (var comboItemsModel = new ComboBoxItemModel())
                    {
                        _requirementManagementComboItems = comboItemsModel.GetEntities(
                                                                                        x => !x.IsDeleted && x.ComboBox.Description == "RequirementManagements",
                                                                                        new List<string>() { "ComboBox" }
                                                                                        ).ToDictionary(
                                                                                                        x => x.Id,
                                                                                                        x => App.Resources.GetByKey(x.NameResourceKey, x.Name) as string
                                                                                                        );
                    }
                }

                return _requirementManagementComboItems;
            }
        }

        /// <summary>
        /// Measure units not marked deleted, labelled by using each Description as a resource key.
        /// </summary>
        public Dictionary<int, string> MeasureUnitComboItems
        {
            get
            {
                if (_measureUnitComboItems == null)
                {
                    using (var comboItemsModel = new ERP.Core.Models.MeasureUnitModel())
                    {
                        _measureUnitComboItems = comboItemsModel.GetEntities(x => !x.IsDeleted).ToDictionary(
                            x => x.Id,
                            x => App.Resources.GetByKey(x.Description) as string
                        );
                    }
                }

                return _measureUnitComboItems;
            }
        }

        /// <summary>
        /// Materials not marked deleted, labelled the same way as measure units.
        /// </summary>
        public Dictionary<int, string> MaterialComboItems
        {
            get
            {
                if (_materialComboItems == null)
                {
                    using (var comboItemsModel = new ERP.Core.Models.MaterialModel())
                    {
                        _materialComboItems = comboItemsModel.GetEntities(x => !x.IsDeleted).ToDictionary(
                            x => x.Id,
                            x => App.Resources.GetByKey(x.Description) as string
                        );
                    }
                }

                return _materialComboItems;
            }
        }

        /// <summary>
        /// Product categories not marked deleted, labelled with Description as the resource key. Of
        /// the two dialogs in this document, only the edit dialog exposes this lookup.
        /// </summary>
        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                if (_productCategoryComboItems == null)
                {
                    using (var comboItemsModel = new ERP.Core.Models.ProductCategoryModel())
                    {
                        _productCategoryComboItems = comboItemsModel.GetEntities(x => !x.IsDeleted).ToDictionary(
                            x => x.Id,
                            x => App.Resources.GetByKey(x.Description) as string
                        );
                    }
                }

                return _productCategoryComboItems;
            }
        }

        /// <summary>
        /// A new material raises notifications for MaterialId and CanEditWastesPopup. If the popup
        /// is not allowed for that material, the stored waste percentages are cleared.
        /// </summary>
        public int MaterialId
        {
            get
            {
                return Model.Entity.MaterialId;
            }
            set
            {
                Model.Entity.MaterialId = value;

                NotifyPropertyChanged(nameof(MaterialId));
                NotifyPropertyChanged(nameof(CanEditWastesPopup));

                // An existing group moved to a material whose product type is outside
                // ColorAndPaintsMaterialsIds loses its waste values on the next save.
                if (!CanEditWastesPopup)
                {
                    Model.Entity.CharacterizedDryWastePercent = null;
                    Model.Entity.OriginalDryWastePercent = null;
                    Model.Entity.ReturnedDryWastePercent = null;
                }
            }
        }

        /// <summary>
        /// Reads the material's ProductTypeId from DbContext on every access. Example: MaterialId 0
        /// gives false. MaterialId 12 with ProductTypeId 4 gives true only when 4 is in
        /// Model.ColorAndPaintsMaterialsIds.
        /// </summary>
        public bool CanEditWastesPopup
        {
            get
            {
                if (MathExtensions.IsNullOrZero(MaterialId))
                {
                    return false;
                }

                var productType = DbContext.Materials.Where(x => x.Id == MaterialId).FirstOrDefault().ProductTypeId;
                return Model.ColorAndPaintsMaterialsIds.Contains(productType);
            }
        }

        #endregion

        #region Constructors

        public ProductGroupEditViewModel(IEditableListViewModel<ProductGroupModel, ERP.Database.ProductGroup> editableListViewModel, int productGroupId) : base(editableListViewModel, productGroupId, null)
        {
            // Including ProductGroupProductCategories loads the category links with the group, so
            // the inner editable list starts from the group's existing rows.
            var includes = new List<string> { "ProductGroupProductCategories" };
            Model = new ProductGroupModel(productGroupId, DbContext, includes);
            // Called only after Model is set, so initialisation works on the loaded group.
            InitializeViewModel();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Both the group and every category row must validate. An empty category list passes, and
        /// reading the inner list here builds it if needed.
        /// </summary>
        public override bool CanSave()
        {
            if (Model.Validate())
            {
                return ProductCategoriesInnerEditableListViewModel.ModelsList.All(x => x.Validate());
            }

            return false;
        }

        /// <summary>
        /// A non-null result from Model.Save means success: the source list is re-filtered and the
        /// success message is queued on the window's dispatcher. A null result queues the error
        /// message and returns false.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            var result = this.Model.Save(DbContext);

            if (result != null)
            {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });

                return true;
            }

            Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });
            return false;
        }

        /// <summary>
        /// Closes the dialog on the application's dispatcher without saving. Edits already applied
        /// to Model.Entity are not undone here.
        /// </summary>
        public override async Task CancelAsync()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() => { this.CloseDialog(); });
        }

        #endregion
    }
}
