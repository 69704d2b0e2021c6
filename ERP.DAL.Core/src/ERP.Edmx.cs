/*
 * Runs a set of SQL Server stored procedures through the Entity Framework Core context and returns
 * their rows as lists of result entity types. Each method that talks to the database follows the
 * same path. It wraps every argument in a typed SqlParameter, turning an absent value into SQL
 * NULL, then passes the parameters to FromSqlRaw with an EXEC statement and materializes the rows
 * at once. Synchronous overloads with an out argument also bind the procedure's integer return
 * status to an output parameter and read it after the rows are consumed; the overloads without it
 * call those and discard the status. The async variants send the same EXEC without capturing the
 * return status, and every call builds its own parameter objects.
 */
namespace ERP.DAL.Core
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Transactions;
    using Microsoft.Data.SqlClient;
    using Microsoft.EntityFrameworkCore;
    using ERP.Entities;
    using Fennetix.Common.Core;
    using ERP.Entities.Results;
    using System.Threading.Tasks;
    
    
    /// <summary>
    /// Clase que inicia la conexión a base de datos
    /// </summary>
    public partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        /// Runs spComprobSinRequerido with a date range, three bit flags and the area and company
        /// identifiers, returning the mapped rows and, through procResult, the procedure's return
        /// status. The flags are passed exactly as given, so a null flag reaches the procedure as
        /// NULL and its meaning is decided there.
        /// </summary>
        public List<ERP.Entities.Results.ComprobSinRequerido_Result> GetComprobSinRequerido(Nullable<System.DateTime> perini, Nullable<System.DateTime> perfin, Nullable<bool> reqter, Nullable<bool> reqart, Nullable<bool> reqcco, string areadatosID, string empresaID, out int procResult)
        {
            // SqlDbType.Date sends only the calendar date, so any time of day on perini is
            // dropped. Casting to object boxes the nullable; an empty nullable boxes to null,
            // which the ?? replaces with DBNull.Value because SqlClient treats a null Value as an
            // argument not supplied rather than as SQL NULL.
            var periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perini ?? System.DBNull.Value
            };
    
            // No ordering check between perini and perfin is made here; both dates go to the
            // procedure as given.
            var perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perfin ?? System.DBNull.Value
            };
    
            // Bit parameter: true goes as 1, false as 0, and an empty nullable as NULL, so the
            // procedure can see three distinct states.
            var reqterParameter = new SqlParameter
            {
                ParameterName = "@reqter",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)reqter ?? System.DBNull.Value
            };
    
            var reqartParameter = new SqlParameter
            {
                ParameterName = "@reqart",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)reqart ?? System.DBNull.Value
            };
    
            var reqccoParameter = new SqlParameter
            {
                ParameterName = "@reqcco",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)reqcco ?? System.DBNull.Value
            };
    
            // Size -1 declares nvarchar(max), so identifiers of any length are sent in full.
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? System.DBNull.Value
            };
    
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? System.DBNull.Value
            };
    
            // Output-only parameter with no Value set; it is filled from the 'EXEC @procResult ='
            // form of the statement below, not passed as a procedure argument.
            var procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
    
            // The EXEC passes arguments by position, so their order in the text must match the
            // order the procedure declares. The @ names only tie each placeholder to the
            // SqlParameter with the same ParameterName. An EXEC statement cannot be composed into
            // a subquery, so no further LINQ operators can be chained before ToList, which runs
            // the command immediately and maps result columns to properties of the result type.
            var result = this.Set<ERP.Entities.Results.ComprobSinRequerido_Result>()
                .FromSqlRaw("EXEC @procResult = [dbo].[spComprobSinRequerido] @Perini, @Perfin, @reqter, @reqart, @reqcco, @areadatosID, @empresaID", periniParameter, perfinParameter, reqterParameter, reqartParameter, reqccoParameter, areadatosIDParameter, empresaIDParameter, procResultParameter)
                .ToList();
    
            // SqlClient fills output parameter values only after the returned rows have been read,
            // which is why this read comes after ToList. A stored procedure's return status is an
            // integer, 0 when RETURN gives none, so the cast receives an int.
            procResult = (int)procResultParameter.Value;
            return result;
        }
    
        /// <summary>
        /// Async counterpart of GetComprobSinRequerido with the same seven inputs. It builds its
        /// own SqlParameter objects, since one already held by a command's parameter collection
        /// cannot be added to another, and it has no way to report the return status.
        /// </summary>
        public async Task<List<ERP.Entities.Results.ComprobSinRequerido_Result>> GetComprobSinRequeridoAsync(Nullable<System.DateTime> perini, Nullable<System.DateTime> perfin, Nullable<bool> reqter, Nullable<bool> reqart, Nullable<bool> reqcco, string areadatosID, string empresaID)
        {
            var periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perini ?? System.DBNull.Value
            };
    
            // The async path repeats the null-to-DBNull handling, so NULL reaches the procedure in
            // the same cases as in the synchronous method.
            var perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perfin ?? System.DBNull.Value
            };
    
            var reqterParameter = new SqlParameter
            {
                ParameterName = "@reqter",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)reqter ?? System.DBNull.Value
            };
    
            var reqartParameter = new SqlParameter
            {
                ParameterName = "@reqart",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)reqart ?? System.DBNull.Value
            };
    
            var reqccoParameter = new SqlParameter
            {
                ParameterName = "@reqcco",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)reqcco ?? System.DBNull.Value
            };
    
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? System.DBNull.Value
            };
    
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? System.DBNull.Value
            };
    
            // Same EXEC as the synchronous version minus the '@procResult =' prefix, so the
            // procedure's return value is not requested; ToListAsync awaits the full read before
            // the list is returned.
            return await this.Set<ERP.Entities.Results.ComprobSinRequerido_Result>()
                .FromSqlRaw("EXEC [dbo].[spComprobSinRequerido] @Perini, @Perfin, @reqter, @reqart, @reqcco, @areadatosID, @empresaID", periniParameter, perfinParameter, reqterParameter, reqartParameter, reqccoParameter, areadatosIDParameter, empresaIDParameter)
                .ToListAsync();
        }
    
        /// <summary>
        /// Convenience overload for callers that do not need the return status; it delegates to the
        /// out overload below.
        /// </summary>
        public List<ERP.Entities.Results.Conciliabanco_Result> GetConciliabanco(Nullable<System.DateTime> dpDesdeP, Nullable<System.DateTime> dpHastaP, string pcuentaID, Nullable<bool> porfechareal, string areadatosID, string empresaID)
        {
            // Local that only satisfies the out argument; its value is discarded when this
            // overload returns.
            int procResult;
            return GetConciliabanco(dpDesdeP, dpHastaP, pcuentaID, porfechareal, areadatosID, empresaID, out procResult);
        }
    
        /// <summary>
        /// Runs spConciliabanco for a date range, one account identifier and the porfechareal flag
        /// within the given area and company, and reports the procedure's return status through
        /// procResult.
        /// </summary>
        public List<ERP.Entities.Results.Conciliabanco_Result> GetConciliabanco(Nullable<System.DateTime> dpDesdeP, Nullable<System.DateTime> dpHastaP, string pcuentaID, Nullable<bool> porfechareal, string areadatosID, string empresaID, out int procResult)
        {
            // Date-only parameter, so the time portion of dpDesdeP is not sent.
            var dpDesdePParameter = new SqlParameter
            {
                ParameterName = "@dpDesdeP",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)dpDesdeP ?? System.DBNull.Value
            };
    
            var dpHastaPParameter = new SqlParameter
            {
                ParameterName = "@dpHastaP",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)dpHastaP ?? System.DBNull.Value
            };
    
            // Unlike the other text parameters, pcuentaID is declared nvarchar(15). SqlClient
            // sends at most Size characters of an input string, so a longer value reaches the
            // procedure cut to its first 15 characters.
            var pcuentaIDParameter = new SqlParameter
            {
                ParameterName = "@pcuentaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 15,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)pcuentaID ?? System.DBNull.Value
            };
    
            // An empty porfechareal is sent as NULL rather than false, so the procedure can tell
            // an unset flag from a false one.
            var porfecharealParameter = new SqlParameter
            {
                ParameterName = "@porfechareal",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)porfechareal ?? System.DBNull.Value
            };
    
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? System.DBNull.Value
            };
    
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? System.DBNull.Value
            };
    
            // Receives the integer return status of spConciliabanco once every row has been read.
            var procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
    
            // The six arguments bind positionally, so this order must follow the procedure's
            // declared parameter order. Adding a parameter therefore means changing both the EXEC
            // text and the argument list.
            var result = this.Set<ERP.Entities.Results.Conciliabanco_Result>()
                .FromSqlRaw("EXEC @procResult = [dbo].[spConciliabanco] @dpDesdeP, @dpHastaP, @pcuentaID, @porfechareal, @areadatosID, @empresaID", dpDesdePParameter, dpHastaPParameter, pcuentaIDParameter, porfecharealParameter, areadatosIDParameter, empresaIDParameter, procResultParameter)
                .ToList();
    
            // Read after ToList for the same reason as in GetComprobSinRequerido: the output value
            // arrives only when the row stream is finished.
            procResult = (int)procResultParameter.Value;
            return result;
        }
    
        /// <summary>
        /// Async form of GetConciliabanco with identical parameter definitions, including the
        /// 15-character limit on pcuentaID, but without the return status.
        /// </summary>
        public async Task<List<ERP.Entities.Results.Conciliabanco_Result>> GetConciliabancoAsync(Nullable<System.DateTime> dpDesdeP, Nullable<System.DateTime> dpHastaP, string pcuentaID, Nullable<bool> porfechareal, string areadatosID, string empresaID)
        {
            var dpDesdePParameter = new SqlParameter
            {
                ParameterName = "@dpDesdeP",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)dpDesdeP ?? System.DBNull.Value
            };
    
            var dpHastaPParameter = new SqlParameter
            {
                ParameterName = "@dpHastaP",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)dpHastaP ?? System.DBNull.Value
            };
    
            var pcuentaIDParameter = new SqlParameter
            {
                ParameterName = "@pcuentaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 15,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)pcuentaID ?? System.DBNull.Value
            };
    
            var porfecharealParameter = new SqlParameter
            {
                ParameterName = "@porfechareal",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)porfechareal ?? System.DBNull.Value
            };
    
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? System.DBNull.Value
            };
    
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? System.DBNull.Value
            };
    
            // The return status is not requested here, so a caller that needs it must use the
            // synchronous out overload.
            return await this.Set<ERP.Entities.Results.Conciliabanco_Result>()
                .FromSqlRaw("EXEC [dbo].[spConciliabanco] @dpDesdeP, @dpHastaP, @pcuentaID, @porfechareal, @areadatosID, @empresaID", dpDesdePParameter, dpHastaPParameter, pcuentaIDParameter, porfecharealParameter, areadatosIDParameter, empresaIDParameter)
                .ToListAsync();
        }
    
        /// <summary>
        /// Delegates to the out overload and ignores the return status.
        /// </summary>
        public List<ERP.Entities.Results.ContabSaldosCuentasInventario_Result> GetContabSaldosCuentasInventario(Nullable<System.DateTime> perfin, string areadatosID, string empresaID)
        {
            int procResult;
            return GetContabSaldosCuentasInventario(perfin, areadatosID, empresaID, out procResult);
        }
    
        /// <summary>
        /// Runs spContabSaldosCuentasInventario with a single closing date plus the area and
        /// company identifiers; no start date is passed.
        /// </summary>
        public List<ERP.Entities.Results.ContabSaldosCuentasInventario_Result> GetContabSaldosCuentasInventario(Nullable<System.DateTime> perfin, string areadatosID, string empresaID, out int procResult)
        {
            // @Perfin is a Date parameter, so a perfin carrying a time of day is sent as that date
            // alone, and an empty perfin is sent as NULL.
            var perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perfin ?? System.DBNull.Value
            };
    
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? System.DBNull.Value
            };
    
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? System.DBNull.Value
            };
    
            // Output-only slot for the return status, filled through the assignment form of EXEC.
            var procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
    
            // Three positional arguments in the procedure's declared order; ToList runs the
            // command and maps each row to ContabSaldosCuentasInventario_Result.
            var result = this.Set<ERP.Entities.Results.ContabSaldosCuentasInventario_Result>()
                .FromSqlRaw("EXEC @procResult = [dbo].[spContabSaldosCuentasInventario] @Perfin, @areadatosID, @empresaID", perfinParameter, areadatosIDParameter, empresaIDParameter, procResultParameter)
                .ToList();
    
            // Set only after ToList has consumed every row, so it must stay below the query.
            procResult = (int)procResultParameter.Value;
            return result;
        }
    
        /// <summary>
        /// Async form that rebuilds the same three parameters for its own command and returns no
        /// status.
        /// </summary>
        public async Task<List<ERP.Entities.Results.ContabSaldosCuentasInventario_Result>> GetContabSaldosCuentasInventarioAsync(Nullable<System.DateTime> perfin, string areadatosID, string empresaID)
        {
            var perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perfin ?? System.DBNull.Value
            };
    
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? System.DBNull.Value
            };
    
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? System.DBNull.Value
            };
    
            return await this.Set<ERP.Entities.Results.ContabSaldosCuentasInventario_Result>()
                .FromSqlRaw("EXEC [dbo].[spContabSaldosCuentasInventario] @Perfin, @areadatosID, @empresaID", perfinParameter, areadatosIDParameter, empresaIDParameter)
                .ToListAsync();
        }
    
        /// <summary>
        /// Convenience overload over GetContrato that discards the return status.
        /// </summary>
        public List<ERP.Entities.Results.Contrato_Result> GetContrato(Nullable<System.DateTime> fechaini, Nullable<System.DateTime> fechafin)
        {
            int procResult;
            return GetContrato(fechaini, fechafin, out procResult);
        }
    
        /// <summary>
        /// Runs spContrato for a date range only; unlike the other methods here it passes no area
        /// or company identifiers.
        /// </summary>
        public List<ERP.Entities.Results.Contrato_Result> GetContrato(Nullable<System.DateTime> fechaini, Nullable<System.DateTime> fechafin, out int procResult)
        {
            // The SQL-side names carry a trailing underscore (@fechaini_, @fechafin_), and the
            // EXEC text uses the same spelling. Renaming one without the other leaves a
            // placeholder with no matching parameter, and the command fails.
            var fechainiParameter = new SqlParameter
            {
                ParameterName = "@fechaini_",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)fechaini ?? System.DBNull.Value
            };
    
            var fechafinParameter = new SqlParameter
            {
                ParameterName = "@fechafin_",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)fechafin ?? System.DBNull.Value
            };
    
            // Receives spContrato's integer return status.
            var procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
    
            // Two positional date arguments followed by the return-status capture in the EXEC
            // prefix.
            var result = this.Set<ERP.Entities.Results.Contrato_Result>()
                .FromSqlRaw("EXEC @procResult = [dbo].[spContrato] @fechaini_, @fechafin_", fechainiParameter, fechafinParameter, procResultParameter)
                .ToList();
    
            // Read after ToList, since output values are filled only once the rows are consumed.
            procResult = (int)procResultParameter.Value;
            return result;
        }
    
        /// <summary>
        /// Async form of GetContrato; both dates are rebuilt as Date parameters and the return
        /// status is not captured.
        /// </summary>
        public async Task<List<ERP.Entities.Results.Contrato_Result>> GetContratoAsync(Nullable<System.DateTime> fechaini, Nullable<System.DateTime> fechafin)
        {
            var fechainiParameter = new SqlParameter
            {
                ParameterName = "@fechaini_",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)fechaini ?? System.DBNull.Value
            };
    
            var fechafinParameter = new SqlParameter
            {
                ParameterName = "@fechafin_",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)fechafin ?? System.DBNull.Value
            };
    
            // Same two-argument EXEC without the '@procResult =' prefix.
            return await this.Set<ERP.Entities.Results.Contrato_Result>()
                .FromSqlRaw("EXEC [dbo].[spContrato] @fechaini_, @fechafin_", fechainiParameter, fechafinParameter)
                .ToListAsync();
        }
    
        /// <summary>
        /// Status-discarding overload of GetCostosMalos.
        /// </summary>
        public List<ERP.Entities.Results.CostosMalos_Result> GetCostosMalos(Nullable<System.DateTime> fecha, Nullable<decimal> porcentaje, string clasedocs, string areadatosID, string empresaID)
        {
            int procResult;
            return GetCostosMalos(fecha, porcentaje, clasedocs, areadatosID, empresaID, out procResult);
        }
    
        /// <summary>
        /// Runs spCostosMalos for one date, a percentage, a clasedocs text and the area and company
        /// identifiers, and returns the procedure's return status through procResult.
        /// </summary>
        public List<ERP.Entities.Results.CostosMalos_Result> GetCostosMalos(Nullable<System.DateTime> fecha, Nullable<decimal> porcentaje, string clasedocs, string areadatosID, string empresaID, out int procResult)
        {
            // Date-only parameter; the time portion of fecha is not sent.
            var fechaParameter = new SqlParameter
            {
                ParameterName = "@Fecha",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)fecha ?? System.DBNull.Value
            };
    
            // Declared decimal(15,2): a precision of 15 with a scale of 2 leaves 13 digits before
            // the point. A porcentaje of 12.5, for example, goes as the decimal 12.50.
            var porcentajeParameter = new SqlParameter
            {
                ParameterName = "@Porcentaje",
                SqlDbType = System.Data.SqlDbType.Decimal,
                Precision = 15,
                Scale = 2,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)porcentaje ?? System.DBNull.Value
            };
    
            // clasedocs is passed unchanged as one nvarchar(max) string; this method does not
            // inspect or split it.
            var clasedocsParameter = new SqlParameter
            {
                ParameterName = "@clasedocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)clasedocs ?? System.DBNull.Value
            };
    
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? System.DBNull.Value
            };
    
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? System.DBNull.Value
            };
    
            // Output-only parameter for the return status of spCostosMalos.
            var procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
    
            // Five positional arguments in declared order. The rows map to CostosMalos_Result and
            // are materialized by ToList before the status can be read.
            var result = this.Set<ERP.Entities.Results.CostosMalos_Result>()
                .FromSqlRaw("EXEC @procResult = [dbo].[spCostosMalos] @Fecha, @Porcentaje, @clasedocs, @areadatosID, @empresaID", fechaParameter, porcentajeParameter, clasedocsParameter, areadatosIDParameter, empresaIDParameter, procResultParameter)
                .ToList();
    
            // The output value is available only now that every row has been read. A procedure's
            // return status is an integer, so the cast receives an int.
            procResult = (int)procResultParameter.Value;
            return result;
        }
    }
}
