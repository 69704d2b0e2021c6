using Fennetix.Common.Core;
using Fennetix.Common.Core.Extensions;
using Fennetix.Common.Data.Core;
using Fennetix.Common.Data.Core.Repositories;
using ERP.Constants;
using ERP.Core.Exceptions;
using ERP.Core.Taxes;
using ERP.DAL;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using ERP.Entities.DTO.Accounting;
using ERP.Entities.DTO.Payroll;
using ERP.Entities.DTO.Sales;
using ERP.Entities.DTO.Taxes;
using ERP.Entities.DTO.ThirdParty;
using ERP.Entities.Results;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core
{
    /// <summary>
    /// base para datacrear, inventario y otras aplicaciones que  tengan que crear o editar documentos
    /// </summary>
    public class DocumentBuilderBase : BindableBase, IDisposable
    {
        /// <summary>
        /// Controla que la primer asignacion de consecutivo manual en un documento se actualice con el valor mas alto
        /// </summary>
        public bool ConsecManFirstSelection { get; set; } = true;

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

        protected IRepository<ittran> ItTransRep;

        #region propiedades de fpago
        /// <summary>
        /// El conjunto de Itfpago eliminados temporales, para que al cambiar de Categoria en items, los fpago tmps se recuperen 
        /// </summary>
        public HashSet<itfpago> ItfpagosTmps { get; set; } = new HashSet<itfpago>();

        #endregion propiedades de fpago


        /// <summary>
        /// Reasinga automatica el orden del itarts y itcontabs al añadirlos o quitarlos de la lista y al recuperar el documento
        /// </summary>
        public bool ReasignarOrdenIts { get; set; } = true;

        private bool _IsNewDocument = false;

        private bool _IsLoadingDoc;

        private documento _Documento;

        private tipodoc _Tipdoc;

        private ClaseComprobante _InfoClaseDoc;

        private string _MachineName;

        private empresa _Empresa;

        private IUnitOfWork _UOW;

        public Func<IUnitOfWork> DelegateCreateUoW;

        private ERPContext _OC;

        private Dictionary<string, decimal> _totalesDebito;
        private Dictionary<string, decimal> _totalesCredito;
        private decimal _totalDebito;
        private decimal _totalcredito;
        public InventoryCompanySettings InventoryCompanySett;

        #region constructores

        public DocumentBuilderBase(IUnitOfWork uow, string tipodocID, string machineName, Func<IUnitOfWork> delegateCreateUoW)
        {
            if (uow == null)
                throw new ArgumentNullException("uow");

            if (string.IsNullOrEmpty(tipodocID))
                throw new ArgumentNullException("tipodocID");

            if (string.IsNullOrEmpty(machineName))
                throw new ArgumentNullException("machineName");

            this._UOW = uow;

            this.DelegateCreateUoW = delegateCreateUoW;

            InitializeRepositories();
            InitializeAllCompanySettings();

            this.InitializeDocumentBuilder();
            this._IsNewDocument = true;
            this.ConsecManFirstSelection = true;

            // The unit of work must be the EF implementation. Otherwise the cast throws
            // InvalidCastException.
            this._OC = ((UnitOfWorkEF)uow).DC;
            // Every constructor subscribes to item changes, and Dispose removes the handler.
            // Builders that are not disposed keep receiving events from the shared context.
            this.OC.itart.Local.CollectionChanged += Itarts_Changed;

            if (string.IsNullOrEmpty(machineName))
            {
                machineName = OSUtil.GetComputerName();
            }

            this._MachineName = machineName;

            // A missing tipodoc stops construction before the document is created, so no
            // half-built header is added.
            this._Tipdoc = this.TipodocRep.GetById(tipodocID);

            if (this._Tipdoc == null)
            {
                throw new Exception("No se encontró el tipo de documento en la base de datos para realizar la transacción");
            }

            this._Documento = new documento();
            this._Documento.tipo = this.TipDoc.codigo;
            this._Documento.numero = FormatConsec(Convert.ToInt32(this.TipDoc.consec));
            this._Documento.areadatosID = this.TipDoc.areadatosID;
            this._Documento.empresaID = this.Empresa.id;
            this._Documento.fecha = DateTime.Now.Date;

            // Sales, sales orders and sales quotes start with a delivery date equal to the
            // document date. That date can then drive the due dates.
            if (
                ClasesComprobante.GrupoVentas.Contains(this.TipDoc.clasedoc)
                || ClasesComprobante.GrupoPedidosVenta.Contains(this.TipDoc.clasedoc)
                || ClasesComprobante.GrupoCotizacionVentas.Contains(this.TipDoc.clasedoc))
            {
                _Documento.fechaentrega = _Documento.fecha;
            }

            // The new header is tracked as Added from the start, and Validate and SaveAsync rely
            // on that state.
            this.DocumentoRep.Add(this._Documento);

            this.DefaultValuesForNewDocument();
        }

        public DocumentBuilderBase(IUnitOfWork uow, int documentoID, Func<IUnitOfWork> delegateCreateUoW)
        {
            if (uow == null)
                throw new ArgumentNullException("uow");

            this._UOW = uow;
            this.DelegateCreateUoW = delegateCreateUoW;

            InitializeRepositories();
            InitializeAllCompanySettings();

            this.InitializeDocumentBuilder();
            this._IsNewDocument = false;
            this.ConsecManFirstSelection = false;

            this._OC = ((UnitOfWorkEF)uow).DC;
            this.OC.itart.Local.CollectionChanged += Itarts_Changed;

            if (string.IsNullOrEmpty(this._MachineName))
            {
                this._MachineName = OSUtil.GetComputerName();
            }

            //Se hace carga
            this._Documento = this.DocumentoRep.GetWithDetails(documentoID, true, true, true, true, true, true, false, false, false, false, true, false, false, true);

            // An id with no matching document throws instead of leaving the builder without a
            // document.
            if (this._Documento == null)
                throw new ArgumentException($"Documento no encontrado id:'{documentoID}'", "documentoID");

            this._Tipdoc = this.TipodocRep.GetById(this._Documento.tipo);
        }

        public DocumentBuilderBase(IUnitOfWork uow, documento doc, Func<IUnitOfWork> delegateCreateUoW)
        {
            if (doc == null)
                throw new ArgumentNullException("doc");

            if (uow == null)
                throw new ArgumentNullException("uow");

            this._UOW = uow;
            this.DelegateCreateUoW = delegateCreateUoW;

            this._OC = ((UnitOfWorkEF)uow).DC;
            this.OC.itart.Local.CollectionChanged += Itarts_Changed;

            if (string.IsNullOrEmpty(this._MachineName))
            {
                this._MachineName = OSUtil.GetComputerName();
            }

            InitializeRepositories();
            InitializeAllCompanySettings();

            this.InitializeDocumentBuilder();

            //Se hace carga
            this._Documento = doc;

            // A detached document is attached as Added, so it is inserted on save. An already
            // tracked one keeps its state.
            if (this.DocumentoRep.GetRepositoryEntityState(doc) == RepositoryEntityState.Detached)
            {
                this.DocumentoRep.Add(doc);
            }

            this._Tipdoc = this.TipodocRep.GetById(this._Documento.tipo);

            this._IsNewDocument = this.DocumentoRep.GetRepositoryEntityState(doc) == RepositoryEntityState.Added;

            // Defaults (cost center) are applied only to new documents that have not gone through
            // a save yet, as shown by an empty logfecreo.
            if (this._IsNewDocument)
            {
                if (this._Documento.logfecreo == null)
                {
                    this.DefaultValuesForNewDocument();
                }
            }
        }

        public DocumentBuilderBase(IUnitOfWork uow, string serializedDocument) : this(uow, DocumentBuilderSerialization.DeSerializeDocumentBuilder(serializedDocument))
        {
        }

        public DocumentBuilderBase(IUnitOfWork uow, DocumentBuilderElements elements)
        {
            this._UOW = uow;

            this._OC = ((UnitOfWorkEF)uow).DC;
            this.OC.itart.Local.CollectionChanged += Itarts_Changed;

            if (string.IsNullOrEmpty(this._MachineName))
            {
                this._MachineName = OSUtil.GetComputerName();
            }

            InitializeRepositories();
            InitializeAllCompanySettings();
            this.InitializeDocumentBuilder();

            LoadFromDocumentBuilderElements(elements);
        }

        #endregion constructores

        #region propiedades

        public Guid? DocumentTempID { get; set; }

        public DateTime? DocumentTempDate { get; set; }

        public int DocumentTempVersion { get; set; } = 0;

        /// <summary>
        /// Indica el documento que se va a grabar tiene un id diferente al original.
        /// Esto ocurre cuando se copia algun documnento
        /// </summary>
        public bool IsNewDocument
        {
            get { return this._IsNewDocument; }
        }

        /// <summary>
        /// Indica si el build esta en proceso de carga de un documento
        /// </summary>
        public bool IsLoadingDoc
        {
            get { return this._IsLoadingDoc; }
        }

        public documento Documento
        {
            get { return this._Documento; }
        }

        public tipodoc TipDoc
        {
            get { return this._Tipdoc; }
        }

        /// <summary>
        /// Clase del documento que se esta creando
        /// </summary>
        public ClaseComprobante InfoClaseDoc
        {
            get
            {
                if (this._InfoClaseDoc == null)
                    this._InfoClaseDoc = ClasesComprobante.Coleccion[this.TipDoc.clasedoc];

                return this._InfoClaseDoc;
            }
        }

        public string MachineName
        {
            get { return this._MachineName; }
        }

        public empresa Empresa
        {
            get { return this._Empresa; }
        }

        public IEnumerable<itcontab> Itcontabs
        {
            get
            {
                return this.Documento.itcontabs.AsEnumerable();
            }
        }

        public IEnumerable<itart> Itarts
        {
            get
            {
                return this.Documento.itarts.AsEnumerable();
            }
        }

        public IEnumerable<itimptorete> ItImptoRetes
        {
            get
            {
                return this.Documento.itimptoretes.AsEnumerable();
            }
        }

        public IEnumerable<itfpago> Itfpagos
        {
            get
            {
                return this.Documento.itfpagos.AsEnumerable();
            }
        }

        public IEnumerable<itartimpto> ItartImptos
        {
            get
            {
                return this.Documento.itartimptos.AsEnumerable();
            }
        }

        public IUnitOfWork UOW
        {
            get { return this._UOW; }
        }

        public ERPContext OC
        {
            get
            {
                return this._OC;
            }
        }

        public UnitOfWorkEF UoWEF
        {
            get { return (UnitOfWorkEF)this.UOW; }
        }

        public IEnumerable<ittran> ItTrans
        {
            get
            {
                return this.Documento.ittrans.AsEnumerable();
            }
        }

        /// <summary>
        /// Obtiene o establece el nuevo itart en proceso de adicionar
        /// </summary>
        public itart CurrentNewItart { get; set; }

        public itfpago CurrentNewItfpago { get; set; }

        /// <summary>
        /// Totales de debito por cada area, donde:
        /// llave: debit_areaId
        /// valor: total debito
        /// </summary>
        public Dictionary<string, decimal> TotalesDebito
        {
            get
            {
                if (this._totalesDebito == null)
                {
                    this._totalesDebito = new Dictionary<string, decimal>();
                }

                return this._totalesDebito;
            }
        }

        /// <summary>
        /// Totales de credito por cada area, donde:
        /// llave: credit_areaId
        /// valor: total credito
        /// </summary>
        public Dictionary<string, decimal> TotalesCredito
        {
            get
            {
                if (this._totalesCredito == null)
                {
                    this._totalesCredito = new Dictionary<string, decimal>();
                }

                return this._totalesCredito;
            }
        }

        public decimal TotalDebito
        {
            get
            {
                return this._totalDebito;
            }
            set
            {
                if (value != this._totalDebito)
                {
                    this._totalDebito = value;
                }
            }
        }

        public decimal TotalCredito
        {
            get
            {
                return this._totalcredito;
            }
            set
            {
                if (value != this._totalcredito)
                {
                    this._totalcredito = value;
                }
            }
        }

        /// <summary>
        /// Diferencia entre totales debito y credito
        /// </summary>
        public decimal DiferenciaContab
        {
            get
            {
                return this.Documento.vrdifcontabmanual;
            }
            set
            {
                if (value != this.Documento.vrdifcontabmanual)
                {
                    this.Documento.vrdifcontabmanual = value;
                }
            }
        }

        public decimal DiferenciaContabEx { get; set; }

        /// <summary>
        /// Diferencia contable entre cuenta y cta contrap. 
        /// </summary>
        public TipoDiferenciaContable TipoDiferencia { get; set; }

        /// <summary>
        /// Indica el total contable en el caso de que haga falta llave o se cuadre en cero
        /// </summary>
        public TipoTotalContable TipoTotalContab { get; set; }

        /// <summary>
        /// Indica si hay diferencia contable por area de datos
        /// </summary>
        public bool HayDiferenciaContabAreaDatos { get; set; }

        /// <summary>
        /// Obtiene un mensaje para indicar el estado contable del documneto
        /// </summary>
        public string MensajeEstadoContab { get; set; }

        /// <summary>
        /// Indica si no se validan los atributos en nal momento de guardar el documento
        /// </summary>
        public bool NoValidarAtributosCuenta { get; set; }

        public decimal TotalContab { get; set; }

        public decimal TotalLocal { get; set; }

        public decimal? valorAlterno { get; set; }
        #endregion propiedades
        #region configuraciones
        public SalesCompanySettings SalesCompanySett { get; set; }
        protected PurchaseCompanySettings ParametrosCompra { get; set; }
        public AccountingCompanySettings ParametrosContables { get; set; }
        public FiscalSettings ParametrosFiscales { get; set; }
        protected AccountsReceivableSettings ParametrosCartera { get; set; }
        protected POSCompanySettings ParametrosPOS { get; set; }
        protected LogisticsDistributionCenterSettings ParametrosCEDI { get; set; }
        public SpecialCompanySettings ParametrosEspeciales { get; set; }
        protected CurrencyCompanySettings ParametrosMoneda { get; set; }
        protected PayRollSettings ParametrosNomina { get; set; }
        protected EnterpriseSettings ParametrosEmpresa { get; set; }
        #endregion configuraciones

        #region inicializadores

        public virtual void InitializeRepositories()
        {
            this.DocumentoRep = (IDocumentoRepository)UOW.GetRepository<documento>();
            this.ItartRep = UOW.GetRepository<itart>();
            this.ItartImptoRep = UOW.GetRepository<itartimpto>();
            this.ItImptoReteRep = this.UOW.GetRepository<itimptorete>();
            this.ItfpagoRep = UOW.GetRepository<itfpago>();
            this.ItcontabRep = UOW.GetRepository<itcontab>();
            this.TipodocRep = UOW.GetRepository<tipodoc>();
            this.ChequeRep = UOW.GetRepository<cheque>();
            this.TareteRep = UOW.GetRepository<tarete>();
            this.TaricaRep = UOW.GetRepository<tarica>();
            this.EmpresaRepo = this.UOW.GetRepository<empresa>();
            this.ItTransRep = ((UnitOfWorkEF)UOW).ItTranRepo;
        }

        public virtual void InitializeDocumentBuilder()
        {
            //Se obtiene la empresa
            if (((UnitOfWorkEF)UOW).DC.empresa.Local.Any())
            {
                // Single throws when the context tracks more than one empresa, so exactly one
                // company per context is assumed.
                this._Empresa = ((UnitOfWorkEF)UOW).DC.empresa.Local.Single();
            }
            else
            {
                this._Empresa = ((UnitOfWorkEF)UOW).EmpresaRepo.GetEmpresaQueryable().Single();
            }

            #region perfil de renta

            List<string> impuestoIds = new List<string>();

            if (!string.IsNullOrEmpty(this.Empresa.tarete_ivaID))
            {
                impuestoIds.Add(this.Empresa.tarete_ivaID);
            }

            if (!string.IsNullOrEmpty(this.Empresa.reteftedescontID))
            {
                impuestoIds.Add(this.Empresa.reteftedescontID);
            }

            if (!string.IsNullOrEmpty(this.Empresa.reteivadescontID))
            {
                impuestoIds.Add(this.Empresa.reteivadescontID);
            }

            List<tarete> tareteDB = new List<tarete>();

            if (impuestoIds.Any())
            {
                tareteDB = this.TareteRep.GetQuery(t => impuestoIds.Contains(t.codigo)).ToList();
            }

            // Missing tax rates stay null. A code that matches more than one rate makes
            // SingleOrDefault throw.
            this.Empresa.tareteiva = tareteDB.SingleOrDefault(t => t.codigo == this.Empresa.tarete_ivaID);
            this.Empresa.reteftedescon = tareteDB.SingleOrDefault(t => t.codigo == this.Empresa.reteftedescontID);
            this.Empresa.reteivadescon = tareteDB.SingleOrDefault(t => t.codigo == this.Empresa.reteivadescontID);

            #endregion

            #region ica

            if (!string.IsNullOrEmpty(this.Empresa.reteicadescontID))
            {
                this.Empresa.reteicadescon = this.TaricaRep.Get(t => t.codigo.Equals(this.Empresa.reteicadescontID));
            }

            #endregion

        }

        public virtual void DefaultValuesForNewDocument()
        {
            //Establecer ccosto
            this.SetCcosto(TipDoc.ccostoID);
        }

        /// <summary>
        /// Se inicializan todos los parametros de la base de datos en lote
        /// </summary>
        protected virtual void InitializeAllCompanySettings()
        {
            //aqui se van a parametros que no sean necesarios tener en los parametros de la aplicacion
            var IdsParamConfigToExclude = new string[0] { };

            //Lista de los Ids de parámetros que no deben de estar hardcodeados y que se van a llamar en su respectiva instancia .
            IdsParamConfigToExclude = new string[1] { "DatosPedidosRedencionAIntegrar" };


            // Excluded parameters are not loaded here, so their settings classes must read them
            // separately.
            var paramConfigDb = UOW.GetRepository<paramconfig>()
                .GetQuery(t => !IdsParamConfigToExclude.Contains(t.id))
                .Select(t => new { id = t.id, valor = t.valor })
                .ToList();

            var listReturn = new Dictionary<string, string>();

            foreach (var paramConfigDbItem in paramConfigDb)
            {
                // Dictionary.Add throws on duplicate parameter ids.
                listReturn.Add(paramConfigDbItem.id, paramConfigDbItem.valor);
            }

            this.ParametrosCompra = new PurchaseCompanySettings(UOW, listReturn, false);
            this.InventoryCompanySett = new InventoryCompanySettings(UOW, listReturn, false);
            this.SalesCompanySett = new SalesCompanySettings(UOW, listReturn, false);
            this.ParametrosContables = new AccountingCompanySettings(UOW, listReturn, false);
            this.ParametrosFiscales = new FiscalSettings(UOW, listReturn, false);
            this.ParametrosCartera = new AccountsReceivableSettings(UOW, listReturn, false);
            this.ParametrosPOS = new POSCompanySettings(UOW, listReturn, false);
            this.ParametrosCEDI = new LogisticsDistributionCenterSettings(UOW, listReturn, false);
            this.ParametrosEspeciales = new SpecialCompanySettings(UOW, listReturn, false);
            this.ParametrosMoneda = new CurrencyCompanySettings(UOW, listReturn, false);
            this.ParametrosNomina = new PayRollSettings(UOW, listReturn, false);
            this.ParametrosEmpresa = new EnterpriseSettings(UOW, listReturn, false);



        }

        /// <summary>
        /// carga un documento en el modo de lectura
        /// </summary>
        /// <param name="documentoID"></param>
        public virtual void LoadDocument(int documentoID)
        {
            //Se hace carga
            this._Documento = DocumentoRep.GetWithDetails(documentoID, true, true, true, true, true, true, false, false, false, false, true, false, false, false);
        }

        /// <summary>
        /// Metodo que se ejecuta cada vez que se targetean o destargean itarts
        /// </summary>
        protected virtual void Itarts_Changed(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }

        #endregion inicializadores

        #region serializacion document builder

        public string Serialize()
        {
            return DocumentBuilderSerialization.SerializeDocumentBuilder(CreateDocumentBuilderElements());
        }

        public virtual DocumentBuilderElements CreateDocumentBuilderElements()
        {
            var elements = new DocumentBuilderElements();

            var doc = new KeyValuePair<documento, RepositoryEntityState>(this.Documento, DocumentoRep.GetRepositoryEntityState(this.Documento));

            var itarts = this.Itarts.Select(i => new KeyValuePair<itart, RepositoryEntityState>(i, ItartRep.GetRepositoryEntityState(i)))
                .Union(ItartRep.GetEntities(RepositoryEntityState.Deleted).Select(i => new KeyValuePair<itart, RepositoryEntityState>(i, RepositoryEntityState.Deleted)))
                .ToArray();

            List<articulo> articulos = null;
            var items = itarts.Where(i => i.Key.articulo != null).Select(i => i.Key.articulo);

            if (this.CurrentNewItart != null)
            {
                items = items.Union(Enumerable.Repeat(this.CurrentNewItart.articulo, 1));
            }

            articulos = items.Distinct().ToList();

            var grupos = articulos.Where(a => a.grupo != null).Select(a => a.grupo)
                    .Distinct().ToList();

            var itfpagos = this.Itfpagos.Select(i => new KeyValuePair<itfpago, RepositoryEntityState>(i, ItfpagoRep.GetRepositoryEntityState(i)))
                .Union(ItfpagoRep.GetEntities(RepositoryEntityState.Deleted).Select(i => new KeyValuePair<itfpago, RepositoryEntityState>(i, RepositoryEntityState.Deleted)))
                .ToArray();

            var itartimptos = this.ItartImptos.Select(i => new KeyValuePair<itartimpto, RepositoryEntityState>(i, ItartImptoRep.GetRepositoryEntityState(i)))
            .Union(ItartImptoRep.GetEntities(RepositoryEntityState.Deleted).Select(i => new KeyValuePair<itartimpto, RepositoryEntityState>(i, RepositoryEntityState.Deleted)))
            .ToArray();

            List<fpago> fpagos = null;
            var fpItems = itfpagos.Where(i => i.Key.fpago != null).Select(i => i.Key.fpago);

            if (this.CurrentNewItfpago?.fpago != null)
            {
                fpItems = fpItems.Union(Enumerable.Repeat(this.CurrentNewItfpago.fpago, 1));
            }

            fpagos = fpItems.Distinct().ToList();

            elements.Document = doc;
            elements.Itarts = itarts;
            elements.Itfpagos = itfpagos;
            elements.Itartimptos = itartimptos;
            elements.CurrentNewItart = this.CurrentNewItart;
            elements.CurrentNewItfpago = this.CurrentNewItfpago;
            elements.Articulos = articulos;
            elements.Fpagos = fpagos;
            elements.Grupos = grupos;
            elements.DocumentTempID = DocumentTempID;
            elements.DocumentTempDate = DocumentTempDate;
            elements.ConsecManFirstSelection = ConsecManFirstSelection;
            elements.MachineName = this.MachineName;
            elements.IsNewDocument = this.IsNewDocument;
            elements.Tipodoc = this.TipDoc;
            elements.Empresa = this.Empresa;
            return elements;
        }

        /// <summary>
        /// Carga en el document builder todos los datos requeridos
        /// para recuperar y volver a trabajar con la interface
        /// </summary>
        protected virtual void LoadFromDocumentBuilderElements(DocumentBuilderElements elements)
        {
            this.DocumentTempID = elements.DocumentTempID;
            this.DocumentTempDate = elements.DocumentTempDate;
            // Each restore raises the temporary version by one, so version N is rebuilt into N +
            // 1.
            this.DocumentTempVersion = elements.DocumentTempVersion + 1;

            this.ConsecManFirstSelection = elements.ConsecManFirstSelection;
            this._IsNewDocument = elements.IsNewDocument;
            this._MachineName = elements.MachineName;

            this._Empresa = elements.Empresa;

            #region se adjuntan los articulos, formasdepago y grupos a la instancia actual del documento builder base
            var artRep = UOW.GetRepository<articulo>();

            // Catalog entities are attached as Unchanged, so reattaching them never writes them
            // back.
            foreach (var a in elements.Articulos)
            {
                artRep.Attach(a, RepositoryEntityState.Unchanged);
            }

            var fpRep = UOW.GetRepository<fpago>();

            foreach (var fp in elements.Fpagos)
            {
                fpRep.Attach(fp, RepositoryEntityState.Unchanged);
            }

            var gruRep = UOW.GetRepository<grupo>();

            foreach (var g in elements.Grupos)
            {
                gruRep.Attach(g, RepositoryEntityState.Unchanged);
            }

            var terceroRep = UOW.GetRepository<tercero>();

            if (elements.Cliente != null)
            {
                terceroRep.Attach(elements.Cliente, RepositoryEntityState.Unchanged);
            }

            if (elements.Vendedor != null)
            {
                terceroRep.Attach(elements.Vendedor, RepositoryEntityState.Unchanged);
            }
            #endregion se adjuntan los articulos, formasdepago y grupos a la instancia actual del documento builder base

            {
                #region instancia del documento
                this._Documento = elements.Document.Key;
                DocumentoRep.Attach(this._Documento, elements.Document.Value);
                this._Tipdoc = elements.Tipodoc;
                this.Documento.tipodoc = this.TipDoc;
                #endregion instancia del documento

                #region items
                foreach (var i in elements.Itarts)
                {
                    ItartRep.Attach(i.Key, i.Value);
                    // Each item's article must be present in Articulos, because the group lookup
                    // below goes through it.
                    i.Key.articulo = elements.Articulos.FirstOrDefault(a => a.codigo == i.Key.articuloID);

                    if (elements.Grupos != null)
                    {
                        i.Key.articulo.grupo = elements.Grupos.FirstOrDefault(g => g.codigo == i.Key.articulo.grupoID);
                    }

                    // Deleted lines are attached so that their deletion is saved, but they are not
                    // put back in the document collections.
                    if (i.Value != RepositoryEntityState.Deleted)
                    {
                        if (!Documento.itarts.Contains(i.Key))
                        {
                            Documento.itarts.Add(i.Key);
                        }
                    }
                }



                if (elements.CurrentNewItart != null)
                {
                    this.CurrentNewItart = elements.CurrentNewItart;
                    this.CurrentNewItart.articulo = elements.Articulos.FirstOrDefault(a => a.codigo == this.CurrentNewItart.articuloID);

                    if (elements.Grupos != null)
                    {
                        this.CurrentNewItart.articulo.grupo = elements.Grupos.FirstOrDefault(g => g.codigo == this.CurrentNewItart.articulo.grupoID);
                    }
                }
                #endregion items

                #region formas de pago
                foreach (var i in elements.Itfpagos)
                {
                    ItfpagoRep.Attach(i.Key, i.Value);
                    i.Key.fpago = elements.Fpagos.FirstOrDefault(fp => fp.codigo == i.Key.fpagoID);

                    if (i.Value != RepositoryEntityState.Deleted)
                    {
                        if (!Documento.itfpagos.Contains(i.Key))
                        {
                            Documento.itfpagos.Add(i.Key);
                        }
                    }
                }

                foreach (var itartimpto in elements.Itartimptos)
                {
                    ItartImptoRep.Attach(itartimpto.Key, itartimpto.Value);

                    if (itartimpto.Value != RepositoryEntityState.Deleted)
                    {
                        if (!Documento.itartimptos.Contains(itartimpto.Key))
                        {
                            Documento.itartimptos.Add(itartimpto.Key);
                        }
                    }
                }

                if (elements.CurrentNewItfpago != null)
                {
                    this.CurrentNewItfpago = elements.CurrentNewItfpago;
                    this.CurrentNewItfpago.fpago = elements.Fpagos.FirstOrDefault(fp => fp.codigo == this.CurrentNewItfpago.fpagoID);
                }
                #endregion formas de pago
            }
        }

        #endregion serializacion document builder

        #region metodos de negocio

        /// <summary>
        /// Establece el numero de documento
        /// </summary>
        /// <param name="num"></param>
        public void SetConsec(int num)
        {
            this.Documento.numero = FormatConsec(num);
        }

        public static string FormatConsec(int num)
        {
            // Document numbers are zero-padded to 10 characters. Example: 57 becomes "0000000057".
            // Longer numbers are kept as they are.
            return num.ToString().PadLeft(10, '0');
        }

        /// <summary>
        /// Establece el campo Observacion del documento
        /// </summary>
        public void SetObservacion(string observacion)
        {
            this.Documento.observac = observacion;
        }

        /// <summary>
        /// Establece el campo Observacion del documento
        /// </summary>
        public void SetObservacion2(string observacion2)
        {
            this.Documento.observac2 = observacion2;
        }

        /// <summary>
        /// Establece la fecha del documento
        /// </summary>
        /// <param name="fecha"></param>
        public void SetFecha(DateTime fecha)
        {
            this.Documento.fecha = fecha;
        }

        /// <summary>
        /// Establece la fecha de entrega del documento
        /// </summary>
        /// <param name="fechaentrega"></param>
        public void SetFechaEntrega(DateTime fechaentrega)
        {
            this.Documento.fechaentrega = fechaentrega;
            this.RecalcularFechaVencimientoTodo();
        }

        /// <summary>
        /// Establece el centro de costo del documento
        /// </summary>
        /// <param name="ccostoID"></param>
        public void SetCcosto(string ccostoID = null)
        {
            if (!string.IsNullOrEmpty(ccostoID))
            {
                this.Documento.ccostoID = ccostoID;
                return;
            }

            this.Documento.ccostoID = this.TipDoc.ccostoID;
        }

        public void SetNumexterno(string numexterno)
        {
            this.Documento.numexterno = numexterno;
        }
        #endregion metodos de negocio

        #region metodos relacionados con el guardado

        public bool CanSaveTemporarily
        {
            get
            {
                return false;
            }
        }

        public bool HasChanges
        {
            get
            {
                return true;
            }
        }

        public virtual async System.Threading.Tasks.Task SaveAsync(bool SaveTemporarily = false, bool isCopied = false)
        {
            //Se validan reglas de negocio
            if (!SaveTemporarily)
            {
                try
                {
                    await Validate(isCopied);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            //especificar el area de datos donde corresponde este item en todas sus colecciones de detalle
            foreach (itart itart in Itarts)
            {
                itart.areadatosID = Documento.areadatosID;
                itart.empresaID = Documento.empresaID;
            }

            //especificar el area de datos donde corresponde este item en todas sus colecciones de detalle
            foreach (itfpago itfpago in Itfpagos)
            {
                itfpago.areadatosID = Documento.areadatosID;
                itfpago.empresaID = Documento.empresaID;
            }

            //especificar el area de datos donde corresponde este item en todas sus colecciones de detalle
            foreach (itcontab itcontab in Itcontabs)
            {
                itcontab.areadatosID = Documento.areadatosID;
                itcontab.empresaID = Documento.empresaID;
            }

            // The counter update and the batch save share this transaction. Disposing it without
            // Commit undoes both.
            using (IDbContextTransaction dbContextTran = ((UnitOfWorkEF)UOW).BeginTransaction())
            {
                // Only new documents with automatic numbering consume a number from tipodoc;
                // editing or manual numbering keeps the number already on the document. The
                // increment runs inside the open transaction, so the number stays reserved only if
                // the transaction commits.
                if (IsNewDocument && !TipDoc.consecman)
                {
                    ///Incrementamos el consecutivo del tipo de documento,esto porque es nuevo
                    await this.UOW.ExecuteSqlRawAsync("Update tipodoc Set consec += 1 Where codigo={0}", TipDoc.codigo);
                    var ConsecLocal = await this.UOW.ExecuteScalarAsync<decimal>("Select consec From tipodoc Where codigo=@p0", TipDoc.codigo);
                    // The counter now holds the next free value, so the document takes the one
                    // before it. Example: consec 57 becomes 58, and the number is FormatConsec(57)
                    // = "0000000057". The number set in the constructor was only provisional.
                    Documento.numero = FormatConsec(Convert.ToInt32(ConsecLocal) - 1);
                }
                var stopWatchControl = System.Diagnostics.Stopwatch.StartNew();
                // All pending inserts, updates and deletes go in this single call, so they commit
                // or roll back together with the counter increment above.
                await ((UnitOfWorkEF)UOW).BulkSaveChangesAsync(false); //Sin dispatch operation ya que este metodo internamente le agrega areadatosid y empresaid a los itarts
                stopWatchControl.Stop();
                dbContextTran.Commit();
            }

            //ya dejo de ser nuevo porque se grabo en la base de datos            
            this._IsNewDocument = false;
        }

        public virtual async System.Threading.Tasks.Task<bool> SaveDocumentAsync(IDocSaveManager docSaveManager, List<proceso> procesos = null, ERP.Core.DatosExtra.ConfiguracionComandoSQL taskCommandParameter = null,
            bool crearProcesoDesdeCajaDesconectada = false, Constants.TipoConsecNuevoDoc tipoConsec = TipoConsecNuevoDoc.ForzarCauto)
        {
            //Se validan reglas de negocio
            try
            {
                await Validate();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            var doc = Documento;

            AsignarDocAItcontabs();
            AsignarDocAItems();
            AsignarDocAItfpagos();
            AsignarDocAItImptoRetes();


            {
                // Lines that are Added or Modified but have no documento were never attached to
                // this document. They are marked Deleted so a failed or cancelled earlier attempt
                // does not insert orphan detail rows.
                var addedDetails = OC.ChangeTracker.Entries()
                    .Where(t => t.State == Microsoft.EntityFrameworkCore.EntityState.Added || t.State == Microsoft.EntityFrameworkCore.EntityState.Modified)
                    .Where(entr =>
                        entr.Entity is itcontab ||
                        entr.Entity is itart ||
                        entr.Entity is itfpago ||
                        entr.Entity is itimptorete)
                    .ToList();

                //si se cancela la creacion es porque hay detalles que ya estan marcados como agregados pero el guardado fallo, por tanto deben de revertirse
                foreach (var entity in addedDetails)
                {
                    if (entity.Entity is itcontab)
                    {
                        itcontab itc = (itcontab)entity.Entity;

                        if (itc.documento == null)
                        {
                            entity.State = Microsoft.EntityFrameworkCore.EntityState.Deleted;
                        }
                    }
                    else if (entity.Entity is itart)
                    {
                        itart itart = (itart)entity.Entity;

                        if (itart.documento == null)
                        {
                            entity.State = Microsoft.EntityFrameworkCore.EntityState.Deleted;
                        }
                    }
                    else if (entity.Entity is itfpago)
                    {
                        itfpago itfp = (itfpago)entity.Entity;

                        if (itfp.documento == null)
                        {
                            entity.State = Microsoft.EntityFrameworkCore.EntityState.Deleted;
                        }
                    }
                    else if (entity.Entity is itimptorete)
                    {
                        itimptorete ire = (itimptorete)entity.Entity;

                        if (ire.documento == null)
                        {
                            entity.State = Microsoft.EntityFrameworkCore.EntityState.Deleted;
                        }
                    }
                }
            }


            //borrar los documentos que se repiten en el documentBuilder
            try
            {
                // More than one Added documento in the tracker means the header was created twice
                // in this context. The second one is removed unless it is the instance this
                // builder works on. Opening-balance documents (SaldosIniciales) can legitimately
                // add several headers, so they are skipped.
                var documentos = OC.ChangeTracker.Entries<documento>()
                    .Where(t => t.State == Microsoft.EntityFrameworkCore.EntityState.Added)
                    .Select(etr => etr.Entity).ToList();

                if (documentos.Count() > 1 && this.InfoClaseDoc.Codigo != ClasesComprobante.SaldosIniciales.Codigo)
                {
                    var docOriginal = documentos.ElementAtOrDefault(0);
                    var docRepetido = documentos.ElementAtOrDefault(1);

                    if (docRepetido != doc) //existe otra instancia en distinta persistence, esto es porque se recrea el doc por si deja de existir el originialID
                    {
                        this.DocumentoRep.Remove(docRepetido);
                    }
                }

                // Changes are detected once, right before the batch save, so the save manager sees
                // the final state of every tracked entity.
                OC.ChangeTracker.DetectChanges(); //antes de que comience la grabacion por lotes se detectan los cambios, esto es más eficiente y seguro frente a bugs

                // A false result from the save manager is turned into an exception, so callers
                // never see this method return false.
                if (!await
                     docSaveManager.SaveDocumentAsync(IsNewDocument, tipoConsec,
                        true, false, procesos,
                        taskCommandParameter, crearProcesoDesdeCajaDesconectada))
                {
                    throw new ApplicationException("No se pudo grabar el documento");
                }

                // Cleared only after a successful save. If the save throws, the document stays
                // "new" and a retry takes a consecutive number again.
                this._IsNewDocument = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return true;
        }

        public virtual async System.Threading.Tasks.Task Validate(bool isCopied = false)
        {
            await System.Threading.Tasks.Task.Delay(0);
            if (this.TipDoc.fechadocserv)
            {
                if (this.DocumentoRep.GetRepositoryEntityState(Documento) == RepositoryEntityState.Added)
                {
                    try
                    {
                        DateTime servDT = ((UnitOfWorkEF)this.UOW).DC.GetDateTime();

                        // Only the calendar day is compared. A new document dated on another day
                        // than the server is moved to the server's date and time; edits keep their
                        // date.
                        if (DateTime.Compare(new DateTime(Documento.fecha.Year, Documento.fecha.Month, Documento.fecha.Day),
                            new DateTime(servDT.Year, servDT.Month, servDT.Day)) != 0)
                        {
                            this.Documento.fecha = servDT;
                        }
                    }
                    catch (Exception exSerTime)
                    {
                        throw new ApplicationException("Error obteniendo fecha del servidor", exSerTime);
                    }
                }
            }


            Documento.logpcname = this.MachineName;

            // Existing documents record the machine that edited them. New ones have creation user
            // cleared so it is set at save time.
            if (DocumentoRep.GetRepositoryEntityState(Documento) != RepositoryEntityState.Added)
            {
                Documento.logpcnamemodi = OSUtil.GetComputerName();
            }
            else
            {
                Documento.logfecreo = Documento.logfecreo == default(DateTime?) ? null : Documento.logfecreo;
                Documento.logusucreo = null;
            }



            // The period, closed-period and cost-center checks are skipped in a local POS context.
            if (!((UnitOfWorkEF)this.UOW).DC.IsLocalPOS)
            {
                //verificar que exista el periodo de la fecha del documento. Esto por si no se encuentra a tiempo en la cache y se guardó antes de que se ubicara. ya sea creado nuevo o editado
                if (!OC.periodos.Any(p => p.ano == Documento.fecha.Year && p.mes == Documento.fecha.Month && p.empresaID == OC.CurrentTransactionEnterpriseID))
                {
                    using (UnitOfWorkEF uow = (UnitOfWorkEF)this.DelegateCreateUoW())
                    {
                        using (ERPContext OC = uow.DC)
                        {
                            if (!PeriodoRepositoryEF.VerificarExistePeriodo(Documento.fecha, OC)) //el que consulte internamente actualizará la cache
                            {
                                throw new ERP.Core.Exceptions.ValidationException("No se puede grabar el documento");
                            }
                        }
                    }
                }

                if (UoWEF.PeriodosRepo.PeriodoCerrado(Documento.fecha.Year, Documento.fecha.Month))
                {
                    // Orders (Pedido) may still be saved in a closed period; every other class is
                    // refused.
                    if (TipDoc.clasedoc != ClasesComprobante.Pedido.Codigo)
                    {
                        throw new ValidationException("La fecha del documento pertenece a un periodo que ya fue cerrado.");
                    }
                }

                if (this.Documento.ccosto != null)
                {
                    //Si el ccosto tiene alguna dependencia, lance error porque no se puede grabar.
                    if (OC.ccosto.Any(ch => ch.ccostopadre == this.Documento.ccosto.codigo))
                    {
                        throw new ValidationException("El centro de costo especificado para el documento tiene uno o varios dependencias. Debe especificar el centro de último nivel.");
                    }
                }
            }
        }
        #endregion metodos relacionados con el guardado

        #region Itfpago

        /// <summary>
        /// Elimina el Itfpago de la coleccion en memoria
        /// </summary>
        public void RemoveItfpago(itfpago itf, bool totalizar = true)
        {
            if (itf == null)
                return;

            this.Documento.itfpagos.Remove(itf);
            ItfpagoRep.Remove(itf);
            // Instalment numbers are compacted after a removal so they stay consecutive.
            ReasignarNumCuotaItFpago();
            OnDetailChanged(DetailChangeType.Removed, itf);

            //se quitan los datos de cheque
            if (itf.cheque != null)
            {
                RemoveCheque(itf);
            }


            if (totalizar)
            {
                CalculoVerticalItfpago();
            }
        }

        public itfpago CreateItfpago(fpago fp, decimal valor = 0,
            bool usarDiferenciaDocumento = false)
        {
            var itfp = new itfpago()
            {
                areadatosID = this.Documento.areadatosID
            };


            itfp.num = ObtenerNumCuotaItFpago();
            this.SetFpago(fp, itfp);
            this.SetPlazofpago(0, itfp);
            // With usarDiferenciaDocumento, the amount is the pending difference between the
            // document total and the existing payments. Here valor is ignored.
            itfp.vrfpago = usarDiferenciaDocumento ? DiferenciaVrfpago : valor;


            return itfp;
        }

        public itfpago CreateItfpago(string fpagoID, decimal valor = 0, bool usarDiferenciaDocumento = false)
        {
            fpago fpTmp = null;

            if (!string.IsNullOrEmpty(fpagoID))
            {
                fpTmp = UOW.GetRepository<fpago>().GetById(fpagoID);
            }

            return this.CreateItfpago(fpTmp, valor, usarDiferenciaDocumento);
        }

        public itfpago AddItfpago(fpago fp, decimal valor = 0)
        {
            var itfp = this.CreateItfpago(fp, valor);
            this.AddItfpago(itfp);

            return itfp;
        }

        /// <summary>
        /// añade un itfpago existente
        /// </summary>
        /// <param name="itf"></param>
        public void AddItfpago(itfpago itf)
        {

            // Adding the same line twice has no effect. Lines without an order go after the
            // current highest. Example: orders 1, 2 and 5 give 6.
            if (Itfpagos.Contains(itf))
                return;

            if (itf.orden == 0)
            {
                int ultimoOrden = Itfpagos.Any() ? Itfpagos.Max(its => its.orden) : 0;
                itf.orden = ultimoOrden + 1;
            }

            if (string.IsNullOrEmpty(itf.num))
                itf.num = ObtenerNumCuotaItFpago();

            this.Documento.itfpagos.Add(itf);
            ItfpagoRep.Add(itf);


            OnDetailChanged(DetailChangeType.Added, itf);
            this.CalculoVerticalItfpago();
        }

        public itfpago AddItfpago(condipago condipago, decimal valor = 0)
        {
            var fp = UOW.GetRepository<fpago>().GetById(condipago.fpagoID);

            //Esta forma de pago no sirve para este documento
            if (!FpagoIsApplicable(TipDoc, fp))
                return null;

            var itf = CreateItfpago(fp, valor, false);
            itf.condipagoID = condipago.codigo;

            var diascredito = condipago.plazo;

            SetPlazofpago(diascredito, itf);
            AddItfpago(itf);

            return itf;
        }

        public string ObtenerNumCuotaItFpago(int numcuota = -1)
        {
            // The default candidate is count + 1, so after deletions it may already be in use. The
            // loop below handles that case.
            if (numcuota == -1)
                numcuota = this.Itfpagos.Count() + 1;

            // Instalment numbers are 4-digit zero-padded strings. Example: 3 becomes "0003". If
            // that number is taken, the loop moves on to "0004" and so on until a free one is
            // found.
            var numcuotaStr = numcuota.ToString().PadLeft(4, '0');

            while (Itfpagos.Any(t => t.num == numcuotaStr))
            {
                numcuota++;
                numcuotaStr = numcuota.ToString().PadLeft(4, '0');
            }

            return numcuotaStr;
        }

        /// <summary>
        /// retorna las formas de pago filtradas para el documento
        /// </summary>
        /// <returns></returns>
        public List<fpago> GetValidFpagos()
        {
            List<fpago> list = null;

            if (InfoClaseDoc.Codigo == ClasesComprobante.FacturaDeVenta.Codigo
                || InfoClaseDoc.Codigo == ClasesComprobante.FacturaPOS.Codigo
                || InfoClaseDoc.Codigo == ClasesComprobante.NotaDebitoVenta.Codigo
                || InfoClaseDoc.Codigo == ClasesComprobante.Cotizacion.Codigo)
            {
                list = UOW.GetRepository<fpago>().GetQuery(fp => fp.enfaventa).ToList();
            }
            else if (InfoClaseDoc.Codigo == ClasesComprobante.Pedido.Codigo)
            {
                list = UOW.GetRepository<fpago>().GetQuery(fp => fp.enpedido).ToList();
            }
            else if (InfoClaseDoc.Codigo == ClasesComprobante.ReciboDeCaja.Codigo)
            {
                list = UOW.GetRepository<fpago>().GetQuery(fp => fp.enrbopag).ToList();
            }
            else
            {
                list = UOW.GetRepository<fpago>().GetQuery().ToList();
            }

            return list;
        }

        public void AddCheque(itfpago itfp)
        {
            var ch = new cheque();
            ch.chequeID = Guid.NewGuid();
            ch.fecha = DateTime.Now;
            ChequeRep.Add(ch);
            itfp.cheque = ch;
            itfp.chequeID = ch.chequeID;
        }

        public void RemoveCheque(itfpago itfp)
        {
            if (itfp.cheque != null)
            {
                this.ChequeRep.Remove(itfp.cheque);
                itfp.cheque = null;
            }
        }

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
        /// Obtiene la fecha de inicio desde la que se calcula la fecha de vencimiento de los itfpago
        /// </summary>
        public DateTime? FechaInicioParaVencimiento
        {
            get
            {
                //El primer orden para la fecha de vencimiento es hoy       
                this._FechaInicioParaVencimiento = this.Documento.fecha;

                //Si el document es de ventas y se recalcula la fecha de vencimiento con fecha de entrega
                if (ClasesComprobante.GrupoVentas.Contains(TipDoc.clasedoc)
                    && Documento.fechaentrega.HasValue && this.ParametrosCartera.RecalcularFechaVencimientoConFechaEntrega.Value)
                {
                    //El primer orden para la fecha de vencimiento es la fecha de entrega
                    this._FechaInicioParaVencimiento = Documento.fechaentrega.Value.Date;
                }
                //Si recalculo fecha de vencimiento con fecha de recepcion
                else if (this.Documento.fecharecibe != null && this.ParametrosCompra.RecalcularFechaVencimientoConFechaRecibe.Value)
                {
                    //El primer orden para la fecha de vencimiento es la fecha de recepcion
                    this._FechaInicioParaVencimiento = this.Documento.fecharecibe;
                }

                return this._FechaInicioParaVencimiento;
            }
        }

        /// <summary>
        /// Recalcula los valores de la columna numcuota de forma secuencial
        /// </summary>
        public void ReasignarNumCuotaItFpago()
        {
            var count = 1;

            foreach (var itf in Itfpagos)
            {
                // Numbers are given in list order, but ObtenerNumCuotaItFpago skips numbers still
                // held by later lines. Example: lines "0002","0001" become "0003" (0002 still
                // taken), then "0001"... the result stays unique but may not start at 0001.
                itf.num = ObtenerNumCuotaItFpago(count);
                count++;
            }
        }

        /// <summary>
        /// Establece la forma de pago a un registro
        /// </summary>
        /// <param name="fp"></param>
        /// <param name="itf"></param>
        public void SetFpago(fpago fp, itfpago itf)
        {
            itf.fpago = fp;
            itf.fpagoID = fp?.codigo;

            if (itf.fpago == null)
            {
                RemoveCheque(itf);
                RemoveDatosTransacBancaria(itf);
                return;
            }
            else
            {
                // A cheque is kept only when the form is still of cheque type. A bank transfer
                // gets today's date, and other types clear the transfer data.
                if (itf.fpago.tipopago != (int)TipoPago.Cheque && itf.cheque != null)
                {
                    RemoveCheque(itf);
                }

                if (itf.fpago.tipopago == (int)TipoPago.TransaccionBancaria)
                {
                    itf.fechatransacbancaria = DateTime.Now.Date;
                }
                else
                {
                    RemoveDatosTransacBancaria(itf);
                }
            }


            if (TipDoc.clasedoc == ClasesComprobante.FacturaDeVenta.Codigo
                || TipDoc.clasedoc == ClasesComprobante.NotaDebitoVenta.Codigo)
            {
                if (!
                    TipDoc.aplicatasacambio &&
                    UoWEF.CuentaRepo.CuentaPerteneceAlTipoEspecificado(fp.cuentaID, TipoCuentaEnum.AnticipoDeCliente) &&
                    Documento.tercero != null)
                {

                    decimal anticipoDisponibleMneda = UoWEF.TerceroRepo.SaldoAnticipoCXP_Cli(Documento.terceroID1, fp.cuentaID, false);

                    // In foreign-currency-free sales invoices and debit notes, a payment form
                    // booked to a customer-advance account is capped at the advance available.
                    // Otherwise it takes the line amount plus the pending difference, whichever is
                    // smaller. Example: advance 300, line 0 and difference 500 give 300.
                    if (Math.Abs(anticipoDisponibleMneda) > itf.vrfpago + DiferenciaVrfpago)
                    {
                        SetVrfpago(itf.vrfpago + DiferenciaVrfpago, itf);
                    }
                    else
                    {
                        SetVrfpago(Math.Abs(anticipoDisponibleMneda), itf);
                    }

                }
            }


            // Only credit and cash-on-delivery forms keep a term. Every other form is reset to
            // term 0, which expires on the document date.
            if (fp.tipo == (int)TipoFormaPago.CuentasPorCobrar || fp.tipo == (int)TipoFormaPago.ContraEntrega)
            {
                this.CalculoHorizontaItfpago(itf, (DocumentFields.ItfpagoFields.Plazo));
            }
            else
            {
                this.SetPlazofpago(0, itf);
            }

            this.SetTerceroItfpago(fp.tercero, itf);

            this.CalculoHorizontaItfpago(itf, (DocumentFields.ItfpagoFields.Pdtocond));
        }


        public void SetFpago(string fpagoID, itfpago itf)
        {
            var fp = UOW.GetRepository<fpago>().Get(t => t.codigo.Equals(fpagoID));
            SetFpago(fp, itf);
        }

        /// <summary>
        /// Busca la forma de pago del documento que sea de efectivo y tiene configurada una forma de redondeo, y si la encuentra
        /// va a añadir la forma de pago de redondeo con la diferencia del documento.
        /// </summary>
        /// <param name="itf"></param>
        /// <remarks>no olvidar llamar a CalculoVerticalItfpago despues de llamar este metodo</remarks>
        public itfpago RedondearVrFpago(itfpago itf, HashSet<itfpago> itfpagosExternal = null, bool sumarRedondeoActual = false)
        {
            IEnumerable<itfpago> nevoItfpagos = itfpagosExternal != null ? itfpagosExternal.AsEnumerable() : null;

            if (nevoItfpagos == null)
            {
                nevoItfpagos = Itfpagos;
            }

            var itfpagosl = nevoItfpagos;

            // Payment forms without a configured rounding form are left unchanged.
            if (itf.fpago.redondefectifpago == null)
            {
                return null;
            }

            //Solo sirven los que sean en efectivo (excluyendo canjeo retefuente) y con forma de redondeo parametrizada
            if ((itf.fpago.tipopago == (int)TipoPago.Efectivo) && (itf.fpago.redondefectifpago != null))
            {

                //Obtenemos la forma de redondeo (ya es la instancia de fpago validada)
                fpago redondefectiFp = itf.fpago.redondefectifpago;

                //Obtenemos el actual itfpago si ya habia un calculo de redondeo
                itfpago itfRedondeo = itfpagosl.SingleOrDefault(t => t.fpago.codigo == redondefectiFp.codigo);

                //sumarRedondeoActual es true cuando la operacion es en el Importador de pedidos ortogonalmente.
                if (sumarRedondeoActual && itfRedondeo != null)
                {
                    itf.vrfpago = itf.vrfpago + itfRedondeo.vrfpago;
                }

                //Cambiamos el valor de la forma de pago del efectivo con la formula de redondeo parametrizada
                decimal vrRedondeado = MatheUtility.RoundCustom(itf.vrfpago, Convert.ToInt32(redondefectiFp.redondefectifactor), redondefectiFp.redondefectimetodo);

                //dif es la diferencia redondeada
                decimal dif = itf.vrfpago - vrRedondeado;

                //la diferencia sea no cero o haya un itfpago de redondeo ya  parametrizada
                if ((dif != 0) || (itfRedondeo != null))
                {

                    if (itfRedondeo != null)
                    {
                        //actualizar el valor del existente
                        itfRedondeo.vrfpago = dif;
                    }


                    //Si la diferencia es diferente de cero
                    if (dif != 0)
                    {
                        //actualizar el valor de la forma de pago en efectivo actual
                        itf.vrfpago = vrRedondeado;

                        //si no hay pago de redondeo, y si no es la operacion del importador de pedidos
                        //entones hay que añadir la forma de pago de redondeo
                        if ((itfRedondeo == null) && (itfpagosExternal == null))
                        {
                            itfRedondeo = this.AddItfpago(redondefectiFp, dif);
                        }
                    }
                }

                return itfRedondeo;
            }
            return null;
        }

        /// <summary>
        /// Metodo creado para eliminar el itfpago de redondeo con el fin de proceder de nuevo
        /// en el sp_atpc_redondfpago.
        /// se recalcula el total de un documento POS porque se reinicia el cálculo avanzado
        /// </summary>
        public void AplicarRedondeoFpagoEfectivo()
        {
            // AddItfpago and SetVrfpago inside this method lead back here through
            // CalculoHorizontaItfpago. The flag stops that re-entry. It is also why
            // CalculoVerticalItfpago skips totals while the flag is set.
            if (IsProcessingAdjustmentPayment)
            {
                return; //evitar procesamiento paralelo que se provoca por la misma logica de la forma en que se invoca este método.
            }

            this.IsProcessingAdjustmentPayment = true;

            var itfsEfectivo = this.Documento.itfpagos.Where(itf => itf.fpago?.tipopago == (int)TipoPago.Efectivo && itf.vrfpago != 0).ToList();

            // Rounding is applied only when exactly one non-zero cash line exists. With two or
            // more cash lines, it would not be clear which one should absorb the difference.
            if (itfsEfectivo.Count == 1)
            {
                var itf = itfsEfectivo.First();
                RedondearVrFpago(itf);
            }

            List<itfpago> ListItf = new List<itfpago>();

            //si no hay mas efectivo, puede haber algun canjeo de rete
            if (!itfsEfectivo.Any())
            {
                ListItf = this.Documento.itfpagos.Where(itf => itf.fpago?.tipopago == (int)TipoPago.RedondeoEnEfectivo).ToList();
            }
            else //eliminar los canjeo de rete
            {
                ListItf = this.Documento.itfpagos.Where(itf => itf.fpago?.tipopago == (int)TipoPago.RedondeoEnEfectivo
                && itf.vrfpago == 0).ToList();
            }

            foreach (itfpago tmpItfpago in ListItf)
            {
                RemoveItfpago(tmpItfpago, false);
            }

            this.IsProcessingAdjustmentPayment = false;
        }

        /// <summary>
        /// Establece el plazo y recalcula el campo "fechaven" del itfpago
        /// </summary>
        /// <param name="dias"></param>
        /// <param name="itf"></param>
        public void SetPlazofpago(int dias, itfpago itf)
        {
            itf.plazo = dias;
            this.CalculoHorizontaItfpago(itf, (DocumentFields.ItfpagoFields.Plazo), false);
        }

        /// <summary>
        /// Establece la fecha de vencimiento y recalcula el campo "plazo" del itfpago
        /// </summary>
        /// <param name="fechavence"></param>
        /// <param name="itf"></param>
        public void SetFechavenfpago(DateTime? fechavence, itfpago itf)
        {
            itf.fechaven = fechavence;
            this.CalculoHorizontaItfpago(itf, DocumentFields.ItfpagoFields.Fechaven, false);
        }

        /// <summary>
        /// Calcula el dto financiero
        /// </summary>
        /// <param name="vrfpago"></param>
        /// <param name="pdtofin"></param>
        /// <returns></returns>
        public static decimal CalcDtoFinanciero(decimal vrfpago, decimal pdtofin)
        {
            // The percentage goes through ToPercent and the result is rounded to 2 decimals.
            return Math.Round(vrfpago * pdtofin.ToPercent(), 2);
        }

        /// <summary>
        /// Establece el valor del fpago de un itfpago
        /// </summary>
        /// <param name="vrfpago"></param>
        /// <param name="itf"></param>
        public void SetVrfpago(decimal vrfpago, itfpago itf, bool totalizar = true)
        {
            //No deberia de cambiar nada, pero se hace por seguridad
            if (itf.vrfpago == vrfpago)
            {
                return;
            }

            // In documents without exchange rates, the foreign amount is cleared so it cannot
            // disagree with the local one.
            itf.vrfpago = vrfpago;

            if (!TipDoc.aplicatasacambio)
            {
                itf.vrfpagoex = null;
            }

            this.CalculoHorizontaItfpago(itf, DocumentFields.ItfpagoFields.Vrfpago, totalizar);
        }

        /// <summary>
        /// Establece el valor del fpago en moneda extranjera de un itfpago
        /// </summary>
        /// <param name="valor"></param>
        /// <param name="itf"></param>
        public void setVrfpagoEx(decimal valor, itfpago itf, bool totalizar = true)
        {
            itf.vrfpagoex = valor;
            // The local amount is reset and then recomputed from the foreign amount in
            // CalculoHorizontaItfpago.
            itf.vrfpago = 0;
            this.CalculoHorizontaItfpago(itf, DocumentFields.ItfpagoFields.Vrfpagoex, totalizar);
        }

        /// <summary>
        /// Establece el porcentaje de descuento condicionado de un itfpago
        /// </summary>
        /// <param name="valor"></param>
        /// <param name="itf"></param>
        public void setPdtocond(decimal valor, itfpago itf, bool totalizar = true)
        {
            itf.pdtocond = valor;
            this.CalculoHorizontaItfpago(itf, DocumentFields.ItfpagoFields.Pdtocond, totalizar);
        }

        /// <summary>
        /// Establece el valor del campo voucher
        /// </summary>
        /// <param name="numvoucher"></param>
        /// <param name="itf"></param>
        public void SetVoucherItfpago(string numvoucher, itfpago itf)
        {
            itf.voucher = numvoucher;
        }

        /// <summary>
        /// Establece los campos de referencia de la forma de pago
        /// </summary>
        /// <param name="docrelaID"></param>
        /// <param name="cuotadocr"></param>
        /// <param name="itf"></param>
        public void SetDocAfectaItfpago(int docrelaID, string cuotadocr, itfpago itf)
        {
            itf.docrelaID = docrelaID;
            itf.cuotadocr = cuotadocr;
        }

        /// <summary>
        /// Establece los terceros de un itfpago
        /// </summary>
        /// <param name="terce"></param>
        /// <param name="itf"></param>
        public void SetTerceroItfpago(tercero terce, itfpago itf)
        {
            itf.tercero = terce;
        }
        /// <summary>
        /// Quita todos los itfpagos del iterador Itfpagos y pone la forma de pago del sistema y los plazos segun la indicada
        /// </summary>
        /// <param name="ter"></param>
        /// <param name="TenerEncuentaFpagoCliente">Indica si se debe tener en cuenta la condipago del cliente establecido en el documento</param>
        public void SetCondicionPagoCliente(tercero ter, bool TenerEncuentaFpagoCliente = true)
        {
            if (ter == null)
            {
                return;
            }

            if (Itfpagos != null)
            {
                if (Itfpagos.Any())
                {
                    // Iterates over a copy because RemoveItfpago changes the document collection
                    // during the loop.
                    foreach (itfpago itf in Itfpagos.ToList())
                    {
                        this.RemoveItfpago(itf);
                    }
                }
            }

            bool tenerCuentaCondInTipDoc = !string.IsNullOrEmpty(TipDoc.fpagoID);
            bool tenerCuentaCliente = (!string.IsNullOrEmpty(ter.condipagoID)) && (TenerEncuentaFpagoCliente);
            condipago condip = null;

            if (tenerCuentaCliente)
            {
                condip = ter.condipago_condipagoID;
            }

            if (!tenerCuentaCondInTipDoc && !tenerCuentaCliente)
            {
                // SE VA SIN NINGUNA FORMA DE PAGO
                return;
            }

            if (tenerCuentaCondInTipDoc && !tenerCuentaCliente)
            {
                //Se saca con plazo de 0 y la formadepago del sistema
                int dias = 0;
                var cli = UOW.GetRepository<cliente>().GetById(ter.id);
                if (cli != null)
                {
                    dias = cli.plazo;
                }

                this.EstablecerFormadepagoTipodoc(dias);
            }
            else if (!tenerCuentaCondInTipDoc && tenerCuentaCliente)
            {
                //Se saca con el plazo de la condicion de pago del cliente
                EstablecerFormadepagoCondicionPago(condip);
            }
            else if (tenerCuentaCondInTipDoc && tenerCuentaCliente)
            {
                // Si tiene las dos (forCondip y cuenta cliente).
                if (TipDoc.forfpago) //prevalece la cuenta del cliente
                {
                    //verificar si el plazo del documento es igual al plazo de la forma de pago de la condicion de pago del cliene
                    int dias = TipDoc.fpagoID == condip.fpagoID ? condip.plazo : 0;
                    EstablecerFormadepagoTipodoc(dias);
                }
                else //prevalece la forma de pago del tipdoc
                {
                    EstablecerFormadepagoCondicionPago(condip);
                }
            }

            return;
        }

        /// <summary>
        /// Este metodo establece la condicion de pago predeterminada del tercero en los itfpagos
        /// que maneja el document builder
        /// </summary>
        /// <param name="ter"></param>
        /// <param name="TenerEncuentaCondiPagoTercero">Indica que se debe acatar la condipago del tercero</param> 
        public void SetCondicionPagoTercero(tercero ter, bool TenerEncuentaCondiPagoTercero = true)
        {
            if (ter == null)
            {
                return;
            }
            //asigna la condicion de pago almacenada en el campo condipagoID
            string terCondiPagoID = ter.condipagoID;
            if (new string[] { ClasesComprobante.Compras.Codigo,
                ClasesComprobante.OrdenDeCompra.Codigo,
                ClasesComprobante.DevolucionEnCompra.Codigo,
                ClasesComprobante.RemisionRecepcionOrdenDeCompra.Codigo }.Contains(this.InfoClaseDoc.Codigo))
            {
                terCondiPagoID = ter.proveecondipagoID;
            }

            // Lines whose condition differs from the third party's are removed without totalling,
            // and lines that already match are kept. For purchase classes, the supplier condition
            // (proveecondipagoID) is used instead.
            foreach (itfpago itf in Itfpagos.Where(f => f.condipagoID != terCondiPagoID).ToList())
            {
                this.RemoveItfpago(itf, false);
            }


            if (Itfpagos.Count() == 0 || terCondiPagoID != null)
            {
                bool tenerCuentaCondInTipDoc = !string.IsNullOrEmpty(TipDoc.fpagoID);
                bool tenerCuentaCliente = (!string.IsNullOrEmpty(terCondiPagoID)) && (TenerEncuentaCondiPagoTercero);
                condipago condip = null;

                if (tenerCuentaCliente)
                {
                    condip = UOW.GetRepository<condipago>().GetById(terCondiPagoID);
                }

                if (!tenerCuentaCondInTipDoc && !tenerCuentaCliente)
                {
                    // SE VA SIN NINGUNA FORMA DE PAGO
                    return;
                }

                if (tenerCuentaCondInTipDoc && !tenerCuentaCliente)
                {
                    //Se saca con plazo de 0 y la formadepago del sistema                    
                    int dias = 0;

                    EstablecerFormadepagoTipodoc(dias);
                }
                else if (!tenerCuentaCondInTipDoc && tenerCuentaCliente)
                {
                    //Se saca con el plazo de la condicion de pago del cliente
                    EstablecerFormadepagoCondicionPago(condip);
                }
                else if (tenerCuentaCondInTipDoc && tenerCuentaCliente)
                {
                    // Si tiene las dos (forCondip y cuenta cliente).
                    if (TipDoc.forfpago) //prevalece la cuenta del cliente
                    {
                        EstablecerFormadepagoTipodoc(condip.plazo);
                    }
                    else //prevalece la forma de pago del tipdoc
                    {
                        EstablecerFormadepagoCondicionPago(condip);
                    }
                }
            }
        }

        private void EstablecerFormadepagoTipodoc(int plazo)
        {
            //Se saca con el plazo 0 y la formpagoId del Tipdoc   
            fpago fp = UOW.GetRepository<fpago>().GetById(TipDoc.fpagoID);

            if (fp != null)
            {
                //Esta forma de pago servirá para este documento?
                if (!FpagoIsApplicable(TipDoc, fp))
                {
                    return;
                }
                // The term argument is overwritten with 0 here, so tipodoc-based payment always
                // starts due on the document date.
                plazo = 0;

                itfpago itfpagoTmp = this.AddItfpago(fp, 0);
                this.SetPlazofpago(plazo, itfpagoTmp);
            }
        }

        private void EstablecerFormadepagoCondicionPago(condipago condip)
        {
            //Se saca con el plazo de la condicion de pago del cliente        
            AddItfpago(condip, 0);

        }

        protected void SetFormadePagoPredeterminada()
        {
            if (TipDoc.clasedoc == ClasesComprobante.FacturaPOS.Codigo
                || TipDoc.clasedoc == ClasesComprobante.CotizacionPOS.Codigo
                || TipDoc.clasedoc == ClasesComprobante.PedidoPOS.Codigo
                )
            {
                try
                {
                    IsProcessingAdjustmentPayment = true;


                    //solo se agrega una forma de pago nueva si no hay ninguna
                    itfpago itfpago = null;

                    // A default payment form is added only when there is none. With exactly one
                    // line, its amount is set to the total. With two or more lines, nothing
                    // changes.
                    if (Itfpagos.Count() == 0)
                    {
                        fpago fp = null;

                        //tomar el fpago del tipdoc
                        if (!string.IsNullOrEmpty(TipDoc.fpagoID))
                        {
                            fp = UOW.GetRepository<fpago>().GetById(TipDoc.fpagoID);
                        }
                        else
                        {
                            //tomar la que sea enfapos y que sea de tipo efectivo
                            fp = UOW.GetRepository<fpago>().Get(f => f.enfapos && f.tipopago == (int)TipoPago.Efectivo);

                            //tomar la que sea enfapos
                            if (fp == null)
                            {
                                fp = UOW.GetRepository<fpago>().Get(f => f.enfapos);
                            }

                            //tomar la primera forma de pago
                            if (fp == null)
                            {
                                fp = OC.fpago.Select(fp => fp).FirstOrDefault();
                            }
                            if (fp == null)
                            {
                                throw new ValidationException("No se ha parametrizado una forma de pago");
                            }
                        }

                        if (FpagoIsApplicable(TipDoc, fp))
                        {
                            itfpago = this.CreateItfpago(fp, Documento.vrtotal);
                            this.AddItfpago(itfpago);
                        }
                    }
                    //ya hay uno, por tanto se cambia el monto de la formad e pago
                    else if (Itfpagos.Count() == 1)
                    {
                        itfpago = Itfpagos.Single();
                        itfpago.vrfpago = Documento.vrtotal;
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    // Cleared in finally so that a failure here does not leave payment totals
                    // suppressed.
                    this.IsProcessingAdjustmentPayment = false;
                }
            }
        }

        public static bool FpagoIsApplicable(tipodoc TipDoc, fpago fp)
        {
            bool ret = true;

            if (fp == null)
            {
                return ret;
            }

            string filtro = string.Empty;

            if (TipDoc.clasedoc == ClasesComprobante.FacturaDeVenta.Codigo
                || TipDoc.clasedoc == ClasesComprobante.DevolucionesEnVenta.Codigo)
            {
                filtro = fp.filtrofaventatipodocsid;
            }

            if (TipDoc.clasedoc == ClasesComprobante.FacturaPOS.Codigo
                || TipDoc.clasedoc == ClasesComprobante.DevolucionEnVentaPOS.Codigo)
            {
                filtro = fp.filtrofapostipodocsid;
            }

            if (TipDoc.clasedoc == ClasesComprobante.Compras.Codigo
                || TipDoc.clasedoc == ClasesComprobante.DevolucionEnCompra.Codigo
                || TipDoc.clasedoc == ClasesComprobante.OrdenDeCompra.Codigo)
            {
                filtro = fp.filtrofacompratipodocsid;
            }

            if (TipDoc.clasedoc == ClasesComprobante.ReciboDeCaja.Codigo)
            {
                filtro = fp.filtrorbopagtipodocsid;
            }

            if (TipDoc.clasedoc == ClasesComprobante.ComprobanteDeEgreso.Codigo)
            {
                filtro = fp.filtrocompegrtipodocsid;
            }

            if (TipDoc.clasedoc == ClasesComprobante.NotaDebitoCausacionCxC.Codigo)
            {
                filtro = fp.filtronotadbcxctipodocsid;
            }

            if (TipDoc.clasedoc == ClasesComprobante.NotaCreditoCausacionCxP.Codigo)
            {
                filtro = fp.filtronotacrcxptipodocsid;
            }

            if (!string.IsNullOrEmpty(filtro))
            {
                // The filter is a comma-separated list of tipodoc codes that must match exactly,
                // with no trimming. Example: with "FV1,FV2", "FV3" is rejected. An empty filter
                // allows every document type, and so does a null fp.
                if (!filtro.Split(',').Contains(TipDoc.codigo))
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Propiedad calculada que retorna la sumatoria de los vrfpago de los itfpago del documento como un totalizador
        /// </summary>
        /// <returns></returns>
        public decimal TotalVrfpago
        {
            get
            {
                if (this.Itfpagos == null)
                {
                    return 0;
                }
                return this.Itfpagos.Select(dif => dif).Sum(dif => dif.vrfpago);
            }
        }

        protected decimal _DiferenciaVrfpago = 0;
        /// <summary>
        /// Retorna la diferencia entre el total documento y el total de formas de pago 
        /// </summary>
        public decimal DiferenciaVrfpago
        {
            get
            {
                return this._DiferenciaVrfpago;
            }
            protected set
            {
                this._DiferenciaVrfpago = value;
                this.OnPropertyChanged("DiferenciaVrfpago");

            }
        }

        /// <summary>
        /// Propiedad calculada que retorna la sumatoria de los vrfpagoex de los itfpago del documento como un totalizador
        /// </summary>
        /// <returns></returns>
        public decimal TotalVrfpagoEx
        {
            get
            {
                if (this.Itfpagos == null)
                {
                    return 0;
                }
                return this.Itfpagos.Sum(dif => dif.vrfpagoex.GetValueOrDefault());
            }
        }

        protected decimal _DiferenciaVrfpagoEx = 0;
        /// <summary>
        /// Retorna la diferencia entre el total documento y el total de formas de pago 
        /// </summary>
        public decimal DiferenciaVrfpagoEx
        {
            get
            {
                return this._DiferenciaVrfpagoEx;
            }
            protected set
            {
                this._DiferenciaVrfpagoEx = value;
                this.OnPropertyChanged("DiferenciaVrfpagoEx");
            }
        }

        /// <summary>
        /// Usado para detener el codigo de la instanca CalcularDiferenciaVrfpago
        /// que puede estar dentro del metodo CalcularDiferenciaVrfpago
        /// </summary>
        public bool NoCalcularDiferenciaFpago { get; set; }

        /// <summary>
        /// Calcula la diferencia entre el total del documento y el total de las formas de pagos
        /// </summary>
        protected void CalcularDiferenciaVrfpago()
        {
            //se pone para que algunos métodos puedan hacer su propio cálculo
            if (this.NoCalcularDiferenciaFpago)
            {
                // When a caller computes the difference itself, both differences are reported as
                // zero rather than as stale values.
                DiferenciaVrfpago = 0;
                DiferenciaVrfpagoEx = 0;
                return;
            }

            // Example: total 1,000 with payments 600 and 300 leaves a difference of 100. A
            // negative value means overpayment.
            DiferenciaVrfpago = this.Documento.vrtotal - this.TotalVrfpago;
            DiferenciaVrfpagoEx = this.Documento.vrtotalextranjero - this.TotalVrfpagoEx;
        }

        public void ValidarItFpago(itfpago itfpago)
        {
            if (itfpago.fpago == null)
            {
                throw new ValidationException("Se debe especificar una forma de pago");
            }

            //si es diferente de cero
            if (this.Documento.vrtotal > 0.00m)
            {
                //el valor de la forma de pago debe ser positivo
                if (itfpago.vrfpago <= 0.00m)
                {
                    throw new ValidationException("El valor no puede ser cero");
                }
            }

            if (itfpago.fpago.tipopago != null)
            {
                //Validaciones para cada tipo de forma de pago   
                TipoPago tpago = (TipoPago)itfpago.fpago.tipopago;

                switch (tpago)
                {
                    case TipoPago.Cheque:

                        if (itfpago.cheque != null)
                        {
                            // The cheque value is copied from the line during validation, so it
                            // always matches the payment amount that gets saved.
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
                        else
                        {
                            // A missing cheque blocks only cash receipts and sales invoices. Other
                            // classes may save a cheque-type line without a cheque.
                            if (this.InfoClaseDoc.EsReciboDeCaja || this.InfoClaseDoc.EsFacturaDeVenta)
                            {
                                throw new ValidationException("Debe especificar un cheque porque la forma de pago es cheque");
                            }
                        }
                        break;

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
        }

        public void CalculoHorizontaItfpago(itfpago itf, DocumentFields.ItfpagoFields campoDeEntrada = DocumentFields.ItfpagoFields.Pdtocond, bool totalizar = true)
        {
            // In POS documents (invoice, quote, order), any change to an amount triggers the cash
            // rounding again. The finally block clears the flag even if the rounding throws, so
            // later totals are not suppressed for good.
            if (campoDeEntrada == DocumentFields.ItfpagoFields.Vrfpago &&
                new string[] { ClasesComprobante.FacturaPOS.Codigo, ClasesComprobante.CotizacionPOS.Codigo, ClasesComprobante.PedidoPOS.Codigo }.Contains(this.TipDoc.clasedoc))
            {
                try
                {
                    this.AplicarRedondeoFpagoEfectivo();
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    this.IsProcessingAdjustmentPayment = false;
                }
            }

            //Calculo del vrfpago con la tasa de cambio
            if (campoDeEntrada == DocumentFields.ItfpagoFields.Vrfpagoex)
            {
                //con la division protejida se evita la division entre cero
                //tasacambiod debe quedar con decimales y no se debe redondear
                itf.vrfpago = this.Documento.vrtotalextranjero != 0.00m ? (this.Documento.vrtotal * itf.vrfpagoex.GetValueOrDefault()) / this.Documento.vrtotalextranjero : 0.00m;
            }

            if (campoDeEntrada == DocumentFields.ItfpagoFields.Plazo)
            {
                //Si el plazo es 0, la fecha de vencimiento es la misma fecha del documento
                itf.fechaven = itf.plazo == 0 ? this.Documento.fecha : CalcularFechaVen(itf.plazo, this.FechaInicioParaVencimiento);
            }

            if (campoDeEntrada == DocumentFields.ItfpagoFields.Fechaven)
            {
                itf.plazo = 0;

                if (itf.fechaven.HasValue && this.FechaInicioParaVencimiento.HasValue)
                {
                    itf.plazo = CalcularPlazo(itf.fechaven.Value, this.FechaInicioParaVencimiento.Value);
                }
            }

            if (campoDeEntrada != DocumentFields.ItfpagoFields.Vrdtocond)
            {
                TipoCalcDtoFin rTipoCalcdtofin;
                decimal valorBase = 0.00m;

                // tipocalcdtofin is read from the company. Any value other than total (1) or
                // subtotal (2), including null, leaves the base at 0, so the discount becomes 0.
                rTipoCalcdtofin = (TipoCalcDtoFin)Empresa.tipocalcdtofin.GetValueOrDefault();

                switch (rTipoCalcdtofin)
                {
                    case TipoCalcDtoFin.DtoFinTotal:
                        //Empresa.tipocalcdtofin = 1
                        valorBase = this.Documento.vrtotal;
                        break;

                    case TipoCalcDtoFin.DtoFinBase:
                        //Empresa.tipocalcdtofin = 2
                        valorBase = this.Documento.vrsubtotal;
                        break;

                    default:
                        // dtofin = 0 No calcular dtofinanciero
                        break;
                }

                if (this.TipDoc.aplicatasacambio)
                {
                    // Documents that use exchange rates never carry a conditional discount.
                    itf.vrdtocond = 0.00m; //no se calcula el descuento financiero
                }
                else
                {
                    itf.vrdtocond = CalcDtoFinanciero(valorBase, itf.pdtocond);
                }
            }

            if (totalizar)
            {
                this.CalculoVerticalItfpago();
            }
        }

        /// <summary>
        /// Indica si se esta procesando el ajuste de las formas de pago
        /// </summary>
        public bool IsProcessingAdjustmentPayment { get; set; }

        /// <summary>
        /// Recalcula los campos verticales de [fpago] en el documento actual
        /// </summary>
        public void CalculoVerticalItfpago()
        {

            // While the rounding pass is running, totals are deferred. The pass leaves several
            // lines changed at once, so the total is computed after it ends.
            if (this.IsProcessingAdjustmentPayment)
                return;

            this.CalcularDiferenciaVrfpago();
            this.OnTotalItfpagosChanged();

        }

        public event Action<decimal> ValorFpagoCambia;

        public virtual void OnValorFpagoCambia(decimal e)
        {
            ValorFpagoCambia?.Invoke(e);
        }

        public void RecalcularFechaVencimientoTodo()
        {
            foreach (var itf in this.Itfpagos)
            {
                this.CalculoHorizontaItfpago(itf, DocumentFields.ItfpagoFields.Plazo, false);
            }

            this.CalculoVerticalItfpago();
        }

        /// <summary>
        /// Recalcula los itfpagos en general
        /// </summary>
        public virtual void RecalcItfFpago()
        {
            if (this.Itfpagos.Count() == 1)
            {
                var itf = this.Itfpagos.SingleOrDefault();

                // With exchange rates, the single line copies both totals directly. Otherwise
                // SetVrfpago runs the normal recalculation, including POS rounding.
                if (TipDoc.aplicatasacambio)
                {
                    itf.vrfpagoex = Documento.vrtotalextranjero;
                    itf.vrfpago = Documento.vrtotal;
                }
                else
                {
                    this.SetVrfpago(Documento.vrtotal, itf);
                }
            }
        }

        /// <summary>
        /// Calcula la fecha de vencimiento en base a los dias de plazo y la fecha de inicio
        /// </summary>
        /// <param name="diasplazo"></param>
        /// <param name="fechainicio"></param>
        /// <returns></returns>
        public static DateTime? CalcularFechaVen(int diasplazo, DateTime? fechainicio)
        {
            DateTime? fechaven = null;

            if (fechainicio != null)
            {
                fechaven = ((DateTime)fechainicio).AddDays(diasplazo);
            }
            return fechaven;
        }

        /// <summary>
        /// Calcula el plazo a partir de la fecha de vencimiento y la de inicio
        /// </summary>
        /// <param name="fechaven"></param>
        /// <param name="fechainicio"></param>
        /// <returns></returns>
        public static int CalcularPlazo(DateTime fechaven, DateTime fechainicio)
        {
            // fechaven is cut to midnight, but fechainicio is not. TimeSpan.Days truncates, so a
            // start date carrying a time of day yields one day less. Example: due at midnight ten
            // days after a start at 10:00 gives 9.
            var distancia = fechaven.Date.Subtract(fechainicio);
            return distancia.Days;
        }

        /// <summary>
        /// Recalcula los descuentos financieros
        /// </summary>
        public void RecalcDtoFinanciero()
        {
            foreach (var itf in this.Itfpagos)
            {
                // Only lines with a zero percentage are recalculated, and they come out with a
                // zero discount on the current base. Lines that carry a percentage are left
                // unchanged.
                if (itf.pdtocond == 0.00m)
                {
                    this.CalculoHorizontaItfpago(itf, DocumentFields.ItfpagoFields.Vrdtocond, false);
                }
            }

            this.CalculoVerticalItfpago();
        }

        #endregion Itfpago
        #region logica detalles contables Itcontab

        /// <summary>
        /// Añade el Itcontab a la coleccion en memoria
        /// </summary>
        /// <param name="itc"></param>
        public void AddItcontab(itcontab itc, bool totalizar = true, bool isBulkImportOperation = false)
        {
            //Si el itcontab ya pertenece a la coleccion
            if (Itcontabs.Contains(itc))
                return;

            // Lines without an order go after the highest existing one.
            if (itc.orden == 0)
            {
                int ultimoOrden = Itcontabs.Any() ? Itcontabs.Max(its => its.orden) : 0;
                itc.orden = ultimoOrden + 1;
            }

            itc.documento = Documento;
            Documento.itcontabs.Add(itc);
            ItcontabRep.Add(itc);

            //si importa con cuenta se verifican los siguientes campos
            if (!string.IsNullOrEmpty(itc.cuentaID) && itc.cuenta == null)
                itc.cuenta = UoWEF.CuentaRepo.GetById(itc.cuentaID);

            if (!string.IsNullOrEmpty(itc.terceroID) && itc.tercero == null)
                itc.tercero = UoWEF.TerceroRepo.GetById(itc.terceroID);

            if (!string.IsNullOrEmpty(itc.ccostoID) && itc.ccosto == null)
                itc.ccosto = UoWEF.CCostoRepo.GetById(itc.ccostoID);

            if (itc.docrelaID != null)
            {
                if (itc.docrelaID != 0 && itc.documentorela == null)
                    itc.documentorela = UoWEF.DocumentoRepo.GetById(itc.docrelaID);
            }

            if (itc.areadatos == null)
                itc.areadatos = UoWEF.AreaDatosRepo.GetById(itc.areadatosID);

            // Bulk imports skip both the DetailChanged event and totalling. The caller has to run
            // CalculoVerticalItcontab once at the end.
            if (!isBulkImportOperation)
            {
                OnDetailChanged(DetailChangeType.Added, itc);
            }

            if (totalizar && !isBulkImportOperation)
            {
                this.CalculoVerticalItcontab(true);
            }
        }

        /// <summary>
        /// Elimina el Itcontab de la coleccion en memoria
        /// </summary>
        /// <param name="itc"></param>
        public void RemoveItcontab(itcontab itc)
        {
            if (itc == null)
                return;

            try
            {
                this.ItcontabRep.Remove(itc);
                Documento.itcontabs.Remove(itc);

                this.OnDetailChanged(DetailChangeType.Removed, itc);
            }
            catch (Exception ex)
            {
                throw new Exception("Error quitando item contable (itcontab) de la colección", ex);
            }

            this.CalculoVerticalItcontab(true);
        }

        public void UpdateItcontab(itcontab itc)
        {
            if (itc == null)
                return;

            try
            {
                this.ItcontabRep.Update(itc);
                this.OnDetailChanged(DetailChangeType.Updated, itc);
            }
            catch (Exception ex)
            {
                throw new Exception("Error quitando item contable (itcontab) de la colección", ex);
            }

            this.CalculoVerticalItcontab(true);
        }

        /// <summary>
        /// Crea y retorna un item contable
        /// </summary>
        /// <returns></returns>
        public itcontab CrearItcontab(int areadatosID, string cuentaID, string terceroID, int? docAfectaID, string tdr, string numdocr, string cuota, decimal debito, decimal credito, decimal @base, bool auto = true, string vendedorID = null)
        {
            itcontab ret = new itcontab
            {
                cuentaID = cuentaID,
                terceroID = terceroID,
                docrelaID = docAfectaID,
                cuotadocr = cuota,
                debito = debito,
                credito = credito,
                @base = @base,
                auto = auto
            };
            return ret;
        }

        public void SetCuenta(itcontab itc, cuenta cuenta)
        {
            itc.cuenta = cuenta;

            if (cuenta != null)
            {
                ProcesarCuenta(itc);
            }
        }

        /// <summary>
        /// Asigna el valor de debito o credito al item contable
        /// </summary>
        /// <param name="valor"></param>
        /// <param name="itc"></param>
        public void SetDebitoCredito(decimal valor, itcontab itc)
        {
            decimal debito, credito;

            debito = 0.00m;
            credito = 0.00m;

            // One signed value sets one side. Example: 150 gives debit 150, and -150 gives credit
            // 150 with debit 0.
            debito = valor > 0.00m ? valor : 0.00m;
            credito = valor < 0.00m ? Math.Abs(valor) : 0.00m;

            //Calculo before totalizar se debe Garantizar un Positivo
            itc.debito = debito;
            itc.credito = credito;

            this.CalculoHorzItcontab(itc, DocumentFields.ItcontabFields.Ninguno);
        }

        /// <summary>
        /// Asigna un valor positivo al debito
        /// </summary>
        /// <param name="valor"></param>
        /// <param name="itc"></param>
        public void SetDebito(decimal valor, itcontab itc, bool totalizar = true)
        {
            itc.debito = valor;
            this.CalculoHorzItcontab(itc, DocumentFields.ItcontabFields.Debito, totalizar);
        }

        /// <summary>
        /// Asigna un valor positivo al credito
        /// </summary>
        /// <param name="valor"></param>
        /// <param name="itc"></param>
        public void SetCredito(decimal valor, itcontab itc, bool totalizar = true)
        {
            itc.credito = valor;
            this.CalculoHorzItcontab(itc, DocumentFields.ItcontabFields.Credito, totalizar);
        }

        /// <summary>
        /// Asigna un valor negativo o positivo al creito o debito respectivamente
        /// </summary>
        /// <param name="valorext"></param>
        /// <param name="itc"></param>
        public void setValorex(decimal valorext, itcontab itc, bool totalizar = true)
        {
            itc.valorex = valorext;
            itc.debito = 0.0m;
            itc.credito = 0.0m;

            // The sign of the foreign value selects the path: positive amounts post as debit, and
            // zero or negative ones as credit.
            this.CalculoHorzItcontab(itc, valorext > 0 ? DocumentFields.ItcontabFields.DebitoEx : DocumentFields.ItcontabFields.CreditoEx, totalizar);
        }

        public void setValorAlterno(decimal valor)
        {
            valorAlterno = valor;

            this.CalculoVerticalItcontab(true);
        }

        /// <summary>
        /// Procesa información que hace el documento añada automaticamente sin que el usuario se de cuenta la primera vez
        /// </summary>
        /// <param name="itc"></param>

        public void ProcesarCuenta(itcontab itc)
        {
            if (TipDoc.clasedoc == ClasesComprobante.ReciboDeCaja.Codigo)
            {
                // For cash receipts, the collector and the line's cost center are taken from the
                // related invoice when they are empty. The header cost center is filled from the
                // line only if it is also empty.
                if (string.IsNullOrEmpty(Documento.cobradorID))
                {
                    if (itc.docrelaID != null)
                    {
                        //Toma del tercero de la factura el vendedor(cobrador de rbocaja) y el ccosto
                        string VendedorTercero = OC.documento.Where(d => d.id == itc.docrelaID).Select(d => d.vendedorID).SingleOrDefault();
                        Documento.cobradorID = VendedorTercero;
                    }
                }


                if (string.IsNullOrEmpty(itc.ccostoID))
                {
                    if (itc.docrelaID != null)
                    {
                        itc.ccostoID = OC.documento.Where(d => d.id == itc.docrelaID).Select(d => d.ccostoID).SingleOrDefault();
                    }
                }

                if (string.IsNullOrEmpty(Documento.ccostoID))
                {
                    Documento.ccostoID = itc.ccostoID;
                }
            }

            // Accounts that require a cost center or a related document get them from the header,
            // but only if the line has none of its own.
            if (itc.ccostoID == null && itc.cuenta != null && itc.cuenta.reqcco)
            {
                itc.ccosto = Documento.ccosto;
            }

            if (itc.docrelaID == null && itc.cuentaID != null && itc.cuenta.reqdoc)
            {
                itc.documentorela = this.Documento;
            }
        }

        /// <summary>
        /// Incia el proceso automatico de ajustar ajuste interareas
        /// </summary>
        public void AjusteAutomaticoInterareas()
        {
            try
            {
                //calcular diferencia interarea
                var difAreaCuentaList = Itcontabs.Where(itc => itc.auto == false)
                    .GroupBy(itc => new { areadatosID = itc.areadatosID, cuentaID = itc.cuentaID })
                    .Select(g => new { g.Key.areadatosID, g.Key.cuentaID, valajuste = g.Sum(itc => itc.debito - itc.credito) })
                    .Where(a => a.valajuste != 0m)
                    .ToList();

                List<itcontab> ItcontabsDif = new List<itcontab>();

                if (difAreaCuentaList.Any())
                {
                    var cuentaBalanceoInteright = ParametrosContables.CtaBalanceoInterad.Value;
                    // No inter-area adjustment is created when the balancing account is not
                    // configured.
                    if (cuentaBalanceoInteright != null)
                    {
                        foreach (var i in difAreaCuentaList)
                        {
                            string terceroID = null; //Quiere decir explicitamente que se tiene que poner 

                            // A positive net (more debit) is offset by a credit on the inter-area
                            // balancing account. A negative net is offset by a debit. Example:
                            // area 2 nets +500 and gets a 500 credit line.
                            if (i.valajuste > 0)
                            {
                                itcontab itc = new itcontab()
                                {
                                    cuentaID = cuentaBalanceoInteright,
                                    terceroID = terceroID,
                                    auto = false,
                                    credito = Math.Abs(i.valajuste),
                                    areadatosID = i.areadatosID,
                                };

                                if (string.IsNullOrEmpty(itc.detalle))
                                {
                                    // The detail takes at most the first 300 characters of the
                                    // observation, or the fixed text "INTERSEGMENTO" when there is
                                    // no observation.
                                    itc.detalle = !string.IsNullOrEmpty(Documento.observac) ? Documento.observac.Substring(0, Math.Min(300, Documento.observac.Length)) : "INTERSEGMENTO";
                                }

                                ItcontabsDif.Add(itc);
                            }
                            else
                            {
                                itcontab itc = new itcontab()
                                {
                                    cuentaID = cuentaBalanceoInteright,
                                    terceroID = terceroID,
                                    auto = false,
                                    debito = Math.Abs(i.valajuste),
                                    areadatosID = i.areadatosID
                                };

                                if (string.IsNullOrEmpty(itc.detalle))
                                {
                                    itc.detalle = !string.IsNullOrEmpty(Documento.observac) ? Documento.observac.Substring(0, Math.Min(300, Documento.observac.Length)) : "INTERSEGMENTO";
                                }
                                ItcontabsDif.Add(itc);
                            }
                        }

                        // Adjustment lines are added sorted by data area, so they receive
                        // consecutive orden values grouped by area.
                        foreach (var item in ItcontabsDif.OrderBy(t => t.areadatosID).ToList())
                        {
                            //se le adiciona el reconocimiento de que pertence a los ajustes interareas
                            this.AddItcontab(item, true, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error haciendo ajuste interáreas automatico", ex);
            }
        }

        private string DetalleDocRelaPago(string tipo, string numero, string numexterno, string cuota, DateTime fecha,
                                          decimal ValorPagoReal, decimal Saldo)
        {
            // The external number is always blanked, so it never appears in the text. Example:
            // paying 300 on a balance of 1,000 gives "ABONA DOC# ... SALDO $700 CUOTA# ...".
            numexterno = string.Empty;
            string dif = ValorPagoReal != Math.Abs(Saldo) ? " SALDO " + (Saldo - ValorPagoReal).ToString("$#,0.##") : "";

            return DescripAfectaPago(ValorPagoReal, Saldo)
                   + $"DOC# {tipo + "-" + numero } {numexterno} {dif}  CUOTA# {cuota}. {fecha.ToString("dd-MMM-yyyy")}";
        }

        private string DescripAfectaPago(decimal ValorPagoReal, decimal Saldo)
        {
            // "CANCELA" means the payment equals the balance, and "ABONA" means it is smaller. A
            // payment larger than the balance gets no prefix.
            if (ValorPagoReal == Math.Abs(Saldo))
            {
                return "CANCELA ";
            }
            else if (ValorPagoReal < Math.Abs(Saldo))
            {
                return "ABONA ";
            }

            return string.Empty;
        }

        /// <summary>
        /// Calcula los campos horizontales del item contable a partir del campo modificado
        /// </summary>
        public void CalculoHorzItcontab(itcontab itc, DocumentFields.ItcontabFields campoDeEntrada = DocumentFields.ItcontabFields.Ninguno, bool totalizar = true)
        {
            //La tasa de cambio 
            decimal tasaex = Documento.tasacambiof ?? 0.00m;

            //se ha puesto un valor en el campo vrdolar
            if (campoDeEntrada == DocumentFields.ItcontabFields.DebitoEx)
            {
                //si se ha puesto un valor negativo o es negativo el signo igual a positivo
                if (itc.valorex < 0)
                {
                    //y se cambia el signo
                    itc.valorex = -itc.valorex;
                }

                //valorex es con signo + por tanot va en el debito,ea cual sea con signo
                itc.debito = Math.Round(itc.valorex.GetValueOrDefault(0.00m) * tasaex, 2);
                itc.credito = 0.00m;
            }


            //Si se ha puesto valor en la tasa ex
            if (campoDeEntrada == DocumentFields.ItcontabFields.CreditoEx)
            {
                //entonces se cambia el signo del vr dolar a negativo, osea credito
                if (itc.valorex > 0)
                {
                    //y se cambia el signo
                    itc.valorex = -itc.valorex;
                }

                //valorex es con signo - por tanot va en el crédito,ea cual sea con signo
                itc.credito = Math.Abs(Math.Round(itc.valorex.GetValueOrDefault(0.00m) * tasaex, 2));
                itc.debito = 0.00m;
            }


            //si se a´puesto un valor en debito
            if (campoDeEntrada == DocumentFields.ItcontabFields.Debito)
            {
                if (itc.debito < 0)
                {
                    itc.debito = -itc.debito;
                }

                // A negative entry becomes positive. A non-zero debit clears the credit, so a line
                // never holds both. A zero debit leaves the credit unchanged.
                if (itc.debito != 0.00m)
                {
                    itc.credito = 0.00m;
                }
            }

            //Si se a´puesto un valor en credit
            if (campoDeEntrada == DocumentFields.ItcontabFields.Credito)
            {
                if (itc.credito < 0)
                {
                    itc.credito = -itc.credito;
                }

                if (itc.credito != 0.00m)
                {
                    itc.debito = 0.00m;
                }
            }

            if (totalizar)
            {
                this.CalculoVerticalItcontab(true);
            }
        }

        /// <summary>
        /// Recalcula los campos verticales de [debito,credito,faltante] en el documento actual
        /// </summary>
        /// <param name="notificarTotalChanged">Cuando es true se notifica el cambio del total contable</param>
        public void CalculoVerticalItcontab(bool notificarTotalChanged = true)
        {
            decimal _totalDebito = 0.00m;
            decimal _totalCredito = 0.00m;
            bool totalesOldContab = false;

            DiferenciaContabEx = 0.00m;

            foreach (var itc in this.Itcontabs)
            {
                if (itc.valorex != null)
                {
                    if (itc.valorex != 0.00m)
                    {
                        if (this.TipDoc.aplicatasacambio)
                        {
                            // The foreign difference adds up the signed foreign values, and only
                            // in documents that use exchange rates.
                            DiferenciaContabEx += itc.valorex ?? 0.00m;
                        }
                    }
                }

                //sumatorias totales
                _totalDebito += itc.debito;
                _totalCredito += itc.credito;
            }
            // valorAlterno enters the sums as an extra line: positive values go to debit, negative
            // ones to credit. Example: -250 adds 250 to credit.
            if (valorAlterno is decimal m)
            {
                _totalDebito += m > 0.00m ? m : 0.00m;
                _totalCredito += m < 0.00m ? -m : 0.00m;
            }

            // Rounding to 2 decimals before taking the difference stops leftover fractions, such
            // as from valorex * rate, from showing up as a false imbalance.
            _totalDebito = Math.Round(_totalDebito, 2);
            _totalCredito = Math.Round(_totalCredito, 2);

            //Contabilizacion manual
            DiferenciaContab = _totalDebito - _totalCredito;

            if (DiferenciaContab == 0.00m)
            {
                MensajeEstadoContab = "Sumas iguales";
                // totalesOldContab is set only when the displayed total or the difference type
                // really changed. TotalContabChanged therefore fires only on real changes, not on
                // every recalculation.
                if (TotalContab != _totalDebito || TipoDiferencia != TipoDiferenciaContable.SumasIguales)
                {
                    totalesOldContab = true;
                }
                TotalContab = _totalDebito;
                TipoDiferencia = TipoDiferenciaContable.SumasIguales;
            }
            else if (DiferenciaContab > 0.00m)
            {
                MensajeEstadoContab = "Total (DB)";
                if (TotalContab != Math.Abs(DiferenciaContab) || TipoDiferencia != TipoDiferenciaContable.TotalDebito)
                {
                    totalesOldContab = true;
                }
                TotalContab = Math.Abs(DiferenciaContab);
                TipoDiferencia = TipoDiferenciaContable.TotalDebito;
            }
            else if (DiferenciaContab < 0.00m)
            {
                MensajeEstadoContab = "Total (CR)";
                if (TotalContab != Math.Abs(DiferenciaContab) || TipoDiferencia != TipoDiferenciaContable.TotalCredito)
                {
                    totalesOldContab = true;
                }
                TotalContab = Math.Abs(DiferenciaContab);
                TipoDiferencia = TipoDiferenciaContable.TotalCredito;
            }

            // Net debit minus credit per data area. Only areas other than the header's area are
            // counted, except in accounting notes (NotaDeContabilidad), where every area is
            // counted. Any non-zero net sets HayDiferenciaContabAreaDatos.
            var difAreaCuentaList = Itcontabs
            .Where(itc => itc.areadatosID != this.Documento.areadatosID || this.TipDoc.clasedoc == ClasesComprobante.NotaDeContabilidad.Codigo)
            .GroupBy(itc => itc.areadatosID)
            .Select(g => new { areadatosID = g.Key, valor = g.Sum(itc => itc.debito - itc.credito) })
            .ToList();

            this.HayDiferenciaContabAreaDatos = false;

            if (difAreaCuentaList.Any(t => t.valor != 0.00m))
            {
                this.HayDiferenciaContabAreaDatos = true;
            }

            //Actualizar los totales en caso de experimental Recibo de caja y Comprobante de egreso
            if (new string[] { ClasesComprobante.ReciboDeCaja.Codigo, ClasesComprobante.ComprobanteDeEgreso.Codigo }.Contains(this.InfoClaseDoc.Codigo))
            {
                // In cash receipts and disbursements (ReciboDeCaja, ComprobanteDeEgreso), the
                // document total is derived from the entries. Example: debits 500 and credits
                // 1,200 give vrtotal 700.
                this.Documento.vrtotal = Math.Abs(this.Itcontabs.Select(itc => itc).Sum(itc => itc.debito - itc.credito));
            }

            //Reasignacion vrfpago
            if (this.Itfpagos.Count() == 1)
            {
                var itfp = this.Itfpagos.First();

                if (itfp.vrfpago != this.Documento.vrtotal) //si tiene un itfpago de forma de pago, tome su valor
                {
                    itfp.vrfpago = this.Documento.vrtotal;
                    this.OnValorFpagoCambia(itfp.vrfpago);
                }
            }

            CalcularDiferenciaVrfpago();

            //logica para recalcular descuentos financieros
            if (totalesOldContab && notificarTotalChanged)
            {
                OnTotalContabChanged();
            }
        }

        /// <summary>
        /// Valida si las sumas iguales son iguales en cada Area de datos para salvar el documento
        /// </summary>
        /// <exception cref="Exception"></exception>
        public void ValidarSumasIguales()
        {
            try
            {
                //validar diferencias por area de datos no manual para mensaje mas descriptivo
                if (!this.TipDoc.clasedoc.Equals(ClasesComprobante.SaldosIniciales.Codigo))
                {
                    var difAreaCuentaList = this.Itcontabs
                        .Where(itc => itc.areadatosID != this.Documento.areadatosID || this.TipDoc.clasedoc == ClasesComprobante.NotaDeContabilidad.Codigo)
                        .GroupBy(itc => itc.areadatosID)
                        .Select(g => new { areadatosID = g.Key, valor = g.Sum(itc => itc.debito - itc.credito) })
                        .ToList()
                        .Where(s => s.valor != 0.00m);

                    if (difAreaCuentaList.Any())
                    {
                        var areadatosIds = difAreaCuentaList.Select(t => t.areadatosID).ToList();

                        var areasStr = string.Join(",",
                            this.OC.areadatos.Where(ad => areadatosIds.Contains(ad.id))
                                             .Select(ad => ad.codigo.ToString() + "-" + ad.nombre).ToArray());
                        throw new TipoTotalContabException($"No hay sumas iguales por [area de datos]. La diferencia está en las areas: {areasStr}");
                    }
                }

                // TipoTotalContab decides which sign of difference is allowed. The
                // "ConDiferenciaCero" variants also accept an exact zero, while
                // "PsituacionCorrecta" requires a difference strictly on that side.
                switch (this.TipoTotalContab)
                {
                    case TipoTotalContable.SumasIguales:
                        if (this.DiferenciaContab != 0.00m)
                        {
                            throw new TipoTotalContabException($"No hay sumas iguales. La diferencia corresponde a {this.DiferenciaContab.ToString("#,0.##")}");
                        }

                        break;

                    case TipoTotalContable.Debito:
                        if (this.DiferenciaContab <= 0.00m) //si la diferencia es menor o igual a cero
                        {
                            throw new TipoTotalContabException("El total debe ser débito.");
                        }

                        break;

                    case TipoTotalContable.DebitoOsumasIguales:
                        if (this.DiferenciaContab != 0.00m)
                        {
                            if (this.DiferenciaContab <= 0.00m) //si la diferencia es menor o igual a cero
                            {
                                throw new TipoTotalContabException("El total debe ser débito.");
                            }
                        }

                        break;

                    case TipoTotalContable.Credito:
                        if (this.DiferenciaContab >= 0.00m) //si la diferencia es mayor o igual a cero
                        {
                            throw new TipoTotalContabException("El total debe ser crédito.");
                        }

                        break;

                    case TipoTotalContable.CreditoOsumasIguales:
                        if (this.DiferenciaContab != 0.00m)
                        {
                            if (this.DiferenciaContab >= 0.00m) //si la diferencia es mayor o igual a cero
                            {
                                throw new TipoTotalContabException("El total debe ser crédito.");
                            }
                        }

                        break;

                    case TipoTotalContable.Cualquiera:
                    default:
                        break;
                }

                var Mensaje = "Se encontraron items contables sin valor.";
                // Lines with zero debit, credit, base and foreign value block saving. The message
                // lists at most the first four of them.
                var ItcontabsArea = Itcontabs.Where(itc => itc.credito == 0.00m && itc.debito == 0.00m && itc.@base == 0.00m && itc.valorex.GetValueOrDefault(0.00m) == 0.00m).ToList();
                foreach (var itc in ItcontabsArea.Take(4))
                {
                    Mensaje += " " + $"cuenta:{itc.cuentaID}, posicion: {itc.orden}";
                }

                if (ItcontabsArea.Any())
                {
                    throw new TipoTotalContabException(Mensaje);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public event EventHandler TotalContabChanged;

        protected virtual void OnTotalContabChanged()
        {
            TotalContabChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion logica detalles contables Itcontab

        /// <summary>
        /// Permite reasignar el documento a esta instancia del document builder
        /// </summary>
        public virtual void ReAsignarDocumento(documento doc)
        {
            this._Documento = doc;
            // Removing before adding keeps the handler registered exactly once, even if this is
            // called repeatedly.
            this.OC.itart.Local.CollectionChanged -= Itarts_Changed;
            this.OC.itart.Local.CollectionChanged += Itarts_Changed;
        }

        /// <summary>
        /// Al añadir itcontab, se les adiciona el documento y la empresa de la cabecera
        /// </summary>
        public void AsignarDocAItcontabs()
        {
            //Ordenar y volver a enumerar los itcontab antes de guardar
            int ordenItc = 0;
            IEnumerable<itcontab> itcontabs = this.Itcontabs;
            // The counter starts at the current highest orden and goes up for every line,
            // including existing ones. Example: three lines with max orden 3, where only the
            // second is new: that line gets 5.
            ordenItc = itcontabs.Any() ? itcontabs.Max(i => i.orden) : 0;

            foreach (var itcontab in itcontabs)
            {
                ordenItc++;

                //especificar el documento a donde corresponde este item
                if (ItcontabRep.GetRepositoryEntityState(itcontab) == RepositoryEntityState.Added)
                {
                    itcontab.documento = this.Documento;
                    itcontab.empresaID = this.Documento.empresaID;

                    if (this.ReasignarOrdenIts)
                    {
                        //hace re-enumeración
                        itcontab.orden = ordenItc;
                    }

                }

            }
        }



        /// <summary>
        /// al añadir itarts, se les adiciona el campo areadatosid del encabezado
        /// </summary>
        public void AsignarDocAItems()
        {
            //Ordenar y volver a enumerar los itarts antes de guardar    
            int ordenI = 0;
            List<itart> itarts = this.Itarts.ToList();
            ordenI = itarts.Any() ? itarts.Max(i => i.orden) : 0;

            foreach (var itart in itarts)
            {
                //especificar el documento a donde corresponde este item
                if (ItartRep.GetRepositoryEntityState(itart) == RepositoryEntityState.Added)
                {
                    itart.documento = this.Documento;
                    itart.empresaID = this.Documento.empresaID;

                    // Item lines are renumbered only when they have no orden yet, and only
                    // unnumbered new lines use up the counter. Example: max 4 with two unnumbered
                    // new lines gives 5 and 6.
                    if (this.ReasignarOrdenIts && itart.orden == 0)
                    {
                        ordenI++;
                        //hace re-enumeración
                        itart.orden = ordenI;
                    }
                }
                //Incluso para los que existian y se modificaron, se les pone el area de datos
                itart.areadatosID = itart.bodega != null ? itart.bodega.areadatosID : this.Documento.areadatosID;
            }
        }


        /// <summary>
        /// al añadir itimptorete, se les adiciona el documento y la empresa del encabezado
        /// </summary>
        public void AsignarDocAItImptoRetes()
        {
            //Ordenar y volver a enumerar los itimptorete antes de guardar           
            var ordenI = 0;
            var itimptoretes = ItImptoRetes.ToList();
            ordenI = itimptoretes.Any() ? itimptoretes.Max(i => i.orden) : 0;

            foreach (var itimptorete in itimptoretes)
            {
                ordenI++;

                //especificar el documento a donde corresponde este item
                if (ItImptoReteRep.GetRepositoryEntityState(itimptorete) == RepositoryEntityState.Added)
                {
                    itimptorete.documento = this.Documento;
                    itimptorete.empresaID = this.Documento.empresaID;

                    if (this.ReasignarOrdenIts)
                    {
                        //hace re-enumeración
                        itimptorete.orden = ordenI;
                    }
                }
            }
        }

        /// <summary>
        /// al añadir itfpagos, se les adiciona el campo areadatosid del encabezado
        /// </summary>
        public void AsignarDocAItfpagos()
        {
            //Ordenar y volver a enumerar los itfpago antes de guardar
            int ordenI = 0;
            List<itfpago> itfpagos = this.Itfpagos.ToList();
            ordenI = itfpagos.Any() ? itfpagos.Max(i => i.orden) : 0;

            foreach (var itfpago in itfpagos)
            {
                ordenI++;


                //especificar el documento a donde corresponde este item
                if (ItfpagoRep.GetRepositoryEntityState(itfpago) == RepositoryEntityState.Added)
                {
                    itfpago.documento = this.Documento;
                    itfpago.empresaID = this.Documento.empresaID;

                    if (this.ReasignarOrdenIts)
                    {
                        //hace re-enumeración
                        itfpago.orden = ordenI;
                    }
                }

                // Payment lines always take the header's data area, whatever their state.
                itfpago.areadatosID = this.Documento.areadatosID;

            }
        }

        #region DetailChanged
        public event EventHandler<DetailChangedEventArgs> DetailChanged;

        protected void OnDetailChanged(DetailChangeType type, object entity)
        {
            var args = new DetailChangedEventArgs(type, entity);
            DetailChanged?.Invoke(this, args);
        }

        #endregion DetailChanged

        #region TotalDocChanged
        public event EventHandler TotalDocChanged;

        protected virtual void OnTotalDocChanged()
        {
            TotalDocChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion TotalDocChanged

        #region TotalItfpagosChanged
        public event EventHandler TotalItfpagosChanged;

        protected virtual void OnTotalItfpagosChanged()
        {
            TotalItfpagosChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion TotalItfpagosChanged

        #region areadatos
        /// <summary>
        /// Establece el areadatos 
        /// </summary>
        /// <param name="areadatosID"></param>
        /// <param name="itt"></param>
        public void SetItTranAreaDatos(int areadatosID, ittran itt)
        {
            itt.areadatosID = areadatosID;
        }
        #endregion areadatos
        #region logica itfpago

        #region managment of ittran
        /// <summary>
        /// Añade el ittran a la coleccion en memoria
        /// </summary>
        /// <param name="itt"></param>
        public void AddItTrans(ittran itt, bool totalizar = true)
        {
            //Si el ittran ya pertenece a la coleccion
            if (ItTrans.Contains(itt))
                return;

            if (itt.orden == 0)
            {
                int maxOrden = ItTrans.Any() ? ItTrans.Max(its => its.orden) : 0;
                itt.orden = maxOrden + 1;
            }

            itt.documento = Documento;

            Documento.ittrans.Add(itt);
            OnDetailChanged(DetailChangeType.Added, itt);

            if (totalizar)
            {
                this.CalculoVerticalItTrans();
            }
        }


        /// <summary>
        /// Elimina el ittran de la coleccion en memoria
        /// </summary>
        /// <param name="it"></param>
        public void RemoveItTrans(ittran it)
        {
            if (it == null)
                return;

            this.Documento.ittrans.Remove(it);

            this.ItTransRep.Remove(it);
            OnDetailChanged(DetailChangeType.Removed, it);
            this.CalculoVerticalItTrans();


        }



        /// <summary>
        /// Crea un ittran con el area de datos del documento y lo registra en el repositorio
        /// </summary>
        /// <param name="totalizar"></param>
        /// <returns></returns>
        public ittran CreateItTrans(bool totalizar = true)
        {
            // New transaction lines start as accounting movements in the header's data area and
            // are tracked for insertion right away.
            ittran itc = new ittran();
            itc.areadatosID = this.Documento.areadatosID;
            itc.tipomovcontable = true;

            UoWEF.ItTranRepo.Add(itc);
            return itc;
        }

        private List<AreaDatosResult> _AreasDatosList;

        public List<AreaDatosResult> AreasDatosList
        {
            get
            {
                if (_AreasDatosList == null)
                {
                    _AreasDatosList = ((UnitOfWorkEF)UOW).AreaDatosRepo.GetAreadatosResults(null, null, false, false);
                }

                return _AreasDatosList;
            }
        }

        /// <summary>
        /// Calcula el total para las areas de la enterprise taht responde al process
        /// </summary>
        public void CalculoVerticalItTrans()
        {
            decimal vrdebito = 0.00m;
            decimal vrcredito = 0.00m;

            this.TotalesDebito.Clear();
            this.TotalesCredito.Clear();

            foreach (var itt in ItTrans)
            {
                // Looks for the area whose parent is this line's area. SingleOrDefault throws if
                // more than one area lists it as parent. A match makes the amounts count for that
                // related area as well.
                AreaDatosResult apadre = AreasDatosList.SingleOrDefault(t => t.padreID.Equals(itt.areadatosID));

                vrdebito += itt.vrdebito;
                vrcredito += itt.vrcredito;

                //la cuenta de contrapartida lleva el valor en la naturaleza contraria
                if (itt.cuentacontrapID != null)
                {
                    // A line with a counter-account posts its amount a second time on the opposite
                    // side. Example: vrdebito 100 adds 100 to the debit total and 100 to the
                    // credit total, so such a line is balanced by itself.
                    if (itt.vrdebito > 0.00m)
                    {
                        vrcredito += itt.vrdebito;
                    }
                    else
                    {
                        vrdebito += itt.vrcredito;
                    }
                }

                //Se calcula el total debito y credito del area padre + hijas retornadas
                List<int> areaIDs = new List<int>();
                areaIDs.Add(itt.areadatosID);

                if (apadre != null)
                {
                    areaIDs.Add(apadre.id);
                }

                foreach (var areaID in areaIDs)
                {
                    // Keys are "debit_{id}" and "credit_{id}". Example: area 5 becomes "debit_5"
                    // and "credit_5". The first amount creates the key, and later ones add to it.
                    if (!TotalesDebito.ContainsKey($"debit_{areaID}"))
                    {
                        TotalesDebito.Add($"debit_{areaID}", itt.vrdebito);
                    }
                    else
                    {
                        TotalesDebito[$"debit_{areaID}"] += itt.vrdebito;
                    }

                    if (!TotalesCredito.ContainsKey($"credit_{areaID}"))
                    {
                        TotalesCredito.Add($"credit_{areaID}", itt.vrcredito);
                    }
                    else
                    {
                        TotalesCredito[$"credit_{areaID}"] += itt.vrcredito;
                    }

                    if (itt.cuentacontrapID != null)
                    {
                        if (itt.vrdebito > 0.00m)
                        {
                            if (!TotalesCredito.ContainsKey($"credit_{areaID}"))
                            {
                                TotalesCredito.Add($"credit_{areaID}", itt.vrdebito);
                            }
                            else
                            {
                                TotalesCredito[$"credit_{areaID}"] += itt.vrdebito;
                            }
                        }
                        else if (!TotalesDebito.ContainsKey($"debit_{areaID}"))
                        {
                            TotalesDebito.Add($"debit_{areaID}", itt.vrcredito);
                        }
                        else
                        {
                            TotalesDebito[$"debit_{areaID}"] += itt.vrcredito;
                        }
                    }
                }
            }

            //Reflejar totales en la cabecera del documento
            this.TotalDebito = vrdebito;
            this.TotalCredito = vrcredito;

            //Reflejar totales en la cabecera del documento
            this.DiferenciaContab = vrdebito - vrcredito;

            // Only the debit side becomes the document total, and the counter-account amounts are
            // included.
            this.Documento.vrtotal = vrdebito;
        }

        /// <summary>
        /// Este metodo calcula de forma automatica campos que están relacionados de alguna forma
        /// con uno que el usuario modificó
        /// </summary>
        /// <param name="it"></param>
        public void CalculoHorizontalItTrans(ittran it, DocumentFields.ItTransFields campoPriorizado = DocumentFields.ItTransFields.Ninguno, bool totalizar = true, List<object> listparamcalc = null)
        {
            //Se ha puesto un valor al debito
            if (campoPriorizado == DocumentFields.ItTransFields.VrDebito)
            {
                //un valor negativo se deja en positivo
                if (it.vrdebito < 0)
                {
                    it.vrdebito = -it.vrdebito;
                }

                if (it.vrdebito != 0.00m)
                {
                    it.vrcredito = 0.00m;
                }
            }

            //Se ha puesto un valor al credito
            if (campoPriorizado == DocumentFields.ItTransFields.VrCredito)
            {
                //un valor negativo se deja en positivo
                if (it.vrcredito < 0)
                {
                    it.vrcredito = -it.vrcredito;
                }

                if (it.vrcredito != 0.00m)
                {
                    it.vrdebito = 0.00m;
                }
            }

            //Se cambio la tarifa de retencion o la base
            if ((campoPriorizado == DocumentFields.ItTransFields.Tarete ||
                campoPriorizado == DocumentFields.ItTransFields.TareteID) == true)
            {

                // Both tarete paths need listparamcalc to be non-null. Each DTO type may appear at
                // most once, because SingleOrDefault throws on two matching entries.
                var taretesearch = listparamcalc.OfType<TaReteSearchDTO>().SingleOrDefault();
                var tercerosearch = listparamcalc.OfType<TerceroSearchDTO>().SingleOrDefault();

                //solo se debe mantener el valor de esta propiedad mientras no se cambie
                //restart the value
                if (taretesearch == null)
                {
                    it.vrdebito = 0.00m;
                    it.vrcredito = 0.00m;
                    it.vrbase = 0.00m;
                    it.porcenimpuesto = 0.00m;
                }

                if (taretesearch != null)
                {
                    bool esretencionsobretodo = false;
                    if (tercerosearch != null)
                    {
                        esretencionsobretodo = tercerosearch.retetodo;
                    }

                    // Retentions are always posted as credit. The amount comes from the rate, the
                    // base and the third party's "retain on everything" flag.
                    it.vrdebito = 0.00m; //Siempre es null una retencion por vrdebito
                    it.vrcredito = ImpuestosUtil.GetVrTarete(taretesearch, it.vrbase, esretencionsobretodo, null);
                }
            }

            //Se calcula el impuesto
            if (campoPriorizado == DocumentFields.ItTransFields.VrImpuesto)
            {
                // Tax is whatever remains after the base. Example: debit 119, credit 0 and base
                // 100 give vrimpuesto 19.
                it.vrimpuesto = it.vrdebito - it.vrcredito - it.vrbase; //contrapartida
            }

            //Se cambia la base
            if (campoPriorizado == DocumentFields.ItTransFields.VrBase)
            {
                // Reverse of the rule above. Example: debit 119 with tax 19 gives a base of 100.
                it.vrbase = it.vrdebito - it.vrcredito - it.vrimpuesto;
            }

            if (totalizar)
            {
                this.CalculoVerticalItTrans();
            }
        }

        /// <summary>
        /// Establece el valor debito del ittran
        /// </summary>
        /// <param name="valor"></param>
        /// <param name="itt"></param>
        public void ittran_setVrDebito(decimal valor, ittran itt, bool totalizar = true)
        {
            itt.vrdebito = valor;

            if (totalizar)
            {
                this.CalculoHorizontalItTrans(itt, DocumentFields.ItTransFields.VrDebito, totalizar);
            }
        }

        public void ittran_setVrCredito(decimal valor, ittran itt, bool totalizar = true)
        {
            itt.vrcredito = valor;
            if (totalizar)
            {
                this.CalculoHorizontalItTrans(itt, DocumentFields.ItTransFields.VrCredito, totalizar);
            }
        }

        public void ittran_setCuenta(cuenta cuenta, ittran itt)
        {
            itt.cuenta = cuenta;
            UoWEF.DC.Entry(itt);
            this.CalculoHorizontalItTrans(itt, DocumentFields.ItTransFields.Ninguno, true);
        }

        public void ittran_setCuenta(string cuentaID, ittran itt)
        {
            itt.cuentaID = cuentaID;
            UoWEF.DC.Entry(itt);
            this.CalculoHorizontalItTrans(itt, DocumentFields.ItTransFields.Ninguno, true);
        }

        public void ittran_setCuentaContrap(cuenta cuenta, ittran itt)
        {
            itt.cuentacontrap = cuenta;
            UoWEF.DC.Entry(itt);
            this.CalculoHorizontalItTrans(itt, DocumentFields.ItTransFields.Ninguno, true);
        }

        public void ittran_setCuentaContrap(string cuentaID, ittran itt)
        {
            itt.cuentacontrapID = cuentaID;
            UoWEF.DC.Entry(itt);
            this.CalculoHorizontalItTrans(itt, DocumentFields.ItTransFields.Ninguno, true);
        }

        public void ittran_setDetalle(string detalle, ittran itt)
        {
            itt.detalle = detalle;
        }

        /// <summary>
        /// no tiene nada que ver con el metodo de calcular vertical
        /// </summary>
        /// <param name="terceroID"></param>
        /// <param name="itt"></param>
        public void ittran_setTercero(string terceroID, ittran itt)
        {
            itt.terceroID = terceroID;
            this.CalculoHorizontalItTrans(itt, DocumentFields.ItTransFields.Ninguno, true);
        }

        /// <summary>
        /// se pone la base a itt y se recalcula la retencion
        /// </summary>
        /// <param name="valor"></param>
        /// <param name="itt"></param>
        public void ittran_setVrBase(decimal valor, ittran itt, TaReteSearchDTO taretesearch, TerceroSearchDTO tercerosearch, bool totalizar = true)
        {
            itt.vrbase = valor;

            List<object> listaparamcalc = new List<object>();
            listaparamcalc.Add(taretesearch);
            listaparamcalc.Add(tercerosearch);

            CalculoHorizontalItTrans(itt, DocumentFields.ItTransFields.TareteID, totalizar, listaparamcalc);
        }

        /// <summary>
        /// no tiene nada que ver con el metodo de calcular vertical
        /// </summary>
        /// <param name="valor"></param>
        /// <param name="itt"></param>
        public void ittran_setVrBaseParaDbCrImpuestoIncluido(decimal valor, ittran itt, bool totalizar = true)
        {
            itt.vrbase = valor;

            if (totalizar)
            {
                this.CalculoHorizontalItTrans(itt, (DocumentFields.ItTransFields.VrImpuesto), totalizar);
            }
        }

        /// <summary>
        /// no tiene nada que ver con el metodo de calcular vertical
        /// </summary>
        /// <param name="valor"></param>
        /// <param name="itt"></param>
        public void ittran_setVrImpuestoParaDbCrImpuestoIncluido(decimal valor, ittran itt, bool totalizar = true)
        {
            itt.vrimpuesto = valor;

            if (totalizar)
            {
                this.CalculoHorizontalItTrans(itt, (DocumentFields.ItTransFields.VrBase), totalizar);
            }
        }

        /// <summary>
        /// Establece la tarifa de retencion del ittran y recalcula su valor
        /// </summary>
        /// <param name="taretesearch"></param>
        /// <param name="tercerosearch"></param>
        /// <param name="itt"></param>
        public void ittran_setTarete(TaReteSearchDTO taretesearch, TerceroSearchDTO tercerosearch, ittran itt)
        {
            itt.tareteID = taretesearch.codigo;
            itt.porcenimpuesto = taretesearch.porcentaje;

            List<object> listaparamcalc = new List<object>();
            listaparamcalc.Add(taretesearch);
            listaparamcalc.Add(tercerosearch);

            this.CalculoHorizontalItTrans(itt, DocumentFields.ItTransFields.Tarete, true, listaparamcalc);
        }

        #endregion managment of ittran

        #endregion logica Itfpago

        #region IDisposable Support
        private bool disposedValue = false; // Para detectar llamadas redundantes

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Unsubscribing from the shared context stops it from keeping this builder
                    // alive through the event handler.
                    this.OC.itart.Local.CollectionChanged -= Itarts_Changed;
                }

                disposedValue = true;
            }
        }

        // Este código se agrega para implementar correctamente el patrón descartable.
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

    }
}
