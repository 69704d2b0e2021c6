/*
 * Holds the date a client was visited, together with that client's ID.
 */
using System;

namespace ERP.Sales.Mobile.OtherModels
{
    public class VisitedRoute
    {
        public DateTime VisitedDate { get; set; }
        public string ClientID { get; set; }
    }
}
