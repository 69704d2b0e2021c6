/*
 * Holds a unit and a total truck load volume as two decimals, with no logic.
 */
using ERP.Database.Views;

namespace ERP.Database
{
    public class GetTotalTruckLoadM3Result
    {
        public decimal UnitTruckLoadM3 { get; set; }

        public decimal TotalTruckLoadM3 { get; set; }
    }
}
