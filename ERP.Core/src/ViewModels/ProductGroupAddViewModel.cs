/*
 * Supports the dialog that creates a new product group. It exposes lookup dictionaries for the
 * combo boxes, an inner editable list of the group's product categories, and save and cancel
 * behaviour. Each lookup is loaded from its own model the first time its property is read, then
 * cached for the life of this view model. Changing MaterialId re-evaluates CanEditWastesPopup and
 * clears the three dry-waste percentages when that turns false. Saving requires the group and
 * every category row to validate, then writes through the view model's DbContext and re-runs
 * Filter on the list that opened the dialog.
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
    /// Model, DbContext, Window and SourceEditableListViewModel are not declared here. This class
    /// adds the lookups, the waste-field rule and the save and cancel overrides.
    /// </summary>
    public class ProductGroupAddViewModel : BaseAddViewModel<ProductGroupModel, ERP.Database.ProductGroup>
    {
        #region Private properties

        /// <summary>
        /// Lookup caches. Each stays null until its getter first runs and is never cleared
        /// afterwards, so lookup rows added later are not seen by an open dialog.
        /// </summary>
        private Dictionary<int, string> _treatmentComboItems;
        private Dictionary<int, string> _productGroupsValueTypeComboItems;
        private Dictionary<int, string> _requirementManagementComboItems;
        private Dictionary<int, string> _measureUnitComboItems;
        private Dictionary<int, string> _materialComboItems;
        /// <summary>
        /// Created on the first read of ProductCategoriesInnerEditableListViewModel, or replaced
        /// through its setter.
        /// </summary>
        private ProductGroupsProductCategoriesInnerEditableListViewModel _productCategoriesInnerEditableListViewModel;

        #endregion

        #region Public properties

        /// <summary>
        /// Treatment options are the combo box items not marked deleted whose parent ComboBox has
        /// Description "ProductGroupTreatments". They are keyed by item Id and labelled with text
        /// from App.Resources.
        /// </summary>
        public Dictionary<int, string> TreatmentComboItems
        {
            get
            {
                if (_treatmentComboItems == null)
                {
                    // ToDictionary runs inside the using block, so the rows are read before the
                    // model is disposed. ToDictionary throws if two rows share an Id.
                    using (var comboItemsModel = new ComboBoxItemModel())
                    {
                        // The "ComboBox" include path is passed with the query. GetByKey receives
                        // NameResourceKey and the stored Name, and the as cast leaves a label null
                        // when the resource is not a string.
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
        /// Same lookup pattern as TreatmentComboItems, filtered on the "ProductGroupsValueTypes"
        /// combo box.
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
        /// Same pattern, filtered on the "RequirementManagements" combo box.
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
        /// Measure units not marked deleted. Unlike the combo box lookups, each label is looked up
        /// with the unit's Description as the only resource key.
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
        /// Wraps the entity's MaterialId so that a change can raise notifications and apply the
        /// waste-field rule.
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

                // CanEditWastesPopup depends on MaterialId, so it is notified together with it.
                NotifyPropertyChanged(nameof(MaterialId));
                NotifyPropertyChanged(nameof(CanEditWastesPopup));

                // The check runs after the new Id is stored, so it judges the new material. When
                // that material does not allow the popup, the three dry-waste percentages are
                // cleared so they are not saved with it. These assignments go straight to the
                // entity and raise no notification here.
                if (!CanEditWastesPopup)
                {
                    Model.Entity.CharacterizedDryWastePercent = null;
                    Model.Entity.OriginalDryWastePercent = null;
                    Model.Entity.ReturnedDryWastePercent = null;
                }
            }
        }

        /// <summary>
        /// True only when a material is selected and that material's ProductTypeId is in
        /// Model.ColorAndPaintsMaterialsIds. It queries DbContext on every read.
        /// </summary>
        public bool CanEditWastesPopup
        {
            get
            {
                // MaterialId 0, the default for a new entity, returns false without querying the
                // database.
                if (MathExtensions.IsNullOrZero(MaterialId))
                {
                    return false;
                }

                // Example: MaterialId 5 whose ProductTypeId is 3 gives true only if 3 is in
                // ColorAndPaintsMaterialsIds.
                var productType = DbContext.Materials.Where(x => x.Id == MaterialId).FirstOrDefault().ProductTypeId;
                return Model.ColorAndPaintsMaterialsIds.Contains(productType);
            }
        }

        /// <summary>
        /// Editable list of the group's category links. It is built over the entity's own
        /// ProductGroupProductCategories collection, the entity itself and this view model's
        /// DbContext.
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
                _productCategoriesInnerEditableListViewModel = value;
                NotifyPropertyChanged(nameof(ProductCategoriesInnerEditableListViewModel));
            }
        }

        #endregion

        #region Constructors

        public ProductGroupAddViewModel(IEditableListViewModel<ProductGroupModel, ERP.Database.ProductGroup> editableListViewModel, ProductGroupModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The group must validate, and then every category row must validate. An empty category
        /// list passes because All returns true. Reading the inner list here builds it if it does
        /// not exist yet.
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
        /// Model.Save returns null on failure, and any other result counts as success.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            var result = this.Model.Save(DbContext);

            if (result != null)
            {
                // Re-runs Filter on the list that opened this dialog before the success message is
                // queued.
                SourceEditableListViewModel.Filter();
                // Window.Enqueue is called through Window.Dispatcher, so it runs on the window's
                // thread whichever thread SaveAsync is on.
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });

                return true;
            }

            // On failure the source list is not re-filtered and false is returned.
            Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });
            return false;
        }

        /// <summary>
        /// Closes the dialog through the application's dispatcher. This method saves nothing.
        /// </summary>
        public override async Task CancelAsync()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() => { this.CloseDialog(); });
        }

        #endregion
    }
}
