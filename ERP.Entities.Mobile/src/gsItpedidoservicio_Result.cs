/*
 * Holds one service-order item row for binding, inheriting OnPropertyChanged from BindableBase;
 * only estadolocal reports changes.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Mobile
{
    public class gsItpedidoservicio_Result : BindableBase
    {
        public long itpedidoservicioID { get; set; }   
        public long pedidoservicioID { get; set; }
        public string numeropedido { get; set; }
        public string clienteID { get; set; }
        public string nomcliente { get; set; }
        public string nomobjetoservicio { get; set; }
        public string nomtareaservicio { get; set; }
        public decimal cantidad { get; set; }
        public decimal cantestimada { get; set; }
        public string nometapareparacionactual { get; set; }
        private string _estado;
        /// <summary>
        /// The setter stores the value in _estado and reports on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        public string estadolocal
        {
            get { return _estado; }
            set
            {
                _estado = value;
                OnPropertyChanged("estadolocal");
            }
        }
    }
}
