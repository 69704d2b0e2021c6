/*
 * Manages the cliché material of a BOM routing, held as one editable slot at sequence 0 over the
 * shared FatherCollection of BomRoutingMaterial entities. When a cliché product is picked,
 * _onSelectedCliche can clear the color and paint rows of the sibling lists on the parent
 * BomRoutingMaterialsInnerViewModel and refill them from the product's stereo definition. Flexo
 * machines use one combined list and other machines use separate color and paint lists. It then
 * copies the definition's header values onto the parent BOM model, recalculates coverage and
 * places the definition's cutter on a matching routing. The parent view model must be set, as the
 * constructor does, before the collection getter is first read, because the getter reads the
 * routing's machine from it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomComponents;
using ERP.Core.ViewModels.BomRoutingMaterials;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The base list gets a predicate that keeps only entities whose material type is Cliche, whose
    /// type is Processing and that are not deleted. It reads both ids from AppSettings each time it
    /// is evaluated.
    /// </summary>
    public class BomRoutingMaterialsClichesInnerEditableListViewModel : BaseInnerEditableListViewModel<BomRoutingMaterialModel, BomRoutingMaterial>
    {
        #region Properties
        /// <summary>
        /// Parent view model through which this class reaches the routing's machine and the sibling
        /// color, paint and color/paint lists that cliché selection rewrites.
        /// </summary>
        private BomRoutingMaterialsInnerViewModel _bomRoutingMaterialsInnerViewModel;
        public BomRoutingMaterialsInnerViewModel BomRoutingMaterialsInnerViewModel { get { return _bomRoutingMaterialsInnerViewModel; } set { _bomRoutingMaterialsInnerViewModel = value; NotifyPropertyChanged(nameof(BomRoutingMaterialsInnerViewModel)); } }

        /// <summary>
        /// Backing field for the lazily built slot collection. ResetCliches sets it to null so that
        /// the next read of the property builds it again.
        /// </summary>
        private ObservableCollection<BomRoutingMaterialClicheCollectionItemViewModel> _bomRoutingMaterialClicheCollectionItemViewModels;
        public ObservableCollection<BomRoutingMaterialClicheCollectionItemViewModel> BomRoutingMaterialClicheCollectionItemViewModel
        {
            // On first read, builds a collection with a single item for sequence 0.
            // GetBomRoutingMaterialModel(0) may add a new entity to FatherCollection as a side
            // effect. The item gets _onSelectedCliche as its selection callback, along with the
            // current printing mode id and the routing's machine id.
            get
            {
                if (_bomRoutingMaterialClicheCollectionItemViewModels == null)
                {
                    _bomRoutingMaterialClicheCollectionItemViewModels = new ObservableCollection<BomRoutingMaterialClicheCollectionItemViewModel>();
                    _bomRoutingMaterialClicheCollectionItemViewModels.Add(new BomRoutingMaterialClicheCollectionItemViewModel(GetBomRoutingMaterialModel(0), Window, DbContext, BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsClichesInnerEditableListViewModel, _onSelectedCliche, MachinePrintingModeId, BomRoutingMaterialsInnerViewModel.BomRoutingEditViewModel.Model.Entity.BomRouting.MachineId));
                }

                return _bomRoutingMaterialClicheCollectionItemViewModels;
            }
        }

        /// <summary>
        /// Printing mode id passed in through the constructor; it is only forwarded to the slot
        /// item when the collection is built.
        /// </summary>
        public int MachinePrintingModeId { get; set; }

        /// <summary>
        /// Largest printing unit count among non-deleted machines whose printing mode is not Flexo.
        /// An empty set gives 1 through DefaultIfEmpty, and a null maximum also gives 1. For
        /// example, machines with 4, 6 and null units give 6. setStereoDefinitionPaint uses this
        /// value as the offset at which paint sequences start.
        /// </summary>
        public int MaxPrintingUnits
        {
            get => DbContext.Machines.Where(x => !x.IsDeleted && x.PrintingMode != (int)MachinePrintingModeTierTypes.Flexo).Select(x => x.PrintingUnits).DefaultIfEmpty(1).Max() ?? 1;
        }

        /// <summary>
        /// Printing unit count of the routing's own machine. It is 0 when that machine is missing,
        /// deleted or has no unit count. setStereoDefinitionPaint uses it to renumber paint rows.
        /// </summary>
        public int MachinePrintingUnits
        {
            get => DbContext.Machines.Where(x => !x.IsDeleted && x.Id == BomRoutingMaterialsInnerViewModel.BomRoutingEditViewModel.Model.Entity.BomRouting.MachineId).Select(x => x.PrintingUnits).FirstOrDefault() ?? 0;
        }

        /// <summary>
        /// Routing machine id. Anilox types are kept only if they are linked to this machine.
        /// </summary>
        public int MachineId
        {
            get => BomRoutingMaterialsInnerViewModel.BomRoutingEditViewModel.Model.Entity.BomRouting.MachineId;
        }
        #endregion

        #region Ctor
        public BomRoutingMaterialsClichesInnerEditableListViewModel(BomRoutingMaterialsInnerViewModel bomRoutingMaterialsInnerViewModel, ObservableCollection<BomRoutingMaterial> fatherCollection, ErpDatabaseContainer dbContext, int machinePrintingModeId) : base(fatherCollection, dbContext,
            x => x.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Cliche") && x.TypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing") && !x.IsDeleted)
        {
            BomRoutingMaterialsInnerViewModel = bomRoutingMaterialsInnerViewModel;
            MachinePrintingModeId = machinePrintingModeId;
        }
        #endregion

        #region Methods
        public override BomRoutingMaterialModel ModelBuilder(BomRoutingMaterial entity)
        {
            return new BomRoutingMaterialModel(entity);
        }

        /// <summary>
        /// Does nothing; this list has no add behaviour of its own.
        /// </summary>
        public override void Add(object param)
        { }

        /// <summary>
        /// Does nothing; this list has no edit behaviour of its own.
        /// </summary>
        public override void Edit(BomRoutingMaterialModel model)
        { }

        /// <summary>
        /// Removes the cliché entity and then refills its slot with a blank one, so the slot item
        /// never ends up without a model.
        /// </summary>
        public override void Delete(BomRoutingMaterialModel model)
        {
            FatherCollection.Remove(model.Entity);

            // Only an entity the context tracks is removed from the set. An entity that was
            // created in GetBomRoutingMaterialModel and never attached is simply dropped from
            // FatherCollection.
            if (DbContext.Entry(model.Entity).State != EntityState.Detached)
            {
                DbContext.Set<BomRoutingMaterial>().Remove(model.Entity);
            }

            // The entity's Sequence is used as the index of its slot item. The entity has already
            // been removed from FatherCollection, so GetBomRoutingMaterialModel does not find it
            // again. Instead it creates and adds a fresh entity with the same sequence. Reversing
            // these steps would hand the deleted entity back to the slot.
            var bomRoutingMaterialClicheCollectionItemViewModel = _bomRoutingMaterialClicheCollectionItemViewModels.ElementAt(model.Entity.Sequence.Value);
            bomRoutingMaterialClicheCollectionItemViewModel.Model = GetBomRoutingMaterialModel(model.Entity.Sequence.Value);
            // Clears the slot's product and its search selection so the blank entity shows no
            // product.
            bomRoutingMaterialClicheCollectionItemViewModel.ProductId = 0;
            bomRoutingMaterialClicheCollectionItemViewModel.ProductsSearchListViewModel.SelectedModel = null;
        }

        /// <summary>
        /// Returns a model over the first cliché entity in FatherCollection, as filtered by
        /// Predicate, that has the given sequence. If there is none, it creates a Cliche/Processing
        /// entity with that sequence, adds it to FatherCollection and returns that instead. For
        /// example, an empty collection and sequence 0 produce one new entity with Sequence 0.
        /// </summary>
        private BomRoutingMaterialModel GetBomRoutingMaterialModel(int sequence)
        {
            if (FatherCollection.Where(Predicate).Any(x => x.Sequence == sequence))
            {
                return new BomRoutingMaterialModel(FatherCollection.Where(Predicate).First(x => x.Sequence == sequence));
            }
            else
            {
                BomRoutingMaterial bomRoutingMaterial = new BomRoutingMaterial
                {
                    Sequence = sequence,
                    MaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Cliche"),
                    TypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing")
                };

                FatherCollection.Add(bomRoutingMaterial);
                return new BomRoutingMaterialModel(bomRoutingMaterial);
            }
        }

        /// <summary>
        /// Selection callback of the slot item. It does nothing unless the OverrideDataOnBom
        /// setting is true. It also returns early when the chosen product matches the product
        /// already on slot 0, so picking the same cliché again does not wipe the rows.
        /// </summary>
        private void _onSelectedCliche(ProductModel productModel)

        {
            var overrideData = AppSettings.GetValue<bool>("ManufacturingInformations.OverrideDataOnBom");
            if (!overrideData)
            {
                return;
            }

            if (productModel.Entity.Id == BomRoutingMaterialClicheCollectionItemViewModel.First().Model.Entity.ProductId)
            {
                return;
            }

            // Lookups go through a new context on the selected connection string, which is
            // disposed when the method ends; the view model's DbContext is not used for them.
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Stereo definition for the chosen product, used after the rows are filled to copy
                // header values onto the BOM. A null result skips that whole part.
                var stereoDefinition = db.StereoDefinitions.Where(x => x.ProductId == productModel.Entity.Id).FirstOrDefault();

                // The parent's printing mode chooses the layout. Flexo uses one combined
                // color/paint list; every other mode uses separate color and paint lists.
                if (BomRoutingMaterialsInnerViewModel.MachinePrintingId == (int)MachinePrintingModeTierTypes.Flexo)
                {
                    // Every row is cleared first, including product, stereo product, density and
                    // anilox, so rows that the new definition does not fill are left empty.
                    foreach (var item in BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels)
                    {
                        item.Quantity_gm2 = 0M;
                        item.Coverage_perc = null;
                        item.SheetCoverage_cmq = null;
                        item.PieceCoverage_cmq = null;
                        item.ProductId = null;
                        item.ProductsSearchListViewModel.SelectedModel = null;
                        item.StereoProductsSearchListViewModel.SelectedModel = null;
                        item.Model.Entity.StereoProductId = null;
                        item.Model.Entity.Density = 0;
                        item.AniloxTypeId = null;
                        item.AniloxQuantity = null;
                        item.AniloxTypesSearchListViewModel.SelectedModel = null;
                    }

                    // Without a non-deleted stereo definition for the chosen product the list is
                    // empty. Rows are ordered by Sequence so they fill slots in
                    // plate order.
                    var stereoDefinitionInks = db.StereoDefinitions.Where(x => !x.IsDeleted && x.ProductId == productModel.Entity.Id).Include(x => x.StereoDefinitionInks).FirstOrDefault()?.StereoDefinitionInks.Where(x => !x.IsDeleted && (x.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Color") || x.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Paint"))).OrderBy(x => x.Sequence).ToList() ?? new List<StereoDefinitionInk>();

                    // Each color or paint gets the default anilox type of its product. The ink's
                    // product must exist and not be deleted, or First throws.
                    foreach (var stereoDefinitionInkPaint in stereoDefinitionInks)
                    {
                        var aniloxTypeId = db.Products.Where(x => !x.IsDeleted && x.Id == stereoDefinitionInkPaint.ProductId).Select(x => x.DefaultAniloxTypeId).First();

                        // A default anilox is kept only if that anilox type exists, is not deleted
                        // and has a non-deleted AniloxTypeMachines row for the routing's machine.
                        // Otherwise it becomes null, and the setter leaves the anilox selection
                        // empty.
                        if (!aniloxTypeId.IsNullOrZero())
                        {
                            var aniloxType = db.AniloxTypes.Where(x => !x.IsDeleted && x.Id == aniloxTypeId).Include("AniloxTypeMachines").FirstOrDefault();
                            if (aniloxType == null || !aniloxType.AniloxTypeMachines.Any(x => !x.IsDeleted && x.MachineId == MachineId))
                            {
                                aniloxTypeId = null;
                            }
                        }

                        setStereoDefinitionColorPaint(stereoDefinitionInkPaint, aniloxTypeId);
                    }
                }
                else
                {
                    // Non-Flexo path: the color rows are cleared here. Their product is set to
                    // null first and their search selections are cleared after it.
                    foreach (var item in BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel)
                    {
                        item.Quantity_gm2 = 0M;
                        item.Coverage_perc = null;
                        item.SheetCoverage_cmq = null;
                        item.PieceCoverage_cmq = null;
                        item.ProductId = null;
                        item.ProductsSearchListViewModel.SelectedModel = null;
                        item.StereoProductsSearchListViewModel.SelectedModel = null;
                        item.Model.Entity.StereoProductId = null;
                        item.Model.Entity.Density = 0;
                    }

                    // The paint rows are cleared the same way and also lose their anilox type,
                    // anilox selection and anilox paint quantity.
                    foreach (var item in BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel)
                    {
                        item.Quantity_gm2 = 0M;
                        item.Coverage_perc = null;
                        item.SheetCoverage_cmq = null;
                        item.PieceCoverage_cmq = null;
                        item.ProductsSearchListViewModel.SelectedModel = null;
                        item.ProductId = null;
                        item.AniloxTypeId = null;
                        item.AniloxTypesSearchListViewModel.SelectedModel = null;
                        item.AniloxPaintQuantity = null;
                    }

                    // Colors of the definition, ordered by Sequence. This query does not filter
                    // the definition on IsDeleted, and it is empty when the product has no
                    // definition.
                    var stereoDefinitionInks = db.StereoDefinitions.Where(x => x.ProductId == productModel.Entity.Id).Include(x => x.StereoDefinitionInks).FirstOrDefault()?.StereoDefinitionInks.Where(x => !x.IsDeleted && x.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Color")).OrderBy(x => x.Sequence).ToList() ?? new List<StereoDefinitionInk>();

                    foreach (var stereoDefinitionInk in stereoDefinitionInks)
                    {
                        setStereoDefinitionInk(stereoDefinitionInk);
                    }

                    // Paints are read separately and go through the same anilox check as the Flexo
                    // path before being placed by setStereoDefinitionPaint.
                    var stereoDefinitionPaints = db.StereoDefinitions.Where(x => x.ProductId == productModel.Entity.Id).Include(x => x.StereoDefinitionInks).FirstOrDefault()?.StereoDefinitionInks.Where(x => !x.IsDeleted && x.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Paint")).OrderBy(x => x.Sequence).ToList() ?? new List<StereoDefinitionInk>();

                    foreach (var stereoDefinitionPaint in stereoDefinitionPaints)
                    {
                        var aniloxTypeId = db.Products.Where(x => !x.IsDeleted && x.Id == stereoDefinitionPaint.ProductId).Select(x => x.DefaultAniloxTypeId).First();

                        if (!aniloxTypeId.IsNullOrZero())
                        {
                            var aniloxType = db.AniloxTypes.Where(x => !x.IsDeleted && x.Id == aniloxTypeId).Include("AniloxTypeMachines").FirstOrDefault();
                            if (aniloxType == null || !aniloxType.AniloxTypeMachines.Any(x => !x.IsDeleted && x.MachineId == MachineId))
                            {
                                aniloxTypeId = null;
                            }
                        }

                        setStereoDefinitionPaint(stereoDefinitionPaint, aniloxTypeId);
                    }
                }


                // Header values are copied only when the product has a stereo definition.
                if (stereoDefinition != null)
                {
                    // The parent BOM model is reached through the routing's source list cast to
                    // BomComponentsInnerViewModel. If any step is null the method returns, which
                    // also skips the cutter handling.
                    var bomModel = (BomRoutingMaterialsInnerViewModel?.BomRoutingEditViewModel?.SourceInnerEditableListViewModel as BomComponentsInnerViewModel)?.FatherBomModel;
                    if (bomModel == null)
                    {
                        return;
                    }

                    bomModel.Entity.BomDetail.PaintsNumber = stereoDefinition.PaintsNumber;
                    // Nullable coverage and area values become 0 when the definition has none. The
                    // paint and ink counts are copied as they are.
                    bomModel.PaintCoverage = stereoDefinition.PaintCoverage.GetValueOrDefault();
                    bomModel.M2Paint = stereoDefinition.M2Paint.GetValueOrDefault();
                    bomModel.Entity.BomDetail.InksNumber = stereoDefinition.InksNumber;
                    bomModel.InkCoverage = stereoDefinition.InkCoverage.GetValueOrDefault();
                    bomModel.M2Ink = stereoDefinition.M2Ink.GetValueOrDefault();
                    // An empty or null customer reference on the definition leaves the BOM's
                    // existing reference unchanged.
                    if (!string.IsNullOrEmpty(stereoDefinition.CustomerReference))
                    {
                        bomModel.CustomerReference = stereoDefinition.CustomerReference;
                    }

                    // Piece width and length are copied only when both are non-zero. Coverage is
                    // then recalculated on every color and paint row against the BOM model, which
                    // now holds those updated dimensions. That is why the recalculation follows
                    // the assignment.
                    if (!stereoDefinition.PieceWidth.IsNullOrZero() && !stereoDefinition.PieceLength.IsNullOrZero())
                    {
                        bomModel.PieceWidth = stereoDefinition.PieceWidth.Value;
                        bomModel.PieceLength = stereoDefinition.PieceLength.Value;

                        if (BomRoutingMaterialsInnerViewModel.MachinePrintingId == (int)MachinePrintingModeTierTypes.Flexo)
                        {

                            foreach (var item in BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels)
                            {
                                item.Model.CalculateCoverage(bomModel);
                            }
                        }
                        else
                        {
                            foreach (var item in BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel)
                            {
                                item.Model.CalculateCoverage(bomModel);
                            }

                            foreach (var item in BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel)
                            {
                                item.Model.CalculateCoverage(bomModel);
                            }
                        }
                    }

                    // Quality is overwritten only when the definition has a non-zero one.
                    if (!stereoDefinition.QualityId.IsNullOrZero())
                    {
                        bomModel.ProductionQualityId = stereoDefinition.QualityId.Value;
                    }

                    // Places the definition's cutter product on a routing of the same BOM that
                    // runs on a suitable machine.
                    if (!stereoDefinition.CutterId.IsNullOrZero())
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            int notCutting = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");

                            // machineIds lists machines whose cutting mode is set and is not
                            // NotCutting. linkedMachineIds lists machines tied through non-deleted
                            // ToolsMachines rows to a tool whose product is the cutter.
                            var machineIds = dbContext.Machines.Where(x => x.CuttingModeId != null && x.CuttingModeId != notCutting).Select(x => x.Id).ToList();
                            var linkedMachineIds = dbContext.ToolsMachines.Where(x => x.Tool.ProductId == stereoDefinition.CutterId && !x.IsDeleted).Select(x => x.MachineId).ToList();

                            BomRoutingEditViewModel matchMachine = null;

                            // The first component whose routing machine is linked to the cutter is
                            // preferred. Otherwise the first component on any cutting machine is
                            // taken. If neither exists, matchMachine stays null and nothing is
                            // changed.
                            if ((BomRoutingMaterialsInnerViewModel.BomRoutingEditViewModel.SourceInnerEditableListViewModel as BomComponentsInnerViewModel).BomComponents.FirstOrDefault(x => linkedMachineIds.Contains(x.Model.Entity.BomRouting.MachineId)) != null)
                            {
                                matchMachine = (BomRoutingMaterialsInnerViewModel.BomRoutingEditViewModel.SourceInnerEditableListViewModel as BomComponentsInnerViewModel).BomComponents.FirstOrDefault(x => linkedMachineIds.Contains(x.Model.Entity.BomRouting.MachineId));
                            }
                            else
                            {
                                matchMachine = (BomRoutingMaterialsInnerViewModel.BomRoutingEditViewModel.SourceInnerEditableListViewModel as BomComponentsInnerViewModel).BomComponents.FirstOrDefault(x => machineIds.Contains(x.Model.Entity.BomRouting.MachineId));
                            }

                            if (matchMachine != null)
                            {
                                // Product ids of the materials on the matched routing, captured
                                // before any of them is replaced.
                                var productIds = matchMachine.BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsInnerEditableListViewModel.BomRoutingMaterialCollectionItemViewModels.Select(x => x.Model.Entity.ProductId).ToList();

                                foreach (var productId in productIds)
                                {
                                    var product = db.Products.Include("ProductGroup")
                                        .Include("ProductGroup.Material")
                                        .Where(x => x.Id == productId).First();

                                    // The first material whose product group's material type is
                                    // Cutter gets the new cutter id, after the BOM's field
                                    // management resets its properties. The method then returns,
                                    // so only one existing cutter is replaced.
                                    if (product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.Cutter)
                                    {
                                        (matchMachine.SourceInnerEditableListViewModel as BomComponentsInnerViewModel).BomViewModelFieldsManagement.ResetProperties();
                                        matchMachine.BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsInnerEditableListViewModel.BomRoutingMaterialCollectionItemViewModels.Where(x => x.Model.Entity.ProductId == productId).First().ProductId = stereoDefinition.CutterId.Value;
                                        return;
                                    }
                                }

                                // No existing cutter material was found, so the cutter is added as
                                // a new material row on the matched routing.
                                var cuts = matchMachine.BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsInnerEditableListViewModel;
                                cuts.Add(stereoDefinition.CutterId.Value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The ink's Sequence is used directly as the index into the color rows. Inks without a
        /// sequence, or with a sequence not below the row count, are skipped. For example, sequence
        /// 2 with four rows fills row 2 with the product, the three coverage values and, when it is
        /// non-zero, the stereo product.
        /// </summary>
        private void setStereoDefinitionInk(StereoDefinitionInk stereoDefinitionInk)
        {
            if (!stereoDefinitionInk.Sequence.HasValue)
            {
                return;
            }

            if (stereoDefinitionInk.Sequence.Value < BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel.Count())
            {
                BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel[stereoDefinitionInk.Sequence.Value].Model.Entity.Sequence = stereoDefinitionInk.Sequence;
                BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel[stereoDefinitionInk.Sequence.Value].ProductsSearchListViewModel.SetSelectedModel(stereoDefinitionInk.ProductId);
                BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel[stereoDefinitionInk.Sequence.Value].Coverage_perc = stereoDefinitionInk.Coverage;
                BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel[stereoDefinitionInk.Sequence.Value].SheetCoverage_cmq = stereoDefinitionInk.SheetCoverageCmq;
                BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel[stereoDefinitionInk.Sequence.Value].PieceCoverage_cmq = stereoDefinitionInk.PieceCoverageCmq;
                if (!stereoDefinitionInk.StereoProductId.IsNullOrZero())
                {
                    BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel[stereoDefinitionInk.Sequence.Value].StereoProductsSearchListViewModel.SetSelectedModel(stereoDefinitionInk.StereoProductId.Value);
                }
            }
        }

        /// <summary>
        /// Paint sequences are shifted down by MaxPrintingUnits to index the paint rows, and the
        /// stored sequence is renumbered from the routing machine's own unit count. For example,
        /// with MaxPrintingUnits 6 and MachinePrintingUnits 4, paint sequence 7 goes to row 1 and
        /// is stored as sequence 5. Paints without a sequence are skipped.
        /// </summary>
        private void setStereoDefinitionPaint(StereoDefinitionInk stereoDefinitionInk, int? aniloxTypeId)
        {
            if (!stereoDefinitionInk.Sequence.HasValue)
            {
                return;
            }

            int sequenceIndex = stereoDefinitionInk.Sequence.Value - MaxPrintingUnits;

            if (sequenceIndex < BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel.Count())
            {
                BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel[sequenceIndex].Model.Entity.Sequence = (int?)(MachinePrintingUnits + sequenceIndex);
                BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel[sequenceIndex].ProductsSearchListViewModel.SetSelectedModel(stereoDefinitionInk.ProductId);
                BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel[sequenceIndex].Coverage_perc = stereoDefinitionInk.Coverage;
                BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel[sequenceIndex].SheetCoverage_cmq = stereoDefinitionInk.SheetCoverageCmq;
                BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel[sequenceIndex].PieceCoverage_cmq = stereoDefinitionInk.PieceCoverageCmq;
                // The anilox selection is set only when the checked anilox id is non-zero; a null
                // or dropped anilox leaves the row's cleared selection in place.
                if (!aniloxTypeId.IsNullOrZero())
                {
                    BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel[sequenceIndex].AniloxTypesSearchListViewModel.SetSelectedModel(aniloxTypeId.Value);
                }
            }
        }

        /// <summary>
        /// Flexo path: the sequence indexes the combined list directly, and a sequence not below
        /// the row count is skipped. The row's MaterialTypeId is copied from the ink, so the row is
        /// marked as color or paint by the definition. Anilox and stereo product are set only when
        /// they are non-zero.
        /// </summary>
        private void setStereoDefinitionColorPaint(StereoDefinitionInk stereoDefinitionInk, int? aniloxTypeId)
        {
            if (!stereoDefinitionInk.Sequence.HasValue)
            {
                return;
            }

            if (stereoDefinitionInk.Sequence.Value < BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels.Count())
            {
                BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels[stereoDefinitionInk.Sequence.Value].Model.Entity.Sequence = stereoDefinitionInk.Sequence;
                BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels[stereoDefinitionInk.Sequence.Value].MaterialTypeId = stereoDefinitionInk.MaterialTypeId;
                BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels[stereoDefinitionInk.Sequence.Value].ProductsSearchListViewModel.SetSelectedModel(stereoDefinitionInk.ProductId);
                BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels[stereoDefinitionInk.Sequence.Value].Coverage_perc = stereoDefinitionInk.Coverage;
                BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels[stereoDefinitionInk.Sequence.Value].SheetCoverage_cmq = stereoDefinitionInk.SheetCoverageCmq;
                BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels[stereoDefinitionInk.Sequence.Value].PieceCoverage_cmq = stereoDefinitionInk.PieceCoverageCmq;
                if (!aniloxTypeId.IsNullOrZero())
                {
                    BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels[stereoDefinitionInk.Sequence.Value].AniloxTypesSearchListViewModel.SetSelectedModel(aniloxTypeId.Value);
                }

                if (!stereoDefinitionInk.StereoProductId.IsNullOrZero())
                {
                    BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels[stereoDefinitionInk.Sequence.Value].StereoProductsSearchListViewModel.SetSelectedModel(stereoDefinitionInk.StereoProductId.Value);
                }
            }
        }

        /// <summary>
        /// Drops the slot collection and raises a change notification. A binding that reads the
        /// property again triggers the getter, which rebuilds the single item from FatherCollection
        /// at sequence 0 using the current machine id and printing mode id.
        /// </summary>
        public void ResetCliches()
        {
            _bomRoutingMaterialClicheCollectionItemViewModels = null;
            NotifyPropertyChanged(nameof(BomRoutingMaterialClicheCollectionItemViewModel));
        }
        #endregion
    }
}
