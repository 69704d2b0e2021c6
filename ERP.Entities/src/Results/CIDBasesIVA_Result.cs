/*
 * Holds one result row per tipomov and rate, as plain properties; vrtotal, vriva and vripocon are
 * nullable, while piva and vrimpbolsa always hold a value, 0 when unset.
 */
namespace ERP.Entities.Results
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class CIDBasesIVA_Result
    {
        public string tipomov { get; set; }
        public Nullable<decimal> vrtotal { get; set; }
        public Nullable<decimal> vriva { get; set; }
        public Nullable<decimal> vripocon { get; set; }
        public decimal piva { get; set; }
        public string nomtariva { get; set; }
        public Nullable<System.Guid> turnocajaID { get; set; }
        public int empresaID { get; set; }
        public decimal vrimpbolsa { get; set; }
    }
}
