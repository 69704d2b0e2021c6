/*
 * Holds one repair line of a gspedidoservicio as a sqlite-net row deriving from BindableBase. It
 * records the stage, diagnosis area, diagnosis, symptom area, symptom, condition and resolution
 * through nullable id columns. Each of these has an Ignore object property that is filled only in
 * memory. Only the two date properties call OnPropertyChanged, and they do so on every assignment.
 */
using System;
using Fennetix.Common.Core;
using SQLite;

namespace ERP.Entities.Mobile {
    // TABLA gsitreparapedidoservicio
    public class gsitreparapedidoservicio : BindableBase {

        private Int64 m_id;
        private int m_empresaID;
        private Int64? m_idexterno;
        private Int64 m_pedidoservicioID;
        private int m_orden;
        private Int64 m_relacionobjetoservicioID;
        private Int64 m_objetoservicioID;
        private Int64? m_etapareparacionID;
        private Int64? m_areadiagnosticoID;
        private Int64? m_diagnosticoID;
        private Int64? m_sintomaID;
        private Int64? m_areasintomaID;
        private Int64? m_condicionID;
        private string m_descripcion;
        private Int64? m_resolucionID;
        private string m_trabajadorID;
        private DateTime? m_fechacreacion;
        private DateTime? m_fechafinalizacion;

        /// <summary>
        /// AutoIncrement: SQLite assigns the key on insert and sqlite-net copies it back into id.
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

        public System.Nullable<Int64> idexterno {
            get {
                return m_idexterno;
            }
            set {
                m_idexterno = value;
            }
        }

        [NotNull]
        public Int64 pedidoservicioID {
            get {
                return m_pedidoservicioID;
            }
            set {
                m_pedidoservicioID = value;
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
        /// Unlike the nullable columns of the same name in gsitpedidoservicio, both of these are
        /// required longs, so an unset value is stored as 0.
        /// </summary>
        [NotNull]
        public Int64 relacionobjetoservicioID {
            get {
                return m_relacionobjetoservicioID;
            }
            set {
                m_relacionobjetoservicioID = value;
            }
        }
        
        [NotNull]
        public Int64 objetoservicioID {
            get {
                return m_objetoservicioID;
            }
            set {
                m_objetoservicioID = value;
            }
        }
        
        /// <summary>
        /// Every classification reference from here to condicionID is nullable, so a repair line
        /// can be saved before any of them is chosen.
        /// </summary>
        public Int64? etapareparacionID {
            get {
                return m_etapareparacionID;
            }
            set {
                m_etapareparacionID = value;
            }
        }
        
        public Int64? areadiagnosticoID {
            get {
                return m_areadiagnosticoID;
            }
            set {
                m_areadiagnosticoID = value;
            }
        }
        
        public Int64? diagnosticoID {
            get {
                return m_diagnosticoID;
            }
            set {
                m_diagnosticoID = value;
            }
        }
        
        public Int64? sintomaID {
            get {
                return m_sintomaID;
            }
            set {
                m_sintomaID = value;
            }
        }
        
        public Int64? areasintomaID {
            get {
                return m_areasintomaID;
            }
            set {
                m_areasintomaID = value;
            }
        }
        
        public Int64? condicionID {
            get {
                return m_condicionID;
            }
            set {
                m_condicionID = value;
            }
        }
        
        /// <summary>
        /// Declared at 60 characters; SQLite stores longer text anyway.
        /// </summary>
        [MaxLength(60)]
        public string descripcion {
            get {
                return m_descripcion;
            }
            set {
                m_descripcion = value;
            }
        }
        
        public Int64? resolucionID {
            get {
                return m_resolucionID;
            }
            set {
                m_resolucionID = value;
            }
        }
        
        /// <summary>
        /// Nullable here, unlike the NOT NULL trabajadorID of gsitpedidoservicio, so a repair line
        /// can be saved with no worker.
        /// </summary>
        [MaxLength(20)]
        public string trabajadorID {
            get {
                return m_trabajadorID;
            }
            set {
                m_trabajadorID = value;
            }
        }

        /// <summary>
        /// Raises OnPropertyChanged on every assignment, including when the new value equals the
        /// old one.
        /// </summary>
        public DateTime? fechacreacion {
            get {
                return m_fechacreacion;
            }
            set {
                m_fechacreacion = value;
                this.OnPropertyChanged("fechacreacion");
            }
        }

        /// <summary>
        /// Stays null until a value is assigned; the setter does no check against fechacreacion.
        /// </summary>
        public DateTime? fechafinalizacion {
            get {
                return m_fechafinalizacion;
            }
            set {
                m_fechafinalizacion = value;
                this.OnPropertyChanged("fechafinalizacion");
            }
        }

        [Ignore]
        public Int64? sg_cambio { get; set; } // 0=No modificado,1=Creado,2=Modificado,3=Eliminado
        
        [Ignore]
        public string sg_accion { get; set; } // INSERT, UPDATE, DELETE
        
        /// <summary>
        /// These navigation objects are never columns. The persisted link for each one is the
        /// matching ...ID property, which this class does not keep in step with the object.
        /// </summary>
        [Ignore]
        public gspedidoservicio gspedidoservicio { get; set; }
        
        [Ignore]
        public gsetapareparacion gsetapareparacion { get; set; }
        
        [Ignore]
        public gsareadiagnostico gsareadiagnostico { get; set; }
        
        [Ignore]
        public gsareasintoma gsareasintoma { get; set; }
        
        [Ignore]
        public gscondicion gscondicion { get; set; }
        
        [Ignore]
        public gsdiagnostico gsdiagnostico { get; set; }
        
        [Ignore]
        public gsresolucion gsresolucion { get; set; }
        
        [Ignore]
        public gssintoma gssintoma { get; set; }
    }
}
