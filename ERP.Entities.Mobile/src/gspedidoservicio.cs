/*
 * Holds a service order header as a sqlite-net row deriving from BindableBase, with a
 * caller-assigned id, number, client, note, postal address id and an optional external id. Its
 * lines, repair lines and object relations are Ignore collections that start empty and are never
 * stored with the header, so the code that loads or saves the order must fill and write them
 * separately. Only estadolocal calls OnPropertyChanged.
 */
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;
using SQLite;

namespace ERP.Entities.Mobile {
    // TABLA gspedidoservicio
    public class gspedidoservicio : BindableBase {

        private Int64 m_id;
        private int m_empresaID;
        private string m_numero;
        private string m_clienteID;
        private string m_observacion;
        private Int64 m_direccionpostalservID;
        private Int64? m_idexterno;
        /// <summary>
        /// Unlike gsitpedidoservicio, there is no initial value here, so a new header has a null
        /// estadolocal.
        /// </summary>
        private string m_estadolocal; // N - registrado, X - borrado
        
        /// <summary>
        /// No AutoIncrement, unlike its lines, so the header id must be set by the caller before it
        /// is inserted.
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
        public string numero {
            get {
                return m_numero;
            }
            set {
                m_numero = value;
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
        
        [MaxLength(60)]
        [NotNull]
        public string observacion {
            get {
                return m_observacion;
            }
            set {
                m_observacion = value;
            }
        }
        
        [NotNull]
        public Int64 direccionpostalservID {
            get {
                return m_direccionpostalservID;
            }
            set {
                m_direccionpostalservID = value;
            }
        }

        public Int64? idexterno {
            get {
                return m_idexterno;
            }
            set {
                m_idexterno = value;
            }
        }

        /// <summary>
        /// No NotNull here, so a header with a null estadolocal can still be inserted. Every
        /// assignment raises OnPropertyChanged, whether or not the value changed.
        /// </summary>
        [MaxLength(1)]
        public string estadolocal {
            get {
                return m_estadolocal;
            }
            set {
                m_estadolocal = value;
                this.OnPropertyChanged("estadolocal");
            }
        }

        [Ignore]
        public Int64? sg_cambio { get; set; } // 0=No modificado,1=Creado,2=Modificado,3=Eliminado

        [Ignore]
        public string sg_accion { get; set; } // INSERT, UPDATE, DELETE

        /// <summary>
        /// Memory-only flag that defaults to false and is never stored; it is false again on any
        /// header read back from the table.
        /// </summary>
        [Ignore]
        public bool EsNuevoDoc { get; set; } = false;

        /// <summary>
        /// Each collection starts as an empty HashSet, so adding or iterating works on a fresh
        /// header. The child rows link back through their own pedidoservicioID, not through these
        /// sets.
        /// </summary>
        [Ignore]
        public ICollection<gsitpedidoservicio> gsitpedidoservicios { get; set; } = new HashSet<gsitpedidoservicio>();

        [Ignore]
        public ICollection<gsitreparapedidoservicio> gsitreparapedidoservicios { get; set; } = new HashSet<gsitreparapedidoservicio>();

        [Ignore]
        public ICollection<gsrelacionobjetoservicio> gsitrelacionobjetosservicios { get; set; } = new HashSet<gsrelacionobjetoservicio>();
    }
}
