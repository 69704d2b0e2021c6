/*
 * Holds one result row of route follow-up data as a flat bindable object: identifying columns for
 * company, group, seller, client and document, then a long run of nullable counts and money
 * amounts split into overall, extra-route and programmed variants. Every public property wraps a
 * private backing field, and each setter stores the value and then calls the inherited
 * OnPropertyChanged with the property's own name, so bound views refresh one field at a time. No
 * property reads or computes from another, so the object keeps no rule between its values and
 * shows exactly what its filler assigned.
 */
using Fennetix.Common.Core;

namespace ERP.Entities
{
    /// <summary>
    /// BindableBase supplies the OnPropertyChanged that every setter below calls, so the change
    /// notification itself lives in that base class.
    /// </summary>
    public class VentappProgramacionSeguimientoRutaResultado : BindableBase
    {
        /// <summary>
        /// Runs the parameterless constructor through this() before storing the delegate, so any
        /// setup there happens first; an instance built with the parameterless constructor keeps
        /// LazyLoader null.
        /// </summary>
        public VentappProgramacionSeguimientoRutaResultado(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        /// <summary>
        /// Private with a private setter, so only code inside this class can assign the delegate,
        /// and here only the constructor above does.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        /// <summary>
        /// The only numeric field here that is not nullable: an unset id reads 0, while every other
        /// number in this class reads null until assigned.
        /// </summary>
        private int _id;
        private int? _empresaID;
        private int? _Grupo;
        private string _origen;
        /// <summary>
        /// Three-state flag: null, true or false. C# will not accept a bool? directly in an if, so
        /// readers must compare with true or call GetValueOrDefault, which turns null into false.
        /// </summary>
        private bool? _extraruta;
        private string _Vendedor;
        private string _vendedorID;
        private string _repvendID;
        private string _nomrepvend;
        /// <summary>
        /// Nullable, so a missing date stays null rather than becoming DateTime.MinValue.
        /// </summary>
        private DateTime? _fechahora;
        private string _tipo;
        private string _numero;
        /// <summary>
        /// Same three-state rule as extraruta: null means the value was never set, which
        /// GetValueOrDefault would make look like false.
        /// </summary>
        private bool? _anulado;
        private string _clienteID;
        private string _nomcliente;
        private string _clasedoc;
        /// <summary>
        /// The three document amounts are independent fields; nothing here keeps vrtotal equal to
        /// vrsubtotal plus vriva.
        /// </summary>
        private decimal? _vrsubtotal;
        private decimal? _vriva;
        private decimal? _vrtotal;
        /// <summary>
        /// Counts are stored as decimal?, so the type allows fractions and null; an int count
        /// assigns implicitly, but reading one back into an int needs an explicit cast and a null
        /// check.
        /// </summary>
        private decimal? _VisitasProgramadas;
        private decimal? _VisitasCumplidas;
        private decimal? _ExtraRutas;
        private decimal? _CantidadPedidosRealizados;
        private decimal? _CantidadPedidosRealizadosExtraRuta;
        private decimal? _CantidadPedidosRealizadosProgramados;
        private decimal? _CantidadRecaudosRealizados;
        private decimal? _CantidadRecaudosRealizadosExtraRuta;
        private decimal? _CantidadRecaudosRealizadosProgramados;
        private decimal? _CantidadVentasRealizadas;
        private decimal? _CantidadVentasRealizadasExtraRuta;
        private decimal? _CantidadVentasRealizadasProgramados;
        private decimal? _VisitasEfectivas;
        private decimal? _ExtraRutasEfectivas;
        private decimal? _VisitasRealizadas;
        private decimal? _VisitasRealizadasProgramadas;
        private decimal? _VisitasRealizadasNoProgramadas;
        private decimal? _VisitasProgramadasNoRealizadas;
        private decimal? _VisitasProgramadasRealizadasConGPSApagado;
        private decimal? _VisitasMarcadasExtraRutaPeroSiEstanEnLaProgramacion;
        /// <summary>
        /// The amount fields follow a grid of Vr plus SubTotal, Total or Iva, then an optional
        /// ExtraRuta or Programados part, then a PE, FV or RC suffix; each cell is its own field
        /// with no sum kept between them.
        /// </summary>
        private decimal? _VrSubTotalPE;
        private decimal? _VrSubTotalExtraRutaPE;
        private decimal? _VrSubTotalProgramadosPE;
        private decimal? _VrSubTotalFV;
        private decimal? _VrSubTotalExtraRutaFV;
        private decimal? _VrSubTotalProgramadosFV;
        private decimal? _VrTotalRC;
        private decimal? _VrTotalExtraRutaRC;
        private decimal? _VrTotalProgramadosRC;
        private decimal? _VrTotalPE;
        private decimal? _VrTotalExtraRutaPE;
        private decimal? _VrTotalProgramadosPE;
        private decimal? _VrTotalFV;
        private decimal? _VrTotalExtraRutaFV;
        private decimal? _VrTotalProgramadosFV;
        private decimal? _VrIvaPE;
        private decimal? _VrIvaExtraRutaPE;
        private decimal? _VrIvaProgramadosPE;
        private decimal? _VrIvaFV;
        private decimal? _VrIvaExtraRutaFV;
        private decimal? _VrIvaProgramadosFV;
        /// <summary>
        /// The Otros figures exist only in extra-route form, and their names are not uniform:
        /// VrIvaExtraRutaOtros against VrTotalExtraOtros and VrSubTotalExtraOtros, so search by
        /// exact name.
        /// </summary>
        private decimal? _CantidadOtrosRealizadasExtraRuta;
        private decimal? _vrPedidos;
        private decimal? _vrVentas;
        private decimal? _vrRecaudos;
        private decimal? _VrIvaExtraRutaOtros;
        private decimal? _VrTotalExtraOtros;
        private decimal? _VrSubTotalExtraOtros;
        private decimal? _OtrosMovimientos;
        /// <summary>
        /// Nullable int, unlike id, so a row without a document reads null here rather than 0.
        /// </summary>
        private int? _documentID;

        public int id
        {
            get { return _id; }
            // No old-versus-new comparison is made, so assigning the same value again still raises
            // a notification.
            set
            {
                _id = value;
                // The literal must match the property name exactly; renaming the property without
                // changing this string would send a name that no binding listens for.
                OnPropertyChanged("id");
            }
        }

        public int? empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        public int? Grupo
        {
            get { return _Grupo; }
            set
            {
                _Grupo = value;
                OnPropertyChanged("Grupo");
            }
        }

        public string origen
        {
            get { return _origen; }
            set
            {
                _origen = value;
                OnPropertyChanged("origen");
            }
        }

        /// <summary>
        /// Notifies only "extraruta"; any display whose values depend on this flag is not told to
        /// refresh by this setter.
        /// </summary>
        public bool? extraruta
        {
            get { return _extraruta; }
            set
            {
                _extraruta = value;
                OnPropertyChanged("extraruta");
            }
        }

        public string Vendedor
        {
            get { return _Vendedor; }
            set
            {
                _Vendedor = value;
                OnPropertyChanged("Vendedor");
            }
        }

        public string vendedorID
        {
            get { return _vendedorID; }
            set
            {
                _vendedorID = value;
                OnPropertyChanged("vendedorID");
            }
        }

        public string repvendID
        {
            get { return _repvendID; }
            set
            {
                _repvendID = value;
                OnPropertyChanged("repvendID");
            }
        }

        public string nomrepvend
        {
            get { return _nomrepvend; }
            set
            {
                _nomrepvend = value;
                OnPropertyChanged("nomrepvend");
            }
        }

        /// <summary>
        /// Assigning null here is a valid state and still raises the notification.
        /// </summary>
        public DateTime? fechahora
        {
            get { return _fechahora; }
            set
            {
                _fechahora = value;
                OnPropertyChanged("fechahora");
            }
        }

        public string tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                OnPropertyChanged("tipo");
            }
        }

        public string numero
        {
            get { return _numero; }
            set
            {
                _numero = value;
                OnPropertyChanged("numero");
            }
        }

        /// <summary>
        /// A null here cannot be told apart from false once a reader collapses it with
        /// GetValueOrDefault, so keep the null check where the difference matters.
        /// </summary>
        public bool? anulado
        {
            get { return _anulado; }
            set
            {
                _anulado = value;
                OnPropertyChanged("anulado");
            }
        }

        public string clienteID
        {
            get { return _clienteID; }
            set
            {
                _clienteID = value;
                OnPropertyChanged("clienteID");
            }
        }

        public string nomcliente
        {
            get { return _nomcliente; }
            set
            {
                _nomcliente = value;
                OnPropertyChanged("nomcliente");
            }
        }

        public string clasedoc
        {
            get { return _clasedoc; }
            set
            {
                _clasedoc = value;
                OnPropertyChanged("clasedoc");
            }
        }

        /// <summary>
        /// Setting vrsubtotal raises only "vrsubtotal"; a view showing vrtotal keeps its old value
        /// unless vrtotal is assigned as well.
        /// </summary>
        public decimal? vrsubtotal
        {
            get { return _vrsubtotal; }
            set
            {
                _vrsubtotal = value;
                OnPropertyChanged("vrsubtotal");
            }
        }

        public decimal? vriva
        {
            get { return _vriva; }
            set
            {
                _vriva = value;
                OnPropertyChanged("vriva");
            }
        }

        public decimal? vrtotal
        {
            get { return _vrtotal; }
            set
            {
                _vrtotal = value;
                OnPropertyChanged("vrtotal");
            }
        }

        /// <summary>
        /// Lifted arithmetic propagates null: with VisitasProgramadas null and VisitasCumplidas 3,
        /// VisitasProgramadas + VisitasCumplidas is null, not 3, so aggregations must coalesce
        /// first.
        /// </summary>
        public decimal? VisitasProgramadas
        {
            get { return _VisitasProgramadas; }
            set
            {
                _VisitasProgramadas = value;
                OnPropertyChanged("VisitasProgramadas");
            }
        }

        public decimal? VisitasCumplidas
        {
            get { return _VisitasCumplidas; }
            set
            {
                _VisitasCumplidas = value;
                OnPropertyChanged("VisitasCumplidas");
            }
        }

        public decimal? ExtraRutas
        {
            get { return _ExtraRutas; }
            set
            {
                _ExtraRutas = value;
                OnPropertyChanged("ExtraRutas");
            }
        }

        /// <summary>
        /// The total, ExtraRuta and Programados counts are set separately; for example 10, 4 and 5
        /// are all accepted together, because nothing here checks that the parts add up to the
        /// whole.
        /// </summary>
        public decimal? CantidadPedidosRealizados
        {
            get { return _CantidadPedidosRealizados; }
            set
            {
                _CantidadPedidosRealizados = value;
                OnPropertyChanged("CantidadPedidosRealizados");
            }
        }

        public decimal? CantidadPedidosRealizadosExtraRuta
        {
            get { return _CantidadPedidosRealizadosExtraRuta; }
            set
            {
                _CantidadPedidosRealizadosExtraRuta = value;
                OnPropertyChanged("CantidadPedidosRealizadosExtraRuta");
            }
        }

        public decimal? CantidadPedidosRealizadosProgramados
        {
            get { return _CantidadPedidosRealizadosProgramados; }
            set
            {
                _CantidadPedidosRealizadosProgramados = value;
                OnPropertyChanged("CantidadPedidosRealizadosProgramados");
            }
        }

        public decimal? CantidadRecaudosRealizados
        {
            get { return _CantidadRecaudosRealizados; }
            set
            {
                _CantidadRecaudosRealizados = value;
                OnPropertyChanged("CantidadRecaudosRealizados");
            }
        }

        public decimal? CantidadRecaudosRealizadosExtraRuta
        {
            get { return _CantidadRecaudosRealizadosExtraRuta; }
            set
            {
                _CantidadRecaudosRealizadosExtraRuta = value;
                OnPropertyChanged("CantidadRecaudosRealizadosExtraRuta");
            }
        }

        public decimal? CantidadRecaudosRealizadosProgramados
        {
            get { return _CantidadRecaudosRealizadosProgramados; }
            set
            {
                _CantidadRecaudosRealizadosProgramados = value;
                OnPropertyChanged("CantidadRecaudosRealizadosProgramados");
            }
        }

        public decimal? CantidadVentasRealizadas
        {
            get { return _CantidadVentasRealizadas; }
            set
            {
                _CantidadVentasRealizadas = value;
                OnPropertyChanged("CantidadVentasRealizadas");
            }
        }

        public decimal? CantidadVentasRealizadasExtraRuta
        {
            get { return _CantidadVentasRealizadasExtraRuta; }
            set
            {
                _CantidadVentasRealizadasExtraRuta = value;
                OnPropertyChanged("CantidadVentasRealizadasExtraRuta");
            }
        }

        public decimal? CantidadVentasRealizadasProgramados
        {
            get { return _CantidadVentasRealizadasProgramados; }
            set
            {
                _CantidadVentasRealizadasProgramados = value;
                OnPropertyChanged("CantidadVentasRealizadasProgramados");
            }
        }

        /// <summary>
        /// VisitasEfectivas and ExtraRutasEfectivas are plain stored values; nothing derives them
        /// from the visit counts above.
        /// </summary>
        public decimal? VisitasEfectivas
        {
            get { return _VisitasEfectivas; }
            set
            {
                _VisitasEfectivas = value;
                OnPropertyChanged("VisitasEfectivas");
            }
        }

        public decimal? ExtraRutasEfectivas
        {
            get { return _ExtraRutasEfectivas; }
            set
            {
                _ExtraRutasEfectivas = value;
                OnPropertyChanged("ExtraRutasEfectivas");
            }
        }

        /// <summary>
        /// VisitasRealizadas and its Programadas and NoProgramadas splits are three independent
        /// fields, so a change to one leaves the other two as they were.
        /// </summary>
        public decimal? VisitasRealizadas
        {
            get { return _VisitasRealizadas; }
            set
            {
                _VisitasRealizadas = value;
                OnPropertyChanged("VisitasRealizadas");
            }
        }

        public decimal? VisitasRealizadasProgramadas
        {
            get { return _VisitasRealizadasProgramadas; }
            set
            {
                _VisitasRealizadasProgramadas = value;
                OnPropertyChanged("VisitasRealizadasProgramadas");
            }
        }

        public decimal? VisitasRealizadasNoProgramadas
        {
            get { return _VisitasRealizadasNoProgramadas; }
            set
            {
                _VisitasRealizadasNoProgramadas = value;
                OnPropertyChanged("VisitasRealizadasNoProgramadas");
            }
        }

        public decimal? VisitasProgramadasNoRealizadas
        {
            get { return _VisitasProgramadasNoRealizadas; }
            set
            {
                _VisitasProgramadasNoRealizadas = value;
                OnPropertyChanged("VisitasProgramadasNoRealizadas");
            }
        }

        /// <summary>
        /// Another stored count with no link to the fields around it; whatever fills the row
        /// decides its value.
        /// </summary>
        public decimal? VisitasProgramadasRealizadasConGPSApagado
        {
            get { return _VisitasProgramadasRealizadasConGPSApagado; }
            set
            {
                _VisitasProgramadasRealizadasConGPSApagado = value;
                OnPropertyChanged("VisitasProgramadasRealizadasConGPSApagado");
            }
        }

        public decimal? VisitasMarcadasExtraRutaPeroSiEstanEnLaProgramacion
        {
            get { return _VisitasMarcadasExtraRutaPeroSiEstanEnLaProgramacion; }
            set
            {
                _VisitasMarcadasExtraRutaPeroSiEstanEnLaProgramacion = value;
                OnPropertyChanged("VisitasMarcadasExtraRutaPeroSiEstanEnLaProgramacion");
            }
        }

        /// <summary>
        /// PE and FV each come with subtotal, total and IVA fields in overall, ExtraRuta and
        /// Programados forms, nine fields per suffix.
        /// </summary>
        public decimal? VrSubTotalPE
        {
            get { return _VrSubTotalPE; }
            set
            {
                _VrSubTotalPE = value;
                OnPropertyChanged("VrSubTotalPE");
            }
        }

        public decimal? VrSubTotalExtraRutaPE
        {
            get { return _VrSubTotalExtraRutaPE; }
            set
            {
                _VrSubTotalExtraRutaPE = value;
                OnPropertyChanged("VrSubTotalExtraRutaPE");
            }
        }

        public decimal? VrSubTotalProgramadosPE
        {
            get { return _VrSubTotalProgramadosPE; }
            set
            {
                _VrSubTotalProgramadosPE = value;
                OnPropertyChanged("VrSubTotalProgramadosPE");
            }
        }

        public decimal? VrSubTotalFV
        {
            get { return _VrSubTotalFV; }
            set
            {
                _VrSubTotalFV = value;
                OnPropertyChanged("VrSubTotalFV");
            }
        }

        public decimal? VrSubTotalExtraRutaFV
        {
            get { return _VrSubTotalExtraRutaFV; }
            set
            {
                _VrSubTotalExtraRutaFV = value;
                OnPropertyChanged("VrSubTotalExtraRutaFV");
            }
        }

        public decimal? VrSubTotalProgramadosFV
        {
            get { return _VrSubTotalProgramadosFV; }
            set
            {
                _VrSubTotalProgramadosFV = value;
                OnPropertyChanged("VrSubTotalProgramadosFV");
            }
        }

        /// <summary>
        /// The RC suffix has only total fields in this class (overall, ExtraRuta and Programados),
        /// with no subtotal or IVA counterparts.
        /// </summary>
        public decimal? VrTotalRC
        {
            get { return _VrTotalRC; }
            set
            {
                _VrTotalRC = value;
                OnPropertyChanged("VrTotalRC");
            }
        }

        public decimal? VrTotalExtraRutaRC
        {
            get { return _VrTotalExtraRutaRC; }
            set
            {
                _VrTotalExtraRutaRC = value;
                OnPropertyChanged("VrTotalExtraRutaRC");
            }
        }

        public decimal? VrTotalProgramadosRC
        {
            get { return _VrTotalProgramadosRC; }
            set
            {
                _VrTotalProgramadosRC = value;
                OnPropertyChanged("VrTotalProgramadosRC");
            }
        }

        public decimal? VrTotalPE
        {
            get { return _VrTotalPE; }
            set
            {
                _VrTotalPE = value;
                OnPropertyChanged("VrTotalPE");
            }
        }

        public decimal? VrTotalExtraRutaPE
        {
            get { return _VrTotalExtraRutaPE; }
            set
            {
                _VrTotalExtraRutaPE = value;
                OnPropertyChanged("VrTotalExtraRutaPE");
            }
        }

        public decimal? VrTotalProgramadosPE
        {
            get { return _VrTotalProgramadosPE; }
            set
            {
                _VrTotalProgramadosPE = value;
                OnPropertyChanged("VrTotalProgramadosPE");
            }
        }

        public decimal? VrTotalFV
        {
            get { return _VrTotalFV; }
            set
            {
                _VrTotalFV = value;
                OnPropertyChanged("VrTotalFV");
            }
        }

        public decimal? VrTotalExtraRutaFV
        {
            get { return _VrTotalExtraRutaFV; }
            set
            {
                _VrTotalExtraRutaFV = value;
                OnPropertyChanged("VrTotalExtraRutaFV");
            }
        }

        public decimal? VrTotalProgramadosFV
        {
            get { return _VrTotalProgramadosFV; }
            set
            {
                _VrTotalProgramadosFV = value;
                OnPropertyChanged("VrTotalProgramadosFV");
            }
        }

        public decimal? VrIvaPE
        {
            get { return _VrIvaPE; }
            set
            {
                _VrIvaPE = value;
                OnPropertyChanged("VrIvaPE");
            }
        }

        public decimal? VrIvaExtraRutaPE
        {
            get { return _VrIvaExtraRutaPE; }
            set
            {
                _VrIvaExtraRutaPE = value;
                OnPropertyChanged("VrIvaExtraRutaPE");
            }
        }

        public decimal? VrIvaProgramadosPE
        {
            get { return _VrIvaProgramadosPE; }
            set
            {
                _VrIvaProgramadosPE = value;
                OnPropertyChanged("VrIvaProgramadosPE");
            }
        }

        public decimal? VrIvaFV
        {
            get { return _VrIvaFV; }
            set
            {
                _VrIvaFV = value;
                OnPropertyChanged("VrIvaFV");
            }
        }

        public decimal? VrIvaExtraRutaFV
        {
            get { return _VrIvaExtraRutaFV; }
            set
            {
                _VrIvaExtraRutaFV = value;
                OnPropertyChanged("VrIvaExtraRutaFV");
            }
        }

        public decimal? VrIvaProgramadosFV
        {
            get { return _VrIvaProgramadosFV; }
            set
            {
                _VrIvaProgramadosFV = value;
                OnPropertyChanged("VrIvaProgramadosFV");
            }
        }

        /// <summary>
        /// Holds a count like the Cantidad fields above, but only an extra-route version of it
        /// exists in this class.
        /// </summary>
        public decimal? CantidadOtrosRealizadasExtraRuta
        {
            get { return _CantidadOtrosRealizadasExtraRuta; }
            set
            {
                _CantidadOtrosRealizadasExtraRuta = value;
                OnPropertyChanged("CantidadOtrosRealizadasExtraRuta");
            }
        }

        /// <summary>
        /// vrPedidos, vrVentas and vrRecaudos are separate fields from the Vr...PE, Vr...FV and
        /// Vr...RC families; the class keeps no relation between them.
        /// </summary>
        public decimal? vrPedidos
        {
            get { return _vrPedidos; }
            set
            {
                _vrPedidos = value;
                OnPropertyChanged("vrPedidos");
            }
        }

        public decimal? vrVentas
        {
            get { return _vrVentas; }
            set
            {
                _vrVentas = value;
                OnPropertyChanged("vrVentas");
            }
        }

        public decimal? vrRecaudos
        {
            get { return _vrRecaudos; }
            set
            {
                _vrRecaudos = value;
                OnPropertyChanged("vrRecaudos");
            }
        }

        public decimal? VrIvaExtraRutaOtros
        {
            get { return _VrIvaExtraRutaOtros; }
            set
            {
                _VrIvaExtraRutaOtros = value;
                OnPropertyChanged("VrIvaExtraRutaOtros");
            }
        }

        /// <summary>
        /// Named VrTotalExtraOtros without "Ruta", unlike VrIvaExtraRutaOtros above, and bindings
        /// must use this exact spelling.
        /// </summary>
        public decimal? VrTotalExtraOtros
        {
            get { return _VrTotalExtraOtros; }
            set
            {
                _VrTotalExtraOtros = value;
                OnPropertyChanged("VrTotalExtraOtros");
            }
        }

        public decimal? VrSubTotalExtraOtros
        {
            get { return _VrSubTotalExtraOtros; }
            set
            {
                _VrSubTotalExtraOtros = value;
                OnPropertyChanged("VrSubTotalExtraOtros");
            }
        }

        /// <summary>
        /// Plain stored value; nothing here computes it from the Otros amounts or counts.
        /// </summary>
        public decimal? OtrosMovimientos
        {
            get { return _OtrosMovimientos; }
            set
            {
                _OtrosMovimientos = value;
                OnPropertyChanged("OtrosMovimientos");
            }
        }

        /// <summary>
        /// Setting documentID raises only its own notification; no navigation object is attached to
        /// it in this class.
        /// </summary>
        public int? documentID
        {
            get { return _documentID; }
            set
            {
                _documentID = value;
                OnPropertyChanged("documentID");
            }
        }

        /// <summary>
        /// Empty body, so a new instance starts with id 0 and every other field null; the
        /// lazyLoader constructor runs this body first.
        /// </summary>
        public VentappProgramacionSeguimientoRutaResultado()
        {
        }
    }
}
