/*
 * Records image tracking entries for an article with a caller-assigned id, article id, timestamp
 * and a synchronized flag. Named single-column indexes on articuloID and on fechahora let queries
 * filter or sort by either column without a table scan. The sg_ markers are not stored.
 */
using System;

using SQLite;

namespace ERP.Entities.Mobile {
    // TABLA seguimientoimagen
    public class seguimientoimagen {
        
        private int m_id;
        private string m_articuloID;
        private DateTime m_fechahora;
        private bool m_sincronizada;

        /// <summary>
        /// No AutoIncrement: the caller must supply a unique id.
        /// </summary>
        [PrimaryKey]
        public int id {
            get {
                return m_id;
            }
            set {
                m_id = value;
            }
        }
        
        /// <summary>
        /// Creates the index IX_articuloID_seguimientoimagen with this column at position 0; no
        /// other property joins it, so it is a single-column index.
        /// </summary>
        [Indexed("IX_articuloID_seguimientoimagen", 0)]
        [MaxLength(35)]
        [NotNull]
        public string articuloID {
            get {
                return m_articuloID;
            }
            set {
                m_articuloID = value;
            }
        }
        
        /// <summary>
        /// A separate single-column index on fechahora. With no NotNull, an unset value is still
        /// stored as DateTime.MinValue, since DateTime cannot be null.
        /// </summary>
        [Indexed("IX_fechahora_seguimientoimagen", 0)]
        public DateTime fechahora {
            get {
                return m_fechahora;
            }
            set {
                m_fechahora = value;
            }
        }
        
        /// <summary>
        /// Starts false, so every new entry is stored as not synchronized until code sets it.
        /// </summary>
        [NotNull]
        public bool sincronizada {
            get {
                return m_sincronizada;
            }
            set {
                m_sincronizada = value;
            }
        }
        
        [Ignore]
        public int sg_cambio { get; set; } // 0=No modificado,1=Creado,2=Modificado,3=Eliminado
        
        [Ignore]
        public string sg_accion { get; set; } // INSERT, UPDATE, DELETE
    }
}
