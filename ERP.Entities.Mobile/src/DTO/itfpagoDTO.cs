/*
 * Holds one payment line of a document, linked by documentID, with a decimal vrfpago, an int plazo
 * and an optional fechaven date.
 */
using System;

namespace ERP.Entities.Mobile.DTO
{
    public class itfpagoDTO
    {
        public int id { get; set; }
        public int documentID { get; set; }
        public string fpagoID { get; set; }
        public string nomfpago { get; set; }
        public decimal vrfpago { get; set; }
        public int plazo { get; set; }
        public DateTime? fechaven { get; set; }
    }
}
