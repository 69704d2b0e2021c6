/*
 * Rebuilds the pallet movements and pallet stock rows for every document dated in a chosen period
 * whose transaction type has pallet rules. The two dates and the _isConverting flag decide whether
 * the convert command is enabled, and every change to them refreshes that state. Convert takes the
 * document ids from GetProductTransactionIds, oldest first, and rebuilds each one on a background
 * thread through PalletMovementHelper. It reports the count, or an error notice, once the whole
 * run has ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using Notification.Wpf;

namespace ERP.Core.ViewModels.PalletMovements
{
    /// <summary>
    /// Rebuilds, from their transaction types' pallet rules, the pallet movements and pallet
    /// stock rows of the documents of a period.
    /// </summary>
    public class PalletMovementsConverterViewModel : BaseViewModel
    {
        private DelegateCommand _convertCommand;
        private DateTime? _startDate;
        private DateTime? _endDate;
        /// <summary>
        /// This flag blocks a second run while one is in progress. It is not bound to the view; it
        /// works only through the command's enabled check.
        /// </summary>
        private bool _isConverting;
        private int _convertedCount;

        public DelegateCommand ConvertCommand => _convertCommand ??= new DelegateCommand(async _ => await Convert(), _ => CanConvert());

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                _startDate = value;
                NotifyPropertyChanged();
                ConvertCommand.RaiseCanExecuteChanged();
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                _endDate = value;
                NotifyPropertyChanged();
                ConvertCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// How many documents the last conversion rebuilt.
        /// </summary>
        public int ConvertedCount
        {
            get => _convertedCount;
            set
            {
                _convertedCount = value;
                NotifyPropertyChanged();
            }
        }

        public PalletMovementsConverterViewModel() : base(true) { }

        private bool CanConvert()
            => !_isConverting && StartDate.HasValue && EndDate.HasValue && StartDate.Value.Date <= EndDate.Value.Date;

        /// <summary>
        /// The documents dated in the period whose transaction type has pallet rules, oldest first.
        /// </summary>
        public static List<int> GetProductTransactionIds(ErpDatabaseContainer dbContext, DateTime startDate, DateTime endDate)
        {
            var from = startDate.Date;
            // The upper bound is the start of the day after the end date, so the range is
            // half-open. For example, 1 to 3 March gives a range from 1 March 00:00 up to, but not
            // including, 4 March 00:00, which takes in documents from any hour of 3 March.
            var to = endDate.Date.AddDays(1);
            // This stays a query, and the Contains below makes it part of the documents query, so
            // the rule ids are never loaded separately.
            var ruledTransactionTypeIds = dbContext.TransactionTypePalletRules.Where(x => !x.IsDeleted).Select(x => x.TransactionTypeId).Distinct();

            return dbContext.ProductTransactions
                .Where(x => !x.IsDeleted && x.DocumentDate >= from && x.DocumentDate < to && ruledTransactionTypeIds.Contains(x.TransactionTypeId))
                .OrderBy(x => x.DocumentDate).ThenBy(x => x.Id)
                .Select(x => x.Id)
                .ToList();
        }

        /// <summary>
        /// Each document is rebuilt and saved on its own, so a failure leaves the documents before
        /// it converted.
        /// </summary>
        private async Task Convert()
        {
            _isConverting = true;
            // The flag is set before the refresh, so the button is already disabled when the
            // refresh reads it.
            ConvertCommand.RaiseCanExecuteChanged();
            try
            {
                // The dates are read on the calling thread before the background work starts, so
                // changing them during a run has no effect on it.
                var startDate = StartDate.Value;
                var endDate = EndDate.Value;
                var count = await Task.Run(() =>
                {
                    int converted = 0;
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        foreach (var productTransactionId in GetProductTransactionIds(dbContext, startDate, endDate))
                        {
                            PalletMovementHelper.Build(productTransactionId, dbContext);
                            // Each document's movements are saved before its stock movement is
                            // built, and no document waits for the end of the whole run.
                            dbContext.SaveChanges();
                            PalletMovementHelper.BuildStockMovement(dbContext, productTransactionId);
                            converted++;
                        }
                    }
                    return converted;
                });
                // This line runs after the await, back in the calling code, once every document is
                // done.
                ConvertedCount = count;
                NotificationAlertManager.Send("", Properties.Resources.Default_Messages_SaveSuccess_Snackbar, NotificationType.Success);
            }
            catch (Exception)
            {
                // After a failure ConvertedCount keeps its earlier value, even though some
                // documents may already have been rebuilt.
                NotificationAlertManager.Send("", Properties.Resources.Default_Messages_SaveError_Snackbar, NotificationType.Error);
            }
            finally
            {
                // Whatever the outcome, the command becomes usable again.
                _isConverting = false;
                ConvertCommand.RaiseCanExecuteChanged();
            }
        }
    }
}
