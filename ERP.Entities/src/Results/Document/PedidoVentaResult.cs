/*
 * Holds the header of one pedido together with its lines in ItartPedidoVentaResults and a list of
 * problem messages. Each line points back to this object through its own PedidoVentaResult
 * property, which its sel setter uses to cascade selection. Adding a line to the list does not set
 * that back-reference, so callers must assign it. The constructor starts both lists empty, so new
 * instances can be filled straight away.
 */
using ERP.Constants;
using System.ComponentModel;

namespace ERP.Entities.Results.Document
{
    public class PedidoVentaResult
    {
        public bool Selecciona { get; set; }
        public int documentID { get; set; }
        public string clasedoc { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public int numeroint { get; set; }
        /// <summary>
        /// Converts numeroint with Convert.ToString on every read, so 1042 gives "1042"; it has no
        /// setter and nothing is stored.
        /// </summary>
        public string numerointStr { get { return Convert.ToString(numeroint); } }
        public string numexterno { get; set; }
        public DateTime fecha { get; set; }
        public bool despachodirecto { get; set; }
        public DateTime? logfecreo { get; set; }
        public string docRela1TipoNumero { get; set; }
        public string docRela1Numero { get; set; }
        public string docRela2TipoNumero { get; set; }
        public string docRela2Numero { get; set; }
        public string docRela3TipoNumero { get; set; }
        public string docRela3Numero { get; set; }
        public byte[] versionfila { get; set; }
        public string terceroID { get; set; }
        public string nomcliente { get; set; }
        public decimal vrsubtotal { get; set; }
        public decimal vriva { get; set; }
        public decimal vrtotal { get; set; }
        public int estadodoc { get; set; }
        public string nomestadodoc { get; set; }
        public string datosextra { get; set; }
        public int nitems { get; set; }
        public int diasestadodoc { get; set; }
        public EstadoProcesoSistema estadoproceso { get; set; }
        public string NomFidePrograma { get; set; }
        public int? FideProgramaID { get; set; }
        /// <summary>
        /// A BindingList, so bound views are told when lines are added or removed.
        /// </summary>
        public BindingList<ItartPedidoVentaResult> ItartPedidoVentaResults { get; set; }
        public bool ItpedsRemovidosPorFiltroImportacionSoloExcel { get; set; }
        public documento DocumentoFull { get; set; }
        public List<string> ProblemDetails { get; set; }
        public PedidoCyrivikDatosExtraResult PedidoCyrivikExtraResult { get; set; }
        public PedidoVentaResult()
        {
            // Collection expressions create an empty BindingList and an empty List, so both
            // properties start non-null. Callers can still assign null through the public setters.
            ItartPedidoVentaResults = [];
            ProblemDetails = [];
        }
    }
}
