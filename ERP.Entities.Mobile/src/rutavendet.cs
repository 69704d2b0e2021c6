/*
 * Stores the client stops of a sales route as sqlite-net rows with int keys and no company column.
 * Each stop records the route, client, visit order, a frequency text, a weekday, an optional week
 * and a required one-letter tipoprogramacion. Its sg_cambio is a plain int, so it reads 0 rather
 * than null when unset.
 */
using SQLite;

namespace ERP.Entities.Mobile {
    // TABLA rutavendet
    public class rutavendet {
        
        private int m_id;
        private int m_rutavenID;
        private string m_clienteID;
        private int m_orden;
        private string m_frecuencia;
        private short m_diasemana;
        private short? m_semana;
        
        /// <summary>
        /// The caller supplies the key; a duplicate fails a plain insert.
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
        
        [NotNull]
        public int rutavenID {
            get {
                return m_rutavenID;
            }
            set {
                m_rutavenID = value;
            }
        }
        
        [MaxLength(20)]
        [NotNull]
        public string clienteID {
            get {
                return m_clienteID;
            }
            set {
                m_clienteID = value;
            }
        }
        
        [NotNull]
        public int orden {
            get {
                return m_orden;
            }
            set {
                m_orden = value;
            }
        }
        
        /// <summary>
        /// Free text up to 15 characters by declaration. This class does not check its contents.
        /// </summary>
        [MaxLength(15)]
        [NotNull]
        public string frecuencia {
            get {
                return m_frecuencia;
            }
            set {
                m_frecuencia = value;
            }
        }
        
        /// <summary>
        /// Required short; an unset weekday is stored as 0.
        /// </summary>
        [NotNull]
        public short diasemana {
            get {
                return m_diasemana;
            }
            set {
                m_diasemana = value;
            }
        }
        
        /// <summary>
        /// Nullable, so a stop can be saved without a week number.
        /// </summary>
        public short? semana {
            get {
                return m_semana;
            }
            set {
                m_semana = value;
            }
        }
        
        /// <summary>
        /// NOT NULL with no default, so tipoprogramacion must be set before insert or the insert
        /// fails.
        /// </summary>
        [NotNull]
        [MaxLength(1)]
        public string tipoprogramacion { get; set; } // N=No registrada,S=Si registrada
        
        /// <summary>
        /// Non-nullable int here, unlike the Int64? used by the service-order tables.
        /// </summary>
        [Ignore]
        public int sg_cambio { get; set; } // 0=No modificado,1=Creado,2=Modificado,3=Eliminado
        
        [Ignore]
        public string sg_accion { get; set; } // INSERT, UPDATE, DELETE
    }
}
