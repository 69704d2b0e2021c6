/*
 * Holds one service order row with its client, address and decimal coordinates, reporting
 * estadolocal and sincronizado changes through OnPropertyChanged inherited from BindableUI.
 */
using Fennetix.Common.Core;
namespace ERP.Entities.Mobile
{
    public class gsPedidoservicio_Result : BindableUI
    {
        public long pedidoservicioID { get; set; }
        public string numero { get; set; }
        public string clienteID { get; set; }
        public string nomcliente { get; set; }
        public string observacion { get; set; }
        public long? direccionpostalservID { get; set; }
        public string direccion { get; set; }
        /// <summary>
        /// latitud and longitud are non-nullable decimals, so an unset instance reads 0 for both.
        /// </summary>
        public decimal latitud { get; set; }
        public decimal longitud { get; set; }

        private string _estado;
        public string estadolocal
        {
            get { return _estado; }
            set
            {
                _estado = value;
                OnPropertyChanged("estadolocal");
            }
        }
        private bool _sincronizado;
        /// <summary>
        /// Reports only when the value actually changes, whereas estadolocal reports on every set.
        /// </summary>
        public bool sincronizado
        {
            get { return _sincronizado; }
            set
            {
                if (_sincronizado != value)
                {
                    _sincronizado = value;
                    OnPropertyChanged("sincronizado");
                }
            }
        }
    }
}
