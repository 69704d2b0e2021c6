/*
 * Holds one document row addressed to a recipient, with a selection flag that notifies listeners.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Document
{
    public class DocumentoComprobanteResult : BindableBase
    {
        private bool _sel;

        /// <summary>
        /// Calls OnPropertyChanged on every assignment, even when the value is unchanged. The other
        /// properties in this class raise no notification.
        /// </summary>
        public bool Sel
        {
            get { return _sel; }
            set
            {
                _sel = value;
                OnPropertyChanged(nameof(Sel));
            }
        }
        public string terceroID { get; set; }
        public int documentID { get; set; }
        public string nomcliente { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public DateTime fecha { get; set; }
        public string correodestinatario { get; set; }
        public string asunto { get; set; }
        public string mensaje { get; set; }
    }
}
