namespace ERP.Database
{
    using System.Linq;

    public partial class TransportCost
    {
        /// <summary>
        /// The transport area goods for a customer go to: the destination's area when the
        /// destination has one, else the customer's; 0 when neither has one.
        /// </summary>
        public static int GetTransportAreaId(int customerId, ErpDatabaseContainer dbContext, int? destinationId = null)
        {
            int? areaId = null;
            if (destinationId.HasValue)
            {
                areaId = dbContext.Destinations.Where(x => x.Id == destinationId.Value).Select(x => x.TransportAreaId).FirstOrDefault();
            }
            if (!areaId.HasValue)
            {
                areaId = dbContext.Customers.Where(x => x.Id == customerId).Select(x => x.TransportAreaId).FirstOrDefault();
            }
            return areaId ?? 0;
        }
    }
}
