/*
 * Offers candidate products for one production order row in four lists and closes the window once
 * a product is chosen. Each list is built from the shared DbContext the first time it is read and
 * then cached, so database changes made later do not show up. BomProducts comes from the
 * components of the row product's first non-deleted bill of materials, and OtherBomProducts from
 * that bill's routing materials. Both reservation lists leave out products already in BomProducts,
 * so reading either one also builds BomProducts. The raw-material list covers corrugated sheet,
 * folding carton and paper roll product types, while the other reservation list covers every other
 * type.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;

namespace ERP.Core.ViewModels.DynaProductTransactionRows
{
    public class ProductionOrderRowProductsPickerViewModel : BaseViewModel
    {
        DelegateCommand _selectProductCommand;
        /// <summary>
        /// Enabled only while SelectedModel is set. Running it only closes the window, and the
        /// chosen product stays in SelectedModel.
        /// </summary>
        public DelegateCommand SelectProductCommand
        {
            get
            {
                if (_selectProductCommand == null)
                    _selectProductCommand = new DelegateCommand(
                        parameter =>
                        {
                            SelectProduct();
                        },
                        parameter =>
                        {
                            return CanSelectProduct();
                        }
                    );
                return _selectProductCommand;
            }
        }

        public ProductModel SelectedModel { get; set; }
        public int ProductionOrderRowId { get; set; }

        ObservableCollection<ProductModel> _bomProducts;
        ObservableCollection<ProductModel> _rawMaterialReservationsProducts;
        ObservableCollection<ProductModel> _otherReservationsProducts;
        ObservableCollection<ProductModel> _otherBomProducts;
        public ErpDatabaseContainer DbContext { get; set; }

        public ObservableCollection<ProductModel> BomProducts
        {
            get
            {
                if (_bomProducts == null)
                {
                    _bomProducts = new ObservableCollection<ProductModel>();
                    // Loads the row together with its product's boms, components and routings.
                    // Only the first non-deleted bom, in the order returned, is used.
                    var prOrderRow = DbContext.ProductionOrderRows.Include("Product.Boms.BomComponents.BomRouting").First(x => x.Id == ProductionOrderRowId);
                    if (prOrderRow.Product.Boms.Any(x => !x.IsDeleted))
                    {
                        // Skips components with no product. The rest are sorted by routing
                        // sequence, with components that have no routing sorted as 0, and Distinct
                        // stops a product from being added twice.
                        foreach (var productId in prOrderRow.Product.Boms
                            .First(x => !x.IsDeleted).BomComponents.Where(x => !x.IsDeleted && x.ProductId.HasValue)
                            .OrderBy(x => x.BomRouting?.Sequence ?? 0).Select(x => x.ProductId).Distinct())
                        {
                            // Every ProductModel in this view model is built with the same five
                            // related entities loaded.
                            _bomProducts.Add(new ProductModel((int)productId, DbContext, new List<string>()
                                {
                                    "ProductGroup",
                                    "ProductCategory",
                                    "MainMeasureUnit",
                                    "AlternativeMeasureUnit",
                                    "Quality"
                                }
                            ));
                        }

                        // The snapshot is needed because the loop adds to the collection it scans.
                        // The membership check runs again on each pass, so when components A and B
                        // both point to C, C is added once, giving A, B, C. Products added here
                        // are not themselves scanned for a further id.
                        foreach (var bomProduct in _bomProducts.Where(x => x.Entity.MultiBomAssemblyRowProductId.HasValue).ToList())
                            if (!_bomProducts.Select(x => x.Entity.Id).ToList().Contains(bomProduct.Entity.MultiBomAssemblyRowProductId.Value))
                                _bomProducts.Add(new ProductModel(bomProduct.Entity.MultiBomAssemblyRowProductId.Value, DbContext, new List<string>()
                                {
                                    "ProductGroup",
                                    "ProductCategory",
                                    "MainMeasureUnit",
                                    "AlternativeMeasureUnit",
                                    "Quality"
                                }));
                    }
                }
                return _bomProducts;
            }
        }

        public ObservableCollection<ProductModel> RawMaterialReservationsProducts
        {
            get
            {
                if (_rawMaterialReservationsProducts == null)
                {
                    _rawMaterialReservationsProducts = new ObservableCollection<ProductModel>();
                    var rowMaterials = new List<int>()
                    {
                        ProductGroupProductTypes.CorrugatedSheet,
                        ProductGroupProductTypes.FoldingCarton,
                        ProductGroupProductTypes.PaperRoll,
                    };
                    // Reading BomProducts builds it if it does not exist yet.
                    var bomProductIds = BomProducts.Select(x => x.Entity.Id).ToList();

                    // Takes open, non-deleted reservation rows for this order row whose product
                    // material is one of the three raw types and whose product is not in the bom.
                    foreach (var productId in DbContext.ReservationRows.Where(x => rowMaterials.Contains(x.Product.ProductGroup.Material.ProductTypeId)
                        && x.ProductionOrderRowId == ProductionOrderRowId
                        && !bomProductIds.Contains(x.ProductId) && !x.IsClosed && !x.IsDeleted).Select(x => x.ProductId))
                    {
                        _rawMaterialReservationsProducts.Add(new ProductModel(productId, DbContext, new List<string>()
                            {
                                "ProductGroup",
                                "ProductCategory",
                                "MainMeasureUnit",
                                "AlternativeMeasureUnit",
                                "Quality"
                            }
                        ));
                    }

                    // This is a deferred query over the collection. It is evaluated when the
                    // purchase order query below runs, so by then it holds every product added
                    // from reservations.
                    var productiList = _rawMaterialReservationsProducts.Select(x => x.Entity.Id);
                    // Purchase order rows then add raw-material products not already found in the
                    // bom or in reservations. Unlike reservation rows, these are not filtered on
                    // IsClosed.
                    foreach (var productId in DbContext.PurchaseOrderRows.Where(x => rowMaterials.Contains(x.Product.ProductGroup.Material.ProductTypeId)
                        && x.ProductionOrderRowId == ProductionOrderRowId
                        && !bomProductIds.Contains(x.ProductId) && !productiList.Contains(x.ProductId) && !x.IsDeleted).Select(x => x.ProductId))
                    {
                        _rawMaterialReservationsProducts.Add(new ProductModel(productId, DbContext, new List<string>()
                            {
                                "ProductGroup",
                                "ProductCategory",
                                "MainMeasureUnit",
                                "AlternativeMeasureUnit",
                                "Quality"
                            }
                        ));
                    }
                }
                return _rawMaterialReservationsProducts;
            }
        }

        public ObservableCollection<ProductModel> OtherReservationsProducts
        {
            get
            {
                if (_otherReservationsProducts == null)
                {
                    _otherReservationsProducts = new ObservableCollection<ProductModel>();
                    var rowMaterials = new List<int>()
                    {
                        ProductGroupProductTypes.CorrugatedSheet,
                        ProductGroupProductTypes.FoldingCarton,
                        ProductGroupProductTypes.PaperRoll,
                    };
                    var bomProductIds = BomProducts.Select(x => x.Entity.Id).ToList();

                    // This is the same query as the raw-material one with the type test inverted,
                    // so together the two lists split reservations by material type. Purchase
                    // orders are not consulted here.
                    foreach (var productId in DbContext.ReservationRows.Where(x => !rowMaterials.Contains(x.Product.ProductGroup.Material.ProductTypeId)
                        && x.ProductionOrderRowId == ProductionOrderRowId
                        && !bomProductIds.Contains(x.ProductId) && !x.IsClosed && !x.IsDeleted).Select(x => x.ProductId))
                    {
                        _otherReservationsProducts.Add(new ProductModel(productId, DbContext, new List<string>()
                            {
                                "ProductGroup",
                                "ProductCategory",
                                "MainMeasureUnit",
                                "AlternativeMeasureUnit",
                                "Quality"
                            }
                        ));
                    }
                }
                return _otherReservationsProducts;
            }
        }

        public ObservableCollection<ProductModel> OtherBomProducts
        {
            get
            {
                if (_otherBomProducts == null)
                {
                    _otherBomProducts = new ObservableCollection<ProductModel>();
                    // The include reaches one level deeper than in BomProducts, down to the
                    // routing materials.
                    var prOrderRow = DbContext.ProductionOrderRows.Include("Product.Boms.BomComponents.BomRouting.BomRoutingMaterials").First(x => x.Id == ProductionOrderRowId);
                    if (prOrderRow.Product.Boms.Any(x => !x.IsDeleted))
                    {
                        // Only components that have a routing are used. Their non-deleted routing
                        // materials are flattened in routing sequence order.
                        var routingMaterials = prOrderRow.Product.Boms.First(x => !x.IsDeleted)
                            .BomComponents.Where(x => !x.IsDeleted && x.BomRoutingId.HasValue).OrderBy(x => x.BomRouting.Sequence).SelectMany(x => x.BomRouting.BomRoutingMaterials)
                            .Where(x => !x.IsDeleted).ToList();

                        var productIds = routingMaterials.Select(x => x.ProductId).ToList();
                        // Stereo products are appended after the main products, and Distinct below
                        // keeps the first occurrence. For example, materials (P1,S1), (P2,none)
                        // and (P1,none) give P1, P2, S1.
                        productIds.AddRange(routingMaterials.Where(x => x.StereoProductId.HasValue).Select(x => x.StereoProductId.Value));

                        foreach (var productId in productIds.Distinct())
                        {
                            _otherBomProducts.Add(new ProductModel(productId, DbContext, new List<string>()
                                {
                                    "ProductGroup",
                                    "ProductCategory",
                                    "MainMeasureUnit",
                                    "AlternativeMeasureUnit",
                                    "Quality"
                                }
                            ));
                        }
                    }
                }
                return _otherBomProducts;
            }
        }

        /// <summary>
        /// Only stores its inputs; no query runs until a collection is first read.
        /// </summary>
        public ProductionOrderRowProductsPickerViewModel(int productionOrderRowId, ErpDatabaseContainer dbContext) : base(true)
        {
            ProductionOrderRowId = productionOrderRowId;
            DbContext = dbContext;
        }

        public bool CanSelectProduct()
        {
            return SelectedModel != null;
        }

        public void SelectProduct()
        {
            Window.Close();
        }

        /// <summary>
        /// Culture changes need no handling here.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
