/*
 * Extends the EF Core context with helpers built around its model and connection. They detach
 * tracked entities, list the foreign keys that reference a table from the SQL Server catalog, and
 * build raw SELECT queries for an entity type known only at run time. They also run scalar
 * commands inside the context's connection and transaction, read key, required-property and length
 * metadata from the model, and call several reporting stored procedures. Run-time queries all pass
 * through BuildDbSetQueryDynamic, which uses reflection to call Set<T>(), FromSqlRaw and Take. The
 * list methods then enumerate the result, again through reflection. ObtenerMaxVal combines
 * ObtenerCamposLlave with ExecuteDbCommandScalar to read the largest numeric key value stored in a
 * table.
 */
using Fennetix.Common.Core.Base;
using ERP.Entities;
using ERP.Entities.Results.SQL;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;


namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        #region Contables

        /// <summary>
        /// Sets every tracked item to Detached, so the change tracker stops following it and
        /// SaveChanges ignores it. ToList takes a snapshot first, so changing tracking state cannot
        /// disturb an enumeration over a changing source. Items the context never tracked already
        /// report Detached and are skipped. Only the listed items are detached; related entities
        /// keep their own state.
        /// </summary>
        public void DetachItContabs(IEnumerable<itcontab> itcontabs)
        {
            foreach (var _item in itcontabs.ToList())
            {
                if (Entry(_item).State != EntityState.Detached)
                {
                    Entry(_item).State = EntityState.Detached;
                }
            }
        }

        /// <summary>
        /// Same detaching loop as DetachItContabs, applied to itestadofe items.
        /// </summary>
        public void DetachItEstadoFes(IEnumerable<itestadofe> itestadofes)
        {
            foreach (var _item in itestadofes.ToList())
            {
                if (Entry(_item).State != EntityState.Detached)
                {
                    Entry(_item).State = EntityState.Detached;
                }
            }
        }

        /// <summary>
        /// Same detaching loop, applied to flujodoc items.
        /// </summary>
        public void DetachFlujodocs(IEnumerable<flujodoc> flujodocs)
        {
            foreach (var _item in flujodocs.ToList())
            {
                if (Entry(_item).State != EntityState.Detached)
                {
                    Entry(_item).State = EntityState.Detached;
                }
            }
        }

        /// <summary>
        /// Same detaching loop, applied to itemscambio items.
        /// </summary>
        public void DetachItemsCambios(IEnumerable<itemscambio> itemscambios)
        {
            foreach (var _item in itemscambios.ToList())
            {
                if (Entry(_item).State != EntityState.Detached)
                {
                    Entry(_item).State = EntityState.Detached;
                }
            }
        }
        #endregion //Contables

        #region SQL Result
        public List<InfoTableRelationsResult> GetTableRelationsResults(string tableName, string schema)
        {
            return Set<InfoTableRelationsResult>().FromSqlRaw(@"SELECT
                                                                                        f.name FK_NAME
                                                                                       ,OBJECT_NAME(f.parent_object_id) FKTABLE_NAME
                                                                                       ,COL_NAME(fc.parent_object_id, fc.parent_column_id) FKCOLUMN_NAME
                                                                                       ,SCHEMA_NAME(f.schema_id) FKTABLE_OWNER
                                                                                       ,OBJECT_NAME (f.referenced_object_id) PKTABLE_NAME
                                                                                       ,COL_NAME(fc.referenced_object_id, fc.referenced_column_id) PKCOLUMN_NAME
                                                                                       ,delete_referential_action_desc
                                                                                       ,update_referential_action_desc
                                                                                    FROM sys.foreign_keys AS f
                                                                                    INNER JOIN sys.foreign_key_columns AS fc ON f.object_id = fc.constraint_object_id
                                                                                    INNER JOIN sys.tables tbl ON f.referenced_object_id = tbl.object_id
                                                                                    WHERE OBJECT_NAME(f.referenced_object_id)=@p0 and SCHEMA_NAME(tbl.schema_id)=@p1
                                                                                    ORDER BY f.name", tableName, schema).ToList();
        }
        #endregion //SQL Result

        #region CreaConsultas

        /// <summary>
        /// Builds, without running it, a query of the form SELECT [TOP 5000] * FROM schema.table it
        /// [Where ...] [Order By ...] for an entity type chosen at run time. It returns an
        /// IQueryable of that type, typed as object. The alias is fixed as "it", so WhereSQL and
        /// OrderBy can refer to columns as it.column. Both strings are pasted into the SQL text as
        /// given.
        /// </summary>
        private object BuildDbSetQueryDynamic(Type typeEntity,
                                                string? WhereSQL = null,
                                                string? Selects = null,
                                                string? OrderBy = null,
                                                bool Top0 = false,
                                                IEnumerable<string>? Include = null)
        {
            try
            {
                // FindEntityType looks the type up in this context's model, so the table and
                // schema come from the model's mapping rather than from the CLR type name.
                string sTableName = this.Model.FindEntityType(typeEntity).GetTableName();
                string sTableSchema = this.Model.FindEntityType(typeEntity).GetSchema();

                //Creación del llamado a la función 'Set<typeEntity>()'
                dynamic dynamicDbSet = typeof(ERPContext).GetMethod(nameof(Set), new Type[] { }).MakeGenericMethod(typeEntity).Invoke(this, null);

                // TOP 5000 is added only when an ORDER BY is requested, so an unordered query
                // returns every row. Pairing TOP with ORDER BY also keeps the text legal as a
                // derived table, which SQL Server requires if EF wraps it in an outer SELECT when
                // Take is composed.
                string sParamTop = !string.IsNullOrEmpty(OrderBy) ? "TOP 5000" : "";

                //Creación del llamado a la función 'FromSqlRaw<typeEntity>(entities, sqlCommand, parameters)'
                MethodInfo MIFromSqlInterpolated = typeof(RelationalQueryableExtensions).GetMethod(nameof(RelationalQueryableExtensions.FromSqlRaw)).MakeGenericMethod(typeEntity);

                //Se arma la consulta de la entidad
                if (!string.IsNullOrEmpty(WhereSQL) && !WhereSQL.ToLower().Contains("where"))
                    WhereSQL = " Where " + WhereSQL;
                // Example: WhereSQL "it.activo = 1" becomes " Where it.activo = 1" because it
                // lacks the word where. "WHERE it.activo = 1" is kept as it is, since the check
                // lowers the case first. OrderBy "it.nombre" becomes " Order By it.nombre".
                if (!string.IsNullOrEmpty(OrderBy))
                    OrderBy = " Order By " + OrderBy;

                // FromSqlRaw is a static extension method, so Invoke ignores its target, and the
                // DbSet is passed again as the source argument. The empty object array means the
                // SQL text carries no parameters.
                dynamicDbSet = MIFromSqlInterpolated.Invoke(dynamicDbSet, new object[] { dynamicDbSet,
                                                                                                    $"SELECT {sParamTop} * FROM {sTableSchema}.{sTableName} it {WhereSQL} {OrderBy}",
                                                                                                    new object[] { } });


                //Si se envía el parámetro de obtener 0 registros
                if (Top0)
                {
                    // The first method named Take is invoked with the query and a count of 0, so
                    // the database returns no rows.
                    dynamicDbSet = typeof(Queryable).GetMethods().Where(t => t.Name == nameof(Queryable.Take)).First()
                                          .MakeGenericMethod(typeEntity).Invoke(dynamicDbSet, new object[] { dynamicDbSet, 0 });
                }

                // Still an unexecuted query at this point; the database has not been queried yet.
                return dynamicDbSet;
            }
            catch (Exception ex)
            {
                // Any failure, including a type missing from the model, is rethrown with this
                // message, and the original exception is kept as InnerException.
                throw new Exception("Error construyendo consulta dinamica", ex);
            }
        }

        /// <summary>
        /// Thin wrapper that returns the unexecuted query from BuildDbSetQueryDynamic as
        /// IQueryable. The dynamic result is converted to IQueryable when it is returned.
        /// </summary>
        private IQueryable CreaConsulta(Type typeEntity,
                                        string? WhereSQL = null,
                                        string? Selects = null,
                                        string? OrderBy = null,
                                        bool Top0 = false,
                                        IEnumerable<string>? Include = null)
        {
            try
            {
                dynamic? dynamicResults = null;

                dynamicResults = BuildDbSetQueryDynamic(typeEntity, WhereSQL, Selects, OrderBy, Top0, Include);

                return dynamicResults;
            }
            catch (Exception ex)
            {
                // Errors from the builder arrive here already wrapped, so the caller sees two
                // levels of InnerException.
                throw new Exception("Error creando consulta dinamica", ex);
            }
        }

        /// <summary>
        /// Builds the query and runs it at once by calling Enumerable.ToList&lt;T&gt; through
        /// reflection. The IList returned is a List&lt;T&gt; of the entity type.
        /// </summary>
        public IList CreaConsultaToList(Type typeEntity,
                                        string? WhereSQL = null,
                                        string? Selects = null,
                                        string? OrderBy = null,
                                        bool Top0 = false,
                                        IEnumerable<string>? Include = null)
        {
            try
            {
                dynamic dynamicResults = BuildDbSetQueryDynamic(typeEntity, WhereSQL, Selects, OrderBy, Top0, Include);

                //Se convierte a lista
                dynamic _results = typeof(System.Linq.Enumerable).GetMethod(nameof(System.Linq.Enumerable.ToList))
                                                                                    .MakeGenericMethod(typeEntity)
                                                                                    .Invoke(dynamicResults, new object[] { dynamicResults });
                // The list is fully materialized here, so the connection has already been used and
                // released for this read.
                return _results;
            }
            catch (Exception ex)
            {
                throw new Exception("Error creando y enumerando consulta dinamica", ex);
            }
        }

        /// <summary>
        /// Asynchronous form. ToListAsync&lt;T&gt; is found and invoked through reflection and
        /// returns a Task&lt;List&lt;T&gt;&gt; typed as object. Casting that to dynamic lets the
        /// await bind to the task at run time. CancellationToken.None is passed, so the read cannot
        /// be cancelled from outside.
        /// </summary>
        public async Task<IList> CreaConsultaToListAsync(Type typeEntity,
                                        string? WhereSQL = null,
                                        string? Selects = null,
                                        string? OrderBy = null,
                                        bool Top0 = false,
                                        IEnumerable<string>? Include = null)
        {
            dynamic _results = null;
            try
            {
                dynamic? dynamicResults = null;

                dynamicResults = BuildDbSetQueryDynamic(typeEntity, WhereSQL, Selects, OrderBy, Top0, Include);

                //Se convierte a lista
                _results = await (dynamic)typeof(EntityFrameworkQueryableExtensions).GetMethod(nameof(EntityFrameworkQueryableExtensions.ToListAsync))
                                                                                    .MakeGenericMethod(typeEntity)
                                                                                    .Invoke(null, new object[] { dynamicResults, System.Threading.CancellationToken.None });
                return _results;
            }
            catch (Exception ex)
            {
                //trace
                Trace.Tracer.WDebug("Error creando y enumerando consulta dinamica. " + Fennetix.Common.Serialization.Extensions.ObjectToJson(ex));
                // Before the rethrow, the exception is serialized to JSON and written through
                // Trace.Tracer.WDebug, so its details are logged even if the caller discards the
                // wrapper.
                throw new Exception("Error creando y enumerando consulta dinamica", ex);
            }
        }

        #endregion //CreaConsultas


        #region Indirect SQL Executions

        public async Task<T> ExecuteDbCommandScalarAsync<T>(string sqlCommand, params object[] parameters)
        {
            // Records whether this call opened the connection, so that it closes only a connection
            // it opened itself.
            var shouldCloseConnection = false;
            DbConnection conn = this.Database.GetDbConnection();
            T value;
            using (DbCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = sqlCommand;
                // set timeout length
                cmd.CommandTimeout = this.Database.GetCommandTimeout() ?? 30;
                // When the context has an open transaction, the command must join it, because
                // SqlClient refuses to run a command without the transaction on a connection that
                // has a pending local transaction.
                if (this.Database.CurrentTransaction != null)
                {
                    cmd.Transaction = this.Database.CurrentTransaction.GetDbTransaction();
                }
                int i = 0;
                foreach (object val in parameters)
                {
                    // SqlParameter infers the SQL type from the value's CLR type. A C# null value
                    // leaves the parameter without a value to send, so a caller passes
                    // DBNull.Value for SQL NULL.
                    DbParameter param = new SqlParameter();
                    param.ParameterName = string.Format("@p{0}", i++);
                    param.Value = val;

                    cmd.Parameters.Add(param);
                }

                // if connection closed, open it
                if (conn.State.Equals(ConnectionState.Closed))
                {
                    // The connection is opened here only if it was closed. A connection that was
                    // already open, for example inside a transaction, stays open after the call.
                    conn.Open();
                    shouldCloseConnection = true;
                }

                object result = await cmd.ExecuteScalarAsync();
                // The unboxing cast needs the exact type: a boxed int with T = long throws
                // InvalidCastException, while a numeric column read as decimal? works.
                value = (result != null && result != DBNull.Value) ? (T)result : default(T);
            }

            // don't forget to close the connection
            if (conn.State.Equals(ConnectionState.Open) && shouldCloseConnection)
                conn.Close();

            return value;
        }

        public T ExecuteDbCommandScalar<T>(string sqlCommand, params object[] parameters)
        {
            var shouldCloseConnection = false;
            DbConnection conn = this.Database.GetDbConnection();
            T value;
            using (DbCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = sqlCommand;
                // set timeout length
                cmd.CommandTimeout = this.Database.GetCommandTimeout() ?? 30;
                if (this.Database.CurrentTransaction != null)
                {
                    cmd.Transaction = this.Database.CurrentTransaction.GetDbTransaction();
                }
                int i = 0;
                foreach (object val in parameters)
                {
                    DbParameter param = new SqlParameter();
                    param.ParameterName = string.Format("@p{0}", i++);
                    param.Value = val;

                    cmd.Parameters.Add(param);
                }

                // if connection closed, open it
                if (conn.State.Equals(ConnectionState.Closed))
                {
                    conn.Open();
                    shouldCloseConnection = true;
                }

                object result = cmd.ExecuteScalar();
                value = (result != null && result != DBNull.Value) ? (T)result : default(T);
            }

            // don't forget to close the connection
            if (conn.State.Equals(ConnectionState.Open) && shouldCloseConnection)
                conn.Close();

            return value;
        }

        #region MetodosExtendidos
        /// <summary>
        /// Returns true only for boxed built-in numeric types. A numeric string such as "12" and a
        /// null both return false.
        /// </summary>
        public static bool IsNumeric(object value)
        {
            return value is sbyte
                    || value is byte
                    || value is short
                    || value is ushort
                    || value is int
                    || value is uint
                    || value is long
                    || value is ulong
                    || value is float
                    || value is double
                    || value is decimal;
        }
        /// <summary>
        /// Reads the largest numeric value stored in the entity's first key column, for key columns
        /// held as text. The SQL keeps only rows that ISNUMERIC accepts and drops any containing e
        /// or d, which ISNUMERIC accepts as exponent notation but the CAST to numeric does not.
        /// With keys 7, 12, A3 and 1e5, A3 fails ISNUMERIC, 1e5 is dropped by LIKE, and the result
        /// is 12.
        /// </summary>
        public decimal? ObtenerMaxVal(Type entityType)
        {
            decimal? iMaxVal = null;

            List<string>? _keys = ObtenerCamposLlave(entityType);
            if (_keys.Any())
            {
                IEntityType type = Model.FindEntityType(entityType);
                string __schema = type.GetSchema();
                string? __tableName = type.GetTableName();
                // With a composite key, only the first column is examined.
                string? _pk = _keys.First();

                string _consulta = string.Format(@"SELECT MAX(CAST(ent.{0} AS numeric)) VALUE FROM {1}.{2} as ent WHERE NOT (ent.{0} LIKE '%e%' OR ent.{0} LIKE '%d%') and ISNUMERIC(ent.{0})=1", _pk, __schema, __tableName);

                // When no row qualifies, MAX returns NULL, which comes back as a null decimal?.
                iMaxVal = ExecuteDbCommandScalar<decimal?>(_consulta);
            }

            return iMaxVal;
        }

        /// <summary>
        /// Returns navigation property names, not column names, for the given entity type in any
        /// DbContext. It throws ArgumentNullException when DC is null.
        /// </summary>
        public static List<string> ObtenerRelaciones(Type Entidad, DbContext DC)
        {
            if (DC == null)
                throw new ArgumentNullException(nameof(DC), "No se especificó el DbContext para obtener las relaciones");

            return DC.Model.FindEntityType(Entidad).GetNavigations().Select(m => m.Name).ToList();
        }

        /// <summary>
        /// Returns the primary-key column names as mapped in the database, in key order. These can
        /// differ from the CLR property names.
        /// </summary>
        public List<string>? ObtenerCamposLlave(Type entityType)
        {
            return Model.FindEntityType(entityType).FindPrimaryKey().Properties.Select(p => p.GetColumnName()).ToList();
        }

        /// <summary>
        /// Returns the property names, not column names, of properties that cannot hold null,
        /// excluding concurrency tokens. Non-nullable key properties are included.
        /// </summary>
        public List<string> ObtenerCamposRequeridos(Type Entidad)
        {
            var result = Model.FindEntityType(Entidad).GetProperties().Where(m => m.IsNullable == false && m.IsConcurrencyToken == false).Select(m => m.Name).ToList();
            return result;
        }

        public int? ObtenerMaxLength(Type Entidad)
        {
            List<string> LLaves = ObtenerCamposLlave(Entidad);
            if (LLaves.Any())
                return ObtenerMaxLength(Entidad, LLaves.First());

            // Convert.ToInt32(null) returns 0, so this path yields 0 rather than null.
            return Convert.ToInt32(null);
        }

        /// <summary>
        /// Looks NomPropiedad up among the entity's property names. An unknown entity, an unknown
        /// name or a property with no configured max length gives null.
        /// </summary>
        public int? ObtenerMaxLength(Type Entidad, string NomPropiedad)
        {
            int? result = null;
            IEntityType et = this.Model.FindEntityType(Entidad);
            if (et != null)
            {
                result = et.GetProperties().Where(m => m.Name == NomPropiedad).Select(m => m.GetMaxLength()).SingleOrDefault();
            }

            return result;
        }

        #endregion //MetodosExtendidos

        public static T Clonar2<T>(ERPContext ctx, T entity, bool copyKeys = false) where T : class
        {
            // Always throws NotSupportedException, whatever the arguments, so no clone is ever
            // made.
            throw new NotSupportedException("Este método Clonar2 no está soportado para esta versión");
        }

        #endregion //indirect sql


        #region ProcedimientosConResultados

        /// <summary>
        /// Execute stored procedure [dbo].[spComprobante] using the provided input parameters.
        /// </summary>
        /// <param name="documentos">Can contain nvarchar text</param>
        /// <param name="ncopias">An int input parameter.</param>
        /// <param name="empresaID">Can contain nvarchar text</param>
        /// <returns>Data Table as List.</returns>
        public List<Entities.Results.Comprobante_Result> Comprobante(string documentos, int? ncopias, string empresaID)
        {
            // documentos has no Size, so SqlClient sizes the parameter from the string's length.
            // Each ?? replaces null with DBNull.Value in a single expression.
            var documentosParameter = new SqlParameter() { ParameterName = "@documentos", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = documentos ?? (object)DBNull.Value };
            var ncopiasParameter = new SqlParameter() { ParameterName = "@ncopias", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Value = ncopias ?? (object)DBNull.Value, Precision = 10, Scale = 0 };
            var empresaIDParameter = new SqlParameter() { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID ?? (object)DBNull.Value };
            // @procResult captures the procedure's RETURN value, while this method returns only
            // the rows.
            var procResultParameter = new SqlParameter() { ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };

            return this.Set<Entities.Results.Comprobante_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spComprobante] @documentos, @ncopias, @empresaID", documentosParameter, ncopiasParameter, empresaIDParameter, procResultParameter).ToList();
        }


        /// <summary>
        /// Execute stored procedure [dbo].[spComprobanteLento] using the provided input parameters.
        /// </summary>
        /// <param name="documentos">Can contain nvarchar text</param>
        /// <param name="ncopias">An int input parameter.</param>
        /// <param name="empresaID">Can contain nvarchar text</param>
        /// <param name="tipo">Can contain nchar text</param>
        /// <param name="numero">Can contain nchar text</param>
        /// <param name="numero2">Can contain nchar text</param>
        /// <returns>Data Table as List.</returns>
        public List<Entities.Results.ComprobanteLento_Result> ComprobanteLento(string documentos, int? ncopias, string empresaID, string tipo, string numero, string numero2)
        {
            var documentosParameter = new SqlParameter() { ParameterName = "@documentos", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = documentos ?? (object)DBNull.Value };
            var ncopiasParameter = new SqlParameter() { ParameterName = "@ncopias", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Value = ncopias ?? (object)DBNull.Value, Precision = 10, Scale = 0 };
            var empresaIDParameter = new SqlParameter() { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID ?? (object)DBNull.Value };
            // tipo is cut to 4 characters and numero and numero2 to 10 before sending, so a
            // 12-character numero arrives as its first 10.
            var tipoParameter = new SqlParameter() { ParameterName = "@tipo", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = tipo ?? (object)DBNull.Value, Size = 4 };
            var numeroParameter = new SqlParameter() { ParameterName = "@numero", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = numero ?? (object)DBNull.Value, Size = 10 };
            var numero2Parameter = new SqlParameter() { ParameterName = "@numero2", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = numero2 ?? (object)DBNull.Value, Size = 10 };
            var procResultParameter = new SqlParameter() { ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };

            return this.Set<Entities.Results.ComprobanteLento_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spComprobanteLento] @documentos, @ncopias, @empresaID, @tipo, @numero, @numero2", documentosParameter, ncopiasParameter, empresaIDParameter, tipoParameter, numeroParameter, numero2Parameter, procResultParameter).ToList();
        }


        /// <summary>
        /// Execute stored procedure [dbo].[spItcontab2] using the provided input parameters.
        /// </summary>
        /// <param name="perini">Can contain date text</param>
        /// <param name="perfin">Can contain date text</param>
        /// <param name="terceroID">Can contain nchar text</param>
        /// <param name="tipodocID">Can contain nchar text</param>
        /// <param name="ctadesde">Can contain nchar text</param>
        /// <param name="ctahasta">Can contain nchar text</param>
        /// <param name="empresaID">Can contain nvarchar text</param>
        /// <returns>Data Table as List.</returns>
        public List<Entities.Results.Itcontab2_Result> Itcontab2(System.DateTime? perini, System.DateTime? perfin, string terceroID, string tipodocID, string ctadesde, string ctahasta, string empresaID)
        {
            int procResult;
            // Runs the full overload and drops the return code it captures.
            return Itcontab2(perini, perfin, terceroID, tipodocID, ctadesde, ctahasta, empresaID, out procResult);
        }


        /// <summary>
        /// Execute stored procedure [dbo].[spItcontab2] using the provided input parameters.
        /// </summary>
        /// <param name="perini">Can contain date text</param>
        /// <param name="perfin">Can contain date text</param>
        /// <param name="terceroID">Can contain nchar text</param>
        /// <param name="tipodocID">Can contain nchar text</param>
        /// <param name="ctadesde">Can contain nchar text</param>
        /// <param name="ctahasta">Can contain nchar text</param>
        /// <param name="empresaID">Can contain nvarchar text</param>
        /// <param name="procResult">An int output parameter.</param>
        /// <returns>Data Table as List.</returns>
        public List<Entities.Results.Itcontab2_Result> Itcontab2(System.DateTime? perini, System.DateTime? perfin, string terceroID, string tipodocID, string ctadesde, string ctahasta, string empresaID, out int procResult)
        {
            var periniParameter = new SqlParameter() { ParameterName = "@Perini", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perini ?? (object)DBNull.Value };
            var perfinParameter = new SqlParameter() { ParameterName = "@Perfin", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perfin ?? (object)DBNull.Value };
            // Fixed sizes cut longer text before sending: terceroID to 12 characters, tipodocID to
            // 4, and ctadesde and ctahasta to 15.
            var terceroIDParameter = new SqlParameter() { ParameterName = "@terceroID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = terceroID ?? (object)DBNull.Value, Size = 12 };
            var tipodocIDParameter = new SqlParameter() { ParameterName = "@tipodocID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = tipodocID ?? (object)DBNull.Value, Size = 4 };
            var ctadesdeParameter = new SqlParameter() { ParameterName = "@ctadesde", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = ctadesde ?? (object)DBNull.Value, Size = 15 };
            var ctahastaParameter = new SqlParameter() { ParameterName = "@ctahasta", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = ctahasta ?? (object)DBNull.Value, Size = 15 };
            var empresaIDParameter = new SqlParameter() { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID ?? (object)DBNull.Value };
            var procResultParameter = new SqlParameter() { ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };

            var _result = this.Set<Entities.Results.Itcontab2_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spItcontab2] @Perini, @Perfin, @terceroID, @tipodocID, @ctadesde, @ctahasta, @empresaID", periniParameter, perfinParameter, terceroIDParameter, tipodocIDParameter, ctadesdeParameter, ctahastaParameter, empresaIDParameter, procResultParameter).ToList();
            // Read only after ToList() has consumed the rows, when SqlClient has filled in the
            // output value.
            procResult = (int)procResultParameter.Value;

            return _result;
        }


        /// <summary>
        /// Execute stored procedure [dbo].[sp_Itcontab] using the provided input parameters.
        /// </summary>
        /// <param name="documentID">Can contain int text</param>
        /// <param name="empresaID">Can contain nvarchar text</param>
        /// <returns>Data Table as List.</returns>
        public List<Entities.Results.Itcontab_Result> sp_Itcontab(int? documentID, string empresaID)
        {
            // documentID is an int?, so a null one arrives as SQL NULL.
            var documentIDParameter = new SqlParameter() { ParameterName = "@documentID", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Value = documentID ?? (object)DBNull.Value, Precision = 10, Scale = 0 };
            var empresaIDParameter = new SqlParameter() { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID ?? (object)DBNull.Value };
            var procResultParameter = new SqlParameter() { ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };

            return this.Set<Entities.Results.Itcontab_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_Itcontab] @documentID, @empresaID", documentIDParameter, empresaIDParameter, procResultParameter).ToList();
        }
        #endregion
    }
}
