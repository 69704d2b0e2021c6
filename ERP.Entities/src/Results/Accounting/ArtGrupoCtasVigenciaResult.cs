/*
 * Ties one ArticuloID to a GrupoCtasResult for the FechaDesde to FechaHasta span; unset dates read
 * as DateTime.MinValue.
 */
using System;

namespace ERP.Entities.Results.Accounting
{
    public class ArtGrupoCtasVigenciaResult
    {
        public int Id { get; set; }
        public string ArticuloID { get; set; }
        public GrupoCtasResult GrupoCtasResult { get; set; }
        public DateTime FechaDesde { get; set; }
        public DateTime FechaHasta { get; set; }

    }
}
