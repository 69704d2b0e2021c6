namespace ERP.Core
{
    using System.Collections.Generic;
    using ERP.Database;
    using ERP.Domain.Components;
    using ERP.Domain.Utilities.MathExtensions;

    /// <summary>
    /// Checks a trip before the warehouse creates its outbound documents automatically.
    /// </summary>
    public static class WMSAutoDocHelper
    {
        /// <summary>
        /// Whether the warehouse creates the outbound documents of trips automatically.
        /// </summary>
        public static bool IsWMSAutoDocAvailable => AppSettings.GetValue<bool>("WMS.IsWMSAutoDocAvailable");

        /// <summary>
        /// A warning when the trip has no carrier, empty otherwise.
        /// </summary>
        public static string HasCarrier(Trip trip)
        {
            return trip.CarrierId.IsNullOrZero() ? Properties.Resources.WMSAutoDocHelper_Errors_MissingCarrier_Text : string.Empty;
        }

        /// <summary>
        /// The first reason a row's document cannot be created automatically (its delivery has no
        /// transaction type, or the row has no deposit or destination), empty when every row is ready.
        /// </summary>
        public static string CheckTrip(List<TripRow> rowsWithDelivery)
        {
            foreach (TripRow row in rowsWithDelivery)
            {
                if (row.Delivery == null || row.Delivery.TransactionTypeId.IsNullOrZero())
                    return Properties.Resources.WMSAutoDocHelper_Errors_MissingTransactionType_Text;
                if (row.DepositId.IsNullOrZero() || row.DestinationId.IsNullOrZero())
                    return Properties.Resources.WMSAutoDocHelper_Errors_MissingParams_Text;
            }
            return string.Empty;
        }
    }
}
