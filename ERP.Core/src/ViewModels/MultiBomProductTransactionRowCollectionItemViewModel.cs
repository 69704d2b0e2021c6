/*
 * Backs one row of a multi-BOM transformation together with the pallets it may draw from, and
 * keeps the row's quantity and pallet count in step with which pallets are checked. The pallet
 * list view model is built lazily from the selected model and filled by LoadPallets, which queries
 * available pallets and wraps each one in a new row-pallet item. The list view model calls back
 * into PalletQuantityChanged and PalletSelectionChanged. A selection change recomputes
 * AbsoluteMainQuantity and UdcNumber, refreshes the list's commands, then invokes the outer
 * callback passed to the constructor.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System;
using System.Data.Entity;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class MultiBomProductTransactionRowCollectionItemViewModel :
        BaseCollectionItemViewModel<DynaTransformationProductTransactionRowModel, ProductTransactionRow>
    {
        private DynaTransformationProductTransactionRowModel _selectedModel;
        private decimal _availablePalletQuantity;
        /// <summary>
        /// Callback into the owner, run after pallet quantities or the pallet selection change; it
        /// is assigned from the constructor.
        /// </summary>
        public Action UpdatePalletQuantityChanged;

        /// <summary>
        /// Model used for the Detail Display
        /// </summary>
        public DynaTransformationProductTransactionRowModel SelectedModel
        {
            get => _selectedModel;
            set
            {
                _selectedModel = value;
                _transformationProductTransactionRowPalletsInnerEditableListViewModel = null; // When changing the model, delete viewmodel and create it from scratch the next time
                NotifyPropertyChanged(nameof(SelectedModel));
                NotifyPropertyChanged(nameof(TransformationProductTransactionRowPalletsInnerEditableListViewModel));
            }
        }

        public decimal AbsoluteMainQuantity
        {
            get => Model.AbsoluteMainQuantity;
            set
            {
                // Notifies only when the value differs, so assigning an unchanged total from
                // PalletSelectionChanged raises no event.
                if (Model.AbsoluteMainQuantity != value)
                {
                    Model.AbsoluteMainQuantity = value;
                    NotifyPropertyChanged(nameof(AbsoluteMainQuantity));
                }
            }
        }

        public int UdcNumber => Model.UdcNumber;

        /// <summary>
        /// Sums the quantities of pallets that are checked and not deleted: checked pallets of 10
        /// and 5 plus an unchecked 7 give 15. Reading it builds the pallet list view model if that
        /// has not happened yet.
        /// </summary>
        public decimal TotalPalletQuantity =>
            TransformationProductTransactionRowPalletsInnerEditableListViewModel
                .TransformationProductTransactionRowPalletCollectionItemViewModels
                .Where(x => !x.Model.Entity.IsDeleted && x.IsChecked)
                .Sum(x => x.Model.Entity.Quantity);
        public decimal AvailablePalletQuantity
        {
            get => _availablePalletQuantity;
            set
            {
                // Unlike AbsoluteMainQuantity, this notifies on every assignment, even of an equal
                // value.
                _availablePalletQuantity = value;
                NotifyPropertyChanged(nameof(AvailablePalletQuantity));
            }
        }

        public MultiBomProductTransactionRowCollectionItemViewModel(DynaTransformationProductTransactionRowModel model, DynaWindow window, ErpDatabaseContainer dbContext, Action palletQuantityChanged) : base(model, window, dbContext)
        {
            // Goes through the setter, so the pallet list stays unbuilt until its property is
            // first read.
            SelectedModel = model;
            UpdatePalletQuantityChanged = palletQuantityChanged;
        }

        private DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel _transformationProductTransactionRowPalletsInnerEditableListViewModel;
        public DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel TransformationProductTransactionRowPalletsInnerEditableListViewModel
        {
            get
            {
               // Builds only when nothing is cached and a model is selected; while SelectedModel
               // is null the getter keeps returning null.
               if(_transformationProductTransactionRowPalletsInnerEditableListViewModel == null && SelectedModel != null)
               {
                   SetMultiBomProductionOrderRowPalletsEditableListViewModel();
                    TransformationProductTransactionRowPalletsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();
                }
               return _transformationProductTransactionRowPalletsInnerEditableListViewModel;
            }
            set
            {
                _transformationProductTransactionRowPalletsInnerEditableListViewModel = value;
                NotifyPropertyChanged(nameof(TransformationProductTransactionRowPalletsInnerEditableListViewModel));
            }
        }

        public void SetMultiBomProductionOrderRowPalletsEditableListViewModel()
        {
            if(SelectedModel != null)
            {
                // The backing field is set before LoadPallets runs, because LoadPallets reads the
                // property getter; with the field already set, the getter returns it instead of
                // building it again.
                _transformationProductTransactionRowPalletsInnerEditableListViewModel =
                    new DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel(
                        Model.Entity.ProductTransactionRowPallets
                        , DbContext
                        , Model.Entity
                        , PalletQuantityChanged
                        , PalletSelectionChanged
                        );
                LoadPallets();
                // Preselects the first entry of ModelsList when there is one; an empty list leaves
                // the selection as it is.
                if (_transformationProductTransactionRowPalletsInnerEditableListViewModel.ModelsList.Any())
                {
                    _transformationProductTransactionRowPalletsInnerEditableListViewModel.SelectedModel =
                        _transformationProductTransactionRowPalletsInnerEditableListViewModel.ModelsList.First();
                }

                NotifyPropertyChanged(nameof(TransformationProductTransactionRowPalletsInnerEditableListViewModel));

            }
        }
        /// <summary>
        /// Forwards quantity edits from the pallet list straight to the owner's callback, without
        /// recomputing totals here.
        /// </summary>
        public void PalletQuantityChanged()
        {
            UpdatePalletQuantityChanged();
        }
        public void PalletSelectionChanged()
        {
            // Only checked, non-deleted pallets count: with three such pallets of 4, 4 and 2,
            // AbsoluteMainQuantity becomes 10 and UdcNumber becomes 3.
            AbsoluteMainQuantity = TotalPalletQuantity;
            Model.Entity.UdcNumber = TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels
                .Where(x => !x.Model.Entity.IsDeleted && x.IsChecked)
                .Count();
            NotifyPropertyChanged(nameof(TotalPalletQuantity));
            TransformationProductTransactionRowPalletsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();
            TransformationProductTransactionRowPalletsInnerEditableListViewModel.OpenPalletCommand.RaiseCanExecuteChanged();
            TransformationProductTransactionRowPalletsInnerEditableListViewModel.OpenSplitCommand.RaiseCanExecuteChanged();
            TransformationProductTransactionRowPalletsInnerEditableListViewModel.UndoSplitCommand.RaiseCanExecuteChanged();
            // Runs last, so the owner sees the quantity and count already updated.
            UpdatePalletQuantityChanged();
        }
        public bool ClearLoadedPallets()
        {
            // Each item is unchecked before the collection is emptied.
            foreach (DynaTransformationProductTransactionRowPalletCollectionItemViewModel viewmodel in TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels)
            {
                viewmodel.IsChecked = false;
            }
            TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels.Clear();

            // The list is emptied in every case; the result only tells LoadPallets whether the row
            // is UDC-handled, and false leaves the list empty.
            if (!Model.IsUdcHandled)
                return false;

            return true;
        }
        public void LoadPallets()
        {
            if (!ClearLoadedPallets())
                return;
            IQueryable<Pallet> availablePallets = DynaTransformationProductTransactionRowPalletModel.GetAvailablePallets(Model, DbContext);
            // AsNoTracking keeps the queried pallets out of the context's change tracker; only
            // each pallet's Id and Quantity are copied into a new ProductTransactionRowPallet.
            foreach (Pallet pallet in availablePallets.AsNoTracking())
            {
                ProductTransactionRowPallet productTransactionRowPallet = new ProductTransactionRowPallet();
                productTransactionRowPallet.PalletId = pallet.Id;
                productTransactionRowPallet.Quantity = pallet.Quantity;
                DynaTransformationProductTransactionRowPalletModel dynaProductTransactionRowPalletModel = new DynaTransformationProductTransactionRowPalletModel(productTransactionRowPallet);
                // Each item gets the window, the context and the list view model it belongs to.
                TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels.Add(new DynaTransformationProductTransactionRowPalletCollectionItemViewModel(dynaProductTransactionRowPalletModel, Window, DbContext, TransformationProductTransactionRowPalletsInnerEditableListViewModel));
            }
            TransformationProductTransactionRowPalletsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();
        }
    }
}
