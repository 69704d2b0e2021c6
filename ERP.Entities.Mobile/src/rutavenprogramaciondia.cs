/*
 * Holds one planned visit of a route for a day. It stores the route, route-detail and schedule ids
 * as required ints, and keeps copies of the route, seller and client names, address, phone and
 * coordinates in its own text columns. Because these copies are not linked to their source rows,
 * they keep whatever values were written, even if the source changes. Visit dates and order are
 * plain value columns. The sg_ markers are not stored.
 */
using System;

using SQLite;

namespace ERP.Entities.Mobile {
    // TABLA rutavenprogramaciondia
    public class rutavenprogramaciondia {

        
        private int m_id;
        private int m_rutavenprogramacionID;
        private int m_rutavendetID;
        private int m_rutavenID;
        private string m_nomRuta;
        private string m_vendedorID;
        private string m_nomVendedor;
        private string m_clienteID;
        private string m_nomCliente;
        private string m_direccion;
        private string m_telefono;
        private string m_ubicacionDireccion;
        private DateTime m_fechaInicio;
        private DateTime m_fechaFin;
        private int m_ordenVisita;
        private string m_geocoordenadas;
        
        /// <summary>
        /// AutoIncrement: SQLite picks the key on insert and sqlite-net writes it back into id.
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
        
        /// <summary>
        /// The three ids below are non-nullable ints, so an unset value is stored as 0; NotNull
        /// never rejects them.
        /// </summary>
        [NotNull]
        public int rutavenprogramacionID {
            get {
                return m_rutavenprogramacionID;
            }
            set {
                m_rutavenprogramacionID = value;
            }
        }
        
        [NotNull]
        public int rutavendetID {
            get {
                return m_rutavendetID;
            }
            set {
                m_rutavendetID = value;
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
        
        /// <summary>
        /// The name and contact columns are all optional text. A null is stored as NULL, and the
        /// declared lengths are not enforced by SQLite.
        /// </summary>
        [MaxLength(200)]
        public string nomRuta {
            get {
                return m_nomRuta;
            }
            set {
                m_nomRuta = value;
            }
        }
        
        [MaxLength(20)]
        public string vendedorID {
            get {
                return m_vendedorID;
            }
            set {
                m_vendedorID = value;
            }
        }
        
        [MaxLength(200)]
        public string nomVendedor {
            get {
                return m_nomVendedor;
            }
            set {
                m_nomVendedor = value;
            }
        }
        
        [MaxLength(20)]
        public string clienteID {
            get {
                return m_clienteID;
            }
            set {
                m_clienteID = value;
            }
        }
        
        [MaxLength(200)]
        public string nomCliente {
            get {
                return m_nomCliente;
            }
            set {
                m_nomCliente = value;
            }
        }
        
        [MaxLength(120)]
        public string direccion {
            get {
                return m_direccion;
            }
            set {
                m_direccion = value;
            }
        }
        
        [MaxLength(50)]
        public string telefono {
            get {
                return m_telefono;
            }
            set {
                m_telefono = value;
            }
        }
        
        [MaxLength(80)]
        public string ubicacionDireccion {
            get {
                return m_ubicacionDireccion;
            }
            set {
                m_ubicacionDireccion = value;
            }
        }
        
        /// <summary>
        /// No NotNull, but DateTime is a value type: an unset date is stored as DateTime.MinValue,
        /// never as NULL.
        /// </summary>
        public DateTime fechaInicio {
            get {
                return m_fechaInicio;
            }
            set {
                m_fechaInicio = value;
            }
        }
        
        public DateTime fechaFin {
            get {
                return m_fechaFin;
            }
            set {
                m_fechaFin = value;
            }
        }
        
        /// <summary>
        /// Plain int with no constraint; unset visits all get 0, so two visits can share an order
        /// value.
        /// </summary>
        public int ordenVisita {
            get {
                return m_ordenVisita;
            }
            set {
                m_ordenVisita = value;
            }
        }
        
        /// <summary>
        /// Optional text up to 100 characters by declaration; this class does not parse or check
        /// it.
        /// </summary>
        [MaxLength(100)]
        public string geocoordenadas {
            get {
                return m_geocoordenadas;
            }
            set {
                m_geocoordenadas = value;
            }
        }
        
        /// <summary>
        /// Plain int, so it reads 0 when unset, not null.
        /// </summary>
        [Ignore]
        public int sg_cambio { get; set; } // 0=No modificado,1=Creado,2=Modificado,3=Eliminado
        
        [Ignore]
        public string sg_accion { get; set; } // INSERT, UPDATE, DELETE
    }
}
