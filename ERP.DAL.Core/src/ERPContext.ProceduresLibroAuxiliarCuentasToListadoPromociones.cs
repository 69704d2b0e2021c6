/*
 * Runs four stored procedures through EF Core's FromSqlRaw and loads their rows into keyless
 * result types. Each method builds one SqlParameter per argument and turns a null argument into
 * DBNull.Value, so the procedure receives SQL NULL. It then executes an EXEC statement that lists
 * the parameters in the procedure's own positional order. The synchronous overloads that take an
 * out int capture the procedure's RETURN value in an @procResult output parameter and read it
 * after the rows are loaded. The overloads without it forward to those and discard the code, while
 * the Async methods never request it. Nothing is shared between calls apart from the context
 * itself.
 */
using System;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using ERP.Entities;
using ERP.Entities.Results;
using ERP.Entities.Extensions;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using System.Data;
using System.Linq;


namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        /// Asynchronously runs spLibroAuxiliarCuentas with ten arguments, each of which may be null
        /// and then reaches the procedure as SQL NULL. No return code is requested for this
        /// procedure.
        /// </summary>
        public async Task<List<LibroAuxiliarCuentas_Result>> GetLibroAuxiliarCuentasAsync(DateTime? perini
                                                                                			, DateTime? perfin
                                                                                			, string terceroID
                                                                                			, string ctadesdeID
                                                                                			, string ctahastaID
                                                                                			, string tipoctasexte
                                                                                			, bool? periodoExcluirIds
                                                                                			, string areadatosID
                                                                                			, bool? consolidado
                                                                                			, string empresaID)
        {
            // SqlDbType.Date carries only the calendar date, so any time of day in perini or
            // perfin is dropped before the procedure sees it; for example, 14:30 on a given day
            // arrives as just that day.
            SqlParameter periniparam = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = (perini.HasValue) ? perini : System.DBNull.Value
            };
            SqlParameter perfinparam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = (perfin.HasValue) ? perfin : System.DBNull.Value
            };
            // For NVarChar inputs, Size is the most characters sent to the server, and a longer
            // string is cut. For example, a 25-character terceroID reaches the procedure as its
            // first 20 characters. Size -1, as on empresaID below, means nvarchar(max) with no
            // such limit.
            SqlParameter terceroIDparam = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = (terceroID == null) ? System.DBNull.Value : (object)terceroID,
                Size = 20
            };
            SqlParameter ctadesdeIDparam = new SqlParameter
            {
                ParameterName = "@ctadesdeID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = (ctadesdeID == null) ? System.DBNull.Value : (object)ctadesdeID,
                Size = 15
            };
            SqlParameter ctahastaIDparam = new SqlParameter
            {
                ParameterName = "@ctahastaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = (ctahastaID == null) ? System.DBNull.Value : (object)ctahastaID,
                Size = 15
            };
            SqlParameter tipoctasexteparam = new SqlParameter
            {
                ParameterName = "@tipoctasexte",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = (tipoctasexte == null) ? System.DBNull.Value : (object)tipoctasexte,
                Size = 200
            };
            // For Bit parameters, true is sent as 1 and false as 0. A null bool? stays SQL NULL
            // instead of collapsing to false.
            SqlParameter periodoExcluirIdsparam = new SqlParameter
            {
                ParameterName = "@periodoExcluirIds",
                SqlDbType = SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = (periodoExcluirIds.HasValue) ? periodoExcluirIds : System.DBNull.Value
            };
            SqlParameter areadatosIDparam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = (areadatosID == null) ? System.DBNull.Value : (object)areadatosID,
                Size = 100
            };
            SqlParameter consolidadoparam = new SqlParameter
            {
                ParameterName = "@consolidado",
                SqlDbType = SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = (consolidado.HasValue) ? consolidado : System.DBNull.Value
            };
            SqlParameter empresaIDparam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = (empresaID == null) ? System.DBNull.Value : (object)empresaID,
                Size = -1
            };

            // The EXEC text passes arguments by position, so their order in the string must match
            // the order in which the procedure declares them. The SqlParameter objects bind by
            // their names, so their order in the argument list does not matter. An EXEC query
            // cannot be composed, so ToListAsync must follow FromSqlRaw directly; adding Where or
            // OrderBy first would make EF Core try to wrap the EXEC in a subquery and fail.
            return await Set<LibroAuxiliarCuentas_Result>()
                      .FromSqlRaw("EXEC [dbo].[spLibroAuxiliarCuentas] @Perini, @Perfin, @terceroID, @ctadesdeID, @ctahastaID, @tipoctasexte, @periodoExcluirIds, @areadatosID, @consolidado, @empresaID"
                      , periniparam, perfinparam, terceroIDparam, ctadesdeIDparam, ctahastaIDparam, tipoctasexteparam, periodoExcluirIdsparam, areadatosIDparam, consolidadoparam, empresaIDparam)
                      .ToListAsync();
        }

        /// <summary>
        /// Convenience overload for callers that ignore the return code. It declares a local only
        /// to satisfy the out parameter and forwards every argument unchanged.
        /// </summary>
        public List<LiquidarTerceros_Result> GetLiquidarTerceros(string cuentas, DateTime? perfin, string ccostoID, string terceroID, string areadatosID, string empresaID)
		{
			int procResult;
			return GetLiquidarTerceros(cuentas, perfin, ccostoID, terceroID, areadatosID, empresaID, out procResult);
		}

		/// <summary>
		/// Runs spLiquidarTerceros synchronously and also hands back the procedure's RETURN value
		/// through procResult.
		/// </summary>
		public List<LiquidarTerceros_Result> GetLiquidarTerceros(string cuentas, DateTime? perfin, string ccostoID, string terceroID, string areadatosID, string empresaID, out int procResult)
		{
			var cuentasparam = new SqlParameter
			{
				ParameterName = "@cuentas",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (cuentas == null) ? System.DBNull.Value : (object)cuentas,
				Size = -1 
			};

			var perfinparam = new SqlParameter
			{
				ParameterName = "@Perfin",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = (perfin == null) ? System.DBNull.Value : (object)perfin
			};

			var ccostoIDparam = new SqlParameter
			{
				ParameterName = "@ccostoID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (ccostoID == null) ? System.DBNull.Value : (object)ccostoID,
				Size = 6
			};

			var terceroIDparam = new SqlParameter
			{
				ParameterName = "@terceroID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (terceroID == null) ? System.DBNull.Value : (object)terceroID,
				Size = 20 
			};

			var areadatosIDparam = new SqlParameter
			{
				ParameterName = "@areadatosID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (areadatosID == null) ? System.DBNull.Value : (object)areadatosID,
				Size = -1
			};

			var empresaIDparam = new SqlParameter
			{
				ParameterName = "@empresaID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (empresaID == null) ? System.DBNull.Value : (object)empresaID,
				Size = -1
			};

			// Output-only parameter that receives the integer the procedure returns. It is bound
			// by the "EXEC @procResult = ..." assignment in the command text, not by a ReturnValue
			// direction.
			var procResultparam = new SqlParameter
			{
				ParameterName = "@procResult",
				SqlDbType = System.Data.SqlDbType.Int,
				Direction = System.Data.ParameterDirection.Output
			};
			// ToList runs the command and reads every row before the next line executes. SqlClient
			// fills output parameters only once the result set has been consumed, so reading
			// procResultparam.Value any earlier would not yet see the return code.
			var result = Set<LiquidarTerceros_Result>()
				         .FromSqlRaw("EXEC @procResult = [dbo].[spLiquidarTerceros] @cuentas, @Perfin, @ccostoID, @terceroID, @areadatosID, @empresaID"
				         , cuentasparam, perfinparam, ccostoIDparam, terceroIDparam, areadatosIDparam, empresaIDparam, procResultparam).ToList();
			procResult = (int)procResultparam.Value;
			
			return result;
		}

		public async Task<List<LiquidarTerceros_Result>> GetLiquidarTercerosAsync(string cuentas, DateTime? perfin, string ccostoID, string terceroID, string areadatosID, string empresaID)
		{
			var cuentasparam = new SqlParameter
			{
				ParameterName = "@cuentas",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (cuentas == null) ? System.DBNull.Value : (object)cuentas,
				Size = -1
			};

			var perfinparam = new SqlParameter
			{
				ParameterName = "@Perfin",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = (perfin == null) ? System.DBNull.Value : (object)perfin
			};

			var ccostoIDparam = new SqlParameter
			{
				ParameterName = "@ccostoID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (ccostoID == null) ? System.DBNull.Value : (object)ccostoID,
				Size = 6
			};

			var terceroIDparam = new SqlParameter
			{
				ParameterName = "@terceroID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (terceroID == null) ? System.DBNull.Value : (object)terceroID,
				Size = 20 
			};

			var areadatosIDparam = new SqlParameter
			{
				ParameterName = "@areadatosID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (areadatosID == null) ? System.DBNull.Value : (object)areadatosID,
				Size = -1
			};

			var empresaIDparam = new SqlParameter
			{
				ParameterName = "@empresaID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (empresaID == null) ? System.DBNull.Value : (object)empresaID,
				Size = -1
			};

			// Materializes directly with ToListAsync, because an EXEC query cannot take further
			// LINQ operators.
			return await Set<LiquidarTerceros_Result>()
				         .FromSqlRaw("EXEC [dbo].[spLiquidarTerceros] @cuentas, @Perfin, @ccostoID, @terceroID, @areadatosID, @empresaID"
				         , cuentasparam, perfinparam, ccostoIDparam, terceroIDparam, areadatosIDparam, empresaIDparam)
				         .ToListAsync();
		}

		/// <summary>
		/// Discards the return code in the same way as GetLiquidarTerceros, forwarding to the
		/// overload with out procResult.
		/// </summary>
		public List<ListadoDevolucionesItart_Result> GetListadoDevolucionesItart(DateTime? fechaIni, DateTime? fechaFin, string articuloID, int? causalDevolID)
		{
			int procResult;
			return GetListadoDevolucionesItart(fechaIni, fechaFin, articuloID, causalDevolID, out procResult);
		}

		/// <summary>
		/// Runs spListadoDevolucionesItart with optional date bounds, an article ID of up to 50
		/// characters and an optional integer cause filter. The procedure's return code is exposed
		/// through procResult.
		/// </summary>
		public List<ListadoDevolucionesItart_Result> GetListadoDevolucionesItart(DateTime? fechaIni, DateTime? fechaFin, string articuloID, int? causalDevolID, out int procResult)
		{
			var fechaInIparam = new SqlParameter
			{
				ParameterName = "@FechaIni",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = (fechaIni == null) ? System.DBNull.Value : (object)fechaIni
			};

			var fechaFinparam = new SqlParameter
			{
				ParameterName = "@FechaFin",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = (fechaFin == null) ? System.DBNull.Value : (object)fechaFin
			};

			var articuloIDparam = new SqlParameter
			{
				ParameterName = "@ArticuloID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (articuloID == null) ? System.DBNull.Value : (object)articuloID,
				Size = 50
			};

			// A causalDevolID without a value is sent as SQL NULL, not 0. An int? is never coerced
			// to a number here.
			var causalDevolIDparam = new SqlParameter
			{
				ParameterName = "@CausalDevolID",
				SqlDbType = System.Data.SqlDbType.Int,
				Direction = System.Data.ParameterDirection.Input,
				Value = (causalDevolID == null) ? System.DBNull.Value : (object)causalDevolID,
				Precision = 10, 
				Scale = 0 
			};

			var procResultparam = new SqlParameter
			{
				ParameterName = "@procResult",
				SqlDbType = System.Data.SqlDbType.Int,
				Direction = System.Data.ParameterDirection.Output
			};
			// As in GetLiquidarTerceros, ToList consumes all rows first, so the output parameter
			// holds the return code when the next line reads it.
			var result = Set<ListadoDevolucionesItart_Result>()
				         .FromSqlRaw("EXEC @procResult = [dbo].[spListadoDevolucionesItart] @FechaIni, @FechaFin, @ArticuloID, @CausalDevolID"
				         , fechaInIparam, fechaFinparam, articuloIDparam, causalDevolIDparam, procResultparam).ToList();
			procResult = (int)procResultparam.Value;
			
			return result;
		}

		/// <summary>
		/// Async counterpart without the return code. Parameter names, types and sizes repeat those
		/// of the synchronous version, so any change to the procedure's signature must be mirrored
		/// in both.
		/// </summary>
		public async Task<List<ListadoDevolucionesItart_Result>> GetListadoDevolucionesItartAsync(DateTime? fechaIni, DateTime? fechaFin, string articuloID, int? causalDevolID)
		{
			var fechaInIparam = new SqlParameter
			{
				ParameterName = "@FechaIni",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = (fechaIni == null) ? System.DBNull.Value : (object)fechaIni
			};

			var fechaFinparam = new SqlParameter
			{
				ParameterName = "@FechaFin",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = (fechaFin == null) ? System.DBNull.Value : (object)fechaFin
			};

			var articuloIDparam = new SqlParameter
			{
				ParameterName = "@ArticuloID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (articuloID == null) ? System.DBNull.Value : (object)articuloID,
				Size = 50
			};

			var causalDevolIDparam = new SqlParameter
			{
				ParameterName = "@CausalDevolID",
				SqlDbType = System.Data.SqlDbType.Int,
				Direction = System.Data.ParameterDirection.Input,
				Value = (causalDevolID == null) ? System.DBNull.Value : (object)causalDevolID,
				Precision = 10, 
				Scale = 0 
			};

			return await Set<ListadoDevolucionesItart_Result>()
				         .FromSqlRaw("EXEC [dbo].[spListadoDevolucionesItart] @FechaIni, @FechaFin, @ArticuloID, @CausalDevolID"
				         , fechaInIparam, fechaFinparam, articuloIDparam, causalDevolIDparam)
				         .ToListAsync();
		}

		/// <summary>
		/// Overload that discards the return code for the promotions listing, forwarding all twelve
		/// arguments.
		/// </summary>
		public List<ListadoPromociones_Result> GetListadoPromociones(DateTime? perini, DateTime? perfin, string clienteID, string vendedorID, string articuloID, string proveedorID, string marcaID, string lineaID, string grupoID, int? agrupa, string areadatosID, string empresaID)
		{
			int procResult;
			return GetListadoPromociones(perini, perfin, clienteID, vendedorID, articuloID, proveedorID, marcaID, lineaID, grupoID, agrupa, areadatosID, empresaID, out procResult);
		}

		/// <summary>
		/// Runs spListadoPromociones with two dates, seven ID filters, the agrupa integer,
		/// areadatosID and empresaID, and returns the rows plus the procedure's return code.
		/// </summary>
		public List<ListadoPromociones_Result> GetListadoPromociones(DateTime? perini, DateTime? perfin, string clienteID, string vendedorID, string articuloID, string proveedorID, string marcaID, string lineaID, string grupoID, int? agrupa, string areadatosID, string empresaID, out int procResult)
		{
			var periniparam = new SqlParameter
			{
				ParameterName = "@perini",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = (perini == null) ? System.DBNull.Value : (object)perini
			};

			var perfinparam = new SqlParameter
			{
				ParameterName = "@Perfin",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = (perfin == null) ? System.DBNull.Value : (object)perfin
			};

			// Character limits differ per filter: 12 for clienteID, vendedorID and proveedorID, 35
			// for articuloID, 8 for marcaID and grupoID, and 7 for lineaID. A longer value is
			// truncated to its limit when sent.
			var clienteIDparam = new SqlParameter
			{
				ParameterName = "@clienteID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (clienteID == null) ? System.DBNull.Value : (object)clienteID,
				Size = 12
			};

			var vendedorIDparam = new SqlParameter
			{
				ParameterName = "@vendedorID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (vendedorID == null) ? System.DBNull.Value : (object)vendedorID,
				Size = 12
			};

			var articuloIDparam = new SqlParameter
			{
				ParameterName = "@articuloID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (articuloID == null) ? System.DBNull.Value : (object)articuloID,
				Size = 35
			};

			var proveedorIDparam = new SqlParameter
			{
				ParameterName = "@proveedorID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (proveedorID == null) ? System.DBNull.Value : (object)proveedorID,
				Size = 12
			};

			var marcaIDparam = new SqlParameter
			{
				ParameterName = "@marcaID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (marcaID == null) ? System.DBNull.Value : (object)marcaID,
				Size = 8
			};

			var lineaIDparam = new SqlParameter
			{
				ParameterName = "@lineaID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (lineaID == null) ? System.DBNull.Value : (object)lineaID,
				Size = 7
			};

			var grupoIDparam = new SqlParameter
			{
				ParameterName = "@grupoID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (grupoID == null) ? System.DBNull.Value : (object)grupoID,
				Size = 8
			};

			// agrupa is passed through as given, and a null value is sent as SQL NULL.
			var agrupaparam = new SqlParameter
			{
				ParameterName = "@Agrupa",
				SqlDbType = System.Data.SqlDbType.Int,
				Direction = System.Data.ParameterDirection.Input,
				Value = (agrupa == null) ? System.DBNull.Value : (object)agrupa,
				Precision = 10, 
				Scale = 0 
			};

			var areadatosIDparam = new SqlParameter
			{
				ParameterName = "@areadatosID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (areadatosID == null) ? System.DBNull.Value : (object)areadatosID,
				Size = -1
			};

			var empresaIDparam = new SqlParameter
			{
				ParameterName = "@empresaID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = (empresaID == null) ? System.DBNull.Value : (object)empresaID,
				Size = -1
			};

			var procResultparam = new SqlParameter
			{
				ParameterName = "@procResult",
				SqlDbType = System.Data.SqlDbType.Int,
				Direction = System.Data.ParameterDirection.Output
			};
			// The twelve placeholders after the procedure name follow its positional order.
			// procResultparam is supplied too, but it appears only on the left of the EXEC
			// assignment, so it takes no argument slot.
			var result = Set<ListadoPromociones_Result>()
				         .FromSqlRaw("EXEC @procResult = [dbo].[spListadoPromociones] @perini, @Perfin, @clienteID, @vendedorID, @articuloID, @proveedorID, @marcaID, @lineaID, @grupoID, @Agrupa, @areadatosID, @empresaID"
				         , periniparam, perfinparam, clienteIDparam, vendedorIDparam, articuloIDparam, proveedorIDparam, marcaIDparam, lineaIDparam, grupoIDparam, agrupaparam, areadatosIDparam, empresaIDparam, procResultparam).ToList();
			// Read only after ToList has consumed the rows, as in the other overloads that return
			// a code.
			procResult = (int)procResultparam.Value;
			
			return result;
		}
    }
}
