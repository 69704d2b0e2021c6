using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.BomComponents;
using ERP.Core.ViewModels.BomRoutingMaterials;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// One production step (a machine) of a bill of materials, edited in place in the steps list:
    /// its product groups in and out, its pieces out, its palletizing counts and its materials.
    /// </summary>
    public class BomRoutingEditViewModel : BaseCollectionItemViewModel<BomComponentModel, BomComponent>
    {
        private readonly Action _onNumberInOrOutChanged;
        private readonly Action _updateBomWeight;
        private DelegateCommand _importSubSidiaryProductsCommand;
        private BomRoutingMaterialsInnerViewModel _bomRoutingMaterialsInnerViewModel;
        private ObservableCollection<ProductGroup> _productGroupsAvailableForOutput;
        private Dictionary<int, string> _bomRoutingMachineProcessings;
        private bool _canEditProductGroup = true;

        /// <param name="bomComponentsInnerViewModel">The steps list the step belongs to; null for a step shown on its own.</param>
        public BomRoutingEditViewModel(BomComponentsInnerViewModel bomComponentsInnerViewModel, BomComponentModel model, DynaWindow window, ErpDatabaseContainer dbContext,
            Action onNumberInOrOutChanged, Action updateBomWeight, Action updateBct)
            : base(model, window, dbContext, bomComponentsInnerViewModel)
        {
            _onNumberInOrOutChanged = onNumberInOrOutChanged;
            _updateBomWeight = updateBomWeight;
            UpdateBct = updateBct;
        }

        #region Properties

        public BomRouting BomRouting => Model.Entity.BomRouting;

        public Action UpdateBct { get; }

        private BomComponentsInnerViewModel BomComponentsInnerViewModel => SourceInnerEditableListViewModel as BomComponentsInnerViewModel;

        /// <summary>
        /// The step's machine with its materials, read through the screen's context when the step
        /// only carries its id (a step just added).
        /// </summary>
        public Machine Machine
        {
            get
            {
                if (BomRouting.Machine == null && BomRouting.MachineId != 0)
                    BomRouting.Machine = DbContext.Machines.Include("MachineMaterials.Material.ProductGroups").FirstOrDefault(x => x.Id == BomRouting.MachineId);
                return BomRouting.Machine;
            }
        }

        public string MachineGroupName => Machine?.MachineGroupIdComboBoxItem?.Name;

        /// <summary>
        /// The live processings of the step's machine, shown as "Code - Description".
        /// </summary>
        public Dictionary<int, string> BomRoutingMachineProcessings =>
            _bomRoutingMachineProcessings ?? (_bomRoutingMachineProcessings = DbContext.MachineProcessings.AsNoTracking()
                .Where(x => !x.IsDeleted && x.MachineId == BomRouting.MachineId).OrderBy(x => x.Id)
                .Select(x => new { x.Id, Name = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Name));

        public bool IsPrintingMachine => (Machine?.PrintingUnits ?? 0) > 0;

        /// <summary>
        /// True for the first step of the list (and for a step shown on its own).
        /// </summary>
        public bool IsFirstMachine => BomComponentsInnerViewModel == null || BomComponentsInnerViewModel.BomComponents.FirstOrDefault() == this;

        /// <summary>
        /// True for the last step of the list (and for a step shown on its own): the one that
        /// palletizes the finished product.
        /// </summary>
        public bool IsLastMachine => BomComponentsInnerViewModel == null || BomComponentsInnerViewModel.BomComponents.LastOrDefault() == this;

        public bool CanEditProductGroup
        {
            get => _canEditProductGroup;
            set
            {
                _canEditProductGroup = value;
                NotifyPropertyChanged(nameof(CanEditProductGroup));
            }
        }

        public int ProductGroupIdIn
        {
            get => BomRouting.ProductGroupIdIn;
            set
            {
                BomRouting.ProductGroupIdIn = value;
                NotifyPropertyChanged(nameof(ProductGroupIdIn));
            }
        }

        public int ProductGroupIdOut
        {
            get => BomRouting.ProductGroupIdOut;
            set
            {
                BomRouting.ProductGroupIdOut = value;
                NotifyPropertyChanged(nameof(ProductGroupIdOut));
                NotifyPropertyChanged(nameof(ProductGroupOutProductType));
            }
        }

        /// <summary>
        /// The live product groups of the machine's live output materials.
        /// </summary>
        public ObservableCollection<ProductGroup> ProductGroupsAvailableForOutput
        {
            get
            {
                if (_productGroupsAvailableForOutput == null)
                {
                    _productGroupsAvailableForOutput = new ObservableCollection<ProductGroup>(Machine == null
                        ? Enumerable.Empty<ProductGroup>()
                        : Machine.MachineMaterials.Where(x => !x.IsDeleted && !x.IsInputMaterial && !x.Material.IsDeleted)
                            .SelectMany(x => x.Material.ProductGroups).Where(x => !x.IsDeleted));
                }
                return _productGroupsAvailableForOutput;
            }
        }

        /// <summary>
        /// The product type of the output group's material (0 when the step has no output group).
        /// </summary>
        public int ProductGroupOutProductType => DbContext.ProductGroups.Where(x => x.Id == BomRouting.ProductGroupIdOut).Select(x => x.Material.ProductTypeId).FirstOrDefault();

        /// <summary>
        /// Pieces out of the machine for the pieces in; a change reworks the BOM's gross area.
        /// </summary>
        public int NumberOut
        {
            get => BomRouting.NumberOut;
            set
            {
                BomRouting.NumberOut = value;
                NotifyPropertyChanged(nameof(NumberOut));
                _onNumberInOrOutChanged?.Invoke();
            }
        }

        public int QuantityPerBundle
        {
            get => BomRouting.QuantityPerBundle ?? 0;
            set
            {
                BomRouting.QuantityPerBundle = value;
                NotifyPropertyChanged(nameof(QuantityPerBundle));
            }
        }

        public int BundlesPerLayer
        {
            get => BomRouting.BundlesPerLayer ?? 0;
            set
            {
                BomRouting.BundlesPerLayer = value;
                NotifyPropertyChanged(nameof(BundlesPerLayer));
            }
        }

        public int LayersPerPallet
        {
            get => BomRouting.LayersPerPallet ?? 0;
            set
            {
                BomRouting.LayersPerPallet = value;
                NotifyPropertyChanged(nameof(LayersPerPallet));
            }
        }

        public int QuantityPerPallet
        {
            get => BomRouting.QuantityPerPallet ?? 0;
            set
            {
                BomRouting.QuantityPerPallet = value;
                NotifyPropertyChanged(nameof(QuantityPerPallet));
            }
        }

        /// <summary>
        /// Whether the step holds a live processing material that is a cutter.
        /// </summary>
        public bool HasCuttingMaterial => BomRouting.BomRoutingMaterials.Any(IsLiveCutter);

        /// <summary>
        /// The product of the step's first live cutter; null without one.
        /// </summary>
        public int? CutterProductId => BomRouting.BomRoutingMaterials.Where(IsLiveCutter).Select(x => (int?)x.ProductId).FirstOrDefault();

        private static bool IsLiveCutter(BomRoutingMaterial material) =>
            !material.IsDeleted && BomRoutingMaterialModel.IsProcessingMaterial(material) && BomRoutingMaterialModel.IsCutterMaterial(material);

        public BomRoutingMaterialsInnerViewModel BomRoutingMaterialsInnerViewModel =>
            _bomRoutingMaterialsInnerViewModel ?? (_bomRoutingMaterialsInnerViewModel = new BomRoutingMaterialsInnerViewModel(this, DbContext, _updateBomWeight));

        /// <summary>
        /// Offered on the last step only, as the steps list refreshes it when the last step changes.
        /// </summary>
        public DelegateCommand ImportSubSidiaryProductsCommand =>
            _importSubSidiaryProductsCommand ?? (_importSubSidiaryProductsCommand = new DelegateCommand(param => { }, param => IsLastMachine));

        #endregion
    }
}
