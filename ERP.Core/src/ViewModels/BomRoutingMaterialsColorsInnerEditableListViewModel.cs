/*
 * Presents the colour materials of a BOM routing as one fixed slot per printing unit of the
 * routing's machine, and backs each slot with a BomRoutingMaterial in the shared parent
 * collection. The slot collection is built lazily. PrintingUnits is read from the database, and
 * then each slot index doubles as the material's Sequence, reusing a matching entity or adding a
 * blank one. Delete removes an entity and refills its slot with a fresh blank row. ResetColors
 * discards the slots so that the next read rebuilds them.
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

    public class BomRoutingMaterialsColorsInnerEditableListViewModel : BaseInnerEditableListViewModel<BomRoutingMaterialModel, BomRoutingMaterial>
    {
        #region Members

        private BomRoutingEditViewModel _bomRoutingEditView;

        /// <summary>
        /// Cache for the machine's printing-unit count; null means not yet loaded. ResetColors does
        /// not clear it, so the count stays as first read for this instance.
        /// </summary>
        public int? _printingUnits;

        /// <summary>
        /// Slot view models in which position equals the material Sequence; null until the
        /// collection property is first read, and null again after ResetColors.
        /// </summary>
        private ObservableCollection<BomRoutingMaterialColorCollectionItemViewModel> _bomRoutingMaterialColorCollectionItemViewModels;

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
                // Queries a short-lived, non-tracking context rather than DbContext, so the
                // Machine row is not attached to the editing context. A null result leaves the
                // cache null, so the query runs again on the next read, and the property returns
                // 0, which builds no colour slots.
                if (_printingUnits == null)
                {
                    using (var db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _printingUnits = db.Machines.Where(x => x.Id == BomRoutingEditViewModel.Model.Entity.BomRouting.MachineId).AsNoTracking().Select(x => x.PrintingUnits).FirstOrDefault();
                    }
                }
                return _printingUnits == null ? 0 : _printingUnits.Value;
            }
        }

        public ObservableCollection<BomRoutingMaterialColorCollectionItemViewModel> BomRoutingMaterialColorCollectionItemViewModel
        {
            get
            {
                // Built only once. Positions 0 to PrintingUnits-1 become Sequences: a machine with
                // 4 printing units gives sequences 0, 1, 2 and 3. Building can add new entities to
                // FatherCollection for sequences that are missing.
                if (_bomRoutingMaterialColorCollectionItemViewModels == null)
                {
                    _bomRoutingMaterialColorCollectionItemViewModels = new ObservableCollection<BomRoutingMaterialColorCollectionItemViewModel>();
                    for (int i = 0; i < PrintingUnits; i++)
                    {
                        _bomRoutingMaterialColorCollectionItemViewModels.Add(new BomRoutingMaterialColorCollectionItemViewModel(GetBomRoutingMaterialModel(i), Window, DbContext, this, MachinePrintingModeId));
                    }
                }
                return _bomRoutingMaterialColorCollectionItemViewModels;
            }
        }

        public int MachinePrintingModeId { get; set; }
        #endregion Propreties

        #region Constructor

        /// <summary>
        /// The base filter keeps only non-deleted rows whose material type and type ids match the
        /// Color and Processing settings. GetBomRoutingMaterialModel gives new rows those same ids,
        /// so they pass the filter.
        /// </summary>
        public BomRoutingMaterialsColorsInnerEditableListViewModel(BomRoutingEditViewModel bomRoutingEditViewModel, ObservableCollection<BomRoutingMaterial> fatherCollection, ErpDatabaseContainer dbContext, int machinePrintingModeId) : base(fatherCollection, dbContext, x => x.IsDeleted == false && x.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Color") && x.TypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing"))
        {
            BomRoutingEditViewModel = bomRoutingEditViewModel;
            MachinePrintingModeId = machinePrintingModeId;

        }

        #endregion Constructor

        #region Methods

        public override BomRoutingMaterialModel ModelBuilder(BomRoutingMaterial entity) => new BomRoutingMaterialModel(entity);

        #endregion Methods

        /// <summary>
        /// Nothing is added here; the set of rows is fixed by the number of printing units.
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

            // Sequence serves as the index because slots were built with index equal to Sequence,
            // so deleting sequence 2 resets the third slot. The old entity is no longer in
            // FatherCollection, so GetBomRoutingMaterialModel then adds a blank entity with the
            // same Sequence and every slot stays backed.
            var viewModel = _bomRoutingMaterialColorCollectionItemViewModels.ElementAt(model.Entity.Sequence.Value);
            viewModel.Quantity_gm2 = 0;
            viewModel.Coverage_perc = null;
            viewModel.SheetCoverage_cmq = null;
            viewModel.PieceCoverage_cmq = null;
            viewModel.Model = GetBomRoutingMaterialModel(model.Entity.Sequence.Value);
            viewModel.ProductId = null;
            viewModel.ProductsSearchListViewModel.SelectedModel = null;

            // The stereo product id is cleared on the new model's entity, and the selection in its
            // search list is cleared too.
            viewModel.Model.Entity.StereoProductId = null;
            viewModel.StereoProductsSearchListViewModel.SelectedModel = null;
        }

        /// <summary>
        /// Returns the first filtered entity with this Sequence. Otherwise it creates one with the
        /// Color and Processing ids, adds it to FatherCollection and wraps it in a model.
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
                MaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Color"),
                TypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing"),
            };

            FatherCollection.Add(entity);

            return new BomRoutingMaterialModel(entity);

        }

        /// <summary>
        /// Nulling the cache and raising the change makes a bound view re-read the property, which
        /// rebuilds every slot from FatherCollection.
        /// </summary>
        public void ResetColors()
        {
            _bomRoutingMaterialColorCollectionItemViewModels = null;
            NotifyPropertyChanged(nameof(BomRoutingMaterialColorCollectionItemViewModel));
        }
    }
}
