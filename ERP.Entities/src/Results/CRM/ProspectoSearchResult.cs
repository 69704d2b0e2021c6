/*
 * Search row for a prospecto with audit fields, name parts and a stored nombrecompleto, empresac,
 * contact channels and ciudad. It also holds origencontacto and estadocontacto ids with names,
 * referidopor, a campaña link and a nodeseado flag.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.Results.CRM
{
    public class ProspectoSearchResult : BindableBase
    {
        public int id { get; set; }
        public string tipocrmentidad { get; set; }

        public DateTime? logfechacreo { get; set; }
        public DateTime? logfechamodi { get; set; }

        public int? logusucreoID { get; set; }
        public string nomusucreo { get; set; }
        public int? logusumodificoID { get; set; }
        public string nomusumodi { get; set; }

        public string descripcion { get; set; }

        public string saludo { get; set; }
        public string nombre1 { get; set; }
        public string nombre2 { get; set; }
        public string apellido1 { get; set; }
        public string apellido2 { get; set; }
        public string nombrecompleto { get; set; }

        public string empresac { get; set; }
        public string telefono { get; set; }
        public string movil { get; set; }
        public string email { get; set; }
        public string direccion { get; set; }
        public string direccion2 { get; set; }

        public string ciudadID { get; set; }
        public string nomciudad { get; set; }

        /// <summary>
        /// Lookup ids are nullable ints, so a row without origencontacto, estadocontacto or campaña
        /// holds null, and the matching nom* strings are filled separately.
        /// </summary>
        public int? origencontactoID { get; set; }
        public string nomorigencontacto { get; set; }
        public int? estadocontactoID { get; set; }
        public string nomestadocontacto { get; set; }

        public string referidopor { get; set; }

        /// <summary>
        /// campañaID and nomcampaña contain ñ, which C# accepts in identifiers; any mapping by name
        /// must use the same spelling.
        /// </summary>
        public int? campañaID { get; set; }
        public string nomcampaña { get; set; }

        public bool nodeseado { get; set; }
    }
}
