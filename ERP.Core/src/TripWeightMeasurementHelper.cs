using ERP.Database;
using System;

namespace ERP.Core
{
    /// <summary>
    /// A trip's weighing: gross, tare and net weight, the net being the gross less the tare.
    /// </summary>
    public static class TripWeightMeasurementHelper
    {
        /// <summary>
        /// Sets the weight the name gives (GrossWeight, TareWeight or NetWeight) and the one that
        /// follows from it: a new gross or tare gives the net, a new net gives the gross over the
        /// tare; then saves. A name of no weight changes nothing.
        /// </summary>
        public static void SetWeightAndUpdateOthers(Trip trip, string propertyName, decimal? value, Action save)
        {
            switch (propertyName)
            {
                case nameof(Trip.GrossWeight):
                    trip.GrossWeight = value;
                    break;
                case nameof(Trip.TareWeight):
                    trip.TareWeight = value;
                    break;
                case nameof(Trip.NetWeight):
                    trip.NetWeight = value;
                    break;
                default:
                    return;
            }

            if (propertyName == nameof(Trip.NetWeight))
            {
                if (value.HasValue && trip.TareWeight.HasValue)
                    trip.GrossWeight = trip.TareWeight + value;
            }
            else if (trip.GrossWeight.HasValue && trip.TareWeight.HasValue)
            {
                trip.NetWeight = trip.GrossWeight - trip.TareWeight;
            }

            save();
        }
    }
}
