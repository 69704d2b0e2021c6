/*
 * Builds the editable list of material rows for one BOM routing by merging the routing's general
 * materials with its color, paint and cliche rows into ModelsList. Each general row's product
 * search list is wired so that choosing a product writes ProductId and Product onto the row's
 * entity. Color and paint rows recompute Quantity when Coverage changes, and choosing a cliche
 * product refills the color and paint rows from that cliche's first stereo definition, matched by
 * Sequence. Add and Remove changes on the routing's BomRoutingsMaterials collection are mirrored
 * into ModelsList. Save replaces the routing entity's material collection with every row that has
 * a product and removes dropped rows that were already stored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Services;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model for bulk adding BOM routing materials.
    /// </summary>
    public class BomRoutingMaterialsBulkAddViewModel : BaseBulkAddViewModel<BomRoutingMaterialModel, BomRoutingMaterial>
    {
        /// <summary>
        /// Command for clearing a material model.
        /// </summary>
        private DelegateCommand _clearMaterialModelCommand;

        /// <summary>
        /// Command for clearing a material model.
        /// </summary>
        public DelegateCommand ClearMaterialModelCommand
        {
            get
            {
                // The command is created on first access and reused afterwards. Its parameter is
                // cast with as, so a parameter of any other type reaches ClearMaterialModel as
                // null.
                return _clearMaterialModelCommand 
                    ?? (_clearMaterialModelCommand = new DelegateCommand(
                        (param) =>
                        {
                            ClearMaterialModel(param as BomRoutingMaterialModel);
                        }, 
                        (param) => 
                        { 
                            // The can-execute check returns true for every parameter, so the
                            // command is always enabled.
                            return true; 
                        }));
            }
        }

        /// <summary>
        /// Model for the BOM routing.
        /// </summary>
        public BomRoutingModel BomRoutingModel { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BomRoutingMaterialsBulkAddViewModel" /> class.
        /// </summary>
        /// <param name="editableListViewModel">Bom routings materials tree view model.</param>
        /// <param name="modelsList">Collection of bom routing material models.</param>
        /// <param name="bomRoutingModel">Model for the BOM routing.</param>
        public BomRoutingMaterialsBulkAddViewModel(
            IEditableListViewModel<BomRoutingMaterialModel, BomRoutingMaterial> editableListViewModel,
            ObservableCollection<BomRoutingMaterialModel> modelsList,
            BomRoutingModel bomRoutingModel)
            : base(editableListViewModel, modelsList)
        {
            // This must be assigned before the init call, because the init method reads the
            // routing's material, color, paint and cliche collections through this property.
            BomRoutingModel = bomRoutingModel;
            initBomRoutingMaterialsBulkAddViewModel();
        }

        /// <summary>
        /// A single static filter entity whose Material.ProductTypeId is the color type. It is
        /// assigned to every color row's search filter. It is shared by all instances of this view
        /// model, so a change to any of its properties is seen by all of them.
        /// </summary>
        private static Product _filterProductColorEntity = new Product
        {
            ProductGroup = new ProductGroup
            {
                Material = new Material
                {
                    ProductTypeId = Domain.ComboBoxItems.ProductGroupProductTypes.Color
                }
            }
        };
        /// <summary>
        /// The shared static filter entity for paint rows. It works like the color filter, but with
        /// the paint product type.
        /// </summary>
        private static Product _filterProductPaintEntity = new Product
        {
            ProductGroup = new ProductGroup
            {
                Material = new Material
                {
                    ProductTypeId = Domain.ComboBoxItems.ProductGroupProductTypes.Paint
                }
            }
        };
        /// <summary>
        /// The shared static filter entity for cliche rows. Its product type is Cliche.
        /// </summary>
        private static Product _filterProductClicheEntity = new Product
        {
            ProductGroup = new ProductGroup
            {
                Material = new Material
                {
                    ProductTypeId = Domain.ComboBoxItems.ProductGroupProductTypes.Cliche
                }
            }
        };

        /// <summary>
        /// Initializes the BomRoutingMaterialsBulkAddViewModel.
        /// </summary>
        private void initBomRoutingMaterialsBulkAddViewModel()
        {
            // Subscribed before existing rows are copied in. Rows that are later added to or
            // removed from the routing's collection, for example through AddModel and RemoveModel,
            // reach ModelsList only through this handler.
            BomRoutingModel.BomRoutingsMaterials.CollectionChanged += OnBomRoutingsMaterialsCollectionChanged;

            foreach (var model in BomRoutingModel.BomRoutingsMaterials)
            {
                _initValidatorsAndSearchLists(model);
                // This wires selection-to-entity syncing and then shows the stored product. It
                // also sets the filter's ProductGroupId to that product's group, because it passes
                // shouldFilter as true.
                _setupProductSearchList(model);

                ModelsList.Add(model);
            }

            // Color rows get the color filter and a Coverage handler. Their stored product is
            // shown with shouldFilter false, so the shared static filter's ProductGroupId is left
            // untouched.
            foreach (var brmModel in BomRoutingModel.BomRoutingColors)
            {
                brmModel.ProductsSearchListViewModel.FilterViewModel.FilterModel.Entity = _filterProductColorEntity;
                brmModel.Entity.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == "Coverage")
                    {
                        if (BomRoutingModel.Entity.Machine.InkQuantity.HasValue)
                        {
                            if (brmModel.Entity.Coverage.HasValue)
                            {
                                // Both factors are rounded to 4 decimal places before they are
                                // multiplied. For example, InkQuantity 1.23456 and Coverage 0.5
                                // give 1.2346 * 0.5 = 0.61730. When either value is missing,
                                // Quantity keeps its old value. The machine must be loaded,
                                // because it is dereferenced here.
                                brmModel.Entity.Quantity = Decimal.Round((decimal)BomRoutingModel.Entity.Machine.InkQuantity, 4) * Decimal.Round((decimal)brmModel.Entity.Coverage, 4);
                                // Raised so that bindings on Quantity_gm2 re-read it after
                                // Quantity changes.
                                brmModel.NotifyPropertyChanged("Quantity_gm2");
                            }
                        }
                    }
                };
                ModelsList.Add(brmModel);
                _loadComboBoxSelectedModel(brmModel, false);
            }
            foreach (var brmModel in BomRoutingModel.BomRoutingPaints)
            {
                brmModel.ProductsSearchListViewModel.FilterViewModel.FilterModel.Entity = _filterProductPaintEntity;
                brmModel.Entity.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == "Coverage")
                    {
                        if (BomRoutingModel.Entity.Machine.PaintQuantity.HasValue)
                        {
                            if (brmModel.Entity.Coverage.HasValue)
                            {
                                // Unlike the color rows, no rounding is applied here.
                                // PaintQuantity 1.23456 with Coverage 0.5 gives 0.61728.
                                brmModel.Entity.Quantity = (decimal)(BomRoutingModel.Entity.Machine.PaintQuantity * (decimal)brmModel.Entity.Coverage);
                                brmModel.NotifyPropertyChanged("Quantity_gm2");
                            }
                        }
                    }
                };
                ModelsList.Add(brmModel);
                _loadComboBoxSelectedModel(brmModel, false);
            }
            foreach (var brmModel in BomRoutingModel.BomRoutingCliches)
            {
                brmModel.ProductsSearchListViewModel.FilterViewModel.FilterModel.Entity = _filterProductClicheEntity;
                // Each cliche row keeps a reference to the routing's machine entity.
                brmModel.BomRoutingMachine = BomRoutingModel.MachineModel.Entity;
                brmModel.Entity.PropertyChanged += (s, e) =>
                {
                    // Only fires when a nonzero product is chosen. Clearing the cliche back to 0
                    // leaves the color and paint rows as they are.
                    if (e.PropertyName == nameof(brmModel.Entity.ProductId) && brmModel.Entity.ProductId != 0)
                    {
                        // First throws if no product with this id exists in the context.
                        var clicheProduct = App.DatabaseContext.Products.First(x => x.Id == brmModel.Entity.ProductId);
                        // Only the cliche's first stereo definition is used. If it has none, the
                        // color and paint rows are not touched.
                        var stereo = clicheProduct.StereoDefinitions.FirstOrDefault();
                        if (stereo is object)
                        {
                            var colorType = Domain.ComboBoxItems.ProductGroupProductTypes.Color;
                            var paintType = Domain.ComboBoxItems.ProductGroupProductTypes.Paint;
                            // The inks are ordered by Sequence, so when several inks share a
                            // Sequence and a type, the First calls below pick them in that order.
                            var stereoDefinitionColors = stereo.StereoDefinitionInks.OrderBy(x => x.Sequence).ToList();

                            if (stereoDefinitionColors is object)
                            {
                                // Every color row is cleared first, so a row with no matching ink
                                // ends up with no product and a zero Quantity_gm2. For example,
                                // with inks Seq 1 Color A and Seq 2 Paint B, the color row with
                                // Sequence 1 gets A, the color row with Sequence 2 stays empty,
                                // and the paint row with Sequence 2 gets B.
                                foreach(var bomRoutingMaterialModel in BomRoutingModel.BomRoutingColors)
                                {
                                    ClearMaterialModel(bomRoutingMaterialModel);
                                    if (stereoDefinitionColors.Any(x => x.Sequence == bomRoutingMaterialModel.Entity.Sequence && x.Product.ProductGroup.Material.ProductTypeId == colorType))
                                    {
                                        var stereoDefinitionColor = stereoDefinitionColors.First(x => x.Sequence == bomRoutingMaterialModel.Entity.Sequence && x.Product.ProductGroup.Material.ProductTypeId == colorType);
                                        bomRoutingMaterialModel.Entity.ProductId = stereoDefinitionColor.ProductId;
                                        // Replaces the row's search list with a new one built from
                                        // the matched product id and this dialog's Window.
                                        bomRoutingMaterialModel.ProductsSearchListViewModel = new ProductsSearchListViewModel(stereoDefinitionColor.ProductId, this.Window);
                                        // Raised so that bindings on the row's Entity refresh
                                        // after ProductId and the search list change.
                                        bomRoutingMaterialModel.NotifyPropertyChanged(nameof(bomRoutingMaterialModel.Entity));
                                    }
                                }
                                // The same matching as for the color rows, but it only accepts
                                // inks whose product type is Paint.
                                foreach (var bomRoutingMaterialModel in BomRoutingModel.BomRoutingPaints)
                                {
                                    ClearMaterialModel(bomRoutingMaterialModel);
                                    if (stereoDefinitionColors.Any(x => x.Sequence == bomRoutingMaterialModel.Entity.Sequence && x.Product.ProductGroup.Material.ProductTypeId == paintType))
                                    {
                                        var stereoDefinitionColor = stereoDefinitionColors.First(x => x.Sequence == bomRoutingMaterialModel.Entity.Sequence && x.Product.ProductGroup.Material.ProductTypeId == paintType);
                                        bomRoutingMaterialModel.Entity.ProductId = stereoDefinitionColor.ProductId;
                                        bomRoutingMaterialModel.ProductsSearchListViewModel = new ProductsSearchListViewModel(stereoDefinitionColor.ProductId, this.Window);
                                        bomRoutingMaterialModel.NotifyPropertyChanged(nameof(bomRoutingMaterialModel.Entity));
                                    }
                                }
                            }
                        }
                    }
                };
                ModelsList.Add(brmModel);
                _loadComboBoxSelectedModel(brmModel, false);
            }


            ModelsList.ToList().ForEach(_initValidatorsAndSearchLists);

            ModelsList.CollectionChanged += OnCollectionChanged;
        }

        /// <summary>
        /// Ensures the product entity is loaded for the given material model.
        /// </summary>
        /// <param name="model">Material model to check.</param>
        private void _ensureProductEntityIsLoaded(BomRoutingMaterialModel model)
        {
            // Loads the Product navigation on demand when only ProductId is set. If no product has
            // that id, Product stays null.
            var entity = model.Entity;
            var id = entity.ProductId;
            if (entity.Product is null && id != 0)
            {
                entity.Product = App.DatabaseContext.Products.FirstOrDefault(x => x.Id == id);
            }
        }

        /// <summary>
        /// Loads the combo box selected model based on the given BomRoutingMaterialModel.
        /// </summary>
        /// <param name="brmModel">The BomRoutingMaterialModel containing the product information.</param>
        /// <param name="shouldFilter">Flag to filter the search by product group</param>
        private void _loadComboBoxSelectedModel(BomRoutingMaterialModel brmModel, bool shouldFilter)
        {
            // Once the product is available, it is shown as the search list's selection. If the
            // row has no product, the search list is left as it is.
            _ensureProductEntityIsLoaded(brmModel);

            if (brmModel.Entity.Product is object)
            {
                var product = brmModel.Entity.Product;
                var productSearchList = brmModel.ProductsSearchListViewModel;
                if (shouldFilter)   // change the ProductGroupId in the filter model when User is selecting a new product
                {
                    // The filter's ProductGroupId is set before SelectedModel, so the selection is
                    // made within the product's own group.
                    productSearchList.FilterViewModel.FilterModel.Entity.ProductGroupId = product.ProductGroupId;
                }
                // For rows wired by _setupProductSearchList, setting this runs the selection
                // handler, which writes the same product back onto the entity and updates
                // DetailsAreVisible.
                productSearchList.SelectedModel = new ProductModel(product);
            }
        }

        /// <summary>
        /// Sets up the product search list for the given BomRoutingMaterialModel.
        /// </summary>
        /// <param name="brmModel">The model containing the product search list</param>
        private void _setupProductSearchList(BomRoutingMaterialModel brmModel)
        {
            var productSearchList = brmModel.ProductsSearchListViewModel;
            // Keeps the entity in step with the search list. A new selection sets ProductId and
            // Product, and a null selection zeroes them and hides details.
            productSearchList.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(productSearchList.SelectedModel))
                {
                    if (productSearchList.SelectedModel is object)
                    {
                        brmModel.Entity.ProductId = productSearchList.SelectedModel.Entity.Id;
                        brmModel.Entity.Product = productSearchList.SelectedModel.Entity;

                        // The cliche check reads the filter entity's ProductGroupId, not the
                        // selected product's own group.
                        bool isCliche = _isClicheProduct(productSearchList.FilterViewModel.FilterModel.Entity);
                        if (isCliche)
                        {
                            // Cliche rows show stereo ink grams and print area, so these bindings
                            // are refreshed when a cliche product is picked.
                            brmModel.NotifyPropertyChanged(nameof(brmModel.StereoInkGramsAsString));
                            brmModel.NotifyPropertyChanged(nameof(brmModel.StereoPrintAreaAsString));
                        }
                        brmModel.DetailsAreVisible = isCliche;

                        brmModel.NotifyPropertyChanged(nameof(brmModel.MainUnit));
                    }
                    else
                    {
                        brmModel.Entity.ProductId = 0;
                        brmModel.Entity.Product = null;

                        brmModel.DetailsAreVisible = false;
                    }
                }
            };

            // The initial load runs before the filter handler below is subscribed. Setting the
            // filter's ProductGroupId here therefore does not clear the product that is being
            // loaded.
            _loadComboBoxSelectedModel(brmModel, true);
            if (brmModel.Entity.Product is object)
            {
                // Sets the starting details visibility for rows that already have a product. Rows
                // without a product keep their current value.
                brmModel.DetailsAreVisible = _isClicheProduct(productSearchList.FilterViewModel.FilterModel.Entity);
            }

            // Changing the product group in the filter drops the chosen product. Setting
            // SelectedModel to null then runs the else branch of the selection handler, which
            // hides the details.
            productSearchList.FilterViewModel.FilterModel.Entity.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(productSearchList.FilterViewModel.FilterModel.Entity.ProductGroupId))
                {
                    brmModel.Entity.ProductId = 0;
                    brmModel.Entity.Product = null;
                    productSearchList.SelectedModel = null;
                }
            };
        }

        /// <summary>
        /// Check if the given product is related to cliche products group.
        /// </summary>
        /// <param name="product">Product to check.</param>
        /// <returns>Returns <see langword="true" /> if the given product belongs to "Cliche" products group; <see langword="false" /> otherwise.</returns>
        private bool _isClicheProduct(Product product)
        {
            // The parameter here is a filter entity, and only its ProductGroupId is used. A
            // ProductGroupId of 0 or less returns false without a database query. A missing group
            // or material also returns false.
            bool result = false;
            int productGroupId = product.ProductGroupId;
            if (productGroupId > 0)
            {
                ProductGroup productGroup = App.DatabaseContext.ProductGroups.Where(x => x.Id == productGroupId).FirstOrDefault();
                if (productGroup is object && productGroup.Material is object)
                {
                    result = productGroup.Material.ProductTypeId == Domain.ComboBoxItems.ProductGroupProductTypes.Cliche;
                }
            }
            return result;
        }

        /// <summary>
        /// Callback method called when the models collection changes.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event data.</param>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Initializes validators and search lists for the given BomRoutingMaterialModel.
        /// </summary>
        /// <param name="x">The model to initialize validators and search lists for.</param>
        private void _initValidatorsAndSearchLists(BomRoutingMaterialModel x)
        {
        }

        /// <summary>
        /// Callback method called when the bomRoutingsMaterials collection changes.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnBomRoutingsMaterialsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled. Replace, Move and Reset changes are not mirrored
            // into ModelsList.
            if (e.Action == NotifyCollectionChangedAction.Add) // Add new items
            {
                // New rows take the type id stored under the Processing setting key.
                var typeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
                foreach (BomRoutingMaterialModel model in e.NewItems)
                {
                    model.Entity.TypeId = typeId;
                    model.Entity.BomRouting = BomRoutingModel.Entity;
                    // The row is added to ModelsList before its search list is wired, so the
                    // initial product load runs on a row that is already listed.
                    ModelsList.Add(model);
                    _setupProductSearchList(model);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove) // Remove items
            {
                // Removes each removed row from ModelsList.
                foreach (BomRoutingMaterialModel model in e.OldItems)
                {
                    ModelsList.Remove(model);
                }
            }
        }

        /// <summary>
        /// Cancels the bulk add operation.
        /// </summary>
        public override void Cancel()
        {
            // Only closes the dialog. Product changes that the handlers above already wrote onto
            // the entities are not reverted here.
            CloseDialog();
        }

        /// <summary>
        /// Determines whether the model can be saved.
        /// </summary>
        /// <returns>True if the model can be saved, false otherwise.</returns>
        public override bool CanSave()
        {
            // No checks are added beyond those of the base class.
            if (!base.CanSave()) return false;
            return true;
        }

        /// <summary>
        /// Ensures that the BOM routing entity is loaded.
        /// </summary>
        /// <param name="entity">The BomRoutingMaterial entity.</param>
        private void _ensureBomRoutingEntityIsLoaded(BomRoutingMaterial entity)
        {
            var id = entity.BomRoutingId;
            if (entity.BomRouting is null && id != 0)
            {
                // If no routing has that id, BomRouting stays null.
                entity.BomRouting = App.DatabaseContext.BomRoutings.FirstOrDefault(x => x.Id == id);
            }
        }

        /// <summary>
        /// Saves the changes made to the BomRoutingMaterialsBulkAddViewModel.
        /// </summary>
        public override void Save()
        {
            var originalList = BomRoutingModel.Entity.BomRoutingMaterials;
            // Rows of every kind whose ProductId is 0 are left out, so cleared color, paint and
            // cliche rows are dropped as well.
            var newList = new ObservableCollection<BomRoutingMaterial>(ModelsList.Select(x => x.Entity).Where(x=> x.ProductId != 0));
            // Except compares the entities with their default equality. For example, if the
            // original list holds A (Id 5) and B (Id 0), and the kept rows are A and a new C, then
            // B is dropped and nothing is removed from the context.
            var listToBeDeleted = originalList.Except(newList).ToList();
            foreach (var item in listToBeDeleted)
            {
                // Entities with Id 0 were never stored, so they are simply left out rather than
                // removed from the context.
                if (item.Id != 0)
                {
                    App.DatabaseContext.BomRoutingMaterials.Remove(item);
                }
            }
            BomRoutingModel.Entity.BomRoutingMaterials = newList;

            // Every kept row is stamped with the Processing type and the routing's Id, including
            // color, paint and cliche rows. A routing that has not been stored yet has Id 0.
            var allProcessingId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
            foreach (var entity in BomRoutingModel.Entity.BomRoutingMaterials)
            {
                entity.TypeId = allProcessingId;
                entity.BomRoutingId = BomRoutingModel.Entity.Id;
                _ensureBomRoutingEntityIsLoaded(entity);
            }
            // Raised because the collection was replaced rather than edited in place.
            BomRoutingModel.Entity.NotifyPropertyChanged(nameof(BomRoutingModel.Entity.BomRoutingMaterials));

            CloseDialog();
        }

        /// <summary>
        /// Adds a BomRoutingMaterialModel to the bomRoutingsMaterials collection.
        /// </summary>
        /// <param name="model">The model to be added.</param>
        public override void AddModel(BomRoutingMaterialModel model)
        {
            // A null argument becomes a blank row with Quantity 1.
            if (model is null)
            {
                model = new BomRoutingMaterialModel
                {
                    Entity = new BomRoutingMaterial
                    {
                        Quantity = 1
                    }
                };
            }
            // The row is not added to ModelsList here. The collection-changed handler does that,
            // and adding it directly would list it twice.
            BomRoutingModel.BomRoutingsMaterials.Add(model);
        }

        /// <summary>
        /// Removes the specified model from the bomRoutingsMaterials collection.
        /// </summary>
        /// <param name="model">The model to be removed.</param>
        public override void RemoveModel(BomRoutingMaterialModel model)
        {
            // ModelsList is updated by the collection-changed handler. The property notification
            // that follows refreshes bindings on the collection itself.
            BomRoutingModel.BomRoutingsMaterials.Remove(model);
            BomRoutingModel.NotifyPropertyChanged(nameof(BomRoutingModel.BomRoutingsMaterials));
        }

        /// <summary>
        /// Unlinks the product from a row and zeroes the model's Quantity_gm2. The entity's
        /// Quantity is left as it is.
        /// </summary>
        public void ClearMaterialModel(BomRoutingMaterialModel materialModel)
        {
            materialModel.Entity.Product = null;
            materialModel.Entity.ProductId = 0;
            materialModel.Quantity_gm2 = Decimal.Zero;
        }
    }
}
