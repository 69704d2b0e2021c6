/*
 * Describes one mobile activation under a licence, with serial, device and contact fields, and
 * optional navigations back to empresa and licencia.
 */
namespace ERP.Entities.Mobile {
    public class licenciamovil
    {
        public int id { get; set; }

        /// <summary>
        /// licenciaID and the licencia navigation are separate auto-properties, and setting one
        /// does not update the other.
        /// </summary>
        public int licenciaID { get; set; }

        public string serialactivacion { get; set; } = null!;

        public string? pda { get; set; }

        public string? imei { get; set; }

        public string? correo { get; set; }

        public bool serialnoexpira { get; set; }
        public int usado { get; set; }

        public int empresaID { get; set; }

        /// <summary>
        /// A new instance gets this perfil unless it is assigned; null is still allowed by the
        /// type.
        /// </summary>
        public string? perfil { get; set; } = "VE";

        public virtual empresa? empresa { get; set; }
        public virtual licencia? licencia { get; set; }
    }
}
