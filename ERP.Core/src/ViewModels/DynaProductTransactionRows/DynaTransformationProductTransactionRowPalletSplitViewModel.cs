/*
 * Lets the user divide the pallet row selected in a transformation pallet list into two rows whose
 * quantities add up to the original. The view model reads the source item live from the list view
 * model it is given. The first quantity starts at half the source quantity, and the second is
 * always the remainder. Split puts the rows returned by the model's Split where the source item
 * was, links the original pallet to the transaction row and marks it downloaded, clears the
 * selection and closes the window. The list must have an item selected before construction,
 * because nearly every member reads it.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.DynaProductTransactionRows
{
    public class DynaTransformationProductTransactionRowPalletSplitViewModel : BaseViewModel
    {
        DelegateCommand _splitCommand;
        /// <summary>
        /// Created on first read. Its enabled state comes from CanSplit and is refreshed whenever
        /// FirstPalletQuantity is set.
        /// </summary>
        public DelegateCommand SplitCommand
        {
            get
            {
                if (_splitCommand == null)
                    _splitCommand = new DelegateCommand(
                        parameter =>
                        {
                            Split();
                        },
                        parameter =>
                        {
                            return CanSplit();
                        }
                    );
                return _splitCommand;
            }
        }

        public DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel TransformationProductTransactionRowPalletsInnerEditableListViewModel { get; set; }

        /// <summary>
        /// This is not cached: each access reads the list's current SelectedCollectionItem, so the
        /// selection must stay in place until Split has finished with it.
        /// </summary>
        public DynaTransformationProductTransactionRowPalletCollectionItemViewModel SourceProductTransactionRowPalletCollectionItem
        {
            get
            {
                return TransformationProductTransactionRowPalletsInnerEditableListViewModel.SelectedCollectionItem;
            }
        }

        decimal _firstPalletQuantity;
        public decimal FirstPalletQuantity
        {
            get
            {
                return _firstPalletQuantity;
            }
            set
            {
                _firstPalletQuantity = value;

                // Clamps the value to the range from 0 to the source quantity. With a source of
                // 10, typing 12 stores 10, which leaves a second quantity of 0 and disables the
                // command.
                if (_firstPalletQuantity > SourceProductTransactionRowPalletCollectionItem.Model.Entity.Quantity)
                    _firstPalletQuantity = SourceProductTransactionRowPalletCollectionItem.Model.Entity.Quantity;

                if (_firstPalletQuantity < 0)
                    _firstPalletQuantity = 0;

                NotifyPropertyChanged("FirstPalletQuantity");
                // SecondPalletQuantity is derived from this field, so the view has to be told it
                // changed too.
                NotifyPropertyChanged("SecondPalletQuantity");
                SplitCommand.RaiseCanExecuteChanged();
            }
        }

        public decimal SecondPalletQuantity
        {
            get
            {
                // With a source of 10 and a first quantity of 4, this gives 6; the clamp in the
                // setter keeps it from going negative.
                return SourceProductTransactionRowPalletCollectionItem.Model.Entity.Quantity - FirstPalletQuantity;
            }
        }

        public int DecimalsNumber
        {
            get
            {
                // A pallet with no product falls back to 2 decimals. Otherwise each read opens its
                // own short-lived context on the selected connection string and reads the product
                // group's setting without tracking.
                if (((int?)SourceProductTransactionRowPalletCollectionItem.Model.Pallet.ProductId).IsNullOrZero())
                    return 2;

                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return db.Products.Include(nameof(Product.ProductGroup)).Where(x => x.Id == SourceProductTransactionRowPalletCollectionItem.Model.Pallet.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber;
            }
        }

        bool? _isUDCDecimalNumberVisible;
        public bool IsUDCDecimalNumberVisible
        {
            get
            {
                // The application setting is read once and reused after that.
                if (!_isUDCDecimalNumberVisible.HasValue)
                    _isUDCDecimalNumberVisible = AppSettings.GetValue<bool>("DepositInformations.IsUDCDecimalNumberVisible");
                return _isUDCDecimalNumberVisible.Value;
            }
        }

        public DynaTransformationProductTransactionRowPalletSplitViewModel(DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel productTransactionRowPalletsInnerEditableList, ErpDatabaseContainer dbContext) : base(true)
        {
            TransformationProductTransactionRowPalletsInnerEditableListViewModel = productTransactionRowPalletsInnerEditableList;
            DbContext = dbContext;
            // Going through the setter applies the clamp and builds the command. Decimal division
            // splits an odd quantity exactly, so 7 becomes 3.5 and 3.5.
            FirstPalletQuantity = SourceProductTransactionRowPalletCollectionItem.Model.Entity.Quantity / 2;
        }

        public bool CanSplit()
        {
            // Given the clamp, this is true only when the first quantity lies strictly between 0
            // and the source quantity, so a source quantity of 0 can never be split.
            return FirstPalletQuantity != 0 && SecondPalletQuantity != 0;
        }

        public void Split()
        {
            if (SourceProductTransactionRowPalletCollectionItem.IsChecked)
                SourceProductTransactionRowPalletCollectionItem.IsChecked = false;

            // The position is captured before removal so the new rows take the source item's place
            // in the list.
            var index = TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels.IndexOf(SourceProductTransactionRowPalletCollectionItem);
            TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels.Remove(SourceProductTransactionRowPalletCollectionItem);
            // The quantities are passed in order, first then second.
            var newProductTransactionRowPallets = DynaTransformationProductTransactionRowPalletModel.Split(SourceProductTransactionRowPalletCollectionItem.Model.Entity,
                TransformationProductTransactionRowPalletsInnerEditableListViewModel.ProductTransactionRow, new List<decimal>() { FirstPalletQuantity, SecondPalletQuantity }, DbContext);

            foreach (var productTransactionRowPallet in newProductTransactionRowPallets)
            {
                var productTransactionRowPalletModel = new DynaTransformationProductTransactionRowPalletModel(productTransactionRowPallet);
                TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels.Insert(index, new DynaTransformationProductTransactionRowPalletCollectionItemViewModel(productTransactionRowPalletModel, Window, DbContext, TransformationProductTransactionRowPalletsInnerEditableListViewModel));
                // Advancing the index keeps the new rows in the order Split returned them.
                index++;
            }

            // When a PalletId is set, the pallet is loaded through the shared DbContext, so the
            // changes below land on that context's instance rather than on the navigation
            // property.
            var pallet = SourceProductTransactionRowPalletCollectionItem.Model.Entity.Pallet;
            if (!((int?)SourceProductTransactionRowPalletCollectionItem.Model.Entity.PalletId).IsNullOrZero())
                pallet = DbContext.Pallets.Where(x => x.Id == SourceProductTransactionRowPalletCollectionItem.Model.Entity.PalletId).First();

            pallet.OutboundProductTransactionRow = TransformationProductTransactionRowPalletsInnerEditableListViewModel.ProductTransactionRow;
            pallet.HasBeenDownloaded = true;

            // The selection is cleared only after every use of the source item above.
            TransformationProductTransactionRowPalletsInnerEditableListViewModel.SelectedCollectionItem = null;

            Window.Close();
        }

        /// <summary>
        /// Culture changes need no handling here.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
