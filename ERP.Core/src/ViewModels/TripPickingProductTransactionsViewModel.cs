using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The outbound documents a trip's picking builds, one per group of picked rows, shown before
    /// they are stored: saving stores each document with its rows, then the trip.
    /// </summary>
    public class TripPickingProductTransactionsViewModel : BaseViewModel
    {
        private DelegateCommand _saveCommand;

        public ObservableCollection<DynaOutboundProductTransactionModel> ProductTransactions { get; }

        public TripModel TripModel { get; }

        public IEnumerable<IGrouping<object, TripPickingHelper.TripPickingCreateProductTransactionsItem>> TripRowGroups { get; }

        /// <summary>
        /// Stores the trip the documents were picked from, in the trip screen's context.
        /// </summary>
        public Action SaveTrip { get; set; }

        public DelegateCommand SaveCommand => _saveCommand ??= new DelegateCommand(async param => await SaveAsync(), param => ProductTransactions.Any());

        public TripPickingProductTransactionsViewModel(ObservableCollection<DynaOutboundProductTransactionModel> productTransactions, TripModel tripModel, IEnumerable<IGrouping<object, TripPickingHelper.TripPickingCreateProductTransactionsItem>> tripRowGroups) : base(true)
        {
            ProductTransactions = productTransactions;
            TripModel = tripModel;
            TripRowGroups = tripRowGroups;
        }

        public async Task SaveAsync()
        {
            foreach (var productTransaction in ProductTransactions)
            {
                await productTransaction.SaveMany(DbContext);
            }

            SaveTrip?.Invoke();
            Window?.Close();
        }
    }
}
