/*
 * Row for one faq entry with audit ids and names, a responsable, pregunta and respuesta, an estado
 * code with its nomestado, and a tagdefc string.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.Results.CRM
{
    //Clase agregada para opciones de busqueda al momento del usuario consultar faq
    public class FaqSearchResult : BindableBase
    {
        public int id { get; set; }
        public string tipocrmentidad { get; set; }

        /// <summary>
        /// Audit dates and user ids are nullable and may be null on any row.
        /// </summary>
        public DateTime? logfechacreo { get; set; }
        public DateTime? logfechamodi { get; set; }

        public int? logusucreoID { get; set; }
        public string nomusucreo { get; set; }
        public int? logusumodificoID { get; set; }
        public string nomusumodi { get; set; }

        public int? responsableID { get; set; }
        public string nomusuresponsa { get; set; }

        public string pregunta { get; set; }
        public string respuesta { get; set; }

        public string estado { get; set; }
        public string nomestado { get; set; }

        public string tagdefc { get; set; }
    } 
}
