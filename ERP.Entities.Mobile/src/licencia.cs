/*
 * Describes a licence record as a plain class without SQLite attributes. It has scalar settings,
 * navigation properties to empresa and tercero, and a collection of licenciamovil entries.
 * Nullable annotations mark which strings may be absent.
 */
using System;
using System.Collections.Generic;

namespace ERP.Entities.Mobile {
    public class licencia
    {
        public int id { get; set; }

        public string? terceroID { get; set; }

        public Guid serial { get; set; }
        public int npcs { get; set; }
        public int nusuarios { get; set; }
        public int nmoviles { get; set; }
        public string? swebmovildatos { get; set; }
        public string? servidorbd { get; set; }
        public string? bdmovil { get; set; }
        public string? usumovil { get; set; }
        public string? pwdmovil { get; set; }
        public string? urlimagenes { get; set; }
        /// <summary>
        /// null! only silences the compiler's nullable warning; the value is still null until
        /// something assigns it.
        /// </summary>
        public string descripcion { get; set; } = null!;
        /// <summary>
        /// Each new instance stamps the local clock at construction, so an object built and saved
        /// later keeps the earlier time unless it is overwritten.
        /// </summary>
        public DateTime fechacreo { get; set; } = DateTime.Now;
        public int empresaID { get; set; }
        public int versionbd { get; set; }
        public string? grupo { get; set; }
        public string? ambiente { get; set; }
        public string? usuarioadmindb { get; set; }
        public string? pwdadmindb { get; set; }
        public bool inactivo { get; set; }
        public string? perfilconexion { get; set; }
        public string? uriservicioventas { get; set; }
        
        /// <summary>
        /// These navigations start as null despite the null! initialiser, and empresaID is not kept
        /// in step with empresa by this class.
        /// </summary>
        public virtual empresa empresa { get; set; } = null!;
        public virtual tercero tercero { get; set; } = null!;

        /// <summary>
        /// Starts as an empty HashSet so callers can add without a null check. licenciamovil does
        /// not override equality, so only the same instance counts as a duplicate.
        /// </summary>
        public virtual ICollection<licenciamovil> licenciamovil { get; set; } = new HashSet<licenciamovil>();
    }
}
