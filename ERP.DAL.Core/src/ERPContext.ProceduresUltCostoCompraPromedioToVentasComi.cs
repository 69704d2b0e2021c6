/*
 * Wraps SQL Server stored procedures as typed list queries on the context. Each method builds one
 * SqlParameter per procedure argument, sends null arguments as SQL NULL, and runs an EXEC through
 * FromSqlRaw on the context's Set of the matching result type. The synchronous methods with an out
 * argument also capture the procedure's integer return code through an output parameter. Those
 * without an out argument either delegate to that version and drop the code, or, when async, run
 * an EXEC that never requests it. Every call materializes the whole result set at once, since an
 * EXEC statement cannot be composed into a larger query.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data;
using Microsoft.Data.SqlClient;
using ERP.Entities.Results;
using ERP.Entities;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        #region SPS


        /// <summary>
        /// Runs spUltCostoCompraPromedio and returns its rows together with the procedure's return
        /// code. Set of this result type only works if the type is part of the context's model, so
        /// the rows map onto it column by column. If the procedure raises an error, the
        /// SqlException surfaces from ToList and the method exits without returning rows.
        /// </summary>
        public List<UltCostoCompraPromedio_Result> GetUltCostoCompraPromedio(DateTime? periodo, string? articuloID, string? proveedorID, string? areadatosID, string? empresaID, out int procResult)
        {
            // SqlDbType.Date sends only the calendar day, so any time of day in periodo is
            // dropped. The (object) cast lets the ?? operator pick either the boxed DateTime or
            // DBNull.Value. A null periodo therefore reaches the procedure as SQL NULL rather than
            // leaving the parameter without a value.
            var periodoParam = new SqlParameter
            {
                ParameterName = "@Periodo",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = periodo ?? (object)DBNull.Value,
            };
            // Size caps how many characters SqlClient sends for a variable-length string. An
            // articuloID longer than 35 characters is cut to its first 35 before the call.
            var articuloIDParam = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloID ?? (object)DBNull.Value,
                Size = 35,
            };
            // Same capping as articuloID, but at 12 characters: a 15-character proveedorID reaches
            // the procedure as its first 12.
            var proveedorIDParam = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = proveedorID ?? (object)DBNull.Value,
                Size = 12,
            };
            // A Size of -1 declares the parameter as nvarchar(max), so areadatosID is sent at full
            // length with no truncation.
            var areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size= -1,
            };
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size= -1,
            };
            // Output-only parameter that receives the procedure's return code. It is bound by the
            // "EXEC @procResult =" prefix, not by any argument of the procedure.
            var procResultParam = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
            // Placeholders after the procedure name are passed by position, so their order must
            // match the procedure's own parameter order, whatever the SqlParameter names say.
            // ToList runs the command and reads every row before the next line, which matters
            // because SqlClient fills output parameters only once the result reader has been
            // consumed and closed.
            var listResult = this.Set<UltCostoCompraPromedio_Result>().FromSqlRaw<UltCostoCompraPromedio_Result>(@"EXEC @procResult = [dbo].[spUltCostoCompraPromedio] @Periodo, @articuloID, @proveedorID, @areadatosID, @empresaID", periodoParam, articuloIDParam, proveedorIDParam, areadatosIDParam, empresaIDParam, procResultParam).ToList();
            // Reads the return code only after the rows are fully read; reading it before
            // materialization would not yet see the value sent back by the server.
            procResult = (int)procResultParam.Value;
            return listResult;
        }

        /// <summary>
        /// Asynchronous form of the same query with identical input parameters. It creates no
        /// output parameter, so the procedure's return code is not available to callers of this
        /// method.
        /// </summary>
        public async Task<List<UltCostoCompraPromedio_Result>> GetUltCostoCompraPromedioAsync(DateTime? periodo, string? articuloID, string? proveedorID, string? areadatosID, string? empresaID)
        {
            var periodoParam = new SqlParameter
            {
                ParameterName = "@Periodo",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = periodo ?? (object)DBNull.Value,
            };
            var articuloIDParam = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloID ?? (object)DBNull.Value,
                Size = 35,
            };
            var proveedorIDParam = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = proveedorID ?? (object)DBNull.Value,
                Size = 12,
            };
            var areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size= -1,
            };
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size= -1,
            };
            
            // Without the "@procResult =" prefix the return value is simply discarded by the
            // server. ToListAsync buffers all rows before the awaited task completes.
            return await this.Set<UltCostoCompraPromedio_Result>().FromSqlRaw<UltCostoCompraPromedio_Result>(@"EXEC [dbo].[spUltCostoCompraPromedio] @Periodo, @articuloID, @proveedorID, @areadatosID, @empresaID", periodoParam, articuloIDParam, proveedorIDParam, areadatosIDParam, empresaIDParam).ToListAsync();
        }
        /// <summary>
        /// Convenience overload for callers that do not need the return code: it delegates to the
        /// out version and ignores procResult.
        /// </summary>
        public List<VentappSeguimientoRuta_Result> GetVentappSeguimientoRuta(DateTime? fechainicio, DateTime? fechafin, string? vendedorID, string? clienteID)
        {
            var return_value = GetVentappSeguimientoRuta(fechainicio, fechafin, vendedorID, clienteID, out int procResult);
            return return_value;
        }

        /// <summary>
        /// Runs spVentappSeguimientoRuta with a date range and optional seller and client filters,
        /// returning the rows and the procedure's return code.
        /// </summary>
        public List<VentappSeguimientoRuta_Result> GetVentappSeguimientoRuta(DateTime? fechainicio, DateTime? fechafin, string? vendedorID, string? clienteID, out int procResult)
        {
            // Unlike the Date parameters elsewhere in this class, SqlDbType.DateTime keeps the
            // time of day. A fechainicio at 14:30 reaches the procedure with 14:30 intact.
            var fechainicioParam = new SqlParameter
            {
                ParameterName = "@fechainicio",
                SqlDbType = System.Data.SqlDbType.DateTime,
                Direction = System.Data.ParameterDirection.Input,
                Value = fechainicio ?? (object)DBNull.Value,
            };
            // Upper bound of the range, built the same way as fechainicio; null is sent as SQL
            // NULL.
            var fechafinParam = new SqlParameter
            {
                ParameterName = "@fechafin",
                SqlDbType = System.Data.SqlDbType.DateTime,
                Direction = System.Data.ParameterDirection.Input,
                Value = fechafin ?? (object)DBNull.Value,
            };
            // vendedorID is capped at 500 characters; anything beyond that is not transmitted.
            var vendedorIDParam = new SqlParameter
            {
                ParameterName = "@vendedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedorID ?? (object)DBNull.Value,
                Size = 500,
            };
            // clienteID follows the same 500-character cap and null handling as vendedorID.
            var clienteIDParam = new SqlParameter
            {
                ParameterName = "@clienteID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = clienteID ?? (object)DBNull.Value,
                Size = 500,
            };
            // Receives the procedure's return code, filled in only after the result set has been
            // consumed.
            var procResultParam = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
            // Four positional inputs plus the return-code assignment; the placeholder order must
            // follow the procedure's signature.
            var listResult = this.Set<VentappSeguimientoRuta_Result>().FromSqlRaw<VentappSeguimientoRuta_Result>(@"EXEC @procResult = [dbo].[spVentappSeguimientoRuta] @fechainicio, @fechafin, @vendedorID, @clienteID", fechainicioParam, fechafinParam, vendedorIDParam, clienteIDParam, procResultParam).ToList();
            // Copies the return code to the caller once ToList has finished reading rows.
            procResult = (int)procResultParam.Value;
            return listResult;
        }

        /// <summary>
        /// Async version with the same four inputs. It does not request the return code, so none is
        /// reported.
        /// </summary>
        public async Task<List<VentappSeguimientoRuta_Result>> GetVentappSeguimientoRutaAsync(DateTime? fechainicio, DateTime? fechafin, string? vendedorID, string? clienteID)
        {
            var fechainicioParam = new SqlParameter
            {
                ParameterName = "@fechainicio",
                SqlDbType = System.Data.SqlDbType.DateTime,
                Direction = System.Data.ParameterDirection.Input,
                Value = fechainicio ?? (object)DBNull.Value,
            };
            var fechafinParam = new SqlParameter
            {
                ParameterName = "@fechafin",
                SqlDbType = System.Data.SqlDbType.DateTime,
                Direction = System.Data.ParameterDirection.Input,
                Value = fechafin ?? (object)DBNull.Value,
            };
            var vendedorIDParam = new SqlParameter
            {
                ParameterName = "@vendedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedorID ?? (object)DBNull.Value,
                Size = 500,
            };
            var clienteIDParam = new SqlParameter
            {
                ParameterName = "@clienteID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = clienteID ?? (object)DBNull.Value,
                Size = 500,
            };
            
            // Awaits the full buffered list; errors raised by the procedure surface as exceptions
            // from this await.
            return await this.Set<VentappSeguimientoRuta_Result>().FromSqlRaw<VentappSeguimientoRuta_Result>(@"EXEC [dbo].[spVentappSeguimientoRuta] @fechainicio, @fechafin, @vendedorID, @clienteID", fechainicioParam, fechafinParam, vendedorIDParam, clienteIDParam).ToListAsync();
        }
        /// <summary>
        /// Overload without the out argument; it runs the full version and discards the return
        /// code.
        /// </summary>
        public List<VentappSeguimientoRutaDetalle_Result> GetVentappSeguimientoRutaDetalle(DateTime? perini, DateTime? perfin, string? vendedorID, string? clienteID, string? empresaID)
        {
            var return_value = GetVentappSeguimientoRutaDetalle(perini, perfin, vendedorID, clienteID, empresaID, out int procResult);
            return return_value;
        }

        /// <summary>
        /// Runs spVentappSeguimientoRutaDetalle over a date range with seller, client and company
        /// filters, and reports the procedure's return code through procResult.
        /// </summary>
        public List<VentappSeguimientoRutaDetalle_Result> GetVentappSeguimientoRutaDetalle(DateTime? perini, DateTime? perfin, string? vendedorID, string? clienteID, string? empresaID, out int procResult)
        {
            // Date type: perini is sent without its time of day, so 14:30 on a given day arrives
            // as that same day.
            var periniParam = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value,
            };
            // perfin is truncated to its date in the same way, so the upper bound carries no time
            // of day.
            var perfinParam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value,
            };
            // The 500-character cap on vendedorID matches the one used by
            // spVentappSeguimientoRuta.
            var vendedorIDParam = new SqlParameter
            {
                ParameterName = "@vendedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedorID ?? (object)DBNull.Value,
                Size = 500,
            };
            // clienteID also has the 500-character cap, and null is sent as SQL NULL.
            var clienteIDParam = new SqlParameter
            {
                ParameterName = "@clienteID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = clienteID ?? (object)DBNull.Value,
                Size = 500,
            };
            // empresaID is capped at 300 characters here, whereas spUltCostoCompraPromedio sends
            // it as nvarchar(max).
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = 300,
            };
            // Output slot for the integer the procedure returns.
            var procResultParam = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
            // Five positional inputs in procedure order, plus the return-code assignment; ToList
            // completes the read so the output value is populated.
            var listResult = this.Set<VentappSeguimientoRutaDetalle_Result>().FromSqlRaw<VentappSeguimientoRutaDetalle_Result>(@"EXEC @procResult = [dbo].[spVentappSeguimientoRutaDetalle] @Perini, @Perfin, @vendedorID, @clienteID, @empresaID", periniParam, perfinParam, vendedorIDParam, clienteIDParam, empresaIDParam, procResultParam).ToList();
            // Safe to read only now, after materialization has closed the reader.
            procResult = (int)procResultParam.Value;
            return listResult;
        }

        /// <summary>
        /// Async variant with the same five inputs and caps. There is no output parameter, so the
        /// return code is dropped.
        /// </summary>
        public async Task<List<VentappSeguimientoRutaDetalle_Result>> GetVentappSeguimientoRutaDetalleAsync(DateTime? perini, DateTime? perfin, string? vendedorID, string? clienteID, string? empresaID)
        {
            var periniParam = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value,
            };
            var perfinParam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value,
            };
            var vendedorIDParam = new SqlParameter
            {
                ParameterName = "@vendedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedorID ?? (object)DBNull.Value,
                Size = 500,
            };
            var clienteIDParam = new SqlParameter
            {
                ParameterName = "@clienteID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = clienteID ?? (object)DBNull.Value,
                Size = 500,
            };
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = 300,
            };
            
            // Same EXEC without "@procResult ="; the awaited task yields the fully buffered rows.
            return await this.Set<VentappSeguimientoRutaDetalle_Result>().FromSqlRaw<VentappSeguimientoRutaDetalle_Result>(@"EXEC [dbo].[spVentappSeguimientoRutaDetalle] @Perini, @Perfin, @vendedorID, @clienteID, @empresaID", periniParam, perfinParam, vendedorIDParam, clienteIDParam, empresaIDParam).ToListAsync();
        }
        /// <summary>
        /// Overload without the out argument for spVentasComi; it passes every filter through
        /// unchanged and discards the return code.
        /// </summary>
        public List<VentasComi_Result> GetVentasComi(DateTime? perini, DateTime? perfin, string? tipodocs, string? fpagos, string? fpagosvend, string? vendedores, string? grupovendedorID, string? lineas, bool? excluir, string? areadatosID, int? metodo, string? empresaID)
        {
            var return_value = GetVentasComi(perini, perfin, tipodocs, fpagos, fpagosvend, vendedores, grupovendedorID, lineas, excluir, areadatosID, metodo, empresaID, out int procResult);
            return return_value;
        }

        /// <summary>
        /// Runs spVentasComi with twelve inputs: a date range, several string filters, a flag, a
        /// numeric choice and a company filter. It returns the rows and the procedure's return
        /// code.
        /// </summary>
        public List<VentasComi_Result> GetVentasComi(DateTime? perini, DateTime? perfin, string? tipodocs, string? fpagos, string? fpagosvend, string? vendedores, string? grupovendedorID, string? lineas, bool? excluir, string? areadatosID, int? metodo, string? empresaID, out int procResult)
        {
            // Date type drops the time of day from perini before it is sent.
            var periniParam = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value,
            };
            // perfin is sent as a date only, with no time of day.
            var perfinParam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value,
            };
            // tipodocs is declared nvarchar(max) (Size -1), so it is never truncated however long
            // the caller's string is.
            var tipodocsParam = new SqlParameter
            {
                ParameterName = "@tipodocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipodocs ?? (object)DBNull.Value,
                Size= -1,
            };
            // fpagos is unbounded in the same way, and null becomes SQL NULL.
            var fpagosParam = new SqlParameter
            {
                ParameterName = "@fpagos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = fpagos ?? (object)DBNull.Value,
                Size= -1,
            };
            // fpagosvend is also unbounded nvarchar(max).
            var fpagosvendParam = new SqlParameter
            {
                ParameterName = "@fpagosvend",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = fpagosvend ?? (object)DBNull.Value,
                Size= -1,
            };
            // The parameter is named @Vendedores, and that name matches the placeholder in the
            // EXEC text.
            var vendedoresParam = new SqlParameter
            {
                ParameterName = "@Vendedores",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedores ?? (object)DBNull.Value,
                Size= -1,
            };
            // grupovendedorID is the only tightly capped string here: a 10-character value reaches
            // the procedure as its first 8 characters.
            var grupovendedorIDParam = new SqlParameter
            {
                ParameterName = "@grupovendedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = grupovendedorID ?? (object)DBNull.Value,
                Size = 8,
            };
            // lineas is unbounded nvarchar(max).
            var lineasParam = new SqlParameter
            {
                ParameterName = "@lineas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = lineas ?? (object)DBNull.Value,
                Size= -1,
            };
            // Bit parameter: true is sent as 1, false as 0, and null as SQL NULL.
            var excluirParam = new SqlParameter
            {
                ParameterName = "@Excluir",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = excluir ?? (object)DBNull.Value,
            };
            // areadatosID is unbounded nvarchar(max), as in spUltCostoCompraPromedio.
            var areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size= -1,
            };
            // Integer input; a null metodo is sent as SQL NULL, so the procedure receives no value
            // for it.
            var metodoParam = new SqlParameter
            {
                ParameterName = "@Metodo",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Precision = 10,
                Scale = 0,
                Value= metodo ?? (object)DBNull.Value
            };
            // empresaID is unbounded nvarchar(max) for this procedure.
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size= -1,
            };
            // Receives the procedure's integer return code once all rows have been read.
            var procResultParam = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
            // Twelve positional placeholders must stay in the same order as the procedure's
            // parameters. Inserting or reordering one would silently shift every later value into
            // the wrong argument. ToList reads all rows so the output parameter can be filled.
            var listResult = this.Set<VentasComi_Result>().FromSqlRaw<VentasComi_Result>(@"EXEC @procResult = [dbo].[spVentasComi] @Perini, @Perfin, @tipodocs, @fpagos, @fpagosvend, @Vendedores, @grupovendedorID, @lineas, @Excluir, @areadatosID, @Metodo, @empresaID", periniParam, perfinParam, tipodocsParam, fpagosParam, fpagosvendParam, vendedoresParam, grupovendedorIDParam, lineasParam, excluirParam, areadatosIDParam, metodoParam, empresaIDParam, procResultParam).ToList();
            // Takes the return code from the output parameter after the rows are materialized and
            // hands it back through procResult.
            procResult = (int)procResultParam.Value;
            return listResult;
        }

        #endregion
    }
}
