/*
 * Runs the inventory rotation and balance stored procedures and turns their result sets into lists
 * of result entities. Every method builds typed SqlParameter objects, sends NULL for a missing
 * nullable or string argument, runs an EXEC through FromSqlRaw on the matching result set, and
 * reads it fully into a List. The synchronous methods with an out procResult also read the
 * procedure's integer return value through an output parameter. The overloads without it call them
 * and discard that value. The async variants never read a return value.
 */
using ERP.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Data.SqlClient;
using System.Data;
using ERP.Entities.Results;

namespace ERP.DAL.Core 
{
    public partial class ERPContext : DbContext, IERPContext
    {

        /// <summary>
        /// Sends seventeen filters to sp_RotacionInven and returns one RotacionInven_Result per
        /// row. A null argument becomes SQL NULL instead of a default such as false or an empty
        /// string, so the procedure can tell "not given" apart from a real value. The sizes
        /// declared below decide how many characters of each string argument reach the server.
        /// </summary>
        public async Task<List<RotacionInven_Result>> GetRotacionInvenAsync(System.DateTime? perini, System.DateTime? perfin, string articulos, bool? inactivos, string lineaID, string marcaID, string grupoID, string bodegaID, string proveedorID, bool? preciopos, string areadatosID, string empresaID, string listprecioID, bool? soloConMovimiento, bool? soloSinMovimiento, bool? valorizarACostoPromedio, bool? agruparBodegas)
        {
            // GetValueOrDefault turns a null perini into DateTime.MinValue, which the HasValue
            // check on the next lines replaces with DBNull. As a Date parameter, any time of day
            // is dropped and only the date part is sent.
            SqlParameter periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.Date,
                Value = perini.GetValueOrDefault()
            };
            // This check runs after the initializer, so a missing date ends up as NULL and never
            // as the DateTime.MinValue placeholder.
            if (!perini.HasValue)
                periniParameter.Value = DBNull.Value;
            SqlParameter perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.Date,
                Value = perfin.GetValueOrDefault()
            };
            if (!perfin.HasValue)
                perfinParameter.Value = DBNull.Value;
            // Size -1 declares nvarchar(max), so a long list in articulos goes through whole. The
            // ?? with an object cast lets a string and DBNull share one expression.
            SqlParameter articulosParameter = new SqlParameter
            {
                ParameterName = "@articulos",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Value = articulos ?? (object)DBNull.Value
            };
            // For bit flags, null first becomes false through GetValueOrDefault and is then
            // replaced by NULL. A caller passing false and one passing null therefore send
            // different values.
            SqlParameter inactivosParameter = new SqlParameter
            {
                ParameterName = "@inactivos",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.Bit,
                Value = inactivos.GetValueOrDefault()
            };
            if (!inactivos.HasValue)
                inactivosParameter.Value = DBNull.Value;
            // Size 7 limits the value SqlClient sends for an input parameter. A nine-character
            // lineaID such as "ABCDEFGHI" would reach the procedure as "ABCDEFG", so this size
            // must stay in step with the procedure's declaration.
            SqlParameter lineaIDParameter = new SqlParameter
            {
                ParameterName = "@lineaID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 7,
                Value = lineaID ?? (object)DBNull.Value
            };
            SqlParameter marcaIDParameter = new SqlParameter
            {
                ParameterName = "@marcaID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 8,
                Value = marcaID ?? (object)DBNull.Value
            };
            SqlParameter grupoIDParameter = new SqlParameter
            {
                ParameterName = "@grupoID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 8,
                Value = grupoID ?? (object)DBNull.Value
            };
            SqlParameter bodegaIDParameter = new SqlParameter
            {
                ParameterName = "@bodegaID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 6,
                Value = bodegaID ?? (object)DBNull.Value
            };
            // proveedorID is limited to 12 characters, and bodegaID above to 6. Longer identifiers
            // are cut to these lengths in the same way as lineaID.
            SqlParameter proveedorIDParameter = new SqlParameter
            {
                ParameterName = "@proveedorID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 12,
                Value = proveedorID ?? (object)DBNull.Value
            };
            SqlParameter preciopos1Parameter = new SqlParameter
            {
                ParameterName = "@preciopos",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.Bit,
                Value = preciopos.GetValueOrDefault()
            };
            if (!preciopos.HasValue)
                preciopos1Parameter.Value = DBNull.Value;
            // areadatosID, empresaID and listprecioID use nvarchar(max), so any length passes
            // unchanged.
            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Value = areadatosID ?? (object)DBNull.Value
            };
            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Value = empresaID ?? (object)DBNull.Value
            };
            SqlParameter listprecioIDParameter = new SqlParameter
            {
                ParameterName = "@listprecioID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Value = listprecioID ?? (object)DBNull.Value
            };
            // soloConMovimiento and soloSinMovimiento are sent separately. Any mix of true, false
            // and NULL, including both true, reaches the procedure as given, because nothing here
            // checks them against each other.
            SqlParameter soloConMovimientoParameter = new SqlParameter
            {
                ParameterName = "@soloConMovimiento",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.Bit,
                Value = soloConMovimiento.GetValueOrDefault()
            };
            if (!soloConMovimiento.HasValue)
                soloConMovimientoParameter.Value = DBNull.Value;
            SqlParameter soloSinMovimientoParameter = new SqlParameter
            {
                ParameterName = "@soloSinMovimiento",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.Bit,
                Value = soloSinMovimiento.GetValueOrDefault()
            };
            if (!soloSinMovimiento.HasValue)
                soloSinMovimientoParameter.Value = DBNull.Value;
            SqlParameter valorizarACostoPromedioParameter = new SqlParameter
            {
                ParameterName = "@ValorizarACostoPromedio",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.Bit,
                Value = valorizarACostoPromedio.GetValueOrDefault()
            };
            if (!valorizarACostoPromedio.HasValue)
                valorizarACostoPromedioParameter.Value = DBNull.Value;
            // The last flag follows the same null-to-NULL pattern. It is listed last in the EXEC
            // text below, so it binds to the procedure's seventeenth positional argument.
            SqlParameter agruparBodegasParameter = new SqlParameter
            {
                ParameterName = "@AgruparBodegas",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.Bit,
                Value = agruparBodegas.GetValueOrDefault()
            };
            if (!agruparBodegas.HasValue)
                agruparBodegasParameter.Value = DBNull.Value;
            // The EXEC passes its arguments by position, so their order in this string must match
            // the procedure's parameter order. Each @name must match a ParameterName above.
            // Set<RotacionInven_Result>() needs that type mapped in the model. The query is listed
            // at once because EF Core cannot add LINQ operators to a stored procedure call.
            return await this.Set<RotacionInven_Result>().FromSqlRaw("EXEC [dbo].[sp_RotacionInven] @Perini, @Perfin, @articulos, @inactivos, @lineaID, @marcaID, @grupoID, @bodegaID, @proveedorID, @preciopos, @areadatosID, @empresaID, @listprecioID, @soloConMovimiento, @soloSinMovimiento, @ValorizarACostoPromedio, @AgruparBodegas", periniParameter, perfinParameter, articulosParameter, inactivosParameter, lineaIDParameter, marcaIDParameter, grupoIDParameter, bodegaIDParameter, proveedorIDParameter, preciopos1Parameter, areadatosIDParameter, empresaIDParameter, listprecioIDParameter, soloConMovimientoParameter, soloSinMovimientoParameter, valorizarACostoPromedioParameter, agruparBodegasParameter).ToListAsync();
        }
        /// <summary>
        /// Convenience overload that runs the out-parameter version and throws away the procedure's
        /// return value.
        /// </summary>
        public List<SaldoCuenta_Result> GetSaldoCuenta(System.DateTime? fecha, string cuentaID, string areadatosID, string empresaID)
        {
            // Only there to receive the out value, which is then discarded.
            int procResult;
            return GetSaldoCuenta(fecha, cuentaID, areadatosID, empresaID, out procResult);
        }

        /// <summary>
        /// Calls sp_SaldoCuenta and also reports the integer it returns. Every string filter here
        /// is nvarchar(max), and a null argument becomes SQL NULL.
        /// </summary>
        public List<SaldoCuenta_Result> GetSaldoCuenta(System.DateTime? fecha, string cuentaID, string areadatosID, string empresaID, out int procResult)
        {
            SqlParameter fechaParameter = new SqlParameter
            {
                ParameterName = "@Fecha",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.Date,
                Value = fecha.GetValueOrDefault()
            };
            if (!fecha.HasValue)
                fechaParameter.Value = DBNull.Value;
            SqlParameter cuentaIDParameter = new SqlParameter
            {
                ParameterName = "@cuentaID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Value = cuentaID ?? (object)DBNull.Value
            };
            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Value = areadatosID ?? (object)DBNull.Value
            };
            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Value = empresaID ?? (object)DBNull.Value
            };
            // The output parameter receives the procedure's return value through the "EXEC
            // @procResult =" form below. It has no input value.
            SqlParameter procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int
            };

            // ToList reads the whole result set before the next line runs. SqlClient fills output
            // and return parameters only after every row has been read, so reading procResult
            // before materializing would not see the value.
            var result = this.Set<SaldoCuenta_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_SaldoCuenta] @Fecha, @cuentaID, @areadatosID, @empresaID", fechaParameter, cuentaIDParameter, areadatosIDParameter, empresaIDParameter, procResultParameter).ToList();
            // The cast expects an int. If the parameter still held DBNull at this point, the
            // unboxing cast would throw InvalidCastException instead of returning a number.
            procResult = (int)procResultParameter.Value;
            return result;
        }
        /// <summary>
        /// Async version of GetSaldoCuenta with the same parameters and the same null-to-NULL
        /// mapping. It declares no output parameter, so the procedure's return value is never read.
        /// </summary>
        public async Task<List<SaldoCuenta_Result>> GetSaldoCuentaAsync(System.DateTime? fecha, string cuentaID, string areadatosID, string empresaID)
        {
            SqlParameter fechaParameter = new SqlParameter
            {
                ParameterName = "@Fecha",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.Date,
                Value = fecha.GetValueOrDefault()
            };
            if (!fecha.HasValue)
                fechaParameter.Value = DBNull.Value;
            SqlParameter cuentaIDParameter = new SqlParameter
            {
                ParameterName = "@cuentaID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Value = cuentaID ?? (object)DBNull.Value
            };
            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Value = areadatosID ?? (object)DBNull.Value
            };
            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Value = empresaID ?? (object)DBNull.Value
            };

            // This EXEC has no "@procResult =" prefix, which matches the four parameters passed
            // here. Adding the prefix would also require adding an output parameter with that
            // name.
            return await this.Set<SaldoCuenta_Result>().FromSqlRaw("EXEC [dbo].[sp_SaldoCuenta] @Fecha, @cuentaID, @areadatosID, @empresaID", fechaParameter, cuentaIDParameter, areadatosIDParameter, empresaIDParameter).ToListAsync();
        }
        /// <summary>
        /// Convenience overload that forwards all seven filters and discards the return code of
        /// sp_SaldoCuentaTer.
        /// </summary>
        public List<SaldoCuentaTer_Result> GetSaldoCuentaTer(System.DateTime? fecha, string cuentaID, string terceroID, int? moramayora, bool? vercarterasuc, string areadatosID, string empresaID)
        {
            int procResult;
            return GetSaldoCuentaTer(fecha, cuentaID, terceroID, moramayora, vercarterasuc, areadatosID, empresaID, out procResult);
        }

        /// <summary>
        /// Calls sp_SaldoCuentaTer with a date, account, third party, an integer threshold, a bit
        /// flag and the two scope identifiers. It returns the rows and, through procResult, the
        /// procedure's return value.
        /// </summary>
        public List<SaldoCuentaTer_Result> GetSaldoCuentaTer(System.DateTime? fecha, string cuentaID, string terceroID, int? moramayora, bool? vercarterasuc, string areadatosID, string empresaID, out int procResult)
        {
            SqlParameter fechaParameter = new SqlParameter
            {
                ParameterName = "@Fecha",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.Date,
                Value = fecha.GetValueOrDefault()
            };
            if (!fecha.HasValue)
                fechaParameter.Value = DBNull.Value;
            // cuentaID is declared with a size of 4000 here, while GetSaldoCuenta uses -1 (max).
            // An account filter longer than 4000 characters would be cut only in this method and
            // its async twin.
            SqlParameter cuentaIDParameter = new SqlParameter
            {
                ParameterName = "@cuentaID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 4000,
                Value = cuentaID ?? (object)DBNull.Value
            };
            SqlParameter terceroIDParameter = new SqlParameter
            {
                ParameterName = "@terceroID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Value = terceroID ?? (object)DBNull.Value
            };
            // moramayora is a nullable int. Null is first sent as 0 through GetValueOrDefault and
            // then replaced by NULL, so passing 0 and passing null are not the same call.
            SqlParameter moramayoraParameter = new SqlParameter
            {
                ParameterName = "@moramayora",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.Int,
                Precision = 10,
                Scale = 0,
                Value = moramayora.GetValueOrDefault()
            };
            if (!moramayora.HasValue)
                moramayoraParameter.Value = DBNull.Value;
            // vercarterasuc follows the same bit pattern as the other flags: true becomes 1, false
            // becomes 0, and null becomes NULL.
            SqlParameter vercarterasucParameter = new SqlParameter
            {
                ParameterName = "@vercarterasuc",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.Bit,
                Value = vercarterasuc.GetValueOrDefault()
            };
            if (!vercarterasuc.HasValue)
                vercarterasucParameter.Value = DBNull.Value;
            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Value = areadatosID ?? (object)DBNull.Value
            };
            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Value = empresaID ?? (object)DBNull.Value
            };
            // Like the one in GetSaldoCuenta, this parameter only gets its value once the rows
            // have been read by ToList.
            SqlParameter procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int
            };
            
            // The eight parameters are matched to the SQL by name. The positional order in the
            // EXEC text is what binds them to the procedure's own parameter list.
            var result = this.Set<SaldoCuentaTer_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_SaldoCuentaTer] @Fecha, @cuentaID, @terceroID, @moramayora, @vercarterasuc, @areadatosID, @empresaID", fechaParameter, cuentaIDParameter, terceroIDParameter, moramayoraParameter, vercarterasucParameter, areadatosIDParameter, empresaIDParameter, procResultParameter).ToList();
            // Runs after ToList has consumed the reader, which is when the return value becomes
            // available.
            procResult = (int)procResultParameter.Value;
            return result;
        }
        /// <summary>
        /// Async counterpart without the return value. cuentaID keeps the same 4000-character size
        /// as the synchronous method, so both versions cut long input in the same way.
        /// </summary>
        public async Task<List<SaldoCuentaTer_Result>> GetSaldoCuentaTerAsync(System.DateTime? fecha, string cuentaID, string terceroID, int? moramayora, bool? vercarterasuc, string areadatosID, string empresaID)
        {
            SqlParameter fechaParameter = new SqlParameter
            {
                ParameterName = "@Fecha",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.Date,
                Value = fecha.GetValueOrDefault()
            };
            if (!fecha.HasValue)
                fechaParameter.Value = DBNull.Value;
            // This size must be kept equal to the one in the synchronous overload, or the two
            // methods would send different filters for the same input.
            SqlParameter cuentaIDParameter = new SqlParameter
            {
                ParameterName = "@cuentaID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 4000,
                Value = cuentaID ?? (object)DBNull.Value
            };
            SqlParameter terceroIDParameter = new SqlParameter
            {
                ParameterName = "@terceroID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Value = terceroID ?? (object)DBNull.Value
            };
            SqlParameter moramayoraParameter = new SqlParameter
            {
                ParameterName = "@moramayora",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.Int,
                Precision = 10,
                Scale = 0,
                Value = moramayora.GetValueOrDefault()
            };
            if (!moramayora.HasValue)
                moramayoraParameter.Value = DBNull.Value;
            SqlParameter vercarterasucParameter = new SqlParameter
            {
                ParameterName = "@vercarterasuc",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.Bit,
                Value = vercarterasuc.GetValueOrDefault()
            };
            if (!vercarterasuc.HasValue)
                vercarterasucParameter.Value = DBNull.Value;
            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Value = areadatosID ?? (object)DBNull.Value
            };
            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                Direction = System.Data.ParameterDirection.Input,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Value = empresaID ?? (object)DBNull.Value
            };

            // Awaited ToListAsync reads every row before returning. Without an output parameter
            // the return code is lost, so callers that need it must use the synchronous overload.
            return await this.Set<SaldoCuentaTer_Result>().FromSqlRaw("EXEC [dbo].[sp_SaldoCuentaTer] @Fecha, @cuentaID, @terceroID, @moramayora, @vercarterasuc, @areadatosID, @empresaID", fechaParameter, cuentaIDParameter, terceroIDParameter, moramayoraParameter, vercarterasucParameter, areadatosIDParameter, empresaIDParameter).ToListAsync();
        }
        /// <summary>
        /// Convenience overload for article balances. It passes period, historical flag, account,
        /// article, warehouse and classification filters unchanged to the overload that takes an
        /// out procResult.
        /// </summary>
        public List<SaldosArt_Result> GetSaldosArt(System.DateTime? perini, System.DateTime? perfin, bool? historico, string cuentas, string articulos, string bodegas, string lineaID, string grupoID, string marcaID, string tarivaID, string areadatosID, string empresaID)
        {
            int procResult;
            // The return code is received into a local and dropped, so callers of this overload
            // only get the rows.
            return GetSaldosArt(perini, perfin, historico, cuentas, articulos, bodegas, lineaID, grupoID, marcaID, tarivaID, areadatosID, empresaID, out procResult);
        }
    }
}
