/*
 * Holds one process-wide application object that wires settings, storage and device services into
 * factories for the sales app's view models, and tracks the single document being edited.
 * InitLocator must run before InitApp: the first creates Current and stores the services, and the
 * second builds Settings and the unit-of-work generator from them. Document view models come from
 * the Get*ViewModel methods. These reuse the stored BaseDocVM when it already has the requested
 * type, and otherwise build a new document from DocumentIDEdit, TipodocIDEdit or a saved temporary
 * document. Temporary documents are serialized strings kept in Settings.TempDocuments, keyed by
 * Guid and persisted after each change.
 */
using Fennetix.Common.Applications;
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.Settings;
using Fennetix.Common.Storage;
using ERP.Core.Mobile;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using ERP.Lic;
using ERP.Sales.Mobile.ViewModels;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using IPrintSocket = Fennetix.Common.Core.IPrintSocket;
using ERP.Constants;

namespace ERP.Sales.Mobile
{
    /// <summary>
    /// Reached through the static Current property. Most factories need InitLocator and InitApp to
    /// have run first, because they read Settings and UOWGenerator.
    /// </summary>
    public class SalesApplication : MobileApplicationBase
    {
        /// <summary>
        /// Assigned only by InitLocator. Calling it again replaces the instance, so any open
        /// document, edit ids and cached view models on the old one are no longer reachable through
        /// Current.
        /// </summary>
        public static SalesApplication Current { get; private set; }

        /// <summary>
        /// Backing field for the lazily created UOW property below. Until that property is first
        /// read, this stays null.
        /// </summary>
        public UnitOfWorkSL _UOW;
        private DocumentManager _DocManager;

        public SalesSettings Settings { get; private set; }
        public UnitOfWorkSLGenerator UOWGenerator { get; private set; }

        /// <summary>
        /// The document view model currently open for editing. GetSalesViewModel,
        /// GetReceiptViewModel and GetTransferViewModel return it unchanged when it already has the
        /// requested type, and LimpiarDocumento disposes its UOW and clears it.
        /// </summary>
        private ViewModels.DocumentViewModelBase _BaseDocVM;
        /// <summary>
        /// When this has a value, GetSalesViewModel and GetReceiptViewModel load that existing
        /// document instead of creating a new one of type TipodocIDEdit.
        /// </summary>
        public int? DocumentIDEdit { get; set; }
        public int? DocumentIDEditPedido { get; set; }
        public string TipodocIDEdit { get; set; }
        public string ClientID { get; set; }
        /// <summary>
        /// Key into Settings.TempDocuments for the temporary document to reopen.
        /// GetSelectedDocumentTemp resets it after a successful read, so it applies to one document
        /// load only.
        /// </summary>
        public Guid? SelectedDocumentTemp { get; set; }

        public IAppSettingsService AppSettingsService { get; private set; }
        public IDeviceInfoService DeviceInfoService { get; private set; }
        public IAppStoragePathService AppStoragePathService { get; private set; }

        /// <summary>
        /// Protected, so code outside the class hierarchy gets an instance only through
        /// InitLocator.
        /// </summary>
        protected SalesApplication()
        {
        }

        /// <summary>
        /// Hides the base InitApp. It reads Current, so calling it before InitLocator throws a
        /// NullReferenceException. Settings is built from the AppSettingsService that InitLocator
        /// stored.
        /// </summary>
        public static new void InitApp()
        {
            Current.Settings = new SalesSettings(Current.AppSettingsService);

            Current.UOWGenerator = new UnitOfWorkSLGenerator("sales.db", "log.db", default(AppStorageType), Current.AppStoragePathService);
        }

        /// <summary>
        /// Only assigns services. Settings and UOWGenerator stay null until InitApp runs. The
        /// device and storage services may be null, and they are passed on unchanged to
        /// DocumentManager and the generator.
        /// </summary>
        public static void InitLocator(IAppSettingsService appSetingsService, IDeviceInfoService deviceInfoService = null, IAppStoragePathService appStoragePathService = null)
        {
            Current = new SalesApplication();

            Current.AppSettingsService = appSetingsService;
            Current.DeviceInfoService = deviceInfoService;
            Current.AppStoragePathService = appStoragePathService;
        }

        public LicModel CreateLicModel()
        {
            return new LicModel(Settings.ServicioLicencias);
        }

        /// <summary>
        /// Throws InvalidOperationException when no licence id is stored. Every factory that calls
        /// it therefore fails before activation. A null or empty ServicioPersonalizado selects the
        /// fixed address, and any other value is used as given.
        /// </summary>
        public SalesModel CreateSalesModel()
        {
            if (!Settings.LicenciaMovilID.HasValue)
                throw new InvalidOperationException("No hay ID de licencia.");

            string serverURL = null;

            serverURL = "http://service.example";

            return new SalesModel(string.IsNullOrEmpty(Settings.ServicioPersonalizado) ? serverURL : Settings.ServicioPersonalizado, Settings.LicenciaMovilID.Value) { ServicioAprobaciones = Settings.ServicioAprobaciones };
        }

        /// <summary>
        /// Uses the same licence check and address choice as CreateSalesModel, but does not set
        /// ServicioAprobaciones.
        /// </summary>
        public ManagementModel CreateManagementModel()
        {
            if (!Settings.LicenciaMovilID.HasValue)
                throw new InvalidOperationException("No hay ID de licencia.");

            return new ManagementModel(string.IsNullOrEmpty(Settings.ServicioPersonalizado) ? "http://service.example" : Settings.ServicioPersonalizado, Settings.LicenciaMovilID.Value);
        }

        /// <summary>
        /// Called once, through the lazy DocManager property. The unit of work it receives is
        /// obtained separately from the UOW property.
        /// </summary>
        private DocumentManager GetDocManager()
        {
            return new DocumentManager(UOWGenerator.Create(null, AppStorageType.File), DeviceInfoService);
        }

        public POSPrinter CreatePOSPrinter(IPrintSocket socket)
        {
            return new POSPrinter(socket,
                Settings.ModeloImpresora,
                Settings.TamanoFuenteImpresion,
                Settings.TipoFuenteImpresion,
                Settings.AnchoImpresion,
                Settings.ActivarTotalGrande,
                Settings.ActivarFVContingencia,
                Settings.ActivarObservaciones,
                Settings.ActivarOriginalCliente);
        }

        /// <summary>
        /// Obtiene un ViewModel para el menú principal.
        /// </summary>
        public MainViewModel GetMainViewModel()
        {
            // Like most factories below, it asks UOWGenerator for a unit of work on each call
            // instead of using the UOW property.
            return new MainViewModel(this.AppInfo, Settings, UOWGenerator.Create(null, AppStorageType.File), UOWGenerator);
        }

        public DocumentTempsViewModel GetDocumentTempsViewModel()
        {
            return new DocumentTempsViewModel(Settings, UOWGenerator.Create(null, AppStorageType.File));
        }

        /// <summary>
        /// Obtiene un ViewModel para la activación de la aplicación.
        /// </summary>
        public ActivationViewModel GetActivationViewModel()
        {
            return new ActivationViewModel(CreateLicModel(), Settings, DeviceInfoService);
        }

        /// <summary>
        /// Obtiene un ViewModel para la vista de configuración.
        /// </summary>
        public ConfigViewModel GetConfigViewModel()
        {
            return new ConfigViewModel(Settings);
        }

        /// <summary>
        /// Obtiene un ViewModel para la sincronización de los datos de la aplicación.
        /// </summary>
        public SynchronizationViewModel GetSyncronizationViewModel()
        {
            // Captures the caller's SynchronizationContext, so it should be called on the thread
            // the view model reports back to. On a thread with no context, null is passed.
            return new SynchronizationViewModel(UOWGenerator.Create(null, AppStorageType.File), CreateSalesModel(), Settings, Settings.CodDispositivo, System.Threading.SynchronizationContext.Current);
        }

        /// <summary>
        /// Obtiene un ViewModel para el buscador de artículos.
        /// </summary>
        public ArticleSearcherViewModel GetArticleSearcherViewModel()
        {
            return new ArticleSearcherViewModel(UOWGenerator.Create(null, AppStorageType.File), Settings);
        }

        /// <summary>
        /// Obtiene un ViewModel para el buscador de terceros.
        /// </summary>
        public ThirdPartySearcherViewModel CreateThirdSearcherViewModel()
        {
            return new ThirdPartySearcherViewModel(UOWGenerator.Create(null, AppStorageType.File));
        }

        public ThirdPartyViewModel CreateThirdPartyViewModel()
        {
            return new ThirdPartyViewModel(CreateSalesModel(), UOWGenerator);
        }

        public DocumentExplorerViewModel CreateDocumentExplorerViewModel()
        {
            return new DocumentExplorerViewModel(UOWGenerator, CreateSalesModel());
        }

        public ObjVentaViewModel CreateObjVentaViewModel()
        {
            return new ObjVentaViewModel(UOWGenerator.Create(null, AppStorageType.File), CreateSalesModel(), System.Threading.SynchronizationContext.Current);
        }

        public RouteViewModel CreateRouteViewModel()
        {
            return new RouteViewModel(UOWGenerator.Create(null, AppStorageType.File), CreateSalesModel());
        }

        public RouteTrackingViewModel CreateRouteTrackingViewModel(string terID)
        {
            return new RouteTrackingViewModel(UOWGenerator.Create(null, AppStorageType.File), CreateSalesModel(), terID);
        }

        /// <summary>
        /// Obtiene un ViewModel para la vista de diagnóstico.
        /// </summary>
        public DiagnosticsViewModel GetDiagnosticsViewModel()
        {
            return new DiagnosticsViewModel();
        }

        /// <summary>
        /// Obtiene un ViewModel para la vista del log de documentos.
        /// </summary>
        public DocumentsLogViewModel GetDocumentsLogViewModel()
        {
            return new DocumentsLogViewModel(UOWGenerator, UOWGenerator.CreateLogRepo(null, AppStorageType.File));
        }

        /// <summary>
        /// Obtiene un ViewModel para la vista del log de los detalles de los problemas al aprobar
        /// </summary>
        public ApproveProblemsDetailsViewModel GetApproveProblemsDetailsViewModel(int documentID)
        {
            return new ApproveProblemsDetailsViewModel(UOWGenerator.Create(null, AppStorageType.File), documentID);
        }

        /// <summary>
        /// Obtiene un ViewModel para la vista del log.
        /// </summary>
        public DiagnosticsLogViewModel GetDiagnosticsLogViewModel()
        {
            return new DiagnosticsLogViewModel();
        }

        /// <summary>
        /// Obtiene un ViewModel para la vista de pruebas de excepciones.
        /// </summary>
        public DiagnosticsExceptionTestViewModel GetDiagnosticsExceptionTestViewModel()
        {
            return new DiagnosticsExceptionTestViewModel();
        }

        public AboutViewModel GetAboutViewModel()
        {
            return new AboutViewModel(Settings);
        }

        public SuperviseRoutesViewModel CreateSuperviseRoutesViewModel()
        {
            return new SuperviseRoutesViewModel(CreateManagementModel());
        }

        /// <summary>
        /// Does nothing when no document is open. The cast throws if the view model's UOW does not
        /// implement IDisposable. DocumentIDEdit and TipodocIDEdit are cleared so the next
        /// Get*ViewModel call does not reopen the same document. DocumentIDEditPedido and
        /// SelectedDocumentTemp are left as they are.
        /// </summary>
        public void LimpiarDocumento()
        {
            if (BaseDocVM == null)
                return;

            ((IDisposable)BaseDocVM.UOW).Dispose();
            BaseDocVM = null;
            DocumentIDEdit = null;
            TipodocIDEdit = null;
        }

        public UnitOfWorkSL UOW
        {
            get
            {
                // Created on first read and kept for the life of this instance. LimpiarDocumento
                // does not dispose it, because it disposes only the document's own UOW.
                if (_UOW == null) _UOW = UOWGenerator.Create(null, AppStorageType.File);
                return _UOW;
            }
        }

        private DocumentManager DocManager
        {
            get
            {
                if (_DocManager == null) _DocManager = GetDocManager();
                return _DocManager;
            }
        }
        public DocumentViewModelBase BaseDocVM
        {
            get { return _BaseDocVM; }
            set
            {
                _BaseDocVM = value;
            }
        }
        /// <summary>
        /// The is test also matches subclasses of SalesViewModel. The same holds for the receipt
        /// and transfer checks below.
        /// </summary>
        public bool HasSalesDocument { get { return BaseDocVM != null && BaseDocVM is SalesViewModel; } }
        public SalesViewModel DocAsSalesVM { get { return BaseDocVM is SalesViewModel ? (SalesViewModel)BaseDocVM : null; } }

        public bool HasReceiptDocument { get { return BaseDocVM != null && BaseDocVM is ReceiptViewModel; } }
        public ReceiptViewModel DocAsReciptVM { get { return BaseDocVM is ReceiptViewModel ? (ReceiptViewModel)BaseDocVM : null; } }

        public bool HasTransferDocument { get { return BaseDocVM != null && BaseDocVM is TransferViewModel; } }
        public TransferViewModel DocAsTransferVM { get { return BaseDocVM is TransferViewModel ? (TransferViewModel)BaseDocVM : null; } }

        public SalesViewModel GetSalesViewModelTest()
        {
            // Passes a fixed type code, which also overwrites TipodocIDEdit for later calls.
            string tipodocermyprueba = "PE22";
            return GetSalesViewModel(tipodocermyprueba);
        }

        /// <summary>
        /// Returns true when any one of the three tables is empty, for example on a fresh install
        /// where nothing has been synchronized yet.
        /// </summary>
        public bool ShouldSync()
        {
            return
                !UOW.tipodocRep.GetTableQuery().Any() ||
                !UOW.empresaRep.GetTableQuery().Any() ||
                !UOW.pdaRep.GetTableQuery().Any();

        }

        /// <summary>
        /// Obtiene un ViewModel de venta.
        /// </summary>
        public SalesViewModel GetSalesViewModel(string tipodocID = null)
        {
            
            // A null or empty tipodocID keeps the previous TipodocIDEdit. For example, a first
            // call with "X" followed by a call with no argument still creates documents of type
            // "X".
            if (!string.IsNullOrEmpty(tipodocID))
            {
                TipodocIDEdit = tipodocID;
            }

            SalesViewModel sVM = null;
            // An open sales document wins over every other input. DocumentIDEdit, the temp
            // selection and the type argument are not used in that case, although TipodocIDEdit
            // may already have been changed above.
            if (HasSalesDocument)
                sVM = DocAsSalesVM;
            else
            {
                
                // Selects the source in this order: a selected temporary document, otherwise a new
                // document of type TipodocIDEdit. When DocumentIDEdit has a value, the stored
                // document is loaded instead.
                if (!DocumentIDEdit.HasValue)
                {
                    if (HasSelectedDocumentTemp())
                    {
                        // Consumes the selection: SelectedDocumentTemp is null afterwards, so a
                        // second call with no open document creates a new document instead.
                        var serializedDocument = GetSelectedDocumentTemp();
                        sVM = new SalesViewModel(new SalesDocument(UOWGenerator.Create(null, AppStorageType.File), serializedDocument), CreateSalesModel(), Settings, UOWGenerator.CreateLogRepo(null, AppStorageType.File), System.Threading.SynchronizationContext.Current);
                    }
                    else
                        sVM = new SalesViewModel(DocManager.CreateNewSalesDocument(UOWGenerator.Create(null, AppStorageType.File), TipodocIDEdit), CreateSalesModel(), Settings, UOWGenerator.CreateLogRepo(null, AppStorageType.File), System.Threading.SynchronizationContext.Current);

                    
                        
                }
                else
                {
                    sVM = new SalesViewModel(DocManager.CreateSalesDocument(UOWGenerator.Create(null, AppStorageType.File),DocumentIDEdit.Value), CreateSalesModel(), Settings, UOWGenerator.CreateLogRepo(null, AppStorageType.File), System.Threading.SynchronizationContext.Current);
                }
                // Stored so that repeated calls return the same view model until LimpiarDocumento
                // or another document type replaces it.
                BaseDocVM = sVM;
            }

            return sVM;
        }
        /// <summary>
        /// Unlike the string overload, this neither reads nor sets BaseDocVM. It builds a new view
        /// model on every call and records the id in DocumentIDEditPedido instead of
        /// DocumentIDEdit.
        /// </summary>
        public SalesViewModel GetSalesViewModel(int documentID)
        {
            DocumentIDEditPedido = documentID;
            return new SalesViewModel(DocManager.CreateSalesDocument(UOWGenerator.Create(null, AppStorageType.File), DocumentIDEditPedido.Value), CreateSalesModel(), Settings, UOWGenerator.CreateLogRepo(null, AppStorageType.File), System.Threading.SynchronizationContext.Current);
        }

        public ReceiptViewModel GetReceiptViewModel()
        {
            ReceiptViewModel rVM = null;
            // If a different document type is open, it is not reused. BaseDocVM is overwritten
            // below with the new receipt view model.
            if (HasReceiptDocument)
                rVM = (ReceiptViewModel)BaseDocVM;
            else
            {
                // Unlike sales, receipts ignore SelectedDocumentTemp. They choose only between a
                // new document of type TipodocIDEdit and the stored DocumentIDEdit.
                if (!DocumentIDEdit.HasValue)
                    rVM = new ReceiptViewModel(DocManager.CreateNewReceiptDocument(UOWGenerator.Create(null, AppStorageType.File), TipodocIDEdit), CreateSalesModel(), Settings, UOWGenerator.CreateLogRepo(null, AppStorageType.File), System.Threading.SynchronizationContext.Current);
                else
                    rVM = new ReceiptViewModel(DocManager.CreateReceiptDocument(UOWGenerator.Create(null, AppStorageType.File),DocumentIDEdit.Value), CreateSalesModel(), Settings, UOWGenerator.CreateLogRepo(null, AppStorageType.File), System.Threading.SynchronizationContext.Current);

                BaseDocVM = rVM;
            }
            return rVM;
        }

        public TransferViewModel GetTransferViewModel()
        {
            TransferViewModel tVM = null;
            if (HasTransferDocument)
                tVM = (TransferViewModel)BaseDocVM;
            else
            {
                InventoryNoteDocument doc = null;
                // For transfers a non-null TipodocIDEdit takes precedence over DocumentIDEdit.
                // When both are null, DocumentIDEdit.Value throws InvalidOperationException.
                if (TipodocIDEdit != null)
                {
                    //se agrega consulta de docs en temps para evitar conflicto 
                    //cuando se creen docs de nota entr y salida rápido, antes de insertar el primero 
                    // y seguido de esto se crea el segundo
                    var firstTemp = UOW.documentoRep.GetTableQuery().Where(d => d.anulado == false && d.tipo.Equals(TipodocIDEdit) && d.estadolocal.Equals(EstadosDocLocales.Temporal.Codigo)).FirstOrDefault();
                    // The query runs on the shared UOW property and takes the first non-annulled
                    // document of this type whose local state is the temporary code. When such a
                    // document exists, it is reopened by id instead of creating a second one.
                    if (firstTemp != null)
                    {
                        doc = DocManager.CreateTransferDocument(UOWGenerator.Create(null, AppStorageType.File),firstTemp.id);
                    }
                    else
                    {
                        doc = DocManager.CreateNewTransferDocument(UOWGenerator.Create(null, AppStorageType.File), TipodocIDEdit);
                    }
                }
                else
                {
                    doc = DocManager.CreateTransferDocument(UOWGenerator.Create(null, AppStorageType.File), DocumentIDEdit.Value);
                }
                // The transfer view model is built from whichever document the branches above
                // produced, and is then stored as the open document.
                tVM = new TransferViewModel(doc, CreateSalesModel(), Settings, UOWGenerator.CreateLogRepo(null, AppStorageType.File), System.Threading.SynchronizationContext.Current);
                BaseDocVM = tVM;
            }
            return tVM;
        }

        public PortfolioViewModel CurrentPortfolioVM { get; set; }
        public DocumentCrossingViewModel CurrentDocumentCrossingVM { get; set; }

        public PortfolioViewModel CreateCurrentPortfolioViewModel(string TerceroCarteraID = null)
        {

            // Both cached view models are cleared first, so a crossing view model from an earlier
            // portfolio does not outlive it. BaseDocVM must be set, or the next line throws
            // NullReferenceException.
            CurrentPortfolioVM = null;
            CurrentDocumentCrossingVM = null;

            DocumentBuilderBase docBuilder = BaseDocVM.DocBuilderBase;
            var UOW = BaseDocVM.UOW;
            // An empty string is normalized to null, so the portfolio view model sees either a
            // real third-party id or null.
            if (string.IsNullOrEmpty(TerceroCarteraID))
            {
                CurrentPortfolioVM = new PortfolioViewModel(docBuilder, null);
            }
            else
            {
                CurrentPortfolioVM = new PortfolioViewModel(docBuilder, TerceroCarteraID);
            }
            return CurrentPortfolioVM;
        }

        /// <summary>
        /// Only the crossing view model is reset. CurrentPortfolioVM is kept so the crossing screen
        /// can return to it. As with the portfolio, BaseDocVM must be set, and an empty
        /// TerceroCarteraID becomes null.
        /// </summary>
        public DocumentCrossingViewModel CreateCurrentDocumentCrossingViewModel(itcontab cartera, string TerceroCarteraID = null)
        {
            CurrentDocumentCrossingVM = null;
            DocumentBuilderBase docBuilder = BaseDocVM.DocBuilderBase;
            var UOW = BaseDocVM.UOW;

            if (string.IsNullOrEmpty(TerceroCarteraID))
            {
                CurrentDocumentCrossingVM = new DocumentCrossingViewModel(docBuilder, CreateSalesModel(), cartera, null);
            }
            else
            {
                CurrentDocumentCrossingVM = new DocumentCrossingViewModel(docBuilder, CreateSalesModel(), cartera, TerceroCarteraID);
            }
            return CurrentDocumentCrossingVM;
        }

        public ThirdPartyViewModel CurrentThirdPartyVM { get; set; }
        /// <summary>
        /// Each call builds a new view model and replaces the cached one. Code holding the previous
        /// instance keeps a separate object.
        /// </summary>
        public ThirdPartyViewModel GetThirdPartyVM()
        {
            CurrentThirdPartyVM = CreateThirdPartyViewModel();
            return CurrentThirdPartyVM;
        }

        public DocumentExplorerViewModel CurrentDocumentExplorerVM { get; set; }
        /// <summary>
        /// Same replace-on-each-call pattern as GetThirdPartyVM.
        /// </summary>
        public DocumentExplorerViewModel GetDocumentExplorerVM()
        {
            CurrentDocumentExplorerVM = CreateDocumentExplorerViewModel();
            return CurrentDocumentExplorerVM;
        }

        public bool HasDocumentTemp()
        {
            return Settings.TempDocuments.Count > 0;
        }

        public bool HasSelectedDocumentTemp()
        {
            return this.SelectedDocumentTemp.HasValue;
        }

        public int DocumentTempCount()
        {
            return Settings.TempDocuments.Count;
        }

        /// <summary>
        /// Throws InvalidOperationException when nothing is selected. The selection is cleared only
        /// after the dictionary lookup returns.
        /// </summary>
        public string GetSelectedDocumentTemp()
        {
            if (!HasSelectedDocumentTemp())
                throw new InvalidOperationException("La propiedad 'SelectedDocumentTemp' debe estar establecida");

            var selectedDocument = Settings.TempDocuments[SelectedDocumentTemp.Value];
            SelectedDocumentTemp = null; //siempre después de obtener el documento se resetea la propiedad
            return selectedDocument;
        }

        /// <summary>
        /// Insert or replace: saving the same Guid twice keeps only the second string. The whole
        /// collection is persisted after each save.
        /// </summary>
        public void SaveDocumentTemp(Guid tempID, string serializedDocument)
        {
            if (Settings.TempDocuments.ContainsKey(tempID))
                Settings.TempDocuments[tempID] = serializedDocument;
            else
                Settings.TempDocuments.Add(tempID, serializedDocument);
            Settings.SaveTempDocuments();
        }

        /// <summary>
        /// An unknown id is a no-op, and nothing is persisted in that case.
        /// </summary>
        public void DeleteDocumentTemp(Guid tempID)
        {
            if (Settings.TempDocuments.ContainsKey(tempID))
            {
                Settings.TempDocuments.Remove(tempID);
                Settings.SaveTempDocuments();
            }
        }

        internal void SaveLog()
        {
            SalesApplication.Current.SaveLog();
        }
    }
}
