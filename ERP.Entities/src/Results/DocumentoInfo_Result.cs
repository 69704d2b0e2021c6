using System;
using Fennetix.Common.Core;

namespace ERP.Entities.Results 
{
    /// <summary>
    /// Informacion basica de un documento
    /// </summary>
    public class DocumentoInfo_Result: BindableBase
    {
        /// <summary>
        /// Changing anulado or sincronizado to the value it already holds raises no notification;
        /// estadolocal notifies on every set.
        /// </summary>
        private bool _anulado;
        private string _estado;
        private bool _sincronizado;
      
        /// <summary>
        /// Documento
        /// </summary>
        public int documentoID { get; set; }
        /// <summary>
        /// Clase de documento
        /// </summary>
        public string clasedoc { get; set; }
        /// <summary>
        /// Tipo del documento
        /// </summary>
        public string tipo { get; set; }
        /// <summary>
        /// Numero del documento
        /// </summary>
        public string numero { get; set; }
        /// <summary>
        /// Tipo-Numero
        /// </summary>
        public string tiponumero
        { 
            // Read-only and computed on each read, so it raises no change notification of its own;
            // with tipo "FV" and numero "120" it yields "FV 120", and a null part leaves just the
            // other side of the space.
            get
            {
                return tipo + " " + numero;
            }
        }      

        /// <summary>
        /// Fecha del documento
        /// </summary>
        public DateTime fecha { get; set; }
        /// <summary>
        /// Fecha del documento en el dispositivo móvil
        /// </summary>
        public DateTime? logfecreopkt { get; set; }
        /// <summary>
        /// ID del cliente
        /// </summary>
        public string clienteID { get; set; }
        /// <summary>
        /// Nombre del cliente
        /// </summary>
        public string nomcliente { get; set; }
        /// <summary>
        /// Fecha de creacion en sistema
        /// </summary>
        public DateTime? logfecreo { get; set; }
        /// <summary>
        /// Valor total del documento
        /// </summary>
        public decimal vrtotal { get; set; }
        /// <summary>
        /// Nombre del dispositivo movil
        /// </summary>
        public string logpcname { get; set; }
        /// <summary>
        /// Indica si el documento esta anulado
        /// </summary>
        public bool anulado 
        {
            get
            {
                return this._anulado;
            }
            set
            {
                if (this._anulado != value)
                {
                    this._anulado = value;
                    this.OnPropertyChanged("anulado");

                }

            }
        }
        /// <summary>
        /// Estado de operación de dispositivo móvil
        /// </summary>
        public string estadolocal 
        { 
            get
            {
                return this._estado;
            }
            set
            {
                // Notifies even when the new state equals the old one, so a bound screen refreshes
                // on every assignment.
                this._estado = value;
                this.OnPropertyChanged("estadolocal");
            }
        }
        /// <summary>
        /// Indica si el documento esta listo para ser sincronizado
        /// </summary>
        public bool sincronizado
        {
            get
            {
                return this._sincronizado;
            }
            set
            {
                // Notifies only on an actual change, so setting the same value again does not
                // re-trigger bound handlers.
                if(this._sincronizado != value)
                {
                    this._sincronizado = value;
                    this.OnPropertyChanged("sincronizado");
                }
            }
        }
        
    }
}
