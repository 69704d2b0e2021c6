/*
 * Loads the device's local documents of six comprobante classes (FacturaDeVenta, Pedido, Remision,
 * Cotizacion, ReciboDeCaja, TrasladoEntreBodegas) into two lists of row view models, one with
 * every document and one with only those that can be sent. EnviarDocumentos walks the pending list
 * one document at a time, updates each row's status text and raises SendingDocument before and
 * after each attempt. It also collects the rows that were sent, and the view drops them later by
 * calling RemoveNoPendingsDocs. The same view model fetches the seller's order history from the
 * server for review, downloads single documents to view or copy, voids or unvoids local documents,
 * and lets a user approve a row so it joins the pending list.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using ERP.Constants;
using ERP.Core.Mobile;
using ERP.Entities.Mobile;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile.DTO;
using ERP.Entities.Mobile.LogDatabase.DTO;
using System.Threading.Tasks;
using Fennetix.Common.MVVM;

namespace ERP.Sales.Mobile.ViewModels
{
    public class DocumentExplorerViewModel : ViewModelBase<ApplicationPages>
    {      
        /// <summary>
        /// Created once in the constructor against the local database and shared with
        /// DocInfoService, so all local reads and sends here go through this one unit of work.
        /// </summary>
        public UnitOfWorkSL UOW;
        /// <summary>
        /// Kept so the copy flow and the document viewer can each create their own separate unit of
        /// work instead of using UOW.
        /// </summary>
        public UnitOfWorkSLGenerator uowGenerator;
        DocInfo DocInfoService;
        SalesModel SalesService;
        /// <summary>
        /// Filled on the first IsLocalTipodoc call and never reloaded afterwards.
        /// </summary>
        List<tipodoc> tipodocsInDevice;


        //Estas listas guardan los modelos de vista para documentos pedidos, recaudos y traslados cabecera e items  
        private List<DocumentExplorerInfodocViewModel> _ListAllDocumentsExplorerItemVM;

        /// <summary>
        /// Holds the same row instances as the all-documents list, so status changes made while
        /// sending show in both lists.
        /// </summary>
        private List<DocumentExplorerInfodocViewModel> _ListPendingDocumentsExplorerItemVM;

        private List<DocumentExplorerInfodocViewModel> _ListadocsCargues;

        //Estas listas son para poder enlistar los items en el xaml y mostrarlos de forma pendiente o todos


        public List<DocumentExplorerInfodocViewModel> ListAllDocumentsExplorerInfodocVM
        {
            get
            {
                // Created on first access so callers can Clear or Add without a null check; the
                // two getters below follow the same pattern.
                if (_ListAllDocumentsExplorerItemVM == null)
                {
                  
                    _ListAllDocumentsExplorerItemVM = new List<DocumentExplorerInfodocViewModel>();
                }
                return _ListAllDocumentsExplorerItemVM;

            }

        }

        public List<DocumentExplorerInfodocViewModel> ListPendingDocumentsExplorerInfodocVM
        {
            get
            {
                if (_ListPendingDocumentsExplorerItemVM == null)
                {
                   
                    _ListPendingDocumentsExplorerItemVM = new List<DocumentExplorerInfodocViewModel>();

                }
                return _ListPendingDocumentsExplorerItemVM;

            }
        }

        public List<DocumentExplorerInfodocViewModel> ListadocsCargues
        {
            get
            {
                if (_ListadocsCargues == null)
                {
                    _ListadocsCargues = new List<DocumentExplorerInfodocViewModel>();
                }
                return _ListadocsCargues;
            }
        }



        List<documentoDTO> _ReviewDocuments = new List<documentoDTO>();
        public List<documentoDTO> ReviewDocuments
        {
            get => _ReviewDocuments;
            set
            {
                _ReviewDocuments = value; OnPropertyChanged(nameof(ReviewDocuments));
            }
        }

        WorkSummaryViewModel _workSummaryVM;
        public WorkSummaryViewModel WorkSummaryVM
        {
            get { return _workSummaryVM; }
            set { _workSummaryVM = value; OnPropertyChanged(nameof(WorkSummaryVM)); }
        }

        /// <summary>
        /// Set only by EnviarDocumentos; the public property has no setter, so only that method can
        /// start or end a send run.
        /// </summary>
        bool _Enviando;
        public bool Enviando
        {
            get { return _Enviando; }
        }

        /// <summary>
        /// False while LoadAllDocuments runs and true only after it finishes, so it stays false if
        /// loading throws.
        /// </summary>
        public bool IsLoad { get; set; }

        /// <summary>
        /// Rows sent successfully in the last EnviarDocumentos run; they leave the pending list
        /// only when RemoveNoPendingsDocs is called, so they stay visible with their status until
        /// then.
        /// </summary>
        List<DocumentExplorerInfodocViewModel> ListaInfodocVMBorrar = new List<DocumentExplorerInfodocViewModel>();


        /// <summary>
        /// Loads the documents right away; any load exception propagates, so construction fails
        /// when loading fails.
        /// </summary>
        public DocumentExplorerViewModel(UnitOfWorkSLGenerator uowGen, SalesModel salesModel)
        {
            uowGenerator = uowGen;
            UOW = uowGen.Create(appStorageType: Fennetix.Common.Storage.AppStorageType.LocalDb);
            SalesService = salesModel;
            DocInfoService = new DocInfo(UOW, salesModel);
            try
            {
                LoadAllDocuments();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public void LoadAllDocuments()
        {
            try
            {
                IsLoad = false;
                var result = DocInfo.CargarDocumentos(UOW, ClasesComprobante.FacturaDeVenta.Codigo, ClasesComprobante.Pedido.Codigo, ClasesComprobante.Remision.Codigo, ClasesComprobante.Cotizacion.Codigo , ClasesComprobante.ReciboDeCaja.Codigo, ClasesComprobante.TrasladoEntreBodegas.Codigo);

                //Definición de objetos "viewmodels"

                //Hallamos todos los documentos
                ListAllDocumentsExplorerInfodocVM.Clear();

                foreach (DocumentoInfo_Result dinfo in result)
                {
                    // Every row starts with marcado set to true.
                    ListAllDocumentsExplorerInfodocVM.Add(new DocumentExplorerInfodocViewModel() { DocInfo_Result = dinfo, marcado = true });
                }



                ListPendingDocumentsExplorerInfodocVM.Clear();
                // SePuedeEnviar is checked once, at load time; a row that becomes sendable later
                // joins the pending list only through AprobarManual or another load.
                foreach (var d in ListAllDocumentsExplorerInfodocVM.Where(d => d.SePuedeEnviar))
                {
                    ListPendingDocumentsExplorerInfodocVM.Add(d);
                }
                IsLoad = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region Mover de Documentos

        public async Task EnviarDocumentos()
        {
            // A call made while a run is in progress returns at once; the flag is set before the
            // first await, so the second call already sees it.
            if (Enviando) return;
            _Enviando = true;

            Messaging.ShowMsg("Preparando envio...", 0);
            await Task.Delay(TimeSpan.FromSeconds(2));

            // Cleared so that only this run's successes are removed later.
            ListaInfodocVMBorrar.Clear();

            // Iterates a snapshot, so the pending list can be changed during the awaits (for
            // example by AprobarManual) without breaking the loop.
            foreach (var dVM in ListPendingDocumentsExplorerInfodocVM.ToList())
            {
                var bloq = false;

                try
                {
                    // Drops the exception from an earlier attempt so a retry shows only new
                    // errors.
                    dVM.errorinfo = null; // reiniciar los errores pasados

                    dVM.StatusMessage = "enviando...";
                    dVM.Enviando = true;
                    // First raise, so the view can show the "enviando..." state before the network
                    // call.
                    OnSendingDocument();

                    // The result is a string array: index 0 is the local state code, index 1 is
                    // the error text, and index 2 is converted to an integer and passed to
                    // SepararMercancia.
                    var resultado = await DocInfoService.EnviarDocumento(dVM.DocumentoID);

                    if (resultado[0] == EstadosDocLocales.Enviado.Codigo)
                    {
                        dVM.StatusMessage = "enviado :)";

                        // Only orders trigger goods separation, and only when the company setting
                        // DesencadenarAprobacionPedido is on; the setting is read again for each
                        // document.
                        if (dVM.clasedoc == ClasesComprobante.Pedido.Codigo
                            && new SalesCompanySettings(UOW, null).DesencadenarAprobacionPedido.Value)
                        {
                            // Separar la mercancía del pedido
                            var resultado2 = await DocInfoService.SepararMercancia(Convert.ToInt32(resultado[2]), dVM.DocumentoID);
                            // Item1 true means separation failed and Item3 holds the message; the
                            // row is still queued for removal below, because the document itself
                            // was sent.
                            if (resultado2.Item1)
                                Messaging.ShowMsgBox(resultado2.Item3, "Error al separar mercancía");
                            else
                            {                                
                                // A non-empty Item2 flags the row with IsCediProblems, while its
                                // status still reads as completed.
                                if (resultado2.Item2.Any())
                                    dVM.IsCediProblems = true;
                                
                                dVM.StatusMessage = "aprobación completada";
                            }
                        }

                        // Si envio bien removemos de la cola de envíos en la app
                        ListaInfodocVMBorrar.Add(dVM);
                    }
                    else
                    {                        
                        // On a non-sent state, the status shows the state's name looked up by the
                        // returned code, and the row stays in the pending list for a retry.
                        dVM.StatusMessage = EstadosDocLocales.Coleccion[resultado[0]].Nombre;

                        dVM.ErrorInfoText = resultado[1];

                        if (bloq && !ListaInfodocVMBorrar.Contains(dVM))
                            ListaInfodocVMBorrar.Add(dVM);
                    }

                    // Second raise, so the view can refresh to the final status of this document.
                    OnSendingDocument();
                }
                catch (Exception ex)
                {                    
                    // Each document's exception is caught here, so one failure does not stop the
                    // remaining documents; the row stays pending.
                    dVM.StatusMessage = "ERROR. problemas al enviar";
                    
                    var errmsg = ex.Message;
                    // Joins the messages of the whole inner-exception chain: an outer "A" wrapping
                    // an inner "B" gives "A B". After the loop ex is the innermost exception, and
                    // that is what errorinfo stores.
                    while (ex.InnerException != null)
                    {
                        errmsg += " " + ex.InnerException.Message;
                        ex = ex.InnerException;
                    }

                    dVM.ErrorInfoText = errmsg;
                    dVM.errorinfo = ex;

                }

            }
            _Enviando = false;
        }

        /// <summary>
        /// Removes the rows queued by the last send run, then clears the queue, so a second call
        /// does nothing.
        /// </summary>
        public void RemoveNoPendingsDocs()
        {
            foreach (var r in ListaInfodocVMBorrar)
            {
                ListPendingDocumentsExplorerInfodocVM.Remove(r);
            }
            ListaInfodocVMBorrar.Clear();
        }

        public event EventHandler SendingDocument;

        /// <summary>
        /// The null check skips raising the event when nothing is subscribed.
        /// </summary>
        protected void OnSendingDocument()
        {
            if (SendingDocument != null)
                SendingDocument(this, EventArgs.Empty);
        }


        #endregion

        #region Documentos en Revision

        /// <summary>
        /// Fetches the current seller's order history from SalesService; errors are shown to the
        /// user instead of thrown, and the loading indicator is hidden in every case.
        /// </summary>
        public async Task LoadReview()
        {
            try
            {
                Messaging.ShowLoading("Cargando documentos para revisión");
                var vendedorId = ConfigX.PDA_VendedorID(UOW);
                ReviewDocuments = await SalesService.GetSalesOrdersHistoryByVendor(vendedorId);
            }
            catch (Exception ex)
            {
                Messaging.ShowMsgException(ex);
            }
            finally
            {
                Messaging.HideLoading();
            }
        }

        #endregion

        #region Revision de documentos

        /// <summary>
        /// Compares tipodocID to each local tipodoc codigo as an exact string; the first call loads
        /// every tipodoc row into the cache.
        /// </summary>
        public bool IsLocalTipodoc(string tipodocID)
        {
            if (tipodocsInDevice == null)
                tipodocsInDevice = UOW.tipodocRep.GetQuery().ToList();
            
            if (tipodocsInDevice.Where(t => t.codigo == tipodocID).Any())
                return true;

            return false;
        }

        /// <summary>
        /// Shows the error and returns null on failure, which is why ViewDocument and CopyDocument
        /// check for null.
        /// </summary>
        async Task<documentoDTO> DownloadDoc(documentoDTO doc)
        {            
            try
            {
                Messaging.ShowLoading("Descargando documento...");                

                return await SalesService.GetSalesOrderDTOById(doc.id);
            }
            catch (Exception ex)
            {
                Messaging.ShowMsgException(ex, "Problema descargando documento para copiar.");
                return null;
            }
            finally
            {
                Messaging.HideLoading();
            }
        }

        #endregion

        #region Copiar documentos

        /// <summary>
        /// After the user confirms, downloads the full document and refuses class codes RC and NT.
        /// The copy is made through DocumentHelper with a fresh unit of work from uowGenerator.
        /// </summary>
        public void CopyDocument(documentoDTO doc)
        {
            
            Messaging.ShowMsgBox("¿Desea crear un nuevo documento a partir del documento seleccionado?", "Copiar", Fennetix.Common.MVVM.Messaging.MsgBoxMode.YesOrNo, async () => {                

                var documento = await DownloadDoc(doc);

                if (documento == null) return;

                if (documento.clasedoc == "RC")                
                {
                    Messaging.ShowMsgBox("No se pueden copiar Recaudos");
                    return;
                }

                if (documento.clasedoc == "NT")
                {
                    Messaging.ShowMsgBox("No se pueden copiar Traslados");
                    return;
                }

                try
                {
                    Messaging.ShowLoading("Copiando...");

                    var docHelper = new DocumentHelper(uowGenerator.Create(), SalesApplication.Current.DeviceInfoService);

                    var newDoc = await docHelper.CopyDocument(documento);

                    Messaging.ShowMsgBox($"Se creó un nuevo documento '{newDoc.Documento.tipo}-{newDoc.Documento.numero}'. Podrá verlo en el examinador de documentos", "Documento creado correctamente.");
                }
                catch (Exception ex)
                {
                    Messaging.ShowMsgException(ex, "Problema copiando documento.");
                }
                finally
                {
                    Messaging.HideLoading();
                }
            });

        }

        #endregion

        #region Ver documentos

        public DocumentViewerViewModel CurrentDocumentViewerViewModel { get; set; }

        /// <summary>
        /// async void, so callers cannot await it; download errors are handled inside DownloadDoc,
        /// and the viewer model is set before navigation starts.
        /// </summary>
        public async void ViewDocument(documentoDTO doc)
        {
            documentoDTO documento = await DownloadDoc(doc);

            if (documento == null) return;

            CurrentDocumentViewerViewModel = new DocumentViewerViewModel(documento, uowGenerator);

            try
            {
                // Al navegar a docviewer
                Navigation.Navigate(ApplicationPages.DocumentViewer, "from=DocumentExplorerViewModel");
            }
            catch (Exception)
            {
                // Ignoro excepción cuando a cancelado navegar
            }            
        }


        #endregion

        #region Anular documento

        /// <summary>
        /// A null argument is ignored. The prompt toggles on anulado: when anulado is true the user
        /// is asked to "desanular" under the title "Desanular", otherwise to "anular".
        /// </summary>
        public void AnularDocumento(DocumentoInfo_Result docinforesult)
        {
            if (docinforesult == null) { return; }

            string msg = $"¿Esta seguro que desea {(docinforesult.anulado ? "desanular" : "anular")} este documento?";
            string title = docinforesult.anulado ? "Desanular" : "Anular";
           

            Messaging.ShowMsgBox(msg, title, Fennetix.Common.MVVM.Messaging.MsgBoxMode.YesOrNo, () => {
                try
                {
                    DocInfoService.AnularDocumento(docinforesult);
                }
                catch (Exception ex)
                {
                    Messaging.ShowMsgException(ex, "Error anulando");
                }
            });

        }

        #endregion

        #region Aprobar documentos de Remision-Guía y Pedido

        /// <summary>
        /// Sets EnvioAprobado first, then re-checks SePuedeEnviar. The row is added at most once,
        /// and extraAction runs only when it is actually added; if the row is still not sendable,
        /// only the flag changes.
        /// </summary>
        public void AprobarManual(DocumentExplorerInfodocViewModel it, Action extraAction = null)
        {
            Messaging.ShowMsgBox("Si aprueba el envio de este documento, se agregará a la lista de pendientes y deberá enviarlo.", "¿Desea aprobar el envío de este documento?", Fennetix.Common.MVVM.Messaging.MsgBoxMode.YesOrNo, () =>
            {
                it.EnvioAprobado = true;
                if (it.SePuedeEnviar)
                {
                    if (ListPendingDocumentsExplorerInfodocVM.Contains(it)) return;
                    
                    ListPendingDocumentsExplorerInfodocVM.Add(it);
                    extraAction?.Invoke(); // Cambiar a la pestaña pendiente en el view
                    Messaging.ShowMsg("Completado! por favor revise la lista de pendientes por enviar", 7000);
                }
            });
        }
        #endregion
    }
}
