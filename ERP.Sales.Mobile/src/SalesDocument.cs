/*
 * Builds and edits a sales document on a mobile device. It holds the client, the seller, the price
 * list and the item lines (itart). For each line it works out the price, discount, VAT and
 * consumption tax (the horizontal calculation), then the document totals, withholdings and payment
 * amount (the vertical calculation). It also applies promotions that lower discounts, add special
 * discounts or add gift lines. Each SetXxx method stores one field and calls CalculoHorzItart with
 * that field as the entry, and that method calls CalculoVerticalItart unless told not to. Settings
 * loaded in InitializeDocumentBuilder back most rules, and Validate runs the save-time checks, the
 * credit-limit check and, when a setting asks for it, the promotions.
 */
using ERP.Core.Mobile;
using ERP.Core.Mobile.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using Fennetix.Common.Core.Extensions;
using Fennetix.Common.Data.Core.Repositories;

using ERP.DAL.Mobile.Repositories;
using System.Collections.Specialized;
using Fennetix.Common.Serialization;
using ERP.Constants;
using System.Threading.Tasks;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.Results.Document;
using ERP.Entities.Mobile.Results.AccountsReceivable;
using ERP.Entities.Mobile.Results.Sales.Promotions;

namespace ERP.Sales.Mobile
{
    /// <summary>
    /// Sales form of the document builder. Its constructors either start a new document from a
    /// document type id, load an existing one by id or entity, or restore state from
    /// DocumentBuilderElements or a serialized string.
    /// </summary>
    public class SalesDocument : DocumentBuilderItartBase
    {
        #region Constructores
        public const string IdClientesVarios = "222222222";
        public const string IdClientesVarios2 = "99999999";

        public bool PermiteCalcularCajas { get; set; } = true;
        /// <summary>
        /// When false, TotalizarPeso returns at once and does nothing.
        /// </summary>
        public bool PermiteTotalizarPeso { get; set; } = true;
        /// <summary>
        /// Master switch read by IsValidApplyPromos. When false, AplicarPromosyPuntos,
        /// AplicarPromosyPuntosAsync and CommonAplicarPromosyPuntos return without touching any
        /// line.
        /// </summary>
        public bool PromocionesActivadas { get; set; } = true;
        /// <summary>
        /// When true, applying promotions removes the gift lines (especial) that carry
        /// promosaplicadas before new gifts are added. When false, those lines stay: their quantity
        /// is copied to vrvalor1, and the quantity and special discount are set to zero.
        /// </summary>
        public bool ElimItemsEspecialAlAplicarPromos { get; set; } = true;
        /// <summary>
        /// Messages as (key, object, text) tuples, kept by the two AgregarOQuitarValidacion
        /// overloads and joined by MsjValidaciones.
        /// </summary>
        public List<Tuple<string, object, string>> InfoValidaciones { get; set; } = new List<Tuple<string, object, string>>();
        /// <summary>
        /// SetCliente resets this to false on every client change. ValidarCarteraYCupo overwrites
        /// it with the LlamarHabilitacionCupoPorUsuario answer when available credit is zero or
        /// below, and throws CupoNoDisponibleException if it is still false.
        /// </summary>
        public bool PermitidoSobrepasarCupo { get; set; } = false;
        /// <summary>
        /// Lets the Vendedor setter change the seller of a stored document that already has lines.
        /// Without it that change throws.
        /// </summary>
        public bool PermitidoCambiarVendedor { get; set; } = false;
        /// <summary>
        /// When true, Validate rejects a document whose vrtotal is exactly zero.
        /// </summary>
        public bool ValidarVrTotalCero { get; set; } = true;
        /// <summary>
        /// Only together with DenegadoSuperarDtoMaximo does ValidarTopesDescuento lower a line
        /// discount that is above the allowed cap.
        /// </summary>
        public bool SobreescribirDtomanualAlSuperarTope { get; set; } = true;
        public bool RedondeoBaseVentaAZERO { get; set; } = true;

        /// <summary>
        /// Optional callback that ValidarCarteraYCupo calls with the credit query result when the
        /// available credit is zero or below. Its return value decides whether the sale may go over
        /// the limit.
        /// </summary>
        public Func<CarteraInfoResult, bool> LlamarHabilitacionCupoPorUsuario;
        public Action<string> LlamarMensajeCarteraVencidaPermitidaTemporal;

        /// <summary>
        /// New document of the given type id. All set-up is done by the base constructor.
        /// </summary>
        public SalesDocument(IUnitOfWork uow, string tipodocID, string machineName, Func<IUnitOfWork> delegateCreateUoW) :
            base(uow, tipodocID, machineName, delegateCreateUoW)
        {
        }

        /// <summary>
        /// Loads a stored document by id. After the base constructor it recalculates every line and
        /// the totals, then the temporary aggregates. It then marks promotions as applied, so a
        /// loaded document does not look as if its promotions were pending, and this raises
        /// PromocionesAplicadasChanged.
        /// </summary>
        public SalesDocument(IUnitOfWork uow, int documentoID, Func<IUnitOfWork> delegateCreateUoW) : base(uow, documentoID, delegateCreateUoW)
        {
            CalcAgregadosInicialesTemp();
            CalcAgregadosTemp();
            PromocionesAplicadas = true;
        }

        /// <summary>
        /// Wraps an existing document entity. Totalizar is turned on so that removing lines
        /// retotals. The default price list is chosen: the type's list, replaced by the client's
        /// when the client has one. Promotions are marked as applied, and permission to go over the
        /// credit limit is reset.
        /// </summary>
        public SalesDocument(IUnitOfWork uow, documento doc, Func<IUnitOfWork> delegateCreateUoW) :
            base(uow, doc, delegateCreateUoW)
        {
            Totalizar = true;
            SetListPrecioPredeterminada();
            CargarVariantes();
            PromocionesAplicadas = true;
            PermitidoSobrepasarCupo = false;
        }

        public SalesDocument(IUnitOfWork uow, DocumentBuilderElements elements) :
            base(uow, elements)
        {

        }

        public SalesDocument(IUnitOfWork uow, string serializedDocument) :
            base(uow, serializedDocument)
        {

        }

        /// <summary>
        /// Runs the base set-up, then takes the sales repositories from the unit of work. Several
        /// are cast to specific repository interfaces, so the unit of work must return those types
        /// for these entities, or the cast throws InvalidCastException.
        /// </summary>
        public override void InitializeRepositories()
        {
            base.InitializeRepositories();
            listprecioRep = UOW.GetRepository<listprecio>();
            clienteRep = UOW.GetRepository<cliente>();
            tarbomRep = UOW.GetRepository<tarbomb>();
            tarivaRep = UOW.GetRepository<tariva>();
            presentacionRep = UOW.GetRepository<presentacion>();
            TerceroRep = (ITerceroRepository)UOW.GetRepository<tercero>();
            articuloRep = (IArticuloRepository)UOW.GetRepository<articulo>();
            articulobaseRep = (IArticulobaseRepository)UOW.GetRepository<articulobase>();
            promocionRep = (IPromocionRepository)UOW.GetRepository<promocion>();
            grupoRep = (IGrupoRepository)UOW.GetRepository<grupo>();
        }

        private IRepository<listprecio> listprecioRep;
        private IRepository<cliente> clienteRep;
        private IPromocionRepository promocionRep;
        private IRepository<presentacion> presentacionRep;
        private IArticuloRepository articuloRep;

        private string _BodegaDispositivo = null;
        /// <summary>
        /// Device warehouse, read from the device configuration through ConfigX on first use and
        /// cached. Because the cache test uses IsNullOrEmpty, a null or empty result is read again
        /// on every access.
        /// </summary>
        public string BodegaDispositivoID
        {
            get
            {
                if (string.IsNullOrEmpty(_BodegaDispositivo))
                {
                    _BodegaDispositivo = ConfigX.PDA_bodegaID(UOW);
                }
                return _BodegaDispositivo;
            }
        }

        private string _BodegaPrincipal = null;
        /// <summary>
        /// Main warehouse from the inventory settings, cached after the first non-empty read. It
        /// needs InventoryCompanySett, so InitializeDocumentBuilder must have run first.
        /// </summary>
        public string BodegaPrincipalID
        {
            get
            {
                if (string.IsNullOrEmpty(_BodegaPrincipal))
                {
                    _BodegaPrincipal = InventoryCompanySett.BodegaPrincipalID.Value;
                }
                return _BodegaPrincipal;
            }
        }

        /// <summary>
        /// Loads all paramconfig rows once and builds both settings objects from them. It must run
        /// before anything reads SalesCompanySett or InventoryCompanySett, such as
        /// PuedeCambiarCliente, ContainsArt, ValidarItem or Validate.
        /// </summary>
        public override void InitializeDocumentBuilder()
        {
            base.InitializeDocumentBuilder();

            // Parameters are read once and passed to both settings objects to load eagerly
            // off, so they do not query again. A duplicate id would make Add throw.
            var loaded_params = UOW.GetRepository<paramconfig>().GetQuery().ToList();
            var loaded_paramsValues = new Dictionary<string, string>();
            foreach (var loaded_param in loaded_params)
            {
                loaded_paramsValues.Add(loaded_param.id, loaded_param.valor);
            }

            SalesCompanySett = new SalesCompanySettings(UOW, loaded_paramsValues, deferredLoad: false);

            InventoryCompanySett = new InventoryCompanySettings(UOW, loaded_paramsValues, deferredLoad: false);
        }

        /// <summary>
        /// Mostrar saldos en item mientras se esta editando el documento
        /// </summary>
        public bool MostrarSaldoBodItem { get; set; } = false;

        /// <summary>
        /// Habilita o deshabilita funciones de totalización. Especialmente útil para el momento en que se cargan totales, como en la función SetListPrecioDoc
        /// </summary>
        public bool Totalizar { get; set; }

        private bool _PermiteCalcAgregadosTemp = true;
        /// <summary>
        /// Turning this back on recalculates the aggregates at once. Bulk operations such as
        /// ValidarTopesDescuento and CommonAplicarPromosyPuntos turn it off while they work and on
        /// in their finally block, which gives a single refresh at the end.
        /// </summary>
        public bool PermiteCalcAgregadosTemp
        {
            get { return _PermiteCalcAgregadosTemp; }
            set
            {
                _PermiteCalcAgregadosTemp = value;
                if (value)
                    CalcAgregadosTemp();
            }
        }

        public bool NoCalcularCamposValor { get; set; }

        /// <summary>
        /// Shows "(No definida)" when the document has no price list id; otherwise it returns the
        /// name of the list fetched by that id.
        /// </summary>
        public string NomListprecio
        {
            get
            {
                string str = "(No definida)";
                if (!string.IsNullOrEmpty(Documento.listprecioID))
                {
                    str = listprecioRep.GetById(Documento.listprecioID).nombre;
                }
                return str;
            }
        }

        public bool ListPredetCliente { get; set; } = false; //Indica que la lista de precios por defecto del cliente fue asignada en el documento de venta

        //Propiedades temporales
        private bool? _PuedeCambiarPrecios;
        /// <summary>
        /// Read once from the client's cambiaprecio flag and cached; with no client record the
        /// result is false. SetCliente sets the cache back to null, so the next read queries the
        /// new client.
        /// </summary>
        public bool PuedeCambiarPrecios
        {
            get
            {
                if (_PuedeCambiarPrecios == null)
                {
                    string clienteID = Cliente?.id;
                    var client = clienteRep.GetById(clienteID);
                    _PuedeCambiarPrecios = client?.cambiaprecio;
                }
                return _PuedeCambiarPrecios == true;
            }
        }

        private bool _PromocionesAplicadas = false;
        /// <summary>
        /// Every assignment raises PromocionesAplicadasChanged, even when the value does not
        /// change. Itarts_Changed sets it to false when lines are added or removed.
        /// CommonAplicarPromosyPuntos and GetPromosForArticulo set it to true.
        /// </summary>
        public bool PromocionesAplicadas
        {
            get
            {
                return _PromocionesAplicadas;
            }
            set
            {
                _PromocionesAplicadas = value;
                OnPromocionesAplicadasChanged(value);
            }
        }

        /// <summary>
        /// The party the withholding rules check (retefte, grancontr, perjuridic). Here it is the
        /// same object as Cliente.
        /// </summary>
        public tercero TerceroPrincipal
        {
            get
            {
                return Cliente;
            }
        }



        /// <summary>
        /// The client's retetodo flag, or false when there is no client. Every
        /// TaxesUtilities.GetVrTarete call in this class receives it.
        /// </summary>
        public bool RetenersiempreACliente
        {
            get
            {
                bool retenersiempre = false;
                tercero terPrincipal = TerceroPrincipal;
                if (terPrincipal != null)
                {
                    retenersiempre = terPrincipal.retetodo;
                }
                return retenersiempre;
            }
        }

        public decimal? VrBaseDocrela
        {
            get
            {
                decimal? vrbasedocrela = null;
                if (ClasesComprobante.GrupoDevolucionesVenta.Contains(InfoClaseDoc.Codigo))
                {
                }
                return vrbasedocrela;
            }
        }

        public decimal? VrGravadoDocrela
        {
            get
            {
                decimal? vrgravadodocrela = null;
                if (ClasesComprobante.GrupoDevolucionesVenta.Contains(InfoClaseDoc.Codigo))
                {
                }
                return vrgravadodocrela;
            }
        }

        /// <summary>
        /// True when the document type has noiva, or else when the client has noiva.
        /// ProcesarArticulo then gives every line a VAT rate of 0, and promotions leave the rate as
        /// it is.
        /// </summary>
        public bool DocNoCalcIva
        {
            get
            {
                return (TipDoc.noiva ? true : (Cliente != null ? Cliente.noiva : false));
            }
        }

        /// <summary>
        /// True when the document type's class is in the sales-returns group.
        /// </summary>
        public bool esDevolVenta
        {
            get { return ClasesComprobante.GrupoDevolucionesVenta.Contains(TipDoc.clasedoc); }
        }

        public bool PermitirValidarTopesDto { get; set; } = false;

        /// <summary>
        /// When false, EsDescuentoValido accepts any discount and ValidarTopesDescuento never
        /// overwrites a line discount.
        /// </summary>
        public bool DenegadoSuperarDtoMaximo { get; set; } = false;

        /// <summary>
        /// Defaults for a new document, in order: the seller from the device configuration, the
        /// default price list, the default income withholding and the CREE withholding. The seller
        /// is set while there are no lines yet, so the lines check in the Vendedor setter cannot
        /// throw.
        /// </summary>
        public override void DefaultValuesForNewDocument()
        {
            base.DefaultValuesForNewDocument();

            //Continación de pasos de inicialización
            SetVendedor(ConfigX.PDA_VendedorID(UOW));

            SetListPrecioPredeterminada();

            SetReteFuentePredet();

            SetCREEempresa();
        }

        /// <summary>
        /// Restores the sales fields from the elements and then rebuilds line values and
        /// aggregates. The temporary totals (TotalBruto, CantPositiva, CantNegativa) are not
        /// carried in the elements.
        /// </summary>
        protected override void LoadFromDocumentBuilderElements(DocumentBuilderElements elements)
        {

            base.LoadFromDocumentBuilderElements(elements);
            Documento.listprecioID = elements.ListPrecioID;
            Cliente = elements.Cliente;
            CurrentNewItart = elements.CurrentNewItart;
            ArticulosBaseVariantes = elements.ArticulosBaseVariantes;
            CalcAgregadosInicialesTemp();
            CalcAgregadosTemp();

        }

        /// <summary>
        /// Counterpart of LoadFromDocumentBuilderElements. It also stores the values already loaded
        /// in both settings objects in serialized form.
        /// </summary>
        public override DocumentBuilderElements CreateDocumentBuilderElements()
        {
            var elements = base.CreateDocumentBuilderElements();
            elements.ListPrecioID = Documento.listprecioID;
            elements.Cliente = Cliente;
            elements.CurrentNewItart = CurrentNewItart;
            elements.ArticulosBaseVariantes = ArticulosBaseVariantes;
            elements.SalesCompanySettings = SalesCompanySett.GetSerializedLoadedValues();
            elements.InventoryCompanySettings = InventoryCompanySett.GetSerializedLoadedValues();
            return elements;
        }

        #endregion

        #region Propieadades de Documento

        /// <summary>
        /// A null warehouse is replaced by the device warehouse. An empty string is passed to the
        /// base unchanged.
        /// </summary>
        public override void SetBodegaDocumento(string bodegaID = null)
        {
            if (bodegaID == null)
            {
                bodegaID = BodegaDispositivoID;
            }
            base.SetBodegaDocumento(bodegaID);
        }

        #region Agregados temporales porque no se deben guardar en la base de datos

        private decimal _TotalBruto;
        /// <summary>
        /// Sum of vrtotalBruto over all lines, set by CalcAgregadosTemp. PropertyChanged is raised
        /// only when the value really changes.
        /// </summary>
        public decimal TotalBruto
        {
            get
            {
                return _TotalBruto;
            }
            set
            {
                if (value == _TotalBruto) return;
                _TotalBruto = value;
                OnPropertyChanged(nameof(TotalBruto));
            }
        }

        /// <summary>
        /// Document vrdto, which CalculoVerticalItart sets to the sum of the line discount amounts.
        /// </summary>
        public decimal TotalDescuentos
        {
            get { return Documento.vrdto; }
        }

        private decimal _cantPositiva;
        /// <summary>
        /// Sum of presentation quantities above zero, set by CalcAgregadosTemp.
        /// </summary>
        public decimal CantPositiva
        {
            get
            {
                return _cantPositiva;
            }
            set
            {
                if (value == _cantPositiva) return;
                _cantPositiva = value;
                OnPropertyChanged(nameof(CantPositiva));
            }
        }

        private decimal _cantNegativa;
        /// <summary>
        /// Sum of presentation quantities of zero or below. Lines of 3, -1 and 0 give CantPositiva
        /// 3 and CantNegativa -1.
        /// </summary>
        public decimal CantNegativa
        {
            get
            {
                return _cantNegativa;
            }
            set
            {
                if (value == _cantNegativa) return;
                _cantNegativa = value;
                OnPropertyChanged(nameof(CantNegativa));
            }
        }

        /// <summary>
        /// Line count as a decimal. Itarts_Changed raises PropertyChanged for it on every
        /// collection change.
        /// </summary>
        public decimal Filas
        {
            get
            {
                return Itarts.Count();
            }
        }

        private tercero _cliente;
        /// <summary>
        /// The cached client is reloaded whenever its id differs from the document's terceroID1,
        /// with its city and group memberships attached. The cache is cleared when the document has
        /// no client. A value assigned through the setter whose id does not match terceroID1 is
        /// replaced on the next read.
        /// </summary>
        public tercero Cliente
        {
            get
            {
                if (!string.IsNullOrEmpty(Documento.terceroID1))
                {
                    if (_cliente == null || _cliente.id != Documento.terceroID1)
                    {
                        _cliente = TerceroRep.Get(t => t.id.Equals(Documento.terceroID1));
                        _cliente.ciudad = UOW.GetRepository<ciudad>().Get(c => c.codigo.Equals(_cliente.ciudadID));
                        _cliente.tergrupos = UOW.GetRepository<tergrupo>().GetQuery(t => t.terceroID.Equals(_cliente.id)).ToList();
                    }
                }
                if (string.IsNullOrEmpty(Documento.terceroID1))
                {
                    _cliente = null;
                }
                return _cliente;
            }
            set
            {
                _cliente = value;
                OnPropertyChanged(nameof(Cliente));
            }
        }

        /// <summary>
        /// Loads the tercero by id and hands it to SetCliente. An unknown id gives null, which
        /// clears the client.
        /// </summary>
        public void SetCliente(string clienteID)
        {
            //Seleccionar Cliente por Id
            var cli = UOW.GetRepository<tercero>().GetById(clienteID);
            SetCliente(cli);
        }

        #region Segundo Tercero

        public void SetTercero2(tercero ter2)
        {

        }

        #endregion

        /// <summary>
        /// Throws only when validarCambioDeClienteSiHayItems is true and lines exist. After storing
        /// the client it reloads the city (by id, while the getter queries by codigo) and the
        /// groups. It then reapplies the price list, payment condition and payment form, clears the
        /// cached price-change permission and the credit-limit permission, and reruns the client
        /// taxes.
        /// </summary>
        public void SetCliente(tercero cli, bool validarCambioDeClienteSiHayItems = false)
        {
            //Este se puede cambiar siempre y cuando no se hayan agregado artículos
            if (Itarts.Count() > 0 & validarCambioDeClienteSiHayItems)
            {
                throw new NoPermitidoCambiarClienteEnFacturaException("No se puede cambiar el cliente, porque ya se encuentran artículos en la lista");
            }

            // A null client clears terceroID1. The price list, payment settings and taxes then
            // keep their current values, because the block below runs only for a real client.
            if (cli == null)
            {
                Documento.terceroID1 = null;
            }

            if (cli != null && Documento.terceroID1 != cli.id)
            {
                Documento.terceroID1 = cli.id;
            }

            this.Cliente = cli;

            // The client's groups and city must be loaded before the settings below run: promotion
            // conditions read tergrupos and ciudad.dptoID from this object.
            if (_cliente != null)
            {
                _cliente.ciudad = UOW.GetRepository<ciudad>().GetById(_cliente.ciudadID);
                _cliente.tergrupos = UOW.GetRepository<tergrupo>().GetQuery(t => t.terceroID.Equals(_cliente.id)).ToList();

                SetListPrecioPredeterminada();
                SetCondicionPagoCliente(_cliente, true);
                SetFormadePagoPredeterminada();
                _PuedeCambiarPrecios = null;
                PermitidoSobrepasarCupo = false;
                SetImpuestosCliente();
            }
        }
        #endregion


        #region Vendedor

        private tercero _vendedor;
        /// <summary>
        /// Same caching rule as Cliente: it reloads from TerceroRep when vendedorID changes and is
        /// null when the document has no seller.
        /// </summary>
        public tercero Vendedor
        {
            get
            {
                if (!string.IsNullOrEmpty(Documento.vendedorID))
                {
                    if (_vendedor == null || _vendedor.id != Documento.vendedorID)
                    {
                        _vendedor = TerceroRep.Get(t => t.id.Equals(Documento.vendedorID));
                    }
                }
                if (string.IsNullOrEmpty(Documento.vendedorID))
                {
                    _vendedor = null;

                }

                return _vendedor;
            }

            set
            {
                // Blocked only when lines exist, PermitidoCambiarVendedor is false and the
                // document is not in the Added state. A new, unsaved document can therefore change
                // seller at any time.
                if (Itarts.Count() > 0 && !PermitidoCambiarVendedor && DocumentoRep.GetRepositoryEntityState(Documento) != RepositoryEntityState.Added)
                {
                    throw new ValidationException("No se puede cambiar el vendedor, porque ya se encuentran artículos en la lista. \nDebe añadir un vendedor predeterminado para el tipo de comprobante");
                }

                if (value == null)
                {
                    Documento.vendedorID = null;
                }

                if (value != null && Documento.vendedorID != value.id)
                {
                    Documento.vendedorID = value.id;

                }

                _vendedor = value;

                OnPropertyChanged(nameof(Vendedor));
            }
        }

        /// <summary>
        /// Loads the tercero by id and assigns it through the Vendedor setter, so the lines rule
        /// applies. An unknown id clears the seller.
        /// </summary>
        public void SetVendedor(string vendedorID)
        {

            //Seleccionar Vendedor por Id
            var ven = UOW.GetRepository<tercero>().GetById(vendedorID);
            SetVendedor(ven);
        }

        public void SetVendedor(tercero vendedor)
        {
            Vendedor = vendedor;
        }
        #endregion

        #endregion

        /// <summary>
        /// The inverse of the NoPermitirCambiarClienteEnVentas setting. It needs the settings
        /// loaded.
        /// </summary>
        public bool PuedeCambiarCliente()
        {
            return (!SalesCompanySett.NoPermitirCambiarClienteEnVentas.Value);
        }

        /// <summary>
        /// Counts lines for the article that are not special. With BonificacionManual on, one
        /// existing line still counts as absent (count above 1 is needed), so a second normal line
        /// can be added. Without it, a single line is enough. AddItart uses this to refuse repeats.
        /// </summary>
        public bool ContainsArt(string artID)
        {
            //Validar solo items normales
            var count = Itarts.Where(i => i.articuloID == artID && !i.especial.GetValueOrDefault(false)).Count();

            if (SalesCompanySett.BonificacionManual.Value) return (count > 1);
            else return (count > 0);
        }

        /// <summary>
        /// Sólo devuelve true si el artículo existe dentro de la lista de artículos real sin importar si es de modo especial
        /// </summary>
        /// <param name="artID"></param>
        /// <returns></returns>
        public bool ContainsArtReal(string artID)
        {
            return Itarts.Where(i => i.articuloID == artID).Any();
        }

        /// <summary>
        /// Same as CreateItart(string) except that the base article and its relations are loaded
        /// asynchronously. The article is looked up by codigo, not by id.
        /// </summary>
        public async Task<itart> CreateItartX_EXPERIMENTAL_TEMPORAL(string artID, decimal cant = 1, int? ordenpadre = null)
        {
            var art = articuloRep.Get(a => a.codigo.Equals(artID));

            if (art == null)
            {
                throw new ArgumentException("No se encontró el artículo '" + artID + "'", nameof(artID));
            }

            if (!string.IsNullOrEmpty(art.tarivaID))
            {
                art.tariva = tarivaRep.GetById(art.tarivaID);
            }

            if (art.articulobaseID.HasValue)
            {
                art.articulobase = await articulobaseRep.GetWithRelationsByIdAsync(art.articulobaseID.Value);
            }

            return CreateItart(art, cant, ordenpadre);
        }

        /// <summary>
        /// Makes a bare line with the presentation quantity, the document's data area and the
        /// parent order. orden stays 0, so AddItart numbers it.
        /// </summary>
        private itart CommonCreateItart(articulo art, decimal cant = 1, int? ordenpadre = null)
        {
            var it = new itart()
            {
                cantidadpres = cant,
                areadatosID = Documento.areadatosID,
                ordenpadre = ordenpadre
            };
            return it;
        }

        /// <summary>
        /// Looks the article up by codigo, then attaches its VAT tariff and its base article with
        /// relations before SetArticulo. Later steps read art.tariva.piva and
        /// articulobase.articulobasepadreID from these objects. An unknown code throws
        /// ArgumentException. The line is not added to the document.
        /// </summary>
        public itart CreateItart(string artID, decimal cant = 1, int? ordenpadre = null)
        {
            articulo art = null;

            art = articuloRep.Get(a => a.codigo.Equals(artID));

            if (art == null)
            {
                throw new ArgumentException("No se encontró el artículo '" + artID + "'", nameof(artID));
            }

            if (!string.IsNullOrEmpty(art.tarivaID))
            {
                art.tariva = tarivaRep.GetById(art.tarivaID);
            }

            if (art.articulobaseID.HasValue)
            {
                art.articulobase = articulobaseRep.GetWithRelationsById(art.articulobaseID.Value);
            }

            return CreateItart(art, cant, ordenpadre);
        }

        /// <summary>
        /// Uses the article exactly as given. Unlike CreateItart(string), nothing loads tariva or
        /// articulobase here, so callers must attach them when they are needed.
        /// </summary>
        public itart CreateItart(articulo art, decimal cant, int? ordenpadre = null)
        {
            var it = CommonCreateItart(art, cant, ordenpadre);

            SetArticulo(art, it);

            return it;
        }

        /// <summary>
        /// Service line: the given price becomes both vrprecio and the unit price rounded to 2
        /// decimals before SetArticulo runs.
        /// </summary>
        public itart CreateItart(articulo serv, decimal valorprecio, decimal cant, int? ordenpadre = null)
        {
            var it = CommonCreateItart(serv, cant, ordenpadre);
            it.vrprecio = valorprecio;
            it.vrunit = Math.Round(valorprecio, 2);
            SetArticulo(serv, it);
            return it;
        }

        /// <summary>
        /// Creates the line by article code and adds it with the repeat check on.
        /// </summary>
        public itart AddItart(string artID, decimal cant = 1, bool editando = true, int? ordenpadre = null)
        {
            var it = CreateItart(artID, cant, ordenpadre);
            AddItart(it);
            return it;
        }

        /// <summary>
        /// Creates the line from an already loaded article and adds it with the repeat check that
        /// the caller chooses.
        /// </summary>
        public itart AddItart(articulo art, decimal cant = 1, bool editando = true, bool validarRepetidos = true, int? ordenpadre = null, bodega BodKitVenta = null)
        {
            var it = CreateItart(art, cant, ordenpadre);
            AddItart(it, validarRepetidos, procesarComponentesKit: true, BodegaKitVent: BodKitVenta);
            return it;
        }

        /// <summary>
        /// A null service throws ArgumentNullException and an article that is not a service throws
        /// ValidationException. The unit price goes through SetVrUnit before the line is added, so
        /// POS documents check the implied discount against the cap first.
        /// </summary>
        public itart AddItart(articulo serv, decimal valorprecio, decimal cant, bool editando = true, bool validarRepetidos = true, int? ordenpadre = null)
        {
            if (serv == null) { throw new ArgumentNullException(nameof(serv), "No se especificó un servicio para agregarlo al documento"); }
            if (serv.tipo != TiposArticulo.Servicio.Codigo) { throw new ValidationException("No se especificó un articulo de tipo servicio"); }
            var it = CreateItart(serv, valorprecio, cant, ordenpadre);
            SetVrUnit(Math.Round(valorprecio, 2), it, false);
            AddItart(it, validarRepetidos);
            return it;
        }

        /// <summary>
        /// A line already in the list is ignored. The repeat check applies only to lines with an
        /// article id that are not special. After the line is linked into the document and the
        /// repository, it optionally goes through ProcesarArticulo and gets the type's warehouse.
        /// Then listeners are told, totals are rebuilt and withholdings are recalculated, and that
        /// recalculation totals once more.
        /// </summary>
        public void AddItart(itart it, bool validarRepetidos = true, bool procesarArticulo = false, bool procesarComponentesKit = true, bodega BodegaKitVent = null)
        {
            if (Itarts.Contains(it)) return;
            if (validarRepetidos && !string.IsNullOrEmpty(it.articuloID))
            {
                //Que no repita items a no ser que sean especiales
                if ((!it.especial.GetValueOrDefault(false)) && ContainsArt(it.articuloID))
                {
                    throw new ValidationException("El artículo ya se encuentra en la lista y no se puede repetir");
                }
            }

            // A line with orden 0 gets one more than the highest existing orden, or 1 in an empty
            // document; with orders 1, 2 and 5 it gets 6. Kit components point to their parent
            // through this number in ordenpadre.
            if (it.orden == 0)
            {
                var maxOrden = (Itarts.Any()) ? Itarts.Max(its => its.orden) : 0;
                it.orden = maxOrden + 1;
            }

            Documento.itarts.Add(it);
            ItartRep.Add(it);
            it.documento = Documento;

            if (procesarArticulo)
            {
                ProcesarArticulo(it, true);
            }

            // The type's warehouse is used only when the type works with a warehouse per item and
            // the line has none.
            if (TipDoc.bodegaitem && string.IsNullOrEmpty(it.bodegaID))
            {
                it.bodegaID = TipDoc.bodegaID;
            }

            OnDetailChanged(DetailChangeType.Added, it);

            // POS invoices, POS returns and POS quotations also raise CalculoHorzItartExecuted for
            // the new line, so listeners see it even though no horizontal calculation ran.
            if (this.TipDoc.clasedoc == ClasesComprobante.FacturaPOS.Codigo || this.TipDoc.clasedoc == ClasesComprobante.DevolucionEnVentaPOS.Codigo
               || (this.TipDoc.clasedoc == ClasesComprobante.CotizacionPOS.Codigo))
            {
                OnCalculoHorzItartExecuted(it);
            }

            CalculoVerticalItart();
            CalcularRetenciones(true);
        }

        /// <summary>
        /// Add and Remove both count as a change of lines. Only Remove retotals, and only when
        /// Totalizar is on. Either one drops PromocionesAplicadas to false, which signals that
        /// promotions must be applied again. Other actions only refresh Filas.
        /// </summary>
        protected override void Itarts_Changed(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool cantidadCambio = false;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    cantidadCambio = true;
                    break;
                case NotifyCollectionChangedAction.Remove:
                    cantidadCambio = true;
                    if (Totalizar)
                        CalculoVerticalItart();
                    break;
            }

            OnPropertyChanged(nameof(Filas));
            if (cantidadCambio & PromocionesAplicadas) PromocionesAplicadas = false;
        }

        public void RemoveHandlerItarts_Changed()
        {
        }

        public void AddHandlerItarts_Changed()
        {
        }

        /// <summary>
        /// Iterates over a copy because RemoveItart changes Documento.itarts. Kit components are
        /// removed without the child check and without totals. The totals are rebuilt once, in
        /// finally, even when a removal throws.
        /// </summary>
        public void RemoveAllItarts()
        {
            try
            {
                var itarts = Documento.itarts.ToList();
                foreach (var item in itarts)
                {
                    RemoveItart(item, ignoreCheckChildItem: true, totalize: false);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                CalculoVerticalItart();
            }
        }

        /// <summary>
        /// Null lines and lines the repository already reports as Deleted are ignored. A kit
        /// component cannot be removed on its own unless ignoreCheckChildItem is set. Components
        /// (ordenpadre equal to this line's orden) are removed first, recursively and without
        /// totals, and the totals are rebuilt once at the end when totalize is on.
        /// </summary>
        public override void RemoveItart(itart it, bool ignoreCheckChildItem = false, bool totalize = true)
        {
            if (it == null) return;

            if (ItartRep.GetRepositoryEntityState(it) == RepositoryEntityState.Deleted)
                return;

            if (!ignoreCheckChildItem)
            {
                if (it.ordenpadre != null)
                {
                    throw new ValidationException("No se puede eliminar directamente un item que hace parte de un kit.");
                }
            }

            var childitarts = Itarts.Where(t => t.ordenpadre != null && t.ordenpadre.GetValueOrDefault(0) == it.orden).ToList();

            if (childitarts.Any())
            {
                foreach (var childitart in childitarts)
                {
                    RemoveItart(childitart, ignoreCheckChildItem: true, totalize: false);
                }
            }

            Documento.itarts.Remove(it);
            ItartRep.Remove(it);
            OnDetailChanged(DetailChangeType.Removed, it);

            if (totalize)
                CalculoVerticalItart();
        }

        private void AgregarComponentesKit(itart it, bodega BodKitVenta = null)
        {
        }

        #region Eventos

        /// <summary>
        /// Raised after every CalculoHorzItart, and by AddItart for POS document classes.
        /// </summary>
        public event EventHandler<itart> CalculoHorzItartExecuted;
        public void OnCalculoHorzItartExecuted(itart itartCalculated)
        {
            CalculoHorzItartExecuted?.Invoke(this, itartCalculated);
        }

        /// <summary>
        /// Raised on every assignment to PromocionesAplicadas.
        /// </summary>
        public event Action<bool> PromocionesAplicadasChanged;

        public void OnPromocionesAplicadasChanged(bool e)
        {
            PromocionesAplicadasChanged?.Invoke(e);
        }

        #endregion

        #region Cálculos

        /// <summary>
        /// Rebuilds the document totals from the lines. It sums the line values, assigns them to
        /// the document, recalculates withholdings, works out vrtotal and makes a single payment
        /// line follow it. Then it refreshes aggregates, the financial discount, boxes and weight,
        /// and finally raises the total-changed event.
        /// </summary>
        public void CalculoVerticalItart()
        {
            decimal viva, vriniva, vriniva2, vrpreco, vrdto, vrdtoGlobal, vrsubt, vrgrav, vrexc, vrtotal, vrtotalextranjero;

            viva = vriniva = vriniva2 = vrpreco = vrdto = vrdtoGlobal = vrsubt = vrgrav = vrexc = vrtotal = vrtotalextranjero = 0;

            foreach (itart it in Documento.itarts)
            {
                vrpreco += it.vrico;
                vrdto += it.vrdto;
                vrdtoGlobal += it.vrdtoglobal.GetValueOrDefault();
                vrsubt += it.vrtotal;
                // Lines with a VAT rate other than zero add their vrtotal to vrgravado; lines at
                // zero add it to vrexcento.
                vrgrav += it.piva != 0 ? it.vrtotal : 0;
                vrexc += it.piva == 0 ? it.vrtotal : 0;
                // VAT from lines whose tarivaID is "INC" is kept out of the document's vriva and
                // added to the total separately through vriniva.
                viva += it.tarivaID != "INC" ? it.vriva : 0;
                vriniva += it.tarivaID == "INC" ? it.vriva : 0;
                vrtotalextranjero += it.vrtotalextranjero.GetValueOrDefault();
            }

            Documento.vriva = viva;
            Documento.vrgravado = vrgrav;
            Documento.vrexcento = vrexc;
            Documento.vripocon = vrpreco;
            Documento.vrdto = vrdto;
            Documento.vrdtoglobal = vrdtoGlobal;

            if (Documento.vrsubtotal != vrsubt)
            {
                Documento.vrsubtotal = vrsubt;
            }


            //Estos valores se deben actualizar antes del cálculo del vrtotal
            if (!(InfoClaseDoc.Codigo == ClasesComprobante.RemisionParaDespachoPedidoVenta.Codigo | InfoClaseDoc.Codigo == ClasesComprobante.DevolucionDeRemisionParaDespacho.Codigo))
            {
                CalcularReteFte(false);
                CalcularReteIva(false);
                CalcularReteIca(false);
                CalcularReteCREE(false);
            }

            decimal ivatotal = Documento.vriva;

            // Example: subtotal 1000, vrdtoglobal 0, VAT 190, consumption tax 50 and INC 80 give
            // 1320 before withholdings. vrdtoglobal is added with whatever sign it is stored with.
            vrtotal = Documento.vrsubtotal + Documento.vrdtoglobal + ivatotal + Documento.vripocon + vriniva;

            bool ignorarImpuestos = false;

            // The income withholding and the positive per-item withholding amounts are subtracted
            // only when the company does not withhold on itself (autorete).
            if (!(Empresa.autorete) && ignorarImpuestos == false)
            {
                vrtotal -= Documento.vrretef;
            }
            if (!(Empresa.autorete) && ignorarImpuestos == false)
            {
                vrtotal -= Documento.itimptoretes.Where(t => t.vrimpuesto > 0).Sum(t => t.vrimpuesto);
            }

            // VAT withholding, ICA withholding and the fire-service charge are always subtracted.
            vrtotal -= Documento.vrretei;
            vrtotal -= Documento.vrreteic;
            vrtotal -= Documento.vrbomberil;



            Documento.vrtotal = vrtotal;

            // DiferenciaContab is added for the NotaDebitoCausacionCxC class and subtracted for
            // every other class.
            Documento.vrtotal += DiferenciaContab * ((InfoClaseDoc.Enumeracion == ClaseComprobanteEnum.NotaDebitoCausacionCxC) ? 1 : -1);

            if (Documento.vrtotalextranjero != vrtotalextranjero)
            {
                Documento.vrtotalextranjero = vrtotalextranjero;
            }

            // Cash-rounding payment lines are left out. When exactly one other payment line
            // remains and it has no voucher, its amount follows the total: with a total of 1320
            // and one cash line of 1000, that line becomes 1320. With two or more lines nothing is
            // adjusted.
            var itfpagosReal = Documento.itfpagos.Where(itf =>
                itf.fpago == null || (itf.fpago != null && itf.fpago.tipopago != (int)TipoPago.RedondeoEnEfectivo));

            if (itfpagosReal.Count() == 1)
            {
                var itfpagoReal = itfpagosReal.First();
                if (string.IsNullOrEmpty(itfpagoReal.voucher) && itfpagoReal.vrfpago != Documento.vrtotal)
                {
                    SetVrfpago(Documento.vrtotal, itfpagoReal, false);
                    OnValorFpagoCambia(itfpagoReal.vrfpago);
                }
            }

            CalcularDiferenciaVrfpago();

            // The total-changed event is raised last, so its listeners see the aggregates, boxes
            // and weight already updated.
            CalcAgregadosTemp();
            RecalcDtoFinanciero();

            //Calculo de cajas y totalizar
            TotalizarCajas();
            TotalizarPeso();

            OnTotalDocChanged();
        }

        /// <summary>
        /// With VAT included, the VAT is what remains of the rounded gross amount after the base
        /// and the consumption tax. For 2 units at 119, a base of 200 and no consumption tax, it is
        /// 38 when the rounding leaves 238. This way base, VAT and consumption tax add up to the
        /// rounded gross. Without VAT included, the VAT is the base times the rate, rounded to 0
        /// decimals when redoniva is set and the rate is not zero, and to 2 decimals otherwise.
        /// </summary>
        public static decimal CalcularVrIvaVenta(decimal cant, decimal vrunit, decimal vrTotalBase, decimal pIva, decimal vrIcoTotal, decimal FactorRedond, bool IvaIncluido, bool redoniva = false)
        {
            decimal vriva = 0;
            if (IvaIncluido)
            {
                decimal precUni = vrunit;
                vriva = MathUtilities.GetRound(cant * precUni, (Convert.ToInt32(FactorRedond)), FormulasRedondeo.Redondmult.Codigo) - vrTotalBase - vrIcoTotal;
            }
            else
            {
                vriva = Math.Round(vrTotalBase * (pIva.ToPercent()), (redoniva && pIva != 0) ? 0 : 2);
            }
            return vriva;
        }

        /// <summary>
        /// Cálculo horizontal del ítem: from the field just entered, works out the others of the
        /// line. The unit price is the list price less the discount and then the special discount
        /// (100 at 10% and 5% gives 85.50); a unit price or discount amount entered instead gives
        /// back the discount percentage. The line value is the quantity in presentation units
        /// times the unit price; with prices that include VAT (tipodoc.preconiva) the base is that
        /// value less the consumption tax, divided by 1 + VAT rate. VAT comes from
        /// CalcularVrIvaVenta, and the consumption tax is its unit value times the real quantity.
        /// </summary>
        public void CalculoHorzItart(itart it, DocumentFields.ItartFields campoDeEntrada = DocumentFields.ItartFields.Ninguno, bool totalizar = true)
        {
            decimal cantpres = it.cantidadpres;
            decimal pdtoe = it.pdtoe.GetValueOrDefault();
            bool ivaIncluido = TipDoc.preconiva;

            // Only the Vrunit, VrunitDtoEspecial, VrDto and VrTotal entries derive discounts from
            // a typed value. Every other entry field, including Pdto, PdtoEspecial, CantidadPres,
            // VrPrecio, Piva, Vrico and FactorPres, takes the default branch and rebuilds the unit
            // price from the discounts.
            switch (campoDeEntrada)
            {
                case DocumentFields.ItartFields.Vrunit:
                    // The whole difference to the list price becomes the discount.
                    it.pdto = it.vrprecio != 0 ? Math.Round((1 - it.vrunit / it.vrprecio) * 100, 2) : 0;
                    // The special discount is cleared, so the whole gap to the list price lives in
                    // pdto alone; list 100 and unit 85 give pdto 15.00.
                    it.pdtoe = 0;
                    pdtoe = 0;
                    break;
                case DocumentFields.ItartFields.VrunitDtoEspecial:
                    // The difference to the price after the discount becomes the special discount.
                    decimal precioConDto = it.vrprecio * (1 - it.pdto.ToPercent());
                    // List 100 with pdto 10 gives 90 after the discount; a typed unit price of 81
                    // then gives pdtoe 10.00.
                    pdtoe = precioConDto != 0 ? Math.Round((1 - it.vrunit / precioConDto) * 100, 2) : 0;
                    it.pdtoe = pdtoe;
                    break;
                case DocumentFields.ItartFields.VrDto:
                    // The discount amount is compared with the gross list value: 4 units at 100
                    // with vrdto 40 give pdto 10 and a unit price of 90.
                    it.pdto = (it.vrprecio * cantpres) != 0 ? Math.Round(it.vrdto / (it.vrprecio * cantpres) * 100, 2) : 0;
                    it.pdtoe = 0;
                    pdtoe = 0;
                    it.vrunit = it.vrprecio * (1 - it.pdto.ToPercent());
                    break;
                case DocumentFields.ItartFields.VrTotal:
                    // The line value entered gives the unit price, and from it the discount.
                    decimal totalLinea = ivaIncluido ? it.vrtotal * (1 + it.piva.ToPercent()) + it.vricouni * it.cantidad : it.vrtotal;
                    // With VAT included, a typed line value of 1000 at rate 19, no consumption tax
                    // and 10 units gives back 1190 / 10 = 119 as the unit price. The consumption
                    // tax is added with the real quantity, but the division uses the presentation
                    // quantity.
                    it.vrunit = cantpres != 0 ? Math.Round(totalLinea / cantpres, 2) : 0;
                    it.pdto = it.vrprecio != 0 ? Math.Round((1 - it.vrunit / it.vrprecio) * 100, 2) : 0;
                    it.pdtoe = 0;
                    pdtoe = 0;
                    break;
                default:
                    it.vrunit = Math.Round(it.vrprecio * (1 - it.pdto.ToPercent()) * (1 - pdtoe.ToPercent()), 2);
                    break;
            }

            // vrdto is always rebuilt as the gross list value less the line value, including when
            // vrdto was the typed field, so cent rounding can move it. 4 units at list 100 and
            // unit 90 give 400 - 360 = 40.
            decimal valorLinea = Math.Round(cantpres * it.vrunit, 2);
            it.vrdto = Math.Round(cantpres * it.vrprecio, 2) - valorLinea;
            // The consumption tax uses the real quantity (cantidad), while the line value uses the
            // presentation quantity (cantidadpres).
            it.vrico = Math.Round(it.vricouni * it.cantidad, 2);

            // A typed VrTotal is kept as entered. For every other entry, with VAT included, 1190
            // less no consumption tax at rate 19 gives a base of 1000.00; without VAT included the
            // base is the line value.
            if (campoDeEntrada != DocumentFields.ItartFields.VrTotal)
            {
                it.vrtotal = ivaIncluido
                    ? Math.Round((valorLinea - it.vrico) / (1 + it.piva.ToPercent()), 2)
                    : valorLinea;
            }
            // The company's rounding factor and VAT-rounding flag decide how the VAT is rounded.
            it.vriva = CalcularVrIvaVenta(cantpres, it.vrunit, it.vrtotal, it.piva, it.vrico, Empresa.FactorRedondVrTotalFacturacion, ivaIncluido, Empresa.RedondearIva);

            // The cost total is rebuilt from unit cost times real quantity, except when the cost
            // total itself was the typed field.
            if (campoDeEntrada != DocumentFields.ItartFields.Vrcostototal)
                it.vrcostototal = Math.Round(it.vrcosto * it.cantidad, 2);

            OnCalculoHorzItartExecuted(it);

            if (totalizar)
                CalculoVerticalItart();
        }

        /// <summary>
        /// Recalculates every line without totals and then totals once, instead of once per line.
        /// </summary>
        public void RecalcularTodoValorExtranjero()
        {
            foreach (itart item in Itarts)
            {
                CalculoHorzItart(item, DocumentFields.ItartFields.Ninguno, false);
            }
            CalculoVerticalItart();
        }

        #region Cajas y peso
        /// <summary>
        /// Metodo de calcular cajas para el item
        /// </summary>
        /// <param name="it"></param>
        public virtual void CalcularCajas(itart it)
        {
        }

        /// <summary>
        /// Metodo de calcular peso para el item
        /// </summary>
        /// <param name="it"></param>
        public virtual void CalcularPeso(itart it)
        {
        }
        #endregion
        /// <summary>
        /// Metodo de totalizar cajas del documento
        /// </summary>
        public void TotalizarCajas()
        {
        }
        /// <summary>
        /// Metodo de totalizar el peso del documento
        /// </summary>
        public void TotalizarPeso()
        {
            if (!PermiteTotalizarPeso) return;
        }

        /// <summary>
        /// Recalcula cada item y luego los totales del documento
        /// </summary>
        public void CalcAgregadosInicialesTemp()
        {
            foreach (itart it in Itarts)
            {
                CalculoHorzItart(it, DocumentFields.ItartFields.Ninguno, false);
            }
            CalculoVerticalItart();

        }

        /// <summary>
        /// Permite hacer cálculos con el total de cantidad positivas, total de cantidades negativas y el total del documento
        /// </summary>
        public void CalcAgregadosTemp()
        {
            // While this is off (during bulk promotion or discount-cap work), CantPositiva,
            // CantNegativa and TotalBruto keep their old values until the switch is turned back
            // on.
            if (!PermiteCalcAgregadosTemp) return;

            decimal cantpositiva = 0;
            decimal cantnegativa = 0;
            decimal totalbruto = 0;

            foreach (var item in Itarts)
            {
                decimal cantItem = item.cantidadpres;
                // A line with quantity 0 falls into the negative sum, where it adds nothing.
                if (cantItem > 0)
                {
                    cantpositiva += cantItem;
                }
                else
                {
                    cantnegativa += cantItem;
                }
                totalbruto += item.vrtotalBruto;
            }

            CantPositiva = cantpositiva;
            CantNegativa = cantnegativa;
            TotalBruto = totalbruto;
        }

        /// <summary>
        /// Runs the base processing, then fills article-driven fields. With no article it clears
        /// the price, presentation, consumption tax and cost and retotals. Only when Editando is
        /// set does it copy cost center and weight, set the VAT rate (regional override included),
        /// the tax and withholding ids, the consumption tax, the price list and the base price, and
        /// then retotal once.
        /// </summary>
        public override void ProcesarArticulo(itart it, bool Editando = false)
        {
            base.ProcesarArticulo(it, Editando);
            var art = it.articulo;
            if (art == null)
            {
                //Limpiar campos de presentación, vrprecio, ico y costo
                SetVrprecio(0, it, false);
                SetPresentacion(null, it, false);
                it.vrico = 0;
                it.vrcosto = 0;
                CalculoHorzItart(it, DocumentFields.ItartFields.Ninguno, true);
                return;
            }

            if (Editando)
            {
                if (!string.IsNullOrEmpty(art.ccostoID))
                {
                    it.ccostoID = art.ccostoID;
                }

                it.peso = art.peso;
                //Procesar tarifas de iva con regiones

                if (DocNoCalcIva)
                {
                    // When the document does not charge VAT, the rate is 0 whatever the article's
                    // tariff is.
                    SetpIva(0, it, false);
                }
                else
                {
                    decimal tariva = 0;
                    if (string.IsNullOrEmpty(art.tarivaID) & it.tipoit == (int)TipoItart.Articulo)
                    {
                        // An article line without a VAT tariff is removed and then rejected. The
                        // child check is on, so for a kit component the removal itself throws the
                        // kit message first.
                        RemoveItart(it, false, totalize: true);
                        throw new ValidationException(string.Format("El articulo {0} no tiene una tarifa de iva asignada.", art.codigo));
                    }

                    if (!string.IsNullOrEmpty(art.tarivaID))
                    {
                        tariva = art.tariva.piva;
                        //cambio por region
                        if (!string.IsNullOrEmpty(art.tariva.datosextra))
                        {
                            // datosextra holds regional rates as JSON. The first entry whose date
                            // range contains today and whose city equals the client's city
                            // replaces the tariff rate. With no client, the city is compared with
                            // null.
                            var extradatosTiva = JsonSerialization.Deserialize<List<TmpImptoValorImpuestoRegion>>(art.tariva.datosextra);

                            var dataValor = extradatosTiva.FirstOrDefault(t => DateTime.Now.Date >= t.FechaDesde & DateTime.Now.Date <= t.FechaHasta & t.CiudadID == Cliente?.ciudadID);
                            if (dataValor != null)
                            {
                                tariva = dataValor.Valor;
                            }

                        }
                    }
                    SetpIva(tariva, it, false);
                }
                it.tarivaID = art.tarivaID;

                it.tareterentaID = art.tareterentaID;

                // A changed unit consumption tax recalculates the line without totals; the Vrico
                // entry takes the default branch of CalculoHorzItart.
                if (it.vricouni != art.impoconsumo)
                {
                    it.vricouni = art.impoconsumo;
                    CalculoHorzItart(it, DocumentFields.ItartFields.Vrico, false);
                }

                it.listprecioID = Documento.listprecioID;

                itart itkit_padre = null;
                if (it.ordenpadre != null)
                {
                    // The kit parent is the line of type Kit whose orden equals this line's
                    // ordenpadre. SingleOrDefault throws if more than one line matches.
                    itkit_padre = Itarts.SingleOrDefault(t => t.orden == it.ordenpadre && t.tipoit == (int)TipoItart.Kit);
                }


                // The price list is not queried for a component of a kit billed at kit price, for
                // a kit line whose article is not billed at kit price, or for a service that
                // already has a price. The service is recalculated as a price entry instead, so
                // the typed price stays.
                bool RecalcPrecioBase = true;
                if (itkit_padre != null && itkit_padre.articulo.facturarconpreciokit)
                {
                    RecalcPrecioBase = false;
                }
                if (it.tipoit == (int)TipoItart.Kit && it.articulo.facturarconpreciokit == false)
                {
                    RecalcPrecioBase = false;
                }
                if (it.vrprecio != 0 && art.tipo == TiposArticulo.Servicio.Codigo)
                {
                    RecalcPrecioBase = false;
                    //Si se está gestionando un servicio, tiene que tomar el vrprecio que el usuario especifica
                    //y no se debe hacer el cálculo del precio de venta del artículo
                    CalculoHorzItart(it, DocumentFields.ItartFields.VrPrecio, false);
                }

                if (RecalcPrecioBase)
                {
                    RecalculePrecioBase(it);
                }
                CalculoVerticalItart();
            }


        }

        /// <summary>
        /// Looks the article up by codigo. An unknown code makes the member access throw.
        /// </summary>
        public decimal ObtenerImpoconsumo(string artID)
        {
            return (articuloRep.Get(a => a.codigo.Equals(artID)).impoconsumo);
        }

        #region ImptoReten

        /// <summary>
        /// Works like AddItart for withholding lines: a line already present is ignored, orden 0
        /// becomes the highest orden plus one, and the line is linked to the document and the
        /// repository before listeners are told.
        /// </summary>
        public void AddItImptoRete(itimptorete itImpRet)
        {
            if (ItImptoRetes.Contains(itImpRet)) return;
            if (itImpRet.orden == 0)
            {
                var maxOrden = (ItImptoRetes.Any()) ? ItImptoRetes.Max(its => its.orden) : 0;
                itImpRet.orden = maxOrden + 1;
            }

            Documento.itimptoretes.Add(itImpRet);
            ItImptoReteRep.Add(itImpRet);
            itImpRet.documento = Documento;
            OnDetailChanged(DetailChangeType.Added, itImpRet);
            itImpRet.empresaID = Documento.empresaID;

        }

        /// <summary>
        /// Same guards as RemoveItart: null and already Deleted lines are ignored. Totals are
        /// rebuilt only when totalize is on.
        /// </summary>
        public virtual void RemoveItImptoRete(itimptorete itImpRet, bool totalize = true)
        {
            if (itImpRet == null) return;
            if (ItImptoReteRep.GetRepositoryEntityState(itImpRet) == RepositoryEntityState.Deleted)
                return;
            Documento.itimptoretes.Remove(itImpRet);
            ItImptoReteRep.Remove(itImpRet);
            OnDetailChanged(DetailChangeType.Removed, itImpRet);

            if (totalize)
                CalculoVerticalItart();
        }


        #endregion
        #region Set   Calcular

        /// <summary>
        /// Procesa una cantidad para un artículo
        /// </summary>
        /// <param name="it"></param>
        /// <param name="totalizar"></param>
        public override void ProcesarCantidadPres(itart it, bool totalizar = false)
        {
            base.ProcesarCantidadPres(it, totalizar);
            // The quantity entry takes the default branch of CalculoHorzItart, so pdto and pdtoe
            // are kept and the unit price, line value and taxes follow the new quantity.
            CalculoHorzItart(it, DocumentFields.ItartFields.CantidadPres, totalizar);
        }

        /// <summary>
        /// Procesa el factorpres de un item del documento
        /// </summary>
        /// <param name="it"></param>
        /// <param name="totalizar"></param>
        public override void ProcesarFactorpres(itart it, bool totalizar = true)
        {

            // The base always receives true here, whatever totalizar is. The price for the new
            // presentation is then looked up again before the line is recalculated.
            base.ProcesarFactorpres(it, true);
            //precio para presentacion base
            RecalculePrecioBase(it);
            CalculoHorzItart(it, DocumentFields.ItartFields.FactorPres, totalizar);
        }

        /// <summary>
        /// Finds the list price for the line and stores it through SetVrprecio, which recalculates
        /// the line without totals. The price stays 0 when the line has no article or no price
        /// list, or when it is a component of a kit billed at kit price.
        /// </summary>
        public void RecalculePrecioBase(itart it)
        {
            decimal vrpreciobase = 0;

            articulo kit = null;
            artkit artk = null;
            // The line's own price list is used, not the document's. SetListPrecioItem and
            // ProcesarArticulo set it.
            if (it.articulo != null && !string.IsNullOrEmpty(it.listprecioID))
            {
                bool ConsultarPrecioArticulo = true;
                string artKitBaseID = null;

                // A missing ref1 or ref2 on a standalone item is priced through the parent base
                // article. An item with a kit parent is looked up as a kit component.
                if (it.ordenpadre == null)
                {
                    if ((string.IsNullOrEmpty(it.ref1) || string.IsNullOrEmpty(it.ref2)) && it.articulo.articulobase.articulobasepadreID != null)
                    {
                        artKitBaseID = it.articulo.articulobase.articulobasepadre.codigo;
                    }
                }
                else
                {

                    // Single throws when no item has this item's ordenpadre.
                    kit = Itarts.Single(t => t.orden == it.ordenpadre).articulo;
                    var kitID = kit.codigo;
                    var artcomponeID = it.articuloID;
                    artk = UOW.GetRepository<artkit>().Get(t => t.kitID.Equals(kitID) && t.articuloID == artcomponeID);
                    // For a kit billed at kit price the component is not priced, so it carries 0
                    // and the kit line holds the price.
                    if (kit.facturarconpreciokit == true)
                    {
                        ConsultarPrecioArticulo = false;
                    }
                    else if (vrpreciobase != 0)
                    {
                        ConsultarPrecioArticulo = false;
                    }
                }

                if (ConsultarPrecioArticulo)
                {
                    // The price depends on whether the document type uses VAT-included prices, the
                    // line's price list and presentation, the document's seller and the
                    // presentation quantity. artKitBaseID, when set, names the parent base article
                    // to price through.
                    vrpreciobase = articuloRep.GetSalesPrice(
                    articuloID: it.articuloID,
                    listaPos: TipDoc.preconiva,
                    listaPrecioID: it.listprecioID,
                    presentacion: it.presentacion,
                    vendedorID: Documento.vendedorID,
                    cantidad: it.cantidadpres,
                    articulomaestroID: artKitBaseID
                    );
                }
            }

            SetVrprecio(Math.Round(vrpreciobase, 2), it, false);


        }

        /// <summary>
        /// Stores the list price and recalculates the line as a price entry, which keeps pdto and
        /// pdtoe.
        /// </summary>
        public void SetVrprecio(decimal valor, itart it, bool totalizar = true)
        {
            it.vrprecio = valor;
            CalculoHorzItart(it, DocumentFields.ItartFields.VrPrecio, totalizar);
        }

        /// <summary>
        /// On POS invoices, quotations and orders, the discount implied by the new unit price is
        /// checked first. List 100 and unit 80 give 20.00, and EsDescuentoValido throws if that is
        /// above the cap.
        /// </summary>
        public void SetVrUnit(decimal valor, itart it, bool totalizar = true)
        {
            if (TipDoc.clasedoc == ClasesComprobante.FacturaPOS.Codigo || TipDoc.clasedoc == ClasesComprobante.CotizacionPOS.Codigo || TipDoc.clasedoc == ClasesComprobante.PedidoPOS.Codigo)
            {
                if (it.vrprecio != 0)
                {
                    EsDescuentoValido(Math.Round((1 - (valor / it.vrprecio)) * 100, 2));
                }

            }

            it.vrunit = valor;
            CalculoHorzItart(it, DocumentFields.ItartFields.Vrunit, totalizar);
        }

        /// <summary>
        /// Typed unit price after the normal discount. The line recalculation turns it into pdtoe.
        /// </summary>
        public void SetVrUnitDtoEspecial(decimal valor, itart it, bool totalizar = true)
        {
            it.vrunit = valor;
            CalculoHorzItart(it, DocumentFields.ItartFields.VrunitDtoEspecial, totalizar);
        }

        /// <summary>
        /// On POS invoices, quotations and orders the cap check uses the value as given. After
        /// that, values above 100 or below -100 become 0, so 150 becomes 0. Any special discount is
        /// cleared.
        /// </summary>
        public void SetPdto(decimal pdto, itart it, bool totalizar = true)
        {
            if (TipDoc.clasedoc == ClasesComprobante.FacturaPOS.Codigo || TipDoc.clasedoc == ClasesComprobante.CotizacionPOS.Codigo || TipDoc.clasedoc == ClasesComprobante.PedidoPOS.Codigo)
            {
                EsDescuentoValido(pdto);
            }

            if (pdto > 100) pdto = 0;
            if (pdto < -100) pdto = 0;

            it.pdto = pdto;
            it.pdtoe = 0;

            if (it.pdto == 0)
            {
                it.vrdto = 0;
            }

            CalculoHorzItart(it, DocumentFields.ItartFields.Pdto, totalizar);
        }

        /// <summary>
        /// A value of exactly 100 is ignored: pdtoe keeps its previous value and the line is still
        /// recalculated. Other values, negative ones included, are stored.
        /// </summary>
        public void SetPdtoEspecial(decimal pdtoespecial, itart it, bool totalizar = true)
        {
            if (pdtoespecial != 100)
            {
                it.pdtoe = pdtoespecial;
            }

            CalculoHorzItart(it, DocumentFields.ItartFields.PdtoEspecial, totalizar);
        }

        /// <summary>
        /// Applies only the manual-discount cap promotions to this one line and returns the
        /// discount left after they run.
        /// </summary>
        public async Task<decimal> ValidacionTopeDescuentoManual(itart it)
        {
            await AplicarPromosyPuntosAsync(it, TipoPromocion.TopeDtoManual.Codigo);
            return it.pdto;
        }

        /// <summary>
        /// Typed discount amount. The line recalculation turns it into pdto and clears pdtoe.
        /// </summary>
        public void SetVrdto(decimal vrdto, itart it, bool totalizar = true)
        {
            it.vrdto = vrdto;
            CalculoHorzItart(it, DocumentFields.ItartFields.VrDto, totalizar);
        }

        /// <summary>
        /// New VAT rate for the line. The recalculation keeps both discounts and rebuilds the base
        /// and the VAT.
        /// </summary>
        public void SetpIva(decimal pIva, itart it, bool totalizar = true)
        {
            it.piva = pIva;
            CalculoHorzItart(it, DocumentFields.ItartFields.Piva, totalizar);

        }

        /// <summary>
        /// Typed line value, kept as entered. The unit price and pdto are worked out from it.
        /// </summary>
        public void SetVrTotal(decimal vr, itart it, bool totalizar = true)
        {
            it.vrtotal = vr;
            CalculoHorzItart(it, DocumentFields.ItartFields.VrTotal, totalizar);
        }

        //Para documento
        public void SetListPrecioPredeterminada()
        {
            SetListPrecioDoc(TipDoc.listprecioID);
            string listprecioID = null;
            cliente cliente = clienteRep.GetById(Documento.terceroID1);
            if (cliente != null)
            {
                listprecioID = cliente.listprecioID;
            }
            if (!string.IsNullOrEmpty(listprecioID))
            {
                SetListPrecioDoc(listprecioID);
                ListPredetCliente = true;
            }
            else
            {
                ListPredetCliente = false;
            }
        }

        public void SetListPrecioItem(itart it, listprecio listprecio)
        {
            SetListPrecioItem(it, listprecio?.codigo);
        }

        public void SetListPrecioItem(itart it, string listprecioID)
        {
            // An empty string is kept as is, and with it, as with null, RecalculePrecioBase leaves
            // the price at 0.
            it.listprecioID = (listprecioID != null) ? listprecioID : null;
            RecalculePrecioBase(it);
        }

        public void SetListPrecioDoc(string listpreID)
        {
            // An empty id is stored as null.
            Documento.listprecioID = (!string.IsNullOrEmpty(listpreID)) ? listpreID : null;
        }

        public void SetListPrecioDoc(listprecio listpre)
        {
            SetListPrecioDoc(listpre?.codigo);
        }
        #endregion
        #endregion

        #region Retenciones

        /// <summary>
        /// Picks the default income withholding only when EsValidoAplicarReteFte allows it. A
        /// self-withholding company uses its deductible tariff and throws when reteftedescon is
        /// missing; otherwise the document type's tariff is used. In every other case null is
        /// stored, which clears the withholding.
        /// </summary>
        public void SetReteFuentePredet()
        {

            string tareteid = null;
            if (EsValidoAplicarReteFte())
            {

                if (Empresa.autorete)
                {
                    if (Empresa.reteftedescon != null)
                    {
                        tareteid = Empresa.reteftedescontID;
                    }
                    else
                    {
                        throw new ValidationException("Debe especificar en la configuración fiscal de la empresa la retefuente descontable y por pagar para la autoretención en renta");
                    }
                }
                else if (TipDoc.tareteID != null)
                {
                    tareteid = TipDoc.tareteID;
                }
            }
            SetReteFuente(tareteid);

        }

        /// <summary>
        /// The id is stored as given, and the tariff is looked up by codigo. An empty id leaves a
        /// null tariff, so CalcularReteFte gives 0 on the document path.
        /// </summary>
        public void SetReteFuente(string tareteID)
        {
            Documento.tareteID = tareteID;
            tarete tarete = !string.IsNullOrEmpty(tareteID) ? TareteRep.Get(tar => tar.codigo.Equals(tareteID)) : null;
            Documento.tarete = tarete;

        }

        /// <summary>
        /// Not for documents of a type without VAT; with no client, false. Otherwise the client's
        /// retefte flag decides.
        /// </summary>
        public bool EsValidoAplicarReteFte()
        {
            //Exportación a Compañía Extranjera
            if (TipDoc.noiva) return false;
            if (TerceroPrincipal == null) return false;
            if (TerceroPrincipal.retefte) return true;
            return false;
        }

        /// <summary>
        /// Stores the VAT-withholding id and the tariff found by codigo, or null for an empty id.
        /// </summary>
        public void SetReteIva(string tareteID)
        {
            Documento.tarete_ivaID = tareteID;
            tarete tarete = !string.IsNullOrEmpty(tareteID) ? TareteRep.Get(tar => tar.codigo.Equals(tareteID)) : null;
            Documento.tareteiva = tarete;
        }

        /// <summary>
        /// The company's deductible VAT-withholding tariff is used only when EsValidoAplicarReteIVA
        /// allows it and the company has one; otherwise the withholding is cleared.
        /// </summary>
        public void setReteIvaPredet()
        {
            string tareteid = null;
            if (EsValidoAplicarReteIVA() && !string.IsNullOrEmpty(Empresa.reteivadescontID))
            {
                tareteid = Empresa.reteivadescontID;
            }
            SetReteIva(tareteid);
        }

        /// <summary>
        /// True only when the client is a large taxpayer and the company is not, on a document type
        /// with VAT.
        /// </summary>
        public bool EsValidoAplicarReteIVA()
        {
            if (TipDoc.noiva) return false;
            if (TerceroPrincipal == null) return false;
            if (TerceroPrincipal.grancontr & !Empresa.grancontr) return true;
            return false;
        }

        /// <summary>
        /// Same rule as VAT withholding, but it is never true for an independent cash register.
        /// </summary>
        public bool EsValidoAplicarReteICA()
        {
            if (EsCajaIndependiente) return false;
            if (TipDoc.noiva) return false;
            if (TerceroPrincipal == null) return false;

            bool otracondi = false;

            if ((TerceroPrincipal.grancontr & !Empresa.grancontr) || otracondi) return true;
            return false;
        }

        /// <summary>
        /// Ignored for an independent cash register. An id that is not found in the local database
        /// throws ValidationException. The fire-service tariff is attached to the ICA tariff here
        /// because CalcularReteIca reads taric.tarbomb.
        /// </summary>
        public void SetReteICA(string taricaID)
        {
            if (EsCajaIndependiente) return;
            tarica taric = !string.IsNullOrEmpty(taricaID) ? TaricaRep.Get(tar => tar.codigo.Equals(taricaID)) : null;

            if (!string.IsNullOrEmpty(taricaID) && taric == null)
            {
                throw new ValidationException(string.Format("No se encontró en la base de datos local la tarifa de ica '{0}' que se intenta establecer.", taricaID));
            }

            if (taric != null)
            {
                taric.tarbomb = tarbomRep.Get(t => t.codigo.Equals(taric.tarbombID));
            }
            Documento.taricaID = taricaID;
            Documento.tarica = taric;
        }

        /// <summary>
        /// The company's deductible ICA tariff is used only when EsValidoAplicarReteICA allows it;
        /// otherwise ICA is cleared.
        /// </summary>
        public void setReteIcaPredet()
        {
            if (EsCajaIndependiente) return;
            string taricaID = null;
            if (EsValidoAplicarReteICA() && !string.IsNullOrEmpty(Empresa.reteicadescontID))
            {
                taricaID = Empresa.reteicadescontID;
            }
            SetReteICA(taricaID);
        }

        #region Rete en la nube

        /// <summary>
        /// Metodo que se usa para realizar las configuraciones necesarias para calcular retenciones en el documento
        /// </summary>
        public void SetImpuestosCliente()
        {
            if (string.IsNullOrEmpty(this.Documento.terceroID1)) return;
            var clientesImpsPredet = new List<string>()
                            {
                                ClasesComprobante.FacturaDeVenta.Codigo,
                                ClasesComprobante.FacturaPOS.Codigo,
                                ClasesComprobante.NotaDebitoVenta.Codigo
                            };

            // Only sales invoices, POS invoices and sales debit notes get the client's taxes;
            // other document classes keep what they have. The order is CREE, income, VAT and ICA,
            // then totals.
            if (!clientesImpsPredet.Contains(TipDoc.clasedoc)) return;
            SetCREEempresa();
            SetReteFuentePredet();
            setReteIvaPredet();
            setReteIcaPredet();
            CalculoVerticalItart();
        }

        /// <summary>
        /// Each call first removes all per-item withholding lines without totals, then rebuilds
        /// them. When the per-item extension is on and the client withholds, every line with an
        /// income withholding tariff gets one withholding line, provided the document's summed line
        /// values reach the tariff's minimum base. Otherwise the document tariff is applied to the
        /// subtotal through TaxesUtilities.
        /// </summary>
        public void CalcularReteFte(bool totalizar = false)
        {
            foreach (itimptorete it in Documento.itimptoretes.ToList())
            {
                RemoveItImptoRete(it, false);
            }

            // The per-item extension applies only when there is a client.
            if (this.ParametrosFiscales.ExtensionParaCalculoRetencionRentaPorItemActivada.Value && Cliente != null && Cliente.retefte)
            {
                foreach (var item in Documento.itarts)
                {
                    if (!string.IsNullOrEmpty(item.tareterentaID))
                    {
                        var applicableTaxWithholdingIds = new List<string>();
                        applicableTaxWithholdingIds.Add(item.tareterentaID);
                        List<tarete> tarefts = TareteRep.GetQuery(t => applicableTaxWithholdingIds.Contains(t.codigo)).ToList();
                        decimal vrtotal_fact = Documento.itarts.Sum(t => t.vrtotal);

                        foreach (var tarefte in tarefts)
                        {
                            var VRBaseMinimoTarRetRenta = tarefte.baseminima;

                            if (vrtotal_fact < VRBaseMinimoTarRetRenta)
                                continue;

                            itimptorete itretet = new itimptorete();
                            AddItImptoRete(itretet);
                            itretet.itartID = item.id;
                            itretet.tarete = tarefte;
                            itretet.tareteID = tarefte.codigo;
                            itretet.porcevalor = tarefte.porcentaje;

                            // The base is the line's own value, and the amount is base times
                            // percentage / 100 rounded to 2: 1000 at 2.5 gives 25.00.
                            itretet.vrbaseimponible = item.vrtotal;

                            itretet.vrimpuesto = Math.Round(itretet.vrbaseimponible * ((tarefte.porcentaje / 100)), 2);
                        }
                    }
                }

                if (Empresa.autorete)
                {
                    // For a self-withholding company every withholding line gets a copy with the
                    // opposite amount. The copy's itartID holds the id of the withholding line it
                    // copies.
                    var itimpoReteList = ItImptoRetes.ToList();
                    foreach (var itimpoRete in itimpoReteList)
                    {
                        var clonedItimpoRete = itimpoRete.Clone();
                        clonedItimpoRete.vrimpuesto = decimal.Negate(itimpoRete.vrimpuesto);
                        AddItImptoRete(clonedItimpoRete);
                        clonedItimpoRete.itartID = itimpoRete.id;


                    }
                }
            }
            else
            {
                tarete tarete = Documento.tarete;
                decimal retoviene = 0;

                if (tarete != null)
                {
                    decimal vrbase = Documento.vrsubtotal;

                    var costumer = TerceroPrincipal;

                    // On a monthly-services invoice, a client who is not a legal entity or does
                    // not withhold gets a base of 0.
                    if (InfoClaseDoc.Codigo == ClasesComprobante.FacturaServiciosMensuales.Codigo && costumer != null)
                    {

                        if (costumer.perjuridic == false || TerceroPrincipal.retefte == false)
                        {
                            vrbase = 0;
                        }
                    }

                    retoviene = TaxesUtilities.GetVrTarete(tarete, vrbase, RetenersiempreACliente, VrBaseDocrela, false);
                }

                Documento.vrretef = retoviene;
            }
            if (totalizar)
                CalculoVerticalItart();
        }

        /// <summary>
        /// The document's VAT is the amount the tariff works on, and the taxed base is passed as
        /// the fourth argument. A non-null VrGravadoDocrela replaces that base.
        /// </summary>
        public void CalcularReteIva(bool totalizar = false)
        {
            tarete tarete = Documento.tareteiva;
            decimal retoviene = 0;

            if (tarete != null)
            {
                decimal vrgravado = Documento.vrgravado;

                //Se aplica la rete iva para el cálculo porque el vrgravado es el representante de la base del Iva
                if (VrGravadoDocrela != null) { vrgravado = VrGravadoDocrela.Value; }

                retoviene = TaxesUtilities.GetVrTarete(tarete, Documento.vriva, RetenersiempreACliente, vrgravado, false);
            }
            Documento.vrretei = retoviene;

            if (totalizar)
                CalculoVerticalItart();
        }

        /// <summary>
        /// The ICA withholding is worked out on the subtotal, and the fire-service charge on the
        /// ICA amount with the tariff attached by SetReteICA. When ICA comes out at zero or below,
        /// or there is no tariff, both are stored as 0.
        /// </summary>
        public void CalcularReteIca(bool totalizar = false)
        {
            tarica taric = Documento.tarica;
            if (taric != null)
            {
                var tercero = TerceroPrincipal;
                decimal retoviene;
                retoviene = TaxesUtilities.GetVrTarete(taric, Documento.vrsubtotal, RetenersiempreACliente, VrBaseDocrela, false);
                Documento.vrreteic = retoviene;
                if (Documento.vrreteic > 0)
                {
                    decimal retobomberil = TaxesUtilities.GetVrTarete(taric.tarbomb, Documento.vrreteic, RetenersiempreACliente, null, false);
                    Documento.vrbomberil = retobomberil;
                }
                else
                {
                    Documento.vrreteic = 0;
                    Documento.vrbomberil = 0;
                }
            }
            else
            {

                Documento.vrreteic = 0;
                Documento.vrbomberil = 0;
            }

            if (totalizar)
                CalculoVerticalItart();
        }

        /// <summary>
        /// Calcular la retención del CREE
        /// </summary>
        public void CalcularReteCREE(bool totalizar = false)
        {
            var taretecree = Documento.taretecree;
            decimal retoviene = 0;

            if (taretecree != null)
            {
                retoviene = TaxesUtilities.GetVrTarete(taretecree, Documento.vrsubtotal, RetenersiempreACliente, VrBaseDocrela, false);
            }
            Documento.vrretecree = retoviene;

            if (totalizar)
                CalculoVerticalItart();
        }

        /// <summary>
        /// Metodo que se usa para calcular las retenciones en la factura
        /// </summary>
        /// <param name="totalizar"></param>
        public void CalcularRetenciones(bool totalizar)
        {
            // Dispatch remittances and their returns keep their withholdings as they are. For the
            // others, the order here is income, CREE, VAT, ICA; CalculoVerticalItart runs CREE
            // last.
            if (InfoClaseDoc.Codigo == ClasesComprobante.RemisionParaDespachoPedidoVenta.Codigo
                || InfoClaseDoc.Codigo == ClasesComprobante.DevolucionDeRemisionParaDespacho.Codigo) return;
            CalcularReteFte(false);
            CalcularReteCREE(false);
            CalcularReteIva(false);
            CalcularReteIca(false);
            if (totalizar)
                CalculoVerticalItart();
        }

        /// <summary>
        /// Looks the tariff up by id (GetById), while the other withholding setters query by
        /// codigo.
        /// </summary>
        public void SetReteCREE(string taretecreeID)
        {
            tarete taretecree = !string.IsNullOrEmpty(taretecreeID) ? TareteRep.GetById(taretecreeID) : null;
            Documento.taretecreeID = taretecreeID;
            Documento.taretecree = taretecree;
        }

        /// <summary>
        /// Acts only when the document has no CREE tariff yet. A document type without VAT clears
        /// it. Sales invoices, POS invoices and sales debit notes of a legal-entity company get the
        /// company's CREE tariff.
        /// </summary>
        public void SetCREEempresa()
        {
            if ((Documento.taretecree == null))
            {
                if (TipDoc.noiva)
                {
                    SetReteCREE(null); return;
                }
                if (InfoClaseDoc.Codigo == ClasesComprobante.FacturaDeVenta.Codigo ||
                InfoClaseDoc.Codigo == ClasesComprobante.FacturaPOS.Codigo ||
                InfoClaseDoc.Codigo == ClasesComprobante.NotaDebitoVenta.Codigo)
                {
                    if (Empresa.perjuridica)
                    {
                        string empr_taretecreeID;
                        empr_taretecreeID = Empresa.autocreeID;
                        SetReteCREE(empr_taretecreeID);
                    }
                }
            }
        }

        /// <summary>
        /// Metodo que se encarga de realizar una ultima validación en las retenciones antes de guardar el documento
        /// </summary>
        public bool ValidarRetenciones()
        {

            ValidarReteFte();
            ValidarReteIva();
            ValidarReteICA();
            ValidarAutoRentaEspecial();
            return true;
        }

        /// <summary>
        /// Metodo que se encarga de validar la rete fte antes de guardar el documento
        /// </summary>
        public void ValidarReteFte()
        {
            if (TipDoc.noiva)
            {
                if (!string.IsNullOrEmpty(Documento.tareteID))
                {
                    throw new ValidationException("Quíte este impuesto. El documento es una exportación al exterior");
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(Documento.tareteID))
                {
                    bool aplicaReteTodoAlDocumento = false;
                    // Rejects an income withholding when the client is known not to be a
                    // withholding agent. With no client the check passes.
                    if (TerceroPrincipal != null && TerceroPrincipal.retefte == false && aplicaReteTodoAlDocumento == false)
                    {
                        throw new ValidationException("El cliente no es agente retenedor. Quite la retención");
                    }
                }
            }
        }

        /// <summary>
        /// Metodo que se encarga de validar la rete iva antes de guardar el documento
        /// </summary>
        public void ValidarReteIva()
        {
            if (TipDoc.noiva)
            {
                if (!string.IsNullOrEmpty(Documento.tarete_ivaID))
                {
                    throw new ValidationException("Quíte este impuesto. El documento es una exportación al exterior");
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(Documento.tarete_ivaID))
                {
                    // The company being a large taxpayer rejects VAT withholding first. A client
                    // that is known not to be one is rejected after that.
                    if (Empresa.grancontr) { throw new ValidationException(this.Empresa.nombre + " esta clasificada como gran contribuyente. Quite el reteIva"); }
                    if (TerceroPrincipal != null && TerceroPrincipal.grancontr == false) throw new ValidationException($"{this.TerceroPrincipal.nombrecompleto} NO esta clasificada como gran contribuyente. Quite el reteIva");
                }
            }


        }

        public void ValidarReteICA()
        {
            // Only documents of a type without VAT are checked; for them any ICA tariff is
            // rejected.
            if (TipDoc.noiva)
            {
                if (!string.IsNullOrEmpty(Documento.taricaID))
                {
                    throw new ValidationException("Quíte este impuesto. El documento es una exportación al exterior");
                }
            }
        }

        public void ValidarAutoRentaEspecial()
        {
            if (TipDoc.noiva)
            {
                // On a document without VAT, a simplified-regime company has its CREE cleared
                // before the check, so it passes. Other companies with CREE set are rejected.
                if (Empresa.regimen == ClasesRegimen.Simplificado.Codigo)
                {
                    Documento.taretecree = null;
                    Documento.taretecreeID = null;
                }
                if (!string.IsNullOrEmpty(Documento.taretecreeID))
                {
                    throw new ValidationException("Quíte este impuesto. El documento es una exportación al exterior");
                }
            }
            else
            {
                // With CREE optional nothing more is checked. Otherwise a legal-entity company
                // needs CREE on invoices, debit notes and returns.
                if (ParametrosContables.ReteCREEOpcional.Value)
                {
                    return;
                }
                if ((TipDoc.clasedoc == ClasesComprobante.FacturaDeVenta.Codigo ||
                TipDoc.clasedoc == ClasesComprobante.NotaDebitoVenta.Codigo ||
                TipDoc.clasedoc == ClasesComprobante.DevolucionesEnVenta.Codigo)
                    )
                {
                    if (Empresa.perjuridica && string.IsNullOrEmpty(Documento.taretecreeID))
                    {
                        throw new ValidationException("Impuesto requerido");
                    }
                }
            }


        }

        #endregion

        #endregion
        #region Funciones Administrativas

        /// <summary>
        /// Checks a single line: positive quantity and price. Sales invoices and debit notes also
        /// need local stock when the company flag favnegab is set. Then the number of decimal
        /// places is checked, and the discount cap when the client may not change prices.
        /// </summary>
        public void ValidarItem(itart it)
        {
            if (it.cantidadpres <= decimal.Zero)
            {
                throw new ValidationException("La cantidad no puede ser cero");
            }

            if (it.vrprecio <= decimal.Zero)
            {
                throw new ValidationException("El artículo debe tener un precio mayor a cero");
            }

            if ((TipDoc.clasedoc == ClasesComprobante.FacturaDeVenta.Codigo |
                TipDoc.clasedoc == ClasesComprobante.NotaDebitoVenta.Codigo) &&
                Empresa.favnegab &&
                articuloRep.GetSaldoLocal(it.articulo, it.bodegaID) < it.cantidad
                )
            {
                throw new ValidationException("La cantidad supera la existencia de la bodega local");
            }

            // Decimals are counted on the quantity's text after the first '.' or ','. Both are
            // searched because ToString follows the current culture. With a limit of 2, 1.255 has
            // 3 decimals and is rejected; a limit of 0 gives the "no decimals" message.
            decimal cantdecimal = Empresa.NumDecimalesCant;
            string strNumCant = it.cantidadpres.ToString();
            int numDestpuesDePunto = strNumCant.IndexOfAny(new[] { '.', ',' }) + 1;
            if ((numDestpuesDePunto != 0) && (strNumCant.Substring(numDestpuesDePunto)).Length > cantdecimal)
            {
                if (cantdecimal == 0)
                {
                    throw new ValidationException("La cantidad no puede tener decimales");
                }
                throw new ValidationException($"La cantidad sólo permite hasta {cantdecimal} decimales");
            }

            if (!PuedeCambiarPrecios)
            {
                // A client cap of 0 here rejects every positive discount, while EsDescuentoValido
                // treats 0 as no cap. A 100% discount passes when BonificacionManual is on.
                if (it.pdto > 0 && it.pdto > SalesCompanySett.PDtoMaxCliente.Value)
                {
                    if (!(SalesCompanySett.BonificacionManual.Value & it.pdto == 100))
                    {
                        throw new ValidationException($"Superó el máximo de descuento permitido: {SalesCompanySett.PDtoMaxCliente.Value.ToString()}%");
                    }
                }
            }
        }

        /// <summary>
        /// Base validation runs first, then the sales rules in order: client, lines, withholdings
        /// for invoices and debit notes, zero total, payment forms, the payment difference,
        /// external number, observations, credit and overdue balance. Promotions run last, when the
        /// setting asks for them.
        /// </summary>
        public async override Task Validate(bool isCopied = false)
        {
            await base.Validate(isCopied);

            if (string.IsNullOrEmpty(Documento.terceroID1))
            {
                throw new ValidationException("No ha establecido el cliente");
            }

            // A document with no lines is rejected only when it has accounting lines.
            if (Itarts.Count() == 0 && Itcontabs.Count() != 0)
            {
                throw new ValidationException("No ha agregado ningún artículo al carrito de compra");

            }

            if (TipDoc.clasedoc == ClasesComprobante.FacturaDeVenta.Codigo | TipDoc.clasedoc == ClasesComprobante.NotaDebitoVenta.Codigo)
            {
                ValidarRetenciones();
            }

            if (ValidarVrTotalCero & Documento.vrtotal == 0)
            {
                throw new ValidationException
                    ("El valor total del documento de venta es cero, debe tener un valor mayor a cero. Revise los precios de venta, " +
                    "que existan para los artículos, o los valores totales de cada uno de los items, que sean mayores a cero.");
            }

            // Dispatch remittances may have no payment form and are also exempt from the
            // payment-difference check below.
            if (Itfpagos.Count() == 0 && TipDoc.clasedoc != ClasesComprobante.RemisionParaDespachoPedidoVenta.Codigo)
            {
                throw new ValidationException("Debe establecer como mínimo una forma de pago para el pedido");
            }

            foreach (itfpago itfpago in Itfpagos)
            {
                // Each payment line must be above zero whenever the document total is positive.
                if (Documento.vrtotal > 0 && itfpago.vrfpago <= 0)
                {
                    throw new ValidationException("El valor de una forma de pago no puede ser cero");
                }
            }

            var diffonte = DiferenciaVrfpago;
            if (diffonte != 0 && TipDoc.clasedoc != ClasesComprobante.RemisionParaDespachoPedidoVenta.Codigo)
            {
                throw new ValidationException(string.Format("El total de las formas de pago es diferente al total del documento. La diferencia es de {0}", diffonte.ToString("#,0.##")));
            }

            // A copied document does not need an external number.
            if (!isCopied && SalesCompanySett.NumExternoObligatorio.Value && string.IsNullOrEmpty(Documento.numexterno))
            {
                throw new ValidationException("Debe especificar un número externo para la venta");
            }

            if (SalesCompanySett.Observac1VentaReq.Value && string.IsNullOrEmpty(Documento.observac))
            {
                throw new ValidationException("Debe especificar una observación para la venta");
            }

            if (SalesCompanySett.Observac2VentaReq.Value && string.IsNullOrEmpty(Documento.observac2))
            {
                throw new ValidationException("Debe especificar una segunda observación para la venta");
            }

            ValidarCarteraYCupo();

            //Promociones
            if (SalesCompanySett.CalcPromosAlGuardarEnMovil.Value)
            {
                await AplicarPromosyPuntosAsync();
            }

        }
        /// <summary>
        /// Only sales invoices and POS invoices outside an independent cash register are checked.
        /// The credit part is the sum of payment lines whose form is a receivable; with none,
        /// nothing is checked. The credit query receives that amount and the grace days of the
        /// client's payment condition.
        /// </summary>
        public void ValidarCarteraYCupo()
        {
            if ((TipDoc.clasedoc == ClasesComprobante.FacturaDeVenta.Codigo | TipDoc.clasedoc == ClasesComprobante.FacturaPOS.Codigo) && !EsCajaIndependiente)
            {
                decimal TotalApagar = VrPagoAcredito();

                if (TotalApagar > 0)
                {
                    //La validación del cupo se debe hacer sin tener en cuenta si antes del agregado actual, ya existió cartera vencida.
                    CarteraInfoResult result = TerceroRep.GetCarteraInfo(
                    terceroID: Documento.terceroID1,
                    CreditFactActual: TotalApagar,
                    ValorCreditoGuardado: TotalVrPagoCreditoAlmacenado,
                    moraMayorA: Cliente.condipago_condipagoID?.diastolerancia
                    );

                    //Validacion del cupo
                    if (result.Cupo != 0 || SalesCompanySett.NOValidarCupoCeroCliente.Value == false)
                    {
                        if (result.Cupodisponible <= 0)
                        {
                            if (LlamarHabilitacionCupoPorUsuario != null)
                            {
                                PermitidoSobrepasarCupo = LlamarHabilitacionCupoPorUsuario(result);
                            }

                            if (!PermitidoSobrepasarCupo)
                            {
                                throw new CupoNoDisponibleException("El cupo de cartera no es suficiente, se sobrepasó el cupo en: " + (result.SaldoCartera - result.Cupo).ToString("$#,0.##"));
                            }
                        }
                    }

                    // An overdue balance blocks the sale only when the setting is on and the
                    // client's rating is not Excelente.
                    if (SalesCompanySett.NoFacturarConCarteraVencida.Value)
                    {
                        if (result.CarteraVencida > 0)
                        {
                            if (result.Calificacion != CalificacionesCartera.Excelente.Codigo)
                            {
                                throw new ValidationException("El cliente tiene cartera vencida por valor de: " + result.CarteraVencida.ToString("$#,0.##"));
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Queried once per instance and cached in _CarteraActual. It needs a client.
        /// </summary>
        private decimal CarteraActual
        {
            get
            {
                if (!_CarteraActual.HasValue)
                {
                    _CarteraActual = TerceroRep.GetTotalCartera(this.Cliente.id, this.Documento.tipo, this.Documento.numero, this.Documento.areadatosID, this.TipDoc.clasedoc);
                }
                return _CarteraActual.Value;
            }
        }

        private decimal? _CarteraActual;

        private decimal _CupoCliente;

        /// <summary>
        /// Queried on every read, with no caching; a client that is not found gives 0.
        /// </summary>
        private decimal CupoCliente
        {
            get
            {
                _CupoCliente = clienteRep.GetById(Cliente.id)?.cupo ?? 0;
                return _CupoCliente;
            }
        }

        /// <summary>
        /// Retorna la suma de los valores de pago que una forma de pago está destinada para credito
        /// </summary>
        public decimal VrPagoAcredito()
        {
            // Every payment line needs its fpago loaded, since the filter reads
            // fpago.escuentaporcobrar on each one.
            return Itfpagos.Where(i => i.fpago.escuentaporcobrar).Select(i => i.vrfpago).Sum();
        }

        public decimal TotalVrPagoCreditoAlmacenado
        {
            get
            {
                return 0;

            }
        }

        public void CambiarEstadoCheques()
        {
            foreach (itfpago itf in Itfpagos)
            {
                string estadocheque = null;
                switch (itf.fpago.tipopago)
                {
                    case (int)TipoPago.ChequePosfechado:
                        estadocheque = EstadosCheque.RecibidoPosfecha.Codigo;
                        break;
                    case (int)TipoPago.Cheque:
                        estadocheque = EstadosCheque.Recibido.Codigo;
                        break;
                }

                if (estadocheque != null)
                {
                    if (TipDoc.clasedoc == ClasesComprobante.FacturaDeVenta.Codigo || TipDoc.clasedoc == ClasesComprobante.NotaDebitoVenta.Codigo)
                    {
                        var cheque = itf.cheque;
                    }

                }

            }
        }

        private bool EsNull(String str)
        {
            return string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// Uses the document's creation time of day when logged, otherwise the current time.
        /// Promotion queries use it for their time windows.
        /// </summary>
        public TimeSpan GetHoraValida()
        {
            if (Documento.logfecreo != null)
                return ((DateTime)Documento.logfecreo).TimeOfDay;
            else
                return DateTime.Now.TimeOfDay;
        }

        #region Promociones

        /// <summary>
        /// Empties the caches that GetVrTotalItsDoc and GetCantTotalItsDoc fill, so that evaluating
        /// a promotion again does not reuse sums from an earlier line set.
        /// </summary>
        private void LimpiarTotales(PromocionResult promocion)
        {
            promocion.TotalesArtp.Clear();
            promocion.TotalesCondi.Clear();
        }

        /// <summary>
        /// Cache filled by CargarPromocionesVigentesEnCache. While it is null,
        /// GetPromocionesValidasParaDocAsync queries the repository and GetPromosForArticulo
        /// returns nothing.
        /// </summary>
        public List<PromocionResult> PromosVigentes { get; set; }

        /// <summary>
        /// Pre-filters the promotions in force against the document, or against itUnico only. A
        /// promotion is kept when one of its article entries covers all articles, or matches an
        /// article, brand, product line, price list or group id of the lines that are not special.
        /// Each kept promotion must then pass EsValidaPromocionParaDoc. Groups are loaded onto the
        /// articles first because the group filter and GetArtsIdBonificados read them.
        /// </summary>
        public List<PromocionResult> GetCommonInternalPromocionesValidasParaDoc(List<PromocionResult> promosVigentes, itart itUnico = null)
        {
            var ahora = GetHoraValida();

            foreach (var it in Itarts)
            {
                if (it.articulo.grupo == null && it.articulo.grupoID != null)
                    it.articulo.grupo = grupoRep.GetById(it.articulo.grupoID);
            }

            if (itUnico != null && itUnico.articulo.grupo == null && itUnico.articulo.grupoID != null)
            {
                itUnico.articulo.grupo = grupoRep.GetById(itUnico.articulo.grupoID);
            }
            var artsID = (itUnico == null) ? Itarts.Where(it => !it.especial.GetValueOrDefault(false)).Select(it => it.articuloID).Distinct() : Enumerable.Repeat(itUnico.articuloID, 1);
            var marcsID = (itUnico == null) ? Itarts.Where(it => !it.especial.GetValueOrDefault(false) && !string.IsNullOrEmpty(it.articulo.marcaID)).Select(it => it.articulo.marcaID).Distinct() : Enumerable.Repeat(itUnico.articulo.marcaID, 1);
            var linesID = (itUnico == null) ? Itarts.Where(it => !it.especial.GetValueOrDefault(false) && !string.IsNullOrEmpty(it.articulo.lineaID)).Select(it => it.articulo.lineaID).Distinct() : Enumerable.Repeat(itUnico.articulo.lineaID, 1);
            // A single item without a price list contributes no price-list id, so it cannot match
            // an entry by list.
            var listasdeprecioDocumentoID = (itUnico == null) ? Itarts.Where(it => !it.especial.GetValueOrDefault(false) && !string.IsNullOrEmpty(it.listprecioID)).Select(it => it.listprecioID).Distinct() : Enumerable.Repeat(itUnico.listprecioID, string.IsNullOrEmpty(itUnico.listprecioID)?0:1);

            var grups = (itUnico == null) ? Itarts.Where(it => !it.especial.GetValueOrDefault(false) && !string.IsNullOrEmpty(it.articulo.grupoID)).Select(it => it.articulo.grupo)
                .Distinct() : CreateEnumerable<grupo>(itUnico.articulo.grupo);
            var grupsID = grupoRep.SetJerarqIds(grups.ToList());

            var promosIDquecumplenartprom = promosVigentes.SelectMany(pvg => pvg.ArtsPromoResults, (pvg, artp) => new { pvg, artp })
                .Where(a => a.artp.TodosLosArts()).Select(a => a.pvg.id);

            promosIDquecumplenartprom = promosIDquecumplenartprom.Union(promosVigentes.SelectMany(pvg => pvg.ArtsPromoResults, (pvg, artp) => new { pvg, artp })
                .Where(a => artsID.Contains(a.artp.articuloID) || marcsID.Contains(a.artp.marcaID) || linesID.Contains(a.artp.lineaID) || listasdeprecioDocumentoID.Contains(a.artp.listprecioID) 
                        || grupsID.Contains(a.artp.grupoID)
                        )
                    .Select(a => a.pvg.id)).Distinct();

            // Joining by id keeps the order of promosVigentes and one copy of each promotion whose
            // id passed either filter.
            var promosFilt = Enumerable.Join(promosVigentes, promosIDquecumplenartprom, p => p.id, promoIDfiltr => promoIDfiltr, (p, promoIDfiltr) => p).ToList();

            var promDIspValidasxdoc = new List<PromocionResult>();

            foreach (var pr in promosFilt)
            {
                if (EsValidaPromocionParaDoc(pr, itUnico))
                {
                    promDIspValidasxdoc.Add(pr);
                }
            }

            return promDIspValidasxdoc;
        }

        /// <summary>
        /// Uses the given list of promotions in force, or queries them for the document date and
        /// GetHoraValida when none is given.
        /// </summary>
        public async Task<List<PromocionResult>> GetPromocionesValidasParaDocAsync(itart itUnico = null, List<PromocionResult> promosVigentes = null)
        {
            var doc = Documento;

            var ahora = GetHoraValida();

            if (promosVigentes == null)
            {
                promosVigentes = await promocionRep.GetPromocionesVigentesAsync(doc.fecha, ahora);
            }

            return GetCommonInternalPromocionesValidasParaDoc(promosVigentes, itUnico);
        }

        /// <summary>
        /// Gives an empty sequence for null or default: a single item whose article has no group
        /// adds no group.
        /// </summary>
        private IEnumerable<T> CreateEnumerable<T>(T item)
        {
            return Enumerable.Repeat(item, Equals(item, default(T)) ? 0 : 1);
        }

        public IEnumerable<PromocionResult> GetPromosValidasParaArt(articulo art, itart it, IEnumerable<PromocionResult> promos)
        {
            // When the definitive condition requires all promoted articles, the article check also
            // verifies the line quantity. A promotion with no definitive condition does not check
            // quantities.
            return promos.Where(p => EsValidaPromocionParaArticulo(p, art, it, p.CondicionDefinitiva != null? p.CondicionDefinitiva.ExigirTodosLosArstProms():false));

        }

        public IEnumerable<PromocionResult> GetPromosXTipoAcum(string tipo, bool acumulable, IEnumerable<PromocionResult> promos)
        {
            // Sorted by definitive benefit, highest first, so FirstOrDefault on the exclusive list
            // takes the largest benefit.
            return (promos.Where(p => p.tipobeneficio == tipo
                                   && (p.acumulable == acumulable))
                    .OrderByDescending(p => p.VrVeneficioDefinitivo));
        }

        public IEnumerable<PromocionResult> GetPromosXTipo(string tipo, IEnumerable<PromocionResult> promos)
        {
            return (promos.Where(p => p.tipobeneficio == tipo)
                         .OrderByDescending(p => p.VrVeneficioDefinitivo));
        }

        /// <summary>
        /// Valida si una promocion es valida para el documento actual
        /// </summary>
        /// <param name="promoc"></param>
        /// <param name="itunico"></param>
        /// <returns>true si es valida</returns>
        public bool EsValidaPromocionParaDoc(PromocionResult promoc, itart itunico = null)
        {
            // The definitive condition, the benefit and the cached sums are reset first, so
            // nothing from an earlier evaluation remains.
            promoc.SEtCondicionDefinitiva(null);
            promoc.SetVrVeneficioDefinitivo(0);

            LimpiarTotales(promoc);

            if (!promoc.ArtsPromoResults.Any()) return false;

            // Conditions returned for true act as exclusions: the promotion is rejected as soon as
            // one of them holds.
            foreach (var condipromo_ in promoc.CondicionesOrdenadasXveneficio(true))
            {
                if (EsValidaCondicionPromoParaDoc(condipromo_, promoc.TotalesCondi, itunico))
                {
                    return false;
                }
            }

            // The first condition that holds, in the order CondicionesOrdenadasXveneficio returns,
            // becomes the definitive condition and sets the promotion's benefit.
            foreach (var condipromo in promoc.CondicionesOrdenadasXveneficio(false))
            {
                if (EsValidaCondicionPromoParaDoc(condipromo, promoc.TotalesCondi, itunico))
                {
                    promoc.SetVrVeneficioDefinitivo(condipromo.vrveneficio);
                    promoc.SEtCondicionDefinitiva(condipromo);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Exclusion entries are tested first, so an article matched by an exclusion is rejected
        /// even if an inclusion entry also matches it.
        /// </summary>
        public bool EsValidaPromocionParaArticulo(PromocionResult promo, articulo art, itart it, bool debeValidarCantidadEnItemVenta = false)
        {
            foreach (var artpromoExcep in promo.ArtsPromoResults.Where(artEx => artEx.excluir))
            {
                if (artpromoExcep.Validar(art, it, debeValidarCantidadEnItemVenta))
                {
                    return false;
                }
            }

            foreach (var artpromo in promo.ArtsPromoResults.Where(ar => !ar.excluir))
            {
                if (artpromo.Validar(art, it, debeValidarCantidadEnItemVenta))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Valida si hay una condicion valida para una promocion, con el documento actual
        /// </summary>
        /// <param name="condiprom"></param>
        /// <param name="totalesCond"></param>
        /// <param name="itunico"></param>
        /// <returns></returns>
        public bool EsValidaCondicionPromoParaDoc(CondicionPromoResult condiprom, Dictionary<CondicionPromoResult, decimal> totalesCond, itart itunico = null)
        {
            if (!condiprom.HayCondiciones()) return true;

            var clien = Cliente;
            var vend = Vendedor;
            var doc = Documento;

            bool res = false;

            if (condiprom.empleados)
            {
                if (clien == null || !clien.esempleado) { return res; }
            }

            if (condiprom.cumpleanoscli)
            {
                bool esValidoXFechaCumpleaControCli = false;
                if (clien != null)
                {
                    if (clien.nacio != null)
                    {
                        // Birthday means the same month and day as the document date.
                        if (doc.fecha.Date.Month == clien.nacio.Value.Date.Month && doc.fecha.Date.Day == clien.nacio.Value.Date.Day)
                        {
                            esValidoXFechaCumpleaControCli = true;
                        }
                    }
                }

                if (!esValidoXFechaCumpleaControCli) { return res; }

            }

            if (!EsNull(condiprom.clienteID))
            {
                if (clien == null || clien.id != condiprom.clienteID) { return res; }
            }

            if (!EsNull(condiprom.vendedorID))
            {
                if (doc.vendedorID == null || doc.vendedorID != condiprom.vendedorID) { return res; }
            }

            if (!EsNull(condiprom.grupoterID))
            {
                if (clien == null || !clien.tergrupos.Any(tg => tg.grupoterID == condiprom.grupoterID)) { return res; }
            }

            if (!EsNull(condiprom.fpagoID))
            {
                // Every payment line must use the required form, and a document with no payment
                // lines fails.
                if (!Itfpagos.Any() || !Itfpagos.All(fp => fp.fpagoID == condiprom.fpagoID)) { return res; }
            }

            if (!EsNull(condiprom.tipodocID))
            {
                if (doc.tipo != condiprom.tipodocID) { return res; }
            }
            if (!EsNull(condiprom.tipodocgrupoID))
            {
                if (!condiprom.TipodocGrupoResult.TipodocResults.Any(td => td.codigo == doc.tipo)) { return res; }
            }

            if (condiprom.HayLocalizacion())
            {
                if (clien == null) { return res; }
                if (!EsNull(condiprom.ciudadID))
                {
                    if (clien.ciudadID != condiprom.ciudadID) { return res; }
                }
                if (!EsNull(condiprom.dptoID))
                {
                    if (EsNull(clien.ciudadID)) { return res; }
                    // Department matching reads the client's loaded ciudad, which the Cliente
                    // getter and SetCliente attach.
                    if (clien.ciudad.dptoID != condiprom.dptoID) { return res; }
                }
            }

            if (condiprom.antiguedadcli > 0)
            {
                // A missing client fails. Client age is measured in 30-day
                // months: 95 days gives 3, so antiguedadcli 4 fails.
                if (clien == null || !clien.fcreo.HasValue) { return res; }
                if (condiprom.antiguedadcli > (doc.fecha - clien.fcreo.Value).Days / 30) { return res; }
            }

            // In all-articles mode each entry with a positive quantity needs at least that many
            // units among the matching lines; if not, the method returns false at once. The value
            // returned is the outcome of the last entry: a positive quantity gives true, and zero
            // or below gives false.
            if (condiprom.ExigirTodosLosArstProms())
            {
                if (!condiprom.PromocionResult.ArtsPromoResults.Any()) { return res; }

                bool? esValido = null;
                foreach (var artprom in condiprom.PromocionResult.ArtsPromoResults)
                {
                    var refPro = 0;
                    var imports = GetCantTotalItsDoc(condiprom, artprom);
                    if (refPro == 0)
                    {
                        if (artprom.cantidad > 0)
                        {
                            if (imports < artprom.cantidad) { return res; }
                            esValido = true;
                        }
                        else
                        {
                            esValido = false;
                        }
                    }
                }
                if (esValido.HasValue) { return (esValido.Value); }
            }
            else
            {
                // An amount threshold wins over a quantity threshold. The amount compared includes
                // VAT and consumption tax of the counted lines.
                if (condiprom.HayMontoOCant())
                {
                    if (condiprom.montovalor != 0)
                    {
                        if (GetVrTotalItsDoc(condiprom) < condiprom.montovalor) { return res; }
                    }
                    else if (condiprom.montocant != 0)
                    {
                        if (GetCantTotalItsDoc(condiprom, itunico: itunico) < condiprom.montocant) { return res; }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Retorna la cantidad de veces que se puede aplicar una promoción con la cantidad de artículos posibles, sin contar los artículos especiales
        /// </summary>
        /// <param name="condiprom">condición de la promoción</param>
        /// <returns></returns>
        public int ObtenerVecesCondicionPromo(CondicionPromoResult condiprom)
        {
            int resultado = 1;
            // A montomayoi condition, or one with neither an all-articles requirement nor a
            // threshold, gives 1.
            if (!condiprom.montomayoi && (condiprom.ExigirTodosLosArstProms() || condiprom.HayMontoOCant()))
            {
                // The count is the smallest floor(matched / entry quantity) over the entries:
                // entries of 2 and 3 with 7 units each give 3 and 2, so 2. An entry with quantity
                // zero or below sets 1 and stops the loop.
                if (condiprom.ExigirTodosLosArstProms())
                {
                    var chequeado = true;
                    foreach (var artprom in condiprom.PromocionResult.ArtsPromoResults)
                    {
                        if (artprom.cantidad <= 0)
                        {
                            resultado = 1;
                            break;
                        }
                        int divi = 0;
                        if (condiprom.EsMontoValor())
                        {
                            divi = (Convert.ToInt32(Math.Floor(GetVrTotalItsDoc(condiprom, artprom) / (artprom.cantidad))));
                        }
                        else
                        {
                            divi = (Convert.ToInt32(Math.Floor(GetCantTotalItsDoc(condiprom, artprom) / (artprom.cantidad))));
                        }

                        if (chequeado)
                        {
                            resultado = divi;
                            chequeado = false;
                        }
                        else
                        {
                            if (divi < resultado)
                            {
                                resultado = divi;
                            }
                        }
                    }
                }
                else if (condiprom.HayMontoOCant())
                {
                    if (condiprom.EsMontoValor())
                    {
                        // floor(total / threshold): a quantity threshold of 5 with 12 units gives
                        // 2.
                        resultado = Convert.ToInt32(Math.Floor(GetVrTotalItsDoc(condiprom) / condiprom.montovalor));
                    }
                    else
                    {
                        resultado = Convert.ToInt32(Math.Floor(GetCantTotalItsDoc(condiprom) / condiprom.montocant));
                    }
                }

                // Below the lower limit the promotion applies 0 times. A positive upper limit caps
                // the count, so 7 with limitecada 5 gives 5.
                if (resultado < condiprom.limitecadainf)
                {
                    resultado = 0;
                }
                else if (condiprom.limitecada > 0 && resultado > condiprom.limitecada)
                {

                    resultado = condiprom.limitecada;


                }
            }
            return resultado;
        }

        /// <summary>
        /// Sum of vrtotal, vriva and vrico over lines that are not special and not excluded from
        /// promotions. With soloartspromo only lines matching the article entry, or the promotion,
        /// are counted. The result is cached on the promotion, by condition or by article entry.
        /// </summary>
        public decimal GetVrTotalItsDoc(CondicionPromoResult condiprom, ArtsPromoResult artp = null)
        {
            if (artp == null)
            {
                if (condiprom.PromocionResult.TotalesCondi.ContainsKey(condiprom))
                {//esto para evitar hacer los calculos si ya se habian hecho
                    return condiprom.PromocionResult.TotalesCondi[condiprom];
                }
            }
            else
            {
                if (condiprom.PromocionResult.TotalesArtp.ContainsKey(artp))
                {//esto para evitar hacer los calculos si ya se habian hecho
                    return condiprom.PromocionResult.TotalesArtp[artp];
                }
            }


            decimal resultado = Itarts.Where(it =>
            !it.especial.GetValueOrDefault(false) &&
            (it.noaplicarpromos == null || it.noaplicarpromos == false)

            && (condiprom.soloartspromo ? (
                    (artp != null) ? artp.Validar(it.articulo, it) :  EsValidaPromocionParaArticulo(condiprom.PromocionResult, it.articulo, it)
                ) :
                true)
            ).Sum(it => it.vrtotal + it.vriva + it.vrico);

            if (artp == null)
            {
                condiprom.PromocionResult.TotalesCondi.Add(condiprom, resultado);
            }
            else
            {
                condiprom.PromocionResult.TotalesArtp.Add(artp, resultado);
            }

            return resultado;
        }

        /// <summary>
        /// Sums real quantities, or packaging units when paraembalaje is set, over the same lines
        /// as GetVrTotalItsDoc. With no matching lines the result is 0. With itunico its quantity
        /// is used directly.
        /// </summary>
        public decimal GetCantTotalItsDoc(CondicionPromoResult condiprom, ArtsPromoResult artp = null, itart itunico = null)
        {
            if (artp == null)
            {
                if (condiprom.PromocionResult.TotalesCondi.ContainsKey(condiprom))
                {//esto para evitar hacer los calculos si ya se habian hecho
                    return condiprom.PromocionResult.TotalesCondi[condiprom];
                }
            }
            else
            {
                if (condiprom.PromocionResult.TotalesArtp.ContainsKey(artp))
                {//esto para evitar hacer los calculos si ya se habian hecho
                    return condiprom.PromocionResult.TotalesArtp[artp];
                }
            }

            var resultado = 0m;
            if (itunico == null)
            {
                resultado = Itarts.Where(it =>
            !it.especial.GetValueOrDefault(false) &&
            (it.noaplicarpromos == null || it.noaplicarpromos == false)

            && (condiprom.soloartspromo ? (
                    (artp != null) ? artp.Validar(it.articulo, it) : EsValidaPromocionParaArticulo(condiprom.PromocionResult, it.articulo, it)
                ) :
                true)
            ).GroupBy(it => "constant").Select(g => g.Sum(it => condiprom.paraembalaje ? articuloRep.GetCantEmbalaje(it.articulo, it.cantidad) : it.cantidad)).FirstOrDefault();

            }
            else
            {
                resultado = itunico.cantidad;
            }

            if (artp == null)
            {
                condiprom.PromocionResult.TotalesCondi.Add(condiprom, resultado);
            }
            else
            {
                condiprom.PromocionResult.TotalesArtp.Add(artp, resultado);
            }

            return resultado;
        }

        /// <summary>
        /// Loads the conditions of each promotion with one query per promotion.
        /// </summary>
        public void ActualizaPromos(IEnumerable<promocion> promos)
        {
            foreach (var p in promos)
            {
                p.condicionpromos =
                (from condp in (UOW.GetRepository<condicionpromo>().GetQuery(condp => condp.promocionID == p.id)) select condp).ToList();
            }
        }

        /// <summary>
        /// Special lines are gifts: the repeat check, ContainsArt and the promotion totals skip
        /// them.
        /// </summary>
        public void SetEspecial(itart it)
        {
            it.especial = true;
        }

        /// <summary>
        /// Checks only when DenegadoSuperarDtoMaximo is on. The ceiling defaults to the client
        /// maximum, and a ceiling of 0 means no limit. With a ceiling of 15, a discount of 20
        /// throws DescuentoMaximoSuperadoException.
        /// </summary>
        public bool EsDescuentoValido(decimal pdto, decimal? pdtoTecho = null)
        {
            if (DenegadoSuperarDtoMaximo)
            {

                pdtoTecho = (pdtoTecho != null) ? pdtoTecho : SalesCompanySett.PDtoMaxCliente.Value;
                if (pdtoTecho != 0)
                {
                    if (pdto > pdtoTecho)
                    {
                        throw new DescuentoMaximoSuperadoException($"El descuento no puede ser superior al {pdtoTecho}%");
                    }
                }
            }
            return true;

        }

        /// <summary>
        /// Caps manual discounts with the discount-cap promotions valid for the document. Aggregate
        /// recalculation is off meanwhile. Promotions are queried again because no cached list is
        /// passed. Special lines, lines without a discount and documents outside the sales group
        /// are skipped. Any failure, including a validation error, comes out as
        /// ApplicationException.
        /// </summary>
        public async Task ValidarTopesDescuento()
        {
            try
            {
                PermiteCalcAgregadosTemp = false;
                List<PromocionResult> PromosAplicablesAdoc = new List<PromocionResult>();
                PromosAplicablesAdoc = await this.GetPromocionesValidasParaDocAsync();
                var promosDTO = GetPromosXTipoAcum(TipoPromocion.TopeDtoManual.Codigo, true, PromosAplicablesAdoc).ToList();
                var promosDTO_excluyente = GetPromosXTipoAcum(TipoPromocion.TopeDtoManual.Codigo, false, PromosAplicablesAdoc).ToList();
                if (!promosDTO.Any() & !promosDTO_excluyente.Any()) return;

                foreach (var it in Itarts)
                {
                    if (it.especial == true) continue;
                    if (it.pdto == 0) continue;
                    if (!ClasesComprobante.GrupoVentas.Contains(InfoClaseDoc.Codigo)) continue;

                    decimal vr_veneficio = 0;
                    foreach (var p in GetPromosValidasParaArt(it.articulo, it, promosDTO).ToList())
                    {
                        // The cumulative cap promotions add up; only the largest exclusive one is
                        // added to them.
                        vr_veneficio += p.VrVeneficioDefinitivo;
                    }

                    var pacom = GetPromosValidasParaArt(it.articulo, it, promosDTO_excluyente).FirstOrDefault();
                    if (pacom != null)
                        vr_veneficio += pacom.VrVeneficioDefinitivo;

                    // A discount above either the promotion cap or the client maximum is
                    // overwritten with the lower of the two, but only when both flags allow it.
                    // A client maximum of 0 means no cap, as in EsDescuentoValido.
                    var pdtoMaxCliente = SalesCompanySett.PDtoMaxCliente.Value;
                    var pdtoTope = (pdtoMaxCliente != 0) ? Math.Min(vr_veneficio, pdtoMaxCliente) : vr_veneficio;
                    // A benefit of 12 and a client maximum of 10 give a cap of 10, so a line at 15
                    // is lowered to 10 when both flags allow it.
                    if (it.pdto > pdtoTope)
                    {
                        if (DenegadoSuperarDtoMaximo && SobreescribirDtomanualAlSuperarTope)
                        {
                            SetPdto(pdtoTope, it);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error procesando topes de descuento", ex);
            }
            finally
            {
                PermiteCalcAgregadosTemp = true;
            }
        }

        /// <summary>
        /// True only while PromocionesActivadas is on.
        /// </summary>
        private bool IsValidApplyPromos()
        {
            if (!PromocionesActivadas)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        #region Aplica Descuentos
        /// <summary>
        /// Applies discount, manual-cap and gift promotions from the given list, to every line or
        /// to itUnico only. Gift lines from earlier runs are removed or zeroed first, then line
        /// discounts are set, totals are rebuilt, gift lines are added, and promotions are marked
        /// as applied. Aggregate recalculation stays off until finally.
        /// </summary>
        private void CommonAplicarPromosyPuntos(List<PromocionResult> PromosAplicablesAdoc, itart itUnico = null, string tipoPromoItUnico = null)
        {
            if (!IsValidApplyPromos())
            {
                return;
            }
            try
            {
                PermiteCalcAgregadosTemp = false;

                // A copy of the list is iterated because RemoveItart changes it.
                foreach (var it in Itarts.ToList().Where(it => it.especial == true))
                {
                    if (ElimItemsEspecialAlAplicarPromos)
                    {
                        if (!string.IsNullOrEmpty(it.promosaplicadas))
                        {
                            RemoveItart(it, totalize: true);
                        }
                    }
                    else
                    {
                        // The previous quantity is saved in vrvalor1 before the gift line is set
                        // to zero.
                        it.vrvalor1 = it.cantidadpres;
                        if (!string.IsNullOrEmpty(it.promosaplicadas))
                        {
                            SetCantidadPres(0, it);
                            SetPdtoEspecial(0, it);
                        }
                    }
                }

                bool booltipopromoTopeDtoManual = true;
                bool booltipopromoDescuentos = true;
                bool booltipopromoEspecie = true;

                if (itUnico != null)
                {
                    // A single item must say which promotion type to apply, and only that type
                    // runs. The ArgumentNullException is not a ValidationException, so the catch
                    // below wraps it.
                    if (string.IsNullOrEmpty(tipoPromoItUnico))
                    {
                        throw new ArgumentNullException(nameof(tipoPromoItUnico), "El parametro tipoPromoItUnico debe especificarse para un item único");
                    }

                    booltipopromoTopeDtoManual = tipoPromoItUnico == TipoPromocion.TopeDtoManual.Codigo;
                    booltipopromoDescuentos = tipoPromoItUnico == TipoPromocion.Descuentos.Codigo;
                    booltipopromoEspecie = tipoPromoItUnico == TipoPromocion.Especie.Codigo;

                }

                List<PromocionResult> descs_acum = (booltipopromoDescuentos) ? GetPromosXTipoAcum(TipoPromocion.Descuentos.Codigo, true, PromosAplicablesAdoc).ToList() : new List<PromocionResult>();
                List<PromocionResult> descs_excluyente = (booltipopromoDescuentos) ? GetPromosXTipoAcum(TipoPromocion.Descuentos.Codigo, false, PromosAplicablesAdoc).ToList() : new List<PromocionResult>();

                List<PromocionResult> promos_dtomanuales_acum = (booltipopromoTopeDtoManual) ? GetPromosXTipoAcum(TipoPromocion.TopeDtoManual.Codigo, true, PromosAplicablesAdoc).ToList() : new List<PromocionResult>();
                List<PromocionResult> promos_dtomanuales_excluyente = (booltipopromoTopeDtoManual) ? GetPromosXTipoAcum(TipoPromocion.TopeDtoManual.Codigo, false, PromosAplicablesAdoc).ToList() : new List<PromocionResult>();

                IEnumerable<itart> itartsAIter = null;
                if (itUnico == null)
                {
                    itartsAIter = Itarts;
                }
                else
                {
                    itartsAIter = Enumerable.Repeat(itUnico, 1);
                }

                foreach (itart it in itartsAIter)
                {
                    // The article's VAT rate is restored, with totals, before the special-line
                    // skip, so gift lines get it as well. Documents without VAT keep their rate.
                    if (it.articulo.tariva != null && it.piva != it.articulo.tariva.piva && DocNoCalcIva == false)
                    {
                        SetpIva(it.articulo.tariva.piva, it, totalizar: true);
                    }

                    if (it.especial.GetValueOrDefault(false)) continue;

                    it.promosaplicadas = null;
                    // A line with a manual discount is left alone unless some manual-cap promotion
                    // applies.
                    if (it.pdto == 0 || promos_dtomanuales_acum.Any() || promos_dtomanuales_excluyente.Any())
                    {
                        if (booltipopromoDescuentos)
                        {
                            if (it.pdtoe.GetValueOrDefault(0) != 0)
                            {
                                SetPdtoEspecial(0, it, false);
                            }
                        }
                        if (!it.noaplicarpromos.GetValueOrDefault(false))
                        {
                            var prettemp = new List<string>();
                            decimal vr_veneficio = 0;
                            var arrayPromos = GetPromosValidasParaArt(it.articulo, it, descs_acum).ToList();
                            bool esdtovalor = false;
                            // Cumulative benefits add up. Whether the benefit is money or a
                            // percentage comes from the last promotion considered, and the
                            // exclusive one, when present, decides last.
                            foreach (var p in arrayPromos)
                            {
                                prettemp.Add(p.id.ToString());
                                vr_veneficio += p.VrVeneficioDefinitivo;
                                esdtovalor = p.CondicionDefinitiva.dtocomovalor;
                            }

                            var pacompart = GetPromosValidasParaArt(it.articulo, it, descs_excluyente).FirstOrDefault();
                            if (pacompart != null)
                            {
                                prettemp.Add(pacompart.id.ToString());
                                vr_veneficio += pacompart.VrVeneficioDefinitivo;
                                esdtovalor = pacompart.CondicionDefinitiva.dtocomovalor;
                            }

                            if (booltipopromoDescuentos)
                            {
                                //Aplica el descuento en dinero
                                if (esdtovalor)
                                {
                                    var vruntemp = it.vrprecio - vr_veneficio;
                                    vruntemp = vruntemp < 0 ? 0 : vruntemp;
                                    SetVrUnitDtoEspecial(vruntemp, it, false);
                                }
                                else
                                {
                                    if (it.pdtoe.GetValueOrDefault(0) != vr_veneficio)
                                    {
                                        SetPdtoEspecial(vr_veneficio, it, false);
                                    }
                                }
                            }

                            if (prettemp.Any())
                            {
                                // The ids of the applied promotions are stored, separated by ", ".
                                // Gift-line cleanup relies on this field being set.
                                it.promosaplicadas = string.Join(", ", prettemp.ToArray());
                            }

                            if (InfoClaseDoc.Codigo == ClasesComprobante.Pedido.Codigo | InfoClaseDoc.Codigo == ClasesComprobante.Cotizacion.Codigo | ClasesComprobante.GrupoVentas.Contains(InfoClaseDoc.Codigo))
                            {
                                // buscar promos que necesiten descuento auxiliar
                                if (booltipopromoTopeDtoManual)
                                {

                                    decimal topeDescManual = 0;
                                    var promoDto = GetPromosValidasParaArt(it.articulo, it, promos_dtomanuales_excluyente).FirstOrDefault();
                                    if (promoDto != null)
                                    {
                                        topeDescManual = promoDto.VrVeneficioDefinitivo;

                                        // An absolute cap limits the size of the discount and
                                        // keeps its sign: -20 with a cap of 15 becomes -15.
                                        // Otherwise only a positive discount above the cap is
                                        // lowered.
                                        if (promoDto.CondicionDefinitiva.descuentoabsoluto)
                                        {
                                            if (Math.Abs(it.pdto) > topeDescManual)
                                            {
                                                if (it.pdto < 0)
                                                {
                                                    SetPdto(-topeDescManual, it, false);
                                                }
                                                else
                                                {
                                                    SetPdto(topeDescManual, it, false);
                                                }
                                            }
                                        }
                                        else if (it.pdto > topeDescManual)
                                        {
                                            SetPdto(topeDescManual, it, false);
                                        }

                                    }
                                }
                            }
                        }
                    }
                }

                // Totals are rebuilt after the discounts and before the gifts, so gift conditions
                // count discounted line values.
                CalculoVerticalItart();

                #endregion

                #region Aplica Especies

                if (booltipopromoEspecie)
                {

                    foreach (var promo in GetPromosXTipo(TipoPromocion.Especie.Codigo, PromosAplicablesAdoc).ToList())
                    {
                        var condo = promo.CondicionDefinitiva;
                        if (condo != null)
                        {
                            int vecs = ObtenerVecesCondicionPromo(condo);
                            if (vecs > 0)
                            {
                                // Gift quantity is benefit times the number of times the condition
                                // holds. It is truncated to int when the gift is the condition's
                                // article: 2 × 3 gives 6.
                                var regaleVr = condo.vrveneficio * vecs;

                                Dictionary<string, int> artIdAdicionar = new Dictionary<string, int>();
                                if (condo.bonificararticulousado)
                                {
                                    artIdAdicionar = GetArtsIdBonificados(promo, itartsAIter);
                                }
                                else
                                {
                                    artIdAdicionar.Add(condo.articuloID, (int)regaleVr);
                                }

                                foreach (var item in artIdAdicionar)
                                {
                                    // An existing gift line for the same article from a promotion
                                    // gets the extra quantity. Otherwise a new special line is
                                    // created by article code.
                                    var itesp = Itarts.FirstOrDefault(t => t.especial == true && t.articuloID == item.Key && !string.IsNullOrEmpty(t.promosaplicadas));
                                    regaleVr = (condo.bonificararticulousado) ? item.Value : regaleVr;

                                    if (itesp != null)
                                    {
                                        decimal cantidadSumar = itesp.cantidad + regaleVr;

                                        SetCantidadPres(cantidadSumar, itesp);
                                    }
                                    else
                                    {
                                        var itnuevo = CreateItart(item.Key, 1);
                                        SetEspecial(itnuevo);

                                        SetCantidadPres(item.Value, itnuevo);


                                        itnuevo.articulobasevarianteID = condo.articulobasevarianteID;
                                        if (itnuevo.articulobasevarianteID != 0)
                                        {
                                            // The variant base article is loaded if it is not
                                            // cached yet. A missing one throws
                                            // ApplicationException, which the generic catch wraps.
                                            if (!ArticulosBaseVariantes.Any(t => t.id == itnuevo.articulobasevarianteID))
                                            {
                                                var articulobase = articulobaseRep.GetById(itnuevo.articulobasevarianteID);
                                                if (articulobase == null)
                                                {
                                                    throw new ApplicationException("No se encontró el articulo variante para la");
                                                }
                                                ArticulosBaseVariantes.Add(articulobase);
                                            }                                            
                                        }

                                        itnuevo.promosaplicadas = promo.id.ToString();
                                        AddItart(itnuevo);
                                    }
                                }
                            }
                        }
                    }
                }

                #endregion

                // Set only after every gift line has been added.
                this.PromocionesAplicadas = true;
                //cargo artículos base variantes que todavía no se han cargado
                var idsVar = Itarts.Select(i => i.articulobasevarianteID).ToList();
                var articulosVariantesIds = ArticulosBaseVariantes.Select(t => t.id).ToList();

                var articulosvariantesSincargarIds = idsVar.Where(t => !articulosVariantesIds.Contains(t));

                ArticulosBaseVariantes.AddRange(articulobaseRep.GetQuery(a => articulosvariantesSincargarIds.Contains(a.id)).ToList());              
            }
            catch (ValidationException ve)
            {
                throw ve;
            }
            catch (Exception e)
            {
                throw new Exception("Error aplicando promociones", e);
            }
            finally
            {
                PermiteCalcAgregadosTemp = true;
            }
        }

        /// <summary>
        /// Runs the common routine with an empty list of promotions; neither the repository nor the
        /// PromosVigentes cache is read.
        /// </summary>
        public void AplicarPromosyPuntos(itart itUnico = null, string tipoPromoItUnico = null)
        {
            if (!IsValidApplyPromos())
            {
                return;
            }


            List<PromocionResult> PromosAplicablesAdoc = new List<PromocionResult>();
            CommonAplicarPromosyPuntos(PromosAplicablesAdoc, itUnico, tipoPromoItUnico);
        }

        /// <summary>
        /// Uses the cached promotions in force when loaded, otherwise queries them, then keeps
        /// those valid for the document or for itUnico.
        /// </summary>
        public async Task AplicarPromosyPuntosAsync(itart itUnico = null, string tipoPromoItUnico = null)
        {
            if (!IsValidApplyPromos())
            {
                return;
            }

            List<PromocionResult> PromosAplicablesAdoc = new List<PromocionResult>();

            PromosAplicablesAdoc = await GetPromocionesValidasParaDocAsync(itUnico, PromosVigentes);
            CommonAplicarPromosyPuntos(PromosAplicablesAdoc, itUnico, tipoPromoItUnico);
        }

        /// <summary>
        /// Loads the promotions in force when the cache is empty or recargar is set. The date
        /// defaults to the document date, and the time comes from GetHoraValida.
        /// </summary>
        public async Task CargarPromocionesVigentesEnCache(DateTime? fecha = null, bool recargar = false)
        {

            if (PromosVigentes == null | recargar)
            {

                if (!fecha.HasValue)
                {
                    fecha = Documento.fecha;
                }

                var ahora = GetHoraValida();

                try
                {
                    PromosVigentes = await promocionRep.GetPromocionesVigentesAsync(fecha.Value, ahora);
                }
                catch (Exception e)
                {
                    throw e;
                }


            }


        }

        /// <summary>
        /// Reads the cache only. It returns the matching cumulative discount, exclusive discount
        /// and gift promotions for the line, in that order; every matching exclusive one is
        /// included, not just the largest. Document conditions are not evaluated again here. The
        /// list is empty when the cache is not loaded or the line is excluded from promotions.
        /// </summary>
        public List<PromocionResult> GetPromosForArticulo(itart it)
        {
            var PromosAplicablesAdart = new List<PromocionResult>();
            try
            {
                
                if (PromosVigentes == null)
                {
                    return new List<PromocionResult>();
                }
                
                var linCategoria = PromosVigentes;

                var descs_acum = GetPromosXTipoAcum(TipoPromocion.Descuentos.Codigo, true, linCategoria).ToList();
                var descs_excluyente = GetPromosXTipoAcum(TipoPromocion.Descuentos.Codigo, false, linCategoria).ToList();
                var pproms = GetPromosXTipo(TipoPromocion.Especie.Codigo, linCategoria).ToList();


                if (it.noaplicarpromos.GetValueOrDefault(false))
                {
                    return PromosAplicablesAdart;
                }


                var ies1 = GetPromosValidasParaArt(it.articulo, it, descs_acum).ToList();
                PromosAplicablesAdart.AddRange(ies1);

                var ies2 = GetPromosValidasParaArt(it.articulo, it, descs_excluyente).ToList();
                PromosAplicablesAdart.AddRange(ies2);

                var ies3 = GetPromosValidasParaArt(it.articulo, it, pproms).ToList();
                PromosAplicablesAdart.AddRange(ies3);

                // Marking promotions as applied raises PromocionesAplicadasChanged. finally turns
                // aggregates on, which recalculates them.
                PromocionesAplicadas = true;
            }
            catch (Exception e)
            {
                throw new Exception("Error aplicando promociones", e);
            }
            finally
            {
                PermiteCalcAgregadosTemp = true;
            }
            return PromosAplicablesAdart;
        }

        public List<articulobase> GetVariantsForArticulo(itart it)
        {
            // Variants are the base articles whose parent is the line article's base article.
            var articuloVariantes = articulobaseRep.GetQuery(t => t.articulobasepadreID == it.articulo.articulobaseID).ToList();
            return articuloVariantes;
        }

        /// <summary>
        /// Works out gift quantities per article. For each article entry of the promotion and each
        /// line that is not special, quantities of the same article on several lines are added
        /// together. A line matches by article, or else by product line, group, brand, warehouse or
        /// price list, with later criteria overriding earlier ones. The first entry that matches an
        /// article fixes its quantity.
        /// </summary>
        public Dictionary<string, int> GetArtsIdBonificados(PromocionResult promo, IEnumerable<itart> filas)
        {

            var artsparaadicionar = new Dictionary<string, int>();
            foreach (var artpromo in promo.ArtsPromoResults)
            {
                foreach (var it in filas)
                {
                    if (it.especial.HasValue)
                    {
                        if (it.especial.Value == true)
                        {
                            continue;
                        }
                    }

                    var cantaprom = artpromo.cantidad;
                    var cantenit = it.cantidadpres;
                    var itemsColl = filas.Where(x => x.articuloID == it.articuloID);
                    if (itemsColl.Count() > 1)
                    {
                        cantenit = itemsColl.Sum(x => x.cantidadpres);
                    }

                    string artid = artpromo.articuloID == it.articuloID ? it.articuloID : null;
                    if (artid == null)
                    {
                        if (artpromo.lineaID != null) artid = artpromo.lineaID == it.articulo.lineaID ? it.articuloID : null;

                        if (artpromo.grupoID != null)
                        {
                            // The group match reads it.articulo.grupo, so groups must already be
                            // loaded, as GetCommonInternalPromocionesValidasParaDoc does.
                            artid = (artpromo.grupoID == it.articulo.grupo.grupopadre || artpromo.grupoID == it.articulo.grupoID) ?
                                it.articuloID : null;
                        }

                        if (artpromo.marcaID != null) artid = artpromo.marcaID == it.articulo.marcaID ? it.articuloID : null;
                        if (artpromo.bodegaID != null) artid = artpromo.bodegaID == it.bodegaID ? it.articuloID : null;
                        if (artpromo.listprecioID != null) artid = artpromo.listprecioID == it.listprecioID ? it.articuloID : null;
                    }

                    if (cantenit >= cantaprom && artid != null && !artsparaadicionar.ContainsKey(it.articuloID) && cantaprom != 0)
                    {
                        //La cantidad del nuevo artículo bonificado se calcula diviendo las cantidades de los artículos para re-obsequiar y
                        //multiplicandolo por el valor de cantidad del artículo
                        decimal regalar = ((cantenit / cantaprom) * promo.CondicionDefinitiva.vrveneficio);
                        // The quotient is not floored before it is multiplied: 8 units with an
                        // entry of 3 and a benefit of 2 give 5.33, truncated to 5.
                        artsparaadicionar.Add(it.articuloID, (int)regalar);
                    }
                }
            }

            return artsparaadicionar;

        }

        #endregion 

        /// <summary>
        /// Quita los mensajes asociados al objeto
        /// </summary>
        /// <param name="objeto"></param>
        private void AgregarOQuitarValidacion(object objeto)
        {
            // Object arguments are compared by reference, so only messages attached to this very
            // instance are removed.
            InfoValidaciones.RemoveAll(t => t.Item2 == objeto);
        }

        /// <summary>
        /// Añade un mensaje diferente o quita uno dependiendo del objeto seleccionado
        /// </summary>
        /// <param name="llave"></param>
        /// <param name="objeto"></param>
        /// <param name="descripcion"></param>
        private void AgregarOQuitarValidacion(string llave, object objeto, string descripcion)
        {
            // Any message with the same key and object is replaced. An empty description only
            // removes it.
            var temp = InfoValidaciones.SingleOrDefault(t => t.Item1 == llave && t.Item2 == objeto);
            if (temp != null)
            {
                InfoValidaciones.Remove(temp);
            }
            if (!String.IsNullOrEmpty(descripcion))
            {
                InfoValidaciones.Add(new Tuple<string, object, string>(llave, objeto, descripcion));
            }
        }

        /// <summary>
        /// Each message is preceded by "\r\n", so a non-empty result starts with a line break. With
        /// no messages the result is empty.
        /// </summary>
        public string MsjValidaciones
        {
            get
            {
                string msg = string.Empty;
                foreach (var tupla in InfoValidaciones)
                {
                    msg += string.Format("\r\n{0}", tupla.Item3);
                }
                return msg;
            }
        }

        #endregion

    }
}
