/*
 * Presents the paint materials of a BOM routing as one fixed slot per painting unit of the
 * routing's machine. The slots are numbered after the printing units, so paint Sequences follow
 * the colour ones. Both unit counts are read lazily from the database and cached. The slot
 * collection is then built once, and each slot reuses the filtered BomRoutingMaterial with its
 * Sequence in the shared parent collection or adds a blank one. Delete removes an entity and
 * refills its slot with a fresh blank row, finding the slot by subtracting the first slot's
 * Sequence. ResetPaints discards the slots so that they are rebuilt on the next read.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.Models;
    using ERP.Core.ViewModels.BomRoutingMaterials;
    using ERP.Database;
    using ERP.Domain.Components;
    using System.Collections.ObjectModel;
    using System.Data.Entity;
    using System.Linq;

    public class BomRoutingMaterialsPaintsInnerEditableListViewModel : BaseInnerEditableListViewModel<BomRoutingMaterialModel, BomRoutingMaterial>
    {
        #region Members

        private BomRoutingEditViewModel _bomRoutingEditView;

        /// <summary>
        /// Caches for the machine's printing and painting unit counts; null means not yet loaded.
        /// ResetPaints clears neither of them.
        /// </summary>
        public int? _printingUnits;
        public int? _paintingUnits;

        private ObservableCollection<BomRoutingMaterialPaintCollectionItemViewModel> _bomRoutingMaterialPaintCollectionItemViewModels;

        #endregion Members

        #region Propreties

        public BomRoutingEditViewModel BomRoutingEditViewModel
        {
            get
            {
                return _bomRoutingEditView;
            }
            set
            {
                _bomRoutingEditView = value;
                NotifyPropertyChanged(nameof(BomRoutingEditViewModel));
            }
        }
        public int PrintingUnits
        {
            get
            {
                // Same non-tracking lookup as in the colour list, but a null result gives 1 here
                // instead of 0. The cache stays null, so the query repeats on every read. The
                // returned value is the first paint Sequence.
                if (_printingUnits == null)
                {
                    using (var db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _printingUnits = db.Machines.Where(x => x.Id == BomRoutingEditViewModel.Model.Entity.BomRouting.MachineId).AsNoTracking().Select(x => x.PrintingUnits).FirstOrDefault();
                    }
                }
                return _printingUnits == null ? 1 : _printingUnits.Value;
            }
        }
        public int PaintingUnits
        {
            get
            {
                // A null result gives 1, so one paint slot is still built when the machine's
                // painting count is null.
                if (_paintingUnits == null)
                {
                    using (var db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _paintingUnits = db.Machines.Where(x => x.Id == BomRoutingEditViewModel.Model.Entity.BomRouting.MachineId).AsNoTracking().Select(x => x.PaintingUnits).FirstOrDefault();
                    }
                }
                return _paintingUnits == null ? 1 : _paintingUnits.Value;
            }
        }

        public ObservableCollection<BomRoutingMaterialPaintCollectionItemViewModel> BomRoutingMaterialPaintCollectionItemViewModel
        {
            get
            {
                if (_bomRoutingMaterialPaintCollectionItemViewModels == null)
                {
                    _bomRoutingMaterialPaintCollectionItemViewModels = new ObservableCollection<BomRoutingMaterialPaintCollectionItemViewModel>();
                    // Sequences run from PrintingUnits to PrintingUnits+PaintingUnits-1. For
                    // example, 4 printing and 2 painting units give paint sequences 4 and 5, held
                    // in slots 0 and 1. The loop condition re-reads both properties, which are
                    // cached after the first query.
                    for (int i = PrintingUnits; i < PaintingUnits + PrintingUnits; i++)
                    {
                        _bomRoutingMaterialPaintCollectionItemViewModels.Add(new BomRoutingMaterialPaintCollectionItemViewModel(GetBomRoutingMaterialModel(i), Window, DbContext, this));
                    }
                }
                return _bomRoutingMaterialPaintCollectionItemViewModels;
            }
        }

        #endregion Propreties

        #region Constructor
        /// <summary>
        /// Uses the same filter scheme as the colour list but with the Paint material type id,
        /// which GetBomRoutingMaterialModel also gives to new rows.
        /// </summary>
        public BomRoutingMaterialsPaintsInnerEditableListViewModel(BomRoutingEditViewModel bomRoutingEditViewModel, ObservableCollection<BomRoutingMaterial> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext, x => x.IsDeleted == false && x.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Paint") && x.TypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing"))
        {
            BomRoutingEditViewModel = bomRoutingEditViewModel;

        }

        #endregion Constructor

        #region Methods

        public override BomRoutingMaterialModel ModelBuilder(BomRoutingMaterial entity) => new BomRoutingMaterialModel(entity);

        #endregion Methods

        /// <summary>
        /// Nothing is added here; the paint slots are fixed by the machine's painting units.
        /// </summary>
        public override void Add(object param)
        {
        }

        /// <summary>
        /// Rows are edited inline in the list; no edit form is opened.
        /// </summary>
        public override void Edit(BomRoutingMaterialModel model)
        {
        }

        public override void Delete(BomRoutingMaterialModel model)
        {
            FatherCollection.Remove(model.Entity);
            // Only an entity that DbContext tracks is removed from its set; a detached entity is
            // just dropped from the parent collection.
            if (DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached) DbContext.Set<BomRoutingMaterial>().Remove(model.Entity);

            // Slots start at Sequence PrintingUnits, not 0, so the first slot's Sequence is
            // subtracted. With slots at 4 and 5, deleting sequence 5 gives index 1. Replacement
            // rows reuse their Sequence, so the first slot's Sequence does not change after it is
            // refilled.
            var first = _bomRoutingMaterialPaintCollectionItemViewModels.First().Model.Entity.Sequence.Value;
            var index = model.Entity.Sequence.Value - first;
            var viewModel = _bomRoutingMaterialPaintCollectionItemViewModels.ElementAt(index);
            viewModel.Quantity_gm2 = 0;
            viewModel.Coverage_perc = null;
            viewModel.SheetCoverage_cmq = null;
            viewModel.PieceCoverage_cmq = null;
            // The removed entity no longer matches the filter, so this adds a blank paint entity
            // with the same Sequence to FatherCollection and puts it in the slot.
            viewModel.Model = GetBomRoutingMaterialModel(model.Entity.Sequence.Value);
            viewModel.ProductId = null;
            viewModel.ProductsSearchListViewModel.SelectedModel = null;
            // Unlike colour slots, paint slots also clear the anilox type id and its search
            // selection.
            viewModel.AniloxTypeId = null;
            viewModel.AniloxTypesSearchListViewModel.SelectedModel = null;
        }

        /// <summary>
        /// Returns the first filtered entity with this Sequence. Otherwise it creates one with the
        /// Paint and Processing ids, adds it to FatherCollection and wraps it in a model.
        /// </summary>
        private BomRoutingMaterialModel GetBomRoutingMaterialModel(int sequence)
        {
            if (FatherCollection.Where(Predicate).Any(x => x.Sequence == sequence))
            {
                return new BomRoutingMaterialModel(FatherCollection.Where(Predicate).First(x => x.Sequence == sequence));
            }

            var entity = new BomRoutingMaterial()
            {
                Sequence = sequence,
                MaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Paint"),
                TypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing"),
            };

            FatherCollection.Add(entity);

            return new BomRoutingMaterialModel(entity);

        }

        /// <summary>
        /// Nulling the cache and raising the change makes a bound view rebuild every paint slot
        /// from FatherCollection, while the unit counts keep their cached values.
        /// </summary>
        public void ResetPaints()
        {
            _bomRoutingMaterialPaintCollectionItemViewModels = null;
            NotifyPropertyChanged(nameof(BomRoutingMaterialPaintCollectionItemViewModel));
        }
    }
}
