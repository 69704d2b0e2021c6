/*
 * Builds, on first read, the lookup search lists and combo-box dictionaries for the BOM edit
 * screen, then keeps each one in a backing field so later reads reuse it. The production-quality
 * and request-quality search lists restrict each other: choosing a quality in one clears and
 * rebuilds the other's default filters by flute and first paper, and prototypes are kept out of
 * both. A change of the chosen box style also rebuilds the production-quality filters. Each combo
 * dictionary runs its database query once, through a model that is disposed right after.
 * _loadSheetSizeFromTool copies a sheet size from a routing cutter's tool and sets whether the
 * user may edit the sheet size.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Core.ViewModels.ProductLines;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Core.ViewModels.FefcoBoxes;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.Models;
using ERP.Database.Authentication;
using MongoDB.Driver;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using ERP.Domain.Helpers;
using static System.Windows.Input.Mouse;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Class BomEditViewModel.
    /// </summary>
    /// <seealso cref="ERP.Core.ViewModels.BaseEditViewModel&lt;ERP.Core.Models.BomModel, ERP.Database.Bom&gt;" />
    public partial class BomEditViewModel : BaseEditViewModel<BomModel, Bom>
    {
        /// <summary>
        /// Gets or sets the production qualities search list view model.
        /// </summary>
        /// <value>The production qualities search list view model.</value>
        public QualitiesDynaSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            // Created on first read and cached in the field. The field is assigned before the
            // request list is read, so the request list's own getter, which reads this property
            // back, gets this instance and the two getters do not call each other forever.
            get
            {
                if (_productionQualitiesSearchListViewModel is null)
                {
                    // The initial selection is the BOM detail's production quality id, or 0 when
                    // the entity or its detail is null.
                    _productionQualitiesSearchListViewModel = new QualitiesDynaSearchListViewModel(Model.Entity?.BomDetail?.ProductionQualityId ?? 0, Window);
                    _productionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                    _productionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.QualityType != (int)QualityItemType.Prototype);
                    // The lambda captures the request list property itself, not a copied flute id.
                    _productionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.FluteId == RequestQualitiesSearchListViewModel.SelectedModel.FluteId);
                    // The first-paper filter is built from the request list's current selection
                    // when this list is created. It does not change until the selection callback
                    // of the request list rebuilds the filters.
                    _productionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(_getHasEqualFirstPaperWhereExpression(RequestQualitiesSearchListViewModel.SelectedModel));
                    // The comparison item is set to the same request selection that the flute and
                    // paper filters use.
                    _productionQualitiesSearchListViewModel.CompareQualityItem = RequestQualitiesSearchListViewModel.SelectedModel;
                    // When a production quality is chosen, the request list is rebuilt to match
                    // it. With a non-null, non-Generic choice, the request list is narrowed to the
                    // same flute and first paper and compares against the choice. With no choice
                    // or a Generic one, only the request-quality and prototype filters stay and
                    // the comparison item is cleared. Both branches call CheckForPrototype.
                    _productionQualitiesSearchListViewModel.OnSelectedModelChanged = (qualityItem) =>
                    {
                        // Clearing first stops filters from earlier selections staying in the
                        // list. Because of the clear, the IsRequestedQuality filter has to be
                        // added again.
                        RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Clear();
                        RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsRequestedQuality);
                        // A null selection or a Generic quality skips the flute and paper
                        // narrowing, so the request list is then filtered only by the
                        // request-quality flag and by prototype exclusion.
                        if (qualityItem != null && qualityItem.QualityType != (int)QualityItemType.Generic)
                        {
                            RequestQualitiesSearchListViewModel.CompareQualityItem = qualityItem;
                            // qualityItem is captured by the closure, so this filter holds the
                            // flute of this selection and not a later one.
                            RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.FluteId == qualityItem.FluteId);
                            RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(_getHasEqualFirstPaperWhereExpression(qualityItem));
                            CheckForPrototype();
                        }
                        else
                        {
                            RequestQualitiesSearchListViewModel.CompareQualityItem = null;
                            CheckForPrototype();
                        }

                        // Added after either branch, so prototypes stay out of the request list
                        // whichever path ran.
                        RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.QualityType != (int)QualityItemType.Prototype);
                    };
                    // Adding new qualities from this lookup is turned off.
                    _productionQualitiesSearchListViewModel.CanAddPermission = false;
                }
                return _productionQualitiesSearchListViewModel;
            }
            // Storing null here makes the next read rebuild the list from the current request
            // selection. Storing an instance skips the filter setup in the getter.
            set
            {
                _productionQualitiesSearchListViewModel = value;
                NotifyPropertyChanged("ProductionQualitiesSearchListViewModel");
            }
        }

        /// <summary>
        /// Gets the production quality code.
        /// </summary>
        /// <value>The production quality code.</value>
        public string ProductionQualityCode
        {
            get
            {
                // Falls back to an empty string when no production quality is loaded. The quality
                // products filter compares finished-good product codes against this value.
                return Model.ProductionQualityAsync?.Code ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the quality products dyna search list view model.
        /// </summary>
        /// <value>The quality products dyna search list view model.</value>
        public ProductsDynaSearchListViewModel QualityProductsDynaSearchListViewModel
        {
            get
            {
                // Created on first read and cached, like the quality lists.
                if (_qualityProductsDynaSearchListViewModel is null)
                {
                    // The initial selection is the production quality product id of the BOM
                    // detail, or 0 when there is none.
                    _qualityProductsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity?.BomDetail?.ProductionQualityProductId ?? 0, Window, true);
                    // && binds tighter than ||, so a product matches in two cases. One is a
                    // folding carton type (plain, printed or processed) whose QualityId equals the
                    // BOM's production quality id. The other is a finished good whose ProductCode
                    // equals ProductionQualityCode. For example, a finished good whose code equals
                    // that quality code matches whatever its QualityId is.
                    _qualityProductsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => (x.ProductTypeId == ProductGroupProductTypes.FoldingCarton || x.ProductTypeId == ProductGroupProductTypes.PrintedFoldingCarton || x.ProductTypeId == ProductGroupProductTypes.ProcessedFoldingCarton) && x.QualityId == Model.Entity.BomDetail.ProductionQualityId || (x.ProductTypeId == ProductGroupProductTypes.FinishedGood && x.ProductCode == ProductionQualityCode));
                    _qualityProductsDynaSearchListViewModel.CanAddPermission = true;
                    // Replaces the standard add action. It opens the BOM add window with a new,
                    // empty BOM, and the callback given to OpenWindow may then select that BOM's
                    // product in this list.
                    _qualityProductsDynaSearchListViewModel.CustomAddFunction = () =>
                    {
                        using (var bom = new BomModel(new Bom()))
                        {
                            WindowsManager.OpenWindow(BomsViewListViewModel.GetAddWindow(null, bom, false), "Boms.BomAdd.Title.Label", () =>
                            {
                                // The callback selects the product only if the product id is
                                // neither null nor 0 and the search context finds it as one of the
                                // three folding carton types. A finished-good product is not
                                // selected here, even though the list filter allows finished
                                // goods.
                                if (!((int?)bom.Entity.ProductId).IsNullOrZero() && _qualityProductsDynaSearchListViewModel.SearchDbContext.Set<ProductDynaSearchItem>().Where(x => x.Id == bom.Entity.ProductId).Where(x => x.ProductTypeId == ProductGroupProductTypes.FoldingCarton || x.ProductTypeId == ProductGroupProductTypes.PrintedFoldingCarton || x.ProductTypeId == ProductGroupProductTypes.ProcessedFoldingCarton).Any())
                                {
                                    _qualityProductsDynaSearchListViewModel.SetSelectedModel(bom.Entity.ProductId);
                                }
                            });
                        }
                    };
                }
                return _qualityProductsDynaSearchListViewModel;
            }
            set
            {
                _qualityProductsDynaSearchListViewModel = value;
                NotifyPropertyChanged("QualityProductsDynaSearchListViewModel");
            }
        }

        /// <summary>
        /// Gets or sets the request qualities search list view model.
        /// </summary>
        /// <value>The request qualities search list view model.</value>
        public QualitiesDynaSearchListViewModel RequestQualitiesSearchListViewModel
        {
            get
            {
                // Mirrors the production list. It is built on first read, and its field is
                // assigned before the production list is read so that the two getters end.
                if (_requestQualitiesSearchListViewModel is null)
                {
                    // The initial selection is the request quality id of the BOM detail, or 0 when
                    // the entity or its detail is null.
                    _requestQualitiesSearchListViewModel = new QualitiesDynaSearchListViewModel(Model.Entity?.BomDetail?.RequestQualityId ?? 0, Window);
                    _requestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsRequestedQuality);
                    _requestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.QualityType != (int)QualityItemType.Prototype);
                    _requestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.FluteId == ProductionQualitiesSearchListViewModel.SelectedModel.FluteId);
                    // The first-paper filter is taken from the production list's current selection
                    // when this list is first built.
                    _requestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(_getHasEqualFirstPaperWhereExpression(ProductionQualitiesSearchListViewModel.SelectedModel));
                    _requestQualitiesSearchListViewModel.CompareQualityItem = ProductionQualitiesSearchListViewModel.SelectedModel;
                    // When a request quality is chosen, the production list is rebuilt in the same
                    // way. It is always filtered by the production flag and by prototype
                    // exclusion, and it is narrowed to the same flute and first paper only for a
                    // non-null, non-Generic choice.
                    _requestQualitiesSearchListViewModel.OnSelectedModelChanged = (qualityItem) =>
                    {
                        // Clearing removes filters from earlier selections, so the
                        // IsProductionQuality filter is added again right after.
                        ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Clear();
                        ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                        if (qualityItem != null && qualityItem.QualityType != (int)QualityItemType.Generic)
                        {
                            ProductionQualitiesSearchListViewModel.CompareQualityItem = qualityItem;
                            ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.FluteId == qualityItem.FluteId);
                            ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(_getHasEqualFirstPaperWhereExpression(qualityItem));
                            CheckForPrototype();
                        }
                        else
                        {
                            ProductionQualitiesSearchListViewModel.CompareQualityItem = null;
                            CheckForPrototype();
                        }

                        // Added after both branches, so prototypes stay out of the production
                        // list.
                        ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.QualityType != (int)QualityItemType.Prototype);
                    };
                    _requestQualitiesSearchListViewModel.CanAddPermission = false;
                }
                return _requestQualitiesSearchListViewModel;
            }
            set
            {
                _requestQualitiesSearchListViewModel = value;
                NotifyPropertyChanged("RequestQualitiesSearchListViewModel");
            }
        }

        /// <summary>
        /// Reacts only to SelectedModel changes and ignores every other property name. Unlike the
        /// quality selection callbacks, neither branch adds a first-paper filter or calls
        /// CheckForPrototype.
        /// </summary>
        void OnFefcoBoxPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedModel")
            {
                if (FefcoBoxesSearchListViewModel.SelectedModel != null)
                {
                    // With a box style chosen, the production lookup is narrowed to the request
                    // quality's flute. The IsProductionQuality and prototype filters are re-added
                    // after Clear.
                    ProductionQualitiesSearchListViewModel.CompareQualityItem = RequestQualitiesSearchListViewModel.SelectedModel;
                    ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Clear();
                    ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                    ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.QualityType != (int)QualityItemType.Prototype);
                    ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.FluteId == RequestQualitiesSearchListViewModel.SelectedModel.FluteId);
                }
                else
                {
                    // Clearing the box style drops the other filters and the comparison item;
                    // the IsProductionQuality and prototype filters are re-added.
                    ProductionQualitiesSearchListViewModel.CompareQualityItem = null;
                    ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Clear();
                    ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                    ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.QualityType != (int)QualityItemType.Prototype);
                }
            }

        }

        /// <summary>
        /// Gets or sets the fefco box search list view model.
        /// </summary>
        /// <value>The Fefco Boxes search list view model.</value>
        public FefcoBoxesDynaSearchListViewModel FefcoBoxesSearchListViewModel
        {
            get
            {
                if (_fefcoBoxesSearchListViewModel is null)
                {
                    // The initial selection is the detail's box id, or 0 when the BOM has no
                    // detail. Adding new boxes from this lookup is turned off.
                    _fefcoBoxesSearchListViewModel = new FefcoBoxesDynaSearchListViewModel(Model.Entity.BomDetail?.FefcoBoxId ?? 0, Window);
                    _fefcoBoxesSearchListViewModel.CanAddPermission = false;
                }
                return _fefcoBoxesSearchListViewModel;
            }
            // The setter stores the instance and raises no change notification.
            set
            {
                _fefcoBoxesSearchListViewModel = value;
            }
        }



        /// <summary>
        /// Finds the first routing in the grid that has any cutters and takes the product of its
        /// first cutter. The first tool of that product that is not deleted supplies the sheet
        /// size. For example, gross sizes of 1200 and 800 give SheetWidth 1200 and SheetLength 800,
        /// and editing of the sheet size is turned off. When either size is null or 0, or no
        /// routing, cutter, product or tool is found, editing is turned on and the current sheet
        /// values are left as they are.
        /// </summary>
        void _loadSheetSizeFromTool()
        {
            // If the grid collection is null, the null-conditional makes bomRouting null, and the
            // method falls through to enable editing.
            var bomRouting = Model.BomRoutingModelsInGrid?.FirstOrDefault(x => x.BomRoutingsCutters != null && x.BomRoutingsCutters.Any());
            if (bomRouting != null)
            {
                var cutter = bomRouting.BomRoutingsCutters.FirstOrDefault();
                if (cutter != null && cutter.Entity != null && cutter.Entity.Product != null)
                {
                    BomDetail theBomDetail = Model.BomDetailModel.Entity;
                    var theProduct = cutter.Entity.Product;
                    // Tools marked deleted are skipped. Only the first remaining tool is checked,
                    // even if a later one has both sizes.
                    var theTool = theProduct.Tools.FirstOrDefault(x => !x.IsDeleted);
                    if (theTool != null)
                    {
                        // Both gross sizes must have a value other than 0. A tool with only one
                        // size counts as having no size.
                        if (theTool.SheetGrossSize1.HasValue && theTool.SheetGrossSize1.Value != 0)
                        {
                            if (theTool.SheetGrossSize2.HasValue && theTool.SheetGrossSize2.Value != 0)
                            {
                                theBomDetail.SheetWidth = theTool.SheetGrossSize1.Value;
                                theBomDetail.SheetLength = theTool.SheetGrossSize2.Value;
                                // Raises notifications for both fields, so bindings to the BOM
                                // detail refresh after the two assignments.
                                theBomDetail.NotifyPropertyChanged(nameof(theBomDetail.SheetWidth));
                                theBomDetail.NotifyPropertyChanged(nameof(theBomDetail.SheetLength));
                                Model.BomDetailModel.SheetSizeIsEnabled = false;
                                // The early return keeps the line below from enabling editing
                                // again once a tool size has been applied.
                                return;
                            }
                        }
                    }
                }
            }
            // Every path that did not apply a complete tool size reaches this line.
            Model.BomDetailModel.SheetSizeIsEnabled = true;
        }

        /// <summary>
        /// Gets or sets the pallet types search list view model.
        /// </summary>
        /// <value>The pallet types search list view model.</value>
        public PalletTypesSearchListViewModel PalletTypesSearchListViewModel
        {
            get
            {
                // Created on first read and cached.
                if (_palletTypesSearchListViewModel is null)
                {
                    // The initial selection is the pallet type of the selected routing, or 0 when
                    // no routing or pallet type is set.
                    _palletTypesSearchListViewModel = new PalletTypesSearchListViewModel(SelectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting?.PalletTypeId ?? 0, Window);
                    // Pallet types marked as coming from a supplier are left out. This list takes
                    // its filter through the paginator's query builder, not through
                    // DefaultWhereExpressions.
                    _palletTypesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsFromSupplier);
                    _palletTypesSearchListViewModel.isAddEnabled = true;
                }
                return _palletTypesSearchListViewModel;
            }
            set
            {
                _palletTypesSearchListViewModel = value;
                NotifyPropertyChanged("PalletTypesSearchListViewModel");
            }
        }

        /// <summary>
        /// Gets the product categories search list view model.
        /// </summary>
        /// <value>The product categories search list view model.</value>
        public ProductCategoriesDynaSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                // Built only once. This property has no setter, so the category filter is fixed
                // when the list is first built.
                if (_productCategoriesSearchListViewModel == null)
                {
                    // A null ProductCategoryId becomes 0. Model.Entity.BomDetail is dereferenced
                    // without a null check here.
                    _productCategoriesSearchListViewModel = new ProductCategoriesDynaSearchListViewModel(Model.Entity.BomDetail.ProductCategoryId ?? 0, Window);

                    int fgProductTypeId = ProductGroupProductTypes.FinishedGood;
                    // Collects the category ids of links that are not deleted and whose group
                    // material has the finished-good product type. ToList runs the query right
                    // away, so the filter below uses the ids as they were when the list was built.
                    var FinishedGoodProductCategoriesIds = DbContext.ProductGroupsProductCategories.Where(x => x.ProductGroup.Material.ProductTypeId == fgProductTypeId && !x.IsDeleted).Select(x => x.ProductCategoryId).ToList();
                    // When no category is linked to finished goods, no filter is added, so the
                    // lookup shows every category and not an empty list.
                    if (FinishedGoodProductCategoriesIds.Any())
                    {
                        _productCategoriesSearchListViewModel.DefaultWhereExpressions.Add(x => FinishedGoodProductCategoriesIds.Contains(x.Id));
                    }

                    _productCategoriesSearchListViewModel.CanAddPermission = false;
                }
                return _productCategoriesSearchListViewModel;
            }
        }

        /// <summary>
        /// Gets the product lines dyna search list.
        /// </summary>
        /// <value>The product lines dyna search list.</value>
        public ProductLinesDynaSearchListViewModel ProductLinesDynaSearchList
        {
            get
            {
                if (_productLinesDynaSearchList == null)
                {
                    // Has no filters. A null product line id becomes 0. Adding new product lines
                    // from this lookup is turned off.
                    _productLinesDynaSearchList = new ProductLinesDynaSearchListViewModel(Model.Entity.BomDetail.ProductLineId ?? 0, Window);
                    _productLinesDynaSearchList.CanAddPermission = false;
                }
                return _productLinesDynaSearchList;
            }
        }

        /// <summary>
        /// Gets the invoice customers search list.
        /// </summary>
        /// <value>The invoice customers search list.</value>
        public CustomersSearchListViewModel InvoiceCustomersSearchList
        {
            get
            {
                if (_invoiceCustomersSearchList == null)
                {
                    // Starts on the BOM's invoice customer, or 0 when none is set.
                    // CanAddPermission is not changed here.
                    _invoiceCustomersSearchList = new CustomersSearchListViewModel(Model.Entity.InvoiceCustomerId ?? 0, Window);
                }
                return _invoiceCustomersSearchList;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is tray assembly.
        /// </summary>
        /// <value><c>true</c> if this instance is tray assembly; otherwise, <c>false</c>.</value>
        public bool IsTrayAssembly
        {
            get
            {
                // Read straight from the static helper on every access. This property raises no
                // change notification itself.
                return TrayAssemblyHelper.IsTrayAssembly;
            }
        }

        /// <summary>
        /// Gets the standard label types combo items.
        /// </summary>
        /// <value>The standard label types combo items.</value>
        public Dictionary<string, string> StandardLabelTypesComboItems
        {
            get
            {
                // Loaded on the first read only. Combo items added or deleted later are not shown
                // until the field is null again.
                if (_standardLabelTypesComboItems == null)
                {

                    using (var modelComboxBox = new ComboBoxItemModel())
                    {
                        // Picks the items that are not deleted and belong to the combo box
                        // described as "StandardLabelTypes". Key and value are both the item Name,
                        // so the bound value is the name itself. ToDictionary throws if two such
                        // items share a Name.
                        _standardLabelTypesComboItems = modelComboxBox.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "StandardLabelTypes").Select(x => new { Key = x.Name, Value = x.Name
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _standardLabelTypesComboItems;
            }
        }

        /// <summary>
        /// Gets the custom label types combo items.
        /// </summary>
        /// <value>The custom label types combo items.</value>
        public Dictionary<string, string> CustomLabelTypesComboItems
        {
            get
            {
                if (_customLabelTypesComboItems == null)
                {

                    using (var modelLabelType = new ComboBoxItemModel())
                    {
                        // Same as the standard label types, but for the "CustomLabelTypes" combo
                        // box, with Name used as both key and value.
                        _customLabelTypesComboItems = modelLabelType.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "CustomLabelTypes").Select(x => new
                        {
                            Key = x.Name,
                            Value = x.Name
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _customLabelTypesComboItems;
            }
        }


        /// <summary>
        /// Gets the user combo items.
        /// </summary>
        /// <value>The user combo items.</value>
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    // The model is disposed when the using block ends, after the dictionary has
                    // been built.
                    using (var modelUser = new UserModel())
                    {
                        // The Role navigation is passed for inclusion. Users flagged isDeleted are
                        // left out. A null Username shows as an empty string, so the combo never
                        // gets a null display text.
                        _userComboItems = modelUser.GetEntities(x => !x.isDeleted, new List<string>() { "Role" })
                            .Select(x => new { Key = x.Id, Value = x.Username ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _userComboItems;
            }
        }

        /// <summary>
        /// Gets the wrapping types combo items.
        /// </summary>
        /// <value>The wrapping types combo items.</value>
        public Dictionary<int, string> WrappingTypesComboItems
        {
            get
            {
                if (_wrappingTypesComboItems == null)
                {

                    // Display texts take the form Code, then " - ", then Description. For example,
                    // code "A" and description "B" give "A - B". The same form is used by every
                    // id-keyed dictionary below except the users.
                    using (var modelWrappingType = new WrappingTypeModel())
                    {
                        _wrappingTypesComboItems = modelWrappingType.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _wrappingTypesComboItems;
            }
        }

        /// <summary>
        /// Gets the strapping types combo items.
        /// </summary>
        /// <value>The strapping types combo items.</value>
        public Dictionary<int, string> StrappingTypesComboItems
        {
            get
            {
                if (_strappingTypesComboItems == null)
                {
                    // Built the same way as the wrapping types. Deleted strapping types are left
                    // out and the dictionary is cached after the first read.
                    using (var modelStrappingType = new StrappingTypeModel(null))
                    {
                        _strappingTypesComboItems = modelStrappingType.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _strappingTypesComboItems;
            }
        }




        /// <summary>
        /// Gets the palletizer codifications combo items.
        /// </summary>
        /// <value>The palletizer codifications combo items.</value>
        public Dictionary<int, string> PalletizerCodificationsComboItems
        {
            get
            {
                if (_palletizerCodificationsComboItems == null)
                {

                    // Palletizer codifications follow the same cached pattern, showing the code
                    // with the description and leaving out deleted rows.
                    using (var modelPalletizerCodification = new PalletizerCodificationModel(null))
                    {
                        _palletizerCodificationsComboItems = modelPalletizerCodification.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _palletizerCodificationsComboItems;
            }
        }

        /// <summary>
        /// Gets the product status combo items.
        /// </summary>
        /// <value>The product status combo items.</value>
        public Dictionary<int, string> ProductStatusComboItems
        {
            get
            {
                if (_productStatusComboItems == null)
                {
                    // Product statuses that are not deleted, keyed by id and shown as code and
                    // description, and loaded once.
                    using (var modelProductStatus = new ProductStatusModel())
                    {
                        _productStatusComboItems = modelProductStatus.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productStatusComboItems;
            }
        }

        /// <summary>
        /// Gets the vat combo items.
        /// </summary>
        /// <value>The vat combo items.</value>
        public Dictionary<int, string> VatComboItems
        {
            get
            {
                if (_vatComboItems == null)
                {

                    // VAT entries are loaded once on first read. An entry deleted after that stays
                    // in the cached dictionary.
                    using (var modelVat = new VatModel())
                    {
                        _vatComboItems = modelVat.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _vatComboItems;
            }
        }

        /// <summary>
        /// Gets the bom status combo items.
        /// </summary>
        /// <value>The bom status combo items.</value>
        public Dictionary<int, string> BomStatusComboItems
        {
            get
            {
                if (_bomStatusComboItems == null)
                {
                    // BOM statuses follow the same once-only load, keyed by id and leaving out
                    // deleted rows.
                    using (var modelBomStatus = new BomStatusModel())
                    {
                        _bomStatusComboItems = modelBomStatus.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _bomStatusComboItems;
            }
        }

        /// <summary>
        /// Gets the business units combo items.
        /// </summary>
        /// <value>The business units combo items.</value>
        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems == null)
                {
                    // Business units that are not deleted, keyed by id and shown as code and
                    // description.
                    using (var modelBusinessUnit = new BusinessUnitModel())
                    {
                        _businessUnitsComboItems = modelBusinessUnit.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _businessUnitsComboItems;
            }
        }

        /// <summary>
        /// Gets the product lines combo items.
        /// </summary>
        /// <value>The product lines combo items.</value>
        public Dictionary<int, string> ProductLinesComboItems
        {
            get
            {
                if (_productLinesComboItems == null)
                {

                    // Product lines are offered here as a plain combo dictionary as well as
                    // through the ProductLinesDynaSearchList lookup. The two are loaded and cached
                    // separately.
                    using (var modelProductLine = new ProductLineModel())
                    {
                        _productLinesComboItems = modelProductLine.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productLinesComboItems;
            }
        }

        
    }
}
