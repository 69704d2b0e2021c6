/*
 * Loads salespeople and, for each one, the route executed on a chosen date from a ManagementModel,
 * wrapping every DTO in a bindable view model. LoadVendors fills Vendedores. LoadExecutedRoute
 * then gives the chosen VendedorDTOViewModel a fresh RutavenEj list and assigns a color from how
 * many salespeople already have a list. It fills both that list and the shared RutavenEjecutada
 * collection and raises RutaCargada. CargarDocumento separately fetches one visit's document into
 * SelectedDocument. The loaders are async void, so callers cannot await them; service errors are
 * handled inside each method.
 */
using ERP.Entities.Mobile.DTO;
using Fennetix.Common.MVVM;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Sales.Mobile.ViewModels
{
    /// <summary>
    /// Read-only wrapper over one visit row plus its salesperson's color; only Orden and Tag can be
    /// set, and only Orden raises change notifications.
    /// </summary>
    public class RutavenejecutadaDTOViewModel : Fennetix.Common.Core.BindableBase
    {
        rutavenejecutadaDTO _rutaEj;

        VendedorDTOViewModel _VendedorVM;
        public RutavenejecutadaDTOViewModel(rutavenejecutadaDTO rutaEj, VendedorDTOViewModel VendedorVM)
        {
            _rutaEj = rutaEj;
            _VendedorVM = VendedorVM;
        }

        public rutavenejecutadaDTO rutavenejec { get => _rutaEj; }
        public string tipo { get => rutavenejec.tipo; }
        public string numero { get => rutavenejec.numero; }
        public DateTime fecha { get => rutavenejec.fecha; }
        public string clienteID { get => rutavenejec.clienteID; }
        public string nomcliente { get => rutavenejec.nomcliente; }
        public string direccion { get => rutavenejec.direccion; }
        public string telefono { get => rutavenejec.telefono; }
        public string movil { get => rutavenejec.movil; }
        public string geocoordenadas { get => rutavenejec.geocoordenadas; }
        /// <summary>
        /// True for both a null and an empty coordinates string.
        /// </summary>
        public bool nohaygeocoordenadas { get => String.IsNullOrEmpty(rutavenejec.geocoordenadas); }
        /// <summary>
        /// A row counts as a planned, not yet visited stop only when observacionseg is exactly
        /// "planeada"; the comparison is case-sensitive.
        /// </summary>
        public bool nohayvisita { get => rutavenejec.observacionseg == "planeada"; }
        /// <summary>
        /// Planned but unvisited rows are drawn at 0.4 opacity; all others are fully opaque.
        /// </summary>
        public double opacidaditem { get => nohayvisita ? 0.4 : 1; }
        public DateTime? logfecreopkt => rutavenejec.logfecreopkt;
        /// <summary>
        /// Read live from the salesperson view model, so a color assigned after construction shows
        /// here, but this object raises no change notification for it.
        /// </summary>
        public string ColorVend { get => _VendedorVM.ColorVend; }
        public string nomciu { get => rutavenejec.nomciu; }
        public object Tag { get; set; }

        int _Orden;
        /// <summary>
        /// Position in the loaded route, starting at 1, assigned by LoadExecutedRoute.
        /// </summary>
        public int Orden
        {
            get { return _Orden; }
            set
            {
                _Orden = value;
                OnPropertyChanged(nameof(Orden));
            }
        }


    }

    public class SuperviseRoutesViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised with the salesperson only after a route load succeeds; not raised when the
        /// service call throws.
        /// </summary>
        public event EventHandler<VendedorDTOViewModel> RutaCargada;
        ManagementModel service;

        ObservableCollection<VendedorDTOViewModel> _Vendedores = new ObservableCollection<VendedorDTOViewModel>();
        public ObservableCollection<VendedorDTOViewModel> Vendedores => _Vendedores;

        /// <summary>
        /// Holds only the most recently loaded salesperson's route, while each VendedorDTOViewModel
        /// keeps its own list in RutavenEj.
        /// </summary>
        ObservableCollection<RutavenejecutadaDTOViewModel> _RutavenEjecutada = new ObservableCollection<RutavenejecutadaDTOViewModel>();
        public ObservableCollection<RutavenejecutadaDTOViewModel> RutavenEjecutada => _RutavenEjecutada;

        DocumentViewerViewModel _SelectedDocument;
        public DocumentViewerViewModel SelectedDocument
        {
            get { return _SelectedDocument; }
            set
            {
                _SelectedDocument = value;
                OnPropertyChanged(nameof(SelectedDocument));
            }
        }

        /// <summary>
        /// Starts at today's date with the time part zeroed; LoadExecutedRoute uses it when no date
        /// is passed.
        /// </summary>
        DateTime _SelectedDate = DateTime.Now.Date;
        public DateTime SelectedDate
        {
            get { return _SelectedDate; }
            set
            {
                _SelectedDate = value;
                OnPropertyChanged(nameof(SelectedDate));
            }
        }

        public SuperviseRoutesViewModel(ManagementModel managementModel)
        {
            service = managementModel;
        }

        public async void LoadVendors()
        {
            // Cleared before the try, so if the service call fails Vendedores stays empty; finally
            // hides the indicator either way.
            Vendedores.Clear();
            try
            {
                IsLoading = true;
                Messaging.ShowLoading("Cargando Vendedores");

                var listvend = await service.GetVendedores();
                foreach (vendedorDTO vendor in listvend)
                {
                    Vendedores.Add(new VendedorDTOViewModel(vendor));
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowMsgException(ex, "Error cargando vendedores");
            }
            finally
            {
                Messaging.HideLoading();
                IsLoading = false;
            }
        }

        public async void LoadExecutedRoute(VendedorDTOViewModel VendedorDTOVM, DateTime? selectedDate = null)
        {
            // An explicit date wins; without one, SelectedDate is used.
            DateTime selectedDateFinal = selectedDate ?? SelectedDate;
            VendedorDTOVM.RutavenEj = null;
            // The list is replaced before the fetch, so ObtenerNumRutasCargadas already counts
            // this salesperson below. On failure the salesperson keeps this empty, non-null list
            // and still counts as loaded.
            VendedorDTOVM.RutavenEj = new ObservableCollection<RutavenejecutadaDTOViewModel>();

            try
            {
                Messaging.ShowLoading("Cargando rutas...");
                IsLoading = true;

                var result = await service.GetRutaEjecutada(VendedorDTOVM.id, selectedDateFinal);

                // The color is picked once per salesperson and kept on reloads. Example: if this
                // salesperson and one other have lists, the index passed is 2 - 1 = 1.
                if (VendedorDTOVM.ColorVend == null)
                {
                    VendedorDTOVM.ColorVend = ColorsUtil.GetColor(ObtenerNumRutasCargadas() - 1, 255);
                }

                // Cleared only after a successful fetch, so a failed load leaves the previous
                // route in RutavenEjecutada.
                RutavenEjecutada.Clear();

                // Puts visited rows first and planned rows after, each group in server order;
                // Union also drops any row that repeats under the DTO's equality. Example: [P1
                // planned, V1, P2 planned, V2] becomes [V1, V2, P1, P2], numbered 1 to 4.
                var rutaEjec = result.Where(r => r.observacionseg != "planeada").Union(result.Where(r => r.observacionseg == "planeada")).ToList();

                var count = 0;
                foreach (rutavenejecutadaDTO rutavE in rutaEjec)
                {
                    count += 1;
                    var item = new RutavenejecutadaDTOViewModel(rutavE, VendedorDTOVM) { Orden = count };
                    if (!item.nohayvisita)
                    {
                        // Visited rows with no linked document get tipo rewritten to a label
                        // holding the follow-up note and date; rows with a document keep their
                        // tipo. The DTO itself is changed, so the wrapper's tipo shows the label.
                        if (!rutavE.documentoID.HasValue)
                        {
                            rutavE.tipo =  "[visita]: " + rutavE.observacionseg + "  ---  " + rutavE.fecha;
                        }
                    }
                    else
                    {
                        // Planned rows get the pending-visit label in place of their tipo.
                        rutavE.tipo = "[visita pendiente]: ";
                    }

                    // The same item object goes into both collections.
                    VendedorDTOVM.RutavenEj.Add(item);
                    RutavenEjecutada.Add(item);
                }

                //Si se hizo la carga, se informa en el evento para generar las capas de marcadores y rutas
                RutaCargada?.Invoke(this, VendedorDTOVM);
            }
            catch (Exception ex)
            {
                Messaging.ShowMsgException(ex, "Error cargando ruta ejecutada");
            }
            finally
            {
                IsLoading = false;
                Messaging.HideLoading();
            }
        }

        public int ObtenerNumRutasCargadas()
        {
            // Counts salespeople whose RutavenEj is non-null, that is, those for which
            // LoadExecutedRoute has run, whether or not the fetch succeeded.
            return Vendedores.Where(r => r.RutavenEj != null).Count();
        }

        /// <summary>
        /// Loads the server's document of a visit into SelectedDocument; an error is kept in Err.
        /// </summary>
        public async void CargarDocumento(int documentoID)
        {
            // Both are reset first, so a failed load leaves SelectedDocument null; unlike the
            // other loaders, no message or loading dialog is shown.
            this.Err = null;
            SelectedDocument = null;
            try
            {
                IsLoading = true;

                // The id goes into the request's query string.
                var documento = await service.GetAsync<documentoDTO>($"api/MobileSales/GetSalesOrderDTOById/?id={documentoID}");
                // The generator passed is null when SalesApplication.Current is null.
                SelectedDocument = new DocumentViewerViewModel(documento, SalesApplication.Current?.UOWGenerator);
            }
            catch (Exception ex)
            {
                this.Err = ex;
            }
            finally
            {
                IsLoading = false;
            }
        }
    }

    /// <summary>
    /// Wraps a salesperson DTO: id and names read through to it, while the color, the route list
    /// and three object slots are settable and raise change notifications.
    /// </summary>
    public class VendedorDTOViewModel : Fennetix.Common.Core.BindableBase
    {
        vendedorDTO _vendedorDTO;
        string _ColorVend;
        ObservableCollection<RutavenejecutadaDTOViewModel> _RutavenEj;
        /// <summary>
        /// These three are stored as plain object; this file neither reads nor assigns them.
        /// </summary>
        object _CapaMarcadores;
        object _RutaDirecta;
        object _RutaFisica;

        public VendedorDTOViewModel(vendedorDTO vendedorDTO)
        {
            _vendedorDTO = vendedorDTO;
        }

        public string id { get => _vendedorDTO.id; }
        public string nombrecompleto { get => _vendedorDTO.nombrecompleto; }
        public string nomrepvend { get => _vendedorDTO.nomrepvend; }
        public string ColorVend
        {
            get { return _ColorVend; }
            set
            {
                _ColorVend = value;
                OnPropertyChanged(nameof(ColorVend));
            }
        }

        public ObservableCollection<RutavenejecutadaDTOViewModel> RutavenEj
        {
            get { return _RutavenEj; }
            set
            {
                _RutavenEj = value;
                OnPropertyChanged(nameof(RutavenEj));
            }
        }

        public object CapaMarcadores
        {
            get { return _CapaMarcadores; }
            set
            {
                _CapaMarcadores = value;
                OnPropertyChanged(nameof(CapaMarcadores));
            }
        }
        public object RutaDirecta
        {
            get { return _RutaDirecta; }
            set
            {
                _RutaDirecta = value;
                OnPropertyChanged(nameof(RutaDirecta));
            }
        }
        public object RutaFisica
        {
            get { return _RutaFisica; }
            set
            {
                _RutaFisica = value;
                OnPropertyChanged(nameof(RutaFisica));
            }
        }
    }
}
