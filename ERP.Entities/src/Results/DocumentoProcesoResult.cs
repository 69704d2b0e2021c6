using Fennetix.Common.Core;
using ERP.Constants;
using System;

namespace ERP.Entities.Results
{
    /// <summary>
    /// Resultado basico de un documento para un proceso
    /// </summary>
    public class DocumentoProcesoResult : BindableBase
    {
        /// <summary>
        /// Anulado, Imputado and Inventariado notify only on a real change. Costeado, EstadoDoc,
        /// EstadoProceso and MensajeEstado notify on every set.
        /// </summary>
        private bool _anulado;
        private bool _imputado;
        private bool _inventariado;
        private bool? _costeado;
        /// <summary>
        /// Estado del documento
        /// </summary>
        private EstadoDocumento _estadoDoc;
        /// <summary>
        /// Estado del proceso
        /// </summary>
        private EstadoProcesoSistema _estadoProceso;
        /// <summary>
        /// Mensaje asociado al estado
        /// </summary>
        private string _mensajeEstado;
        /// <summary>
        /// Id del documento
        /// </summary>
        public int DocumentoID { get; set; }
        /// <summary>
        /// Clase de documento
        /// </summary>
        public string Clasedoc { get; set; }
        /// <summary>
        /// Tipo de documento
        /// </summary>
        public string Tipo { get; set; }
        /// <summary>
        /// Número del documento
        /// </summary>
        public string Numero { get; set; }

        /// <summary>
        /// Tipo-Numero
        /// </summary>
        public string TipoNumero
        {
            // Joins with a space, "FV 120", and is never notified.
            get
            {
                return Tipo + " " + Numero;
            }
        }
        /// <summary>
        /// Fecha del documento
        /// </summary>
        public DateTime Fecha { get; set; }
        /// <summary>
        /// Período del documento
        /// </summary>
        public int PeriodoID { get; set; }
        /// <summary>
        /// Tercero
        /// </summary>
        public string TerceroID { get; set; }
        /// <summary>
        /// Nombre del tercero
        /// </summary>
        public string NomTercero { get; set; }

        /// <summary>
        /// Creation timestamp; nullable.
        /// </summary>
        public DateTime? LogFecreo { get; set; }

        /// <summary>
        /// Valor total del documento
        /// </summary>
        public decimal Vrtotal { get; set; }
        /// <summary>
        /// Valor total debito
        /// </summary>
        public decimal VrtotalDebito { get; set; }
        /// <summary>
        /// Valor total crédito
        /// </summary>
        public decimal VrtotalCredito { get; set; }
        /// <summary>
        /// valor
        /// </summary>
        public int Balanceado { get; set; }
        /// <summary>
        /// Nombre del dispositivo móvil
        /// </summary>
        public string LogPcname { get; set; }
        /// <summary>
        /// Indica si el documento está anulado
        /// </summary>
        public bool Anulado 
        { 
            get
            {
                return this._anulado;
            }
            set
            {
                if(this._anulado != value)
                {
                    this._anulado = value;
                    this.OnPropertyChanged("Anulado");
                }
            }
        }
        /// <summary>
        /// Indica si el documento esta imputado
        /// </summary>
        public bool Imputado 
        {
            get
            {
                return this._imputado;
            }
            set
            {
                if(this._imputado != value)
                {
                    this._imputado = value;
                    this.OnPropertyChanged("Imputado");
                }
            }
        }
        /// <summary>
        /// Indica si el documento esta inventariado
        /// </summary>
        public bool Inventariado 
        {
            get
            {
                return this._inventariado;
            }
            set
            {
                if(this._inventariado!= value)
                {
                    this._inventariado = value;
                    this.OnPropertyChanged("Inventariado");
                }
            }
        }
        /// <summary>
        /// Indica si el documento está costeado
        /// </summary>        
        public bool? Costeado 
        {
            get
            {
                return this._costeado;
            }
            set
            {
                // Nullable, so null is distinct from false; notifies on every set.
                this._costeado = value;
                this.OnPropertyChanged("Costeado");
            }
        }
        /// <summary>
        /// Estado del documento
        /// </summary>
        public EstadoDocumento EstadoDoc 
        {
            get
            {
                return this._estadoDoc;
            }
            set
            {
                // Also notifies NomEstadoDocumento, because that text is computed from EstadoDoc
                // and has no setter to raise its own change. Removing the second call leaves bound
                // labels stale.
                this._estadoDoc = value;
                this.OnPropertyChanged("EstadoDoc");
                this.OnPropertyChanged("NomEstadoDocumento");
            }
        }
        /// <summary>
        /// Estado en modo texto
        /// <para>EstadoDoc</para>
        /// </summary>
        public string NomEstadoDocumento
        {
            get
            {
                // Computed on every read through GetDescription, which is not shown here.
                return EstadoDoc.GetDescription();
            }
        }
        /// <summary>
        /// Estado del documento
        /// para determinar si el documento está cuadrado para costear, estado del documento
        /// para determinar si el doumento se puede inventariar, en caso de error al utilizar la función de inventarios, etc
        /// DT_EstadoProceso
        /// </summary>
        public EstadoProcesoSistema EstadoProceso 
        {
            get
            {
                return this._estadoProceso;
            }
            set
            {
                // Also raises NomEstadoProceso, for the same reason as EstadoDoc: that text is
                // derived and has no setter.
                this._estadoProceso = value;
                this.OnPropertyChanged("EstadoProceso");
                this.OnPropertyChanged("NomEstadoProceso");
            }
        }
        /// <summary>
        /// Estado en modo texto de
        /// <para>EstadoProceso</para>
        /// </summary>
        public string NomEstadoProceso
        {
            get
            {
                return EstadoProceso.GetDescription();
            }
        }
        /// <summary>
        /// Mensaje asociado al estado
        /// </summary>
        public string MensajeEstado 
        { 
            get
            {
                return this._mensajeEstado;
            }
            set
            {
                this._mensajeEstado = value;
                this.OnPropertyChanged("MensajeEstado");
            }
        }
        /// <summary>
        /// Campo DB de concurrencia
        /// </summary>
        public byte[] versionfila { get; set; }
        /// <summary>
        /// Si el periodo contable del documento está cerrado
        /// </summary>
        public bool PeriodoCerrado { get; set; }
        /// <summary>
        /// Si ocurre un error en la función process 
        /// </summary>
        public Exception ProcessException { get; set; }
        /// <summary>
        /// Valor resultante de débito menos crédito de itcontab
        /// </summary>
        public decimal VrDiferenciaDbCr
        {
            // Debit minus credit; for example, 1500 debit and 1200 credit give 300, and 0 means
            // the two totals are equal. It is never notified when either total changes.
            get
            {
                return VrtotalDebito - VrtotalCredito;
            }
        }
        /// <summary>
        /// Resultado del proceso
        /// </summary>
        public string ResultadoProceso { get; set; }
        /// <summary>
        /// Indica si el documento ha sido seleccionado
        /// </summary>
        public bool Seleccionado { get; set; } = true;
    }
}
