/*
 * Wraps one ERPContext so that all data access in one operation shares a single change tracker.
 * GetRepository builds one repository per entity type when it is first asked for, taking a
 * specialised class from a static factory map or else a plain RepositoryEF, and caches it. The
 * typed properties at the end go through GetRepositoryAs, which casts that cached instance. Every
 * repository writes through the same context, so one Save, SaveAsync or bulk save commits what any
 * of them changed, and BeginTransaction spans them all. Dispose disposes the context, which ends
 * every repository handed out.
 */
using ERP.DAL.Core;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace ERP.DAL.Repositories
{
    /// <summary>
    /// Unit of work over one ERPContext (DC): one repository per entity type, all saving through
    /// the context, so that SaveChanges stamps the company and writes the audit rows.
    /// </summary>
    public class UnitOfWorkEF : IUnitOfWork
    {
        /// <summary>
        /// Cache of repositories already built, keyed by entity type. Each type gets one instance
        /// per unit of work, created on the first request, so two calls for the same type return
        /// the same object.
        /// </summary>
        private readonly Dictionary<Type, object> _repositories = new Dictionary<Type, object>();

        /// <summary>
        /// Entity types whose repository has members of its own; the rest get a RepositoryEF.
        /// </summary>
        private static readonly Dictionary<Type, Func<ERPContext, object>> CustomRepositories = new Dictionary<Type, Func<ERPContext, object>>
        {
            [typeof(areadatos)] = dc => new AreaDatosRepositoryEF(dc),
            [typeof(articulo)] = dc => new ArticuloRepositoryEF(dc),
            [typeof(articulobase)] = dc => new ArticulobaseRepositoryEF(dc),
            [typeof(artopcionesvalortipoatributo)] = dc => new ArtOpcionesValorTipoAtributoRepositoryEF(dc),
            [typeof(ciudad)] = dc => new CiudadRepositoryEF(dc),
            [typeof(conceptofijo)] = dc => new ConceptoFijoRepositoryEF(dc),
            [typeof(conceptonomina)] = dc => new ConceptoNominaRepositoryEF(dc),
            [typeof(contrato)] = dc => new ContratoRepositoryEF(dc),
            [typeof(cuenta)] = dc => new CuentaRepositoryEF(dc),
            [typeof(documento)] = dc => new DocumentoRepositoryEF(dc),
            [typeof(dpto)] = dc => new DptoRepositoryEF(dc),
            [typeof(empresa)] = dc => new EmpresaRepositoryEF(dc),
            [typeof(grupo)] = dc => new GrupoRepositoryEF(dc),
            [typeof(inventdim)] = dc => new InventdimRepositoryEF(dc),
            [typeof(itordcomprarelaitpedido)] = dc => new ItOrdCompraRelaItPedidoRepositoryEF(dc),
            [typeof(itpedreladoccedi)] = dc => new ItPedRelaDocCediRepositoryEF(dc),
            [typeof(periodos)] = dc => new PeriodoRepositoryEF(dc),
            [typeof(presentacion)] = dc => new PresentacionRepositoryEF(dc),
            [typeof(rutavendet)] = dc => new RutaVenDetRepositoryEF(dc),
            [typeof(rutavenprogramacion)] = dc => new RutaVenProgramacionRepositoryEF(dc),
            [typeof(tercero)] = dc => new TerceroRepositoryEF(dc),
            [typeof(tervend)] = dc => new TerVendRepositoryEF(dc),
        };

        /// <summary>
        /// Disposing this unit of work disposes this context too, so any other code holding the
        /// same context loses it at that point.
        /// </summary>
        public UnitOfWorkEF(ERPContext dc)
        {
            DC = dc;
        }

        /// <summary>
        /// Exposed so callers can reach the context directly. Changes made through it sit in the
        /// same tracker that Save commits.
        /// </summary>
        public ERPContext DC { get; }

        /// <summary>
        /// Looks the type up in the cache and, on a miss, asks the static map for a factory. For
        /// example, the first call for grupo builds a GrupoRepositoryEF and the first call for
        /// barrio a plain RepositoryEF of barrio. Later calls return those same instances.
        /// </summary>
        public IRepository<TEntity> GetRepository<TEntity>() where TEntity : class, new()
        {
            if (!_repositories.TryGetValue(typeof(TEntity), out var repository))
            {
                repository = CustomRepositories.TryGetValue(typeof(TEntity), out var create) ? create(DC) : new RepositoryEF<TEntity>(DC);
                _repositories.Add(typeof(TEntity), repository);
            }
            // A map entry whose repository did not implement IRepository for its key type would
            // throw InvalidCastException here.
            return (IRepository<TEntity>)repository;
        }

        public TCustomRepo GetRepositoryAs<TEntity, TCustomRepo>()
            where TEntity : class, new()
            where TCustomRepo : IRepository<TEntity>
        {
            // The cast works only when the cached object really is TCustomRepo. Asking for
            // GrupoRepositoryEF works because the map builds one for grupo. A custom class for a
            // type that is missing from the map would meet a plain RepositoryEF and throw
            // InvalidCastException.
            return (TCustomRepo)GetRepository<TEntity>();
        }

        /// <summary>
        /// Returns EF Core's count of the state entries it wrote.
        /// </summary>
        public int Save() => DC.SaveChanges();

        public Task<int> SaveAsync() => DC.SaveChangesAsync();

        /// <summary>
        /// Saves, then reloads every tracked entity from the database.
        /// </summary>
        public async Task<int> SaveAndRefreshChangesAsync()
        {
            // The save runs first so the reload cannot overwrite pending edits. If the save
            // throws, nothing is reloaded.
            var result = await DC.SaveChangesAsync();
            await DC.RefreshEntitiesInTracking();
            // The returned count comes from the save alone; the refresh does not change it.
            return result;
        }

        /// <summary>
        /// Saves every pending change at once. The companies are stamped either way; with
        /// updateAuditory the audited types also write their audit rows, without it the context's
        /// bulk mode saves them and writes none.
        /// </summary>
        public void BulkSaveChanges(bool updateAuditory = true)
        {
            // This path leaves the bulk flag untouched and takes the ordinary SaveChanges route.
            if (updateAuditory)
            {
                DC.SaveChanges();
                return;
            }
            // The previous value is kept and restored in finally. An exception, or a caller that
            // had already switched bulk mode on, therefore leaves the context as it found it.
            var bulkActivated = DC.BulkSaveChangesIsActivated;
            DC.BulkSaveChangesIsActivated = true;
            try
            {
                DC.BulkSaveChanges();
            }
            finally
            {
                DC.BulkSaveChangesIsActivated = bulkActivated;
            }
        }

        /// <summary>
        /// Asynchronous BulkSaveChanges.
        /// </summary>
        public async Task BulkSaveChangesAsync(bool updateAuditory = true)
        {
            if (updateAuditory)
            {
                await DC.SaveChangesAsync();
                return;
            }
            // The flag is saved and restored the same way as in the synchronous version, and it
            // stays set for the whole await.
            var bulkActivated = DC.BulkSaveChangesIsActivated;
            DC.BulkSaveChangesIsActivated = true;
            try
            {
                await DC.BulkSaveChangesAsync();
            }
            finally
            {
                DC.BulkSaveChangesIsActivated = bulkActivated;
            }
        }

        /// <summary>
        /// Every repository shares DC, so saves made before the returned transaction is committed
        /// run inside it. The caller owns the transaction and must commit it; in EF Core, disposing
        /// it uncommitted rolls it back.
        /// </summary>
        public IDbContextTransaction BeginTransaction() => DC.Database.BeginTransaction();

        public Task<T> ExecuteScalarAsync<T>(string sqlCommand, params object[] parameters) => DC.ExecuteDbCommandScalarAsync<T>(sqlCommand, parameters);

        /// <summary>
        /// EF Core sends this SQL straight to the database, binding the parameters to {0}, {1}
        /// placeholders. Tracked entities are not updated, and nothing passes through SaveChanges.
        /// </summary>
        public Task<int> ExecuteSqlRawAsync(string sqlCommand, params object[] parameters) => DC.Database.ExecuteSqlRawAsync(sqlCommand, parameters);

        /// <summary>
        /// After this, every repository handed out by this unit of work holds a disposed context.
        /// </summary>
        public void Dispose() => DC.Dispose();

        /// <summary>
        /// Each property below is a thin alias for GetRepositoryAs, so reading one creates and
        /// caches the repository on first use. The class named in each must match what
        /// GetRepository builds for that entity type: a class from the map, or RepositoryEF
        /// otherwise.
        /// </summary>
        public AreaDatosRepositoryEF AreaDatosRepo => GetRepositoryAs<areadatos, AreaDatosRepositoryEF>();
        public ArtOpcionesValorTipoAtributoRepositoryEF ArtOpcionesValorTipoAtributoRepo => GetRepositoryAs<artopcionesvalortipoatributo, ArtOpcionesValorTipoAtributoRepositoryEF>();
        public ArticuloRepositoryEF ArticuloRepo => GetRepositoryAs<articulo, ArticuloRepositoryEF>();
        public RepositoryEF<barrio> BarrioRepo => GetRepositoryAs<barrio, RepositoryEF<barrio>>();
        public RepositoryEF<bodega> BodegaRepo => GetRepositoryAs<bodega, RepositoryEF<bodega>>();
        public RepositoryEF<ccosto> CCostoRepo => GetRepositoryAs<ccosto, RepositoryEF<ccosto>>();
        public CiudadRepositoryEF CiudadRepo => GetRepositoryAs<ciudad, CiudadRepositoryEF>();
        public ConceptoFijoRepositoryEF ConceptoFijoRepo => GetRepositoryAs<conceptofijo, ConceptoFijoRepositoryEF>();
        public ConceptoNominaRepositoryEF ConceptoNominaRepo => GetRepositoryAs<conceptonomina, ConceptoNominaRepositoryEF>();
        public RepositoryEF<conceptonov> ConceptoNovRepo => GetRepositoryAs<conceptonov, RepositoryEF<conceptonov>>();
        public ContratoRepositoryEF ContratoRepo => GetRepositoryAs<contrato, ContratoRepositoryEF>();
        public CuentaRepositoryEF CuentaRepo => GetRepositoryAs<cuenta, CuentaRepositoryEF>();
        public DocumentoRepositoryEF DocumentoRepo => GetRepositoryAs<documento, DocumentoRepositoryEF>();
        public DptoRepositoryEF DptoRepo => GetRepositoryAs<dpto, DptoRepositoryEF>();
        public RepositoryEF<empleado> EmpleadoRepo => GetRepositoryAs<empleado, RepositoryEF<empleado>>();
        public EmpresaRepositoryEF EmpresaRepo => GetRepositoryAs<empresa, EmpresaRepositoryEF>();
        public RepositoryEF<fpago> FPagoRepo => GetRepositoryAs<fpago, RepositoryEF<fpago>>();
        public RepositoryEF<fideprograma> FideProgramaRepo => GetRepositoryAs<fideprograma, RepositoryEF<fideprograma>>();
        public RepositoryEF<grupoctas> GrupoCtasRepo => GetRepositoryAs<grupoctas, RepositoryEF<grupoctas>>();
        public RepositoryEF<grupoimpto> GrupoImptoRepo => GetRepositoryAs<grupoimpto, RepositoryEF<grupoimpto>>();
        public GrupoRepositoryEF GrupoRepo => GetRepositoryAs<grupo, GrupoRepositoryEF>();
        public RepositoryEF<inforiesgo> InfoRiesgoRepo => GetRepositoryAs<inforiesgo, RepositoryEF<inforiesgo>>();
        public ItOrdCompraRelaItPedidoRepositoryEF ItOrdCompraRelaItPedidoRepo => GetRepositoryAs<itordcomprarelaitpedido, ItOrdCompraRelaItPedidoRepositoryEF>();
        public ItPedRelaDocCediRepositoryEF ItPedRelaDocCediRepo => GetRepositoryAs<itpedreladoccedi, ItPedRelaDocCediRepositoryEF>();
        public RepositoryEF<ittran> ItTranRepo => GetRepositoryAs<ittran, RepositoryEF<ittran>>();
        public RepositoryEF<itart> ItartRepo => GetRepositoryAs<itart, RepositoryEF<itart>>();
        public RepositoryEF<linea> LineaRepo => GetRepositoryAs<linea, RepositoryEF<linea>>();
        public RepositoryEF<listprecio> ListPrecioRepo => GetRepositoryAs<listprecio, RepositoryEF<listprecio>>();
        public RepositoryEF<marca> MarcaRepo => GetRepositoryAs<marca, RepositoryEF<marca>>();
        public RepositoryEF<pais> PaisRepo => GetRepositoryAs<pais, RepositoryEF<pais>>();
        public PeriodoRepositoryEF PeriodosRepo => GetRepositoryAs<periodos, PeriodoRepositoryEF>();
        public RepositoryEF<precio> PrecioRepo => GetRepositoryAs<precio, RepositoryEF<precio>>();
        public PresentacionRepositoryEF PresentacionRepo => GetRepositoryAs<presentacion, PresentacionRepositoryEF>();
        public RepositoryEF<provartdetalle> ProvArtDetalleRepo => GetRepositoryAs<provartdetalle, RepositoryEF<provartdetalle>>();
        public RepositoryEF<provart> ProvArtRepo => GetRepositoryAs<provart, RepositoryEF<provart>>();
        public RutaVenDetRepositoryEF RutaVenDetRepo => GetRepositoryAs<rutavendet, RutaVenDetRepositoryEF>();
        public RutaVenProgramacionRepositoryEF RutaVenProgramacionRepo => GetRepositoryAs<rutavenprogramacion, RutaVenProgramacionRepositoryEF>();
        public RepositoryEF<tariva> TarIvaRepo => GetRepositoryAs<tariva, RepositoryEF<tariva>>();
        public RepositoryEF<tarica> TaricaRepo => GetRepositoryAs<tarica, RepositoryEF<tarica>>();
        public TerVendRepositoryEF TerVendRepo => GetRepositoryAs<tervend, TerVendRepositoryEF>();
        public TerceroRepositoryEF TerceroRepo => GetRepositoryAs<tercero, TerceroRepositoryEF>();
        public RepositoryEF<tipodoc> TipoDocRepo => GetRepositoryAs<tipodoc, RepositoryEF<tipodoc>>();
        public RepositoryEF<usuario> UsuarioRepo => GetRepositoryAs<usuario, RepositoryEF<usuario>>();
        public RepositoryEF<zona> ZonaRepo => GetRepositoryAs<zona, RepositoryEF<zona>>();
        public RepositoryEF<actiecon> actieconRepoRepo => GetRepositoryAs<actiecon, RepositoryEF<actiecon>>();
        public RepositoryEF<cliente> clienteRepo => GetRepositoryAs<cliente, RepositoryEF<cliente>>();
        public RepositoryEF<direccionpostal> direccionpostalRepo => GetRepositoryAs<direccionpostal, RepositoryEF<direccionpostal>>();
        public RepositoryEF<enumeracion> enumeracionRepo => GetRepositoryAs<enumeracion, RepositoryEF<enumeracion>>();
        public RepositoryEF<gstareaservicio> gstareaservicioRepo => GetRepositoryAs<gstareaservicio, RepositoryEF<gstareaservicio>>();
        public RepositoryEF<infocontacto> infocontactoRepo => GetRepositoryAs<infocontacto, RepositoryEF<infocontacto>>();
        public RepositoryEF<solicitudaprobacionconfiguracion> solicitudaprobacionconfiguracionRepo => GetRepositoryAs<solicitudaprobacionconfiguracion, RepositoryEF<solicitudaprobacionconfiguracion>>();
        public RepositoryEF<solicitudaprobacionoperacion> solicitudaprobacionoperacionRepo => GetRepositoryAs<solicitudaprobacionoperacion, RepositoryEF<solicitudaprobacionoperacion>>();
        public RepositoryEF<terdircontactrela> terdircontactrelaRepo => GetRepositoryAs<terdircontactrela, RepositoryEF<terdircontactrela>>();
    }

    public static class UnitOfWorkEFFactory
    {
        /// <summary>
        /// Each call wraps the given context in a new unit of work with an empty repository cache.
        /// </summary>
        public static UnitOfWorkEF Create(ERPContext oc) => new UnitOfWorkEF(oc);
    }
}
