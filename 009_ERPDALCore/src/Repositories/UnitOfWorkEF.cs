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
        private readonly Dictionary<Type, object> _repositories = new Dictionary<Type, object>();

        /// <summary>
        /// Entity types whose repository has members of its own; the rest get a RepositoryEF.
        /// </summary>
        private static readonly Dictionary<Type, Func<ERPContext, object>> CustomRepositories = new Dictionary<Type, Func<ERPContext, object>>
        {
            [typeof(tercero)] = dc => new TerceroRepositoryEF(dc),
        };

        public UnitOfWorkEF(ERPContext dc)
        {
            DC = dc;
        }

        public ERPContext DC { get; }

        public IRepository<TEntity> GetRepository<TEntity>() where TEntity : class, new()
        {
            if (!_repositories.TryGetValue(typeof(TEntity), out var repository))
            {
                repository = CustomRepositories.TryGetValue(typeof(TEntity), out var create) ? create(DC) : new RepositoryEF<TEntity>(DC);
                _repositories.Add(typeof(TEntity), repository);
            }
            return (IRepository<TEntity>)repository;
        }

        public TCustomRepo GetRepositoryAs<TEntity, TCustomRepo>()
            where TEntity : class, new()
            where TCustomRepo : IRepository<TEntity>
        {
            return (TCustomRepo)GetRepository<TEntity>();
        }

        public int Save() => DC.SaveChanges();

        public Task<int> SaveAsync() => DC.SaveChangesAsync();

        /// <summary>
        /// Saves, then reloads every tracked entity from the database.
        /// </summary>
        public async Task<int> SaveAndRefreshChangesAsync()
        {
            var result = await DC.SaveChangesAsync();
            await DC.RefreshEntitiesInTracking();
            return result;
        }

        public void BulkSaveChanges(bool ignoreCheckConstraint = false) => DC.BulkSaveChanges(ignoreCheckConstraint);

        public Task BulkSaveChangesAsync(bool ignoreCheckConstraint = false) => DC.BulkSaveChangesAsync(ignoreCheckConstraint);

        public IDbContextTransaction BeginTransaction() => DC.Database.BeginTransaction();

        public Task<T> ExecuteScalarAsync<T>(string sqlCommand, params object[] parameters) => DC.ExecuteDbCommandScalarAsync<T>(sqlCommand, parameters);

        public Task<int> ExecuteSqlRawAsync(string sqlCommand, params object[] parameters) => DC.Database.ExecuteSqlRawAsync(sqlCommand, parameters);

        public void Dispose() => DC.Dispose();

        public IRepository<areadatos> AreaDatosRepo => GetRepository<areadatos>();
        public IRepository<artopcionesvalortipoatributo> ArtOpcionesValorTipoAtributoRepo => GetRepository<artopcionesvalortipoatributo>();
        public IRepository<articulo> ArticuloRepo => GetRepository<articulo>();
        public IRepository<barrio> BarrioRepo => GetRepository<barrio>();
        public IRepository<bodega> BodegaRepo => GetRepository<bodega>();
        public IRepository<ccosto> CCostoRepo => GetRepository<ccosto>();
        public IRepository<ciudad> CiudadRepo => GetRepository<ciudad>();
        public IRepository<conceptofijo> ConceptoFijoRepo => GetRepository<conceptofijo>();
        public IRepository<conceptonomina> ConceptoNominaRepo => GetRepository<conceptonomina>();
        public IRepository<conceptonov> ConceptoNovRepo => GetRepository<conceptonov>();
        public IRepository<contrato> ContratoRepo => GetRepository<contrato>();
        public IRepository<cuenta> CuentaRepo => GetRepository<cuenta>();
        public IRepository<documento> DocumentoRepo => GetRepository<documento>();
        public IRepository<dpto> DptoRepo => GetRepository<dpto>();
        public IRepository<empleado> EmpleadoRepo => GetRepository<empleado>();
        public IRepository<empresa> EmpresaRepo => GetRepository<empresa>();
        public IRepository<fpago> FPagoRepo => GetRepository<fpago>();
        public IRepository<fideprograma> FideProgramaRepo => GetRepository<fideprograma>();
        public IRepository<grupoctas> GrupoCtasRepo => GetRepository<grupoctas>();
        public IRepository<grupoimpto> GrupoImptoRepo => GetRepository<grupoimpto>();
        public IRepository<grupo> GrupoRepo => GetRepository<grupo>();
        public IRepository<inforiesgo> InfoRiesgoRepo => GetRepository<inforiesgo>();
        public IRepository<itordcomprarelaitpedido> ItOrdCompraRelaItPedidoRepo => GetRepository<itordcomprarelaitpedido>();
        public IRepository<itpedreladoccedi> ItPedRelaDocCediRepo => GetRepository<itpedreladoccedi>();
        public IRepository<ittran> ItTranRepo => GetRepository<ittran>();
        public IRepository<itart> ItartRepo => GetRepository<itart>();
        public IRepository<linea> LineaRepo => GetRepository<linea>();
        public IRepository<listprecio> ListPrecioRepo => GetRepository<listprecio>();
        public IRepository<marca> MarcaRepo => GetRepository<marca>();
        public IRepository<pais> PaisRepo => GetRepository<pais>();
        public IRepository<periodos> PeriodosRepo => GetRepository<periodos>();
        public IRepository<precio> PrecioRepo => GetRepository<precio>();
        public IRepository<presentacion> PresentacionRepo => GetRepository<presentacion>();
        public IRepository<provartdetalle> ProvArtDetalleRepo => GetRepository<provartdetalle>();
        public IRepository<provart> ProvArtRepo => GetRepository<provart>();
        public IRepository<rutavendet> RutaVenDetRepo => GetRepository<rutavendet>();
        public IRepository<rutavenprogramacion> RutaVenProgramacionRepo => GetRepository<rutavenprogramacion>();
        public IRepository<tariva> TarIvaRepo => GetRepository<tariva>();
        public IRepository<tarica> TaricaRepo => GetRepository<tarica>();
        public IRepository<tervend> TerVendRepo => GetRepository<tervend>();
        public TerceroRepositoryEF TerceroRepo => GetRepositoryAs<tercero, TerceroRepositoryEF>();
        public IRepository<tipodoc> TipoDocRepo => GetRepository<tipodoc>();
        public IRepository<usuario> UsuarioRepo => GetRepository<usuario>();
        public IRepository<zona> ZonaRepo => GetRepository<zona>();
        public IRepository<actiecon> actieconRepoRepo => GetRepository<actiecon>();
        public IRepository<cliente> clienteRepo => GetRepository<cliente>();
        public IRepository<direccionpostal> direccionpostalRepo => GetRepository<direccionpostal>();
        public IRepository<enumeracion> enumeracionRepo => GetRepository<enumeracion>();
        public IRepository<gstareaservicio> gstareaservicioRepo => GetRepository<gstareaservicio>();
        public IRepository<infocontacto> infocontactoRepo => GetRepository<infocontacto>();
        public IRepository<solicitudaprobacionconfiguracion> solicitudaprobacionconfiguracionRepo => GetRepository<solicitudaprobacionconfiguracion>();
        public IRepository<solicitudaprobacionoperacion> solicitudaprobacionoperacionRepo => GetRepository<solicitudaprobacionoperacion>();
        public IRepository<terdircontactrela> terdircontactrelaRepo => GetRepository<terdircontactrela>();
    }

    public static class UnitOfWorkEFFactory
    {
        public static UnitOfWorkEF Create(ERPContext oc) => new UnitOfWorkEF(oc);
    }
}
