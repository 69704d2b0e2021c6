/*
 * Wraps a Pallet for binding by exposing its Quantity and raising change notifications when the
 * pallet or the quantity is set, with an optional callback invoked on each quantity change.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;

namespace ERP.Core.ViewModels.RollCutProductions
{
    public class RollCutPalletViewModel : BaseViewModel
    {
        private Pallet _pallet;

        public Pallet Pallet
        {
            get { return _pallet; }
            set
            {
                _pallet = value;
                NotifyPropertyChanged(nameof(Pallet));
            }
        }
        /// <summary>
        /// Reads and writes go straight through to Pallet, so Pallet must be non-null before
        /// Quantity is used; the callback sees the new value because it is stored first.
        /// </summary>
        public decimal Quantity
        {
            get { return Pallet.Quantity; }
            set
            {
                Pallet.Quantity = value;
                // The callback, when given, runs before the change notification.
                QuantityCallBack?.Invoke();
                NotifyPropertyChanged(nameof(Quantity));
            }
        }
        public Action QuantityCallBack { get; set; }

        public RollCutPalletViewModel(Pallet pallet,Action quantityCallBack = null) : base(true)
        {
            Pallet = pallet;
            QuantityCallBack = quantityCallBack;
        }
    }
}
