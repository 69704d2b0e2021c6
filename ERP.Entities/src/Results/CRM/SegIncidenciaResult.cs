/*
 * One comentario row linked by a nullable incidenciaID, with a nullable fechacreo, a nullable
 * usuarioID and nomusuario.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.Results.CRM
{
    public class SegIncidenciaResult : BindableBase
    {
        public int id { get; set; }
        public int? incidenciaID { get; set; }

        public string comentario { get; set; }

        public DateTime? fechacreo { get; set; }

        public int? usuarioID { get; set; }
        public string nomusuario { get; set; }
    }
}
