/*
 * Code-and-name table with an extra finalizada flag stored as a NOT NULL column. The id is
 * supplied by the caller, and the sg_ change markers are Ignore properties kept only in memory.
 */
using System;

using SQLite;

namespace ERP.Entities.Mobile {
    // TABLA gsetapareparacion
    public class gsetapareparacion {

        private Int64 m_id;
        private int m_empresaID;
        private string m_codigo;
        private string m_nombre;
        private bool m_finalizada;
        
        /// <summary>
        /// The id must be set by the caller; sqlite-net does not generate it for this class.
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
        
        /// <summary>
        /// A bool field starts as false, so a row inserted without setting finalizada is stored as
        /// not finished.
        /// </summary>
        [NotNull]
        public bool finalizada {
            get {
                return m_finalizada;
            }
            set {
                m_finalizada = value;
            }
        }
        
        [Ignore]
        public Int64? sg_cambio { get; set; } // 0=No modificado,1=Creado,2=Modificado,3=Eliminado
        
        [Ignore]
        public string sg_accion { get; set; } // INSERT, UPDATE, DELETE
    }
}
