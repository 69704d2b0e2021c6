/*
 * Drives the sales app's main menu. The constructor builds the menu entries, SelectMenuItem sends
 * a tapped entry to a page or into document creation, and CheckForAppState refreshes each entry's
 * highlight, counter and enabled state from settings and the local database. Document creation
 * runs through NewDocument, which offers only classes with at least one tipodoc, then
 * ChoiceDocumento, which stores the chosen tipodoc in SalesApplication.Current before
 * NavigateToDocumentActivity opens the page. ImportDocuments reads a JSON file of serialized
 * documents, saves each one in its own unit of work and then raises the tipodoc consecutives.
 */
using Fennetix.Common.Core;
using Fennetix.Common.MVVM;
using Fennetix.Common.MVVM.Messaging;
using Fennetix.Common.WebApi.Client;
using ERP.Constants;
using ERP.Core.Mobile;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using ERP.Sales.Mobile.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;

namespace ERP.Sales.Mobile.ViewModels
{
    public class MainViewModel : ViewModelBase<ApplicationPages>
    {
        /// <summary>
        /// Holds the ShouldUpdate flag and the device activation check used by CheckForAppState.
        /// </summary>
        readonly SalesSettings settings;
        /// <summary>
        /// Shared unit of work for the tipodoc lookups, the pending-document count and the
        /// consecutive update after an import.
        /// </summary>
        private readonly UnitOfWorkSL uow;
        /// <summary>
        /// Source of a separate unit of work for each imported document, so each document is added
        /// and saved apart from uow and from the other entries.
        /// </summary>
        private readonly UnitOfWorkSLGenerator uowGen;
        ObservableCollection<MainMenuItemViewModel> _MenuItems;
        ObservableCollection<MainMenuItemViewModel> _MenuGerencialItems;
        Fennetix.Common.Applications.AppInfo _AppInfo;
        /// <summary>
        /// Limits the overdue-sync prompt in CheckForAppState to the first time it qualifies for
        /// this instance.
        /// </summary>
        bool firstTimeDisplayed = true;

        public MainViewModel(Fennetix.Common.Applications.AppInfo appInfo, SalesSettings settings, UnitOfWorkSL uow, UnitOfWorkSLGenerator uowGen)
        {
            this._AppInfo = appInfo;
            this.settings = settings;
            this.uow = uow;
            this.uowGen = uowGen;
            // Fills MenuItems at construction, so the GetMenuItemByID lookups in CheckForAppState
            // find their entries.
            CreateMainMenu();
        }

        /// <summary>
        /// Created on first access; CreateMainMenu fills it through this getter.
        /// </summary>
        public ObservableCollection<MainMenuItemViewModel> MenuItems
        {
            get
            {
                if (_MenuItems == null)
                {
                    _MenuItems = new ObservableCollection<MainMenuItemViewModel>();
                }
                return _MenuItems;
            }
        }

        public ObservableCollection<MainMenuItemViewModel> MenuGerencialItems
        {
            get
            {
                if (_MenuGerencialItems == null)
                {
                    _MenuGerencialItems = new ObservableCollection<MainMenuItemViewModel>();
                }
                return _MenuGerencialItems;
            }
        }

        public Fennetix.Common.Applications.AppInfo AppInfo
        {
            get
            {
                return _AppInfo;
            }
        }

        /// <summary>
        /// Reads and writes go straight through to the settings object; nothing is cached here.
        /// </summary>
        public bool ShouldUpdate
        {
            get
            {
                return settings.ShouldUpdate;
            }
            set
            {
                settings.ShouldUpdate = value;
            }
        }

        /// <summary>
        /// Each Id added here must appear exactly once, because GetMenuItemByID uses Single.
        /// </summary>
        void CreateMainMenu()
        {
            #region Item 0

            MainMenuItemViewModel item0 = new MainMenuItemViewModel()
            {
                Id = MainMenuOptions.New,
                Titulo = "Nuevo documento",
                Detalle = "Crear nuevo documento",
                ImageCode = AppImages.Add,
            };

            #endregion

            #region Item 1

            MainMenuItemViewModel item1 = new MainMenuItemViewModel()
            {
                Id = MainMenuOptions.ExamineDocuments,
                Titulo = "Examinar documentos",
                Detalle = "Administre todos los documentos del dispositivo",
                ImageCode = AppImages.FindPage,
            };

            #endregion

            #region Item 2

            MainMenuItemViewModel item2Statistics = new MainMenuItemViewModel()
            {
                Id = MainMenuOptions.StatisticsWeb,
                Titulo = "Estadísticas",
                Detalle = "Estadísticas de ventas y recaudos",
                ImageCode = AppImages.GraphBar,
            };

            #endregion

            #region Item 3

            MainMenuItemViewModel item3 = new MainMenuItemViewModel()
            {
                Id = MainMenuOptions.SalesTarget,
                Titulo = "Objetivos de venta",
                Detalle = "Objetivos de venta y recaudos",
                ImageCode = AppImages.GraphBar,
            };

            #endregion

            #region Item 4

            MainMenuItemViewModel item4Rutas = new MainMenuItemViewModel()
            {
                Id = MainMenuOptions.Routes,
                Titulo = "Rutas",
                Detalle = "Rutas de ventas",
                ImageCode = AppImages.Route
            };

            #endregion

            #region Item 5

            MainMenuItemViewModel item5Synchronization = new MainMenuItemViewModel()
            {
                Id = MainMenuOptions.Synchronization,
                Titulo = "Sincronización",
                Detalle = "Sincronización de la bd local",
                ImageUri = new Uri("img/appbar.refresh.rest.png", UriKind.Relative),
                ImageCode = AppImages.Refresh
            };

            #endregion

            #region Item 6

            MainMenuItemViewModel item6 = new MainMenuItemViewModel()
            {
                Id = MainMenuOptions.LoadsAndUnloads,
                Titulo = "Cargues",
                Detalle = "Cargues / Descargues",
                ImageCode = AppImages.ArrowUpDown
            };

            #endregion

            #region Item 8

            MainMenuItemViewModel item8Catalog = new MainMenuItemViewModel()
            {
                Id = MainMenuOptions.Catalog,
                Titulo = "Catálogo",
                Detalle = "Catálogo gráfico de productos",
                ImageCode = AppImages.TilesNine
            };

            #endregion

            #region Item 9

            MainMenuItemViewModel item9Cliente = new MainMenuItemViewModel()
            {
                Id = MainMenuOptions.ThirdParties,
                Titulo = "Clientes",
                Detalle = "Consulta de terceros",
                ImageCode = AppImages.User
            };

            #endregion

            #region Item 10

            MainMenuItemViewModel item10Diagnostico = new MainMenuItemViewModel()
            {
                Id = MainMenuOptions.Diagnostics,
                Titulo = "Diagnóstico y soporte",
                Detalle = "Identificar y resolver problemas comunes",
                ImageCode = AppImages.HeartPulse
            };

            #endregion

            // The order of these Add calls is the order in which the entries are shown in the
            // menu.
            MenuItems.Add(item0);
            MenuItems.Add(item1);
            MenuItems.Add(item3);
            MenuItems.Add(item4Rutas);
            MenuItems.Add(item5Synchronization);
            MenuItems.Add(item6);
            MenuItems.Add(item8Catalog);
            MenuItems.Add(item9Cliente);
            MenuItems.Add(item10Diagnostico);
        }

        /// <summary>
        /// Single throws if the id is missing or appears more than once. CheckForAppState relies on
        /// New, Synchronization and ExamineDocuments each being added exactly once.
        /// </summary>
        MainMenuItemViewModel GetMenuItemByID(MainMenuOptions id)
        {
            return MenuItems.Where(i => i.Id == id).Single();
        }

        /// <summary>
        /// Routes a tapped entry by its Id. Most cases navigate directly, and New opens the
        /// document-class dialog. LoadsAndUnloads skips that dialog and goes straight to tipodoc
        /// selection for transfers. Any other id does nothing.
        /// </summary>
        public void SelectMenuItem(MainMenuItemViewModel it)
        {
            switch (it.Id)
            {

                case MainMenuOptions.New:
                    NewDocument();
                    break;
                case MainMenuOptions.ExamineDocuments:
                    Navigation.Navigate(ApplicationPages.DocumentExplorer);
                    break;
                case MainMenuOptions.StatisticsWeb:
                    Navigation.Navigate(ApplicationPages.StatisticsWeb);
                    break;
                case MainMenuOptions.SalesTarget:
                    Navigation.Navigate(ApplicationPages.SalesTarget);
                    break;
                case MainMenuOptions.Routes:
                    Navigation.Navigate(ApplicationPages.Route);
                    break;
                case MainMenuOptions.Synchronization:
                    Navigation.Navigate(ApplicationPages.Synchronization);
                    break;
                case MainMenuOptions.LoadsAndUnloads:
                    ChoiceDocumento(ClasesComprobante.TrasladoEntreBodegas);
                    break;
                case MainMenuOptions.Catalog:
                    Navigation.Navigate(ApplicationPages.ArticleSearcher);
                    break;
                case MainMenuOptions.ThirdParties:
                    Navigation.Navigate(ApplicationPages.ThirdPartySearcher);
                    break;
                case MainMenuOptions.Diagnostics:
                    Navigation.Navigate(ApplicationPages.Diagnostics);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds a dialog of actions, with one entry per document class whose CantTipoDocs count
        /// is above zero. The closures capture ClientID, so the chosen action forwards it to
        /// ChoiceDocumento. For example, with only Pedido and ReciboDeCaja tipodocs present and no
        /// client, the dialog lists Pedido and Recaudo, then Documentos temporales if any exist,
        /// then Importar documentos.
        /// </summary>
        public void NewDocument(string ClientID = null)
        {
            List<Tuple<string, Action>> items = new List<Tuple<string, Action>>();

            //Opción Pedido
            if (CantTipoDocs(ClasesComprobante.Pedido.Codigo) > 0)
            {
                items.Add(new Tuple<string, Action>("Pedido", () =>
                {
                    ChoiceDocumento(ClasesComprobante.Pedido, ClientID);
                }));
            }

            //Opción Remisión
            if (CantTipoDocs(ClasesComprobante.Remision.Codigo) > 0)
            {
                items.Add(new Tuple<string, Action>("Remisión", () =>
                {
                    ChoiceDocumento(ClasesComprobante.Remision, ClientID);
                }));
            }

            //Opción Cotizacion
            if (CantTipoDocs(ClasesComprobante.Cotizacion.Codigo) > 0)
            {
                items.Add(new Tuple<string, Action>("Cotización", () =>
                {
                    ChoiceDocumento(ClasesComprobante.Cotizacion, ClientID);
                }));
            }

            //Opción Factura de venta
            if (CantTipoDocs(ClasesComprobante.FacturaDeVenta.Codigo) > 0)
            {
                items.Add(new Tuple<string, Action>("Venta", () =>
                {
                    ChoiceDocumento(ClasesComprobante.FacturaDeVenta, ClientID);
                }));
            }

            //Opción Pago
            if (CantTipoDocs(ClasesComprobante.ReciboDeCaja.Codigo) > 0)
            {
                items.Add(new Tuple<string, Action>("Recaudo", () =>
                {
                    ChoiceDocumento(ClasesComprobante.ReciboDeCaja, ClientID);
                }));
            }

            // Temporary documents are offered only when no client is preselected.
            if (ClientID == null)
            {
                // Opción documentos temporales
                if (SalesApplication.Current.HasDocumentTemp())
                {
                    items.Add(new Tuple<string, Action>("Documentos temporales *", () =>
                    {
                        Navigation.Navigate(ApplicationPages.TempDocuments);
                    }));
                }
            }

            #region Importar documentos bd

            // Appended whatever tipodocs exist on the device.
            items.Add(new Tuple<string, Action>("Importar documentos", () =>
            {
                ImportDocuments();
            }));

            #endregion Importar documentos bd

            if (items.Count > 0)
            {
                Messaging.ShowDialogList(items.ToArray());
            }
            else
            {
                Messaging.ShowMsgBox("No hay tipos de documento con los cuales realizar algún documento", "No hay tipodocs en el teléfono");
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it and errors are handled inside. The outer
        /// catch reports failures in reading or parsing the file and hides the loading indicator.
        /// </summary>
        private async void ImportDocuments()
        {
            try
            {
                // Fixed device path of the exported log. The file's first line must hold a JSON
                // array of strings, each string being one serialized document.
                string DirectoryVentasApp = "/storage/emulated/0/Documents/DOCUMENTSLOGVENTAPP.txt";  

                if (DirectoryVentasApp == null || !File.Exists(DirectoryVentasApp))
                {
                    Messaging.ShowMsgBox("No se ha detectado un archivo en el dispositivo para importar documentos \n\nAsegúrese de exportar primero desde la vista Log de Documentos", "Validación");
                }
                else
                {
                    string jsonResult;

                    using (StreamReader reader = new StreamReader(DirectoryVentasApp, true))
                    {
                        // Only the first line is read; anything after it is ignored.
                        jsonResult = await reader.ReadLineAsync();

                        List<string> documents = JsonConvert.DeserializeObject<List<string>>(jsonResult);

                        // Nothing is written until the user answers Yes; the callback then tries
                        // to import every entry.
                        Messaging.ShowMsgBox($"Se detectó {documents.Count} documentos para importar, ¿Desea continuar?", "Advertencia", MsgBoxMode.YesNo, async () =>
                        {
                            Messaging.ShowLoading("Importando...");

                            int countDocsOk = 0;
                            int countDocsErr = 0;
                            // Collects a type-number label for each failed entry, used in the
                            // final report.
                            List<string> tipoNumDoc = new List<string>();

                            //Datos para actualizar consecutivo máximo
                            List<string> tipoDocToUpdateConsec = new List<string>();

                            // Each entry is handled on its own. A failure while deserializing,
                            // adding or saving increments countDocsErr, and the loop moves on to
                            // the next entry.
                            foreach (var item in documents)
                            {
                                // Deserialization sits inside the inner try, so a malformed entry
                                // is counted as an error instead of ending the whole import.
                                documento doc = null;

                                try
                                {
                                    doc = DocumentSerialization.DeSerializeDocument(item);

                                    // A new unit of work for each document is disposed after its
                                    // save, keeping that save apart from the shared uow and from
                                    // the other entries.
                                    using (var uow = uowGen.Create())
                                    {
                                        uow.documentoRep.AddDocumento(doc);
                                        await uow.SaveAsync();

                                        if (!tipoDocToUpdateConsec.Exists(x => x == doc.tipo)) //Almacenamos información del documento para después actualizar el consecutivo máximo
                                        {
                                            tipoDocToUpdateConsec.Add(doc.tipo);
                                        }

                                        // Counted only after SaveAsync returns without throwing.
                                        countDocsOk++;
                                    }

                                }
                                catch (Exception)
                                {
                                    countDocsErr++;
                                    // If deserialization itself failed, doc is null and the label
                                    // has an empty type and number, so it reads only " - ".
                                    tipoNumDoc.Add($"\n {doc?.tipo} - {doc?.numero}");
                                }
                            }

                            //Actualizamos el consecutivo máximo para los tipodocs de los documentos que se han importado con éxito
                            foreach (var item in tipoDocToUpdateConsec)
                            {
                                // Uses the shared uow rather than the per-document ones. The
                                // maximum covers every stored document of that tipo, not only the
                                // imported ones; for example, if numbers up to 57 exist for a
                                // tipo, its consec becomes 58.
                                int maxConsec = this.uow.ExecuteScalar<int>("SELECT MAX(numero) FROM documento WHERE tipo=?", item);
                                this.uow.ExecuteSqlCommand("UPDATE tipodoc SET consec=? WHERE codigo=?", maxConsec + 1, item);
                            }

                            StringBuilder sb = new StringBuilder();

                            // With any failures, the report lists every failed label and asks the
                            // user to check for duplicates in the document explorer; otherwise a
                            // single success message is shown.
                            if (countDocsErr > 0)
                            {
                                sb.Append($"Se importaron {countDocsOk} documentos, no fue posible importar los siguientes {countDocsErr}: \n");

                                foreach (var item in tipoNumDoc)
                                {
                                    sb.Append($"{item}");
                                }
                                sb.Append("\n\nAsegúrese de que dichos documentos no existan en el Examinador de Documentos");
                            }
                            else
                            {
                                sb.Append("Los documentos han sido importados con éxito y ya están disponibles en el Examinador de Documentos");
                            }

                            // Confirming the report opens the document explorer.
                            Messaging.ShowMsgBox(sb.ToString(), "Completado", MsgBoxMode.Ok, () =>
                            {
                                Navigation.Navigate(ApplicationPages.DocumentExplorer);
                            });

                            Messaging.HideLoading();
                        });
                    }
                }

            }
            catch (Exception e)
            {
                Messaging.ShowMsgBox(e.Message, "Error al importar");
                Messaging.HideLoading();
            }
        }

        /// <summary>
        /// Picks the tipodoc for a document class. With none it tells the user to sync, with one it
        /// selects that one directly, and with several it shows a dialog of their codes. The chosen
        /// code goes into SalesApplication.Current.TipodocIDEdit before NavigateToDocumentActivity
        /// runs.
        /// </summary>
        public void ChoiceDocumento(ClaseComprobante claseDoc, string ClientID = null)
        {
            // Matches on the class code. ToList runs the query once, so the count and the loop
            // below work on the same snapshot.
            var tipodocs = uow.tipodocRep.GetQuery(td => td.clasedoc.Equals(claseDoc.Codigo)).ToList<tipodoc>();

            switch (tipodocs.Count)
            {
                case 0:
                    Messaging.ShowMsg("No hay tipodocs, de este tipo para crear el documento, sincronice el dispositivo para descargar los tipodocs asignados");
                    break;
                case 1:
                    SalesApplication.Current.TipodocIDEdit = tipodocs.First().codigo;
                    NavigateToDocumentActivity(claseDoc.Enumeracion, ClientID);
                    break;
                default:
                    if (tipodocs.Count > 1)
                    {
                        List<Tuple<string, Action>> items = new List<Tuple<string, Action>>();
                        // The foreach variable is scoped to each iteration in C# 5 and later, so
                        // each lambda captures its own td and each dialog entry selects its own
                        // code.
                        foreach (tipodoc td in tipodocs)
                        {
                            items.Add(new Tuple<string, Action>(
                               td.codigo,
                               (Action)(() =>
                               {
                                   SalesApplication.Current.TipodocIDEdit = td.codigo;
                                   NavigateToDocumentActivity(claseDoc.Enumeracion, ClientID);
                               })
                            ));
                        }
                        Messaging.ShowDialogList(items.ToArray());
                    }
                    break;
            }
        }

        /// <summary>
        /// Counts the local tipodocs whose clasedoc equals the given class code; NewDocument leaves
        /// out any class that counts zero.
        /// </summary>
        public int CantTipoDocs(string claseDoc)
        {
            return uow.tipodocRep.Count(td => td.clasedoc.Equals(claseDoc));
        }

        /// <summary>
        /// Maps a document class to its editing page. The client id is stored only when it is
        /// non-empty, so a null or empty value leaves SalesApplication.Current.ClientID unchanged.
        /// Transfers ignore the client id, and ZNinguno or any unlisted class does nothing.
        /// </summary>
        void NavigateToDocumentActivity(ClaseComprobanteEnum claseDoc, string ClientID = null)
        {
            switch (claseDoc)
            {
                case ClaseComprobanteEnum.ZNinguno:
                    break;
                case ClaseComprobanteEnum.FacturaDeVenta:
                case ClaseComprobanteEnum.Remision:
                case ClaseComprobanteEnum.Cotizacion:
                case ClaseComprobanteEnum.Pedido:
                    if (!string.IsNullOrEmpty(ClientID)) SalesApplication.Current.ClientID = ClientID;
                    Navigation.Navigate(ApplicationPages.Sales);
                    break;
                case ClaseComprobanteEnum.ReciboDeCaja:
                    if (!string.IsNullOrEmpty(ClientID)) SalesApplication.Current.ClientID = ClientID;
                    Navigation.Navigate(ApplicationPages.Receipt);
                    break;
                case ClaseComprobanteEnum.TrasladoEntreBodegas:
                    Navigation.Navigate(ApplicationPages.Transfer);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Refreshes the highlight text, emphasis flag and counter of the New, Synchronization and
        /// ExamineDocuments entries, and enables or disables the menu. The activation check
        /// navigates away but does not return, so the menu is still updated afterwards.
        /// </summary>
        public void CheckForAppState()
        {
            if (!settings.DispositivoEstaActivado())
            {
                Navigation.Navigate(ApplicationPages.Activation);
            }

            MainMenuItemViewModel miNuevoDoc = GetMenuItemByID(MainMenuOptions.New);

            if (SalesApplication.Current.HasDocumentTemp())
            {
                miNuevoDoc.Detalle2 = "Hay documentos temporales guardados";
                miNuevoDoc.DetalleDestacado = true;
            }
            else
            {
                miNuevoDoc.Detalle2 = string.Empty;
                miNuevoDoc.DetalleDestacado = false;
            }
            // The counter shows the number of temporary documents in either branch.
            miNuevoDoc.Counter = SalesApplication.Current.DocumentTempCount();

            /* Administrar state del menu sincronización*/
            MainMenuItemViewModel miSincronizacion = GetMenuItemByID(MainMenuOptions.Synchronization);
            // Reset first, so an earlier highlight or counter does not remain when the branches
            // below leave them unset.
            miSincronizacion.Detalle2 = "";
            miSincronizacion.DetalleDestacado = false;
            miSincronizacion.Counter = 0;

            // While an initial sync is pending, every entry is disabled and then only
            // Synchronization is enabled again, which leaves it as the only usable option.
            if (SalesApplication.Current.ShouldSync())
            {
                miSincronizacion.Detalle2 = "Para empezar a usar la aplicación deberá hacer una sincronización inicial. Haga tap sobre este texto";
                ActivateItems(false);
                miSincronizacion.Activado = true;
            }
            else
            {
                miSincronizacion.Detalle2 = String.Empty;
                ActivateItems(true);
                if (SalesApplication.Current.Settings.LastSyncRecordDate.HasValue)
                {
                    // Elapsed time is measured from local DateTime.Now, so LastSyncRecordDate is
                    // compared as a local time.
                    TimeSpan sinceLastSync = DateTime.Now - SalesApplication.Current.Settings.LastSyncRecordDate.Value;
                    string timeToDisplay = Fennetix.Common.Core.FormatStrings.DateTimeFormats.TimeSpanDayAndHourFocusFormat(sinceLastSync);
                    miSincronizacion.Detalle2 = $"Ult. sincronización hace {timeToDisplay}";
                    // Days counts whole days only. After 23 hours it is 0, so there is no
                    // highlight; after 2 days and 5 hours the counter is 2 and the prompt can
                    // appear.
                    if (sinceLastSync.Days >= 1 )
                    {
                        miSincronizacion.DetalleDestacado = true;
                        miSincronizacion.Counter = sinceLastSync.Days;

                        // The prompt appears once per instance; later calls still update the
                        // highlight and counter.
                        if (firstTimeDisplayed)
                        {
                            firstTimeDisplayed = false;
                            Messaging.ShowMsgBox("El dispositivo lleva más de un día sin sincronizar, ¿desea hacerlo en este momento?", "Alerta de sincronización", MsgBoxMode.YesNo, () =>
                            {
                                Navigation.Navigate(ApplicationPages.Synchronization);
                            });
                        }
                    }
                }
            }

            /* Administrar state del menu Examinar documentos */
            MainMenuItemViewModel miExaminarDocumentos = GetMenuItemByID(MainMenuOptions.ExamineDocuments);

            // The count becomes the entry's counter, and any value above zero also highlights the
            // entry.
            int cantDocsNoEnviados = uow.documentoRep.GetTableQuery().Where(d => !d.estadolocal.Equals(EstadosDocLocales.Enviado.Codigo)
                                                                                && !d.estadolocal.Equals(ERP.Constants.EstadosDocLocales.AprobacionCompletada.Codigo)).Count(); //Cantidad de documentos que se han creado y no se han enviado ni son de pedidos aprobados

            if (cantDocsNoEnviados > 0)
            {
                miExaminarDocumentos.Detalle2 = "Hay documentos pendientes por procesar.";
                miExaminarDocumentos.DetalleDestacado = true;
            }
            else
            {
                miExaminarDocumentos.Detalle2 = string.Empty;
                miExaminarDocumentos.DetalleDestacado = false;
            }
            miExaminarDocumentos.Counter = cantDocsNoEnviados;
        }

        /// <summary>
        /// Sets Activado on every menu entry at once; CheckForAppState calls it before enabling
        /// Synchronization on its own.
        /// </summary>
        private void ActivateItems(bool activate)
        {
            foreach (var it in MenuItems)
            {
                it.Activado = activate;
            }
        }
    }
}
