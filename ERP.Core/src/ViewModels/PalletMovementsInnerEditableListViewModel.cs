using System;
using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The pallet movements of a stock movement document, edited in place in the document's
    /// screen; every change is reported to the document (updateInnerPallet) so it can refresh the
    /// lists that depend on the movements.
    /// </summary>
    public class PalletMovementsInnerEditableListViewModel : BaseInnerEditableListViewModel<PalletMovementModel, PalletMovement>
    {
        private readonly Action _updateInnerPallet;

        public PalletMovementsInnerEditableListViewModel(ObservableCollection<PalletMovement> fatherCollection, ErpDatabaseContainer dbContext,
            Action updateInnerPallet, ProductTransaction productTransaction)
            : base(fatherCollection, dbContext)
        {
            _updateInnerPallet = updateInnerPallet;
            ProductTransaction = productTransaction;
        }

        /// <summary>
        /// The document the movements belong to.
        /// </summary>
        public ProductTransaction ProductTransaction { get; }

        public override PalletMovementModel ModelBuilder(PalletMovement entity)
        {
            return new PalletMovementModel(entity);
        }

        public override void Add(object param)
        {
            FatherCollection.Add(new PalletMovement { ProductTransaction = ProductTransaction });
            NotifyPropertyChanged(nameof(ModelsList));
            _updateInnerPallet?.Invoke();
        }

        public override void Edit(PalletMovementModel model)
        {
        }

        /// <summary>
        /// A movement not saved yet leaves the collection; a saved one is removed from the context
        /// too.
        /// </summary>
        public override void Delete(PalletMovementModel model)
        {
            FatherCollection.Remove(model.Entity);
            if (!model.Entity.IsNew)
                DbContext.Set<PalletMovement>().Remove(model.Entity);
            NotifyPropertyChanged(nameof(ModelsList));
            _updateInnerPallet?.Invoke();
        }
    }
}
