/*
 * Holds one payment line for a verification view and is collected in
 * DocumentVerifierResult.Itfpagos. Its properties are plain auto-properties that raise no change
 * notification.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Document
{
    public class DocumentVerifierItfpagoResult : BindableBase
    {
        public bool sel { get; set; }
        public int id { get; set; }
        public int documentID { get; set; }
        public string num { get; set; }
        public string fpagoID { get; set; }
        public string nomfpago { get; set; }
        public decimal vrfpago { get; set; }
        public decimal plazo { get; set; }
        /// <summary>
        /// Null when no fechaven is set.
        /// </summary>
        public DateTime? fechaven { get; set; }
        public string chequenum { get; set; }
        public string voucher { get; set; }
    }
}
