/*
 * Edits one row of an estimate result in a dialog: its amount, its percentages and its prices per
 * unit, per m² and per kg, plus the alternative-currency variants. The constructor copies the
 * row's current values into rounded editable properties and marks whether the row is the gross or
 * net total. For the gross row, when a hub is supplied, it starts a background pass that
 * recomputes the estimate for each available cost and collects the resulting gross rows as
 * suggestions. Confirm compares the edited values with the original row in a fixed order, sends
 * only the first changed value to EstimateHelper.UpdateAmountFrom, and closes the window.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.UserControls.Estimates;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components;
using ERP.Domain.Estimates;
using ERP.Domain.Estimates.Classes;
using ERP.Domain.Utilities.MathExtensions;
using EstimateHub = ERP.Domain.Estimates.EstimateHub;

namespace ERP.Core.ViewModels.Estimates
{
    public class EstimateMarginEditViewModel : BaseViewModel
    {
        /// <summary>
        /// Created on first access by ConfirmCommand and reused afterwards.
        /// </summary>
        private DelegateCommand _confirmCommand;
        private decimal _amount;
        private decimal _alternativeAmount;
        private decimal _percentage;
        private decimal _lastTotalPercentage;
        private decimal _pricePerUnit;
        private decimal _alternativePricePerUnit;
        private decimal _pricePerM2Unit;
        private decimal _alternativePricePerM2Unit;
        private decimal _pricePerKg;
        private decimal _alternativePricePerKg;
        /// <summary>
        /// The row being edited; its setter also fills every editable property from it.
        /// </summary>
        private EstimateDetailResultItem _oldEstimateDetailResultItem;
        /// <summary>
        /// Invoked first in Confirm, before any value is compared. WPF text bindings that update on
        /// lost focus can then push the last typed text into its property.
        /// </summary>
        public Action LoseAllFocus;

        /// <summary>
        /// Each visibility flag reads AppSettings on every get, and Confirm uses the same flags to
        /// decide which edits it considers.
        /// </summary>
        public bool ShowAmountColumn
        {
            get { return AppSettings.GetValue<bool>("Estimates.IsPriceVisible"); }
        }
        public bool ShowTotalPercentageColumn
        {
            get { return AppSettings.GetValue<bool>("Estimates.IsTotalPercentageVisible") && !IsGrossAmount && !IsNetAmount && false; }
        }
        public bool ShowLastTotalPercentageColumn
        {
            get { return AppSettings.GetValue<bool>("Estimates.IsLastTotalPercentageVisible") && !IsGrossAmount && !IsNetAmount && false; }
        }
        public bool ShowPricePerUnitColumn
        {
            get { return AppSettings.GetValue<bool>("Estimates.IsPricePerUnitVisible"); }
        }
        public bool ShowAlternativePricePerUnitColumn
        {
            get { return AppSettings.GetValue<bool>("Estimates.IsAlternativePricePerUnitVisible"); }
        }
        public bool ShowPricePerM2Column
        {
            get { return AppSettings.GetValue<bool>("Estimates.IsPricePerM2Visible"); }
        }
        public bool ShowAlternativePricePerM2Column
        {
            get { return AppSettings.GetValue<bool>("Estimates.IsAlternativePricePerM2Visible"); }
        }
        public bool ShowPricePerKgColumn
        {
            get { return AppSettings.GetValue<bool>("Estimates.IsPricePerKgVisible"); }
        }
        public bool ShowAlternativePricePerKgColumn
        {
            get { return AppSettings.GetValue<bool>("Estimates.IsAlternativePricePerKgVisible"); }
        }

        public DelegateCommand ConfirmCommand
        {
            get
            {
                if (_confirmCommand == null)
                {
                    _confirmCommand = new DelegateCommand(param =>
                    {
                        Confirm();
                    });
                }
                return _confirmCommand;
            }
        }

        public decimal Amount
        {
            get { return _amount; }
            // Amounts and percentages keep two decimals; decimal Math.Round rounds midpoints to
            // even, so 2.345 becomes 2.34 and 2.355 becomes 2.36.
            set { _amount = Math.Round(value, 2); }
        }
        public decimal AlternativeAmount
        {
            get { return _alternativeAmount; }
            set { _alternativeAmount = Math.Round(value, 2); }
        }
        public decimal Percentage
        {
            get { return _percentage; }
            set { _percentage = Math.Round(value, 2); }
        }
        public decimal LastTotalPercentage
        {
            get { return _lastTotalPercentage; }
            set { _lastTotalPercentage = Math.Round(value, 2); }
        }
        public decimal PricePerUnit
        {
            get { return _pricePerUnit; }
            // Price setters read Estimates.PriceDecimalsNumber on every set. With 3, 1.23456
            // becomes 1.235. Math.Round throws ArgumentOutOfRangeException if the setting is below
            // 0 or above 28.
            set { _pricePerUnit = Math.Round(value, AppSettings.GetValue<int>("Estimates.PriceDecimalsNumber")); }
        }
        public decimal AlternativePricePerUnit
        {
            get { return _alternativePricePerUnit; }
            set { _alternativePricePerUnit = Math.Round(value, AppSettings.GetValue<int>("Estimates.PriceDecimalsNumber")); }
        }
        public decimal PricePerM2Unit
        {
            get { return _pricePerM2Unit; }
            set { _pricePerM2Unit = Math.Round(value, AppSettings.GetValue<int>("Estimates.PriceDecimalsNumber")); }
        }
        public decimal AlternativePricePerM2Unit
        {
            get { return _alternativePricePerM2Unit; }
            set { _alternativePricePerM2Unit = Math.Round(value, AppSettings.GetValue<int>("Estimates.PriceDecimalsNumber")); }
        }
        public decimal PricePerKg
        {
            get { return _pricePerKg; }
            set { _pricePerKg = Math.Round(value, AppSettings.GetValue<int>("Estimates.PriceDecimalsNumber")); }
        }
        public decimal AlternativePricePerKg
        {
            get { return _alternativePricePerKg; }
            set { _alternativePricePerKg = Math.Round(value, AppSettings.GetValue<int>("Estimates.PriceDecimalsNumber")); }
        }

        public EstimateDetailResultItem OldEstimateDetailResultItem
        {
            get { return _oldEstimateDetailResultItem; }
            // The value is dereferenced right away, so null throws. Nullable source fields become
            // 0 through GetValueOrDefault, and each copy passes through the rounding setter above.
            set
            {
                _oldEstimateDetailResultItem = value;

                Amount = _oldEstimateDetailResultItem.Amount.GetValueOrDefault();
                AlternativeAmount = _oldEstimateDetailResultItem.AlternativeAmount.GetValueOrDefault();
                Percentage = _oldEstimateDetailResultItem.Percentage;
                LastTotalPercentage = _oldEstimateDetailResultItem.LastTotalPercentage.GetValueOrDefault();
                PricePerUnit = _oldEstimateDetailResultItem.PricePerUnit;
                AlternativePricePerUnit = _oldEstimateDetailResultItem.AlternativePricePerUnit.GetValueOrDefault();
                PricePerM2Unit = _oldEstimateDetailResultItem.PricePerM2Unit;
                AlternativePricePerM2Unit = _oldEstimateDetailResultItem.AlternativePricePerM2Unit.GetValueOrDefault();
                PricePerKg = _oldEstimateDetailResultItem.PricePerKg;
                AlternativePricePerKg = _oldEstimateDetailResultItem.AlternativePricePerKg.GetValueOrDefault();
            }
        }

        /// <summary>
        /// The whole estimate: its Params supply the alternative currency checked in Confirm and
        /// the parameters cloned in _suggestPrice.
        /// </summary>
        public EstimateResultItem EstimateResultItem { get; set; }

        /// <summary>
        /// Indica se si sta lavorando sull'importo lordo del preventivo
        /// </summary>
        public bool IsGrossAmount { get; set; }

        /// <summary>
        /// Indica se si sta lavorando sull'importo netto del preventivo
        /// </summary>
        public bool IsNetAmount { get; set; }

        /// <summary>
        /// I prezzi di costo suggeriti sono disponibili quando si sta editando l'importo lordo.
        /// </summary>
        private ObservableCollection<EstimateDetailResultItem> _suggestedCosts;
        /// <summary>
        /// Created on first access and filled only by _suggestPrice. As an ObservableCollection it
        /// notifies bound views as each suggestion arrives.
        /// </summary>
        public ObservableCollection<EstimateDetailResultItem> SuggestedCosts
        {
            get
            {
                if (_suggestedCosts == null)
                {
                    _suggestedCosts = new ObservableCollection<EstimateDetailResultItem>();
                }
                return _suggestedCosts;
            }
        }

        /// <summary>
        /// The row is assigned first so that the editable values are loaded before anything else. A
        /// row matches at most one of the two totals ids, or neither, so both flags can be false.
        /// </summary>
        public EstimateMarginEditViewModel(EstimateDetailResultItem estimateDetailResultItem, EstimateResultItem estimateResultItem, EstimateHub estimateHub = null)
            : base(true)
        {
            OldEstimateDetailResultItem = estimateDetailResultItem;
            EstimateResultItem = estimateResultItem;

            (int GrossAmountStructureItemId, int NetAmountStructureItemId) totalsStructuresIds = EstimateResultItemExtensions.GetTotalsStructureIds(estimateResultItem);
            IsGrossAmount = estimateDetailResultItem.EstimateStructureItem.Id == totalsStructuresIds.GrossAmountStructureItemId;
            IsNetAmount = estimateDetailResultItem.EstimateStructureItem.Id == totalsStructuresIds.NetAmountStructureItemId;

            if (IsGrossAmount && estimateHub != null)
            {
                // The task is not awaited: the constructor returns at the first await inside
                // _suggestPrice, and the suggestions are added later as each estimate completes.
                _suggestPrice(estimateHub);
            }
        }
        /// <summary>
        /// For each available cost (Key used as cost id, Value as cost code), the method clones the
        /// current params and overrides only CostId. It computes a full estimate with the hub's
        /// context and structure items, and keeps that estimate's gross row. Costs whose estimate
        /// comes back null add nothing. The awaits resume on the captured context, so
        /// SuggestedCosts is modified there.
        /// </summary>
        private async Task _suggestPrice(EstimateHub estimateHub)
        {
            var possibleCosts = await EstimateHelper._getAvailableCosts(0);
            foreach (var availableCost in possibleCosts)
            {
                ERP.Domain.Estimates.Classes.EstimateParams newParams = await EstimateResultItem.Params.Clone();
                newParams.CostId = availableCost.Key; //sovrascrive il costo in base al costo disponibile

                EstimateResultItem newEstimate = await EstimateHelper.GetEstimate(estimateHub.DbContext, estimateHub.EstimateStructureItems, newParams).ConfigureAwait(true);
                if (newEstimate != null)
                {
                    // The cost code is stamped on the suggested row so it travels with it when
                    // imported.
                    newEstimate.GrossAmountEstimateDetail.CostCode = availableCost.Value; //serve per poterlo importare
                    SuggestedCosts.Add(newEstimate.GrossAmountEstimateDetail);
                }
            }
        }
        /// <summary>
        /// The order of the checks sets the priority. Only the first visible field that differs
        /// from the original is applied, then the method returns. If a user changes both
        /// PricePerUnit and PricePerKg, only PricePerUnit is sent. If nothing differs, the window
        /// simply closes.
        /// </summary>
        private void Confirm()
        {
            LoseAllFocus.Invoke();

            //Gestione modifica da prezzo acquisto e/o percentuale
            if (ShowAmountColumn && OldEstimateDetailResultItem.Amount != Amount)
            {
                _confirm("Amount", Amount);
                return;
            }

            // This check has no visibility flag. It applies whenever the estimate has a non-null,
            // non-zero alternative currency.
            if (!EstimateResultItem.Params.AlternativeCurrencyId.IsNullOrZero() && OldEstimateDetailResultItem.AlternativeAmount != AlternativeAmount)
            {
                _confirm("AlternativeAmount", AlternativeAmount);
                return;
            }

            if (ShowTotalPercentageColumn && OldEstimateDetailResultItem.Percentage != Percentage)
            {
                _confirm("Percentage", Percentage);
                return;
            }

            if (ShowLastTotalPercentageColumn && OldEstimateDetailResultItem.LastTotalPercentage != LastTotalPercentage)
            {
                _confirm("LastTotalPercentage", LastTotalPercentage);
                return;
            }

            if (ShowPricePerUnitColumn && OldEstimateDetailResultItem.PricePerUnit != PricePerUnit)
            {
                _confirm("PricePerUnit", PricePerUnit);
                return;
            }

            // Alternative-currency prices need both their column flag and a non-null, non-zero
            // alternative currency.
            if (ShowAlternativePricePerUnitColumn && !EstimateResultItem.Params.AlternativeCurrencyId.IsNullOrZero() && OldEstimateDetailResultItem.AlternativePricePerUnit != AlternativePricePerUnit)
            {
                _confirm("AlternativePricePerUnit", AlternativePricePerUnit);
                return;
            }

            if (ShowPricePerM2Column && OldEstimateDetailResultItem.PricePerM2Unit != PricePerM2Unit)
            {
                _confirm("PricePerM2Unit", PricePerM2Unit);
                return;
            }

            if (ShowAlternativePricePerM2Column && !EstimateResultItem.Params.AlternativeCurrencyId.IsNullOrZero() && OldEstimateDetailResultItem.AlternativePricePerM2Unit != AlternativePricePerM2Unit)
            {
                _confirm("AlternativePricePerM2Unit", AlternativePricePerM2Unit);
                return;
            }

            if (ShowPricePerKgColumn && OldEstimateDetailResultItem.PricePerKg != PricePerKg)
            {
                _confirm("PricePerKg", PricePerKg);
                return;
            }

            if (ShowAlternativePricePerKgColumn && !EstimateResultItem.Params.AlternativeCurrencyId.IsNullOrZero() && OldEstimateDetailResultItem.AlternativePricePerKg != AlternativePricePerKg)
            {
                _confirm("AlternativePricePerKg", AlternativePricePerKg);
                return;
            }

            (Window as EstimateMarginEditWindow).isClosing = true;
            ((System.Windows.Window)Window).Close();
        }

        /// <summary>
        /// The name tells UpdateAmountFrom which field drives the recalculation of the row and
        /// estimate. The window's isClosing flag is set before Close so the window's closing logic
        /// can see it.
        /// </summary>
        private void _confirm(string name, decimal value)
        {
            EstimateHelper.UpdateAmountFrom(OldEstimateDetailResultItem, EstimateResultItem, name, value);

            (Window as EstimateMarginEditWindow).isClosing = true;
            ((System.Windows.Window)Window).Close();
        }
    }
}
