/*
 * Flat row shape for trip weight measurement exports: a trip, one of its rows, and the extra
 * values exported alongside them.
 */
using ERP.Database.Views;

namespace ERP.Core.ViewModels.TripWeightMeasurements
{
    public class TripWeightMeasurementExportItem : BaseViewItem
    {
        #region Properties

        /// <summary>
        /// Whole TripItem and TripRowItem objects are held here, so export columns can read any of
        /// their properties through them.
        /// </summary>
        public TripItem TripItem { get; set; }
        public TripRowItem TripRowItem { get; set; }
        public string OrderCustomerCode { get; set; }
        public string DestinationName { get; set; }
        public string DepositName { get; set; }
        public decimal ScheduledWeightKg { get; set; }
        public int ScheduledUdc { get; set; }
        public decimal TruckPercentage { get; set; }
        public string PalletType { get; set; }

        #endregion Properties
    }
}
