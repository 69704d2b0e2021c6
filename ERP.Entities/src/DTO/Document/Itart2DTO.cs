/*
 * Wraps an itart entity with its article name and type, its final cost center, inventory account,
 * account group and VAT rate.
 */
using ERP.Entities.DTO.Accounting;
using ERP.Entities.DTO.Sales;
using Fennetix.Common.Core;
using Newtonsoft.Json;

namespace ERP.Entities.DTO.Document
{
    public class Itart2DTO 
    {
        public itart itart { get; set; }
        public string ccostofinalID { get; set; }
        public string nomarticulo { get; set; }
        public string tipoart { get; set; }
        public string tiposervart { get; set; }
        public string ctainvenartID { get; set; }
        /// <summary>
        /// Uses the GrupoCtasDTO type from the Accounting namespace.
        /// </summary>
        public Accounting.GrupoCtasDTO grupoctasDTO { get; set; }
        public tariva TarivaItart { get; set; }
    }
}
