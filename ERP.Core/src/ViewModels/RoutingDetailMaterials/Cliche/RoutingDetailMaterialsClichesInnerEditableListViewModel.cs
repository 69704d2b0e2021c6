/*
 * Manages the cliche material rows of one routing detail. The shared material collection is
 * filtered to undeleted rows whose material type and type ids match the configured Cliche and
 * Processing values, and these rows are shown as a lazily built list of slot view models, one per
 * printing unit. Each slot is backed either by an existing row with the slot's sequence or by a
 * new row added to the shared collection. When a slot reports a chosen product, the handler clears
 * the owner's color and paint slots, refills them from that product's stereo definition, and
 * places the definition's cutter on a routing detail that runs on a cutting machine.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using ERP.Core.Models;
using ERP.Core.ViewModels.RoutingDetailMaterials.Color;
using ERP.Core.ViewModels.RoutingDetails;
using ERP.Core.ViewModels.RoutingDetailMaterials.Paint;
using ERP.Core.ViewModels.RoutingDetailMaterials.Material;
using ERP.Core.ViewModels.Routings;

namespace ERP.Core.ViewModels.RoutingDetailMaterials.Cliche
{
    /// <summary>
    /// Every row this list shows or creates must pass the filter given to the base constructor, so
    /// new rows get the same Cliche and Processing ids that the filter checks.
    /// </summary>
    public class RoutingDetailMaterialsClichesInnerEditableListViewModel : BaseInnerEditableListViewModel<RoutingDetailMaterialModel, RoutingDetailMaterial>
    {
        /// <summary>
        /// The owning materials view model. The selection handler reaches the color and paint lists
        /// and the parent routing detail list only through it, so it must be set before the slot
        /// collection is read.
        /// </summary>
        private RoutingDetailMaterialsInnerViewModel _routingDetailMaterialsInnerViewModel;
        public int? _printingUnits;

        public RoutingDetailMaterialsInnerViewModel RoutingDetailMaterialsInnerViewModel
        {
            get { return _routingDetailMaterialsInnerViewModel; }
            set
            {
                _routingDetailMaterialsInnerViewModel = value;
                NotifyPropertyChanged(nameof(RoutingDetailMaterialsInnerViewModel));
            }
        }
        /// <summary>
        /// Fixed at one, so the slot collection always holds a single slot with sequence 0.
        /// </summary>
        public int PrintingUnits
        {
            get { return 1; }
        }

        private ObservableCollection<RoutingDetailMaterialClicheCollectionItemViewModel> _routingDetailMaterialClicheCollectionItemsViewModel;

        /// <summary>
        /// The slots are built on the first read and the same instance is returned afterwards.
        /// Delete reads the backing field directly, so it relies on this property having been read
        /// at least once.
        /// </summary>
        public ObservableCollection<RoutingDetailMaterialClicheCollectionItemViewModel>
            RoutingDetailMaterialClicheCollectionsItemViewModel
        {
            get
            {
                if (_routingDetailMaterialClicheCollectionItemsViewModel == null)
                {
                    _routingDetailMaterialClicheCollectionItemsViewModel = new ObservableCollection<RoutingDetailMaterialClicheCollectionItemViewModel>();
                    // Slot index and row sequence are the same number, so slot i is bound to the
                    // filtered row whose Sequence is i.
                    for (int i = 0; i < PrintingUnits; i++)
                    {
                        // Reading the collection can add rows to the shared collection, because a
                        // missing sequence gets a new blank row. Each slot also receives the
                        // selection handler as its callback.
                        _routingDetailMaterialClicheCollectionItemsViewModel.Add(new RoutingDetailMaterialClicheCollectionItemViewModel(GetRoutingDetailMaterialModel(i), Window, DbContext,
                            RoutingDetailMaterialsInnerViewModel.RoutingDetailMaterialsClichesInnerEditableListViewModel,
                            _onSelectedCliche));
                    }
                }
                return _routingDetailMaterialClicheCollectionItemsViewModel;
            }
        }


        /// <summary>
        /// The filter reads both setting ids every time it is evaluated, so it compares against the
        /// current configuration values.
        /// </summary>
        public RoutingDetailMaterialsClichesInnerEditableListViewModel(
            RoutingDetailMaterialsInnerViewModel routingDetailMaterialsInnerListViewModel,
            ObservableCollection<RoutingDetailMaterial> fatherCollection, ErpDatabaseContainer dbContext) : base(
            fatherCollection, dbContext,
            x => x.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Cliche") && x.TypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing") && !x.IsDeleted)

        {
            RoutingDetailMaterialsInnerViewModel = routingDetailMaterialsInnerListViewModel;
        }

        public override RoutingDetailMaterialModel ModelBuilder(RoutingDetailMaterial entity)
        {
            return new RoutingDetailMaterialModel(entity);
        }

        public override void Add(object param)
        {
        }

        public override void Edit(RoutingDetailMaterialModel model)
        {
        }
        /// <summary>
        /// Expects the row's Sequence to be set and to be a valid slot index, because ElementAt
        /// throws otherwise.
        /// </summary>
        public override void Delete(RoutingDetailMaterialModel model)
        {
            FatherCollection.Remove(model.Entity);
            // A new row exists only in the shared collection, so removing it from the collection
            // is enough. A row that is already stored is also removed from the context, and it is
            // deleted in the database on the next save.
            if (!model.Entity.IsNew)
            {
                DbContext.Set<RoutingDetailMaterial>().Remove(model.Entity);
            }

            // Resetto il viewmodel
            var viewModel = _routingDetailMaterialClicheCollectionItemsViewModel.ElementAt(model.Entity.Sequence.Value);
            // The old row has already left the shared collection, so this call finds no match and
            // creates a blank row with the same sequence. For example, deleting the slot 0 row
            // gives slot 0 a new unsaved row with Sequence 0 and the Cliche and Processing ids.
            viewModel.Model = GetRoutingDetailMaterialModel(model.Entity.Sequence.Value);
            viewModel.ProductId = 0;
            viewModel.ProductsSearchListViewModel.SelectedModel = null;
        }

        /// <summary>
        /// Returns the filtered row with the given sequence or, if there is none, a new row that is
        /// added to the shared collection. With duplicate sequences, the first matching row in
        /// collection order wins.
        /// </summary>
        private RoutingDetailMaterialModel GetRoutingDetailMaterialModel(int sequence)
        {
            if (FatherCollection.Where(Predicate).Any(x => x.Sequence == sequence))
            {
                return new RoutingDetailMaterialModel(FatherCollection.Where(Predicate).First(x => x.Sequence == sequence));
            }

            var routingDetailMaterial = new RoutingDetailMaterial()
            {
                Sequence = sequence,
                MaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Cliche"),
                TypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing"),
            };
            FatherCollection.Add(routingDetailMaterial);

            return new RoutingDetailMaterialModel(routingDetailMaterial);
        }

        /// <summary>
        /// Called by a slot when a cliche product is selected. The product's stereo definition
        /// drives the colors, paints and cutter of the whole routing detail.
        /// </summary>
        private void _onSelectedCliche(ProductModel productModel)
        {
            // With the override setting off, the selection changes only the slot itself and
            // nothing else is touched.
            var overrideDataOnBom = AppSettings.GetValue<bool>("ManufacturingInformations.OverrideDataOnBom");
            if (!overrideDataOnBom)
            {
                return;
            }

            // Only the first slot is compared, which is enough because there is exactly one slot.
            // Selecting the product already stored on its row leaves every other list as it is.
            if (productModel.Entity.Id == RoutingDetailMaterialClicheCollectionsItemViewModel.First().Model.Entity.ProductId)
            {
                // Sono uguali, non fare nulla
                return;
            }

            // Reset colori
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // Every color slot is cleared before the new definition is applied, including
                // quantity, coverage, product, stereo product and density. Slots that the
                // definition does not fill stay empty.
                foreach (RoutingDetailMaterialColorCollectionItemViewModel routingDetailMaterialColorCollectionItemViewModel in RoutingDetailMaterialsInnerViewModel.RoutingDetailMaterialsColorsInnerEditableListViewModel.RoutingDetailMaterialColorCollectionItemViewModel)
                {
                    // Reset prodotti selezionati
                    routingDetailMaterialColorCollectionItemViewModel.Quantity_gm2 = 0;
                    routingDetailMaterialColorCollectionItemViewModel.Coverage_perc = 0;
                    routingDetailMaterialColorCollectionItemViewModel.ProductId = null;
                    routingDetailMaterialColorCollectionItemViewModel.ProductsSearchListViewModel.SelectedModel = null;
                    routingDetailMaterialColorCollectionItemViewModel.StereoProductsSearchListViewModel.SelectedModel = null;
                    routingDetailMaterialColorCollectionItemViewModel.Model.Entity.StereoProductId = null;
                    routingDetailMaterialColorCollectionItemViewModel.Model.Entity.Density = 0;
                }
                // Paint slots are cleared the same way, but only quantity, coverage and product.
                foreach (RoutingDetailMaterialPaintCollectionItemViewModel routingDetailMaterialPaintCollectionItemViewModel in RoutingDetailMaterialsInnerViewModel.RoutingDetailMaterialPaintsInnerEditableListViewModel.RoutingDetailMaterialPaintCollectionItemViewModel)
                {
                    // Reset prodotti selezionati
                    routingDetailMaterialPaintCollectionItemViewModel.Quantity_gm2 = 0;
                    routingDetailMaterialPaintCollectionItemViewModel.Coverage_perc = 0;
                    routingDetailMaterialPaintCollectionItemViewModel.ProductsSearchListViewModel.SelectedModel = null;
                    routingDetailMaterialPaintCollectionItemViewModel.ProductId = null;
                }


                // Without a definition the method stops here, so the color and paint slots stay
                // cleared and no cutter is placed.
                var stereoDefinition = dbContext.StereoDefinitions.Where(x => x.ProductId == productModel.Entity.Id).FirstOrDefault();
                if (stereoDefinition == null)
                {
                    return;
                }


                // Loads the definition's inks together with it and keeps only the color inks,
                // sorted by sequence. Each ink lands in the color slot whose index equals its
                // sequence.
                var stereoDefinitionColors = dbContext.StereoDefinitions.Where(x => x.ProductId == productModel.Entity.Id).Include(x => x.StereoDefinitionInks).First().StereoDefinitionInks.Where(x => x.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Color")).OrderBy(x => x.Sequence).ToList();
                foreach (var stereoDefinitionInk in stereoDefinitionColors)
                {
                    setStereoDefinitionInk(stereoDefinitionInk);
                }
                // Same query as for the colors, filtered to the configured paint material type and
                // placed into the paint slots.
                var stereoDefinitionPaints = dbContext.StereoDefinitions.Where(x => x.ProductId == productModel.Entity.Id).Include(x => x.StereoDefinitionInks).First().StereoDefinitionInks.Where(x => x.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Paint")).OrderBy(x => x.Sequence).ToList();
                foreach (var stereoDefinitionInk in stereoDefinitionPaints)
                {
                    setStereoDefinitionPaint(stereoDefinitionInk);
                }


                // Trasforatore

                if (stereoDefinition != null && !stereoDefinition.CutterId.IsNullOrZero())
                {
                    using (var def = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Id of the cutting mode that means a machine does not cut.
                        int notCutting = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");

                        // Machines count as cutting machines when they have a cutting mode and
                        // that mode is not the not-cutting one.
                        var machineIds = def.Machines.Where(x => x.CuttingModeId != null && x.CuttingModeId != (int?)notCutting).Select(x => x.Id).ToList();
                        // Machines linked, through undeleted tool records, to a tool whose product
                        // is the definition's cutter.
                        var linkedMachineIds =
                            def.ToolsMachines.Where(x => x.Tool.ProductId == stereoDefinition.CutterId && !x.IsDeleted)
                                .Select(x => x.MachineId)
                                .ToList();

                        // Searches the sibling routing details of the parent list for one that
                        // runs on a machine linked to the cutter.
                        var cuttingExec =
                            (RoutingDetailMaterialsInnerViewModel.RoutingDetailCollectionItemViewModel
                                .SourceInnerEditableListViewModel as RoutingDetailsInnerEditableListViewModel)
                            .RoutingDetails.FirstOrDefault(x => linkedMachineIds.Contains(x.Model.Entity.MachineId));

                        RoutingDetailCollectionItemViewModel routingDetailWithCutting = null;
                        // A detail on a linked machine is preferred. Otherwise the first detail on
                        // any cutting machine is used. For example, if details run on machines 3
                        // and 7, and only 7 is linked to the cutter, then detail 7 is chosen even
                        // when 3 also cuts.
                        if (cuttingExec != null)
                        {
                            routingDetailWithCutting =
                            (RoutingDetailMaterialsInnerViewModel.RoutingDetailCollectionItemViewModel
                                .SourceInnerEditableListViewModel as RoutingDetailsInnerEditableListViewModel)
                            .RoutingDetails.FirstOrDefault(x => linkedMachineIds.Contains(x.Model.Entity.MachineId));
                        }
                        else
                        {
                            routingDetailWithCutting =
                            (RoutingDetailMaterialsInnerViewModel.RoutingDetailCollectionItemViewModel
                                .SourceInnerEditableListViewModel as RoutingDetailsInnerEditableListViewModel)
                            .RoutingDetails.FirstOrDefault(x => machineIds.Contains(x.Model.Entity.MachineId));
                        }

                        // If no detail qualifies, the cutter is not placed anywhere.
                        if (routingDetailWithCutting != null)
                        {
                            // Product ids of the chosen detail's material rows, in row order, used
                            // to find an existing cutter row.
                            var materialProductsIdInRouting =
                                routingDetailWithCutting.RoutingDetailMaterialsInnerViewModel
                                    .RoutingDetailMaterialsInnerEditableListViewModel
                                    .RoutingDetailMaterialCollectionItemViewModels.Select(x => x.Model.Entity.ProductId)
                                    .ToList();

                            foreach (var productId in materialProductsIdInRouting)
                            {
                                // A material row whose product id has no matching product, for
                                // example a row with no product chosen yet, is skipped.
                                var db = dbContext.Products.Include("ProductGroup").Include("ProductGroup.Material")
                                    .FirstOrDefault(x => x.Id == productId);
                                if (db == null)
                                {
                                    continue;
                                }
                                // The first row whose product belongs to a cutter-type group gets
                                // the definition's cutter, and the method then ends. Any later
                                // cutter rows are left as they are.
                                if (db.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.Cutter)
                                {
                                    var routingDetailMaterialSelected =
                                        routingDetailWithCutting.RoutingDetailMaterialsInnerViewModel
                                    .RoutingDetailMaterialsInnerEditableListViewModel
                                    .RoutingDetailMaterialCollectionItemViewModels.First(x => x.Model.Entity.ProductId == productId);

                                    routingDetailMaterialSelected.ProductId = stereoDefinition.CutterId.Value;
                                    return;
                                }
                            }

                            // Reached only when the detail has no cutter row yet, so the cutter is
                            // added as a new material row.
                            routingDetailWithCutting.RoutingDetailMaterialsInnerViewModel.RoutingDetailMaterialsInnerEditableListViewModel.Add(stereoDefinition.CutterId.Value);


                        }
                    }
                }

            }
        }
        /// <summary>
        /// Copies one color ink into the color slot whose index equals the ink's sequence. Inks
        /// without a sequence are ignored.
        /// </summary>
        private void setStereoDefinitionInk(StereoDefinitionInk stereoDefinitionInk)
        {
            if (!stereoDefinitionInk.Sequence.HasValue)
            {
                return;
            }
            // Sequences beyond the last slot are dropped. For example, with four color slots, an
            // ink with sequence 2 fills slot 2, while sequence 4 or higher changes nothing.
            if (stereoDefinitionInk.Sequence < RoutingDetailMaterialsInnerViewModel.RoutingDetailMaterialsColorsInnerEditableListViewModel.RoutingDetailMaterialColorCollectionItemViewModel.Count())
            {
                RoutingDetailMaterialsInnerViewModel.RoutingDetailMaterialsColorsInnerEditableListViewModel.RoutingDetailMaterialColorCollectionItemViewModel[(Int32)stereoDefinitionInk.Sequence].Model.Entity.Sequence = stereoDefinitionInk.Sequence;

                // Selects the ink's product in the slot's product search by id and then copies its
                // coverage.
                RoutingDetailMaterialsInnerViewModel.RoutingDetailMaterialsColorsInnerEditableListViewModel.RoutingDetailMaterialColorCollectionItemViewModel[(Int32)stereoDefinitionInk.Sequence].ProductsSearchListViewModel.SetSelectedModel(stereoDefinitionInk.ProductId);
                RoutingDetailMaterialsInnerViewModel.RoutingDetailMaterialsColorsInnerEditableListViewModel.RoutingDetailMaterialColorCollectionItemViewModel[(Int32)stereoDefinitionInk.Sequence].Coverage_perc = stereoDefinitionInk.Coverage;
            }

            // la quantita non si può impostare perchè c'è un metodo che la ricalcola a seconda di centesimale e fattore, solo copertura


        }
        /// <summary>
        /// Same as for colors, but the ink is written into the paint slot with the matching index.
        /// </summary>
        private void setStereoDefinitionPaint(StereoDefinitionInk stereoDefinitionInk)
        {
            if (!stereoDefinitionInk.Sequence.HasValue)
            {
                return;
            }
            // With four paint slots, an ink with sequence 3 fills the last slot, and sequence 4 is
            // ignored.
            if (stereoDefinitionInk.Sequence < RoutingDetailMaterialsInnerViewModel.RoutingDetailMaterialPaintsInnerEditableListViewModel.RoutingDetailMaterialPaintCollectionItemViewModel.Count())
            {
                RoutingDetailMaterialsInnerViewModel.RoutingDetailMaterialPaintsInnerEditableListViewModel.RoutingDetailMaterialPaintCollectionItemViewModel[(Int32)stereoDefinitionInk.Sequence].Model.Entity.Sequence = stereoDefinitionInk.Sequence;

                RoutingDetailMaterialsInnerViewModel.RoutingDetailMaterialPaintsInnerEditableListViewModel.RoutingDetailMaterialPaintCollectionItemViewModel[(Int32)stereoDefinitionInk.Sequence].ProductsSearchListViewModel.SetSelectedModel(stereoDefinitionInk.ProductId);
                RoutingDetailMaterialsInnerViewModel.RoutingDetailMaterialPaintsInnerEditableListViewModel.RoutingDetailMaterialPaintCollectionItemViewModel[(Int32)stereoDefinitionInk.Sequence].Coverage_perc = stereoDefinitionInk.Coverage;
            }

            // la quantita non si può impostare perchè c'è un metodo che la ricalcola a seconda di centesimale e fattore, solo copertura
        }

    }

}
