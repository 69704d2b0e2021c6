using System;

namespace ERP.Database
{
    /// <summary>
    /// Plain per-Date row with a trip count in nTrips and M3 and Mq totals for boxes and sheets.
    /// </summary>
    public class GetSoldByDayLogisticBoardResult
    {
        public DateTime Date { get; set; }
        public int nTrips { get; set; }
        public decimal M3Boxes { get; set; }
        public decimal M3Sheets { get; set; }
        public decimal MqBoxes { get; set; }
        public decimal MqSheets { get; set; }
    }
}
