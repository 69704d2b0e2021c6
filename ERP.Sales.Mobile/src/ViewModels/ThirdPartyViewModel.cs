/*
 * Backs the third-party detail page. LoadThirdParty must run first: it reads the tercero and
 * cliente rows, fills the display properties, resolves group names and builds the portfolio view
 * model, and later actions use the stored ter and Id. History, document download, copying and
 * geolocation go through the SalesModel, while device-side data goes through units of work from
 * the generator. The long operations show a loading indicator and report exceptions through
 * Messaging instead of letting them propagate.
 */
using Fennetix.Common.Geolocation;
using Fennetix.Common.MVVM.Messaging;
using ERP.Core.Mobile;
using ERP.DAL.Mobile;
using ERP.DAL.Mobile.Extensions;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.DTO;
using ERP.Sales.Mobile.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Sales.Mobile.ViewModels
{
    public class ThirdPartyViewModel : Fennetix.Common.MVVM.ViewModelBase<ApplicationPages>
    {
        //Data
        SalesModel model;
        /// <summary>
        /// Kept so that copying and the document viewer get their own units of work, separate from
        /// this page's uow.
        /// </summary>
        UnitOfWorkSLGenerator uowGenerator;
        UnitOfWorkSL uow;
        tercero ter; cliente cli;
        /// <summary>
        /// Cache filled on the first IsLocalTipodoc call and then reused.
        /// </summary>
        List<tipodoc> tipodocsInDevice;

        //Ctor
        public ThirdPartyViewModel(SalesModel model, UnitOfWorkSLGenerator uowGen)
        {
            this.model = model;
            uowGenerator = uowGen;
            uow = uowGen.Create();
        }


        //Props
        public string Id { get; set; }
        public string NombreCompleto { get; set; }
        public string Codigo { get; set; }
        public string Telefono { get; set; }
        public string Direccion { get; set; }
        public string GeoCoordenadas { get; set; }
        public string contacto { get; set; }
        public string nomgrupoterprincipal { get; set; }
        public string nomgrupotersecundario { get; set; }
        public string nomciudad { get; set; }
        public string pdtoccial { get; set; }

        public PortfolioViewModel PortfolioVM { get; set; }

        private List<documentoDTO> _Historical = new List<documentoDTO>();
        public List<documentoDTO> Historical
        {
            get => _Historical;
            set
            {
                _Historical = value;
                OnPropertyChanged(nameof(Historical));
            }
        }

        /// <summary>
        /// True for any non-empty coordinate string, without checking its format.
        /// </summary>
        public bool HasLocation { get { return !string.IsNullOrEmpty(GeoCoordenadas); } }

        private string _LocationImageURL;
        public string LocationImageURL
        {
            get
            {
                // Rebuilt on each read from the current GeoCoordenadas at 640 by 320. Without a
                // location it returns the last URL built, or null if none was built.
                if (HasLocation)
                {
                    _LocationImageURL = GoogleGeolocationHelper.GetGoogleMapsStaticImageURL(GeoCoordenadas, 640, 320);
                }
                return _LocationImageURL;
            }
        }

        //Commands
        public void CreateDocumentWithClient(string ClientID)
        {
            // Passes this page's navigation and messaging services to the main view model so that
            // the new-document flow uses them.
            var mvvm = SalesApplication.Current.GetMainViewModel();

            mvvm.Navigation = Navigation;
            mvvm.Messaging = Messaging;
            mvvm.NewDocument(ClientID);
        }




        //Methods
        public async Task LoadThirdParty(string id)
        {
            ter = await uow.terceroRep.GetByIdAsync(id);

            Id = ter.id;

            cli = await uow.clienteRep.GetByIdAsync(id);
            // A third party without a cliente row is rejected, and the exception names the tercero
            // id.
            if (cli == null) { throw new Exception("No se encontró el registro de cliente para el Id.tercero '" + id + "'"); }

            NombreCompleto = ter.nombrecompleto;
            Codigo = ter.codigo;
            Telefono = ter.telefono;
            Direccion = ter.direccion;
            GeoCoordenadas = ter.geocoordenadas;
            contacto = ter.encargado;
            // The percent sign is escaped, so it is printed as a literal and the value is not
            // multiplied by 100. For example, 1234.567 formats as 1,234.57% with the culture's
            // separators.
            pdtoccial = cli.pdtoccial.ToString("#,0.##\\%");

            // The group links for this third party and the full group table are both loaded and
            // then matched in memory.
            var tergrupos = await uow.tergrupoRep.GetQuery(t => t.terceroID.Equals(ter.id)).ToListAsync();
            var allgrupos = await uow.grupoterRep.GetQuery().ToListAsync();

            foreach (var tg in tergrupos)
            {
                // Single throws unless exactly one group has the link's code. If several links
                // share the same predet value, the last one processed sets the name.
                var ar = allgrupos.Single(t => t.codigo == tg.grupoterID);

                if (tg.predet) { nomgrupoterprincipal = ar.nombre; }
                if (!tg.predet) { nomgrupotersecundario = ar.nombre; }
            }


            // The portfolio shares this page's uow, and Messaging is assigned before LoadData so
            // the load can use it.
            PortfolioVM = new PortfolioViewModel(uow, ter.id);
            PortfolioVM.Messaging = Messaging;
            PortfolioVM.LoadData();
        }

        public async Task LoadHistorical()
        {
            // IsLoading blocks a second load while one is running, and finally resets it even
            // after an error.
            if (IsLoading) { return; }
            IsLoading = true;

            try
            {
                Messaging.ShowLoading("Cargando historial...");
                // Relies on ter being set by LoadThirdParty.
                Historical = await model.GetSalesOrdersHistoryByCustomer(ter.id);
            }
            catch (System.Exception ex)
            {
                Messaging.ShowMsgException(ex, "Problema cargando historial.");
            }
            finally
            {
                IsLoading = false;
                Messaging.HideLoading();
            }
        }



        public bool IsLocalTipodoc(string tipodocID)
        {
            if (tipodocsInDevice == null)
            {
                // Loaded once per instance, so later changes to the tipodoc table are not seen
                // here.
                tipodocsInDevice = uow.tipodocRep.GetQuery().ToList();
            }

            if(tipodocsInDevice.Where(t=>t.codigo== tipodocID).Any())
            { return true; }

            return false;
        }


        /// <summary>
        /// Returns null when the download fails, after the error has been shown; both callers stop
        /// on null.
        /// </summary>
        async Task<documentoDTO> DownloadDoc(documentoDTO doc)
        {
            var sourceDoc = default(documentoDTO);
            try
            {
                Messaging.ShowLoading("Descargando documento...");
                sourceDoc = await model.GetSalesOrderDTOById(doc.id);
            }
            catch (Exception ex)
            {
                Messaging.ShowMsgException(ex, $"Problema descargando documento para copiar.");
            }
            finally
            {
                Messaging.HideLoading();
            }

            return sourceDoc;
        }

        public void CopyDocument(documentoDTO doc)
        {
            Messaging.ShowMsgBox($"¿Desea crear un nuevo documento a partir del documento seleccionado?", "Copiar", MsgBoxMode.YesNo,
                     async () =>
                     {
                         // Runs inside the confirmation callback, so the download only starts from
                         // that callback.
                         var sourceDoc = await DownloadDoc(doc);
                         if (sourceDoc == null) { return; }

                         try
                         {
                             Messaging.ShowLoading("Copiando...");
                             // A new unit of work is created here instead of reusing this page's
                             // uow.
                             var uow = uowGenerator.Create();
                             var helper = new DocumentHelper(uow, SalesApplication.Current.DeviceInfoService);

                             var newDoc = await helper.CopyDocument(sourceDoc, true, null);


                             Messaging.ShowMsgBox($"Se creó un nuevo documento '{newDoc.Documento.tipo}-{newDoc.Documento.numero}'. Podrá verlo en el examinador de documentos", $"Documento creado correctamente.");
                         }
                         catch (Exception ex)
                         {
                             Messaging.ShowMsgException(ex, $"Problema copiando documento.");
                         }
                         finally
                         {
                             Messaging.HideLoading();
                         }
                     });
        }

        public DocumentViewerViewModel CurrentDocumentViewerViewModel { get; set; }

        /// <summary>
        /// The viewer model is stored in a property before navigation, so the viewer page can read
        /// it. The "from" parameter tells that page where it was opened from.
        /// </summary>
        public async void ViewDocument(documentoDTO doc)
        {
            var sourceDoc = await DownloadDoc(doc);
            if (sourceDoc == null) { return; }

            CurrentDocumentViewerViewModel = new DocumentViewerViewModel(sourceDoc, uowGenerator);
            Navigation.Navigate(ApplicationPages.DocumentViewer, "from=ThirdPartyViewModel");
        }






        public void SetGeolocation(double lat, double lon, Action updateAction)
        {
            Messaging.ShowMsgBox("Va a crear o modificar la localización de un cliente. Este cambio se hará directamente en el servidor, y no se puede deshacer, ¿Desea continuar?", "Confirmación", MsgBoxMode.YesNo,
                 async () =>
                 {
                     // The coordinates are turned into one string that is used for both the server
                     // and the local row.
                     string posStr = GeolocationHelper.GeocoordinateToString(lat, lon);

                     try
                     {
                         Messaging.ShowLoading("Grabando localización del cliente...");
                         // The server is updated first. The local row and GeoCoordenadas change
                         // only if that call succeeds, so a server error leaves local data
                         // untouched.
                         await model.SendCustomerGeocoordinates(Id, posStr);
                         Messaging.ShowMsgBox("Se grabó correctamente la localización del cliente.");

                         ter.geocoordenadas = posStr;
                         uow.terceroRep.Update(ter);
                         uow.Save();

                         GeoCoordenadas = posStr;
                         // Optional callback that lets the caller refresh after the location has
                         // been saved.
                         updateAction?.Invoke();
                     }
                     catch (Exception ex)
                     {
                         Messaging.ShowMsgException(ex);
                     }
                     finally
                     {
                         Messaging.HideLoading();
                     }
                 });
        }

    }
}
