/*
 * Maps one row of a local SQLite table through the sqlite-net attributes, holding a company
 * number, a short code and a name under a caller-assigned id. The two sg_ properties are marked
 * Ignore, so they exist only on the object in memory and are never read from or written to the
 * table.
 */
using System;

using SQLite;

namespace ERP.Entities.Mobile {
    // TABLA gsareadiagnostico
    public class gsareadiagnostico {

        private Int64 m_id;
        private int m_empresaID;
        private string m_codigo;
        private string m_nombre;
        
        /// <summary>
        /// Not AutoIncrement, so the caller must set id before inserting, and a plain insert of an
        /// id already in the table fails the primary-key constraint.
        /// </summary>
        [PrimaryKey]
        public long id {
            get {
                return m_id;
            }
            set {
                m_id = value;
            }
        }
        
        [NotNull]
        public int empresaID {
            get {
                return m_empresaID;
            }
            set {
                m_empresaID = value;
            }
        }
        
        /// <summary>
        /// NotNull makes a null codigo fail on insert. The 10 only goes into the declared column
        /// type, because SQLite does not enforce declared lengths.
        /// </summary>
        [MaxLength(10)]
        [NotNull]
        public string codigo {
            get {
                return m_codigo;
            }
            set {
                m_codigo = value;
            }
        }
        
        [MaxLength(60)]
        [NotNull]
        public string nombre {
            get {
                return m_nombre;
            }
            set {
                m_nombre = value;
            }
        }
        
        [Ignore]
        public Int64? sg_cambio { get; set; } // 0=No modificado,1=Creado,2=Modificado,3=Eliminado
        
        [Ignore]
        public string sg_accion { get; set; } // INSERT, UPDATE, DELETE
    }
}
