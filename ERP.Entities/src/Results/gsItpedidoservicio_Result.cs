/*
 * Holds one task line of a service order, with its quantities and current stage name. Only
 * estadolocal, backed by _estado, calls OnPropertyChanged.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results
{
    public class gsItpedidoservicio_Result : BindableBase
    {
        private string _estado;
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

        public string estadolocal
        {
            get
            {
                return _estado;
            }
            set
            {
                // There is no equality check, so even an unchanged value triggers
                // OnPropertyChanged("estadolocal").
                _estado = value;
                OnPropertyChanged("estadolocal");
            }
        }

    }
}
