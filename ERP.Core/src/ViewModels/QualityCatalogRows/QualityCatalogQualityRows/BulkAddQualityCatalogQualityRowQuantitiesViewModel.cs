/*
 * Generates priced quantity lots in bulk for quality catalog rows. The user fills Lots with
 * quantities and sets a measure unit and either a fixed or a percentage decrease. Generate then
 * walks the father collection and, for each row with no non-deleted quantities, assigns the
 * measure unit and adds one new quantity per lot, priced from the row's price. Rows whose price or
 * any lot price ends at or below zero are reported by quality description, and the window closes
 * only when there are none. GenerateCommand is enabled through CanGenerate, which is rechecked on
 * each validation tick.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Components.NotificationAlert;
using ERP.Core.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.QualityCatalogRows.QualityCatalogQualityRows
{
    public class BulkAddQualityCatalogQualityRowQuantitiesViewModel : BaseViewModel
    {
        #region Constructors

        public BulkAddQualityCatalogQualityRowQuantitiesViewModel(ObservableCollection<QualityCatalogQualityRow> fatherCollection, ErpDatabaseContainer dbContext)
            : base(true)
        {
            // The context is used only to look up quality descriptions for error notifications;
            // rows in the father collection are modified in place.
            _sourceDbContext = dbContext;
            _fatherCollection = fatherCollection;
        }

        #endregion

        #region Commands

        private DelegateCommand _addLotCommand;
        public DelegateCommand AddLotCommand
        {
            get
            {
                if (_addLotCommand == null)
                { _addLotCommand = new DelegateCommand(param => AddLot()); }

                return _addLotCommand;
            }
        }

        private DelegateCommand _removeLotCommand;
        public DelegateCommand RemoveLotCommand
        {
            get
            {
                if (_removeLotCommand == null)
                { _removeLotCommand = new DelegateCommand(param => RemoveLot((QualityCatalogQualityRowQuantity)param)); }

                return _removeLotCommand;
            }
        }

        private DelegateCommand _generateCommand;
        public DelegateCommand GenerateCommand
        {
            get
            {
                if (_generateCommand == null)
                { _generateCommand = new DelegateCommand(param => Generate(), param => CanGenerate()); }

                return _generateCommand;
            }
        }

        #endregion

        #region Private Properties

        private ErpDatabaseContainer _sourceDbContext;

        private ObservableCollection<QualityCatalogQualityRow> _fatherCollection;

        public int? _measureUnitId;

        public decimal? _decreaseValue;

        public decimal? _decreaseValuePerc;

        #endregion

        #region Public Properties

        public int? MeasureUnitId
        {
            get
            {
                return _measureUnitId;
            }
            set
            {
                _measureUnitId = value;

                NotifyPropertyChanged("MeasureUnitId");
            }
        }

        public decimal? DecreaseValue
        {
            get
            {
                return _decreaseValue;
            }
            set
            {
                // A fixed decrease clears the percentage, so these setters leave at most one of
                // the two set. Both names are notified because either value may have changed.
                _decreaseValue = value;
                if (_decreaseValue.HasValue)
                {
                    _decreaseValuePerc = null;
                }

                NotifyPropertyChanged("DecreaseValue");
                NotifyPropertyChanged("DecreaseValuePerc");
            }

        }

        public decimal? DecreaseValuePerc
        {
            get
            {
                return _decreaseValuePerc;
            }
            set
            {
                // Mirrors DecreaseValue: setting a percentage clears the fixed amount.
                _decreaseValuePerc = value;
                if (_decreaseValuePerc.HasValue)
                {
                    _decreaseValue = null;
                }

                NotifyPropertyChanged("DecreaseValuePerc");
                NotifyPropertyChanged("DecreaseValue");
            }

        }

        private ObservableCollection<QualityCatalogQualityRowQuantity> _lots;

        /// <summary>
        /// Lots act only as templates. Generate reads their QuantityM2 values and creates new
        /// entities for each row, so these instances are never added to a row.
        /// </summary>
        public ObservableCollection<QualityCatalogQualityRowQuantity> Lots
        {
            get
            {
                if (_lots == null)
                {
                    _lots = new ObservableCollection<QualityCatalogQualityRowQuantity>();
                }

                return _lots;
            }
        }

        private Dictionary<int, string> _measureUnitComboItems;

        public Dictionary<int, string> MeasureUnitComboItems
        {
            get
            {
                if (_measureUnitComboItems == null)
                {
                    using (MeasureUnitModel measureUnitModel = new MeasureUnitModel())
                    {
                        // Only non-deleted units of the Default or QualityCatalog types are
                        // offered; the dictionary is loaded once and then cached.
                        _measureUnitComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted && (x.Type == (int)Domain.Enums.MeasureUnitType.Default || x.Type == (int)Domain.Enums.MeasureUnitType.QualityCatalog)).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);

                    }
                }

                return _measureUnitComboItems;
            }
        }

        #endregion

        #region Commands Methods

        private async Task AddLot()
        {
            // Any lot whose QuantityM2 is 0 keeps CanGenerate false until a non-zero quantity is
            // entered.
            Lots.Add(new QualityCatalogQualityRowQuantity() { });
        }

        private async Task RemoveLot(QualityCatalogQualityRowQuantity lot)
        {
            Lots.Remove(lot);
        }

        #region Validation

        /// <summary>
        /// Fired every second when a validation check is completed.
        /// </summary>
        /// <returns>Task.</returns>
        public override Task OnValidationTickElapsed()
        {
            GenerateCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        private bool CanGenerate()
        {
            // CanGenerate requires a non-zero decrease of either kind, a non-zero measure unit, at
            // least one lot and a non-zero quantity on every lot. Duplicate quantities are allowed
            // and produce duplicate lots.
            if (!DecreaseValue.IsNullOrZero() || !DecreaseValuePerc.IsNullOrZero())
            {
                if (!MeasureUnitId.IsNullOrZero() && Lots.Any())
                {
                    return Lots.All(x => x.QuantityM2 != 0M);
                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Generates the quantity lots, with decreased prices, for every quality row that has no lots yet
        /// </summary>
        /// <returns>A task representing an asynchronous operation</returns>
        private async Task Generate()
        {
            var priceZeros = new List<int>();

            // Rows that already have any non-deleted quantity are skipped. Running Generate again
            // after a partial failure therefore only touches rows that are still without lots.
            foreach (var qualityRow in _fatherCollection.Where(x => !x.QualityCatalogQualityRowQuantities.Any(a => !a.IsDeleted)))
            {
                // The unit is assigned before the price check, so rows skipped for a zero price
                // still get it. Value relies on CanGenerate having required a measure unit.
                qualityRow.MeasureUnitId = MeasureUnitId.Value;

                var basePrice = qualityRow.Price;
                if (basePrice <= 0)
                {
                    priceZeros.Add(qualityRow.QualityId);
                    continue;
                }
                // Quantities are sorted ascending, so the smallest quantity receives the full base
                // price.
                var lots = Lots.Select(x => x.QuantityM2).OrderBy(x => x);
                bool isFirst = true;

                foreach (var quantityM2 in lots)
                {
                    var lot = new QualityCatalogQualityRowQuantity { QuantityM2 = quantityM2 };

                    // Only the first lot keeps the base price. Every later lot gets the same
                    // reduced price, because the decrease is always computed from basePrice and
                    // not from the previous lot. For example, base 10 with 5% turns quantities
                    // 100, 50 and 200 into 50 at 10, 100 at 9.5 and 200 at 9.5.
                    if (isFirst)
                    {
                        lot.Price = basePrice;

                        isFirst = false;
                    }
                    else { lot.Price = basePrice - await _getValueToSubtract(basePrice); }

                    // A price at or below zero is clamped to 0 and the quality id is recorded, but
                    // the lot is still added. For example, base 2 with a fixed decrease of 3 gives
                    // 0 for every lot after the first.
                    if (lot.Price <= 0)
                    {
                        lot.Price = 0;
                        priceZeros.Add(qualityRow.QualityId);
                    }

                    qualityRow.QualityCatalogQualityRowQuantities.Add(lot);
                }
            }

            // On any zero price the window stays open, but rows processed so far keep the lots
            // already added to them.
            if (!priceZeros.Any())
            {
                NotificationAlertManager.Send("", Properties.Resources.BulkAddQualityCatalogQualityRowQuantities_CreatedLots_Text, Notification.Wpf.NotificationType.Success, string.Empty);
                Window.Close();
            }
            else
            {
                // Each matching quality is returned once even if its id was recorded several
                // times, and one error notification is sent per description.
                var itens = _sourceDbContext.Qualities.Where(x => !x.IsDeleted && priceZeros.Contains(x.Id)).Select(x => x.Description);
                foreach (var item in itens)
                {
                    NotificationAlertManager.Send("", item + " " + Properties.Resources.BulkAddQualityCatalogQualityRowQuantities_BaseOrLotPriceIsZero_Text, Notification.Wpf.NotificationType.Error, string.Empty);
                }
            }
        }

        private async Task<decimal> _getValueToSubtract(decimal basePrice)
        {
            // If neither decrease is set, the whole base price is subtracted; CanGenerate keeps
            // that case from reaching Generate. If both were set, the percentage wins because it
            // is checked last.
            decimal value2Subtract = basePrice;

            if (!DecreaseValue.IsNullOrZero())
            {
                value2Subtract = Math.Round(DecreaseValue.Value, 5);
            }
            if (!DecreaseValuePerc.IsNullOrZero())
            {
                // For example, base 12.5 with 8% gives 12.5 × 8 / 100 = 1, rounded to five
                // decimals.
                value2Subtract = Math.Round((basePrice * DecreaseValuePerc.Value) / 100, 5);
            }

            return value2Subtract;
        }

        #endregion
    }
}
