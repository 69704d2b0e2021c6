/*
 * Another code-and-name table with the same columns as gsareadiagnostico and gsareasintoma, keyed
 * by an id the caller supplies. sqlite-net skips the Ignore-marked sg_ properties when it builds
 * or fills rows.
 */
using System;

using SQLite;

namespace ERP.Entities.Mobile {
    // TABLA gscondicion
    public class gscondicion {

        private Int64 m_id;
        private int m_empresaID;
        private string m_codigo;
        private string m_nombre;
        
        /// <summary>
        /// No AutoIncrement here, so an unset id stays 0, and a second unset row then collides on
        /// the key.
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
        /// Both text columns are NOT NULL, so an instance built without codigo and nombre cannot be
        /// inserted.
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
