/*
 * Backs a product catalog screen: it loads product groups into a two-level tree, searches products
 * by text, by group or by both, and hands a chosen product to the SalesViewModel it was built
 * with. LoadGrupos does its work once per instance and fills the group lists. LoadArticulos reads
 * TextSearch, GrupoSelectedViewModel, SearchMode and ListaPreciosID, queries the article
 * repository and replaces ArticulosViewModel. The list and selection properties raise change
 * notices so that bound views refresh.
 */
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.MVVM;
using ERP.Constants;
using ERP.Core.Mobile;
using ERP.Entities.Mobile;
using ERP.Sales.Direct.Mobile.ViewModels;
using ERP.Sales.Mobile;
using ERP.Sales.Mobile.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ERP.DAL.Mobile.Repositories;

namespace ERP.Sales.Direct.Mobile.ViewModels
{
    public class ArticuloCatalogViewModel : ViewModelBase
    {
        /// <summary>
        /// Both repositories come from the unit of work through an explicit cast, so the
        /// constructor throws InvalidCastException if another implementation is returned.
        /// </summary>
        private ERP.DAL.Mobile.Repositories.IArticuloRepository articuloRep;
        private IGrupoRepository grupoRep;

        private SalesCompanySettings salesCompanySett;
        private SalesViewModel salesVM;
        private SalesSettings settings;
        #region private vars
        private IUnitOfWork _UOW;
        string _ListaPreciosID;

        private bool _HayPedidoOFactura;
        string _TextSearch = string.Empty;
        List<GrupoViewModel> _GruposViewModel;
        List<GrupoViewModel> _GruposPrincipales;
        List<GrupoViewModel> _GruposSecundarios;
        List<FindArticuloResultViewModel> _Articulos;
        GrupoViewModel _GrupoSelected;
        GrupoViewModel _GrupoSelectedConstant;
        FindArticuloResultViewModel _ArticleSelected;
        /// <summary>
        /// LoadGrupos sets this after its first run, so later calls return at once without querying
        /// the groups again.
        /// </summary>
        bool isLoadedxx = false;

        #endregion

        /// <summary>
        /// Only uow is checked for null. salesVM and settings are stored as given, and settings
        /// must not be null by the time LoadArticulos reads OrdenBuscador.
        /// </summary>
        public ArticuloCatalogViewModel(IUnitOfWork uow, SalesViewModel salesVM, SalesSettings settings)
        {
            if (uow == null)
                throw new ArgumentNullException(nameof(uow));

            UOW = uow;
            articuloRep = (IArticuloRepository)uow.GetRepository<articulo>();
            grupoRep = (IGrupoRepository)uow.GetRepository<grupo>();

            salesCompanySett = new SalesCompanySettings(UOW);

            this.salesVM = salesVM;
            this.settings = settings;
            this.HayPedidoOFactura = true;
        }

        #region Public Properties

        public IUnitOfWork UOW
        {
            get => _UOW;
            set => _UOW = value;
        }
        public string ListaPreciosID
        {
            get => _ListaPreciosID;
            set => _ListaPreciosID = value;
        }
        public bool HayPedidoOFactura
        {
            get => _HayPedidoOFactura;
            set => _HayPedidoOFactura = value;
        }
        /// <summary>
        /// Raises no change notice; LoadArticulos reads it only when a search runs.
        /// </summary>
        public string TextSearch
        {
            get => _TextSearch;
            set => _TextSearch = value;
        }



        public List<GrupoViewModel> GruposViewModel
        {
            get => _GruposViewModel;
            set
            {
                _GruposViewModel = value;
                OnPropertyChanged();
            }
        }
        public List<GrupoViewModel> GruposPrincipalesViewModel
        {
            get => _GruposPrincipales;
            set
            {
                _GruposPrincipales = value;
                OnPropertyChanged();
            }
        }
        public List<GrupoViewModel> GruposSecundariosViewModel
        {
            get => _GruposSecundarios;
            set
            {
                _GruposSecundarios = value;
                OnPropertyChanged();
            }
        }


        public List<FindArticuloResultViewModel> ArticulosViewModel
        {
            get => _Articulos;
            set
            {
                _Articulos = value;
                OnPropertyChanged();
            }
        }


        public GrupoViewModel GrupoSelectedViewModel
        {
            get => _GrupoSelected;
            set
            {
                _GrupoSelected = value;
                OnPropertyChanged();
            }
        }
        public GrupoViewModel GrupoSelectedConstantViewModel
        {
            get => _GrupoSelectedConstant;
            set
            {
                _GrupoSelectedConstant = value;
                OnPropertyChanged();
            }
        }


        public FindArticuloResultViewModel ArticleSelectedViewModel
        {
            get => _ArticleSelected;
            set
            {
                _ArticleSelected = value;
                OnPropertyChanged();
            }
        }
        public CatalogSearchMode SearchMode { get; set; }

        #endregion  " Public Properties "

        #region commands methods

        /// <summary>
        /// Principal groups are those whose grupopadre is null or empty, and each one gets as
        /// GruposHijo the groups whose grupopadre equals its Codigo. Only principal groups get
        /// children. With A (no parent), B (parent A) and C (parent B), the tree is A with child B,
        /// and C appears only in GruposSecundariosViewModel.
        /// </summary>
        public void LoadGrupos()
        {
            if (isLoadedxx)
                return;

            // ToList runs the query before the mapping, so the GrupoViewModel wrappers are built
            // in memory from all group rows.
            this.GruposViewModel = this.grupoRep.GetQuery().ToList().Select(g => new GrupoViewModel(g)).ToList();
            var gruposPrincipales = this.GruposViewModel.Where(gVM => string.IsNullOrEmpty(gVM.Grupo.grupopadre)).ToList();
            var gruposSecundarios = this.GruposViewModel.Where(gVM => !string.IsNullOrEmpty(gVM.Grupo.grupopadre)).ToList();
            foreach (var gPVM in gruposPrincipales)
            {
                gPVM.GruposHijo = gruposSecundarios.Where(gVM => gVM.Grupo.grupopadre == gPVM.Codigo).ToList();
            }
            GruposPrincipalesViewModel = gruposPrincipales;
            GruposSecundariosViewModel = gruposSecundarios;

            isLoadedxx = true;
        }

        public void LoadArticulosByText()
        {
            SearchMode = CatalogSearchMode.OnlyText;
            LoadArticulos();
        }
        public void LoadArticulosByGroup()
        {
            SearchMode = CatalogSearchMode.OnlyGroups;
            LoadArticulos();
        }

        public void LoadArticulos()
        {
            // Both filters are read before SearchMode clears one of them, so the early return
            // below fires only when the text and the group are both missing.
            string grupoID = GrupoSelectedViewModel == null ? null : GrupoSelectedViewModel.Grupo.codigo;
            string search = string.IsNullOrWhiteSpace(TextSearch) ? string.Empty : TextSearch.Trim();

            if (string.IsNullOrEmpty(search) && grupoID == null) return;

            string bodegaID = ConfigX.PDA_bodegaID(UOW);
            string ptoventa = string.Empty;

            // ptoventa becomes "detalle", "codigo" or "codigo2", depending on which TipoOrdenBusc
            // code matches settings.OrdenBuscador. It stays empty when none matches and is passed
            // as the last argument of FindArticuloAsync.
            if (settings.OrdenBuscador == TipoOrdenBusc.Nombre.Codigo)
                ptoventa = "detalle";
            else if (settings.OrdenBuscador == TipoOrdenBusc.Codigo.Codigo)
                ptoventa = "codigo";
            else if (settings.OrdenBuscador == TipoOrdenBusc.Codigo2.Codigo)
                ptoventa = "codigo2";

            // OnlyGroups discards the text and OnlyText discards the group; AllFilters, or any
            // other mode, keeps both.
            switch (SearchMode)
            {
                case CatalogSearchMode.OnlyGroups:
                    search = string.Empty;
                    break;
                case CatalogSearchMode.OnlyText:
                    grupoID = null;
                    break;
                case CatalogSearchMode.AllFilters:
                    break;
                default:
                    break;
            }
            // For example, "lapiz" becomes "%lapiz%", and the text cleared in OnlyGroups mode
            // becomes "%%".
            search = $"%{search}%";
            try
            {
                // Result blocks until the repository task ends. If the task faults, the exception
                // is caught here and ArticulosViewModel keeps its previous list.
                this.ArticulosViewModel = articuloRep.FindArticuloAsync(search, false, false, bodegaID, grupoID, null, false, this.ListaPreciosID, this.HayPedidoOFactura, true, ptoventa)
                                .Result.Select(r => new FindArticuloResultViewModel(r)).ToList();
            }
            catch (Exception e)
            {
            }
        }
        

        /// <summary>
        /// Adds the chosen product by its codigo to the SalesViewModel passed to the constructor; a
        /// null argument throws NullReferenceException.
        /// </summary>
        public void AddArticulo(FindArticuloResultViewModel selectedResultVM)
        {
            this.salesVM.AdicionarItem(selectedResultVM.Result.codigo);
        }

        #endregion

    }
}
