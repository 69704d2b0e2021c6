/*
 * Carries one row of an executed route: an optional document's tipo, numero and dates, the
 * geocoordenadas string, and the client's contact and city strings with a follow-up note.
 */
using System;

namespace ERP.Entities.Mobile.DTO
{
    public class rutavenejecutadaDTO
    {
        /// <summary>
        /// documentoID is nullable, so a row need not point to any document.
        /// </summary>
        public int? documentoID { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public DateTime fecha { get; set; }
        public DateTime? logfecreopkt { get; set; }
        public string geocoordenadas { get; set; }
        public string clienteID { get; set; }
        public string nomcliente { get; set; }
        public string direccion { get; set; }
        public string telefono { get; set; }
        public string movil { get; set; }
        public string nomciu { get; set; }
        public string observacionseg { get; set; }
    }
}
