/*
 * Holds one service order header: client, observation, postal address, and latitud and longitud as
 * decimals. Only estadolocal and sincronizado call OnPropertyChanged.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results
{
    public class gsPedidoservicio_Result : BindableBase
    {
        private string _estado;
        private bool _sincronizado;
        public long pedidoservicioID { get; set; }
        public string numero { get; set; }
        public string clienteID { get; set; }
        public string nomcliente { get; set; }
        public string observacion { get; set; }
        /// <summary>
        /// Nullable, unlike latitud and longitud, which default to zero.
        /// </summary>
        public long? direccionpostalservID { get; set; }
        public string direccion { get; set; }
        public decimal latitud { get; set; }
        public decimal longitud { get; set; }
        public string estadolocal
        {
            get
            {
                return _estado;
            }
            set
            {
                // Notifies every time, even when the same value is assigned again.
                _estado = value;
                OnPropertyChanged("estadolocal");
            }
        }
        /// <summary>
        /// Indica si la informacion pedido servicio , tareas y direccion esta listo para ser sincronizado
        /// </summary>
        public bool sincronizado
        {
            get
            {
                return this._sincronizado;
            }
            set
            {
                // Notifies only on an actual change, so setting true twice calls OnPropertyChanged
                // once; this differs from estadolocal above.
                if (this._sincronizado != value)
                {
                    this._sincronizado = value;
                    this.OnPropertyChanged("sincronizado");
                }
            }
        }
    }
}
