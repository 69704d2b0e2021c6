/*
 * Backs one processing-material row of a routing step. It wraps a RoutingDetailMaterialModel,
 * offers a product picker filtered by the row's product group, and loads its combo-box lookups on
 * first read. A picked product flows into ProductId, which writes the entity and makes the parent
 * step list re-check its attachment and note commands. A product created from the picker gets a
 * new ToolModel when its group's material has the cutter type. IsCuttingMaterial and
 * CutterProductId report whether the current product is such a cutter, querying the database each
 * time they are read.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.RoutingDetailMaterials.Material
{
    public class RoutingDetailMaterialCollectionItemViewModel : BaseCollectionItemViewModel<RoutingDetailMaterialModel, RoutingDetailMaterial>
    {
        ProductsSearchListViewModel _productsSearchListViewModel;
        Dictionary<int, string> _productGroupComboItems;
        Dictionary<int, string> _calculationBasisTypeComboItems;
        string _mainUnit;
        /// <summary>
        /// Cached group id. Zero means not loaded or no group, and the getter then queries the
        /// database again while a product is set.
        /// </summary>
        int _productGroupId;


        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel is null)
                {
                    // The picker starts on the current ProductId and lets the user add new
                    // products.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);

                    _productsSearchListViewModel.isAddEnabled = true;

                    // Runs before a product created from the picker is added. Its group's material
                    // type is read in a short-lived, untracked context. If the group is not found,
                    // the null-conditional makes the comparison false and no tool is attached. For
                    // a cutter group, the product gets a fresh ToolModel.
                    _productsSearchListViewModel.BeforeAdd = (productModel) =>
                    {
                        bool isCutter = false;

                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            int productGroupMaterialType = ProductGroupProductTypes.Cutter;

                            isCutter = dbContext.ProductGroups
                                .Include("Material")
                                .Where(x => x.Id == productModel.Entity.ProductGroupId)
                                .AsNoTracking()
                                .FirstOrDefault()?.Material.ProductTypeId == productGroupMaterialType;
                        }

                        if (isCutter)
                        {
                            productModel.ToolModel = new ToolModel(null);
                        }
                    };

                    // The condition reads this row's ProductGroupId each time the query is built.
                    // A value of 0 lets every group through, and any other value keeps only that
                    // group, so changing the group only requires a call to Filter.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => ProductGroupId == 0 || x.ProductGroupId == ProductGroupId);

                    // The unit label follows the chosen product. Clearing the picker sets
                    // ProductId to 0, and an unchanged id is not written again.
                    _productsSearchListViewModel.OnSelectedModelChanged = (product) =>
                    {
                        if (product != null)
                        {
                            MainUnit = product.Entity.MainMeasureUnit.Code;
                        }

                        if (product is null)
                        {
                            ProductId = 0;
                            return;
                        }

                        if (product.Entity.Id != ProductId)
                        {
                            ProductId = product.Entity.Id;
                        }
                    };
                }
                return _productsSearchListViewModel;
            }
        }

        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems is null)
                {
                    using (var productGroupModel = new ProductGroupModel())
                    {
                        // Keyed by group id and labelled as Code - Description, loaded once per
                        // row.
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description))
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productGroupComboItems;
            }
        }

        public Dictionary<int, string> CalculationBasisTypeComboItems
        {
            get
            {
                if (_calculationBasisTypeComboItems is null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Only non-deleted items of the combo box described as
                        // CalculationBasisTypes, each labelled with the localized text under its
                        // NameResourceKey.
                        var items = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "CalculationBasisTypes", new List<string> { "ComboBox" });

                        _calculationBasisTypeComboItems = items
                            .Select(x => new KeyValuePair<int, string>(x.Id, App.Resources.GetByKey(x.NameResourceKey)))
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _calculationBasisTypeComboItems;
            }
        }

        public string MainUnit
        {
            get { return _mainUnit; }
            set
            {
                _mainUnit = value;
                NotifyPropertyChanged("MainUnit");
            }
        }

        public int ProductGroupId
        {
            get
            {
                // Queries the group of the current product only while no group is cached and a
                // product is set. First throws if no product has that id.
                if (_productGroupId.IsNullOrZero() && !Model.Entity.ProductId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _productGroupId = dbContext.Products.Where(x => x.Id == Model.Entity.ProductId).AsNoTracking().Select(x => x.ProductGroupId).First();
                    }
                }

                return _productGroupId;
            }
            set
            {
                _productGroupId = value;


                // A non-zero group re-filters the picker, whose condition reads this property.
                // Zero only raises the change notification, so the picker list is not re-filtered
                // until Filter is called again.
                if (_productGroupId != 0)
                {
                    ProductsSearchListViewModel.Filter();
                }
                else
                {
                    NotifyPropertyChanged();
                }
            }
        }

        public int ProductId
        {
            get
            {
                return Model.Entity.ProductId;
            }
            set
            {
                // Writing the same id returns early, so the parent commands are not re-checked and
                // no notification is raised.
                if (Model.Entity.ProductId == value)
                {
                    return;
                }

                // The entity is updated first, and then the parent step list's attachment and note
                // commands re-check CanExecute against the new product.
                Model.Entity.ProductId = value;
                ((SourceInnerEditableListViewModel as RoutingDetailMaterialsInnerEditableListViewModel).RoutingDetailCollectionItemViewModel.SourceInnerEditableListViewModel).OpenAttachmentsCommand.RaiseCanExecuteChanged();
                ((SourceInnerEditableListViewModel as RoutingDetailMaterialsInnerEditableListViewModel).RoutingDetailCollectionItemViewModel.SourceInnerEditableListViewModel).OpenNotesCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged();
            }
        }

        public bool IsCuttingMaterial
        {
            get
            {
                // A zero product is never a cutting material. Otherwise the product is loaded with
                // its group and the group's material on every read, and First throws if no product
                // has that id.
                if (!Model.Entity.ProductId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var product = dbContext.Products.Where(x => x.Id == Model.Entity.ProductId).Include("ProductGroup").Include("Tools").Include("ProductGroup.Material").AsNoTracking().First();

                        if (product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.Cutter)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        public int? CutterProductId
        {
            get
            {
                // Returns the product id only when the current product is a cutting material, and
                // null otherwise. Every read goes through IsCuttingMaterial and so queries the
                // database.
                if (IsCuttingMaterial)
                {
                    if (!Model.Entity.ProductId.IsNullOrZero())
                    {
                        return Model.Entity.ProductId;
                    }
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// The owning list must be a RoutingDetailMaterialsInnerEditableListViewModel, because
        /// ProductId casts to that type to reach the parent step.
        /// </summary>
        public RoutingDetailMaterialCollectionItemViewModel(RoutingDetailMaterialModel model, DynaWindow window, ErpDatabaseContainer dbContext, RoutingDetailMaterialsInnerEditableListViewModel sourceEditableList) : base(model, window, dbContext, sourceEditableList)
        {

        }
    }
}
