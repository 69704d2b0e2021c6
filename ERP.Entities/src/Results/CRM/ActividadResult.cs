/*
 * Row for a CRM actividad with estado, tipo, text fields, a fechainicio with a nullable fechafin,
 * a responsable, audit fields, and email data with a notificarporemail flag.
 */
using System;

namespace ERP.Entities.Results.CRM
{
    public class ActividadResult
    {
        public int id { get; set; }

        public string estado { get; set; }

        public string tipo { get; set; }

        public string asunto { get; set; }

        public string descripcion { get; set; }

        public string relacionadocon { get; set; }

        public int? relacionadoConCrmEntidadID { get; set; }

        public DateTime fechainicio { get; set; }

        public DateTime? fechafin { get; set; }

        public string nomresponsable { get; set; }

        public bool cerrado { get; set; }

        public string nomusumodifico { get; set; }

        public DateTime?  logfechamodi { get; set; }

        public DateTime? logfecreo { get; set; }

        public int responsableID { get; set; }

        public string emailcliente { get; set; }

        public string emailresponsa { get; set; }

        public bool notificarporemail { get; set; }

        /// <summary>
        /// hora is a nullable TimeSpan kept apart from fechainicio; null means no time was set, and
        /// nothing here combines the two.
        /// </summary>
        public TimeSpan? hora { get; set; }

        public string contacto { get; set; }
    }
}
