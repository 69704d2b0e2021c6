using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// A pallet added during a pallets inventory: once saved, it joins the list it was added to and
    /// the inventory's counts follow.
    /// </summary>
    public class PalletAddViewModel : BaseAddViewModel<PalletModel, Pallet>
    {
        private readonly PalletsInventoryAddViewModel _palletsInventoryAddViewModel;
        private readonly ObservableCollection<PalletModel> _palletModels;

        public PalletAddViewModel(PalletsInventoryAddViewModel palletsInventoryAddViewModel, ObservableCollection<PalletModel> palletModels, PalletModel model) : base(model)
        {
            _palletsInventoryAddViewModel = palletsInventoryAddViewModel;
            _palletModels = palletModels;
        }

        public override Task<bool> SaveAsync()
        {
            if (Model.Save(DbContext) == null)
                return Task.FromResult(false);
            _palletModels?.Add(Model);
            _palletsInventoryAddViewModel?.NotifyPropertyChanged(nameof(PalletsInventoryAddViewModel.SelectedListPalletsCount));
            return Task.FromResult(true);
        }
    }
}
