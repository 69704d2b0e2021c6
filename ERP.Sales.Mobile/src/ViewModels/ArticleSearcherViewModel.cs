using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.MVVM;
using ERP.Constants;
using ERP.Core.Mobile;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.Results;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ERP.Sales.Mobile.ViewModels
{
    /// <summary>
    /// Carries the chosen article code and, when the choice came from a search row, the full
    /// result; PerformOnArticuloSelected may leave the result null.
    /// </summary>
    public class ArticuloSelectedEventArgs : EventArgs
    {
        private string _SelectedResult;
        private FindArticulo_Result _FindResultVM;

        public ArticuloSelectedEventArgs(string selectedArticuloID, FindArticulo_Result findResult = null)
        {
            _SelectedResult = selectedArticuloID;
            _FindResultVM = findResult;
        }

        public string SelectedArticuloID => _SelectedResult;
        public FindArticulo_Result FindResultVM => _FindResultVM;
    }

    /// <summary>
    /// Brand row for the picker; only codigo and nombre are kept, and a null codigo marks the
    /// all-brands entry.
    /// </summary>
    public class marcaDTO
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
    }

    public class grupoDTO
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
    }

    public class ArticleSearcherViewModel : ViewModelBase<ApplicationPages>
    {

        /// <summary>
        /// Makes Cargar run once, and makes the selection handlers ignore changes made before the
        /// lists exist.
        /// </summary>
        bool Cargado = false;

        ERP.Core.Mobile.SalesCompanySettings SalesCompanySett;
        IArticuloRepository ArticuloRep;
        SalesSettings settigs;

        /// <summary>
        /// Single sentinel instance placed first in each brand list. Its null codigo makes
        /// MarcaIDSeleccionada return null, so no brand filter is applied.
        /// </summary>
        marcaDTO marcaNull = new marcaDTO()
        {
            codigo = null,
            nombre = "(TODO)"
        };

        grupoDTO grupoNull = new grupoDTO()
        {
            codigo = null,
            nombre = "(TODO)"
        };

        /// <summary>
        /// OC must be set before Cargar, which queries the brand and group repositories through it.
        /// </summary>
        public ArticleSearcherViewModel(IUnitOfWork uow, SalesSettings settings)
        {
            if (uow == null) throw new ArgumentNullException("uow");
            if (settings == null) throw new ArgumentNullException("settings");

            settigs = settings;

            OC = uow;
            ArticuloRep = (IArticuloRepository)OC.GetRepository<articulo>();
            SalesCompanySett = new ERP.Core.Mobile.SalesCompanySettings(OC, null, false);

            Cargar();
        }

        
        private IUnitOfWork _OC;
        public IUnitOfWork OC { get => _OC; set => _OC = value; }

        /// <summary>
        /// When set, Buscar first requires at least one price row and passes HasSalesDocument to
        /// the article query.
        /// </summary>
        public SalesViewModel SalesDocVM { get; set; }
        public bool HasSalesDocument => SalesDocVM != null;
        private string _ListaPreciosID;
        public string ListaPreciosID
        {
            get => _ListaPreciosID;
            set => _ListaPreciosID = value;
        }

        /// <summary>
        /// Set to true after each brand or group change; this class never resets it.
        /// </summary>
        public bool DebeFocusear;


        private string _TextBuscar = string.Empty;
        /// <summary>
        /// The setter raises no change notification, so values written by GetIdArtByCodbar and the
        /// selection handlers are not announced through this property.
        /// </summary>
        public string TextBuscar
        {
            get => _TextBuscar;
            set => _TextBuscar = value;
        }

       

        /// <summary>
        /// Each list is sorted by the query before its names are uppercased, and the sentinel is
        /// inserted afterwards so it stays at index 0. marcas and grupos start as the full lists.
        /// gruposTodos is kept so the full group list can be restored when the all-brands entry is
        /// chosen.
        /// </summary>
        public void Cargar()
        {
            if (Cargado) return;

            #region marcas

            marcasTodas = ((IRepositoryBase<marca>)OC.GetRepository<marca>())
            .GetQuery()
            .Select(m => new marcaDTO()
            {
                codigo = m.codigo,
                nombre = m.nombre
            }).OrderBy(m => m.nombre).ToList();//Busqueda ignorando mayus y minusculas

            foreach (var marcaDTO in marcasTodas)
            {
                marcaDTO.nombre = marcaDTO.nombre.ToUpper();
            }

            marcasTodas.Insert(0, marcaNull);
            #endregion

            #region grupos

            gruposTodos = ((IRepositoryBase<grupo>)OC.GetRepository<grupo>()).GetQuery().Select(g => new grupoDTO()
            {
                codigo = g.codigo,
                nombre = g.nombre
            }).OrderBy(g => g.nombre).ToList();//Busqueda ignorando mayus y minusculas

            foreach (var gru in gruposTodos)
            {
                gru.nombre = gru.nombre.ToUpper();
            }

            gruposTodos.Insert(0, grupoNull);            

            #endregion

            marcas = marcasTodas;
            grupos = gruposTodos;

            Cargado = true;
        }

        
        
        

        /// <summary>
        /// Because the Articulos setter nulls ArticulosCatalogo, this must be called again after
        /// every search for the catalog view to show results.
        /// </summary>
        public void CargarCatalogo()
        {
            ArticulosCatalogo = Articulos;
        }

        public string ArticuloRelacionadoID {get; set;}

        #region marcas y grupos


        private List<marcaDTO> _marcas;
        public List<marcaDTO> marcas
        {
            get => _marcas;
            set
            {
                _marcas = value;
                OnPropertyChanged();
            }
        }

        private List<grupoDTO> _grupos;
        public List<grupoDTO> grupos
        {
            get => _grupos;
            set
            {
                _grupos = value;
                OnPropertyChanged();
            }
        }

        List<marcaDTO> marcasTodas;
        List<grupoDTO> gruposTodos;

        marcaDTO _MarcaSeleccionada;
        /// <summary>
        /// There is no equality check, so every assignment, even of the same brand, reruns the
        /// handler before notifying.
        /// </summary>
        public marcaDTO MarcaSeleccionada
        {
            get => _MarcaSeleccionada;
            set
            {
                _MarcaSeleccionada = value;
                OnMarcaSeleccionadaChanged();
                OnPropertyChanged();
            }
        }

        grupoDTO _GrupoSeleccionado;
        public grupoDTO GrupoSeleccionado
        {
            get => _GrupoSeleccionado;
            set
            {
                _GrupoSeleccionado = value;
                OnGrupoSeleccionadoChanged();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Handles three cases: a null brand clears the group list, the sentinel restores all
        /// groups, and a real brand rebuilds the groups from its articles. Each case then clears
        /// the results and search text, so matches from another filter do not remain.
        /// </summary>
        private void OnMarcaSeleccionadaChanged()
        {
            if (!Cargado) return;

            var marca = MarcaSeleccionada;

            if (marca == null)
            {//No se seleccionó ninguna marca por lo que se deben limpiar los filtros
                grupos = null;                
            }
            else
            {
                if (marca.codigo == null) grupos = gruposTodos;
                else //Ya que la MarcaDTO se toma de la lista de marcasTodas, y la gruposTodos es calculada
                {//para llenar las marcas existenetes, entonces esta busqueda no puede ser null nunca
                    var gruposXMarca = ((IRepositoryBase<articulo>)OC.GetRepository<articulo>())
                     .GetQuery(a => a.marcaID.Equals(marca.codigo))
                     .Select(a => new codigoGrupoDTO()
                     {
                         grupoID = a.grupoID
                     }).ToList();

                    var gruposXMarcaIDsDistinct = gruposXMarca.Select(cd => cd.grupoID).Distinct();

                    var gruposXMarcaDistintas = ((IRepositoryBase<grupo>)OC.GetRepository<grupo>())
                       .GetQuery(g => gruposXMarcaIDsDistinct.Contains(g.codigo))
                        .Select(g => new grupoDTO()
                        {
                            codigo = g.codigo,
                            nombre = g.nombre
                        }).ToList();

                    gruposXMarcaDistintas.Insert(0, grupoNull);

                    grupos = gruposXMarcaDistintas;
                }
            }

            Articulos = null;
            DebeFocusear = true;
            TextBuscar = null;

        }

        /// <summary>
        /// A group change leaves the brand and group lists as they are and only clears the results
        /// and search text.
        /// </summary>
        private void OnGrupoSeleccionadoChanged()
        {
            if (!Cargado) return;

            Articulos = null;
            DebeFocusear = true;
            TextBuscar = null;
        }



        /// <summary>
        /// ID de la marca elegida para la busqueda, null si está elegida opcion TODOS
        /// ya que si es null indica que no se requiere usar en el filtro
        /// </summary>
        public string MarcaIDSeleccionada
        {
            // An empty codigo is mapped to null as well, so both the sentinel and a blank code
            // mean no brand filter.
            get
            {
                var marca = MarcaSeleccionada;
                var codigo = marca?.codigo;

                if (string.IsNullOrEmpty(codigo)) codigo = null;//Para que no busque por todos

                return codigo;
            }
        }

        /// <summary>
        /// ID del grupo elegido para la busqueda, null si está elegida opcion TODOS
        /// ya que si es null indica que no se requiere usar en el filtro
        /// </summary>
        string GrupoIDSeleccionado
        {
            get
            {
                var grupo = GrupoSeleccionado;
                var codigo = grupo?.codigo;

                if (string.IsNullOrEmpty(codigo)) codigo = null;//Para que no busque por todos

                return codigo;
            }
        }
        #endregion

        private List<FindArticuloResultViewModel> _Articulos;
        public List<FindArticuloResultViewModel> Articulos
        {
            get => _Articulos;
            // Each new result list clears ArticulosCatalogo, so the catalog never shows rows from
            // an earlier search.
            set
            {
                _Articulos = value;
                ArticulosCatalogo = null;
                OnPropertyChanged();
            }
        }

        private List<FindArticuloResultViewModel> _ArticulosCatalog;
        public List<FindArticuloResultViewModel> ArticulosCatalogo
        {
            get => _ArticulosCatalog;
            set
            {
                // Compares references, so assigning the same list instance raises no notification.
                if(_ArticulosCatalog != value)
                {
                    _ArticulosCatalog = value;
                    OnPropertyChanged();
                }                
            }
        }

        private List<FindArticuloResultViewModel> _ArticulosRelacionados;
        public List<FindArticuloResultViewModel> ArticulosRelacionados
        {
            get => _ArticulosRelacionados;
            set
            {
                _ArticulosRelacionados = value;
                OnPropertyChanged();
            }
        }


        FindArticulo_Result _SelectedArticle;
        public FindArticulo_Result SelectedArticle
        {
            get => _SelectedArticle;
            // A non-null article raises PropertyChanged and then ArticuloSelected with its codigo
            // and the full result; null only notifies.
            set
            {
                _SelectedArticle = value;
                OnPropertyChanged();

                if (_SelectedArticle != null)
                {
                    OnArticuloResultSelected(_SelectedArticle.codigo, _SelectedArticle);
                }
            }
        }



        public bool SoloArtsConSaldo
        {
            get => settigs.BuscarSoloArtsConSaldo;
            // Stored in SalesSettings, so it is shared with anything holding that object.
            // MsgSoloArtsConSaldo is notified too, because its text is derived from this flag.
            set
            {
                settigs.BuscarSoloArtsConSaldo = value;
                OnPropertyChanged();
                OnPropertyChanged("MsgSoloArtsConSaldo");
            }
        }

        public bool SoloPorCodigoBarras
        {
            get => settigs.BuscarPorCodigoBarras;
            set
            {
                settigs.BuscarPorCodigoBarras = value;
                OnPropertyChanged();
                OnPropertyChanged("MsgSoloPorCodigoBarras");
            }
        }


        public string MsgSoloArtsConSaldo
        {
            get
            {
                if (!SoloArtsConSaldo) return "todos";
                else return "con saldo";
            }
        }

        public string MsgSoloPorCodigoBarras
        {
            get
            {
                if (!SoloPorCodigoBarras) return "búsqueda normal";
                else return "por código de barras";
            }
        }

        public Action<Action<string>> NumberRequestMethod { get; set; }        

        /// <summary>
        /// Puts the articuloID of the first barcode match into TextBuscar, or an empty string when
        /// there is none; it does not run a search.
        /// </summary>
        public async Task GetIdArtByCodbar(string codbar)
        {
            List<FindArticuloByCodbar_Result> listado = await ArticuloRep.GetIdArtByCodbarAsync(codbar);
            if (listado.Count() > 0)
            {
                TextBuscar = listado.FirstOrDefault().articuloID;
            }
            else
            {
                TextBuscar = string.Empty;
            }
        }
        
        public async Task Buscar(bool buscarCodigoExacto = false, bool isScanned = false)
        {
            string texbusc = (this.TextBuscar ?? string.Empty).Trim();

            bool hayCriteriosBusc = !string.IsNullOrEmpty(texbusc) || this.GrupoIDSeleccionado != null ||
                this.MarcaIDSeleccionada != null || this.ArticuloRelacionadoID != null;

            if (!hayCriteriosBusc)
            {
                if (this.Articulos != null) this.Articulos.Clear();
                this.ShowMsgBox("No hay criterios para la búsqueda", "Buscador");
                return;
            }

            try
            {
                this.ShowLoading("Buscando...");

                // The bodega of this device is passed to the query.
                string bodegaDipositivoID = Core.Mobile.ConfigX.PDA_bodegaID(OC);

                if (HasSalesDocument)//Si hay doc venta se debe validar que existan precios
                {//No se debe hacer con doc de compra
                    // Returning here still passes through finally, so the loading indicator is
                    // hidden.
                    var cantidadPreciosExistentes = await ((IRepositoryBase<precio>)OC.GetRepository<precio>()).CountAsync();
                    if (cantidadPreciosExistentes == 0)
                    {
                        ShowMsgBox("No se encontraron precios en la base de datos", "Sin precios");
                        return;
                    }
                }

                // Maps the configured order code to the name the query takes; a setting matching
                // none of the three codes leaves an empty string.
                string tipoOrdenBusquedaPredeterminado = string.Empty;

                if (settigs.OrdenBuscador == TipoOrdenBusc.Nombre.Codigo) tipoOrdenBusquedaPredeterminado = "detalle";
                else if (settigs.OrdenBuscador == TipoOrdenBusc.Codigo.Codigo) tipoOrdenBusquedaPredeterminado = "codigo";
                else if (settigs.OrdenBuscador == TipoOrdenBusc.Codigo2.Codigo) tipoOrdenBusquedaPredeterminado = "codigo2";

                // Example: "abc" becomes "%abc%"; with no text but a brand selected, it becomes
                // "%%".
                texbusc = string.Format("%{0}%", texbusc);

                // Defined and awaited at once. The last argument enables barcode-only search only
                // when the toggle is on and the search was not started by a scan, so a scanned
                // code is searched normally.
                var findArticuloMethod = new Func<Task<List<FindArticuloResultViewModel>>>(async () =>
                {
                    var list = await ArticuloRep.FindArticuloAsync(texbusc, false, buscarCodigoExacto, bodegaDipositivoID,
                        GrupoIDSeleccionado, MarcaIDSeleccionada, SoloArtsConSaldo, ListaPreciosID, HasSalesDocument, true,
                        tipoOrdenBusquedaPredeterminado, ArticuloRelacionadoID, false, null, !isScanned && this.SoloPorCodigoBarras);

                    return list.Select(r => new FindArticuloResultViewModel(r)).ToList();
                });

                List<FindArticuloResultViewModel> resultados = (await findArticuloMethod()).ToList();

                //Solo es requerido cuando se está buscando artículos relacionados que no puede afectar la búsqueda normal
                if (!string.IsNullOrEmpty(ArticuloRelacionadoID)) this.ArticulosRelacionados = resultados;
                else
                {
                    this.Articulos = resultados;                  

                    if (resultados.Count == 0)
                        this.ShowMsgBox("No se encontraron resultados", "Búsqueda");
                }                
            }
            catch(Exception ex)
            {
                this.ShowMsgException(ex, "Problema buscando");
            }
            finally
            {
                this.HideLoading();
            }
        }

        #region Helpers

        /// <summary>
        /// Messages and the loading indicator are suppressed while ArticuloRelacionadoID is set, so
        /// a related-article search runs without dialogs. ShowMsgException below shows errors in
        /// every case.
        /// </summary>
        void ShowMsgBox(string msg, string title)
        {
            if (ArticuloRelacionadoID == null) base.Messaging.ShowMsgBox(msg, title);
        }
        void ShowLoading(string msg = null)
        {
            if (ArticuloRelacionadoID == null) base.Messaging.ShowLoading(msg);
        }
        void HideLoading()
        {
            if (ArticuloRelacionadoID == null) base.Messaging.HideLoading();
        }
        void ShowMsgException(Exception ex, string msg)
        {            

            base.Messaging.ShowMsgException(ex, msg);
        }

        #endregion


        /// <summary>
        /// Lets callers report a selection directly, for example from a code alone without a search
        /// row.
        /// </summary>
        public void PerformOnArticuloSelected(string selectedArticuloID, FindArticulo_Result findResult = null)
        {
            OnArticuloResultSelected(selectedArticuloID, findResult);
        }


        public event EventHandler<ArticuloSelectedEventArgs> ArticuloSelected;
        /// <summary>
        /// With no subscribers nothing happens; otherwise each call builds a new args object
        /// holding the code and the optional result.
        /// </summary>
        protected void OnArticuloResultSelected(string selectedArticuloID, FindArticulo_Result findResult = null)
        {
            if (ArticuloSelected != null)
                ArticuloSelected(this, new ArticuloSelectedEventArgs(selectedArticuloID, findResult));
        }

        #region Definitions

        /// <summary>
        /// Holds only the group ID projected from the article query that narrows groups by brand.
        /// </summary>
        public class codigoGrupoDTO
        {
            public string grupoID { get; set; }
        }

        #endregion


    }
}
