/*
 * Backs one cliche row in a routing detail's materials list. Choosing a product in the lazily
 * built search list sets ProductId, which loads that product with its unit and group, shows the
 * unit code, hands the product to the callback given at construction and refreshes the parent's
 * attachment and note commands. ProductGroupId narrows the search list to one product group, or
 * back to cliche-type groups when zero, and fills itself in from the product on first read. A
 * product added from the search list is prefilled with a cliche group and a stereo definition
 * built from the sibling color and paint rows.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using static System.Net.Mime.MediaTypeNames;

namespace ERP.Core.ViewModels.RoutingDetailMaterials.Cliche
{
    public class RoutingDetailMaterialClicheCollectionItemViewModel : BaseCollectionItemViewModel<RoutingDetailMaterialModel, RoutingDetailMaterial>
    {
        public string MainUnit
        {
            get => _mainUnit;
            set
            {
                _mainUnit = value;
                NotifyPropertyChanged(nameof(MainUnit));
            }
        }
        /// <summary>
        /// Supplied by the constructor and called with each newly loaded product when a non-zero
        /// ProductId is set.
        /// </summary>
        private Action<ProductModel> _onSelectedCliche;
        private string _mainUnit;
        /// <summary>
        /// Zero means unknown; the getter then tries to derive it from the row's product.
        /// </summary>
        private int _productGroupId;
        public int ProductGroupId
        {
            get
            {
                // Only queries when nothing is cached and the row has a product; once a non-zero
                // group is stored it is returned without going back to the database, even after
                // ProductId changes, until the setter stores zero.
                if (((int?)_productGroupId).IsNullOrZero()&& !((int?)Model.Entity.ProductId).IsNullOrZero())
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Uses First, so a product id with no matching product throws here instead
                        // of yielding zero.
                        _productGroupId = dbContext.Products.Where(x => x.Id == Model.Entity.ProductId).AsNoTracking().Select(x=>x.ProductGroupId).First();
                    }
                }
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;
                // Reading ProductsSearchListViewModel may create the search list, which installs
                // the cliche-type filter; that filter is cleared here and replaced by the group
                // filter.
                if (_productGroupId != 0)
                {


                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                    // Copying the field to a local makes the expression capture this value, so
                    // later writes to the field do not change the stored filter.
                    var productGroupId = _productGroupId;
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroupId == productGroupId);
                    ProductsSearchListViewModel.Filter();
                }
                else
                {
                    // Zero restores the cliche-type filter and raises a change notice, so the
                    // binding reads the getter again, which may fill the group in from the product.
                    int productGroupMaterialType = ProductGroupProductTypes.Cliche;
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == productGroupMaterialType);
                    ProductsSearchListViewModel.Filter();
                    NotifyPropertyChanged(nameof(ProductGroupId));
                }
            }
        }
        private ProductsSearchListViewModel _productsSearchListViewModel;

        /// <summary>
        /// Reads and writes go to the entity directly; the setter also drives the unit display, the
        /// callback and the parent command refreshes.
        /// </summary>
        public int ProductId
        {
            get => Model.Entity.ProductId;
            set
            {
                // Zero clears the product without touching MainUnit or the callback, so the
                // previous unit code stays shown.
                if (!((int?)value).IsNullOrZero())
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Main unit and product group are included because the unit code is read
                        // right away and the product goes on to the callback with both loaded.
                        var productModel = new ProductModel(dbContext.Products.Where(x => x.Id == value).Include(x => x.MainMeasureUnit).Include(x=>x.ProductGroup).FirstOrDefault());
                        MainUnit = productModel.Entity.MainMeasureUnit.Code;
                        // The callback runs before the entity's ProductId is written, so during it
                        // the entity still holds the previous product id.
                        _onSelectedCliche(productModel);
                    }
                }
                Model.Entity.ProductId = value;
                (SourceInnerEditableListViewModel as RoutingDetailMaterialsClichesInnerEditableListViewModel).RoutingDetailMaterialsInnerViewModel.OpenAttachmentsCommand.RaiseCanExecuteChanged();
                (SourceInnerEditableListViewModel as RoutingDetailMaterialsClichesInnerEditableListViewModel).RoutingDetailMaterialsInnerViewModel.OpenNotesCommand.RaiseCanExecuteChanged();
                // The group notice makes bindings read ProductGroupId again; that read derives a
                // group only while the cached group is zero.
                NotifyPropertyChanged(nameof(ProductGroupId));
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel is null)
                {
                    // Built once with the current product id and the window, with adding enabled
                    // on it.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);
                    _productsSearchListViewModel.isAddEnabled = true;
                    // Runs before a product is added from the search list and prefills the new
                    // product.
                    _productsSearchListViewModel.BeforeAdd = (productModel) =>
                    {
                        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            int stereoProductTypeId = ProductGroupProductTypes.Cliche;
                            // Takes the first group whose material has the cliche product type; if
                            // there is none, the group id becomes zero.
                            var productGroupModel = dbContext.ProductGroups.Include(nameof(Material))
                                .Where(x => x.Material.ProductTypeId == stereoProductTypeId).AsNoTracking().FirstOrDefault();
                            productModel.ProductGroupId = productGroupModel?.Id ?? 0;
                        }
                        productModel.StereoDefinitionModel = new StereoDefinitionModel();
                        // Color rows reached through the source list become inks, skipping rows
                        // without a product; each ink keeps the row's coverage and sequence and
                        // takes its material type id from the color setting key.
                        foreach (var color in (SourceInnerEditableListViewModel as RoutingDetailMaterialsClichesInnerEditableListViewModel).RoutingDetailMaterialsInnerViewModel.RoutingDetailCollectionItemViewModel.RoutingDetailMaterialsInnerViewModel.RoutingDetailMaterialsColorsInnerEditableListViewModel.RoutingDetailMaterialColorCollectionItemViewModel)
                        {
                            if (!color.ProductId.IsNullOrZero())
                            {
                                productModel.StereoDefinitionModel.Entity.StereoDefinitionInks.Add(new StereoDefinitionInk()
                                {
                                    ProductId = color.ProductId ?? 0,
                                    Coverage = color.Model.GetCoverage(),
                                    MaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Color"),
                                    Sequence = color.Model.Entity.Sequence
                                });
                            }
                        }
                        // Paint inks follow all color inks and use the paint setting key for their
                        // material type id.
                        foreach (var paint in (SourceInnerEditableListViewModel as RoutingDetailMaterialsClichesInnerEditableListViewModel).RoutingDetailMaterialsInnerViewModel.RoutingDetailCollectionItemViewModel.RoutingDetailMaterialsInnerViewModel.RoutingDetailMaterialPaintsInnerEditableListViewModel.RoutingDetailMaterialPaintCollectionItemViewModel)
                        {
                            if (!paint.ProductId.IsNullOrZero())
                            {
                                productModel.StereoDefinitionModel.Entity.StereoDefinitionInks.Add(new StereoDefinitionInk()
                                {
                                    ProductId = paint.ProductId ?? 0,
                                    Coverage = paint.Model.GetCoverage(),
                                    MaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Paint"),
                                    Sequence = paint.Model.Entity.Sequence
                                });
                            }
                        }
                    };
                    int productGroupMaterialType = ProductGroupProductTypes.Cliche;
                    // The field is already assigned, so this property read returns the same
                    // instance instead of building again; the default filter keeps only groups
                    // whose material has the cliche product type.
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == productGroupMaterialType);
                    // Feeds selections back into ProductId. A null selection clears it, and
                    // reselecting the current product is ignored, so the product is not reloaded
                    // and the callback is not repeated.
                    _productsSearchListViewModel.OnSelectedModelChanged += (selectedModel) =>
                    {
                        if (selectedModel is null)
                        {
                            ProductId = 0;
                        }
                        else if (selectedModel.Entity.Id != ProductId)
                        {
                            ProductId = selectedModel.Entity.Id;
                        }
                    };
                }

                return _productsSearchListViewModel;
            }
        }

        private Dictionary<int, string> _productGroupComboItems;
        /// <summary>
        /// Maps non-deleted product groups from id to code and description, loaded on first read
        /// and kept for the life of this item.
        /// </summary>
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (ProductGroupModel productGroupModel = new ProductGroupModel())
                    {
                        _productGroupComboItems = productGroupModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(
                                x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productGroupComboItems;
            }
        }


        private Dictionary<int, string> _calculationBasisTypeComboItems;
        /// <summary>
        /// Items of the combo box described as CalculationBasisTypes, with the ComboBox navigation
        /// loaded for that filter; each label is resolved from its resource key. Loaded once and
        /// then cached.
        /// </summary>
        public Dictionary<int, string> CalculationBasisTypeComboItems
        {
            get
            {
                if (_calculationBasisTypeComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        var comboBoxItems = comboBoxItemModel
                            .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "CalculationBasisTypes", new List<string>()
                        {
                            "ComboBox"
                        });
                        _calculationBasisTypeComboItems = comboBoxItems
                            .Select(
                                x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _calculationBasisTypeComboItems;
            }
        }

        public RoutingDetailMaterialClicheCollectionItemViewModel(RoutingDetailMaterialModel model, DynaWindow window, ErpDatabaseContainer dbContext, RoutingDetailMaterialsClichesInnerEditableListViewModel sourceEditableList, Action<ProductModel> onSelectedCliche) : base(model, window, dbContext, sourceEditableList)
        {
            _onSelectedCliche = onSelectedCliche;
        }
    }
}
