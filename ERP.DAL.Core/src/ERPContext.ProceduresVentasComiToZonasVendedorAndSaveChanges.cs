/*
 * Runs three SQL Server stored procedures through Entity Framework Core raw SQL, maps their result
 * set to result entity types, and customizes how the context saves. Each procedure wrapper builds
 * typed SqlParameters, turning null arguments into DBNull. The synchronous variants also capture
 * the procedure's return code through an output parameter bound by "EXEC @procResult =". Read-only
 * properties expose the current session's company, user, role and period from the access info, and
 * most fall back to defaults when it is null. On a normal save, PreSaveChanges stamps company IDs
 * and itart modification times, audit entries are captured, the base save runs, and then the audit
 * and post-save hooks run in that order.
 */
using ERP.DAL.Core.Audit;
using ERP.Entities;
using ERP.Entities.Results;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Fennetix.Common.Core.Extensions;
using System.Diagnostics;
using Microsoft.EntityFrameworkCore.Storage;
using System.Data.Common;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        #region Procedimientos almacenados

        /// <summary>
        /// The placeholders follow the procedure's parameter order, and FromSqlRaw binds each one
        /// to the SqlParameter of the same name passed below. Adding or reordering a procedure
        /// parameter means changing both this string and the argument list in the call.
        /// </summary>
        const string SP_Ventascomi = "EXEC [dbo].[spVentasComi] @Perini, @Perfin, @tipodocs, @fpagos, @fpagosvend, @Vendedores, @grupovendedorID, @lineas, @Excluir, @areadatosID, @Metodo, @empresaID";
       
        /// <summary>
        /// Every argument is optional. A null becomes DBNull.Value so the procedure receives SQL
        /// NULL; left as null, ADO.NET would treat the parameter as not supplied. The first result
        /// set is read into VentasComi_Result entities, and no return code is captured.
        /// </summary>
        public async Task<List<VentasComi_Result>> GetVentasComiAsync(DateTime? perini, DateTime? perfin, string tipodocs, string fpagos, string fpagosvend, string vendedores, string grupovendedorID, string lineas, bool? excluir, string areadatosID, int? metodo, string empresaID)
        {
            // Declared as Date, so any time-of-day part of perini is dropped when the value
            // reaches SQL Server; the same applies to @Perfin.
            var paramperini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value,
            };
            var paramperfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value,
            };
            // Size -1 maps to nvarchar(max), so strings of any length pass without truncation; the
            // other -1 string parameters below behave the same way.
            var paramtipodocs = new SqlParameter
            {
                ParameterName = "@tipodocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipodocs ?? (object)DBNull.Value,
            };
            var paramfpagos = new SqlParameter
            {
                ParameterName = "@fpagos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = fpagos ?? (object)DBNull.Value,
            };
            var paramfpagosvend = new SqlParameter
            {
                ParameterName = "@fpagosvend",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = fpagosvend ?? (object)DBNull.Value,
            };
            var paramvendedores = new SqlParameter
            {
                ParameterName = "@Vendedores",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedores ?? (object)DBNull.Value,
            };
            // Unlike the other string filters, this one has a fixed size of 8. SqlParameter cuts a
            // longer input to its first 8 characters before sending it.
            var paramgrupovendedorID = new SqlParameter
            {
                ParameterName = "@grupovendedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 8,
                Direction = System.Data.ParameterDirection.Input,
                Value = grupovendedorID ?? (object)DBNull.Value,
            };
            var paramlineas = new SqlParameter
            {
                ParameterName = "@lineas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = lineas ?? (object)DBNull.Value,
            };
            // A Bit parameter: true and false are sent as 1 and 0, and null is sent as SQL NULL.
            var paramexcluir = new SqlParameter
            {
                ParameterName = "@Excluir",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = excluir ?? (object)DBNull.Value,
            };
            var paramareadatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
            };
            var parammetodo = new SqlParameter
            {
                ParameterName = "@Metodo",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Precision = 10,
                Scale = 0,
                Value = metodo ?? (object)DBNull.Value,
            };
            var paramempresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
            };
            // A stored procedure call cannot be composed over in EF Core, so the query is
            // materialized directly with ToListAsync and nothing else is chained onto it.
            return await Set<VentasComi_Result>().FromSqlRaw(SP_Ventascomi, paramperini, paramperfin, paramtipodocs, paramfpagos, paramfpagosvend, paramvendedores, paramgrupovendedorID, paramlineas, paramexcluir, paramareadatosID, parammetodo, paramempresaID).ToListAsync();
        }
        
        const string SP_VentasSinCompra = "EXEC @procResult = [dbo].[spVentasSinCompra] @Perini, @Perfin, @Perini2, @Perfin3, @BodegaID, @DiscriDoc, @DiscriFecha, @articuloID, @empresaID";
        /// <summary>
        /// The same call without capturing the return value, used by the async method because it
        /// has no out parameter to fill.
        /// </summary>
        const string SP_VentasSinCompraAsync = "EXEC [dbo].[spVentasSinCompra] @Perini, @Perfin, @Perini2, @Perfin3, @BodegaID, @DiscriDoc, @DiscriFecha, @articuloID, @empresaID";
        
        /// <summary>
        /// A convenience overload that forwards to the out-parameter version and discards the
        /// return code.
        /// </summary>
        public List<VentasSinCompra_Result> GetVentasSinCompra(DateTime? perini, DateTime? perfin, DateTime? perini2, DateTime? perfin3, string bodegaID, bool? discriDoc, bool? discriFecha, string articuloID, string empresaID)
        {
            int procResult;
            return GetVentasSinCompra(perini, perfin, perini2, perfin3, bodegaID, discriDoc, discriFecha, articuloID, empresaID, out procResult);
        }
        /// <summary>
        /// Uses the same null-to-DBNull mapping as above. The extra out argument receives the
        /// integer RETURN status of spVentasSinCompra.
        /// </summary>
        public List<VentasSinCompra_Result> GetVentasSinCompra(DateTime? perini, DateTime? perfin, DateTime? perini2, DateTime? perfin3, string bodegaID, bool? discriDoc, bool? discriFecha, string articuloID, string empresaID, out int procResult)
        {
            //NOTA: Cuando un procedimiento retorna mas de un record set SOLO utilice el primer select
            var paramperini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value,
            };
            var paramperfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value,
            };
            // @Perini2 and @Perfin3 are a second pair of Date inputs, sent right after @Perini and
            // @Perfin; any time part is dropped.
            var paramperini2 = new SqlParameter
            {
                ParameterName = "@Perini2",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini2 ?? (object)DBNull.Value,
            };
            var paramperfin3 = new SqlParameter
            {
                ParameterName = "@Perfin3",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin3 ?? (object)DBNull.Value,
            };
            // Limited to 6 characters; SqlParameter truncates a longer bodegaID when it is sent.
            var parambodegaID = new SqlParameter
            {
                ParameterName = "@BodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 6,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? (object)DBNull.Value,
            };
            // Both flags (@DiscriDoc and @DiscriFecha) are Bit parameters, so null reaches the
            // procedure as SQL NULL, not as false.
            var paramdiscriDoc = new SqlParameter
            {
                ParameterName = "@DiscriDoc",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = discriDoc ?? (object)DBNull.Value,
            };
            var paramdiscriFecha = new SqlParameter
            {
                ParameterName = "@DiscriFecha",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = discriFecha ?? (object)DBNull.Value,
            };
            // Limited to 35 characters; a longer articuloID is truncated when it is sent.
            var paramarticuloID = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 35,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloID ?? (object)DBNull.Value,
            };
            // nvarchar(max), matching the empresaID parameter of the other procedures in this
            // file.
            var paramempresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
            };
            // An output-only parameter with no Value set. The server writes the return code into
            // it through the "@procResult =" part of the command text.
            var paramprocResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
            // ToList runs the command and reads the whole result set. Output parameter values
            // become available only after the reader has been fully read and closed, so the list
            // must be built before paramprocResult is read.
            var resSet = Set<VentasSinCompra_Result>().FromSqlRaw(SP_VentasSinCompra, paramperini, paramperfin, paramperini2, paramperfin3, parambodegaID, paramdiscriDoc, paramdiscriFecha, paramarticuloID, paramempresaID, paramprocResult).ToList();
            // Read only after materialization, and the boxed int is unboxed into the out argument;
            // a procedure ending in RETURN 0 yields procResult 0.
            procResult = (int)paramprocResult.Value;
            // The rows are returned as already materialized, so the caller gets a complete list
            // with no open reader behind it.
            return resSet;
        }
        public async Task<List<VentasSinCompra_Result>> GetVentasSinCompraAsync(DateTime? perini, DateTime? perfin, DateTime? perini2, DateTime? perfin3, string bodegaID, bool? discriDoc, bool? discriFecha, string articuloID, string empresaID)
        {
            //NOTA: Cuando un procedimiento retorna mas de un record set SOLO utilice el primer select
            var paramperini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value,
            };
            var paramperfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value,
            };
            var paramperini2 = new SqlParameter
            {
                ParameterName = "@Perini2",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini2 ?? (object)DBNull.Value,
            };
            var paramperfin3 = new SqlParameter
            {
                ParameterName = "@Perfin3",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin3 ?? (object)DBNull.Value,
            };
            var parambodegaID = new SqlParameter
            {
                ParameterName = "@BodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 6,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? (object)DBNull.Value,
            };
            var paramdiscriDoc = new SqlParameter
            {
                ParameterName = "@DiscriDoc",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = discriDoc ?? (object)DBNull.Value,
            };
            var paramdiscriFecha = new SqlParameter
            {
                ParameterName = "@DiscriFecha",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = discriFecha ?? (object)DBNull.Value,
            };
            var paramarticuloID = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 35,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloID ?? (object)DBNull.Value,
            };
            var paramempresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
            };
            // One round trip: the command runs and the first result set is buffered into a list
            // before the task completes.
            return await Set<VentasSinCompra_Result>()
                .FromSqlRaw(SP_VentasSinCompraAsync, paramperini, paramperfin, paramperini2, paramperfin3, parambodegaID, paramdiscriDoc, paramdiscriFecha, paramarticuloID, paramempresaID)
                .ToListAsync();
        }        

        const string SP_ZonasVendedor = "EXEC @procResult = [dbo].[spZonasVendedor] @vendedorID, @empresaID";
        /// <summary>
        /// The command text without return-value capture, used by the async method.
        /// </summary>
        const string SP_ZonasVendedorAsync = "EXEC [dbo].[spZonasVendedor] @vendedorID, @empresaID";
        
        /// <summary>
        /// Forwards to the out-parameter overload and discards the return code.
        /// </summary>
        public List<ZonasVendedor_Result> GetZonasVendedor(string vendedorID, string empresaID)
        {
            int procResult;
            return GetZonasVendedor(vendedorID, empresaID, out procResult);
        }
        public List<ZonasVendedor_Result> GetZonasVendedor(string vendedorID, string empresaID, out int procResult)
        {
            //NOTA: Cuando un procedimiento retorna mas de un record set SOLO utilice el primer select
            var paramvendedorID = new SqlParameter
            {
                ParameterName = "@vendedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 12,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedorID ?? (object)DBNull.Value,
            };
            // @empresaID is nvarchar(max), so no truncation applies.
            var paramempresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
            };
            // An output-only parameter with no Value; the server fills it through the "@procResult
            // =" prefix of SP_ZonasVendedor.
            var paramprocResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
            // Materialized with ToList before the output value is read, because that value is set
            // only once the reader has closed.
            var resSet = Set<ZonasVendedor_Result>().FromSqlRaw(SP_ZonasVendedor, paramvendedorID, paramempresaID, paramprocResult).ToList();
            // Unboxes the return status into the out argument; a procedure that returns 0 gives
            // procResult 0.
            procResult = (int)paramprocResult.Value;
            // Returns the buffered rows from the first result set.
            return resSet;
        }
        /// <summary>
        /// Async variant with no return code, because async methods cannot have out parameters.
        /// </summary>
        public async Task<List<ZonasVendedor_Result>> GetZonasVendedorAsync(string vendedorID, string empresaID)
        {
            //NOTA: Cuando un procedimiento retorna mas de un record set SOLO utilice el primer select
            var paramvendedorID = new SqlParameter
            {
                ParameterName = "@vendedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 12,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedorID ?? (object)DBNull.Value,
            };
            var paramempresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
            };
            // Runs the procedure and buffers its rows into a list.
            return await Set<ZonasVendedor_Result>()
                .FromSqlRaw(SP_ZonasVendedorAsync, paramvendedorID, paramempresaID)
                .ToListAsync();
        }       

        #endregion

        #region Informacion para el acceso actual

        /// <summary>
        /// Informacion del acceso actual a la base de datos
        /// </summary>
        public ConfigAppDataAccess AppDataAccessInfo => _AppDataAccessInfo;

        /// <summary>
        /// Retorna la empresa acceso al sistema
        /// </summary>
        public virtual int PrimaryEnterpriseID => AppDataAccessInfo==null? 0: AppDataAccessInfo.PrimaryEnterpriseID;

        /// <summary>
        /// Retorna la empresa seleccionada en la transaccion actual
        /// </summary>
        public virtual int CurrentTransactionEnterpriseID => AppDataAccessInfo == null ? 0 : AppDataAccessInfo.CurrentTransactionEnterpriseID;

        /// <summary>
        /// Retorna la empresa seleccionada en la transaccion actual
        /// </summary>
        public string CurrentTransactionStrEnterpriseID => CurrentTransactionEnterpriseID.ToString();

        /// <summary>
        /// Areas de usuario permitidas al usuario actual
        /// </summary>
        public List<int> AllowedDataAreasForCurrentUser => AppDataAccessInfo == null ? new List<int>() { 0 } : AppDataAccessInfo.AllowedDataAreasForCurrentUser;

        /// <summary>
        /// Usuario del acceso actual al sistema
        /// </summary>
        public string CurrentUser => AppDataAccessInfo == null ? new SqlConnectionStringBuilder(Database.GetDbConnection().ConnectionString).UserID : AppDataAccessInfo.CurrentUser;

        /// <summary>
        /// Usuario del acceso actual al sistema
        /// </summary>
        public int CurrentUserId => AppDataAccessInfo == null ? 0 : AppDataAccessInfo.CurrentUserID.GetValueOrDefault(0);

        /// <summary>
        /// Rol del usuario del acceso actual al sistema
        /// </summary>
        public int CurrentUserRoleId => AppDataAccessInfo == null ? 0 : AppDataAccessInfo.CurrentUserRoleID.GetValueOrDefault(0);

        /// <summary>
        /// Rol del usuario actual
        /// </summary>
        public String CurrentUserRole => AppDataAccessInfo?.CurrentUserRole;

        /// <summary>
        /// Indica si el usuario actual es el <code>dbo</code>
        /// </summary>
        public bool CurrentUserIsDbOwner => AppDataAccessInfo == null ? false : AppDataAccessInfo.CurrentUserIsDbOwner;

        /// <summary>
        /// Indica si el usuario actual es administrador
        /// </summary>
        public bool CurrentUserIsAdministrator => AppDataAccessInfo == null ? false : AppDataAccessInfo.CurrentUserIsAdministrator;


        /// <summary>
        /// Periodo de la empresa seleccionada en la transacción actual
        /// </summary>
        public DateTime CurrentPeriod
        {
            // Unlike most of the properties above, this getter has no default value to fall back
            // on.
            get
            {
                // A missing access info and a null period both raise this exception. Callers that
                // may run before session setup must expect it.
                if (AppDataAccessInfo == null || AppDataAccessInfo.CurrentPeriod == null)
                    throw new Exception("Error interno del sistema. No se ha definido el periodo actual de la empresa en la inicialización de la sesión del programa");
                // .Date drops any time component, so a period stored with a time part is returned
                // at midnight of that day.
                return AppDataAccessInfo.CurrentPeriod.Value.Date;
            }
        }


        /// <summary>
        /// Ultimo dia del periodo de la empresa seleccionada en la transacción actual 
        /// </summary>
        public DateTime CurrentPeriodLastDay
        {
            // Derived on each read from CurrentPeriod, so nothing is cached between reads.
            get
            {
                // Goes through CurrentPeriod, so this getter throws in the same cases.
                var periodInfo = CurrentPeriod;
                // Applies the FechaUltimoDia extension to the date part of the period.
                periodInfo = periodInfo.Date.FechaUltimoDia();
                // .Date again, so the result carries no time component whatever the extension
                // returns.
                return periodInfo.Date;
            }
        }



        /// <summary>
        /// Retorna la version actual de la aplicacion
        /// </summary>
        public String CurrentAppVersion => AppDataAccessInfo == null ? string.Empty : AppDataAccessInfo.CurrentAppVersion;


        #endregion

        #region Propiedades locales del DBContext

        /// <summary>
        /// Indica que el modelo del contexto en uso es POS
        /// </summary>
        public bool IsLocalPOS => ModelForLocalPOS;

        /// <summary>
        /// Indica que el modelo del contexto en uso es para AX
        /// </summary>       
        public Boolean ModelForAX { get; set; }

        /// <summary>
        /// Indica que el modelo del contexto en uso es POS
        /// </summary>     
        public bool ModelForLocalPOS { get; set; }


        /// <summary>
        /// Guarda la fecha y hora del servidor
        /// </summary>
        public DateTime? ServerDateTime { get; set; }


        /// <summary>
        /// Guarda la referencia a la instancia de StopWatch para guardar cronometrar el tiempo en la ejecucion del codigo
        /// </summary>
        public Stopwatch Stopwatch { get; set; }

        /// <summary>
        /// Activa el modo de operacion BUlkCopy por lotes para el metodo SaveChanges  
        /// </summary>
        public bool BulkSaveChangesIsActivated { get; set; }

        /// <summary>
        /// Nombre de la aplicacion
        /// </summary>
        public static string ApplicationName => "PritelorErp)P^#D";
       


        #endregion

        #region Metodos simples


        /// <summary>
        /// Refresca todas las entidades en la colección de seguimiento : realiza un select a las fuentes de datos haciendo las modificaciones necesarias para
        /// llenar las entindades existentes , esto evita que metodos como SaveChanges den un error por tratar de modificar o insertar filas que no se encuentran  
        /// o que han cambiado en la base de datos
        /// </summary>
        public async Task RefreshEntitiesInTracking()
        {
            // Skips entries in the Added state, which have no database row to read back. ToList
            // takes a snapshot first, because reloading changes entry states while the loop runs.
            var entriesWithoutDeleted = ChangeTracker.Entries().Where(t => t.State != EntityState.Added).ToList();
            // Each entry is reloaded in sequence with one query per entry. Its property values are
            // overwritten from the database and its state becomes Unchanged, so unsaved edits on
            // Modified entries are lost.
            foreach (var entiry in entriesWithoutDeleted)
                await entiry.ReloadAsync();
        }
        #endregion


        #region Metodos base
        /// <summary>
        /// Runs before every non-bulk save. It must run before GetAuditEntries so that the audit
        /// snapshot includes the company IDs and timestamps set here.
        /// </summary>
        public virtual void PreSaveChanges()
        {
            #region Agrgar la empresa automáticamente en la fila ya sea en la inserción o actuakizaciones
            // Added entities of these types get the transaction's company, and all others get
            // PrimaryEnterpriseID. Matching uses the exact runtime type, so a derived or proxy
            // type of a listed entity does not match.
            var typesForCustomerCustomize = new Type[] {
                typeof(documento),
                typeof(itart),
                typeof(itfpago),
                typeof(itcontab),

                typeof(documento_aux),
                typeof(itart_aux),
                typeof(itfpago_aux),
                typeof(itcontab_aux),
                typeof(logoempresa),
                typeof(itconcilia),
                typeof(extractob),
                typeof(invenfis),
                typeof(invenfisdet),
                typeof(periodos),
                typeof(logaudit),
                typeof(proceso),
            };

            // Only newly added entries are touched; modified rows keep their stored empresaID.
            var entiryModifiedC = ChangeTracker.Entries().Where(et => et.State == EntityState.Added);
            foreach (var entity in entiryModifiedC)
            {
                // Reflection finds the property by its exact name, empresaID. Entities without a
                // public property of that name are skipped on the next lines.
                var type = entity.Entity.GetType();
                var property = type.GetProperty("empresaID");
                if (property == null) continue;
                // Convert.ToInt32 turns a null value into 0. The result is the row's current
                // company, which the itcontab check below uses.
                var currentRow = Convert.ToInt32(property.GetValue(entity.Entity, null));
                var empresaID = PrimaryEnterpriseID;
                // Default example: a non-listed entity added with empresaID 7 while
                // PrimaryEnterpriseID is 1 is saved with 1.
                if (typesForCustomerCustomize.Contains(type))
                {
                    // This is the one case where a row is left untouched. An itcontab row already
                    // carrying company 5 keeps 5 when the transaction company is 0, but becomes 3
                    // when the transaction company is 3.
                    if (type == typeof(itcontab) && CurrentTransactionEnterpriseID == 0 && currentRow != 0)
                        continue;
                    else
                        empresaID = CurrentTransactionEnterpriseID;
                }
                var empresaIDOld = property.GetValue(entity.Entity, null);
                // Overwrites whatever the caller set. For example, a documento added with
                // empresaID 7 while the transaction company is 2 is saved with 2.
                property.SetValue(entity.Entity, empresaID, null);
            }
            #endregion

            #region Callout
            // Covers both inserted and edited itart rows, unlike the company stamping above, which
            // handles inserts only.
            var entiryModified = ChangeTracker.Entries<itart>().Where(et => et.State == EntityState.Modified || et.State == EntityState.Added);
            // Checked first so the timestamp is fetched only when there is at least one itart row
            // to stamp.
            if (entiryModified.Any())
            {
                // Computed once and shared, so every itart row in this save gets exactly the same
                // fechamodificacion.
                var fecha = GetDateTimeWithElapsedTime(-1);
                foreach (var et in entiryModified)
                    et.Entity.fechamodificacion = fecha;
            }

            // Called last, after the empresaID and timestamp writes above, so it sees the entries
            // with their final values.
            GetDbEntityEntriesConcurrencyToResolve();
            #endregion
        }
        /// <summary>
        /// Runs one save with the bulk flag set from the argument. The parameterless
        /// base.SaveChangesAsync dispatches to the SaveChangesAsync(bool, CancellationToken)
        /// override below, so the flag chooses the path. The default of false forces the normal
        /// path with PreSaveChanges and auditing.
        /// </summary>
        public async Task<int> SaveChangesNativeAsync(Boolean useBulkSaveChangesExtension= false)
        {
            // Kept so that the context's own setting is restored once this single call finishes.
            var originalBulkSaveChangesIsActivated = BulkSaveChangesIsActivated;
            // The override below reads the flag when the save starts, so it must be set before the
            // base call.
            BulkSaveChangesIsActivated = useBulkSaveChangesExtension;
            var ret = await base.SaveChangesAsync();
            BulkSaveChangesIsActivated = originalBulkSaveChangesIsActivated; //Restaurar la configuración anterior
            return ret;
        }
        /// <summary>
        /// Guarda los cambios realizados al contexto
        /// </summary>
        /// <returns></returns>
        public override int SaveChanges()
        {
            // Stays 0 in the bulk path, because the bulk call's result is not captured. Only the
            // normal path returns the count of affected rows.
            int result = 0;
            // When bulk mode is on, none of PreSaveChanges, the audit steps or PostSaveChanges run
            // from this method.
            if (BulkSaveChangesIsActivated)
            {
                // BulkSaveChanges is called with false, and its result is not used.
                BulkSaveChanges(false); //Acepta cambios automáticamente
            }
            else
            {
                // Must come first so that the company and timestamp values are in place before
                // auditing and saving.
                PreSaveChanges();
                // Captured before the save. Accepting changes turns Added and Modified entries
                // into Unchanged and detaches Deleted ones, after which their original states can
                // no longer be read.
                var auditEntries = GetAuditEntries();
                // The parameterless base save accepts all changes on success.
                result = base.SaveChanges();
                // Works from the entries captured before the save, not from the tracker's state
                // after it.
                AuditOnAfterSaveChanges(auditEntries);
                // The last step, run only after the save and the audit both finish without
                // throwing.
                PostSaveChanges();
            }
            
            return result;
        }        
        /// <summary>
        /// The async mirror of SaveChanges, and also the target of SaveChangesNativeAsync and of
        /// the parameterless SaveChangesAsync. acceptAllChangesOnSuccess reaches only the normal
        /// path.
        /// </summary>
        public async override Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Remains 0 when the bulk branch runs, as in the synchronous version.
            int resSave = 0;
            if (BulkSaveChangesIsActivated) //si es true acepta cambios automáticamente
            {
                // The cancellation token is forwarded, but acceptAllChangesOnSuccess is not.
                await BulkSaveChangesAsync(false, cancellationToken);
            }
            else
            {
                // Same order as the synchronous path: prepare, capture audit entries, save, audit,
                // then post-save.
                PreSaveChanges();
                // Taken before the base save, for the same reason as in SaveChanges.
                var auditEntries = GetAuditEntries();
                // If acceptAllChangesOnSuccess is false, entries keep their pre-save states after
                // this call.
                resSave = await base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
                // Runs synchronously after the await, using the entries captured before the save.
                AuditOnAfterSaveChanges(auditEntries);
                // Awaited, so the returned task completes only after the post-save work has
                // finished.
                await PostSaveChangesAsync();
            }
            // The number of rows written by the normal path, or 0 after a bulk save.
            return resSave;
        }        


        #endregion

    }
}
