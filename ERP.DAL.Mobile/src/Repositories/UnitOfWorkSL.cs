/*
 * Coordinates a set of repositories over one SQLite database so that their pending changes are
 * written together. The constructor opens the database through SalesMobileDB. It then uses
 * reflection to create one repository for each public repository property and registers it in a
 * dictionary keyed by entity type. Save and SaveAsync take every repository through prepare,
 * perform and confirm steps inside one transaction and sum the counts that PerformChanges returns.
 * The SaveRepo methods run only PerformChangesOnlyRepo on chosen repositories. Lookup methods read
 * the same dictionary, and the raw SQL helpers run commands on the database's synchronous or
 * asynchronous connection.
 */
using ERP.DAL.Mobile.LogDatabase;
using ERP.Entities.Mobile;
using SQLite;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Fennetix.Common.Data.Core.Repositories;
using ArticulobaseRepositorySL = ERP.DAL.Mobile.Repositories.ArticulobaseRepositorySL;
using articulotiporelacion = ERP.Entities.Mobile.articulotiporelacion;
using articulorelacion = ERP.Entities.Mobile.articulorelacion;
using artkit = ERP.Entities.Mobile.artkit;
using artspromo = ERP.Entities.Mobile.artspromo;
using artcolor = ERP.Entities.Mobile.artcolor;
using arttamano = ERP.Entities.Mobile.arttamano;
using artconfiguracion = ERP.Entities.Mobile.artconfiguracion;
using artestilo = ERP.Entities.Mobile.artestilo;
using arttag = ERP.Entities.Mobile.arttag;
using articuloarttag = ERP.Entities.Mobile.articuloarttag;
using barrio = ERP.Entities.Mobile.barrio;
using bodega = ERP.Entities.Mobile.bodega;
using ccosto = ERP.Entities.Mobile.ccosto;
using cheque = ERP.Entities.Mobile.cheque;
using ciudad = ERP.Entities.Mobile.ciudad;
using cliente = ERP.Entities.Mobile.cliente;
using codbar = ERP.Entities.Mobile.codbar;
using concepto = ERP.Entities.Mobile.concepto;
using condicionpromo = ERP.Entities.Mobile.condicionpromo;
using condipago = ERP.Entities.Mobile.condipago;
using dpto = ERP.Entities.Mobile.dpto;
using empresa = ERP.Entities.Mobile.empresa;
using estadisticas1 = ERP.Entities.Mobile.estadisticas1;
using estadisticas2 = ERP.Entities.Mobile.estadisticas2;
using fpago = ERP.Entities.Mobile.fpago;
using grupopromo = ERP.Entities.Mobile.grupopromo;
using itart = ERP.Entities.Mobile.itart;
using itcontab = ERP.Entities.Mobile.itcontab;
using itfpago = ERP.Entities.Mobile.itfpago;
using itimptorete = ERP.Entities.Mobile.itimptorete;
using linea = ERP.Entities.Mobile.linea;
using listprecio = ERP.Entities.Mobile.listprecio;
using marca = ERP.Entities.Mobile.marca;
using paramconfig = ERP.Entities.Mobile.paramconfig;
using pda = ERP.Entities.Mobile.pda;
using devolcausal = ERP.Entities.Mobile.devolcausal;
using logoempresa = ERP.Entities.Mobile.logoempresa;
using precio = ERP.Entities.Mobile.precio;
using presentacion = ERP.Entities.Mobile.presentacion;
using PromocionRepositorySL = ERP.DAL.Mobile.Repositories.PromocionRepositorySL;
using rutavenRepositorySL = ERP.DAL.Mobile.Repositories.rutavenRepositorySL;
using rutavendet = ERP.Entities.Mobile.rutavendet;
using rutavenprogramaciondiaRepositorySL = ERP.DAL.Mobile.Repositories.rutavenprogramaciondiaRepositorySL;
using saldosart = ERP.Entities.Mobile.saldosart;
using saldoscxc = ERP.Entities.Mobile.saldoscxc;
using seguimientoimagen = ERP.Entities.Mobile.seguimientoimagen;
using tarbomb = ERP.Entities.Mobile.tarbomb;
using tarete = ERP.Entities.Mobile.tarete;
using tarica = ERP.Entities.Mobile.tarica;
using tariva = ERP.Entities.Mobile.tariva;
using itartimpto = ERP.Entities.Mobile.itartimpto;
using imptoimpuesto = ERP.Entities.Mobile.imptoimpuesto;
using imptovalorimpuesto = ERP.Entities.Mobile.imptovalorimpuesto;
using grupoctas = ERP.Entities.Mobile.grupoctas;
using grupoimpto = ERP.Entities.Mobile.grupoimpto;
using grupoimptodetalle = ERP.Entities.Mobile.grupoimptodetalle;
using tergrupo = ERP.Entities.Mobile.tergrupo;
using direccionpostal = ERP.Entities.Mobile.direccionpostal;
using tipodoc = ERP.Entities.Mobile.tipodoc;
using versiontabla = ERP.Entities.Mobile.versiontabla;
using zona = ERP.Entities.Mobile.zona;
using categoriagasto = ERP.Entities.Mobile.categoriagasto;
using categoriaproyecto = ERP.Entities.Mobile.categoriaproyecto;
using inventsitio = ERP.Entities.Mobile.inventsitio;
using inventalmacen = ERP.Entities.Mobile.inventalmacen;
using inventdim = ERP.Entities.Mobile.inventdim;
using inventdimcombinacion = ERP.Entities.Mobile.inventdimcombinacion;
using docuref = ERP.Entities.Mobile.docuref;
using gsgrupoobjetoservicio = ERP.Entities.Mobile.gsgrupoobjetoservicio;
using gsobjetoservicio = ERP.Entities.Mobile.gsobjetoservicio;
using gstareaservicio = ERP.Entities.Mobile.gstareaservicio;
using gsetapareparacion = ERP.Entities.Mobile.gsetapareparacion;
using gsareasintoma = ERP.Entities.Mobile.gsareasintoma;
using gssintoma = ERP.Entities.Mobile.gssintoma;
using gsareadiagnostico = ERP.Entities.Mobile.gsareadiagnostico;
using gsdiagnostico = ERP.Entities.Mobile.gsdiagnostico;
using gsresolucion = ERP.Entities.Mobile.gsresolucion;
using gscondicion = ERP.Entities.Mobile.gscondicion;
using gsrelacionobjetoservicio = ERP.Entities.Mobile.gsrelacionobjetoservicio;
using gsPedidoservicioRepositorySL = ERP.DAL.Mobile.Repositories.gsPedidoservicioRepositorySL;
using gsitpedidoservicio = ERP.Entities.Mobile.gsitpedidoservicio;
using gsitreparapedidoservicio = ERP.Entities.Mobile.gsitreparapedidoservicio;
using refarchivoRepositorySL = ERP.DAL.Mobile.Repositories.refarchivoRepositorySL;
using emisiondocumentodianRepositorySL = ERP.DAL.Mobile.Repositories.emisiondocumentodianRepositorySL;
using separacionmercanciaRepositorySL = ERP.DAL.Mobile.Repositories.separacionmercanciaRepositorySL;

namespace ERP.DAL.Mobile.Repositories
{
    /// <summary>
    /// Each repository this class creates receives this instance as its constructor argument, so
    /// all of them share one SalesMobileDB.
    /// </summary>
    public class UnitOfWorkSL : IUnitOfWorkSL
    {
        /// <summary>
        /// Set only in the constructor and exposed read-only through DB. Every save and SQL helper
        /// goes through its Connection or AsyncConnection.
        /// </summary>
        private SalesMobileDB _DB;

        /// <summary>
        /// Maps entity type to repository and is filled once by CreateRepositories. Save and
        /// SaveAsync walk its Values in enumeration order, so that order decides which repository
        /// writes first inside the transaction.
        /// </summary>
        private Dictionary<Type, RepositorySLBase> Repositories;

        public SalesMobileDB DB
        {
            get { return _DB; }
        }

        /// <summary>
        /// Repositories must be assigned before CreateRepositories runs, because that method adds
        /// to it. Both flags are passed straight to SalesMobileDB.CreateMobileDB.
        /// </summary>
        public UnitOfWorkSL(string dbPath, bool updateDatabaseScheme = false, bool deleteDatabaseIfExists = false)
        {
            _DB = SalesMobileDB.CreateMobileDB(dbPath, updateDatabaseScheme, deleteDatabaseIfExists);
            Repositories = new Dictionary<Type, RepositorySLBase>();
            CreateRepositories();

        }


        /// <summary>
        /// Holds the connection handed out by RunInTransactionAsync while SaveAsync or
        /// SaveRepoAsync performs changes. Their finally blocks reset it to null, so it is non-null
        /// only in that window. Being internal, it lets code in this assembly reach the
        /// transaction's connection rather than DB.Connection.
        /// </summary>
        internal SQLiteConnection TempConnectionForAsyncTransactions { get; set; }

        /// <summary>
        /// Writes all pending repository changes in one transaction on DB.Connection and returns
        /// the sum of the PerformChanges results. Example: three repositories returning 2, 0 and 5
        /// give 7.
        /// </summary>
        public int Save()
        {
            int returnValue = 0;

            // PrepareToPerform runs for every repository before the transaction opens and outside
            // the try. An exception here therefore starts no transaction and is not wrapped.
            foreach (var repo in Repositories.Values)
            {
                repo.PrepareToPerform();
            }

            // Tracks the repository being written so that the wrapped exception can name it. It is
            // still null if BeginTransaction itself fails.
            string temp_entityName = null;
            try
            {
                // Se pueden hacer lecturas intermedias, porque puede modificar el commit
                DB.Connection.BeginTransaction();
                foreach (var repo in Repositories.Values)
                {
                    temp_entityName = repo.EntityName;
                    returnValue +=  repo.PerformChanges();
                }
                DB.Connection.Commit();
            }
            catch (Exception ex)
            {
                // A failure rolls back the writes of every repository in the transaction, not just
                // the failing one, and rethrows with the original as the inner exception.
                // ConfirmChanges is then skipped for all repositories.
                DB.Connection.Rollback();
                throw new Exception("Error perform changes in entity. Entity name: " + temp_entityName, ex);
            }

            // Confirmation happens only after Commit has succeeded.
            foreach (var repo in Repositories.Values)
            {
                repo.ConfirmChanges();
            }

            return returnValue;
        }

        /// <summary>
        /// Behaves like the overload below with no pre-save step.
        /// </summary>
        public Task<int> SaveAsync()
        {
            return SaveAsync((Action<SQLiteConnection>)null);
        }

        /// <summary>
        /// Asynchronous counterpart of Save. RunInTransactionAsync commits when the delegate
        /// returns and rolls back when it throws. The work preSaveAction does on transacConn is
        /// therefore committed or discarded together with the repositories' changes.
        /// </summary>
        public async Task<int> SaveAsync(Action<SQLiteConnection> preSaveAction)
        {
            // Captured by the delegate and read only after the await, once the transaction has
            // finished.
            int returnValue = 0;
            await DB.AsyncConnection.RunInTransactionAsync((transacConn) =>
            {
                preSaveAction?.Invoke(transacConn);
                foreach (var repo in Repositories.Values)
                {
                    repo.PrepareToPerform();
                }

                string temp_entityName = null;
                try
                {
                    foreach (var repo in Repositories.Values)
                    {
                        temp_entityName = repo.EntityName;
                        // Set before each PerformChanges so that the call can reach transacConn.
                        // The finally block clears it whether the loop finishes or throws.
                        TempConnectionForAsyncTransactions = transacConn;
                        returnValue +=  repo.PerformChanges();
                    }
                }
                catch (Exception ex)
                {
                    // Rethrowing makes RunInTransactionAsync roll back, and the wrapped exception
                    // then surfaces from the await.
                    throw new Exception("Error perform changes in entity. Entity name: " + temp_entityName, ex);
                } finally
                {
                    TempConnectionForAsyncTransactions = null;
                }

                // These confirmations still run inside the delegate, before RunInTransactionAsync
                // commits.
                foreach (var repo in Repositories.Values)
                {
                    repo.ConfirmChanges();
                }
            });

            return returnValue;
        }

        #region DbTransacition

        /// <summary>
        /// Starts a transaction on the synchronous DB.Connection and returns a DbTransaction built
        /// on that same connection. CommitTransaction and RollbackTransaction also act on
        /// DB.Connection, so they end whichever transaction it currently has open.
        /// </summary>
        public IDbTransaction BeginTransaction()
        {
             DB.Connection.BeginTransaction();
                return new DbTransaction(DB.Connection);
        }

        public void CommitTransaction()
        {            
            DB.Connection.Commit();
        }

        public void RollbackTransaction()
        {            
            DB.Connection.Rollback();
        }

        public void Rollback()
        {
            foreach (var item in Repositories.Values)
            {
                item.ConfirmChanges();
            }
        }

        #endregion        

        #region SqlCommand

        /// <summary>
        /// The overloads that take a connection run SQL on that specific connection. Passing the
        /// transacConn given to a SaveAsync preSaveAction makes the command part of that
        /// transaction.
        /// </summary>
        public int ExecuteSqlCommand(SQLiteConnection conn, string sqlCommand, params object[] parameters)
        {
          return conn.Execute(sqlCommand, parameters);
        }

        /// <summary>
        /// Parameters bind in order to the ? placeholders of sqlCommand. The synchronous helpers
        /// use DB.Connection, and the Async ones use DB.AsyncConnection.
        /// </summary>
        public int ExecuteSqlCommand(string sqlCommand, params object[] parameters)
        {
            return DB.Connection.Execute(sqlCommand, parameters);
        }

        public Task<int> ExecuteSqlCommandAsync(string sqlCommand, params object[] parameters)
        {
            return DB.AsyncConnection.ExecuteAsync(sqlCommand, parameters);
        }

        /// <summary>
        /// Returns the first column of the first result row, converted to T.
        /// </summary>
        public T ExecuteScalar<T>(string sqlCommand, params object[] parameters)
        {
            return DB.Connection.ExecuteScalar<T>(sqlCommand, parameters);
        }

        public T ExecuteScalar<T>(SQLiteConnection conn, string sqlCommand, params object[] parameters)
        {
            return conn.ExecuteScalar<T>(sqlCommand, parameters);
        }

        public Task<T> ExecuteScalarAsync<T>(string sqlCommand, params object[] parameters)
        {
            return DB.AsyncConnection.ExecuteScalarAsync<T>(sqlCommand, parameters);
        }

        #endregion

        /// <summary>
        /// Query runs the SQL at once and materialises every row. AsQueryable wraps that list in an
        /// EnumerableQuery, so later LINQ operators run in memory and ToListAsync takes its
        /// synchronous branch.
        /// </summary>
        public IQueryable<TResult> QueryFromSqlRaw<TResult>(string sql,
            params object[] parameters)
            where TResult : class, new()
        {
            return DB.Connection.Query<TResult>(sql, parameters).AsQueryable();
        }

        /// <summary>
        /// Same behaviour as ExecuteSqlCommand on DB.Connection.
        /// </summary>
        public int ExecuteSqlRaw(string sqlCommand, params object[] parameters)
        {
            return DB.Connection.Execute(sqlCommand, parameters);
        }

        public Task<int> ExecuteSqlRawAsync(string sqlCommand, params object[] parameters)
        {
            return DB.AsyncConnection.ExecuteAsync(sqlCommand, parameters);
        }

        private bool disposedValue;

                     
        /// <summary>
        /// Looks up by the exact entity type. An unregistered type throws KeyNotFoundException, and
        /// a repository that does not implement IRepository&lt;TEntity&gt; throws
        /// InvalidCastException.
        /// </summary>
        public IRepository<TEntity> GetRepository<TEntity>() where TEntity : class, new()
        {
            IRepository<TEntity> result = (IRepository<TEntity>)Repositories[typeof(TEntity)];
            return result;
        }

        public TCustomRepo GetRepositoryAs<TEntity, TCustomRepo>()
            where TEntity : class, new()
            where TCustomRepo : IRepository<TEntity>
        {
            // The cast goes through object because the compiler allows no direct conversion from
            // RepositorySLBase to the type parameter TCustomRepo.
            TCustomRepo result = (TCustomRepo)(object)Repositories[typeof(TEntity)];
            return result;
        }



        /// <summary>
        /// Obtiene el repositorio de una entidad ya "casteada" según la entidad principal asociada al
        /// repositorio, el cual debe estar acorde con la igualdad, herencia o implementación de interfaz sgeún
        /// corresponda con el tipo de <see cref="TCastedEntity"/>.
        /// </summary>
        /// <typeparam name="TCastedEntity">
        /// Uno de los posibles tipo de entidad que se maneja desde el repositorio para
        /// convertirlo en el tipo de repositorio principal.
        /// </typeparam>
        /// <returns>
        /// El repositorio de una entidad ya "casteada" según la entidad principal asociada al
        /// repositorio, el cual debe estar acorde con la igualdad, herencia o implementación de interfaz sgeún
        /// corresponda con el tipo de <see cref="TCastedEntity"/>.
        /// </returns>
        public virtual IRepositoryBase<TCastedEntity> GetCastedRepository<TCastedEntity>()
        {
            Type tBase = typeof(TCastedEntity);

            // IsAssignableFrom is also true when a key equals TCastedEntity, so a registered type
            // matches its own repository. Example: an interface implemented by exactly one
            // registered entity type returns that entity's repository. If no type matches,
            // ArgumentOutOfRangeException is thrown, and two or more matches throw
            // ArgumentException listing their names.
            List<Type> types = Repositories.Keys.Where(t => tBase.IsAssignableFrom(t))
                // Pasa a una lista para ejecutar la evaluación inmediatamente.
                .ToList();

            if (types.Count == 1)
            {
                return (IRepository<TCastedEntity>)Repositories[types[0]];
            }
            else if (types.Count == 0)
            {
                string message = "El tipo '" + tBase.Name + "' no es heredado o implementado por ninguna entidad. ";
                message += "No ddddse puede determinar qué repositorio se debe retornar.";
                throw new ArgumentOutOfRangeException(nameof(TCastedEntity), message);
            }
            else if (types.Count >= 2)
            {
                string typeNames = string.Join(", ", types.Select(t => "'" + t.Name + "'"));
                string message = $"El tipo '{tBase.Name}' es heredado o implementado por más de una entidad: {typeNames}. ";
                message += $"No se puede determinar qué repositorio se debe retornar.";
                throw new ArgumentException($"{message}", nameof(TCastedEntity));
            }
            else
            {
                throw new NotSupportedException("No se pudo definir un repositorio para retornar");
            }
        }

        /// <summary>
        /// Same lookup as GetRepository, but cast to the concrete RepositorySL&lt;TEntity&gt;.
        /// </summary>
        public RepositorySL<TEntity> GetRepositorySL<TEntity>() where TEntity : class, new()
        {
            RepositorySL<TEntity> result = (RepositorySL<TEntity>)Repositories[typeof(TEntity)];
            return result;
        }

        #region SaveRepository

        /// <summary>
        /// Resolves every type before opening the transaction, so an unregistered type throws
        /// KeyNotFoundException with nothing written. An empty array runs an empty transaction and
        /// returns 0.
        /// </summary>
        public async Task<int> SaveRepoAsync(params Type[] synchroTypes)
        {
            List<RepositorySLBase> repos = new List<RepositorySLBase>();
            foreach (var item in synchroTypes)
                repos.Add(Repositories [item]);
            return await SaveRepoAsync(repos.ToArray());
        }

        /// <summary>
        /// Writes only the given repositories, in array order, through PerformChangesOnlyRepo.
        /// Unlike SaveAsync, it calls neither PrepareToPerform nor ConfirmChanges. The whole batch
        /// shares one transaction, so a failure in any repository rolls back all of them.
        /// </summary>
        public async Task<int> SaveRepoAsync(params RepositorySLBase[] repos)
        {
            int returnValue = 0;
            await DB.AsyncConnection.RunInTransactionAsync((transacConn) =>
            {
                // Set once for the whole loop and cleared in the finally block.
                TempConnectionForAsyncTransactions = transacConn;

                string temp_entityName = string.Empty;
                try
                {
                    foreach (var repo in repos)
                    {
                        temp_entityName = repo.EntityName;
                        returnValue +=  repo.PerformChangesOnlyRepo();
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("Error perform changes in entity. Entity name: " + temp_entityName, ex);
                } finally
                {
                    TempConnectionForAsyncTransactions = null;
                }
            });

            return returnValue;
        }

        public int SaveRepo(Type entityType)
        {
            RepositorySLBase repo = Repositories [entityType];
            return SaveRepo(repo);
        }

        /// <summary>
        /// Saves a single repository in its own transaction on DB.Connection, without
        /// PrepareToPerform or ConfirmChanges. On failure it rolls back and rethrows, naming that
        /// repository's entity.
        /// </summary>
        public int SaveRepo(RepositorySLBase repo)
        {
            int returnValue = 0;

            try
            {
                // Se pueden hacer lecturas intermedias, porque puede modificar el commit
                DB.Connection.BeginTransaction();
                returnValue +=  repo.PerformChangesOnlyRepo();
                DB.Connection.Commit();
            }
            catch (Exception ex)
            {
                DB.Connection.Rollback();
                throw new Exception("Error perform changes in entity. Entity name: " + repo.EntityName, ex);
            }

            return 0;
        }

        #endregion

        #region Create Support Objects

        /// <summary>
        /// Finds the public instance properties that can be read and written and whose type derives
        /// from RepositorySLBase. It creates each one, registers it under its entity type and
        /// stores it in the property. Example: barrioRep, of type RepositorySL&lt;barrio&gt;, is
        /// registered under typeof(barrio).
        /// </summary>
        private void CreateRepositories()
        {
            Type tRepo = typeof(RepositorySLBase);
            var listRepoProps = GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.CanRead && p.CanWrite && p.PropertyType.IsSubclassOf(tRepo))
                .ToList();

            foreach (var pInfo in listRepoProps)
            {
                // Activator needs a public constructor on the repository type that accepts this
                // UnitOfWorkSL.
                object instance = Activator.CreateInstance(pInfo.PropertyType, this);
                Type entityType = GetGenericType(pInfo.PropertyType);
                // Dictionary.Add throws ArgumentException if two properties resolve to the same
                // entity type, so each entity can have only one repository property. GetProperties
                // returns properties in no guaranteed order.
                Repositories.Add(entityType.GenericTypeArguments [0], (RepositorySLBase)instance);
                pInfo.SetValue(this, instance);
            }
        }

        /// <summary>
        /// Walks up the base types until it reaches a generic one, so a non-generic class such as
        /// TerceroRepositorySL is keyed by the first type argument of its nearest generic ancestor.
        /// A type with no generic ancestor reaches object, whose null BaseType makes the next call
        /// throw NullReferenceException.
        /// </summary>
        private Type GetGenericType(Type t)
        {
            if (t.IsGenericType)
                return t;
            return GetGenericType(t.BaseType);
        }

        /// <summary>
        /// Returns the registered repositories as a sequence over the dictionary's values, without
        /// their entity-type keys.
        /// </summary>
        public IEnumerable<RepositorySLBase> GetRepositories()
        {
            return Repositories.Values.AsEnumerable();
        }

        #endregion

        #region Repositories

        /// <summary>
        /// CreateRepositories discovers and fills each property in this region. Adding a repository
        /// only needs a new public read-write property whose type derives from RepositorySLBase and
        /// whose entity type is not already registered.
        /// </summary>
        public RepositorySL<__VERSION> __VERSIONRep { get; set; }
        public ArticuloRepositorySL articuloRep { get; set; }
        public ArticulobaseRepositorySL articulobaseRep { get; set; }
        public RepositorySL<articulotiporelacion> articulotiporelacionRep { get; set; }
        public RepositorySL<articulorelacion> articulorelacionRep { get; set; }
        public RepositorySL<artkit> artkitRep { get; set; }
        public RepositorySL<artspromo> artspromoRep { get; set; }
        public RepositorySL<artcolor> artcolorRep { get; set; }
        public RepositorySL<arttamano> arttamanoRep { get; set; }
        public RepositorySL<artconfiguracion> artconfiguracionRep { get; set; }
        public RepositorySL<artestilo> artestiloRep { get; set; }
        public RepositorySL<arttag> arttagRep { get; set; }
        public RepositorySL<articuloarttag> articuloarttagRep { get; set; }
        public RepositorySL<barrio> barrioRep { get; set; }
        public RepositorySL<bodega> bodegaRep { get; set; }
        public RepositorySL<ccosto> ccostoRep { get; set; }
        public RepositorySL<cheque> chequeRep { get; set; }
        public RepositorySL<ciudad> ciudadRep { get; set; }
        public RepositorySL<cliente> clienteRep { get; set; }
        public RepositorySL<codbar> codbarRep { get; set; }
        public RepositorySL<concepto> conceptoRep { get; set; }
        public RepositorySL<condicionpromo> condicionpromoRep { get; set; }
        public RepositorySL<condipago> condipagoRep { get; set; }
        public DocumentRepositorySL documentoRep { get; set; }
        public RepositorySL<dpto> dptoRep { get; set; }
        public RepositorySL<empresa> empresaRep { get; set; }
        public RepositorySL<estadisticas1> estadisticas1Rep { get; set; }
        public RepositorySL<estadisticas2> estadisticas2Rep { get; set; }
        public RepositorySL<fpago> fpagoRep { get; set; }
        public GrupoRepositorySL grupoRep { get; set; }
        public RepositorySL<grupopromo> grupopromoRep { get; set; }
        public RepositorySL<itart> itartRep { get; set; }
        public RepositorySL<itcontab> itcontabRep { get; set; }
        public RepositorySL<itfpago> itfpagoRep { get; set; }
        public RepositorySL<itimptorete> itimptoReteRep { get; set; }
        public RepositorySL<linea> lineaRep { get; set; }
        public RepositorySL<listprecio> listprecioRep { get; set; }
        public RepositorySL<marca> marcaRep { get; set; }
        public RepositorySL<paramconfig> paramconfigRep { get; set; }
        public RepositorySL<pda> pdaRep { get; set; }
        public RepositorySL<devolcausal> devolcausalRep { get; set; }
        public RepositorySL<logoempresa> logoempresaRep { get; set; }
        public RepositorySL<precio> precioRep { get; set; }
        public RepositorySL<presentacion> presentacionRep { get; set; }
        public PromocionRepositorySL promocionRep { get; set; }
        public rutavenRepositorySL rutavenRep { get; set; }
        public RepositorySL<rutavendet> rutavendetRep { get; set; }
        public rutavenprogramaciondiaRepositorySL rutavenprogramaciondiaRep { get; set; }
        public RepositorySL<saldosart> saldosartRep { get; set; }
        public RepositorySL<saldoscxc> saldoscxcRep { get; set; }
        public RepositorySL<seguimientoimagen> seguimientoimagenRep { get; set; }
        public RepositorySL<tarbomb> tarbombRep { get; set; }
        public RepositorySL<tarete> tareteRep { get; set; }
        public RepositorySL<tarica> taricaRep { get; set; }
        public RepositorySL<tariva> tarivaRep { get; set; }
        public RepositorySL<itartimpto> itartimptoRep { get; set; }
        public RepositorySL<imptoimpuesto> imptoimpuestoRep { get; set; }
        public RepositorySL<imptovalorimpuesto> imptovalorimpuestoRep { get; set; }
        public RepositorySL<grupoctas> grupoctasRep { get; set; }
        public RepositorySL<grupoimpto> grupoimptoRep { get; set; }
        public RepositorySL<grupoimptodetalle> grupoimptodetalleRep { get; set; }
        #region Terceros
        public RepositorySL<Entities.Mobile.tercerobase> tercerobaseRep { get; set; }
        public TerceroRepositorySL terceroRep { get; set; }
        // Repositorios para acceder a demás tablas que inician por tercero....
        public RepositorySL<Entities.Mobile.grupoter> grupoterRep { get; set; } 
        public RepositorySL<tergrupo> tergrupoRep { get; set; }
        public RepositorySL<Entities.Mobile.dircontactbase> dircontactbaseRep { get; set; }
        public RepositorySL<direccionpostal> direccionpostalRep { get; set; }
        #endregion

        public RepositorySL<tipodoc> tipodocRep { get; set; }
        public RepositorySL<versiontabla> versiontablaRep { get; set; }
        public RepositorySL<zona> zonaRep { get; set; }

        public RepositorySL<categoriagasto> categoriagastoRep { get; set; }
        public RepositorySL<categoriaproyecto> categoriaproyectoRep { get; set; }
        public RepositorySL<inventsitio> inventsitioRep { get; set; }
        public RepositorySL<inventalmacen> inventalmacenRep { get; set; }
        public InventdimRepositorySL inventdimRep { get; set; }
        public RepositorySL<inventdimcombinacion> inventdimcombinacionRep { get; set; }
        public RepositorySL<docuref> docurefRep { get; set; }
        public RepositorySL<gsgrupoobjetoservicio> gsgrupoobjetoservicioRep { get; set; }
        public RepositorySL<gsobjetoservicio> gsobjetoservicioRep { get; set; }
        public RepositorySL<gstareaservicio> gstareaservicioRep { get; set; }
        public RepositorySL<gsetapareparacion> gsetapareparacionRep { get; set; }
        public RepositorySL<gsareasintoma> gsareasintomaRep { get; set; }
        public RepositorySL<gssintoma> gssintomaRep { get; set; }
        public RepositorySL<gsareadiagnostico> gsareadiagnosticoRep { get; set; }
        public RepositorySL<gsdiagnostico> gsdiagnosticoRep { get; set; }
        public RepositorySL<gsresolucion> gsresolucionRep { get; set; }
        public RepositorySL<gscondicion> gscondicionRep { get; set; }
        public RepositorySL<gsrelacionobjetoservicio> gsrelacionobjetoservicioRep { get; set; }
        public gsPedidoservicioRepositorySL gspedidoservicioRep { get; set; }
        public RepositorySL<gsitpedidoservicio> gsitpedidoservicioRep { get; set; }
        public RepositorySL<gsitreparapedidoservicio> gsitreparapedidoservicioRep { get; set; }
        public refarchivoRepositorySL refarchivoRep { get; set; }
        public emisiondocumentodianRepositorySL emisiondocumentodianRep { get; set; }
        public separacionmercanciaRepositorySL separacionmercanciaRep { get; set; }


        #endregion

        #region IDisposable Support

        /// <summary>
        /// Only records that disposal happened; later calls find the flag set and do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        /// <summary>
        /// GC.SuppressFinalize follows the standard dispose pattern; this class declares no
        /// finalizer.
        /// </summary>
        public void Dispose()
        {
            // No cambie este código. Coloque el código de limpieza en el anterior Dispose(bool disposing).
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Always throws NotSupportedException; the connection is reached through DB instead.
        /// </summary>
        public DbConnection GetDbConnection()
        {
            throw new NotSupportedException();
        }
        #endregion

    }

}
