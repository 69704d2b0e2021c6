/*
 * Holds one line of a gspedidoservicio as a sqlite-net row that also derives from BindableBase.
 * Scalar properties are table columns, and the links to the order, service object, task, category,
 * article and worker are stored as the ...ID columns. The matching object properties are marked
 * Ignore: they exist only in memory and stay null until code that loads the line fills them. Only
 * cantidad and estadolocal call OnPropertyChanged, so a binding to any other property is not told
 * when code changes it. The sg_ markers also live only in memory.
 */
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;
using SQLite;

namespace ERP.Entities.Mobile {
    // TABLA gsitpedidoservicio
    public class gsitpedidoservicio : BindableBase {

        private Int64 m_id;
        private int m_empresaID;
        private Int64 m_pedidoservicioID;
        private int m_orden;
        private int m_tipotransaccion;
        private Int64? m_objetoservicioID;
        private Int64? m_tareaservicioID;
        private Int64? m_idexterno;
        private Int64? m_categoriaproyectoID;
        private string m_descripcion;
        private decimal m_cantidad;
        private decimal m_cantestimada;
        private decimal m_vrtotal;
        private DateTime? m_fechahorainicio;
        private DateTime? m_fechahorafinal;
        private string m_articuloID;
        private DateTime? m_horaempezardespues;
        private DateTime? m_horaterminaantes;
        private string m_trabajadorID;
        private Int64? m_inventdimID;
        private Int64? m_relacionobjetoservicioID;
        /// <summary>
        /// Starts at "N" because the column is NOT NULL. Without this default, a new line inserted
        /// without setting estadolocal would fail the constraint.
        /// </summary>
        private string m_estadolocal = "N"; // N - registrado, X - borrado
        private bool m_registrado;
        
        /// <summary>
        /// AutoIncrement lets SQLite choose the key on insert, and sqlite-net writes the new key
        /// back into id, so an id read before the insert is still 0.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        public Int64 id {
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
        /// Id of the owning gspedidoservicio row. It is a non-nullable long, so an unset value is
        /// stored as 0 instead of being rejected.
        /// </summary>
        [NotNull]
        public Int64 pedidoservicioID {
            get {
                return m_pedidoservicioID;
            }
            set {
                m_pedidoservicioID = value;
            }
        }
        
        /// <summary>
        /// Plain integer column. Nothing here keeps it unique or sequential within an order.
        /// </summary>
        [NotNull]
        public int orden {
            get {
                return m_orden;
            }
            set {
                m_orden = value;
            }
        }
        
        [NotNull]
        public int tipotransaccion {
            get {
                return m_tipotransaccion;
            }
            set {
                m_tipotransaccion = value;
            }
        }
        
        /// <summary>
        /// These reference columns are nullable, so a line may have no service object, task or
        /// category. Null is stored as NULL and read back as null.
        /// </summary>
        public Int64? objetoservicioID {
            get {
                return m_objetoservicioID;
            }
            set {
                m_objetoservicioID = value;
            }
        }
        
        public Int64? tareaservicioID {
            get {
                return m_tareaservicioID;
            }
            set {
                m_tareaservicioID = value;
            }
        }

        public System.Nullable<Int64> idexterno {
            get {
                return m_idexterno;
            }
            set {
                m_idexterno = value;
            }
        }

        public System.Nullable<Int64> categoriaproyectoID {
            get {
                return m_categoriaproyectoID;
            }
            set {
                m_categoriaproyectoID = value;
            }
        }

        /// <summary>
        /// Holds up to 1000 characters by declaration, much longer than descripcion in
        /// gsitreparapedidoservicio. SQLite does not enforce either limit.
        /// </summary>
        [MaxLength(1000)]
        public string descripcion {
            get {
                return m_descripcion;
            }
            set {
                m_descripcion = value;
            }
        }
        
        /// <summary>
        /// Notifies only on a real change. Decimal != compares by value, so assigning 1.00m while
        /// 1.0m is stored keeps the old value and scale and raises no event.
        /// </summary>
        [NotNull]
        public decimal cantidad {
            get {
                return m_cantidad;
            }
            set {
                if (value != m_cantidad) {
                    m_cantidad = value;
                    this.OnPropertyChanged("cantidad");
                }
            }
        }
        
        [NotNull]
        public decimal cantestimada {
            get {
                return m_cantestimada;
            }
            set {
                m_cantestimada = value;
            }
        }

        public DateTime? fechahorainicio {
            get {
                return m_fechahorainicio;
            }
            set {
                m_fechahorainicio = value;
            }
        }

        [NotNull]
        public decimal vrtotal {
            get {
                return m_vrtotal;
            }
            set {
                m_vrtotal = value;
            }
        }

        public DateTime? fechahorafinal {
            get {
                return m_fechahorafinal;
            }
            set {
                m_fechahorafinal = value;
            }
        }

        [MaxLength(35)]
        public string articuloID {
            get {
                return m_articuloID;
            }
            set {
                m_articuloID = value;
            }
        }

        public DateTime? horaempezardespues {
            get {
                return m_horaempezardespues;
            }
            set {
                m_horaempezardespues = value;
            }
        }

        public DateTime? horaterminaantes {
            get {
                return m_horaterminaantes;
            }
            set {
                m_horaterminaantes = value;
            }
        }

        /// <summary>
        /// NOT NULL, so every line must name a worker before insert; gsitreparapedidoservicio
        /// leaves its trabajadorID nullable.
        /// </summary>
        [MaxLength(20)]
        [NotNull]
        public string trabajadorID {
            get {
                return m_trabajadorID;
            }
            set {
                m_trabajadorID = value;
            }
        }

        public System.Nullable<Int64> inventdimID {
            get {
                return m_inventdimID;
            }
            set {
                m_inventdimID = value;
            }
        }

        public System.Nullable<Int64> relacionobjetoservicioID {
            get {
                return m_relacionobjetoservicioID;
            }
            set {
                m_relacionobjetoservicioID = value;
            }
        }

        /// <summary>
        /// Unlike cantidad, this setter raises OnPropertyChanged on every assignment, even when the
        /// same letter is assigned again.
        /// </summary>
        [MaxLength(1)]
        [NotNull]
        public string estadolocal {
            get {
                return m_estadolocal;
            }
            set {
                m_estadolocal = value;
                this.OnPropertyChanged("estadolocal");
            }
        }

        [NotNull]
        public bool registrado {
            get {
                return m_registrado;
            }
            set {
                m_registrado = value;
            }
        }

        [Ignore]
        public Int64? sg_cambio { get; set; } // 0=No modificado,1=Creado,2=Modificado,3=Eliminado

        [Ignore]
        public string sg_accion { get; set; } // INSERT, UPDATE, DELETE

        /// <summary>
        /// These Ignore properties carry related objects for use in memory only. Persisting the
        /// line keeps just the ID columns, so changes made through these objects are not saved with
        /// it.
        /// </summary>
        [Ignore]
        public gspedidoservicio gspedidoservicio { get; set; }

        [Ignore]
        public gsrelacionobjetoservicio gsrelacionobjetoservicio { get; set; }

        [Ignore]
        public gsobjetoservicio gsobjetoservicio { get; set; }

        [Ignore]
        public gstareaservicio gstareaservicio { get; set; }

        [Ignore]
        public categoriaproyecto categoriaproyecto { get; set; }

        [Ignore]
        public articulo articulo { get; set; }

        [Ignore]
        public tercero trabajador { get; set; }

        /// <summary>
        /// Starts as an empty set, so code can add to or iterate the collection on a new line
        /// without a null check. Its contents are never stored in this table.
        /// </summary>
        [Ignore]
        public ICollection<docuref> docusref { get; set; } = new HashSet<docuref>();
    }
}
