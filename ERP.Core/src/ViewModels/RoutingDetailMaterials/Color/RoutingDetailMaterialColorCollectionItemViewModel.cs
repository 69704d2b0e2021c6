/*
 * Backs one ink row of a routing step's material list. It wraps a RoutingDetailMaterialModel,
 * offers an ink product picker and a cliche picker for StereoProductId, and loads its combo-box
 * lookups the first time they are read. Picking a product writes ProductId into the entity, which
 * makes the parent step list re-check its attachment and note commands. Picking a product group
 * narrows the ink picker to that group, and clearing the group widens it again. Coverage and
 * grammage are handled by the model, and grammage is recomputed from the ink quantity of the
 * step's machine, which is read from the database once and cached.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.RoutingDetailMaterials.Color
{
    public class RoutingDetailMaterialColorCollectionItemViewModel : BaseCollectionItemViewModel<RoutingDetailMaterialModel, RoutingDetailMaterial>
    {
        /// <summary>
        /// Both pickers are created the first time their properties are read and are then kept for
        /// the life of this row.
        /// </summary>
        ProductsSearchListViewModel _productsSearchListViewModel;
        ProductsSearchListViewModel _stereoProductsSearchListViewModel;
        /// <summary>
        /// The lookup dictionaries are loaded once per row, on first read.
        /// </summary>
        Dictionary<int, string> _productGroupComboItems;
        Dictionary<int, string> _calculationBasisTypeComboItems;
        string _mainUnit;
        /// <summary>
        /// Cached group id. Zero means not yet loaded or no group chosen, and in that case the
        /// getter queries the database again while a product is set.
        /// </summary>
        int _productGroupId;
        /// <summary>
        /// Stays null until the machine's ink quantity has been read once.
        /// </summary>
        decimal? _machineInkQuantity;

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel is null)
                {
                    // The picker starts on the entity's current ProductId and lets the user add
                    // new products.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window)
                    {
                        isAddEnabled = true
                    };

                    //Shows only ink products in the Search List
                    int productGroupMaterialType = ProductGroupProductTypes.Color;

                    // The backing field is already assigned, so reading the property here returns
                    // this same instance instead of building another. The defaults are cleared and
                    // replaced, so only the ink condition applies.
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == productGroupMaterialType && !x.IsDeleted);
                    ProductsSearchListViewModel.Paginator.QueryBuilder.ResetDefaults();

                    // Runs each time the user picks or clears a product. The unit label follows
                    // the chosen product, and a cleared picker sets ProductId to 0. ProductId is
                    // written only when it differs, so the parent commands are not re-checked for
                    // the same product.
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

        public ProductsSearchListViewModel StereoProductsSearchListViewModel
        {
            get
            {
                if (_stereoProductsSearchListViewModel == null)
                {
                    // A null StereoProductId is passed to the picker as 0.
                    _stereoProductsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.StereoProductId ?? 0, Window);
                    // The cliche condition is added to whatever default conditions already exist
                    // instead of replacing them, unlike the ink picker above.
                    _stereoProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == _clicheProductTypeId);
                    // Writes the selection straight into the entity's nullable StereoProductId. A
                    // cleared picker stores null, and an unchanged id is not written again.
                    _stereoProductsSearchListViewModel.OnSelectedModelChanged = (product) =>
                    {
                        if (product is null)
                        {
                            Model.Entity.StereoProductId = null;
                            return;
                        }

                        if (product.Entity.Id != Model.Entity.StereoProductId)
                        {
                            Model.Entity.StereoProductId = product.Entity.Id;
                        }
                    };
                }
                return _stereoProductsSearchListViewModel;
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
                        // Each non-deleted group is keyed by its id and labelled as Code -
                        // Description.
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
                        // Keeps only the non-deleted items that belong to the combo box described
                        // as CalculationBasisTypes.
                        var items = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "CalculationBasisTypes", new List<string> { "ComboBox" });

                        // Each label is the localized text found under the item's NameResourceKey.
                        _calculationBasisTypeComboItems = items
                            .Select(x => new KeyValuePair<int, string>(x.Id, App.Resources.GetByKey(x.NameResourceKey)))
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _calculationBasisTypeComboItems;
            }
        }

        public int? ProductId
        {
            get
            {
                return Model.Entity.ProductId;
            }
            set
            {
                // A null value is stored as 0 because the entity's ProductId is an int. The parent
                // step list's attachment and note commands are then told to re-check CanExecute
                // against the new product.
                Model.Entity.ProductId = value ?? 0;
                (SourceInnerEditableListViewModel as RoutingDetailMaterialColorsInnerEditableListViewModel).RoutingDetailCollectionItemViewModel.SourceInnerEditableListViewModel.OpenAttachmentsCommand.RaiseCanExecuteChanged();
                (SourceInnerEditableListViewModel as RoutingDetailMaterialColorsInnerEditableListViewModel).RoutingDetailCollectionItemViewModel.SourceInnerEditableListViewModel.OpenNotesCommand.RaiseCanExecuteChanged();
                // ProductGroupId is announced so the group combo reads it again, but its getter
                // only queries the database while the cached group id is zero.
                NotifyPropertyChanged("ProductGroupId");
                NotifyPropertyChanged();
            }
        }

        public string MainUnit
        {
            get { return _mainUnit; }
            set
            {
                _mainUnit = value;
                NotifyPropertyChanged();
            }
        }

        public int ProductGroupId
        {
            get
            {
                // Loads the group of the current product only when no group is cached and a
                // product is set. For example, a row with ProductId 15 and no cached group reads
                // product 15's ProductGroupId and keeps it. First throws if no product has that
                // id.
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

                if (_productGroupId != 0)
                {
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                    // Copied into a local so the expression captures this value rather than the
                    // field, which later sets overwrite.
                    var productGroupId = _productGroupId;
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroupId == productGroupId && !x.IsDeleted);
                    // Filter is called after the conditions change so that the picker list
                    // reflects them.
                    ProductsSearchListViewModel.Filter();
                }
                else
                {
                    // Clearing the group puts the ink-only condition back.
                    int productGroupMaterialType = ProductGroupProductTypes.Color;
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == productGroupMaterialType && !x.IsDeleted);
                    ProductsSearchListViewModel.Filter();
                    // Only the zero branch raises the change notification for this property.
                    NotifyPropertyChanged();
                }
            }
        }

        public decimal Quantity_gm2
        {
            get
            {
                // The model computes the grammage, and this row supplies the machine ink quantity
                // when it is recomputed.
                return Model.GetGrammageQuantity();
            }
            set
            {
                // Setting recomputes the grammage from MachineInkQuantity and announces the new
                // value.
                Model.SetGrammageQuantity(MachineInkQuantity);
                NotifyPropertyChanged("Quantity_gm2");
            }
        }

        public decimal? Coverage_perc
        {
            get
            {
                return Model.GetCoverage();
            }
            set
            {
                // The grammage is recomputed after every coverage change, and both values are
                // announced so the bound fields refresh.
                Model.SetCoverage(value);
                Model.SetGrammageQuantity(MachineInkQuantity);
                NotifyPropertyChanged("Quantity_gm2");
                NotifyPropertyChanged("Coverage_perc");
            }
        }

        public decimal MachineInkQuantity
        {
            get
            {
                // Read once from the machine of the parent routing step and then cached. A missing
                // machine and a null InkQuantity both give 0. If the step's machine changes later,
                // this row does not read the new value.
                if (_machineInkQuantity is null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        int machineId = (SourceInnerEditableListViewModel as RoutingDetailMaterialColorsInnerEditableListViewModel).RoutingDetailCollectionItemViewModel.Model.Entity.MachineId;
                        _machineInkQuantity = dbContext.Machines.Where(x => x.Id == machineId).AsNoTracking().Select(x => x.InkQuantity).FirstOrDefault() ?? default(decimal);
                    }
                }
                return _machineInkQuantity.Value;
            }
        }

        /// <summary>
        /// Set by a field initializer, so it is assigned before the cliche picker's condition reads
        /// it.
        /// </summary>
        private int _clicheProductTypeId = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.Cliche;

        /// <summary>
        /// The model, window, context and owning list are passed to the base class. The pickers and
        /// lookups are built on first read.
        /// </summary>
        public RoutingDetailMaterialColorCollectionItemViewModel(RoutingDetailMaterialModel model, DynaWindow window, ErpDatabaseContainer dbContext, RoutingDetailMaterialColorsInnerEditableListViewModel sourceEditableList) : base(model, window, dbContext, sourceEditableList)
        {

        }
    }
}
