/*
 * Stores groups that gsobjetoservicio rows refer to through grupoobjetoservicioID. Each group has
 * a caller-assigned id, a company, a code, a description and a creation date. The sg_ markers are
 * Ignore properties outside the table.
 */
using System;

using SQLite;

namespace ERP.Entities.Mobile {
    // TABLA gsgrupoobjetoservicio
    public class gsgrupoobjetoservicio {

        private Int64 m_id;
        private int m_empresaID;
        private string m_codigo;
        private string m_descripcion;
        private DateTime m_fechacreacion;
        
        /// <summary>
        /// Primary key without AutoIncrement: the caller supplies it and a duplicate fails a plain
        /// insert.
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
        /// Unlike the other code tables, codigo and descripcion carry no MaxLength, so sqlite-net
        /// declares them with its default text size.
        /// </summary>
        [NotNull]
        public string codigo {
            get {
                return m_codigo;
            }
            set {
                m_codigo = value;
            }
        }
        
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
        /// A non-nullable DateTime that is never set holds DateTime.MinValue, and that value is
        /// what gets stored.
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
