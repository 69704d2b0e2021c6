/*
 * Wraps one pallet of an outbound product transaction row as a checkable list item. Checking the
 * item loads the pallet onto the row owned by the parent list view model, and unchecking unloads
 * it; both go through the model using the shared DbContext. The item also works out the pallet
 * quantity in the row's alternative measure unit and exposes flags for the pallet's quality
 * control state. Every member that needs the row casts SourceInnerEditableListViewModel to
 * DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel, so the item must belong to
 * such a list.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using ERP.Database;
    using ERP.Domain.Helpers;
    using MathExtensions = ERP.Domain.Utilities.MathExtensions.MathExtensions;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public class DynaOutboundProductTransactionRowPalletCollectionItemViewModel : BaseCollectionItemViewModel<DynaOutboundProductTransactionRowPalletModel, ProductTransactionRowPallet>
    {
        #region Attributes

        /// <summary>
        /// Backing field for IsChecked. The constructor sets it directly, so building an item for a
        /// pallet already on the row does not run a load.
        /// </summary>
        private bool _isChecked;
        /// <summary>
        /// Cached alternative quantity. A value of 0 means it is not yet computed, so the getter
        /// tries the conversion again while it stays 0.
        /// </summary>
        private decimal _alternativeQuantity;

        #endregion

        #region Properties

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                // Every assignment runs a load or an unload, even one that repeats the current
                // value.
                _isChecked = value;
                if (_isChecked)
                {
                    Model.RowPalletLoad(DbContext, (SourceInnerEditableListViewModel as DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel).ProductTransactionRow);
                }
                else
                {
                    // When unloading returns a pallet entity, Model is replaced by a new model
                    // around that entity.
                    ProductTransactionRowPallet productTransactionRowPallet = Model.RowPalletUnload(DbContext, (SourceInnerEditableListViewModel as DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel).ProductTransactionRow);

                    if (productTransactionRowPallet != null)
                    {
                        Model = new DynaOutboundProductTransactionRowPalletModel(productTransactionRowPallet);
                    }
                }
                NotifyPropertyChanged("IsChecked");
            }
        }

        public decimal AlternativeQuantity
        {
            get
            {
                // The conversion runs only when nothing is cached and the pallet quantity is
                // non-zero. If TryConvert fails, the value stays 0 and the next read tries again.
                if (_alternativeQuantity == 0 && Model.Entity.Quantity != 0)
                {
                    ProductTransactionRow productTransactionRow = (SourceInnerEditableListViewModel as DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel).ProductTransactionRow;

                    if (MeasureUnitsHelpers.TryConvert(Model.Pallet.ProductId, productTransactionRow.MainMeasureUnitId, productTransactionRow.AlternativeMeasureUnitId, productTransactionRow.Dimension1, productTransactionRow.Dimension2, productTransactionRow.Grammage ?? 0, Model.Entity.Quantity, out decimal result))
                    {
                        // Decimal places come from the product's group, or 2 when no product
                        // matches the pallet's product id.
                        int numberOfDecimals = DbContext.Products.Where(x => x.Id == Model.Pallet.ProductId).Select(x => x.ProductGroup.DecimalsNumber).DefaultIfEmpty(2).FirstOrDefault();

                        // Math.Round on a decimal rounds half to even: 12.3456 to 2 places gives
                        // 12.35, and 2.125 gives 2.12.
                        _alternativeQuantity = Math.Round(result, numberOfDecimals);
                    }
                }
                return _alternativeQuantity;
            }
        }

        public bool IsCQControlHandeld
        {
            get
            {
                // The three state flags below build on this, so each is false when there is no
                // Model or Pallet or when IsNullOrZero accepts the CQControlId.
                return Model != null && Model.Pallet != null && !MathExtensions.IsNullOrZero(Model.Pallet.CQControlId);
            }
        }

        public bool IsCQControlToCheck
        {
            get
            {
                return IsCQControlHandeld && Model.Pallet.CQControlId == PalletModel.ToCheckCQControlId;
            }
        }

        public bool IsCQControlSuitable
        {
            get
            {
                return IsCQControlHandeld && Model.Pallet.CQControlId == PalletModel.SuitableCQControlId;
            }
        }

        public bool IsCQControlUnsuitable
        {
            get
            {
                return IsCQControlHandeld && Model.Pallet.CQControlId == PalletModel.UnsuitableCQControlId;
            }
        }
        #endregion

        public DynaOutboundProductTransactionRowPalletCollectionItemViewModel(DynaOutboundProductTransactionRowPalletModel model, DynaWindow window, ErpDatabaseContainer dbContext, DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel outboundProductTransactionRowPalletsInnerEditableListViewModel) : base(model, window, dbContext, outboundProductTransactionRowPalletsInnerEditableListViewModel)
        {
            if ((SourceInnerEditableListViewModel as DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel).ProductTransactionRow.ProductTransactionRowPallets.Contains(Model.Entity))
            {
                _isChecked = true;
            }
        }

        #region Dispose

        private bool disposedValue;

        /// <summary>
        /// Base disposal runs first. Model is disposed only once, and only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (Model != null)
                    {
                        Model.Dispose();
                    }
                }

                disposedValue = true;
            }
        }
        #endregion
    }
}
