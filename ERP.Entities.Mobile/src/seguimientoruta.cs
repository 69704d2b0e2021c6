/*
 * Logs route tracking events as sqlite-net rows with an auto-assigned int key. Each event holds a
 * required timestamp, client, seller and company, plus optional coordinates, note, document type
 * and number, a second coordinate text, an origin and an extraruta flag. It is the only class here
 * without the sg_ change markers.
 */
using System;

using SQLite;

namespace ERP.Entities.Mobile {
    // TABLA seguimientoruta
    public class seguimientoruta {

        private int m_id;
        private DateTime m_fechahora;
        private string m_geocoordenada;
        private string m_terceroID;
        private string m_vendedorID;
        private string m_observacion;
        private string m_tipo;
        private string m_numero;
        private int m_empresaID;
        private string m_geocoordenadarv;
        private string m_origen;
        private bool m_extraruta;

        /// <summary>
        /// SQLite assigns the key on insert and sqlite-net writes it back, so each logged event
        /// gets its own id.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        public int id {
            get {
                return m_id;
            }
            set {
                m_id = value;
            }
        }

        [NotNull]
        public DateTime fechahora {
            get {
                return m_fechahora;
            }
            set {
                // DateTime equality compares only ticks, so assigning the same instant with a
                // different Kind keeps the old Kind in the field.
                if (m_fechahora != value) {
                    m_fechahora = value;
                }
            }
        }
        
        [MaxLength(50)]
        public string geocoordenada {
            get {
                return m_geocoordenada;
            }
            set {
                m_geocoordenada = value;
            }
        }
        
        /// <summary>
        /// Both party ids are NOT NULL, so an event with no client or no seller cannot be inserted.
        /// </summary>
        [MaxLength(20)]
        [NotNull]
        public string terceroID {
            get {
                return m_terceroID;
            }
            set {
                m_terceroID = value;
            }
        }
        
        [MaxLength(20)]
        [NotNull]
        public string vendedorID {
            get {
                return m_vendedorID;
            }
            set {
                m_vendedorID = value;
            }
        }

        /// <summary>
        /// Declared at 1000 characters and optional; tipo and numero below are declared much
        /// shorter, at 4 and 10.
        /// </summary>
        [MaxLength(1000)]
        public string observacion {
            get {
                return m_observacion;
            }
            set {
                m_observacion = value;
            }
        }
        
        [MaxLength(4)]
        public string tipo {
            get {
                return m_tipo;
            }
            set {
                m_tipo = value;
            }
        }
        
        [MaxLength(10)]
        public string numero {
            get {
                return m_numero;
            }
            set {
                m_numero = value;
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
        /// A second optional coordinate text with the same declared length as geocoordenada; the
        /// two are stored independently.
        /// </summary>
        [MaxLength(50)]
        public string geocoordenadarv {
            get {
                return m_geocoordenadarv;
            }
            set {
                m_geocoordenadarv = value;
            }
        }
        
        [MaxLength(20)]
        public string origen {
            get {
                return m_origen;
            }
            set {
                m_origen = value;
            }
        }

        /// <summary>
        /// Starts false, so an event is stored as not off-route unless code sets it.
        /// </summary>
        [NotNull]
        public bool extraruta {
            get {
                return m_extraruta;
            }
            set {
                m_extraruta = value;
            }
        }
    }
}
