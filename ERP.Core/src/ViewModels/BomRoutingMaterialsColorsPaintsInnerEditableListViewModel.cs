namespace ERP.Core.ViewModels
{
    using ERP.Core.Models;
    using ERP.Core.ViewModels.BomRoutingMaterials;
    using ERP.Database;
    using ERP.Domain.Components;
    using System.Collections.ObjectModel;
    using System.Data.Entity;
    using System.Linq;

    /// <summary>
    /// Ink and varnish slots of a flexo printing step in one list: one slot per printing and
    /// painting unit of the machine, Sequence 0 to PrintingUnits+PaintingUnits-1, the ink slots
    /// first; each slot may hold an ink or a varnish.
    /// </summary>
    public class BomRoutingMaterialsColorsPaintsInnerEditableListViewModel : BaseInnerEditableListViewModel<BomRoutingMaterialModel, BomRoutingMaterial>
    {
        private BomRoutingEditViewModel _bomRoutingEditView;
        private int? _printingUnits;
        private int? _paintingUnits;
        private ObservableCollection<BomRoutingMaterialsColorsPaintsCollectionItemViewModel> _bomRoutingMaterialsColorsPaintsCollectionItemViewModels;

        public BomRoutingMaterialsColorsPaintsInnerEditableListViewModel(BomRoutingEditViewModel bomRoutingEditViewModel, ObservableCollection<BomRoutingMaterial> fatherCollection, ErpDatabaseContainer dbContext, int machinePrintingModeId)
            : base(fatherCollection, dbContext, x => x.IsDeleted == false
                && (x.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Color") || x.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Paint"))
                && x.TypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing"))
        {
            BomRoutingEditViewModel = bomRoutingEditViewModel;
            MachinePrintingModeId = machinePrintingModeId;
        }

        public BomRoutingEditViewModel BomRoutingEditViewModel
        {
            get => _bomRoutingEditView;
            set
            {
                _bomRoutingEditView = value;
                NotifyPropertyChanged(nameof(BomRoutingEditViewModel));
            }
        }

        public int MachinePrintingModeId { get; set; }

        public int PrintingUnits
        {
            get
            {
                if (_printingUnits == null)
                    ReadUnits();
                return _printingUnits ?? 0;
            }
        }

        public int PaintingUnits
        {
            get
            {
                if (_paintingUnits == null)
                    ReadUnits();
                return _paintingUnits ?? 0;
            }
        }

        private void ReadUnits()
        {
            using (var db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var machine = db.Machines.Where(x => x.Id == BomRoutingEditViewModel.Model.Entity.BomRouting.MachineId).AsNoTracking()
                    .Select(x => new { x.PrintingUnits, x.PaintingUnits }).FirstOrDefault();
                _printingUnits = machine?.PrintingUnits;
                _paintingUnits = machine?.PaintingUnits;
            }
        }

        /// <summary>
        /// Slot i holds the material with Sequence i, so list position equals Sequence.
        /// </summary>
        public ObservableCollection<BomRoutingMaterialsColorsPaintsCollectionItemViewModel> BomRoutingMaterialsColorsPaintsCollectionItemViewModels
        {
            get
            {
                if (_bomRoutingMaterialsColorsPaintsCollectionItemViewModels == null)
                {
                    _bomRoutingMaterialsColorsPaintsCollectionItemViewModels = new ObservableCollection<BomRoutingMaterialsColorsPaintsCollectionItemViewModel>();
                    for (int i = 0; i < PrintingUnits + PaintingUnits; i++)
                    {
                        _bomRoutingMaterialsColorsPaintsCollectionItemViewModels.Add(new BomRoutingMaterialsColorsPaintsCollectionItemViewModel(GetBomRoutingMaterialModel(i), Window, DbContext, this, BomRoutingEditViewModel, MachinePrintingModeId));
                    }
                }
                return _bomRoutingMaterialsColorsPaintsCollectionItemViewModels;
            }
        }

        public override BomRoutingMaterialModel ModelBuilder(BomRoutingMaterial entity) => new BomRoutingMaterialModel(entity);

        /// <summary>
        /// Slots come only from the machine's units, so adding by hand is a no-op.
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

        /// <summary>
        /// Empties the slot: its material goes, and a blank one with the same Sequence and
        /// material type takes its place.
        /// </summary>
        public override void Delete(BomRoutingMaterialModel model)
        {
            FatherCollection.Remove(model.Entity);
            if (DbContext.Entry(model.Entity).State != EntityState.Detached) DbContext.Set<BomRoutingMaterial>().Remove(model.Entity);

            var viewModel = _bomRoutingMaterialsColorsPaintsCollectionItemViewModels.ElementAt(model.Entity.Sequence.Value);
            viewModel.Model = GetBomRoutingMaterialModel(model.Entity.Sequence.Value, model.Entity.MaterialTypeId);
            viewModel.Coverage_perc = null;
            viewModel.SheetCoverage_cmq = null;
            viewModel.PieceCoverage_cmq = null;
            viewModel.Quantity_gm2 = 0;
            viewModel.ProductId = null;
            viewModel.ProductsSearchListViewModel.SelectedModel = null;
            viewModel.StereoProductsSearchListViewModel.SelectedModel = null;
            viewModel.AniloxTypeId = null;
            viewModel.AniloxQuantity = null;
            viewModel.AniloxTypesSearchListViewModel.SelectedModel = null;
        }

        /// <summary>
        /// The slot's material; a missing one is added as an ink for a printing unit's slot and as
        /// a varnish for a painting unit's slot, unless a material type is given.
        /// </summary>
        private BomRoutingMaterialModel GetBomRoutingMaterialModel(int sequence, int? materialTypeId = null)
        {
            var existing = FatherCollection.Where(Predicate).FirstOrDefault(x => x.Sequence == sequence);
            if (existing != null)
                return new BomRoutingMaterialModel(existing);

            var entity = new BomRoutingMaterial()
            {
                Sequence = sequence,
                MaterialTypeId = materialTypeId ?? (sequence < PrintingUnits
                    ? AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Color")
                    : AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Paint")),
                TypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing"),
            };
            FatherCollection.Add(entity);
            return new BomRoutingMaterialModel(entity);
        }

        /// <summary>
        /// The slots are built again on the next read, from the machine's units read again.
        /// </summary>
        public void ResetColorsAndPaints()
        {
            _printingUnits = null;
            _paintingUnits = null;
            _bomRoutingMaterialsColorsPaintsCollectionItemViewModels = null;
            NotifyPropertyChanged(nameof(BomRoutingMaterialsColorsPaintsCollectionItemViewModels));
        }
    }
}
