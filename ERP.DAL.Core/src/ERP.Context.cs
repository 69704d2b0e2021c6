/*
 * Runs two SQL Server stored procedures through Entity Framework Core and maps their result sets
 * onto row types. Each procedure has a synchronous method and an asynchronous one. Every method
 * builds one typed SqlParameter per argument, passes them to FromSqlRaw in an EXEC statement and
 * materializes the rows into a list. The synchronous methods also add an output parameter that
 * receives the procedure's integer return code, while the asynchronous ones leave it out. The
 * short overloads without an out argument forward to a full overload and drop the return code.
 */
namespace ERP.DAL.Core
{
    using System;
    using System.Data.Common;
    using System.Collections.Generic;
    using ERP.Entities;
    using ERP.Entities.Results;
    using System.Linq;
    using System.Linq.Expressions;
 
    using Microsoft.EntityFrameworkCore;
    using Microsoft.Data.SqlClient;
    using System.Threading.Tasks;
    using System.ComponentModel.DataAnnotations.Schema;

    public partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        /// Sends the thirteen filters to spPedidoConAgotados, returns its rows and reports the
        /// procedure's return code through procResult. Any filter may be null and is then passed to
        /// SQL as NULL. How the procedure treats a NULL filter is decided in SQL, not here.
        /// </summary>
        public List<PedidoConAgotados_Result> GetPedidoConAgotados(DateTime? fechaIni, DateTime? fechaFin, string articuloID, string bodegaID, string areadatosID, string lineaID, string grupoID, string marcaID, string tarivaID, string proveedorID, bool? excluirNoAprobado, bool? soloAgotados, string empresaID, out int procResult) {
    
            // A null C# value cannot go straight into a SqlParameter, because SqlClient would
            // treat the parameter as not supplied, so null is mapped to DBNull.Value.
            // SqlDbType.Date sends only the date part, so a fechaIni of 2020-03-05 17:30 reaches
            // the procedure as 2020-03-05.
            SqlParameter fechaIniParameter = new SqlParameter
            {
                ParameterName = "@FechaIni",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fechaIni ?? (object)DBNull.Value,
            };
            SqlParameter fechaFinParameter = new SqlParameter
            {
                ParameterName = "@FechaFin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fechaFin ?? (object)DBNull.Value,
            };
            // For variable-length types, Size is the most data SqlClient transmits, so an
            // articuloID longer than 35 characters is cut to its first 35 before it reaches the
            // procedure.
            SqlParameter articuloIDParameter = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloID ?? (object)DBNull.Value,
                Size = 35,
            };
            // Size = -1 sends the value as nvarchar(max), so bodegaID is not truncated on the
            // client side.
            SqlParameter bodegaIDParameter = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? (object)DBNull.Value,
                Size = -1,
            };
            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1,
            };
            SqlParameter lineaIDParameter = new SqlParameter
            {
                ParameterName = "@lineaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = lineaID ?? (object)DBNull.Value,
                Size = -1,
            };
            // grupoID and marcaID below are capped at 8 characters, so a 10-character code arrives
            // with only its first 8.
            SqlParameter grupoIDParameter = new SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = grupoID ?? (object)DBNull.Value,
                Size = 8,
            };
            SqlParameter marcaIDParameter = new SqlParameter
            {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = marcaID ?? (object)DBNull.Value,
                Size = 8,
            };
            // tarivaID is capped at 3 characters and proveedorID at 20, under the same truncation
            // rule as the other sized strings.
            SqlParameter tarivaIDParameter = new SqlParameter
            {
                ParameterName = "@tarivaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tarivaID ?? (object)DBNull.Value,
                Size = 3,
            };
            SqlParameter proveedorIDParameter = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = proveedorID ?? (object)DBNull.Value,
                Size = 20,
            };
            // The two flags go as SQL bit; true becomes 1, false becomes 0 and null becomes NULL.
            SqlParameter excluirNoAprobadoParameter = new SqlParameter
            {
                ParameterName = "@ExcluirNoAprobado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = excluirNoAprobado ?? (object)DBNull.Value,
            };
            SqlParameter soloAgotadosParameter = new SqlParameter
            {
                ParameterName = "@SoloAgotados",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = soloAgotados ?? (object)DBNull.Value,
            };
            // empresaID goes as nvarchar(max), like bodegaID, areadatosID and lineaID.
            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1,
            };
            // This Output parameter is bound to the procedure's RETURN value by the "EXEC
            // @procResult =" form in the SQL text, not by a parameter declared in the procedure.
            SqlParameter procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
            // The arguments after @procResult in the EXEC text are positional, so their order must
            // match the procedure's declared parameter order even though each one carries a name.
            // EF Core cannot add further SQL around an EXEC, so the query is materialized at once
            // with ToList and no LINQ operators are applied before it.
            // Set<PedidoConAgotados_Result>() requires that type to be part of the context's
            // model.
            var result = Set<PedidoConAgotados_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spPedidoConAgotados] @FechaIni, @FechaFin, @articuloID, @bodegaID, @areadatosID, @lineaID, @grupoID, @marcaID, @tarivaID, @proveedorID, @ExcluirNoAprobado, @SoloAgotados, @empresaID" , fechaIniParameter , fechaFinParameter , articuloIDParameter , bodegaIDParameter , areadatosIDParameter , lineaIDParameter , grupoIDParameter , marcaIDParameter , tarivaIDParameter , proveedorIDParameter , excluirNoAprobadoParameter , soloAgotadosParameter , empresaIDParameter , procResultParameter).ToList();
            // Output and return values are filled only after the result set has been read and the
            // reader closed, so this read must come after ToList. The unboxing cast expects an
            // int, so a DBNull value here would throw.
            procResult = (int) procResultParameter.Value;
            return result;
        }
    
        public async Task<List<PedidoConAgotados_Result>> GetPedidoConAgotadosAsync(DateTime? fechaIni, DateTime? fechaFin, string articuloID, string bodegaID, string areadatosID, string lineaID, string grupoID, string marcaID, string tarivaID, string proveedorID, bool? excluirNoAprobado, bool? soloAgotados, string empresaID) {
    
            // These parameter objects are built fresh for each call. A SqlParameter belongs to one
            // command at a time, so instances are not shared between calls.
            SqlParameter fechaIniParameter = new SqlParameter
            {
                ParameterName = "@FechaIni",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fechaIni ?? (object)DBNull.Value,
            };
            SqlParameter fechaFinParameter = new SqlParameter
            {
                ParameterName = "@FechaFin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
				Value = fechaFin ?? (object)DBNull.Value,
            };
            SqlParameter articuloIDParameter = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloID ?? (object)DBNull.Value,
                Size = 35,
            };
            SqlParameter bodegaIDParameter = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? (object)DBNull.Value,
                Size = -1,
            };
            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1,
            };
            SqlParameter lineaIDParameter = new SqlParameter
            {
                ParameterName = "@lineaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = lineaID ?? (object)DBNull.Value,
                Size = -1,
            };
            SqlParameter grupoIDParameter = new SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = grupoID ?? (object)DBNull.Value,
                Size = 8,
            };
            SqlParameter marcaIDParameter = new SqlParameter
            {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = marcaID ?? (object)DBNull.Value,
                Size = 8,
            };
            SqlParameter tarivaIDParameter = new SqlParameter
            {
                ParameterName = "@tarivaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tarivaID ?? (object)DBNull.Value,
                Size = 3,
            };
            SqlParameter proveedorIDParameter = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = proveedorID ?? (object)DBNull.Value,
                Size = 20,
            };
            SqlParameter excluirNoAprobadoParameter = new SqlParameter
            {
                ParameterName = "@ExcluirNoAprobado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = excluirNoAprobado ?? (object)DBNull.Value,
            };
            SqlParameter soloAgotadosParameter = new SqlParameter
            {
                ParameterName = "@SoloAgotados",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = soloAgotados ?? (object)DBNull.Value,
            };
            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1,
            };

            // The EXEC text has no "@procResult =" prefix and no output parameter, and ToListAsync
            // reads every row before the task completes.
            return await Set<PedidoConAgotados_Result>().FromSqlRaw("EXEC [dbo].[spPedidoConAgotados] @FechaIni, @FechaFin, @articuloID, @bodegaID, @areadatosID, @lineaID, @grupoID, @marcaID, @tarivaID, @proveedorID, @ExcluirNoAprobado, @SoloAgotados, @empresaID", fechaIniParameter, fechaFinParameter, articuloIDParameter, bodegaIDParameter, areadatosIDParameter, lineaIDParameter, grupoIDParameter, marcaIDParameter, tarivaIDParameter, proveedorIDParameter, excluirNoAprobadoParameter, soloAgotadosParameter, empresaIDParameter).ToListAsync();
        }
    
        /// <summary>
        /// Convenience overload for callers that do not need the return code. It declares a local
        /// to satisfy the out argument and then discards it.
        /// </summary>
        public List<PlanillaIntegrada_Result> GetPlanillaIntegrada(Nullable<System.DateTime> perini, Nullable<System.DateTime> perfin, string comprobantes, string areadatosID, string empresaID)
        {
            int procResult;
            return GetPlanillaIntegrada(perini, perfin, comprobantes, areadatosID, empresaID, out procResult);
        }
        /// <summary>
        /// Calls spPlanillaIntegrada with a date range, a comprobantes value and the area and
        /// company filters. It returns the rows and sets procResult to the procedure's return code,
        /// using the same parameter pattern as GetPedidoConAgotados.
        /// </summary>
        public List<PlanillaIntegrada_Result> GetPlanillaIntegrada(Nullable<System.DateTime> perini, Nullable<System.DateTime> perfin, string comprobantes, string areadatosID, string empresaID, out int procResult)
        {
    
            // Both period bounds go as SQL date, so any time-of-day on perini or perfin is dropped
            // before the procedure sees it.
            SqlParameter periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value,
            };
            SqlParameter perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value,
            };
            // comprobantes is sent as one nvarchar(max) string. Any list format inside it is
            // interpreted by the procedure, not here.
            SqlParameter comprobantesParameter = new SqlParameter
            {
                ParameterName = "@comprobantes",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = comprobantes ?? (object)DBNull.Value,
                Size = -1,
            };
            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1,
            };
            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1,
            };
            // The return code is captured as in GetPedidoConAgotados: Output direction plus the
            // "EXEC @procResult =" form below.
            SqlParameter procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
            // @Perini, @Perfin, @comprobantes, @areadatosID and @empresaID are passed by position
            // and must stay in the procedure's declared order.
            var result = Set<PlanillaIntegrada_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spPlanillaIntegrada] @Perini, @Perfin, @comprobantes, @areadatosID, @empresaID" , periniParameter , perfinParameter , comprobantesParameter , areadatosIDParameter , empresaIDParameter , procResultParameter).ToList();
            // This read is valid only after ToList has drained the result set, and it assumes the
            // procedure returned an int.
            procResult = (int) procResultParameter.Value;
            return result;
        }
    
        /// <summary>
        /// Asynchronous counterpart of GetPlanillaIntegrada with the same five inputs. The
        /// procedure's return code is neither requested nor exposed.
        /// </summary>
        public async Task<List<PlanillaIntegrada_Result>> GetPlanillaIntegradaAsync(Nullable<System.DateTime> perini, Nullable<System.DateTime> perfin, string comprobantes, string areadatosID, string empresaID) {
    
            SqlParameter periniParameter = new SqlParameter {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value,
            };
            SqlParameter perfinParameter = new SqlParameter {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value,
            };
            SqlParameter comprobantesParameter = new SqlParameter {
                ParameterName = "@comprobantes",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = comprobantes ?? (object)DBNull.Value,
                Size = -1,
            };
            SqlParameter areadatosIDParameter = new SqlParameter {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1,
            };
            SqlParameter empresaIDParameter = new SqlParameter {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1,
            };

            // Same EXEC text as the synchronous version minus the return-code capture. ToListAsync
            // materializes all rows before the task completes.
            return await Set<PlanillaIntegrada_Result>().FromSqlRaw("EXEC [dbo].[spPlanillaIntegrada] @Perini, @Perfin, @comprobantes, @areadatosID, @empresaID", periniParameter, perfinParameter, comprobantesParameter, areadatosIDParameter, empresaIDParameter).ToListAsync();
        }

        /// <summary>
        /// Convenience overload of GetPyGx for callers that ignore the return code. It forwards all
        /// twenty arguments in their original order to the overload with an out procResult.
        /// </summary>
        public List<PyGx_Result> GetPyGx(Nullable<System.DateTime> perini, Nullable<System.DateTime> perini2, Nullable<System.DateTime> perfin, Nullable<System.DateTime> perfin2, string modo, Nullable<bool> parcial1, Nullable<bool> parcial2, Nullable<bool> porCCo, string ccostos, string titulo, Nullable<bool> comparar, Nullable<bool> verCuentas, Nullable<bool> prueba, Nullable<bool> nocierre, Nullable<bool> incluirCCostoNull, string nivelcuenta, string areadatosID, string empresaID, Nullable<bool> consolidado, string periodoExcluirIds)
        {
            // The local exists only to receive the out argument and is discarded after the call.
            int procResult;
            return GetPyGx(perini, perini2, perfin, perfin2, modo, parcial1, parcial2, porCCo, ccostos, titulo, comparar, verCuentas, prueba, nocierre, incluirCCostoNull, nivelcuenta, areadatosID, empresaID, consolidado, periodoExcluirIds, out procResult);
        }
    }
}
