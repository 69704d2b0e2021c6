/*
 * Builds and edits one document entity (documento) against a mobile unit of work. Each constructor
 * first takes repositories from the unit of work, then loads every paramconfig row into the
 * settings objects, then loads the company and its tax records, because later steps read all
 * three. A constructor either starts a new document numbered from its tipodoc, loads one by id,
 * wraps a given entity, or rebuilds one from serialized builder elements. Payment lines (itfpago)
 * and accounting lines (itcontab) change through Add/Set methods that run a per-line horizontal
 * calculation and then a vertical totals calculation, which raises change events. SaveAsync stamps
 * the lines, moves the local state on and, for new documents, advances the tipodoc consecutive
 * through the SQLite connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fennetix.Common.Core;
using Fennetix.Common.Core.Extensions;
using Fennetix.Common.Data.Core.Repositories;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using ERP.Constants;
using ERP.Core.Mobile.Exceptions;
using System.Threading.Tasks;
using System.Collections.Specialized;
namespace ERP.Core.Mobile
{
    /// <summary>
    /// Holds the document, its tipodoc and company, the company settings and the running totals. It
    /// derives from BindableBase, so DiferenciaVrfpago and DiferenciaVrfpagoEx raise
    /// property-change notifications through OnPropertyChanged.
    /// </summary>
    public class DocumentBuilderBase : BindableBase, IDisposable
    {
        /// <summary>
        /// Set to true when the builder starts a new document and to false when it loads one by id.
        /// It is written into the serialized elements, so a rebuilt builder keeps the value.
        /// </summary>
        public bool ConsecManFirstSelection { get; set; } = true;

        /// <summary>
        /// These repositories are filled by InitializeRepositories from the same UOW and stay null
        /// until that method runs. Every constructor calls it before anything else reads them.
        /// </summary>
        protected IRepository<empresa> EmpresaRepo;
        protected IDocumentoRepository DocumentoRep;
        protected IRepository<tipodoc> TipodocRep;
        protected IRepository<tarete> TareteRep;
        protected IRepository<tarica> TaricaRep;
        protected IRepository<itart> ItartRep;
        protected IRepository<itartimpto> ItartImptoRep;
        protected IRepository<itfpago> ItfpagoRep;
        protected IRepository<itcontab> ItcontabRep;
        protected IRepository<cheque> ChequeRep;
        protected IRepository<itimptorete> ItImptoReteRep;

        /// <summary>
        /// Decides in SaveAsync whether existing entities are updated or the tipodoc consecutive is
        /// advanced. SaveAsync clears it once the save has completed.
        /// </summary>
        private bool _IsNewDocument = false;
        private bool _IsLoadingDoc = false;
        private documento _Documento;
        private tipodoc _Tipdoc;
        private ClaseComprobante _InfoClaseDoc;
        private string _MachineName;
        private empresa _Empresa;
        /// <summary>
        /// When true, the AsignarDocA methods overwrite orden on lines the repositories still
        /// report as New.
        /// </summary>
        public bool ReasignarOrdenIts { get; set; } = true;
        private IUnitOfWork _UOW;
        public Func<IUnitOfWork> DelegateCreateUoW;
        public HashSet<itfpago> ItfpagosTmps { get; set; } = new HashSet<itfpago>();

        /// <summary>
        /// Starts a new document for the tipodoc code given. It throws ArgumentNullException when
        /// the unit of work is null or either string is null or empty.
        /// </summary>
        public DocumentBuilderBase(IUnitOfWork uow, string tipodocID, string machineName, Func<IUnitOfWork> delegateCreateUoW)
        {
            if (uow == null) throw new ArgumentNullException("uow");
            if (string.IsNullOrEmpty(tipodocID)) throw new ArgumentNullException("tipodocID");
            if (string.IsNullOrEmpty(machineName)) throw new ArgumentNullException("machineName");

            _UOW = uow;
            DelegateCreateUoW = delegateCreateUoW;
            InitializeRepositories();
            InitializeAllCompanySettings();
            InitializeDocumentBuilder();
            _IsNewDocument = true;
            ConsecManFirstSelection = true;
            _MachineName = machineName;

            // The tipodoc must exist locally. If it does not, construction stops with a generic
            // Exception before any document is created.
            _Tipdoc = TipodocRep.GetById<string>(tipodocID);
            if (_Tipdoc == null) throw new Exception("No se encontró el tipo de documento en la base de datos para realizar la transacción");
            _Documento = new documento();
            _Documento.tipo = TipDoc.codigo;
            // The provisional number comes from the stored consecutive, so consec 57 gives
            // "0000000057". SaveAsync may replace it with the number it actually reserves.
            _Documento.numero = FormatConsec(Convert.ToInt32(TipDoc.consec));
            _Documento.areadatosID = TipDoc.areadatosID;
            _Documento.empresaID = Empresa.id;
            // A single DateTime.Now feeds both values, so fecha is the midnight of the same moment
            // that logfecreopkt records.
            DateTime ahora = DateTime.Now;
            _Documento.fecha = ahora.Date;
            _Documento.logfecreopkt = ahora;
            _Documento.tipodoc = TipDoc;

            // For sales, sales-order and sales-quotation classes the delivery date starts equal to
            // the document date. FechaInicioParaVencimiento can later use that date as the base
            // for due dates.
            if (ClasesComprobante.GrupoVentas.Contains(TipDoc.clasedoc) ||
                ClasesComprobante.GrupoPedidosVenta.Contains(TipDoc.clasedoc) ||
                ClasesComprobante.GrupoCotizacionVentas.Contains(TipDoc.clasedoc))
            {
                _Documento.fechaentrega = _Documento.fecha;
            }

            // The document is registered with the repository before DefaultValuesForNewDocument
            // runs. Overrides can therefore rely on Documento, TipDoc and Empresa being set.
            DocumentoRep.Add(_Documento);
            DefaultValuesForNewDocument();
        }

        /// <summary>
        /// Loads an existing document by id with its details. IsNewDocument and
        /// ConsecManFirstSelection are both set to false.
        /// </summary>
        public DocumentBuilderBase(IUnitOfWork uow, int documentoID, Func<IUnitOfWork> delegateCreateUoW)
        {
            if (uow == null) throw new ArgumentNullException("uow");

            _UOW = uow;
            DelegateCreateUoW = delegateCreateUoW;
            InitializeRepositories();
            InitializeAllCompanySettings();
            InitializeDocumentBuilder();
            _IsNewDocument = false;
            ConsecManFirstSelection = false;

            _Documento = DocumentoRep.GetWithDetails(documentoID, true, true, true, true, true, true, false, false, false, false, true, false, false, true);
            // Throws ArgumentException naming the id when GetWithDetails returns no document.
            if (_Documento == null) throw new ArgumentException($"Documento no encontrado id:'{documentoID}'", "documentoID");

            // The tipodoc is looked up by the document's tipo code and linked to the document, so
            // TipDoc and Documento.tipodoc refer to the same entity.
            _Tipdoc = TipodocRep.GetById<string>(Documento.tipo);
            _Documento.tipodoc = _Tipdoc;
        }
        /// <summary>
        /// Wraps a document entity supplied by the caller. Whether it counts as new is read from
        /// the repository's tracking state, not from a parameter.
        /// </summary>
        public DocumentBuilderBase(IUnitOfWork uow, documento doc, Func<IUnitOfWork> delegateCreateUoW)
        {
            if (doc == null) throw new ArgumentNullException("doc");
            if (uow == null) throw new ArgumentNullException("uow");

            _UOW = uow;
            DelegateCreateUoW = delegateCreateUoW;
            InitializeRepositories();
            InitializeAllCompanySettings();
            InitializeDocumentBuilder();

            _Documento = doc;
            if (DocumentoRep.GetRepositoryEntityState(doc) == RepositoryEntityState.Detached)
                DocumentoRep.Add(doc);

            _Tipdoc = TipodocRep.GetById<string>(Documento.tipo);
            _Documento.tipodoc = _Tipdoc;

            _IsNewDocument = DocumentoRep.GetRepositoryEntityState(doc) == RepositoryEntityState.New;

            if (IsNewDocument)
            {
                // Defaults are applied only to a new document whose logfecreo is unset. A new
                // document that already carries a creation timestamp keeps its own cost center.
                if (!Documento.logfecreo.HasValue)
                {
                    DefaultValuesForNewDocument();
                }
            }
        }
        /// <summary>
        /// Deserializes the builder elements and delegates to the elements constructor, so the
        /// behaviour is the same as rebuilding from DocumentBuilderElements.
        /// </summary>
        public DocumentBuilderBase(IUnitOfWork uow, string serializedDocument)
            : this(uow, DocumentBuilderSerialization.DeSerializeDocumentBuilder(serializedDocument)) { }
        /// <summary>
        /// Rebuilds a builder from elements produced by CreateDocumentBuilderElements. It
        /// reattaches every entity with its saved repository state.
        /// </summary>
        public DocumentBuilderBase(IUnitOfWork uow, DocumentBuilderElements elements)
        {
            _UOW = uow;
            InitializeRepositories();
            InitializeAllCompanySettings();
            InitializeDocumentBuilder();
            LoadFromDocumentBuilderElements(elements);
        }

        /// <summary>
        /// Identity of a temporarily saved builder. LoadFromDocumentBuilderElements copies the ID
        /// and date and sets the version to one more than the stored version.
        /// </summary>
        public Guid? DocumentTempID { get; set; }
        public DateTime? DocumentTempDate { get; set; }
        public int DocumentTempVersion { get; set; }

        public bool IsNewDocument { get { return _IsNewDocument; } }
        public bool IsLoadingDoc { get { return _IsLoadingDoc; } }
        public documento Documento { get { return _Documento; } }
        public tipodoc TipDoc { get { return _Tipdoc; } }
        /// <summary>
        /// Looked up once from ClasesComprobante.Coleccion by TipDoc.clasedoc and then cached for
        /// the life of the builder.
        /// </summary>
        public ClaseComprobante InfoClaseDoc
        {
            get
            {
                if (_InfoClaseDoc == null)
                {
                    _InfoClaseDoc = ClasesComprobante.Coleccion[TipDoc.clasedoc];
                }
                return _InfoClaseDoc;
            }
        }

        public string MachineName { get { return _MachineName; } }
        public empresa Empresa { get { return _Empresa; } }

        /// <summary>
        /// These are live views over the document's own collections. They reflect every Add and
        /// Remove at once, which the ordering and totalling code depends on.
        /// </summary>
        public IEnumerable<itcontab> Itcontabs { get { return Documento.itcontabs.AsEnumerable(); } }
        public IEnumerable<itart> Itarts { get { return Documento.itarts.AsEnumerable(); } }
        public IEnumerable<itimptorete> ItImptoRetes { get { return Documento.itimptoretes.AsEnumerable(); } }
        public IEnumerable<itfpago> Itfpagos { get { return Documento.itfpagos.AsEnumerable(); } }
        public IEnumerable<itartimpto> ItartImptos { get { return Documento.itartimptos.AsEnumerable(); } }

        public itart CurrentNewItart { get; set; }
        public itfpago CurrentNewItfpago { get; set; }

        public IUnitOfWork UOW { get { return _UOW; } }

        /// <summary>
        /// Created on first read, so callers never get null even when nothing has been added yet.
        /// </summary>
        private Dictionary<string, decimal> _totalesDebito;
        public Dictionary<string, decimal> TotalesDebito
        {
            get
            {
                if (_totalesDebito == null)
                    _totalesDebito = new Dictionary<string, decimal>();
                return _totalesDebito;
            }
        }

        private Dictionary<string, decimal> _totalesCredito;
        public Dictionary<string, decimal> TotalesCredito
        {
            get
            {
                if (_totalesCredito == null)
                    _totalesCredito = new Dictionary<string, decimal>();
                return _totalesCredito;
            }
        }

        private decimal _totalDebito;
        public decimal TotalDebito
        {
            get { return _totalDebito; }
            set
            {
                if (value != _totalDebito)
                {
                    _totalDebito = value;
                }
            }
        }

        private decimal _totalcredito;
        public decimal TotalCredito
        {
            get { return _totalcredito; }
            set
            {
                if (value != _totalcredito)
                {
                    _totalcredito = value;
                }
            }
        }

        public decimal DiferenciaContab { get { return 0; } set { } }
        public decimal DiferenciaContabEx { get; set; }
        public TipoDiferenciaContable TipoDiferencia { get; set; }

        public TipoTotalContable TipoTotalContab { get; set; }

        public bool HayDiferenciaContabAreaDatos { get; set; }
        public string MensajeEstadoContab { get; set; }

        public bool NoValidarAtributosCuenta { get; set; }

        public decimal TotalContab { get; set; }
        public decimal TotalLocal { get; set; }

        public decimal? valorAlterno { get; set; }

        /// <summary>
        /// Settings built from paramconfig in InitializeAllCompanySettings. Each one receives the
        /// same id-to-value dictionary.
        /// </summary>
        public InventoryCompanySettings InventoryCompanySett;
        public SalesCompanySettings SalesCompanySett { get; set; }
        protected PurchaseCompanySettings ParametrosCompra { get; set; }
        public AccountingCompanySettings ParametrosContables { get; set; }
        public FiscalSettings ParametrosFiscales { get; set; }
        protected AccountsReceivableSettings ParametrosCartera { get; set; }
        protected POSCompanySettings ParametrosPOS { get; set; }

        /// <summary>
        /// Virtual so that subclasses can take more repositories. Constructors call it before every
        /// other initialisation step.
        /// </summary>
        public virtual void InitializeRepositories()
        {
            DocumentoRep = UOW.GetRepository<documento>() as IDocumentoRepository;
            ItartRep = UOW.GetRepository<itart>();
            ItartImptoRep = UOW.GetRepository<itartimpto>();
            ItImptoReteRep = UOW.GetRepository<itimptorete>();
            ItfpagoRep = UOW.GetRepository<itfpago>();
            ItcontabRep = UOW.GetRepository<itcontab>();
            TipodocRep = UOW.GetRepository<tipodoc>();
            ChequeRep = UOW.GetRepository<cheque>();
            TareteRep = UOW.GetRepository<tarete>();
            TaricaRep = UOW.GetRepository<tarica>();
            EmpresaRepo = UOW.GetRepository<empresa>();
        }

        /// <summary>
        /// Loads the company whose id ConfigX.PDA_empresaID returns and attaches its tax records,
        /// which later calculations read from Empresa.
        /// </summary>
        public virtual void InitializeDocumentBuilder()
        {
            int empresaID = ConfigX.PDA_empresaID(UOW);
            _Empresa = UOW.GetRepository<empresa>().GetById<int>(empresaID);

            // Only codes that are set are collected, so all company taxes come back in one query.
            // When no code is set, the query is skipped.
            List<string> impuestoIds = new List<string>();
            if (!string.IsNullOrEmpty(Empresa.tarete_ivaID)) impuestoIds.Add(Empresa.tarete_ivaID);
            if (!string.IsNullOrEmpty(Empresa.reteftedescontID)) impuestoIds.Add(Empresa.reteftedescontID);
            if (!string.IsNullOrEmpty(Empresa.reteivadescontID)) impuestoIds.Add(Empresa.reteivadescontID);

            List<tarete> impuestos = new List<tarete>();
            if (impuestoIds.Any())
            {
                impuestos = TareteRep.GetQuery(t => impuestoIds.Contains(t.codigo)).ToList();
            }

            // SingleOrDefault leaves a property null when its code is blank or missing from
            // tarete, and it throws if two fetched rows share a code.
            Empresa.tareteiva = impuestos.SingleOrDefault(t => t.codigo == Empresa.tarete_ivaID);
            Empresa.reteftedescon = impuestos.SingleOrDefault(t => t.codigo == Empresa.reteftedescontID);
            Empresa.reteivadescon = impuestos.SingleOrDefault(t => t.codigo == Empresa.reteivadescontID);

            // The ICA withholding is a tarica record rather than a tarete record, so it is fetched
            // on its own and only when its code is set.
            if (!string.IsNullOrEmpty(Empresa.reteicadescontID))
            {
                Empresa.reteicadescon = TaricaRep.Get(t => t.codigo.Equals(Empresa.reteicadescontID));
            }
        }
        /// <summary>
        /// Virtual hook for new documents. The base version only assigns the tipodoc's cost center.
        /// </summary>
        public virtual void DefaultValuesForNewDocument()
        {
            SetCcosto(TipDoc.ccostoID);
        }

        /// <summary>
        /// Reads every paramconfig row into a dictionary and builds each settings group from it.
        /// </summary>
        protected virtual void InitializeAllCompanySettings()
        {
            // The exclusion list is empty, so the query returns every paramconfig row.
            string[] IdsParamConfigToExclude = new string[] { };

            var results = UOW.GetRepository<paramconfig>()
                                    .GetQuery(t => !IdsParamConfigToExclude.Contains(t.id))
                                    .Select(t => new { t.id, t.valor })
                                    .ToList();
            Dictionary<string, string> settingsDict = new Dictionary<string, string>();
            foreach (var r in results)
            {
                // Dictionary.Add throws ArgumentException if two rows share an id.
                settingsDict.Add(r.id, r.valor);
            }


            ParametrosCompra = new PurchaseCompanySettings(UOW, settingsDict, false);
            InventoryCompanySett = new InventoryCompanySettings(UOW, settingsDict, false);
            SalesCompanySett = new SalesCompanySettings(UOW, settingsDict, false);
            ParametrosContables = new AccountingCompanySettings(UOW, settingsDict, false);
            ParametrosFiscales = new FiscalSettings(UOW, settingsDict, false);
            ParametrosCartera = new AccountsReceivableSettings(UOW, settingsDict, false);
            ParametrosPOS = new POSCompanySettings(UOW, settingsDict, false);
        }

        /// <summary>
        /// Replaces only _Documento. TipDoc, IsNewDocument and every line state held by the
        /// repositories stay as they were.
        /// </summary>
        public virtual void LoadDocument(int documentoID)
        {
            _Documento = DocumentoRep.GetWithDetails(documentoID, true, true, true, true, true, true, false, false, false, false, true, false, false, false);
        }

        protected virtual void Itarts_Changed(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Serializes the elements built by CreateDocumentBuilderElements, which the string
        /// constructor can turn back into a builder.
        /// </summary>
        public string Serialize()
        {
            return DocumentBuilderSerialization.SerializeDocumentBuilder(CreateDocumentBuilderElements());
        }

        public string SerializeDocument()
        {
            return DocumentSerialization.SerializeDocument(Documento);
        }

        /// <summary>
        /// Captures the document, its lines with their repository states, and the lookup entities
        /// (articles, groups, payment forms) that the lines point to.
        /// </summary>
        public virtual DocumentBuilderElements CreateDocumentBuilderElements()
        {
            DocumentBuilderElements elements = new DocumentBuilderElements();
            // The document travels with its tracking state, so LoadFromDocumentBuilderElements can
            // reattach it as New, Modified or otherwise.
            var documentoKV = new KeyValuePair<documento, RepositoryEntityState>(Documento, DocumentoRep.GetRepositoryEntityState(Documento));

            //creo la union de las colecciones de cada item 
            //(i) there is the result (ii) there is the entities in the repository context
            //se crea esta union porque se debe tener un facilitador para saber el estado

            var itarts =
                (from i in Itarts
                 select new KeyValuePair<itart, RepositoryEntityState>(i, ItartRep.GetRepositoryEntityState(i)))
                .Union
                (from i in ItartRep.GetEntities(RepositoryEntityState.Deleted)
                 select new KeyValuePair<itart, RepositoryEntityState>(i, RepositoryEntityState.Deleted));

            // Articles are gathered from every itart that has one, plus the line still being
            // edited (CurrentNewItart), then made distinct. Loading relinks each line to its
            // article by code.
            List<articulo> articulos = null;
            var articulosSOLOparaItartPerdido = from i in itarts where i.Key.articulo != null select i.Key.articulo;
            if (CurrentNewItart != null)
            {
                articulosSOLOparaItartPerdido = articulosSOLOparaItartPerdido.Union(Enumerable.Repeat(CurrentNewItart.articulo, 1));
            }
            articulos = articulosSOLOparaItartPerdido.Distinct().ToList();

            // Groups come only from the collected articles, so a group that no article references
            // is not carried.
            List<grupo> grupos = (from a in articulos where a.grupo != null select a.grupo).Distinct().ToList();

            // Same pattern as itarts: live payment lines with their states, plus lines the
            // repository marks Deleted. A removal therefore survives a serialize and load cycle.
            var itfpagos =
                (from i in Itfpagos
                 select new KeyValuePair<itfpago, RepositoryEntityState>(i, ItfpagoRep.GetRepositoryEntityState(i)))
                .Union
                (from i in ItfpagoRep.GetEntities(RepositoryEntityState.Deleted)
                 select new KeyValuePair<itfpago, RepositoryEntityState>(i, RepositoryEntityState.Deleted));


            // Tax lines per article follow the same live-plus-deleted union.
            var itartImptos =
                (from i in ItartImptos
                 select new KeyValuePair<itartimpto, RepositoryEntityState>(i, ItartImptoRep.GetRepositoryEntityState(i)))
                .Union
                (from i in ItartImptoRep.GetEntities(RepositoryEntityState.Deleted)
                 select new KeyValuePair<itartimpto, RepositoryEntityState>(i, RepositoryEntityState.Deleted));

            // Payment forms are collected from the payment lines and from CurrentNewItfpago when
            // it has a form. Load relinks each line to its form by fpagoID.
            List<fpago> fpagos = null;
            var fpagosSOLOparaItfpagoPerdido = from i in itfpagos where i.Key.fpago != null select i.Key.fpago;
            if (CurrentNewItfpago?.fpago != null)
            {
                fpagosSOLOparaItfpagoPerdido = fpagosSOLOparaItfpagoPerdido.Union(Enumerable.Repeat(CurrentNewItfpago.fpago, 1));
            }
            fpagos = fpagosSOLOparaItfpagoPerdido.Distinct().ToList();

            elements.Document = documentoKV;
            elements.Itarts = itarts.ToArray();
            elements.Itfpagos = itfpagos.ToArray();
            elements.Itartimptos = itartImptos.ToArray();
            elements.CurrentNewItart = CurrentNewItart;
            elements.CurrentNewItfpago = CurrentNewItfpago;
            elements.Articulos = articulos;
            elements.Fpagos = fpagos;
            elements.Grupos = grupos;
            elements.DocumentTempID = DocumentTempID;
            elements.DocumentTempDate = DocumentTempDate;
            elements.ConsecManFirstSelection = ConsecManFirstSelection;
            elements.MachineName = MachineName;
            elements.IsNewDocument = IsNewDocument;
            elements.Tipodoc = TipDoc;
            elements.Empresa = Empresa;
            return elements;
        }

        /// <summary>
        /// Restores builder state from elements. Each entity is attached to its repository with the
        /// saved state and its lookups are relinked by code.
        /// </summary>
        protected virtual void LoadFromDocumentBuilderElements(DocumentBuilderElements elements)
        {
            DocumentTempID = elements.DocumentTempID;
            DocumentTempDate = elements.DocumentTempDate;
            // Each reload raises the version by one. Two loads from stored version 3 both produce
            // version 4.
            DocumentTempVersion = elements.DocumentTempVersion + 1;
            ConsecManFirstSelection = elements.ConsecManFirstSelection;
            _IsNewDocument = elements.IsNewDocument;
            _MachineName = elements.MachineName;
            _Empresa = elements.Empresa;

            _Documento = elements.Document.Key;
            // The document is attached with its saved state rather than added, so a document that
            // was Modified before serialization stays Modified.
            DocumentoRep.Attach(_Documento, elements.Document.Value);

            _Tipdoc = elements.Tipodoc;
            Documento.tipodoc = TipDoc;

            foreach (var i in elements.Itarts)
            {
                ItartRep.Attach(i.Key, i.Value);
                // FirstOrDefault leaves articulo null when the article code is not among the
                // serialized articles.
                i.Key.articulo = elements.Articulos.FirstOrDefault(a => a.codigo == i.Key.articuloID);
                if (elements.Grupos != null)
                {
                    i.Key.articulo.grupo = elements.Grupos.FirstOrDefault(g => g.codigo == i.Key.articulo.grupoID);
                }

                // Deleted lines stay attached with their Deleted state but are kept out of the
                // live itarts list. The Contains check stops duplicates when the document already
                // holds the line.
                if (i.Value != RepositoryEntityState.Deleted) //todos los atachados deben estar en el detalle para que se puedan subir
                {
                    if (!Documento.itarts.Contains(i.Key))
                        Documento.itarts.Add(i.Key);
                }
            }

            // The line being edited is not part of the document, so only its article and group
            // links are restored. It is not attached or added.
            if (elements.CurrentNewItart != null)
            {
                CurrentNewItart = elements.CurrentNewItart;
                CurrentNewItart.articulo = elements.Articulos.FirstOrDefault(a => a.codigo == CurrentNewItart.articuloID);
                if (elements.Grupos != null)
                {
                    CurrentNewItart.articulo.grupo = elements.Grupos.FirstOrDefault(g => g.codigo == CurrentNewItart.articulo.grupoID);
                }
            }

            // Payment lines are reattached and relinked to their form by fpagoID. Deleted ones are
            // left out of itfpagos, as with itarts.
            foreach (var i in elements.Itfpagos)
            {
                ItfpagoRep.Attach(i.Key, i.Value);
                i.Key.fpago = elements.Fpagos.FirstOrDefault(fp => fp.codigo == i.Key.fpagoID);

                if (i.Value != RepositoryEntityState.Deleted)
                {
                    if (!Documento.itfpagos.Contains(i.Key))
                        Documento.itfpagos.Add(i.Key);
                }
            }

            // Tax lines have no lookup to relink; they are only attached and, unless Deleted, put
            // back into the collection.
            foreach (var i in elements.Itartimptos)
            {
                ItartImptoRep.Attach(i.Key, i.Value);

                if (i.Value != RepositoryEntityState.Deleted)
                {
                    if (!Documento.itartimptos.Contains(i.Key))
                        Documento.itartimptos.Add(i.Key);
                }
            }

            // The payment line being edited is restored with its form but is not attached to any
            // repository.
            if (elements.CurrentNewItfpago != null)
            {
                CurrentNewItfpago = elements.CurrentNewItfpago;
                CurrentNewItfpago.fpago = elements.Fpagos.FirstOrDefault(fp => fp.codigo == CurrentNewItfpago.fpagoID);
            }
        }

        /// <summary>
        /// Sets the document number through FormatConsec, so SetConsec(57) stores "0000000057".
        /// </summary>
        public void SetConsec(int num)
        {
            Documento.numero = FormatConsec(num);
        }
        /// <summary>
        /// Left-pads with zeros to ten characters: 42 gives "0000000042". Numbers that already have
        /// ten or more digits are returned unchanged.
        /// </summary>
        public static string FormatConsec(int num)
        {
            return num.ToString().PadLeft(10, '0');
        }

        public void SetObservacion(string observacion)
        {
            Documento.observac = observacion;
        }
        public void SetObservacion2(string observacion2)
        {
            Documento.observac2 = observacion2;
        }

        public void SetFecha(DateTime fecha)
        {
            Documento.fecha = fecha;
        }

        /// <summary>
        /// Due dates can depend on the delivery date through FechaInicioParaVencimiento, so every
        /// payment line is recalculated after the change.
        /// </summary>
        public void SetFechaEntrega(DateTime fechaentrega)
        {
            Documento.fechaentrega = fechaentrega;
            RecalcularFechaVencimientoTodo();
        }

        /// <summary>
        /// A null or empty code falls back to the tipodoc's cost center, which is also what
        /// DefaultValuesForNewDocument passes.
        /// </summary>
        public void SetCcosto(string ccostoID = null)
        {
            if (!string.IsNullOrEmpty(ccostoID))
            {
                Documento.ccostoID = ccostoID;
            }
            else
                Documento.ccostoID = TipDoc.ccostoID;
        }

        public void SetNumexterno(string numexterno)
        {
            Documento.numexterno = numexterno;
        }

        /// <summary>
        /// Temporary saving is allowed for new documents and for documents whose local state is
        /// still Temporal. SaveAsync applies the same rule and throws otherwise.
        /// </summary>
        public bool CanSaveTemporarily
        {
            get
            {
                return IsNewDocument || Documento.estadolocal == EstadosDocLocales.Temporal.Codigo;
            }
        }

        public bool HasChanges
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Saves the document and its lines. A final save validates first. New documents get
        /// Temporal or NoEnviado, while existing ones move to the next local state or must already
        /// be Temporal.
        /// </summary>
        public virtual async Task SaveAsync(bool SaveTemporarily = false, bool isCopied = false)
        {
            // A temporary save skips Validate, so the server-date rule and the machine-name stamp
            // run only on final saves.
            if (!SaveTemporarily)
            {
                try
                {
                    await Validate(isCopied);
                }
                catch (Exception ex) { throw ex; }
            }

            // Every line is stamped with the document's data area and company just before saving,
            // so lines added before these values changed still match.
            foreach (var itart in Itarts)
            {
                itart.areadatosID = Documento.areadatosID;
                itart.empresaID = Documento.empresaID;
            }

            foreach (var itfpago in Itfpagos)
            {
                itfpago.areadatosID = Documento.areadatosID;
                itfpago.empresaID = Documento.empresaID;
            }

            foreach (var itcontab in Itcontabs)
            {
                itcontab.areadatosID = Documento.areadatosID;
                itcontab.empresaID = Documento.empresaID;
            }


            // A new document starts its local life as Temporal or NoEnviado. Existing documents
            // take the branch below.
            if (IsNewDocument)
            {
                if (SaveTemporarily)
                {
                    Documento.estadolocal = EstadosDocLocales.Temporal.Codigo;
                }
                else
                {
                    Documento.estadolocal = EstadosDocLocales.NoEnviado.Codigo;
                }
            }
            else
            {
                if (!SaveTemporarily)
                {
                    // A final save of an existing document moves estadolocal one step through
                    // LocalStateHelper.GetNextLocalState.
                    Documento.estadolocal = LocalStateHelper.GetNextLocalState(Documento.estadolocal);
                }
                else
                {
                    // An existing document may only be saved temporarily while it is still
                    // Temporal. For any other state the save stops here before any Update call.
                    if (Documento.estadolocal != EstadosDocLocales.Temporal.Codigo)
                        throw new Exception("Este documento no se puede grabar temporalmente porque no es un nuevo documento");
                }
                // Existing documents mark the document and each current line as updated, including
                // the cheques of payment lines, before the unit of work saves.
                DocumentoRep.Update(Documento);

                foreach (var i in Itarts)
                {
                    ItartRep.Update(i);
                }
                foreach (var i in ItImptoRetes)
                {
                    ItImptoReteRep.Update(i);
                }
                foreach (var i in Itfpagos)
                {
                    ItfpagoRep.Update(i);
                    if (i.cheque != null)
                    {
                        ChequeRep.Update(i.cheque);
                    }
                }
                // The itcontabs collection is copied with ToList before the Update loop.
                foreach (var i in Documento.itcontabs.ToList())
                {
                    ItcontabRep.Update(i);
                }
                foreach (var i in ItartImptos)
                {
                    ItartImptoRep.Update(i);
                }
            }
            // The consecutive update needs raw SQL on the SQLite connection, which the code
            // reaches through UnitOfWorkSL. The action stays null for existing documents.
            UnitOfWorkSL uowSL = UOW as UnitOfWorkSL;
            Action<SQLite.SQLiteConnection> action = null;
            if (IsNewDocument)
            {
                // The action runs with the connection handed in by uowSL.SaveAsync, so the
                // consecutive change uses the same connection as the save.
                action = (SQLite.SQLiteConnection conn) =>
                {
                    if (TipDoc.consecman)
                    {
                        // With a manual consecutive the typed number is kept and the tipodoc moves
                        // past it: numero "0000000120" stores consec 121.
                        uowSL.ExecuteSqlCommand(conn, "Update tipodoc Set consec=? Where codigo=?", int.Parse(Documento.numero) + 1, TipDoc.codigo);
                    }
                    else
                    {
                        // Otherwise the stored consecutive is raised by one, read back, and the
                        // document takes the value before it. A stored 57 becomes 58 and numero
                        // becomes "0000000057".
                        uowSL.ExecuteSqlCommand(conn, "Update tipodoc Set consec = consec + 1 Where codigo=?", TipDoc.codigo);
                        int numTipDoc = uowSL.ExecuteScalar<int>(conn, "Select consec From tipodoc Where codigo=?", TipDoc.codigo);
                        Documento.numero = FormatConsec(numTipDoc - 1);
                    }
                };
            }
            await uowSL.SaveAsync(action);
            // Once the save has completed, later saves treat the document as existing and skip the
            // consecutive update.
            _IsNewDocument = false;
        }

        /// <summary>
        /// Base validation for final saves. It adjusts the date and machine name rather than
        /// rejecting anything, and subclasses can override it to add checks.
        /// </summary>
        public virtual async Task Validate(bool isCopied = false)
        {
            await Task.Delay(0);
            // When the tipodoc asks for the server date and the document is still New, fecha is
            // replaced by the device's current date and time.
            if (TipDoc.fechadocserv && DocumentoRep.GetRepositoryEntityState(Documento) == RepositoryEntityState.New)
            {
                try
                {
                    Documento.fecha = DateTime.Now;
                }
                catch (Exception e)
                {
                    throw new ApplicationException("Error obteniendo fecha del servidor", e);
                }
            }

            if (IsNewDocument)
            {
                // logpcname keeps at most the first 25 characters, so a 30-character machine name
                // is cut to 25.
                string machine = MachineName;
                if (machine.Length > 25)
                {
                    machine = machine.Substring(0, 25);
                }
                Documento.logpcname = machine;
            }
        }

        /// <summary>
        /// Adds a payment line once. Missing orden and num values are filled in, the line is
        /// registered in the document and repository, DetailChanged is raised, and the payment
        /// totals are recalculated.
        /// </summary>
        public void AddItfpago(itfpago itf)
        {
          if (Itfpagos.Contains(itf))
            return;

          // orden 0 means unassigned and takes the highest existing orden plus one: existing 1, 2
          // and 5 give 6, and an empty list gives 1.
          if (itf.orden == 0)
          {
            int maxOrden = Itfpagos.Any() ? Itfpagos.Max(its => its.orden) : 0;
            itf.orden = maxOrden + 1;
          }

          if (string.IsNullOrEmpty(itf.num))
          {
            itf.num = ObtenerNumCuotaItFpago(-1);
          }

          Documento.itfpagos.Add(itf);
          ItfpagoRep.Add(itf);
          OnDetailChanged(DetailChangeType.Added, itf);

          CalculoVerticalItfpago();
        }

        /// <summary>
        /// Removes a payment line, renumbers the remaining instalments and drops its cheque from
        /// the repository. Pass totalizar false when the caller recalculates totals itself.
        /// </summary>
        public void RemoveItfpago(itfpago itf, bool totalizar = true)
        {
          if (itf == null)
            return;

          Documento.itfpagos.Remove(itf);
          ItfpagoRep.Remove(itf);

          ReasignarNumCuotaItFpago();

          OnDetailChanged(DetailChangeType.Removed, itf);
          if (itf.cheque != null)
          {
            RemoveCheque(itf);
          }
          if (totalizar)
          {
            CalculoVerticalItfpago();
          }
        }

        /// <summary>
        /// Creates a payment line without adding it to the document. It is numbered, given the form
        /// (which clears cheque or bank data that do not apply), and set to a zero-day term, so
        /// fechaven is the document date.
        /// </summary>
        public itfpago CreateItfpago(fpago fp, decimal valor = 0, bool usarDiferenciaDocumento = false)
        {
          itfpago itfp = new itfpago();
          itfp.areadatosID = Documento.areadatosID;

          itfp.num = ObtenerNumCuotaItFpago();
          SetFpago(fp, itfp);
          SetPlazofpago(0, itfp);
          // With usarDiferenciaDocumento the line takes the amount still unpaid
          // (DiferenciaVrfpago) instead of valor.
          itfp.vrfpago = usarDiferenciaDocumento ? DiferenciaVrfpago : valor;

          return itfp;
        }

        /// <summary>
        /// A null or empty id creates a line with no payment form, which ValidarItFpago later
        /// rejects.
        /// </summary>
        public itfpago CreateItfpago(string fpagoID, decimal valor = 0, bool usarDiferenciaDocumento = false)
        {
          fpago fp = null;

          if (!string.IsNullOrEmpty(fpagoID))
          {
            fp = UOW.GetRepository<fpago>().GetById<string>(fpagoID);
          }
          return CreateItfpago(fp, valor, usarDiferenciaDocumento);
        }

        public itfpago AddItfpago(fpago fp, decimal valor = 0)
        {
          itfpago itf = CreateItfpago(fp, valor);
          AddItfpago(itf);
          return itf;
        }

        /// <summary>
        /// Creates and adds a line from a payment condition, using its form, storing its code and
        /// applying its term in days. It returns null when the form is not applicable to the
        /// tipodoc.
        /// </summary>
        public itfpago AddItfpago(condipago condipago, decimal valor = 0)
        {
          fpago fpagoTemporal = UOW.GetRepository<fpago>().GetById<string>(condipago.fpagoID);

          if (!FpagoIsApplicable(TipDoc, fpagoTemporal))
            return null;

          itfpago itf = CreateItfpago(fpagoTemporal, valor);
          itf.condipagoID = condipago.codigo;
          int plazo = condipago.plazo;
          SetPlazofpago(plazo, itf);

          AddItfpago(itf);
          return itf;
        }

        /// <summary>
        /// With -1 the candidate is the line count plus one, padded to four digits. Taken numbers
        /// are skipped: with lines "0001" and "0003" the candidate "0003" is taken, so the result
        /// is "0004".
        /// </summary>
        public string ObtenerNumCuotaItFpago(int numcuota = -1)
        {
          if (numcuota == -1)
            numcuota = Itfpagos.Count() + 1;

          string numcuotaStr = numcuota.ToString().PadLeft(4, '0');
          while (Itfpagos.Any(t => t.num == numcuotaStr))
          {
            numcuota = numcuota + 1;
            numcuotaStr = numcuota.ToString().PadLeft(4, '0');
          }
          return numcuotaStr;
        }

        /// <summary>
        /// Payment forms are filtered by the flag for the document class: sales invoices, POS
        /// invoices, sales debit notes and quotations use enfaventa, orders use enpedido, cash
        /// receipts use enrbopag, and all other classes get every form.
        /// </summary>
        public List<fpago> GetValidFpagos()
        {
          List<fpago> fpagos = null;
          if (InfoClaseDoc.Codigo == ClasesComprobante.FacturaDeVenta.Codigo || InfoClaseDoc.Codigo == ClasesComprobante.FacturaPOS.Codigo || InfoClaseDoc.Codigo == ClasesComprobante.NotaDebitoVenta.Codigo || InfoClaseDoc.Codigo == ClasesComprobante.Cotizacion.Codigo)
          {
            fpagos = UOW.GetRepository<fpago>().GetQuery(fp => fp.enfaventa).ToList();
          }
          else if (InfoClaseDoc.Codigo == ClasesComprobante.Pedido.Codigo)
          {
            fpagos = UOW.GetRepository<fpago>().GetQuery(fp => fp.enpedido).ToList();
          }
          else if (InfoClaseDoc.Codigo == ClasesComprobante.ReciboDeCaja.Codigo)
          {
            fpagos = UOW.GetRepository<fpago>().GetQuery(fp => fp.enrbopag).ToList();
          }
          else
          {
            fpagos = UOW.GetRepository<fpago>().GetQuery().ToList();
          }
          return fpagos;
        }

        /// <summary>
        /// Asigna un nuevo cheque para el itfpago. este no guarda los cambios
        /// </summary>
        public void AddCheque(itfpago itfp)
        {
          // The cheque gets a new GUID key at once, so chequeID can be set on the payment line
          // before anything is saved.
          cheque chk = new cheque();
          chk.chequeID = Guid.NewGuid();
          chk.fecha = DateTime.Now;
          ChequeRep.Add(chk);
          itfp.cheque = chk;
          itfp.chequeID = chk.chequeID;
        }

        /// <summary>
        /// Elimina el cheque FISICAMENTE de la base de datos. este no guarda los cambios
        /// </summary>
        public void RemoveCheque(itfpago itfp)
        {
          // Only acts when a cheque is linked, so it is harmless on lines without one.
          if (itfp.cheque != null)
          {
            ChequeRep.Remove(itfp.cheque);
            itfp.cheque = null;
          }
        }

        /// <summary>
        /// Clears the bank-transfer date, the client flag and, if one is linked, the bank reference
        /// and its id.
        /// </summary>
        public void RemoveDatosTransacBancaria(itfpago itfp)
        {
          itfp.fechatransacbancaria = null;
          itfp.transacbancariacliente = false;
          if (itfp.bancotransacbancaria != null)
          {
            itfp.bancotransacbancaria = null;
            itfp.bancotransacbancariaID = null;
          }
        }

        private DateTime? _FechaInicioParaVencimiento;
        /// <summary>
        /// Base date for due dates. It is the document date, but sales documents with a delivery
        /// date use that date when RecalcularFechaVencimientoConFechaEntrega is on; otherwise a
        /// receive date is used when the purchase setting RecalcularFechaVencimientoConFechaRecibe
        /// is on.
        /// </summary>
        public DateTime? FechaInicioParaVencimiento
        {
          get
          {
            _FechaInicioParaVencimiento = Documento.fecha;
            if (ClasesComprobante.GrupoVentas.Contains(TipDoc.clasedoc)
                && Documento.fechaentrega.HasValue && ParametrosCartera.RecalcularFechaVencimientoConFechaEntrega.Value == true)
            {
              _FechaInicioParaVencimiento = Documento.fechaentrega.Value.Date;
            }
            else if (Documento.fecharecibe.HasValue && ParametrosCompra.RecalcularFechaVencimientoConFechaRecibe.Value == true)
            {
              _FechaInicioParaVencimiento = Documento.fecharecibe;
            }
            return _FechaInicioParaVencimiento;
          }
        }

        /// <summary>
        /// Renumbers lines in collection order with candidates 1, 2, 3 and so on.
        /// ObtenerNumCuotaItFpago still moves past any candidate that some line already holds.
        /// </summary>
        public void ReasignarNumCuotaItFpago()
        {
          int numcuota = 1;
          //Reasigna consecutivo de itfpago
          foreach (itfpago tf in Itfpagos)
          {
            tf.num = ObtenerNumCuotaItFpago(numcuota);
            numcuota = numcuota + 1;
          }
        }

        /// <summary>
        /// Este no setea el plazo.
        /// </summary>
        public void SetFpago(fpago fp, itfpago itf)
        {
          // Setting a null form clears both the cheque and the bank-transfer data, since neither
          // applies without a form.
          itf.fpago = fp;
          itf.fpagoID = fp == null ? null : fp.codigo;
          if (itf.fpago == null)
          {
            RemoveCheque(itf);
            RemoveDatosTransacBancaria(itf);
          }
          else
          {
            // A cheque is kept only while the form is of type Cheque. Switching to any other type
            // removes it from the repository.
            if (itf.fpago.tipopago != (int)TipoPago.Cheque && itf.cheque != null)
            {
              RemoveCheque(itf);
            }
            // Bank transfers default their date to today. Every other form type clears the
            // transfer fields.
            if (itf.fpago.tipopago == (int)TipoPago.TransaccionBancaria)
            {
              itf.fechatransacbancaria = DateTime.Now.Date;
            }
            else
            {
              RemoveDatosTransacBancaria(itf);
            }
          }
        }

        /// <summary>
        /// Looks the form up by code; an unknown code yields a null form and clears the cheque and
        /// transfer data.
        /// </summary>
        public void SetFpago(string fpagoID, itfpago itf)
        {
          fpago fp = UOW.GetRepository<fpago>().Get(t => t.codigo.Equals(fpagoID));
          SetFpago(fp, itf);
        }

        public itfpago RedondearVrFpago(itfpago itf, HashSet<itfpago> itfpagosExternal = null, bool sumarRedondeoActual = false)
        {
          return null;
        }

        /// <summary>
        /// Agrega la diferencia de redondeo cuando se trata de un solo pago
        /// </summary>
        public void AplicarRedondeoFpagoEfectivo()
        {
          // Reentrancy guard: removing rounding lines goes through RemoveItfpago and
          // CalculoHorizontaItfpago, which must not start this adjustment again.
          if (IsProcessingAdjustmentPayment)
          {
            return;
          }
          IsProcessingAdjustmentPayment = true;

          // Only cash lines with a non-zero amount count. A single one is passed to
          // RedondearVrFpago.
          var itfpagosEfectivo = Documento.itfpagos.Where(itf => itf.fpago?.tipopago == (int)TipoPago.Efectivo && itf.vrfpago != 0).ToList();

          if (itfpagosEfectivo.Count == 1)
          {
            itfpago itf = itfpagosEfectivo.First();
            this.RedondearVrFpago(itf, null, false);
          }

          List<itfpago> itfpagosRedondeoAQuitar;
          // With no cash line left every rounding line goes; otherwise only rounding lines whose
          // value is zero are removed.
          if (!itfpagosEfectivo.Any())
          {
            itfpagosRedondeoAQuitar = Documento.itfpagos
              .Where(itf => itf.fpago?.tipopago == (int)TipoPago.RedondeoEnEfectivo)
              .ToList();
          }
          else
          {
            itfpagosRedondeoAQuitar = Documento.itfpagos
              .Where(itf => itf.fpago?.tipopago == (int)TipoPago.RedondeoEnEfectivo && itf.vrfpago == 0)
              .ToList();
          }
          // Removals skip totalling, and the guard is cleared afterwards. CalculoHorizontaItfpago
          // also clears it in its finally block if something here throws.
          foreach (itfpago itf in itfpagosRedondeoAQuitar)
          { this.RemoveItfpago(itf, false); }

          IsProcessingAdjustmentPayment = false;

        }

        /// <summary>
        /// Setting a term recomputes fechaven from the base date without totalling: 30 days from
        /// base day D gives D plus 30, and 0 days gives the document date.
        /// </summary>
        public void SetPlazofpago(int dias, itfpago itf)
        {
          itf.plazo = dias;
          CalculoHorizontaItfpago(itf, DocumentFields.ItfpagoFields.Plazo, false);
        }

        /// <summary>
        /// Setting a due date recomputes the term in days from FechaInicioParaVencimiento.
        /// </summary>
        public void SetFechavenfpago(DateTime? fechavence, itfpago itf)
        {
          itf.fechaven = fechavence;
          CalculoHorizontaItfpago(itf, DocumentFields.ItfpagoFields.Fechaven, false);
        }

        /// <summary>
        /// An unchanged value returns at once, so no recalculation or event runs. Without an
        /// exchange rate the foreign amount is cleared so it cannot disagree with vrfpago.
        /// </summary>
        public void SetVrfpago(decimal vrfpago, itfpago itf, bool totalizar = true)
        {
          if (itf.vrfpago == vrfpago)
            return;

          itf.vrfpago = vrfpago;
          if (!TipDoc.aplicatasacambio)
          {
            itf.vrfpagoex = null;
          }
          CalculoHorizontaItfpago(itf, DocumentFields.ItfpagoFields.Vrfpago, totalizar);
        }

        /// <summary>
        /// The local amount is zeroed and then derived from the foreign amount by
        /// CalculoHorizontaItfpago in proportion to the document totals.
        /// </summary>
        public void setVrfpagoEx(decimal valor, itfpago itf, bool totalizar = true)
        {
          itf.vrfpagoex = valor;
          itf.vrfpago = 0;
          CalculoHorizontaItfpago(itf, DocumentFields.ItfpagoFields.Vrfpagoex, totalizar);
        }

        /// <summary>
        /// Sets the financial discount percent. Passing Ninguno lets the horizontal calculation
        /// recompute vrdtocond from it.
        /// </summary>
        public void setPdtocond(decimal valor, itfpago itf, bool totalizar = true)
        {
          itf.pdtocond = valor;
          CalculoHorizontaItfpago(itf, DocumentFields.ItfpagoFields.Ninguno, totalizar);
        }

        public void SetVoucherItfpago(string numvoucher, itfpago itf)
        {
          itf.voucher = numvoucher;
        }

        public void SetDocAfectaItfpago(int docrelaID, string cuotadocr, itfpago itf)
        {
        }

        public void SetTerceroItfpago(tercero terce, itfpago itf)
        {
        }

        /// <summary>
        /// Replaces every payment line with those implied by the client and tipodoc. The tipodoc
        /// form wins when forfpago is set, and the client's condition wins otherwise. A null client
        /// leaves the lines unchanged.
        /// </summary>
        public void SetCondicionPagoCliente(tercero ter, bool TenerEncuentaFpagoCliente = true)
        {
          // Eliminar las formas que ya no apliquen
          if (ter == null)
            return;
          // Every existing line is removed first, and each removal recalculates the totals.
          if (Itfpagos != null && Itfpagos.Any())
          {
            foreach (itfpago itfpago in Itfpagos.ToList())
            {
              RemoveItfpago(itfpago);
            }
          }

          // The client's condition counts only when TenerEncuentaFpagoCliente is true, which lets
          // callers fall back to the tipodoc form alone.
          bool hayFpagoTipodoc = !string.IsNullOrEmpty(TipDoc.fpagoID);
          bool hayCodigoCondiPagoCliente = !string.IsNullOrEmpty(ter.condipagoID) && TenerEncuentaFpagoCliente;
          condipago condip = null;
          if (hayCodigoCondiPagoCliente)
          {
            condip = UOW.GetRepository<condipago>().Get(cd => cd.codigo.Equals(ter.condipagoID));
            UOW.GetRepository<condipago>().Detach(condip);
          }

          if (!hayFpagoTipodoc && !hayCodigoCondiPagoCliente)
            return;
          if (hayFpagoTipodoc && !hayCodigoCondiPagoCliente)
          {
            // With only the tipodoc form, the term is taken from the client record when one exists
            // for the tercero id, and is 0 otherwise.
            int plazoFpago = 0;
            var clienteTer = UOW.GetRepository<cliente>().GetById<string>(ter.id);
            if (clienteTer != null) plazoFpago = clienteTer.plazo;
            EstablecerFormadepagoTipodoc(plazoFpago);
          }
          else if (!hayFpagoTipodoc && hayCodigoCondiPagoCliente)
          {
            EstablecerFormadepagoCondicionPago(condip);
          }
          else if (hayFpagoTipodoc && hayCodigoCondiPagoCliente)
          {
            // When the tipodoc form prevails, the condition's term is reused only if the condition
            // names the same form. A condition with another form gives a zero-day term.
            if (TipDoc.forfpago)//true prevalecer fpago tipodoc
            {
              int plazoFpago = condip.fpagoID == TipDoc.fpagoID ? condip.plazo : 0;
              EstablecerFormadepagoTipodoc(plazoFpago);
            }
            else
            {
              EstablecerFormadepagoCondicionPago(condip);
            }
          }
        }

        /// <summary>
        /// Unlike SetCondicionPagoCliente this removes no lines. It acts only when there are no
        /// lines or the tercero has a non-null condition code, so a condition can add a line beside
        /// existing ones.
        /// </summary>
        public void SetCondicionPagoTercero(tercero ter, bool TenerEncuentaCondiPagoTercero = true)
        {
          if (ter == null)
            return;
          string condipagoID = ter.condipagoID;
          // A non-null but empty condipagoID passes this test, but hayCodigoCondiPagoTercero is
          // then false, so only the tipodoc form can apply.
          if (Itfpagos.Count() == 0 || condipagoID != null)
          {
            bool hayFpagoTipodoc = !string.IsNullOrEmpty(TipDoc.fpagoID);
            bool hayCodigoCondiPagoTercero = !string.IsNullOrEmpty(condipagoID) && TenerEncuentaCondiPagoTercero;
            condipago condip = null;
            if (hayCodigoCondiPagoTercero)
            {
              condip = UOW.GetRepository<condipago>().GetById<string>(condipagoID);
            }

            if (!hayFpagoTipodoc && !hayCodigoCondiPagoTercero)
              return;
            if (hayFpagoTipodoc && !hayCodigoCondiPagoTercero)
            {
              var plazoFpago = 0;
              EstablecerFormadepagoTipodoc(plazoFpago);
            }
            else if (!hayFpagoTipodoc && hayCodigoCondiPagoTercero)
            {
              EstablecerFormadepagoCondicionPago(condip);
            }
            else if (hayFpagoTipodoc && hayCodigoCondiPagoTercero)
            {
              if (TipDoc.forfpago == true)//true prevalecer fpago tipodoc
              {
                int plazoFpago = condip.fpagoID == TipDoc.fpagoID ? condip.plazo : 0;
                EstablecerFormadepagoTipodoc(plazoFpago);
              }
              else
              {
                EstablecerFormadepagoCondicionPago(condip);
              }
            }
          }
        }

        /// <summary>
        /// Adds the tipodoc's default form with the given term. A missing form, or one that is not
        /// applicable, adds nothing.
        /// </summary>
        private void EstablecerFormadepagoTipodoc(int plazo)
        {
          fpago FpagoPredet = UOW.GetRepository<fpago>().GetById<string>(TipDoc.fpagoID);
          if (FpagoPredet != null)
          {
            if (!FpagoIsApplicable(TipDoc, FpagoPredet))
              return;
            // Forms that are not accounts receivable are due at once, so their term is forced to 0
            // whatever the caller passed.
            if (!FpagoPredet.escuentaporcobrar)
            {
              plazo = 0;
            }
            itfpago itfp = AddItfpago(FpagoPredet, 0);
            SetPlazofpago(plazo, itfp);
          }
        }

        private void EstablecerFormadepagoCondicionPago(condipago condip)
        {
          AddItfpago(condip, 0);
        }

        /// <summary>
        /// For POS invoices, POS quotations, POS orders and sales returns, ensures a payment line
        /// covers the document total. The guard flag stops each step from recalculating totals
        /// until the end.
        /// </summary>
        protected void SetFormadePagoPredeterminada()
        {
          if (TipDoc.clasedoc == ClasesComprobante.FacturaPOS.Codigo ||
              TipDoc.clasedoc == ClasesComprobante.CotizacionPOS.Codigo ||
              TipDoc.clasedoc == ClasesComprobante.PedidoPOS.Codigo ||
              TipDoc.clasedoc == ClasesComprobante.DevolucionesEnVenta.Codigo)
          {
            itfpago itfp = null;
            try
            {
              IsProcessingAdjustmentPayment = true;

              if (Itfpagos.Count() == 0)
              {
                // Fallback chain when the tipodoc has no form: the first POS cash form, then any
                // POS form, then any form at all. A ValidationException is thrown if none exists.
                fpago fpagoPredet = null;
                if (!string.IsNullOrEmpty(TipDoc.fpagoID))
                {
                  fpagoPredet = UOW.GetRepository<fpago>().GetById<string>(TipDoc.fpagoID);
                }
                else
                {
                  fpagoPredet = UOW.GetRepository<fpago>().Get(f => f.enfapos == true && f.tipopago == (int)TipoPago.Efectivo);
                  if (fpagoPredet == null)
                  {
                    fpagoPredet = UOW.GetRepository<fpago>().Get(f => f.enfapos == true);
                  }
                  if (fpagoPredet == null)
                  {
                    fpagoPredet = UOW.GetRepository<fpago>().GetQuery().FirstOrDefault();
                  }
                  if (fpagoPredet == null)
                  {
                    throw new ValidationException("No se ha parametrizado una forma de pago");
                  }
                }
                if (FpagoIsApplicable(TipDoc, fpagoPredet))
                {
                  itfp = CreateItfpago(fpagoPredet, Documento.vrtotal);
                  AddItfpago(itfp);
                }
              }
              else if (Itfpagos.Count() == 1)
              {
                // A single existing line takes the document total directly. No horizontal
                // calculation runs, so its discount and due date are left as they are.
                itfp = Itfpagos.Single();
                itfp.vrfpago = Documento.vrtotal;
              }
            }
            catch (Exception)
            {
              throw;
            }
            finally
            {
              IsProcessingAdjustmentPayment = false;
            }
          }
        }

        public static bool FpagoIsApplicable(tipodoc TipDoc, fpago fp)
        {
          bool fpagoSeleccionable = true;
          return fpagoSeleccionable;
        }

        /// <summary>
        /// Sum of local payment amounts, 0 when there are no lines.
        /// </summary>
        public decimal TotalVrfpago
        {
          get
          {
            if (this.Itfpagos == null) return decimal.Zero;
            return
                Itfpagos
                .Select(dif => dif)
                .Sum(dif => dif.vrfpago);
          }
        }

        /// <summary>
        /// Amount still unpaid, set by CalcularDiferenciaVrfpago. The setter is protected and
        /// raises PropertyChanged so bound views refresh.
        /// </summary>
        private decimal _DiferenciaVrfpago;
        public decimal DiferenciaVrfpago
        {
          get { return _DiferenciaVrfpago; }
          protected set
          {
            _DiferenciaVrfpago = value;
            OnPropertyChanged("DiferenciaVrfpago");
          }
        }

        public decimal TotalVrfpagoEx
        {
          get
          {
            if (Itfpagos == null) return decimal.Zero;
            return
                Itfpagos
                .Sum(dif => dif.vrfpagoex.GetValueOrDefault());
          }
        }

        private decimal _DiferenciaVrfpagoEx;
        public decimal DiferenciaVrfpagoEx
        {
          get { return _DiferenciaVrfpagoEx; }
          protected set
          {
            _DiferenciaVrfpagoEx = value;
            OnPropertyChanged("DiferenciaVrfpagoEx");
          }
        }

        /// <summary>
        /// When true, both differences are held at 0 instead of being computed from the totals.
        /// </summary>
        public bool NoCalcularDiferenciaFpago { get; set; }

        /// <summary>
        /// Differences are document total minus payments: a total of 100,000 with 60,000 paid
        /// leaves 40,000, and the foreign difference works the same way with the foreign totals.
        /// </summary>
        protected void CalcularDiferenciaVrfpago()
        {
          if (NoCalcularDiferenciaFpago)
          {
            DiferenciaVrfpago = 0;
            DiferenciaVrfpagoEx = 0;
          }
          else
          {
            DiferenciaVrfpago = Documento.vrtotal - TotalVrfpago;
            DiferenciaVrfpagoEx = Documento.vrtotalextranjero - TotalVrfpagoEx;
          }
        }

        /// <summary>
        /// Checks one payment line and throws ValidationException on the first problem. A zero or
        /// negative amount is rejected only when the document total is positive.
        /// </summary>
        public void ValidarItFpago(itfpago itfpago)
        {
          if (itfpago.fpago == null)
          {
            throw new ValidationException("Se debe especificar una forma de pago");
          }
          if (this.Documento.vrtotal > 0 && itfpago.vrfpago <= 0)
          {
            throw new ValidationException("El valor no puede ser cero");
          }

          // For cheques the cheque's value is synced to the line amount before the number and bank
          // are checked. Only cash receipts and sales invoices demand a cheque when none is
          // linked.
          switch ((TipoPago?)itfpago.fpago.tipopago)
          {
            case TipoPago.Cheque:
              if (itfpago.cheque != null)
              {
                itfpago.cheque.valor = itfpago.vrfpago;

                if (string.IsNullOrEmpty(itfpago.cheque.chequenum))
                {
                  throw new ValidationException("El cheque debe tener un número");
                }
                if (itfpago.cheque.banco == null)
                {
                  throw new ValidationException("Debe especificar un banco");
                }
              }
              else if (InfoClaseDoc.EsReciboDeCaja || InfoClaseDoc.EsFacturaDeVenta)
              {
                throw new ValidationException("Debe especificar un cheque porque la forma de pago es cheque");
              }
              break;
            // Bank transfers need a bank, an external reference and a date no later than today.
            case TipoPago.TransaccionBancaria:
              if (itfpago.bancotransacbancariaID == null)
              {
                throw new ValidationException("Debe especificar un banco para la transacción bancaria");
              }
              if (string.IsNullOrEmpty(itfpago.voucher))
              {
                throw new ValidationException("Debe especificar la referencia externa para la transacción bancaria");
              }
              if (itfpago.fechatransacbancaria > DateTime.Now.Date)
              {
                throw new ValidationException("La fecha de transacción bancaria no puede ser mayor al dia de hoy");
              }
              break;
          }
        }

        /// <summary>
        /// Per-line recalculation driven by which field changed: rounding for POS classes, the
        /// local amount from the foreign one, due date from term or term from due date, then the
        /// financial discount. Totals follow when totalizar is true.
        /// </summary>
        public void CalculoHorizontaItfpago(itfpago itf, DocumentFields.ItfpagoFields campoDeEntrada = DocumentFields.ItfpagoFields.Ninguno, bool totalizar = true)
        {

          // Cash rounding runs only when an amount was typed on a POS invoice, quotation or order.
          // The finally block clears IsProcessingAdjustmentPayment even if the rounding throws.
          if (campoDeEntrada == DocumentFields.ItfpagoFields.Vrfpago
                && new string[] { ClasesComprobante.FacturaPOS.Codigo, ClasesComprobante.CotizacionPOS.Codigo, ClasesComprobante.PedidoPOS.Codigo }.Contains(TipDoc.clasedoc))
          {
            try
            {
              AplicarRedondeoFpagoEfectivo();
            }
            catch (Exception)
            {
              throw;
            }
            finally
            {
              IsProcessingAdjustmentPayment = false;
            }
          }

          // The local amount follows the document's local-to-foreign ratio: a total of 400,000
          // local and 100 foreign makes 25 foreign worth 100,000 local. With a zero foreign total
          // it is 0.
          if (campoDeEntrada == DocumentFields.ItfpagoFields.Vrfpagoex)
            itf.vrfpago = Documento.vrtotalextranjero != 0 ? Documento.vrtotal * itf.vrfpagoex.GetValueOrDefault() / Documento.vrtotalextranjero : 0;

          // A zero-day term is due on the document date itself; other terms count from
          // FechaInicioParaVencimiento, which can be the delivery or receive date.
          if (campoDeEntrada == DocumentFields.ItfpagoFields.Plazo)
          {
            itf.fechaven = itf.plazo == 0 ? Documento.fecha : CalcularFechaVen(itf.plazo, FechaInicioParaVencimiento);
          }

          // The term resets to 0 first and is recomputed only when both dates exist, so clearing
          // the due date leaves a zero term.
          if (campoDeEntrada == DocumentFields.ItfpagoFields.Fechaven)
          {
            itf.plazo = 0;
            if (itf.fechaven.HasValue && FechaInicioParaVencimiento.HasValue)
            {
              itf.plazo = CalcularPlazo(itf.fechaven.Value, FechaInicioParaVencimiento.Value);
            }
          }

          // The discount base follows the company setting: document total or subtotal. Other
          // setting values leave the base at 0, so the discount is 0.
          if (campoDeEntrada != DocumentFields.ItfpagoFields.Pdtocond)
          {
            TipoCalcDtoFin tipocalcdtofin = (TipoCalcDtoFin)Empresa.tipocalcdtofin;
            decimal vrCalcularDtoRecargo = 0;
            switch (tipocalcdtofin)
            {
              case TipoCalcDtoFin.DtoFinTotal:
                vrCalcularDtoRecargo = Documento.vrtotal;
                break;
              case TipoCalcDtoFin.DtoFinBase:
                vrCalcularDtoRecargo = Documento.vrsubtotal;
                break;
            }

            // Documents that use an exchange rate get no financial discount on payment lines.
            if (TipDoc.aplicatasacambio)
            {
              itf.vrdtocond = 0;
            }
            else
            {
              itf.vrdtocond = CalcDtoFinanciero(vrCalcularDtoRecargo, itf.pdtocond);
            }
          }

          if (totalizar)
          {
            CalculoVerticalItfpago();
          }
        }

        public bool IsProcessingAdjustmentPayment { get; set; }

        /// <summary>
        /// Skipped while an adjustment is in progress; the method that set the flag is expected to
        /// total afterwards. Otherwise it recomputes the differences and raises
        /// TotalItfpagosChanged.
        /// </summary>
        public void CalculoVerticalItfpago()
        {
          if (IsProcessingAdjustmentPayment) { return; }

          CalcularDiferenciaVrfpago();
          OnTotalItfpagosChanged();
        }

        public event Action<decimal> ValorFpagoCambia;
        public virtual void OnValorFpagoCambia(decimal e)
        {
          if (ValorFpagoCambia != null)
          {
            ValorFpagoCambia(e);
          }
        }

        /// <summary>
        /// Recomputes every due date from its stored term without totalling each line, then totals
        /// once.
        /// </summary>
        public void RecalcularFechaVencimientoTodo()
        {
          foreach (itfpago itf in Itfpagos)
          {
            CalculoHorizontaItfpago(itf, DocumentFields.ItfpagoFields.Plazo, false);
          }

          CalculoVerticalItfpago();
        }

        /// <summary>
        /// With exactly one payment line, that line takes the whole document total. Exchange-rate
        /// documents copy both totals directly, while the others go through SetVrfpago and its
        /// recalculation.
        /// </summary>
        public virtual void RecalcItfFpago()
        {
          if (Itfpagos.Count() == 1)
          {
            itfpago itf = Itfpagos.SingleOrDefault();

            if (TipDoc.aplicatasacambio)
            {
              itf.vrfpagoex = Documento.vrtotalextranjero;
              itf.vrfpago = Documento.vrtotal;
            }
            else
              SetVrfpago(Documento.vrtotal, itf);
          }
        }

        /// <summary>
        /// Adds the term to the start date: 15 days from day D gives D plus 15. A null start date
        /// gives null.
        /// </summary>
        public static DateTime? CalcularFechaVen(int diasplazo, DateTime? fechainicio)
        {
          DateTime? fechaven = null;
          if (fechainicio != null) fechaven = ((DateTime)fechainicio).AddDays(diasplazo);
          return fechaven;
        }

        /// <summary>
        /// Whole days between the due date's midnight and the start date: start D and due D plus 30
        /// give 30. A start date with a time of day lowers the count by one.
        /// </summary>
        public static int CalcularPlazo(DateTime fechaven, DateTime fechainicio)
        {
          var ret = fechaven.Date - fechainicio;
          return ret.Days;
        }

        /// <summary>
        /// The discount is the amount scaled by ToPercent of the percent, rounded to two decimals.
        /// </summary>
        public static decimal CalcDtoFinanciero(decimal vrfpago, decimal pdtofin)
        {
          return Math.Round(vrfpago * pdtofin.ToPercent(), 2);
        }

        /// <summary>
        /// Lines whose percent is 0 are passed with Pdtocond as the changed field, then totals are
        /// recalculated once for all lines.
        /// </summary>
        public void RecalcDtoFinanciero()
        {
          foreach (itfpago itf in Itfpagos)
          {
            if (itf.pdtocond == 0)
            {
              CalculoHorizontaItfpago(itf, DocumentFields.ItfpagoFields.Pdtocond, false);
            }
          }
          CalculoVerticalItfpago();
        }

        /// <summary>
        /// Adds an accounting line once, linking it to the document and assigning orden as max plus
        /// one when it is 0. Bulk imports skip both the DetailChanged event and totalling so
        /// callers can total once at the end.
        /// </summary>
        public void AddItcontab(itcontab itc, bool totalizar = true, bool isBulkImportOperation = false)
        {
          if (Itcontabs.Contains(itc))
            return;

          if (itc.orden == 0)
          {
            int maxOrden = Itcontabs.Any() ? Itcontabs.Max(its => its.orden) : 0;
            itc.orden = maxOrden + 1;
          }
          itc.documento = Documento;
          Documento.itcontabs.Add(itc);
          ItcontabRep.Add(itc);

          if (!isBulkImportOperation)
            OnDetailChanged(DetailChangeType.Added, itc);
          if (totalizar && !isBulkImportOperation)
          {
            CalculoVerticalItcontab();
          }

        }

        /// <summary>
        /// Removal failures from the repository or collection are rethrown wrapped with a message.
        /// Totals are recalculated only after a successful removal.
        /// </summary>
        public void RemoveItcontab(itcontab itc)
        {
          if (itc == null)
            return;

          try
          {
            ItcontabRep.Remove(itc);
            Documento.itcontabs.Remove(itc);
            OnDetailChanged(DetailChangeType.Removed, itc);
          }
          catch (Exception ex)
          {
            throw new Exception("Error quitando item contable (itcontab) de la colección", ex);
          }
          CalculoVerticalItcontab();
        }

        /// <summary>
        /// Marks the line updated, raises DetailChanged and recalculates totals. A null line is
        /// ignored.
        /// </summary>
        public void UpdateItcontab(itcontab itc)
        {
          if (itc == null)
            return;

          try
          {
            ItcontabRep.Update(itc);
            OnDetailChanged(DetailChangeType.Updated, itc);
          }
          catch (Exception ex)
          {
            throw new Exception("Error quitando item contable (itcontab) de la colección", ex);
          }
          CalculoVerticalItcontab();
        }

        /// <summary>
        /// Crea un itcontab.
        /// </summary>
        /// <returns>itcontab</returns>
        public itcontab CrearItcontab(int areadatosID, string cuentaID, string terceroID, int? docAfectaID,
                                      string tdr, string numdocr, string cuota,
                                      decimal debito, decimal credito, decimal @base, bool auto = true, string vendedorID = null)
        {
          // Builds an unattached accounting line. The related document is found first through its
          // receivable balance by docrelaID and cuota, then by tipo and numero.
          itcontab itc = new itcontab();
          itc.cuentaID = cuentaID;
          itc.terceroID = terceroID;
          itc.docrelaID = docAfectaID;
          itc.vendedorID = vendedorID;
          saldoscxc salcarteraxdocrela = null;
          if (docAfectaID!=null)
          {
            salcarteraxdocrela = UOW.GetRepository<saldoscxc>().Get(sc=>sc.docrelaID == docAfectaID & sc.cuota.Equals(cuota));
          }
          if (salcarteraxdocrela != null)
          {
            itc.tdr = salcarteraxdocrela.tipo;
            itc.numdocr = salcarteraxdocrela.numero;
            itc.areadatosID = salcarteraxdocrela.areadatosID;
          }
          else
          {
            // Without a receivable balance the related document must exist locally by tdr and
            // numdocr. Otherwise a ValidationException is thrown and no line is returned.
            var documentoDocRel = DocumentoRep.Get(d => d.tipo.Equals(tdr) & d.numero.Equals(numdocr));

            if (documentoDocRel!=null)
            {
              itc.tdr = documentoDocRel.tipo;
              itc.numdocr = documentoDocRel.numero;
              itc.areadatosID = documentoDocRel.areadatosID;
            }
            else
            {
              throw new ValidationException($"No se encontró el id para el documento: {tdr}-{numdocr} en la base de datos local. Consulte al proveedor del sistema");
            }
          }

          itc.cuotadocr = cuota;
          itc.debito = debito;
          itc.credito = credito;
          itc.@base = @base;
          itc.auto = auto;

          return itc;
        }

        /// <summary>
        /// Splits a signed amount into one side: 150 gives debito 150 and credito 0, while -150
        /// gives debito 0 and credito 150.
        /// </summary>
        public void SetDebitoCredito(decimal valor, itcontab itc)
        {
          decimal debito = valor > 0 ? valor : 0;
          decimal credito = valor < 0 ? Math.Abs(valor) : 0;

          itc.debito = debito;
          itc.credito = credito;
          CalculoHorzItcontab(itc, DocumentFields.ItcontabFields.Ninguno, true);
        }

        public void SetDebito(decimal valor, itcontab itc, bool totalizar = true)
        {
          itc.debito = valor;
          CalculoHorzItcontab(itc, DocumentFields.ItcontabFields.Debito, totalizar);
        }

        public void SetCredito(decimal valor, itcontab itc, bool totalizar = true)
        {
          itc.credito = valor;
          CalculoHorzItcontab(itc, DocumentFields.ItcontabFields.Credito, totalizar);
        }

        /// <summary>
        /// Both local sides are cleared, then a positive foreign value takes the CreditoEx path and
        /// any other value the DebitoEx path, where CalculoHorzItcontab sets the sign of valorex.
        /// </summary>
        public void setValorex(decimal valorext, itcontab itc, bool totalizar = true)
        {
          itc.valorex = valorext;
          itc.debito = 0;
          itc.credito = 0;

          CalculoHorzItcontab(itc, valorext > 0 ? DocumentFields.ItcontabFields.CreditoEx : DocumentFields.ItcontabFields.DebitoEx, totalizar);
        }

        /// <summary>
        /// An extra signed amount outside the lines: CalculoVerticalItcontab adds a positive value
        /// to debits and a negative one to credits.
        /// </summary>
        public void setValorAlterno(decimal valor)
        {
          valorAlterno = valor;
          CalculoVerticalItcontab();
        }

        public void ProcesarCuenta(itcontab itc)
        {
        }

        /// <summary>
        /// Ajusta interáreas el detalle contable cuando hay parámetros de códigos de cuentas interáreas paramétrizadas 
        /// </summary>
        /// <remarks>Genera al final, si hay ajuste que hacer, una suma de créditos o débitos en la cuenta parametrizada.</remarks>
        public void AjusteAutomaticoInterareas()
        {
          try
          {
            // Manual lines (auto false) are grouped by data area and account, and each group with
            // a non-zero debit-minus-credit needs a balancing line.
            var credideb =
                           (from itc in Itcontabs.Where(itc => itc.auto == false)
                            group itc by new
                            {
                              itc.areadatosID,
                              itc.cuentaID
                            } into g
                            let valajuste =
                            g.Select(itc => itc).Sum(itc => itc.debito - itc.credito)
                            where valajuste != 0
                            select new
                            {
                              CodigoCuenta = g.Key.cuentaID,
                              valajuste = valajuste,
                              areadatosID = g.Key.areadatosID
                            }).ToList();

            //crear x cada area paramétrizada de interareas
            List<itcontab> itcontabMaked = new List<itcontab>();
            if (credideb.Any())
            {
              // Nothing is generated when no inter-area balancing account is set in the accounting
              // settings.
              var cuentaInter = ParametrosContables.CtaBalanceoInterad.Value;
              if (cuentaInter != null)
              {
                foreach (var item in credideb)
                {
                  string terceroID = null;
                  // A positive net is balanced with a credit and a negative net with a debit. Area
                  // 2 with debits 100 and credits 30 gets a credit of 70 on the balancing account.
                  if (item.valajuste > 0)
                  {
                    itcontab itc = new itcontab
                    {
                      cuentaID = cuentaInter,
                      terceroID = terceroID,
                      auto = false,
                      credito = Math.Abs(item.valajuste),
                      areadatosID = item.areadatosID
                    };

                    if (string.IsNullOrEmpty(itc.detalle))
                    {
                      // The line detail reuses up to 300 characters of the document remark, or
                      // INTERSEGMENTO when the remark is empty.
                      itc.detalle = !string.IsNullOrEmpty(Documento.observac) ? Documento.observac.ToString().Substring(0, Math.Min(300, Documento.observac.Length)) : "INTERSEGMENTO";
                    }
                    itcontabMaked.Add(itc);
                  }
                  else
                  {
                    itcontab itc = new itcontab
                    {
                      cuentaID = cuentaInter,
                      terceroID = terceroID,
                      auto = false,
                      debito = Math.Abs(item.valajuste),
                      areadatosID = item.areadatosID
                    };
                    if (string.IsNullOrEmpty(itc.detalle))
                    {
                      itc.detalle = !string.IsNullOrEmpty(Documento.observac) ? Documento.observac.ToString().Substring(0, Math.Min(300, Documento.observac.Length)) : "INTERSEGMENTO";
                    }
                    itcontabMaked.Add(itc);
                  }

                }
                // Balancing lines are added in data-area order, each one getting the next orden
                // and recalculating totals.
                foreach (var temp in itcontabMaked.OrderBy(t => t.areadatosID).ToList())
                {
                  AddItcontab(temp, true, false);
                }
              }
            }
          }
          catch (Exception e)
          {
            throw new Exception("Error haciendo ajuste interáreas automatico", e);
          }
        }

        /// <summary>
        /// A payment to a receivable balance is posted with the opposite sign: paying 400 becomes a
        /// credit of 400. The detail text describes the settled document.
        /// </summary>
        public void SetDebitoCreditoSaldoCartera(decimal valor, SaldosCXCPTer_Result saldo, itcontab itc)
        {
          SetDebitoCredito(-valor, itc);
          itc.detalle = DetalleDocRelaPago(saldo.tipo, saldo.numero, saldo.numexterno, saldo.cuota, saldo.fechadoc, valor, saldo.saldo);
        }

        private string DetalleDocRelaPago(string tipo, string numero, string numexterno, string cuota, DateTime fecha, decimal ValorPagoReal, decimal Saldo)
        {
          numexterno = string.Empty;
          // A partial payment appends the remaining balance: balance 1,000 with 400 paid adds "
          // SALDO $600"; a payment equal to the absolute balance adds nothing.
          string diferenciaEnPago = ValorPagoReal == Math.Abs(Saldo) ? "" : " SALDO " + (Saldo - ValorPagoReal).ToString("$#,0.##");
          return
            DescripAfectaPago(ValorPagoReal, Saldo) +
            $"DOC# {tipo + "-" + numero} {numexterno} {diferenciaEnPago}  CUOTA# {cuota}. {fecha.ToString("dd-MMM-yyyy")}";
        }

        /// <summary>
        /// CANCELA when the payment equals the absolute balance, ABONA when it is smaller, and no
        /// prefix when it is larger.
        /// </summary>
        private string DescripAfectaPago(decimal ValorPagoReal, decimal Saldo)
        {
          if (ValorPagoReal == Math.Abs(Saldo))
            return "CANCELA ";
          if (ValorPagoReal < Math.Abs(Saldo))
            return "ABONA ";
          return string.Empty;
        }

        /// <summary>
        /// Normalises one accounting line for the field that changed and, when totalizar is true,
        /// recalculates the totals.
        /// </summary>
        public void CalculoHorzItcontab(itcontab itc, DocumentFields.ItcontabFields campoDeEntrada = DocumentFields.ItcontabFields.Ninguno, bool totalizar = true)
        {
          decimal tasaconvertir = 0;
          if (campoDeEntrada == DocumentFields.ItcontabFields.CreditoEx)
          {
            // CreditoEx makes the foreign value positive and DebitoEx makes it negative before the
            // local side is derived from it.
            if ((itc.valorex < 0 & itc.valorex != null))
            {
              itc.valorex = -itc.valorex;
            }
            itc.debito = Math.Round(itc.valorex.GetValueOrDefault(0) * tasaconvertir, 2);
            itc.credito = 0;
          }
          if (campoDeEntrada == DocumentFields.ItcontabFields.DebitoEx)
          {
            if ((itc.valorex > 0 & itc.valorex != null))
            {
              itc.valorex = -itc.valorex;
            }
            itc.credito = Math.Abs(Math.Round(itc.valorex.GetValueOrDefault(0) * tasaconvertir, 2));
            itc.debito = 0;
          }

          // A debit entry is stored as a positive number and, when not zero, clears the credit:
          // debito -50 becomes 50 with credito 0.
          if (campoDeEntrada == DocumentFields.ItcontabFields.Debito)
          {
            if (itc.debito < 0)
            {
              itc.debito = -itc.debito;
            }

            if (itc.debito != 0)
            {
              itc.credito = 0;
            }
          }

          // Credits follow the same rule: the value is made positive and, when not zero, clears
          // the debit.
          if (campoDeEntrada == DocumentFields.ItcontabFields.Credito)
          {
            if (itc.credito < 0)
            {
              itc.credito = -itc.credito;
            }

            if (itc.credito != 0)
            {
              itc.debito = 0;
            }
          }

          if (totalizar)
          {
            CalculoVerticalItcontab();
          }
        }

        /// <summary>
        /// Métodos que actualiza todos los totales en itcontabs.
        /// </summary>
        /// <param name="notificarTotalChanged">Ignorar esta notificación para hacer los cálculos que así se quieran sin notificar el cambio del total.</param>
        /// <remarks>notificarTotalChanged dejar predeterminado.</remarks>
        public void CalculoVerticalItcontab(bool notificarTotalChanged = true)
        {
          decimal totalDebito = 0;
          decimal totalCredito = 0;

          bool CambioTotales = false;

          // The foreign difference restarts at 0 and sums valorex only for documents that use an
          // exchange rate.
          DiferenciaContabEx = 0;

          foreach (itcontab itcontabLoop in Itcontabs)
          {
            if (itcontabLoop.valorex.HasValue && itcontabLoop.valorex != 0 && TipDoc.aplicatasacambio)
            {
              DiferenciaContabEx += itcontabLoop.valorex.GetValueOrDefault();
            }

            totalDebito +=
                itcontabLoop.debito;
            totalCredito +=
                itcontabLoop.credito;
          }

          // valorAlterno is added to the debit total when positive and to the credit total when
          // negative, as if it were another line.
          if (valorAlterno != null)
          {
            totalDebito += (decimal)valorAlterno > 0 ? (decimal)valorAlterno : 0;
            totalCredito += (decimal)valorAlterno < 0 ? -(decimal)valorAlterno : 0;
          }

          // Totals are rounded to two decimals before they are compared, so fractions below a cent
          // do not affect the result.
          totalDebito = Math.Round(totalDebito, 2);
          totalCredito = Math.Round(totalCredito, 2);

          DiferenciaContab = totalDebito - totalCredito;

          if (DiferenciaContab == 0)
          {
            MensajeEstadoContab = "Sumas iguales";

            // CambioTotales becomes true only when TotalContab or TipoDiferencia will change. It
            // gates TotalContabChanged at the end so listeners hear only real changes.
            if (TotalContab != totalDebito || TipoDiferencia != TipoDiferenciaContable.SumasIguales)
            {
              CambioTotales = true;
            }

            //Negativo ahora el valor negativo se representa con el campo "TipoDiferencia"
            TotalContab = totalDebito;
            TipoDiferencia = TipoDiferenciaContable.SumasIguales;
          }
          else if (DiferenciaContab > 0)
          {
            MensajeEstadoContab = "Total (DB)";

            if (TotalContab != Math.Abs(DiferenciaContab) || TipoDiferencia != TipoDiferenciaContable.TotalDebito)
            {
              CambioTotales = true;
            }

            TotalContab = Math.Abs(DiferenciaContab);
            TipoDiferencia = TipoDiferenciaContable.TotalDebito;

          }
          else if (DiferenciaContab < 0)
          {
            MensajeEstadoContab = "Total (CR)";

            if (TotalContab != Math.Abs(DiferenciaContab) || TipoDiferencia != TipoDiferenciaContable.TotalCredito)
            {
              CambioTotales = true;
            }

            TotalContab = Math.Abs(DiferenciaContab);
            TipoDiferencia = TipoDiferenciaContable.TotalCredito;

          }

          // Lines are grouped by data area, taking only areas other than the document's, or every
          // line for accounting notes. Any group whose debits and credits differ sets
          // HayDiferenciaContabAreaDatos.
          List<IGrouping<int, itcontab>> listDifs =
              (from itc in Itcontabs.Where(itc => itc.areadatosID != Documento.areadatosID || TipDoc.clasedoc == ClasesComprobante.NotaDeContabilidad.Codigo)
               group itc by itc.areadatosID
                   into g
               select g).ToList();
          HayDiferenciaContabAreaDatos = false;
          var result =
              (from it in listDifs
               let subTotalDebito = it.Select(itc => itc.debito).Sum()
               let subTotalCredito = it.Select(itc => itc.credito).Sum()
               let subTotalTemp = subTotalDebito - subTotalCredito
               select new { Dif = it, valor = subTotalTemp }
              ).ToList();

          if (result.Any(t => t.valor != 0))
          {
            HayDiferenciaContabAreaDatos = true;
          }

          // For cash receipts and disbursement vouchers the document total is the absolute net of
          // all lines: debits 500 and credits 200 give 300.
          if (new[] { ClasesComprobante.ReciboDeCaja.Codigo, ClasesComprobante.ComprobanteDeEgreso.Codigo }.Contains(InfoClaseDoc.Codigo))
          {
            Documento.vrtotal = Math.Abs(
                Itcontabs
                    .Select(itc => itc)
                    .Sum(itc => itc.debito - itc.credito)
                );
          }

          // A single payment line follows the document total. ValorFpagoCambia fires only when its
          // amount actually changes.
          if (Itfpagos.Count() == 1)
          {
            itfpago itf = Itfpagos.First();
            if (itf.vrfpago != Documento.vrtotal)
            {
              itf.vrfpago = Documento.vrtotal;
              OnValorFpagoCambia(itf.vrfpago);
            }
          }


          CalcularDiferenciaVrfpago();

          // Listeners are notified only when totals changed and the caller did not pass
          // notificarTotalChanged false.
          if (CambioTotales & notificarTotalChanged)
          {
            OnTotalContabChanged();
          }
        }

        public event EventHandler TotalContabChanged;

        protected virtual void OnTotalContabChanged()
        {
          var handler = TotalContabChanged;
          if (handler != null)
            handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Actualiza el documento en el itcontab de las colecciones menos los itcontabs que ya tienen documento asignado
        /// </summary>
        public void AsignarDocAItcontabs()
        {
          int ordenSiguiente = 0;
          var itcontabsNoGrabados = Itcontabs;

          // orden starts at the current maximum and rises for every line, saved or not. With
          // maximum 3 and three lines, a New line in third position gets 6.
          ordenSiguiente = itcontabsNoGrabados.Any() ? itcontabsNoGrabados.Max(i => i.orden) : 0;

          foreach (itcontab itc in itcontabsNoGrabados)
          {
            ordenSiguiente++;

            RepositoryEntityState repEntityState = ItcontabRep.GetRepositoryEntityState(itc);
            // Only lines still New in the repository are linked to the document and company; saved
            // lines keep their values.
            if (repEntityState == RepositoryEntityState.New)
            {
              itc.documento = Documento;
              itc.empresaID = Documento.empresaID;
              if (ReasignarOrdenIts)
              {
                itc.orden = ordenSiguiente;
              }
            }
          }
        }

        /// <summary>
        /// Actualiza el documento en el itart de las colecciones menos los itarts que ya tienen documento asignado
        /// </summary>
        public void AsignarDocAItems()
        {
          int ordenSiguiente = 0;
          var itartsNoGrabados = Itarts.ToList();

          // Unlike the other AsignarDocA methods, orden advances only for New items whose orden is
          // 0. With maximum 4, the first such item gets 5.
          ordenSiguiente = itartsNoGrabados.Any() ? itartsNoGrabados.Max(i => i.orden) : 0;

          foreach (itart it in itartsNoGrabados)
          {
            RepositoryEntityState repEntityState = ItartRep.GetRepositoryEntityState(it);
            if (repEntityState == RepositoryEntityState.New)
            {
              it.documento = Documento;
              it.empresaID = Documento.empresaID;
              if (ReasignarOrdenIts && it.orden == 0)
              {

                ordenSiguiente = ordenSiguiente + 1;
                it.orden = ordenSiguiente;
              }
            }
          }
        }

        /// <summary>
        /// Actualiza el documento en el itimptorete de las colecciones menos los itimptoretes que ya tienen documento asignado
        /// </summary>
        public void AsignarDocAItImptoRetes()
        {
          int ordenSiguiente = 0;
          var itimptoretesNoGrabados = ItImptoRetes.ToList();

          ordenSiguiente = itimptoretesNoGrabados.Any() ? itimptoretesNoGrabados.Max(i => i.orden) : 0;

          // Numbering advances for every line, so a New line takes its position after the current
          // maximum.
          foreach (itimptorete it in itimptoretesNoGrabados)
          {
            ordenSiguiente = ordenSiguiente + 1;

            RepositoryEntityState repEntityState = ItImptoReteRep.GetRepositoryEntityState(it);
            if (repEntityState == RepositoryEntityState.New)
            {
              it.documento = Documento;
              it.empresaID = Documento.empresaID;

              if (ReasignarOrdenIts)
              {
                it.orden = ordenSiguiente;
              }
            }
          }
        }

        /// <summary>
        /// Actualiza el documento en el itfpagos de las colecciones menos los itfpagos que ya tienen documento asignado
        /// </summary>
        public void AsignarDocAItfpagos()
        {
          int ordenSiguiente = 0;
          var itfpagosNoGrabados = Itfpagos.ToList();

          // Same numbering as accounting lines. In addition, every payment line, saved or new, is
          // set to the document's data area.
          ordenSiguiente = itfpagosNoGrabados.Any() ? itfpagosNoGrabados.Max(i => i.orden) : 0;

          foreach (itfpago itf in itfpagosNoGrabados)
          {
            ordenSiguiente = ordenSiguiente + 1;
            RepositoryEntityState repEntityState = ItfpagoRep.GetRepositoryEntityState(itf);
            if (repEntityState == RepositoryEntityState.New)
            {
              itf.documento = Documento;
              itf.empresaID = Documento.empresaID;

              if (ReasignarOrdenIts)
              {
                itf.orden = ordenSiguiente;
              }
            }
            itf.areadatosID = Documento.areadatosID;
          }
        }

        public event EventHandler<DetailChangedEventArgs> DetailChanged;

        /// <summary>
        /// Raised for payment and accounting line adds and removals and for accounting line
        /// updates, carrying the change type and the entity.
        /// </summary>
        protected void OnDetailChanged(DetailChangeType type, object entity)
        {
          DetailChangedEventArgs e = new DetailChangedEventArgs(type, entity);
          if (DetailChanged != null)
            DetailChanged(this, e);
        }

        public event EventHandler TotalDocChanged;

        protected virtual void OnTotalDocChanged()
        {
          var handler = TotalDocChanged;
          if (handler != null)
            handler(this, EventArgs.Empty);
        }

        public event EventHandler TotalItfpagosChanged;

        protected virtual void OnTotalItfpagosChanged()
        {
          var handler = TotalItfpagosChanged;
          if (handler != null)
            handler(this, EventArgs.Empty);
        }

        #region IDisposable Support
        private bool disposedValue = false; // Para detectar llamadas redundantes

        protected virtual void Dispose(bool disposing)
        {
          if (!disposedValue)
          {
          }
          disposedValue = true;
        }

        public void Dispose()
        {
          Dispose(true);
        }
        #endregion
    }
}
