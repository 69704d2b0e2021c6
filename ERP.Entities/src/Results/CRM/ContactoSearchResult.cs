/*
 * Search row for a contacto CRM entity, grouping audit fields, the responsable, the tercero
 * account, name parts, contact channels and ciudad. It derives from BindableBase, but its
 * auto-properties raise no change notification.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.Results.CRM
{
    public class ContactoSearchResult : BindableBase
    {
        public int id { get; set; }
        public string tipocrmentidad { get; set; }

        public DateTime? logfechacreo { get; set; }
        public DateTime? logfechamodi{ get; set; }

        /// <summary>
        /// Nullable ids, so rows without a recorded user hold null.
        /// </summary>
        public int? logusucreoID { get; set; }
        public string nomusucreo{ get; set; }
        public int? logusumodificoID { get; set; }
        public string nomusumodi { get; set; }

        public int? responsableID { get; set; }
        public string nomusuresponsa { get; set; }

        public string descripcion { get; set; }
        
        public string terceroID { get; set; }
        public string nomtercerocuenta { get; set; }

        public string saludo { get; set; }
        public string nombre1 { get; set; }
        public string nombre2 { get; set; }
        public string apellido1 { get; set; }
        public string apellido2 { get; set; }
        /// <summary>
        /// nombrecompleto is stored, not built here from saludo, nombre1, nombre2, apellido1 and
        /// apellido2, so it can differ from them if they are set separately.
        /// </summary>
        public string nombrecompleto { get; set; }

        public string telefono { get; set; }
        public string movil { get; set; }
        public string email { get; set; }
        public string direccion { get; set; }

        public string ciudadID { get; set; }
        public string nomciudad { get; set; }
    }
}
