/*
 * Backs a sales document screen by wrapping a DocumentBuilderBase: the properties read and write
 * straight through to the builder's documento and raise change notifications. The payment-line
 * collection is filled from the builder's Itfpagos when the view model is built, and is then kept
 * in step both by this class's add and remove methods and by the builder's DetailChanged event.
 * SaveAsync performs the final save, writes a compressed log entry, drops any temporary copy, and
 * can then send the document. SaveDocumentTemp and DeleteDocumentTemp manage a JSON snapshot keyed
 * by the builder's DocumentTempID.
 */
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.MVVM.Messaging;
using Fennetix.Common.Serialization;
using ERP;
using ERP.Core;
using ERP.Core.Mobile;
using ERP.Core.Mobile.Exceptions;
using ERP.DAL.Mobile;
using ERP.DAL.Mobile.LogDatabase;
using ERP.Entities.Mobile;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Sales.Mobile.ViewModels
{
    public class DocumentViewModelBase : Fennetix.Common.MVVM.ViewModelBase<ApplicationPages>
    {
        /// <summary>
        /// Re-entrancy guard for SaveAsync. It is set before any work and cleared in its finally
        /// block, so a second save request while one is running returns at once.
        /// </summary>
        private bool isSaving;

        protected SalesSettings settings;

        /// <summary>
        /// Becomes true only after the builder's final save succeeds; a failed send afterwards does
        /// not reset it.
        /// </summary>
        public bool isDocumentSaved = false;
        public string vendedorID;

        public DocumentViewModelBase(
            DocumentBuilderBase docBuilderBase,
            SalesModel service,
            SalesSettings settings,
            LogRepository logRepo)
        {
            // The unit of work is taken from the builder rather than injected, so configuration
            // reads and sending use the same unit of work as the document being edited.
            UOW = docBuilderBase.UOW;
            this.logRepo = logRepo;
            Service = service;
            this.settings = settings;
            // Read once at construction, so later configuration changes are not seen by this
            // instance.
            this.vendedorID = ConfigX.PDA_VendedorID(UOW);
            this._DocBuilderBase = docBuilderBase;
            // Existing payment lines are wrapped before the DetailChanged subscription below, so
            // this initial fill cannot be duplicated by the handler.
            foreach (var itfp in DocBuilderBase.Itfpagos)
            {
                ItfpagosViewModel.Add(new SalesItfpagoViewModel(DocBuilderBase, itfp));
            }

            DocBuilderBase.DetailChanged += DocBuilderBase_DetailChanged;
        }

        public IUnitOfWork UOW { get; }

        private LogRepository logRepo { get; }

        private SalesModel Service { get; }

        #region Entities

        private DocumentBuilderBase _DocBuilderBase;
        private ObservableCollection<SalesItartViewModel> _ItemsViewModel;
        private ObservableCollection<SalesItfpagoViewModel> _ItfpagosViewModel;
        private ObservableCollection<ItcontabViewModel> _ItContabViewModel;
        private bool _enviandoDocumento;


        public DocumentBuilderBase DocBuilderBase
        {
            get
            {
                return this._DocBuilderBase;
            }
        }

        public documento Documento
        {
            get
            {
                return this.DocBuilderBase.Documento;
            }
        }

        public string TipoNumero
        {
            get
            {
                // Joins type and number with a single space; SetConsec raises a change for this
                // property because it alters the number.
                return this.Documento.tipo + " " + this.Documento.numero;
            }
        }

        public string FechaStr
        {
            get
            {
                // Pattern gives a two-digit day, the current culture's abbreviated month name and
                // a four-digit year.
                return Documento.fecha.ToString("dd MMM yyyy");
            }
        }

        public DateTime Fecha
        {
            get
            {
                return this.Documento.fecha;
            }
            set
            {
                // Notifications are raised only on a real change, and FechaFormatted is refreshed
                // too because it is derived from this value.
                if (this.Documento.fecha != value)
                {
                    this.Documento.fecha = value;
                    OnPropertyChanged(nameof(Fecha));
                    OnPropertyChanged(nameof(FechaFormatted));
                }
            }
        }

        public string FechaFormatted
        {
            get
            {
                return Fecha.ToString("dd MMM yyyy");
            }
        }

        public DateTime FechaEntrega
        {
            get
            {
                // A null delivery date reads as DateTime.MinValue, so bindings always receive a
                // value.
                return this.Documento.fechaentrega.GetValueOrDefault();
            }
            set
            {
                // Compares the nullable field with the new value; when the field is null, Equals
                // is false, so the first assignment always stores the date and notifies.
                if (!Documento.fechaentrega.Equals(value))
                {
                    this.Documento.fechaentrega = value;
                    OnPropertyChanged(nameof(FechaEntrega));
                    OnPropertyChanged(nameof(FechaEntregaFormatted));
                }
            }
        }

        public string FechaEntregaFormatted
        {
            get
            {
                return FechaEntrega.ToString("dd MMM yyyy");
            }
        }

        public bool ConsecManual { get { return this.DocBuilderBase.TipDoc.consecman; } }

        public bool ConsecManFirstSelection
        {
            get
            {
                return this.DocBuilderBase.ConsecManFirstSelection;
            }
            set
            {
                this.DocBuilderBase.ConsecManFirstSelection = value;
            }
        }

        public string NumExterno
        {
            get
            {
                return this.Documento.numexterno;
            }
            set
            {
                if (this.Documento.numexterno != value)
                {
                    this.Documento.numexterno = value;
                    OnPropertyChanged(nameof(NumExterno));
                }
            }
        }

        public string Observac
        {
            get
            {
                return this.Documento.observac;
            }
            set
            {
                if (this.Documento.observac != value)
                {
                    this.Documento.observac = value;
                    OnPropertyChanged(nameof(Observac));
                }
            }
        }

        public string NumeroDoc
        {
            get
            {
                return this.Documento.numero;
            }
        }

        public void SetConsec(int num)
        {
            this.DocBuilderBase.SetConsec(num);
            OnPropertyChanged(nameof(TipoNumero));
        }

        public ObservableCollection<SalesItartViewModel> ItartsViewModel
        {
            get
            {
                // Created lazily on first access, so this property and the two below never return
                // null.
                if (this._ItemsViewModel == null)
                {
                    this._ItemsViewModel = new ObservableCollection<SalesItartViewModel>();
                }
                return this._ItemsViewModel;
            }
        }

        public ObservableCollection<SalesItfpagoViewModel> ItfpagosViewModel
        {
            get
            {
                if (this._ItfpagosViewModel == null)
                {
                    this._ItfpagosViewModel = new ObservableCollection<SalesItfpagoViewModel>();
                }
                return this._ItfpagosViewModel;
            }
        }

        public ObservableCollection<ItcontabViewModel> ItContabsViewModel
        {
            get
            {
                if (this._ItContabViewModel == null)
                {
                    this._ItContabViewModel = new ObservableCollection<ItcontabViewModel>();
                }
                return this._ItContabViewModel;
            }
        }

        #endregion

        #region Grabar

        public string FinishDocumentMessage { get; set; }



        public Action FinishDocumentAction { get; set; } = null;

        protected bool sendAfterSave = true;
        /// <summary>
        /// Flow: skip when already saving; go back without saving when the builder reports no
        /// changes; otherwise save, log, drop the temporary copy and clear the current document.
        /// After that, optionally send, then finish. A validation error or other exception during
        /// the save shows a message and returns without navigating, and the temporary copy is kept.
        /// </summary>
        public virtual async Task SaveAsync()
        {
            if (isSaving)
            {
                return;
            }
            isSaving = true;
            try
            {
                if (!DocBuilderBase.HasChanges)
                {
                    Messaging.ShowMsgBox("El documento no tuvo ningún cambio, no se realizará ninguna acción", "Sin cambios detectados", MsgBoxMode.OK);
                    Navigation.GoBack();
                    return;
                }

                try
                {
                    Messaging.ShowLoading("Grabando...");

                    FinishDocumentMessage = null;

                    // Guardado final
                    await DocBuilderBase.SaveAsync(false, false);

                    // Runs after the save so the logged snapshot holds the stored state and
                    // number.
                    RegisterDocumentLog();

                    FinishDocumentMessage = "Documento guardado correctamente :)";
                    isDocumentSaved = true;

                    // Si existía un documento temporal, se debería borrar
                    DeleteDocumentTemp();

                    SalesApplication.Current.LimpiarDocumento();
                }
                catch (ValidationException vex)
                {
                    Messaging.ShowMsgBox(vex.Message, "Validación", MsgBoxMode.OK);
                    return;
                }
                catch (Exception exSave)
                {
                    Messaging.ShowMsgException(exSave, "El documento no se guardó", "Documento no guardado.");
                    return;
                }
                // Sending happens only when sendAfterSave is set, the company setting
                // DesencadenarAprobacionPedido is false and the device setting PDA_EnviarAuto is
                // true; if either setting check stops it, the flow falls through to FinishDocument
                // with the plain saved message.
                if (this.sendAfterSave)
                {
                    bool sendFailed = false;
                    try
                    {
                        if(!new SalesCompanySettings(UOW).DesencadenarAprobacionPedido.Value)
                        {
                            if (ERP.Core.Mobile.ConfigX.PDA_EnviarAuto(UOW))
                            {
                                Messaging.ShowLoading("enviando...");
                                var envio = new ERP.Sales.Mobile.DocInfo(UOW, Service);
                                var resin = await envio.EnviarDocumento(Documento.id);
                                // The first element of the send result is treated as a local state
                                // code; anything other than Enviado counts as a failure, and its
                                // name is looked up in Coleccion for the message.
                                if (resin[0] == ERP.Constants.EstadosDocLocales.Enviado.Codigo)
                                {
                                    FinishDocumentMessage = "Documento guardado y enviado correctamente :)";
                                }
                                else
                                {
                                    sendFailed = true;
                                    FinishDocumentMessage = "El documento se grabó correctamente en el dispositivo, pero no se envió. Intente enviarlo de nuevo en el examinador de documentos." +
                                        "Falló envío :( " + ERP.Constants.EstadosDocLocales.Coleccion[resin[0]].Nombre;
                                }
                            }
                        }
                        
                    }
                    catch (Exception)
                    {
                        // Any exception while sending is absorbed here because the document is
                        // already stored locally; the user is told to resend from the document
                        // browser.
                        sendFailed = true;
                        FinishDocumentMessage = "El documento se grabó correctamente en el dispositivo, pero no se envió. Intente enviarlo de nuevo en el examinador de documentos.";
                    }

                    if (sendFailed)
                    {
                        // On a failed send, finishing is deferred to the message box callback, and
                        // the return skips the direct FinishDocument call below; the finally block
                        // still runs at once.
                        Messaging.ShowMsgBox(
                            $"{FinishDocumentMessage}",
                            "Documento grabado. No enviado",
                            MsgBoxMode.OK,
                            () => FinishDocument()
                        );
                        return;
                    }
                }
                FinishDocument();
            }
            finally
            {
                isSaving = false;
                // Runs on every exit path, including the early returns, so the loading indicator
                // is not left showing.
                Messaging.HideLoading();
            }
        }

        private void FinishDocument()
        {
            // A caller-supplied FinishDocumentAction replaces the default back navigation
            // entirely.
            if (FinishDocumentAction == null)
            {
                Navigation.GoBack();
            }
            else
            {
                FinishDocumentAction.Invoke();
            }
        }


        public void CancelDoc()
        {
            // Nothing happens on Cancel; on OK the current document is cleared, any temporary copy
            // is deleted and the screen goes back.
            Messaging.ShowMsgBox("¿Desea salir sin grabar el documento?", "Advertencia", MsgBoxMode.OKCancel,
                onOkCallback: () =>
                {
                    SalesApplication.Current.LimpiarDocumento();
                    DeleteDocumentTemp();
                    Navigation.GoBack();
                });
        }

        #endregion

        #region Documento temporal

        public bool DocumentTempIsSaved
        {
            get
            {
                return this.DocBuilderBase.DocumentTempID != null;
            }
        }

        public async Task SaveTemporarily()
        {
            // Delegates to the builder's own temporary save, which is separate from the JSON
            // snapshot written by SaveDocumentTemp.
            await this.DocBuilderBase.SaveAsync(SaveTemporarily: true);
        }

        public void SaveDocumentTemp(bool showMsg = false, bool closeDocument = false)
        {
            // The ID is assigned only on the first call and reused afterwards, so repeated
            // temporary saves target the same stored entry; the date is refreshed on every call.
            if (DocBuilderBase.DocumentTempID == null)
            {
                DocBuilderBase.DocumentTempID = Guid.NewGuid();
            }
            DocBuilderBase.DocumentTempDate = DateTime.Now;
            // The whole builder is serialized, not just the documento, so restoring it can rebuild
            // the editing state.
            var jsonToSave = DocBuilderBase.Serialize();
            SalesApplication.Current.SaveDocumentTemp(DocBuilderBase.DocumentTempID.Value, jsonToSave);

            OnPropertyChanged(nameof(DocumentTempIsSaved));

            // showMsg is only considered when closeDocument is false; closing always shows a
            // message box whose callback clears the document and navigates back.
            if (!closeDocument)
            {
                if (showMsg)
                {
                    Messaging.ShowMsg("Grabación temporal");
                }
            }
            else
            {
                Messaging.ShowMsgBox("Se ha grabado el documento de manera temporal.", "Grabación temporal", MsgBoxMode.OK, () =>
                {
                    SalesApplication.Current.LimpiarDocumento();
                    Navigation.GoBack();
                });
            }
        }

        public void DeleteDocumentTemp()
        {
            // Does nothing when no temporary copy exists; otherwise it deletes the copy and clears
            // both ID and date, so DocumentTempIsSaved turns false.
            if (DocBuilderBase.DocumentTempID != null)
            {
                SalesApplication.Current.DeleteDocumentTemp(DocBuilderBase.DocumentTempID.Value);
                DocBuilderBase.DocumentTempID = null;
                DocBuilderBase.DocumentTempDate = null;
                OnPropertyChanged(nameof(DocumentTempIsSaved));
            }
        }

        public void RegisterDocumentLog()
        {
            // Any failure while compressing or pushing the log is caught here, so logging cannot
            // abort the save flow that calls it.
            try
            {
                byte[] compressedDoc = GZipCompression.Compress(DocBuilderBase.SerializeDocument());
                logRepo.PushNewLog(DocBuilderBase.Documento.tipo, DocBuilderBase.Documento.numero, DateTime.Now, compressedDoc);
            }
            catch (Exception ex)
            {
                new Exception("Error grabando log de documento.", ex).ToString();
            }
        }

        #endregion

        #region Itfpagos

        private void DocBuilderBase_DetailChanged(object sender, DetailChangedEventArgs e)
        {
            // Types are matched by simple name only, and events for other detail types are
            // ignored.
            if (e.EntityType.Name == typeof(itfpago).Name)
            {
                if (e.ChangeType == DetailChangeType.Added)
                {
                    var itf = (itfpago)e.Entity;
                    // Both branches look up the view model first: an added line already wrapped is
                    // not added twice, and removal of an unknown line does nothing.
                    if (this.GetItfpagoVM(itf) == null)
                    {
                        this.ItfpagosViewModel.Add(new SalesItfpagoViewModel(DocBuilderBase, itf));
                    }
                }
                if (e.ChangeType == DetailChangeType.Removed)
                {
                    var itf = (itfpago)e.Entity;
                    var itvm = this.GetItfpagoVM(itf);
                    if (itvm != null)
                    {
                        this.ItfpagosViewModel.Remove(itvm);
                    }
                }
            }
        }

        public SalesItfpagoViewModel GetItfpagoVM(itfpago it)
        {
            // Matches with == on the wrapped entity and returns null when no view model wraps it.
            return ItfpagosViewModel.Where(ivm => ivm.itfp == it).FirstOrDefault();
        }

        public void AdicionarItfpago(SalesItfpagoViewModel itfVM)
        {
            // The view model is added before the builder is told, so if the builder reports the
            // addition through DetailChanged, the handler finds it already present and skips it.
            this.ItfpagosViewModel.Add(itfVM);
            this.DocBuilderBase.AddItfpago(itfVM.itfp);
        }

        public void QuitarItfpago(SalesItfpagoViewModel itfvm)
        {
            this.ItfpagosViewModel.Remove(itfvm);
            // Removing the view model first means the handler's lookup finds nothing if the
            // builder reports the removal.
            this.DocBuilderBase.RemoveItfpago(itfvm.itfp, true);
        }

        public int? ItfpagoEditVMPosition { get; set; }

        public SalesItfpagoViewModel CrearNuevoItfpagoVM(string fpagoID = null)
        {
            // The new line is created through the builder but its view model is not placed in the
            // collection; that happens only in ConfirmarItfpagoVM.
            var itf = this.DocBuilderBase.CreateItfpago(fpagoID, 0, true);
            return new SalesItfpagoViewModel(DocBuilderBase, itf) { IsNewItfpago = true };
        }

        public void ConfirmarItfpagoVM(SalesItfpagoViewModel itfpagoVM)
        {
            // Confirming the same view model again is a no-op because of the Contains check, and
            // IsNewItfpago is cleared only on the first confirmation.
            if (!this.ItfpagosViewModel.Contains(itfpagoVM))
            {
                this.AdicionarItfpago(itfpagoVM);
                itfpagoVM.IsNewItfpago = false;
            }
        }

        public bool EnviandoDocumento
        {
            get
            {
                return _enviandoDocumento;
            }
            set
            {
                _enviandoDocumento = value; OnPropertyChanged(nameof(EnviandoDocumento));
            }
        }

        public async Task enviar()
        {
            await Task.Delay(0);
        }

        #endregion

        #region Geolocalización

        public bool HasGeolocation
        {
            get
            {
                // Both null and empty coordinates count as no geolocation.
                return !String.IsNullOrEmpty(Documento.geocoordenadas);
            }
        }

        public string Geolocation
        {
            get
            {
                return Documento.geocoordenadas;
            }
        }

        public string GeolocationInfo { get; set; }

        public void SetGeolocation(double lat, double lon)
        {
            // Latitude and longitude are stored as a single string built by GeolocationHelper;
            // Geolocation returns that string unchanged.
            Documento.geocoordenadas = Fennetix.Common.Geolocation.GeolocationHelper.GeocoordinateToString(lat, lon);
        }

        #endregion
    }

    #region ViewModels
    public class ItcontabViewModel : Fennetix.Common.MVVM.ViewModelBase
    {
        private ReceiptDocument ReceiptDoc;
        private itcontab _Item;

        public ItcontabViewModel(ReceiptDocument ReceiptDoc, itcontab itcontab)
        {
            this.ReceiptDoc = ReceiptDoc;
            this._Item = itcontab;
        }

        public itcontab Item => _Item;

        /// <summary>
        /// Net amount as debit minus credit; for example debito 100 and credito 30 gives 70, and a
        /// credit-only line gives a negative value.
        /// </summary>
        public decimal Valor { get { return Item.debito - Item.credito; } }
    }
    public class MainMenuItemViewModel : Fennetix.Common.MVVM.MenuItemViewModelBase<MainMenuOptions, AppImages>
    {
        public MainMenuItemViewModel()
        {
        }
    }
    #endregion
}
