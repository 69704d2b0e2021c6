using System.Collections.Generic;
using System.Collections.ObjectModel;
using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The pallets of an order, of a production row or consumed by it, shown in the pallet status
    /// list; the production rows they belong to are handed in by the caller.
    /// </summary>
    public class PalletStatusViewModel : Base.BaseViewModel
    {
        public PalletStatusViewModel(IEnumerable<PalletModel> pallets, bool createFilters = true) : base(true)
        {
            PalletModels = new ObservableCollection<PalletModel>(pallets ?? new List<PalletModel>());
            CreateFilters = createFilters;
        }

        public ObservableCollection<PalletModel> PalletModels { get; }

        /// <summary>
        /// The production rows whose pallets are listed (filled by the caller).
        /// </summary>
        public List<ProductionOrderRowModel> ProductionOrderRowModels { get; } = new List<ProductionOrderRowModel>();

        /// <summary>
        /// The list offers its filters (product group, in stock).
        /// </summary>
        public bool CreateFilters { get; }
    }
}
