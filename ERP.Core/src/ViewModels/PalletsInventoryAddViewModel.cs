/*
 * Builds a tree of the pallets in stock, split level by level according to FilterParams, and
 * exposes the node and pallet the user last selected for binding. That selection lives in static
 * members of PalletsInventoryRecursiveViewModel, which also hold a back-reference to this instance
 * set in the constructor. Build clears the static selection, loads every pallet with all
 * LoadPallets filters left null, and replaces the root node. The selection properties here are
 * computed from those statics and have no setters, so Build raises their change notifications
 * itself.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.PalletsInventories;
using ERP.Database;
using ERP.Domain.Helpers;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// A pallets inventory: the pallets in stock as a tree grouped by the chosen levels, each leaf
    /// listing the pallets of its group; the list last worked in is the selected one.
    /// </summary>
    public class PalletsInventoryAddViewModel : BaseAddViewModel<PalletModel, Pallet>
    {
        /// <summary>
        /// Handed to the root node on every Build as its last constructor argument.
        /// </summary>
        private const int TreeWidth = 600;

        private ObservableCollection<PalletsInventoryAddFilterParam> _filterParams;
        private PalletsInventoryRecursiveViewModel _rootPalletsInventoryRecursiveViewModel;
        private DelegateCommand _buildCommand;

        public PalletsInventoryAddViewModel(IEditableListViewModel<PalletModel, Pallet> editableListViewModel, PalletModel model) : base(editableListViewModel, model)
        {
            // The back-reference is static, so the tree nodes see the most recently constructed
            // instance.
            PalletsInventoryRecursiveViewModel.PalletsInventoryAddViewModel = this;
        }

        public ObservableCollection<PalletsInventoryAddFilterParam> FilterParams => _filterParams ??= new ObservableCollection<PalletsInventoryAddFilterParam>();

        public PalletsInventoryRecursiveViewModel RootPalletsInventoryRecursiveViewModel
        {
            get => _rootPalletsInventoryRecursiveViewModel;
            set
            {
                _rootPalletsInventoryRecursiveViewModel = value;
                NotifyPropertyChanged(nameof(RootPalletsInventoryRecursiveViewModel));
            }
        }

        public DelegateCommand BuildCommand => _buildCommand ??= new DelegateCommand(param => Build());

        public PalletsInventoryRecursiveViewModel SelectedPalletsInventoryRecursiveViewModel => PalletsInventoryRecursiveViewModel.SelectedPalletsInventoryRecursiveViewModel;

        public PalletModel SelectedPalletModel => PalletsInventoryRecursiveViewModel.LastSelectedPalletModel;

        /// <summary>
        /// Each of these selection values falls back to 0 or an empty string while no node is
        /// selected, as right after Build.
        /// </summary>
        public int SelectedListPalletsCount => SelectedPalletsInventoryRecursiveViewModel?.PalletNumber ?? 0;

        public int SelectedListSelectedPalletsCount => SelectedPalletsInventoryRecursiveViewModel?.OldSelectedPalletModels.Count ?? 0;

        public string SelectedLisFullPath => SelectedPalletsInventoryRecursiveViewModel?.FullNamesPath ?? string.Empty;

        /// <summary>
        /// The tree is built again from the pallets in stock, by the levels in their order; nothing
        /// is selected in it.
        /// </summary>
        public void Build()
        {
            // Cleared before the new root is made, so no property reports a node or pallet from
            // the discarded tree.
            PalletsInventoryRecursiveViewModel.SelectedPalletsInventoryRecursiveViewModel = null;
            PalletsInventoryRecursiveViewModel.LastSelectedPalletModel = null;
            // First throws if no table named Pallets is present in the context's Tables.
            Table palletsTable = App.DatabaseContext.Tables.First(x => x.Name == "Pallets");
            RootPalletsInventoryRecursiveViewModel = new PalletsInventoryRecursiveViewModel(FilterParams, palletsTable, null, InventoryHelper.LoadPallets(DbContext, null, null, null, null, null), string.Empty, TreeWidth);
            NotifyPropertyChanged(nameof(SelectedPalletsInventoryRecursiveViewModel));
            NotifyPropertyChanged(nameof(SelectedPalletModel));
            NotifyPropertyChanged(nameof(SelectedListPalletsCount));
            NotifyPropertyChanged(nameof(SelectedListSelectedPalletsCount));
            NotifyPropertyChanged(nameof(SelectedLisFullPath));
        }
    }
}
