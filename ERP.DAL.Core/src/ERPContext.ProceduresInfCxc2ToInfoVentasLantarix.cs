/*
 * Runs four SQL Server stored procedures (spInfCxc2, spInfMetas, spInfoComprasLantarix and
 * spInfoVentasLantarix) through EF Core's FromSqlRaw and turns their rows into lists of result
 * types registered on the context. Each method turns its nullable arguments into typed input
 * SqlParameters, sending null as SQL NULL, and then passes them positionally in an EXEC string.
 * spInfMetas, spInfoComprasLantarix and spInfoVentasLantarix each get a synchronous overload with
 * an out procResult, which captures the procedure's RETURN value through an output parameter. Each
 * of them also gets a synchronous overload that calls it and drops the status. spInfMetas and
 * spInfoComprasLantarix also get an async method that never asks for the status, while spInfCxc2
 * is only exposed asynchronously. No state is shared between the methods apart from the context's
 * own connection.
 */
using System;
using System.Data;
using System.Linq;
using Microsoft.Data.SqlClient;
using System.Linq.Expressions;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using ERP.Entities;
using ERP.Entities.Results;
using ERP.Entities.Mobile;

namespace ERP.DAL.Core
{
    public  partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        /// Builds one input parameter per argument, 24 in all, and runs spInfCxc2 asynchronously,
        /// returning every row as InfCxc2_Result. Null arguments reach the procedure as SQL NULL,
        /// so the procedure alone decides what an absent filter means. No return status is
        /// requested here. The result type must be part of the context's model, because
        /// Set&lt;InfCxc2_Result&gt;() throws for a type EF Core does not know.
        /// </summary>
        public async Task<List<InfCxc2_Result>> GetInfCxc2Async(DateTime? perini, DateTime? perfin, string cuentas, string terceros, string ccostos, string ciudades, string documentos, int? p1, int? p2, int? p3, int? p4, int? p5, bool? vencidas, bool? novencidas, bool? vercuota, int? dias, string tipolike, string areadatosID, string empresaID, bool? vercarterasuc, int? diasp, int? diash, DateTime? fVenci1D, DateTime? fVenci2D)
        {
            // SqlDbType.Date carries only the calendar day, so any time of day on perini or perfin
            // is dropped before the procedure sees it.
            var perini1 = new SqlParameter
            {
                ParameterName = "Perini",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perini ?? Convert.DBNull,
            };
            var perfin1 = new SqlParameter
            {
                ParameterName = "Perfin",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perfin ?? Convert.DBNull,
            };
            // Size -1 makes this nvarchar(max), so the filter strings from cuentas through
            // documentos reach the procedure at full length. An empty string is sent as an empty
            // string, not as NULL; only a null reference becomes DBNull.
            var cuentas1 = new SqlParameter
            {
                ParameterName = "cuentas",
                Size = -1,
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = cuentas ?? Convert.DBNull,
            };
            var terceros1 = new SqlParameter
            {
                ParameterName = "terceros",
                Size = -1,
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = terceros ?? Convert.DBNull,
            };
            var ccostos1 = new SqlParameter
            {
                ParameterName = "ccostos",
                Size = -1,
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = ccostos ?? Convert.DBNull,
            };
            var ciudades1 = new SqlParameter
            {
                ParameterName = "ciudades",
                Size = -1,
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = ciudades ?? Convert.DBNull,
            };
            var documentos1 = new SqlParameter
            {
                ParameterName = "documentos",
                Size = -1,
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = documentos ?? Convert.DBNull,
            };
            // Precision and Scale apply to decimal types, so for the Int parameters p1 to p5 only
            // the value, or DBNull, matters.
            var p11 = new SqlParameter
            {
                ParameterName = "p1",
                Precision = 10,
                Scale = 0,
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = p1 ?? Convert.DBNull,
            };
            var p21 = new SqlParameter
            {
                ParameterName = "p2",
                Precision = 10,
                Scale = 0,
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = p2 ?? Convert.DBNull,
            };
            var p31 = new SqlParameter
            {
                ParameterName = "p3",
                Precision = 10,
                Scale = 0,
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = p3 ?? Convert.DBNull,
            };
            var p41 = new SqlParameter
            {
                ParameterName = "p4",
                Precision = 10,
                Scale = 0,
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = p4 ?? Convert.DBNull,
            };
            var p51 = new SqlParameter
            {
                ParameterName = "p5",
                Precision = 10,
                Scale = 0,
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = p5 ?? Convert.DBNull,
            };
            // A null bool becomes SQL NULL rather than 0, so the procedure can tell an unset
            // vencidas, novencidas or vercuota apart from an explicit false.
            var vencidas1 = new SqlParameter
            {
                ParameterName = "vencidas",
                SqlDbType = SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = vencidas ?? Convert.DBNull,
            };
            var novencidas1 = new SqlParameter
            {
                ParameterName = "novencidas",
                SqlDbType = SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = novencidas ?? Convert.DBNull,
            };
            var vercuota1 = new SqlParameter
            {
                ParameterName = "vercuota",
                SqlDbType = SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = vercuota ?? Convert.DBNull,
            };
            var dias1 = new SqlParameter
            {
                ParameterName = "dias",
                Precision = 10,
                Scale = 0,
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = dias ?? Convert.DBNull,
            };
            var tipolike1 = new SqlParameter
            {
                ParameterName = "tipolike",
                Size = -1,
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = tipolike ?? Convert.DBNull,
            };
            // areadatosID and empresaID are also sent as nvarchar(max), unlike the 20-character
            // vendedorID in GetInfMetas.
            var areadatosID1 = new SqlParameter
            {
                ParameterName = "areadatosID",
                Size = -1,
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areadatosID ?? Convert.DBNull,
            };
            var empresaID1 = new SqlParameter
            {
                ParameterName = "empresaID",
                Size = -1,
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? Convert.DBNull,
            };
            var vercarterasuc1 = new SqlParameter
            {
                ParameterName = "vercarterasuc",
                SqlDbType = SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = vercarterasuc ?? Convert.DBNull,
            };
            var diasp1 = new SqlParameter
            {
                ParameterName = "diasp",
                Precision = 10,
                Scale = 0,
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = diasp ?? Convert.DBNull,
            };
            var diash1 = new SqlParameter
            {
                ParameterName = "diash",
                Precision = 10,
                Scale = 0,
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = diash ?? Convert.DBNull,
            };
            // FVenci1D and FVenci2D are date-only as well, so a time of day on fVenci1D or
            // fVenci2D is discarded.
            var fVenci1D1 = new SqlParameter
            {
                ParameterName = "FVenci1D",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = fVenci1D ?? Convert.DBNull,
            };
            var fVenci2D1 = new SqlParameter
            {
                ParameterName = "FVenci2D",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = fVenci2D ?? Convert.DBNull,
            };
            // The placeholder names bind to the ParameterName values above, but SQL Server matches
            // the EXEC arguments by position in spInfCxc2's declaration. That means this order
            // must follow the procedure. Swapping two same-typed entries such as @diasp and @diash
            // would still run, but it would feed each value into the other's slot. FromSqlRaw over
            // EXEC cannot be composed, so adding a LINQ operator before ToListAsync would make EF
            // Core try to wrap the call in a subquery and fail.
            return await this.Set<InfCxc2_Result>()
                .FromSqlRaw("EXEC [dbo].[spInfCxc2] @Perini, @Perfin, @cuentas, @terceros, @ccostos, @ciudades, @documentos, @p1, @p2, @p3, @p4, @p5, @vencidas, @novencidas, @vercuota, @dias, @tipolike, @areadatosID, @empresaID, @vercarterasuc, @diasp, @diash, @FVenci1D, @FVenci2D", perini1, perfin1, cuentas1, terceros1, ccostos1, ciudades1, documentos1, p11, p21, p31, p41, p51, vencidas1, novencidas1, vercuota1, dias1, tipolike1, areadatosID1, empresaID1, vercarterasuc1, diasp1, diash1, fVenci1D1, fVenci2D1)
                .ToListAsync();
        }

        
        /// <summary>
        /// Calls the overload below and discards the procedure's return status, for callers that
        /// only need the rows.
        /// </summary>
        public List<InfMetas_Result> GetInfMetas(int? metaID,
            DateTime? perini,
            DateTime? perfin,
            string vendedorID,
            string empresaID)
        { int procResult;
            return GetInfMetas( metaID, perini, perfin, vendedorID, empresaID, out procResult); 
        }
        
        
        /// <summary>
        /// Runs spInfMetas synchronously, filtered by metaID, the period, vendedorID and empresaID.
        /// It reports the procedure's RETURN value through procResult.
        /// </summary>
        public List<InfMetas_Result> GetInfMetas(int? metaID,
            DateTime? perini,
            DateTime? perfin,
            string vendedorID,
            string empresaID,
            out int procResult)
        {
            var metaIDParameter = new SqlParameter
            {
                ParameterName = "metaID",
                Precision = 10,
                Scale = 0,
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = metaID ?? Convert.DBNull,
            };

            var periniParameter = new SqlParameter
            {
                ParameterName = "Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? Convert.DBNull,
            };

            var perfinParameter = new SqlParameter
            {
                ParameterName = "Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? Convert.DBNull,
            };

            // Size 20 caps what SqlClient sends. A 25-character vendedorID is cut to its first 20
            // characters before the call, so the procedure sees the shortened value.
            var vendedorIDParameter = new SqlParameter
            {
                ParameterName = "vendedorID",
                Size = 20,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedorID ?? Convert.DBNull,
            };

            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "empresaID",
                Size = -1,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? Convert.DBNull,
            };

            // This is an output parameter with no Value. SQL Server fills it with the integer from
            // the procedure's RETURN, which the "@procResult =" part of the EXEC text captures.
            var procResultParameter = new SqlParameter
            {
                ParameterName = "procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };

            // ToList must run before procResultParameter is read. SqlClient fills output values
            // only after the result rows have been read and the reader closed, so reading the
            // parameter first would find no value yet.
            var _ret = this.Set<InfMetas_Result>()
                .FromSqlRaw("EXEC @procResult = [dbo].[spInfMetas] @metaID, @Perini, @Perfin, @vendedorID, @empresaID", metaIDParameter, periniParameter, perfinParameter, vendedorIDParameter, empresaIDParameter, procResultParameter)
                .ToList();

            // If the procedure ends with RETURN 0, the caller gets procResult = 0; the cast
            // unboxes the int the server wrote.
            procResult = (int)procResultParameter.Value;

            return _ret;
        }
        
        public async Task<List<InfMetas_Result>> GetInfMetasAsync(int? metaID,
            DateTime? perini,
            DateTime? perfin,
            string vendedorID,
            string empresaID)
        {
            // Each call creates new SqlParameter objects. A SqlParameter already held by one
            // command's parameter collection cannot be added to another, so these parameters are
            // not cached or shared between calls.
            var metaIDParameter = new SqlParameter
            {
                ParameterName = "metaID",
                Precision = 10,
                Scale = 0,
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = metaID ?? Convert.DBNull,
            };

            var periniParameter = new SqlParameter
            {
                ParameterName = "Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? Convert.DBNull,
            };

            var perfinParameter = new SqlParameter
            {
                ParameterName = "Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? Convert.DBNull,
            };

            // Same 20-character cap as the synchronous overload, so the sync and async paths send
            // an identical vendedorID value.
            var vendedorIDParameter = new SqlParameter
            {
                ParameterName = "vendedorID",
                Size = 20,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedorID ?? Convert.DBNull,
            };

            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "empresaID",
                Size = -1,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? Convert.DBNull,
            };

            // The argument order @metaID, @Perini, @Perfin, @vendedorID, @empresaID must stay the
            // same as in the synchronous overload and match spInfMetas's declaration, because the
            // values are bound by position.
            return await this.Set<InfMetas_Result>()
                .FromSqlRaw("EXEC [dbo].[spInfMetas] @metaID, @Perini, @Perfin, @vendedorID, @empresaID", metaIDParameter, periniParameter, perfinParameter, vendedorIDParameter, empresaIDParameter)
                .ToListAsync();
        }

        
        /// <summary>
        /// Drops the return status of spInfoComprasLantarix.
        /// </summary>
        public List<InfoComprasLantarix_Result> GetInfoComprasLantarix(DateTime? perini,
            DateTime? perfin,
            string marcaID,
            string empresaID)
        { int procResult;
            // The local procResult exists only to satisfy the out parameter and is thrown away on
            // return.
            return GetInfoComprasLantarix( perini, perfin, marcaID, empresaID, out procResult); 
        }
        
        
        /// <summary>
        /// Runs spInfoComprasLantarix filtered by period, marcaID and empresaID. procResult carries
        /// the procedure's return status.
        /// </summary>
        public List<InfoComprasLantarix_Result> GetInfoComprasLantarix(DateTime? perini,
            DateTime? perfin,
            string marcaID,
            string empresaID,
            out int procResult)
        {
            // As in the other methods, perini and perfin are sent as SQL date, so their time of
            // day is lost.
            var periniParameter = new SqlParameter
            {
                ParameterName = "Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? Convert.DBNull,
            };

            var perfinParameter = new SqlParameter
            {
                ParameterName = "Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? Convert.DBNull,
            };

            // marcaID goes as nvarchar(max), so a long value is sent whole, and null becomes SQL
            // NULL.
            var marcaIDParameter = new SqlParameter
            {
                ParameterName = "marcaID",
                Size = -1,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = marcaID ?? Convert.DBNull,
            };

            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "empresaID",
                Size = -1,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? Convert.DBNull,
            };

            // Receives the integer from spInfoComprasLantarix's RETURN via the "@procResult ="
            // assignment in the EXEC text.
            var procResultParameter = new SqlParameter
            {
                ParameterName = "procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };

            // Four inputs plus the status slot. Materializing with ToList here is what lets the
            // output parameter be read on the next step.
            var _ret = this.Set<InfoComprasLantarix_Result>()
                .FromSqlRaw("EXEC @procResult = [dbo].[spInfoComprasLantarix] @Perini, @Perfin, @marcaID, @empresaID", periniParameter, perfinParameter, marcaIDParameter, empresaIDParameter, procResultParameter)
                .ToList();

            // Valid only because ToList above has already drained the result rows, which is when
            // SqlClient writes output values.
            procResult = (int)procResultParameter.Value;

            return _ret;
        }
        
        /// <summary>
        /// Asynchronous version of GetInfoComprasLantarix. Its EXEC text omits the status
        /// assignment, so callers get the rows but no RETURN value.
        /// </summary>
        public async Task<List<InfoComprasLantarix_Result>> GetInfoComprasLantarixAsync(DateTime? perini,
            DateTime? perfin,
            string marcaID,
            string empresaID)
        {
            var periniParameter = new SqlParameter
            {
                ParameterName = "Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? Convert.DBNull,
            };

            var perfinParameter = new SqlParameter
            {
                ParameterName = "Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? Convert.DBNull,
            };

            var marcaIDParameter = new SqlParameter
            {
                ParameterName = "marcaID",
                Size = -1,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = marcaID ?? Convert.DBNull,
            };

            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "empresaID",
                Size = -1,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? Convert.DBNull,
            };

            // The order Perini, Perfin, marcaID, empresaID must match both the synchronous
            // overload and the procedure's declared parameter order.
            return await this.Set<InfoComprasLantarix_Result>()
                .FromSqlRaw("EXEC [dbo].[spInfoComprasLantarix] @Perini, @Perfin, @marcaID, @empresaID", periniParameter, perfinParameter, marcaIDParameter, empresaIDParameter)
                .ToListAsync();
        }

        
        /// <summary>
        /// Drops the return status of spInfoVentasLantarix.
        /// </summary>
        public List<InfoVentasLantarix_Result> GetInfoVentasLantarix(DateTime? perini,
            DateTime? perfin,
            string marcaID,
            string vendeID,
            string empresaID)
        { int procResult;
            // Same pattern as the other status-dropping overloads: the out value is received and
            // ignored.
            return GetInfoVentasLantarix( perini, perfin, marcaID, vendeID, empresaID, out procResult); 
        }
        
        
        /// <summary>
        /// Runs spInfoVentasLantarix. Its vendeID, unlike vendedorID in GetInfMetas, is sent as
        /// nvarchar(max) and is never cut to 20 characters.
        /// </summary>
        public List<InfoVentasLantarix_Result> GetInfoVentasLantarix(DateTime? perini,
            DateTime? perfin,
            string marcaID,
            string vendeID,
            string empresaID,
            out int procResult)
        {
            // perini and perfin again travel as date-only values.
            var periniParameter = new SqlParameter
            {
                ParameterName = "Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? Convert.DBNull,
            };

            var perfinParameter = new SqlParameter
            {
                ParameterName = "Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? Convert.DBNull,
            };

            var marcaIDParameter = new SqlParameter
            {
                ParameterName = "marcaID",
                Size = -1,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = marcaID ?? Convert.DBNull,
            };

            var vendeIDParameter = new SqlParameter
            {
                ParameterName = "vendeID",
                Size = -1,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendeID ?? Convert.DBNull,
            };

            // empresaID is unbounded nvarchar here too, matching how every other method in this
            // class sends it.
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "empresaID",
                Size = -1,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? Convert.DBNull,
            };

            // No input value is set on this parameter. The server writes the procedure's RETURN
            // integer into it after execution.
            var procResultParameter = new SqlParameter
            {
                ParameterName = "procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };

            // Five inputs plus the status. The order Perini, Perfin, marcaID, vendeID, empresaID
            // must follow spInfoVentasLantarix's declaration, because SQL Server binds these
            // values by position. Two adjacent strings such as marcaID and vendeID would silently
            // trade places if swapped.
            var _ret = this.Set<InfoVentasLantarix_Result>()
                .FromSqlRaw("EXEC @procResult = [dbo].[spInfoVentasLantarix] @Perini, @Perfin, @marcaID, @vendeID, @empresaID", periniParameter, perfinParameter, marcaIDParameter, vendeIDParameter, empresaIDParameter, procResultParameter)
                .ToList();

            // Read only after ToList, for the same reason as in GetInfMetas: output values arrive
            // once the rows have been consumed.
            procResult = (int)procResultParameter.Value;

            return _ret;
        }
    }

}
