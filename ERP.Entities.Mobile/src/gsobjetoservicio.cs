/*
 * Stores service objects for a company, keyed by a caller-assigned id. Each belongs to a
 * gsgrupoobjetoservicio through grupoobjetoservicioID and may be tied to an article through
 * articuloID. The creation date is a required DateTime, and the sg_ change markers are Ignore
 * properties that are never stored.
 */
using System;

using SQLite;

namespace ERP.Entities.Mobile {
    // TABLA gsobjetoservicio
    public class gsobjetoservicio {

        private Int64 m_id;
        private int m_empresaID;
        private string m_codigo;
        private string m_descripcion;
        private Int64 m_grupoobjetoservicioID;
        private string m_articuloID;
        private DateTime m_fechacreacion;
        
        /// <summary>
        /// The caller assigns the key; inserting a second row with the same id fails the
        /// primary-key constraint.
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
        /// Codes here are declared at 20 characters, twice the length of the other code tables, and
        /// they must not be null.
        /// </summary>
        [MaxLength(20)]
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
        public string descripcion {
            get {
                return m_descripcion;
            }
            set {
                m_descripcion = value;
            }
        }
        
        /// <summary>
        /// A required long: an object with no group set is stored with 0, not rejected.
        /// </summary>
        [NotNull]
        public Int64 grupoobjetoservicioID {
            get {
                return m_grupoobjetoservicioID;
            }
            set {
                m_grupoobjetoservicioID = value;
            }
        }
        
        /// <summary>
        /// Optional: with no NotNull, a null article id is stored as NULL.
        /// </summary>
        [MaxLength(35)]
        public string articuloID {
            get {
                return m_articuloID;
            }
            set {
                m_articuloID = value;
            }
        }
        
        /// <summary>
        /// If never set this holds DateTime.MinValue, and that is what gets stored.
        /// </summary>
        [NotNull]
        public DateTime fechacreacion {
            get {
                return m_fechacreacion;
            }
            set {
                m_fechacreacion = value;
            }
        }
        
        [Ignore]
        public Int64? sg_cambio { get; set; } // 0=No modificado,1=Creado,2=Modificado,3=Eliminado
        
        [Ignore]
        public string sg_accion { get; set; } // INSERT, UPDATE, DELETE
    }
}
