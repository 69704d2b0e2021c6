/*
 * Presents the pallets of one inbound product transaction row as an editable list. Each pallet
 * entity is wrapped in a model by ModelBuilder, and the models in ModelsList are wrapped again in
 * per-item view models that share this list's Window and DbContext. Add, Delete and Edit throw
 * NotSupportedException, so the list can't be changed through those operations. ClearExternalCodes
 * resets every pallet's external reference, and HasPalletsBeenUsed reports whether any saved
 * pallet has later movements.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class DynaInboundProductTransactionRowPalletsInnerEditableListViewModel : BaseInnerEditableListViewModel<DynaInboundProductTransactionRowPalletModel, ProductTransactionRowPallet>
    {
        #region Commands

        private DelegateCommand _clearExternalCodesCommand;
        public DelegateCommand ClearExternalCodesCommand
        {
            get
            {
                // The command is created on first read, so every caller gets the same instance.
                if (_clearExternalCodesCommand == null)
                    _clearExternalCodesCommand = new DelegateCommand(param => ClearExternalCodes());
                return _clearExternalCodesCommand;
            }
        }

        #endregion Commands

        #region Properties

        private ObservableCollection<DynaInboundProductTransactionRowPalletCollectionItemViewModel> _inboundProductTransactionRowPalletCollectionItemViewModels;

        public ObservableCollection<DynaInboundProductTransactionRowPalletCollectionItemViewModel> InboundProductTransactionRowPalletCollectionItemViewModels
        {
            get
            {
                // The item view models are built from ModelsList on first read only, and nothing
                // in this class rebuilds them afterwards.
                if (_inboundProductTransactionRowPalletCollectionItemViewModels == null)
                    _inboundProductTransactionRowPalletCollectionItemViewModels =
                        new ObservableCollection<DynaInboundProductTransactionRowPalletCollectionItemViewModel>(ModelsList.Select(x => new DynaInboundProductTransactionRowPalletCollectionItemViewModel(x, Window, DbContext, this)));
                return _inboundProductTransactionRowPalletCollectionItemViewModels;
            }
        }

        private DynaInboundProductTransactionRowModel _dynaInboundProductTransactionRowModel;

        public DynaInboundProductTransactionRowModel DynaInboundProductTransactionRowModel
        {
            get
            {
                // Built from ProductTransactionRow as it is at the first read, then cached.
                if (_dynaInboundProductTransactionRowModel == null)
                    _dynaInboundProductTransactionRowModel = new DynaInboundProductTransactionRowModel(ProductTransactionRow);

                return _dynaInboundProductTransactionRowModel;
            }
        }

        /// <summary>
        /// Deleted pallets and unsaved ones (Id 0) are skipped. For example, with one unsaved
        /// pallet that has later movements and one saved pallet without them, the result is false.
        /// </summary>
        public bool HasPalletsBeenUsed => ModelsList.Where(x => !x.Entity.IsDeleted && x.Entity.Id != 0).Any(x => x.HasLaterMovements);

        public ProductTransactionRow ProductTransactionRow;

        public Action PalletQuantityChanged;
        
        /// <summary>
        /// Throws NullReferenceException when the optional row was not passed to the constructor.
        /// </summary>
        public bool IsAlternativeMeasureUnitEqual => ProductTransactionRow.MainMeasureUnitId == ProductTransactionRow.AlternativeMeasureUnitId;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The row and the callback default to null and are stored after the base constructor has
        /// run.
        /// </summary>
        public DynaInboundProductTransactionRowPalletsInnerEditableListViewModel(ObservableCollection<ProductTransactionRowPallet> fatherCollection, ErpDatabaseContainer dbContext, ProductTransactionRow productTransactionRow = null, Action palletQuantityChanged = null) : base(fatherCollection, dbContext)
        {
            ProductTransactionRow = productTransactionRow;
            PalletQuantityChanged = palletQuantityChanged;
        }

        #endregion Constructors

        #region Methods

        public void ClearExternalCodes()
        {
            // Reading this property creates the item view models if they don't exist yet.
            foreach (var vm in InboundProductTransactionRowPalletCollectionItemViewModels)
            {
                vm.Model.Entity.Pallet.ExternalReference = null;
                // Without this notification, bound views would keep showing the old reference.
                vm.NotifyPropertyChanged(nameof(vm.ExternalReference));
            }
        }

        /// <summary>
        /// The pallets are picked, not added, deleted or edited from this list.
        /// </summary>
        public override void Add(object param)
        {
            throw new NotSupportedException();
        }

        public override void Delete(DynaInboundProductTransactionRowPalletModel model)
        {
            throw new NotSupportedException();
        }

        public override void Edit(DynaInboundProductTransactionRowPalletModel model)
        {
            throw new NotSupportedException();
        }

        public override DynaInboundProductTransactionRowPalletModel ModelBuilder(ProductTransactionRowPallet entity)
        {
            return new DynaInboundProductTransactionRowPalletModel(entity);
        }

        #endregion Methods
    }
}
