/*
 * Shows the lots of a production order row and lets the user split a lot into child lots or undo
 * that split. Split adds each child to the parent collection and to the lot's
 * ChildrenProductionOrderRowLots and links it back to its father lot. UndoSplit removes the live
 * children from both collections and from the context when they are tracked. Lots handled by MES
 * can be neither split nor undone, and each action raises ModelsList and refreshes both commands'
 * enabled state.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class ProductionOrderRowLotsInnerEditableListViewModel : BaseInnerEditableListViewModel<ProductionOrderRowLotModel, ProductionOrderRowLot>
    {
        #region Fields

        private DelegateCommand _splitCommand;
        private DelegateCommand _undoSplitCommand;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The command parameter is the lot itself; any other parameter becomes null through the as
        /// cast, and CanSplit then returns false.
        /// </summary>
        public DelegateCommand SplitCommand
        {
            get
            {
                if (this._splitCommand == null)
                {
                    this._splitCommand = new DelegateCommand(
                        param => this.Split(param as ProductionOrderRowLot),
                        param => this.CanSplit(param as ProductionOrderRowLot));
                }

                return this._splitCommand;
            }
        }

        public DelegateCommand UndoSplitCommand
        {
            get
            {
                if (this._undoSplitCommand == null)
                {
                    this._undoSplitCommand = new DelegateCommand(
                        param => this.UndoSplit(param as ProductionOrderRowLot),
                        param => this.CanUndoSplit(param as ProductionOrderRowLot));
                }

                return this._undoSplitCommand;
            }
        }

        /// <summary>
        /// The row that owns these lots; Split reads the number of decimals of its product group.
        /// </summary>
        private ProductionOrderRowCollectionItemViewModel ProductionOrderRowCollectionItemViewModel { get; set; }
        
        #endregion Properties

        #region Constructors

        /// <summary>
        /// The predicate handed to the base selects only lots that have no father lot.
        /// </summary>
        public ProductionOrderRowLotsInnerEditableListViewModel(
            ObservableCollection<ProductionOrderRowLot> fatherCollection,
            ErpDatabaseContainer dbContext,
            ProductionOrderRowCollectionItemViewModel productionOrderRowCollectionItemViewModel)
            : base(fatherCollection, dbContext, x => x.FatherProductionOrderRowLot == null)
        {
            this.ProductionOrderRowCollectionItemViewModel = productionOrderRowCollectionItemViewModel;
        }

        #endregion Constructors

        #region Public Methods

        public override ProductionOrderRowLotModel ModelBuilder(ProductionOrderRowLot entity)
        {
            return new ProductionOrderRowLotModel(entity);
        }

        public override void Add(object param)
        {
        }

        public override void Edit(ProductionOrderRowLotModel model)
        {
        }

        public override void Delete(ProductionOrderRowLotModel model)
        {
        }

        #endregion Public Methods

        #region Private Methods

        private bool CanSplit(ProductionOrderRowLot productionOrderRowLot)
        {
            if (productionOrderRowLot == null)
            {
                return false;
            }

            if (productionOrderRowLot.HandledByMES)
            {
                return false;
            }

            // A lot can be split only while it has no live children, so an existing split must be
            // undone before splitting again.
            return !productionOrderRowLot.ChildrenProductionOrderRowLots.Any(x => !x.IsDeleted);
        }

        private void Split(ProductionOrderRowLot productionOrderRowLot)
        {
            var productGroupDecimalsNumber = this.ProductionOrderRowCollectionItemViewModel.Product.ProductGroup.DecimalsNumber;

            // Each child gets the quantity divided by SplitIndex, rounded to the product group's
            // decimals, and the last child takes the remainder so the children add up to the
            // original. For example, 10 split in 3 with 2 decimals gives 3.33, 3.33 and 10 - 9.99
            // + 3.33 = 3.34.
            var quantity = Math.Round(productionOrderRowLot.ProductionQuantity / productionOrderRowLot.SplitIndex, productGroupDecimalsNumber);
            var delta = productionOrderRowLot.ProductionQuantity - (quantity * productionOrderRowLot.SplitIndex) + quantity;

            // SplitIndex children are created, each copying only the production date. Counting
            // from 1 lets the check below recognise the last child.
            for (int i = 1; i <= productionOrderRowLot.SplitIndex; i++)
            {
                var productionOrderRowLotSplit = new ProductionOrderRowLot()
                {
                    ProductionDate = productionOrderRowLot.ProductionDate,
                    ProductionQuantity = quantity,
                };

                if (i == productionOrderRowLot.SplitIndex)
                {
                    productionOrderRowLotSplit.ProductionQuantity = delta;
                }

                // The child is linked both from the father's children collection and through
                // FatherProductionOrderRowLot, so the base predicate does not select it as a
                // top-level lot.
                this.FatherCollection.Add(productionOrderRowLotSplit);
                productionOrderRowLot.ChildrenProductionOrderRowLots.Add(productionOrderRowLotSplit);
                productionOrderRowLotSplit.FatherProductionOrderRowLot = productionOrderRowLot;
            }

            // Both commands are re-queried because splitting turns this lot from splittable into
            // undoable.
            this.NotifyPropertyChanged(nameof(this.ModelsList));
            this.SplitCommand.RaiseCanExecuteChanged();
            this.UndoSplitCommand.RaiseCanExecuteChanged();
        }

        private bool CanUndoSplit(ProductionOrderRowLot productionOrderRowLot)
        {
            if (productionOrderRowLot == null)
            {
                return false;
            }

            if (productionOrderRowLot.HandledByMES)
            {
                return false;
            }

            // With no live children, there is nothing to undo.
            if (!productionOrderRowLot.ChildrenProductionOrderRowLots.Any(x => !x.IsDeleted))
            {
                return false;
            }

            // Undo is refused when any child has live children of its own, so splits are undone
            // one level at a time, starting from the deepest.
            return !productionOrderRowLot.ChildrenProductionOrderRowLots.Any(x => x.ChildrenProductionOrderRowLots.Where(y => !y.IsDeleted).Any());
        }

        private void UndoSplit(ProductionOrderRowLot productionOrderRowLot)
        {
            // ToList takes a snapshot because the loop removes items from
            // ChildrenProductionOrderRowLots while it runs. Children flagged IsDeleted are left in
            // place.
            foreach (var productionOrderRowLotSplit in productionOrderRowLot.ChildrenProductionOrderRowLots.Where(x => !x.IsDeleted).ToList())
            {
                FatherCollection.Remove(productionOrderRowLotSplit);
                productionOrderRowLot.ChildrenProductionOrderRowLots.Remove(productionOrderRowLotSplit);

                // Children created by Split and never saved are still Detached, so they leave only
                // the collections; already tracked ones are also removed from the context.
                if (this.DbContext.Entry(productionOrderRowLotSplit).State != System.Data.Entity.EntityState.Detached)
                {
                    this.DbContext.ProductionOrderRowLots.Remove(productionOrderRowLotSplit);
                }
            }

            this.NotifyPropertyChanged(nameof(this.ModelsList));
            this.SplitCommand.RaiseCanExecuteChanged();
            this.UndoSplitCommand.RaiseCanExecuteChanged();
        }

        #endregion Private Methods
    }
}
