/*
 * Describes one commission rule in a rule group: a percentage or formula, a priority, and optional
 * filters by supplier, client, seller, territory group, warehouse, document type, payment form,
 * zone, line, dates, hours and weekdays. The nested lists hold more territory groups and document
 * types, plus article filters as ReglaArtsDTO rows.
 */
using Fennetix.Common.Core;
using System;
using System.Collections.Generic;

namespace ERP.Entities.DTO.Commissions
{
    public class reglaDTO
    {
        public int id { get; set; }
        public int gruporeglaID { get; set; }
        public string nombre { get; set; }
        /// <summary>
        /// Nullable, so an unset percentage stays distinct from zero.
        /// </summary>
        public decimal? porcentaje { get; set; }
        public int? prioridad { get; set; }
        public string formula { get; set; }
        public bool activa { get; set; }
        public bool acumulable { get; set; }
        public bool cumpleanoscli { get; set; }
        public string proveedorID { get; set; }
        public string clienteID { get; set; }
        public string vendedorID { get; set; }
        public string grupoterID { get; set; }
        public string bodegaID { get; set; }
        public string tipodocID { get; set; }
        public string tipodocgrupoID { get; set; }
        public string fpagoID { get; set; }
        /// <summary>
        /// The date and hour bounds are nullable, and null leaves that side of the range unset.
        /// </summary>
        public DateTime? fechadesde { get; set; }
        public DateTime? fechahasta { get; set; }
        public TimeSpan? horadesde { get; set; }
        public TimeSpan? horahasta { get; set; }
        public string fdescripcion { get; set; }
        public decimal? metaventadesde { get; set; }
        public decimal? metaventa { get; set; }
        public string grupovendID { get; set; }
        /// <summary>
        /// Seven weekday flags, lun to dom, each false until set.
        /// </summary>
        public bool lun { get; set; }
        public bool mar { get; set; }
        public bool mie { get; set; }
        public bool jue { get; set; }
        public bool vie { get; set; }
        public bool sab { get; set; }
        public bool dom { get; set; }
        public string zonaID { get; set; }
        public bool noprorratea { get; set; }
        public int recuentometa { get; set; }
        public string alias { get; set; }
        public int empresaID { get; set; }
        public int? niveldetalle { get; set; }
        public int? metaID { get; set; }
        public string marcametaID { get; set; }
        public string articulometaID { get; set; }
        public string lineaID { get; set; }
        /// <summary>
        /// These lists are not created here and stay null until a caller assigns them.
        /// </summary>
        public List<string> tergrupos { get; set; }
        public List<string> tipodocs { get; set; }
        public List<ReglaArtsDTO> ReglaArtsDTOs { get; set; }
    }

}
