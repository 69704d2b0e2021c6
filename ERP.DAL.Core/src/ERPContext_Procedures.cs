/*
 * Wraps four stored procedures behind typed methods on the ERPContext partial class. Each method
 * turns its nullable .NET arguments into SqlParameter objects, and a missing value becomes
 * DBNull.Value. It then runs an EXEC statement through FromSqlRaw on the context set of the
 * matching result type and materialises the rows into a List. The synchronous overloads that take
 * an out int bind one extra output parameter to the procedure's return value and read it only
 * after the rows are listed; their shorter twins pass out _ and discard it. The async methods
 * build the same inputs but capture no return code.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System;
using System.Threading.Tasks;
using System.Data.SqlTypes;
using Microsoft.EntityFrameworkCore;
using Microsoft.Data.SqlClient;

namespace ERP.DAL.Core
{
    /// <summary>
    /// Payload for the ERPContext class. This file should contain primarily functions that wrap procedures with named parameters to make them more easy to consume
    /// </summary>
    public partial class ERPContext
    {
        /// <summary>
        /// Runs spInfoVentasLantarix for a date period and optional brand, seller and company
        /// filters. Each null argument is sent as SQL NULL. No return code is captured, and the
        /// rows are materialised before the task completes.
        /// </summary>
        public async Task<List<ERP.Entities.Results.InfoVentasLantarix_Result>> GetInfoVentasLantarixAsync(DateTime? perini, DateTime? perfin, string marcaID, string vendeID, string empresaID)
        {
            // SqlDbType.Date sends only the calendar part of the DateTime, so a value carrying a
            // time of day reaches the procedure as that day with no time. The (object) cast boxes
            // the underlying DateTime so both branches of the conditional share a type with
            // DBNull.Value.
            SqlParameter perini_Param = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perini.HasValue ? (object) perini : DBNull.Value
            };
            // The end of the period goes as a bare date too, so whether rows on that day are
            // included depends on how the procedure compares, not on any time passed here.
            SqlParameter perfin_Param = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perfin.HasValue ? (object) perfin : DBNull.Value
            };
            // Size -1 declares the parameter as nvarchar(max), so a string of any length is sent
            // whole. The null-coalescing form maps a null reference to SQL NULL; an empty string
            // is sent as an empty string, not NULL.
            SqlParameter marcaID_Param = new SqlParameter
            {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = ParameterDirection.Input,
                Value = (object) marcaID ?? DBNull.Value
            };
            // Same nvarchar(max) and null handling as marcaID: null becomes SQL NULL and the text
            // is never truncated on the client side.
            SqlParameter vendeID_Param = new SqlParameter
            {
                ParameterName = "@vendeID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = ParameterDirection.Input,
                Value = (object) vendeID ?? DBNull.Value
            };
            // Company filter, sent as nvarchar(max) with null mapped to SQL NULL like the other
            // string filters.
            SqlParameter empresaID_Param = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = ParameterDirection.Input,
                Value = (object) empresaID ?? DBNull.Value
            };


            // The placeholders in the EXEC text are positional for the procedure but are bound to
            // these SqlParameter objects by name, so the order in the string must follow the
            // procedure's declared parameter order. Set<T> requires the result type to be part of
            // the model, and ToListAsync reads every row before the task completes.
            return await this.Set<ERP.Entities.Results.InfoVentasLantarix_Result>()
                .FromSqlRaw("EXEC [dbo].[spInfoVentasLantarix] @Perini, @Perfin, @marcaID, @vendeID, @empresaID", perini_Param, perfin_Param, marcaID_Param, vendeID_Param, empresaID_Param)
                .ToListAsync();
        }

        /// <summary>
        /// Convenience overload for callers that do not need the return code; it forwards to the
        /// out overload and throws the value away with out _, so both share one code path.
        /// </summary>
        public List<ERP.Entities.Results.InfPromociones_Result> GetInfPromociones(bool? soloActivas, string empresaID)
        {
            return GetInfPromociones(soloActivas, empresaID, out _);
        }

        /// <summary>
        /// Runs spInfPromociones synchronously and also reports its integer return value through
        /// procResult. The rows are read in full before procResult is assigned, because the output
        /// value is only filled in once the result reader has been consumed.
        /// </summary>
        public List<ERP.Entities.Results.InfPromociones_Result> GetInfPromociones(bool? soloActivas, string empresaID, out int procResult)
        {
            // The conditional mixes a bool and DBNull.Value, so the bool ends up boxed as an
            // object; the result is the same as the (object) cast used in the async twin. A null
            // soloActivas sends SQL NULL rather than false.
            SqlParameter soloActivas_Param = new SqlParameter
            {
                ParameterName = "@SoloActivas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = soloActivas.HasValue ? (bool)soloActivas : DBNull.Value
            };
            // Nullable company filter, nvarchar(max); null maps to SQL NULL and an empty string is
            // passed through as empty.
            SqlParameter empresaID_Param = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = ParameterDirection.Input,
                Value = (object) empresaID ?? DBNull.Value
            };

            // No Value is assigned here because the server fills it. The parameter is tied to the
            // return value by the EXEC @procResult = form in the command text, not by its
            // Direction alone.
            var procResult_Param = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Output
            };

            // ToList executes the command synchronously and enumerates all rows; this must happen
            // before procResult_Param.Value is read, otherwise the output value would not yet be
            // available.
            var _result = this.Set<ERP.Entities.Results.InfPromociones_Result>()
                .FromSqlRaw("EXEC @procResult = [dbo].[spInfPromociones] @SoloActivas, @empresaID", soloActivas_Param, empresaID_Param, procResult_Param)
                .ToList();
            // Unboxes the return code into an int. The cast needs an int in Value; a DBNull there
            // would make it throw an InvalidCastException instead of returning the rows.
            procResult = (int)procResult_Param.Value;
            return _result;
        }

        /// <summary>
        /// Async form of spInfPromociones with the same inputs as the synchronous overloads but
        /// without the output parameter, so its return code cannot be observed by callers.
        /// </summary>
        public async Task<List<ERP.Entities.Results.InfPromociones_Result>> GetInfPromocionesAsync(bool? soloActivas, string empresaID)
        {
            // Uses the explicit (object) cast; the bool value sent is the same as in the
            // synchronous version, and null still becomes SQL NULL.
            SqlParameter soloActivas_Param = new SqlParameter
            {
                ParameterName = "@SoloActivas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = soloActivas.HasValue ? (object) soloActivas : DBNull.Value
            };
            SqlParameter empresaID_Param = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = ParameterDirection.Input,
                Value = (object) empresaID ?? DBNull.Value
            };


            // The command text here has no @procResult assignment, matching the two parameters
            // passed; adding one would also require passing an output SqlParameter.
            return await this.Set<ERP.Entities.Results.InfPromociones_Result>()
                .FromSqlRaw("EXEC [dbo].[spInfPromociones] @SoloActivas, @empresaID", soloActivas_Param, empresaID_Param)
                .ToListAsync();
        }

        /// <summary>
        /// Overload without the return code for the sixteen-argument detail query; forwards every
        /// argument in the same order and discards procResult.
        /// </summary>
        public List<ERP.Entities.Results.InfRiesgoDet_Result> GetInfRiesgoDet(DateTime? perini, DateTime? perfin, string cuentas, DateTime? per1, DateTime? per2, DateTime? fechaedad, bool? vencida, bool? nvencida, int? diasp, int? diash, int? riesgoID, int? milaje, bool? incluirCodeudor, string areadatosID, string empresaID)
        {
            return GetInfRiesgoDet(perini, perfin, cuentas, per1, per2, fechaedad, vencida, nvencida, diasp, diash, riesgoID, milaje, incluirCodeudor, areadatosID, empresaID, out _);
        }

        /// <summary>
        /// Runs spInfRiesgoDet synchronously with fifteen nullable inputs plus an output parameter
        /// for the return value. Every argument is optional on the .NET side and null is sent as
        /// SQL NULL; what NULL means for each filter is decided by the procedure.
        /// </summary>
        public List<ERP.Entities.Results.InfRiesgoDet_Result> GetInfRiesgoDet(DateTime? perini, DateTime? perfin, string cuentas, DateTime? per1, DateTime? per2, DateTime? fechaedad, bool? vencida, bool? nvencida, int? diasp, int? diash, int? riesgoID, int? milaje, bool? incluirCodeudor, string areadatosID, string empresaID, out int procResult)
        {
            // First of six Date parameters in this method; like the others, it sends only the date
            // part of its argument.
            SqlParameter perini_Param = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perini.HasValue ? (object) perini : DBNull.Value
            };
            SqlParameter perfin_Param = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perfin.HasValue ? (object) perfin : DBNull.Value
            };
            // The accounts filter is a single nvarchar(max) string, so whatever list format the
            // procedure expects must already be encoded in this text by the caller.
            SqlParameter cuentas_Param = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = ParameterDirection.Input,
                Value = (object) cuentas ?? DBNull.Value
            };
            SqlParameter per1_Param = new SqlParameter
            {
                ParameterName = "@Per1",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = per1.HasValue ? (object) per1 : DBNull.Value
            };
            SqlParameter per2_Param = new SqlParameter
            {
                ParameterName = "@Per2",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = per2.HasValue ? (object) per2 : DBNull.Value
            };
            SqlParameter fechaedad_Param = new SqlParameter
            {
                ParameterName = "@fechaedad",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = fechaedad.HasValue ? (object) fechaedad : DBNull.Value
            };
            // Bit flags are sent as true or false, and a null bool? becomes SQL NULL rather than
            // being treated as false.
            SqlParameter vencida_Param = new SqlParameter
            {
                ParameterName = "@vencida",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = vencida.HasValue ? (bool)vencida : DBNull.Value
            };
            SqlParameter nvencida_Param = new SqlParameter
            {
                ParameterName = "@nvencida",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = nvencida.HasValue ? (bool)nvencida : DBNull.Value
            };
            // A null diasp becomes SQL NULL instead of zero, so zero and absent stay
            // distinguishable for the procedure.
            SqlParameter diasp_Param = new SqlParameter
            {
                ParameterName = "@diasp",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = diasp.HasValue ? (int)diasp : DBNull.Value
            };
            // Precision 10 and scale 0 describe a whole number of up to ten digits, which covers
            // the int range up to 2,147,483,647. The same pair is set on each of the four int
            // parameters in this method.
            diasp_Param.Precision = 10;
            diasp_Param.Scale = 0;
            SqlParameter diash_Param = new SqlParameter
            {
                ParameterName = "@diash",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = diash.HasValue ? (int)diash : DBNull.Value
            };
            diash_Param.Precision = 10;
            diash_Param.Scale = 0;
            // Nullable int filter; a null riesgoID goes as SQL NULL and any int value is passed
            // unchanged.
            SqlParameter riesgoID_Param = new SqlParameter
            {
                ParameterName = "@riesgoID",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = riesgoID.HasValue ? (int)riesgoID : DBNull.Value
            };
            riesgoID_Param.Precision = 10;
            riesgoID_Param.Scale = 0;
            SqlParameter milaje_Param = new SqlParameter
            {
                ParameterName = "@milaje",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = milaje.HasValue ? (int)milaje : DBNull.Value
            };
            milaje_Param.Precision = 10;
            milaje_Param.Scale = 0;
            // The parameter name uses a capital I, matching the placeholder @IncluirCodeudor in
            // the command text exactly so the two line up.
            SqlParameter incluirCodeudor_Param = new SqlParameter
            {
                ParameterName = "@IncluirCodeudor",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = incluirCodeudor.HasValue ? (bool)incluirCodeudor : DBNull.Value
            };
            // Nullable nvarchar(max) filter; null maps to SQL NULL.
            SqlParameter areadatosID_Param = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = ParameterDirection.Input,
                Value = (object) areadatosID ?? DBNull.Value
            };
            SqlParameter empresaID_Param = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = ParameterDirection.Input,
                Value = (object) empresaID ?? DBNull.Value
            };

            // Output slot filled by the server with the value returned by spInfRiesgoDet through
            // the EXEC @procResult = form.
            var procResult_Param = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Output
            };

            // Sixteen parameters are passed: fifteen inputs in the procedure's positional order,
            // then the output. Reordering the placeholders in the EXEC text without matching the
            // procedure's signature would feed values into the wrong procedure parameters.
            var _result = this.Set<ERP.Entities.Results.InfRiesgoDet_Result>()
                .FromSqlRaw("EXEC @procResult = [dbo].[spInfRiesgoDet] @Perini, @Perfin, @cuentas, @Per1, @Per2, @fechaedad, @vencida, @nvencida, @diasp, @diash, @riesgoID, @milaje, @IncluirCodeudor, @areadatosID, @empresaID", perini_Param, perfin_Param, cuentas_Param, per1_Param, per2_Param, fechaedad_Param, vencida_Param, nvencida_Param, diasp_Param, diash_Param, riesgoID_Param, milaje_Param, incluirCodeudor_Param, areadatosID_Param, empresaID_Param, procResult_Param)
                .ToList();
            // Read only after ToList has consumed all rows, and unboxed to int, which throws if
            // the server left the value as DBNull.
            procResult = (int)procResult_Param.Value;
            return _result;
        }

        /// <summary>
        /// Async variant of spInfRiesgoDet with the same fifteen inputs; it omits the return-code
        /// output, so callers needing that value must use the synchronous overload.
        /// </summary>
        public async Task<List<ERP.Entities.Results.InfRiesgoDet_Result>> GetInfRiesgoDetAsync(DateTime? perini, DateTime? perfin, string cuentas, DateTime? per1, DateTime? per2, DateTime? fechaedad, bool? vencida, bool? nvencida, int? diasp, int? diash, int? riesgoID, int? milaje, bool? incluirCodeudor, string areadatosID, string empresaID)
        {
            // Same Date mapping as the synchronous method: only the calendar part is sent, and
            // null becomes SQL NULL.
            SqlParameter perini_Param = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perini.HasValue ? (object) perini : DBNull.Value
            };
            SqlParameter perfin_Param = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perfin.HasValue ? (object) perfin : DBNull.Value
            };
            SqlParameter cuentas_Param = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = ParameterDirection.Input,
                Value = (object) cuentas ?? DBNull.Value
            };
            SqlParameter per1_Param = new SqlParameter
            {
                ParameterName = "@Per1",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = per1.HasValue ? (object) per1 : DBNull.Value
            };
            SqlParameter per2_Param = new SqlParameter
            {
                ParameterName = "@Per2",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = per2.HasValue ? (object) per2 : DBNull.Value
            };
            SqlParameter fechaedad_Param = new SqlParameter
            {
                ParameterName = "@fechaedad",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = fechaedad.HasValue ? (object) fechaedad : DBNull.Value
            };
            // Uses the (object) cast where the synchronous version casts to bool; both send the
            // same bit value or SQL NULL.
            SqlParameter vencida_Param = new SqlParameter
            {
                ParameterName = "@vencida",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = vencida.HasValue ? (object) vencida : DBNull.Value
            };
            SqlParameter nvencida_Param = new SqlParameter
            {
                ParameterName = "@nvencida",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = nvencida.HasValue ? (object) nvencida : DBNull.Value
            };
            // Here Precision and Scale are set inside the initializer instead of after
            // construction, giving the same ten-digit, zero-scale description as in the
            // synchronous method.
            SqlParameter diasp_Param = new SqlParameter
            {
                ParameterName = "@diasp",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = diasp.HasValue ? (object) diasp : DBNull.Value,
                Precision = 10,
                Scale = 0
            };
            SqlParameter diash_Param = new SqlParameter
            {
                ParameterName = "@diash",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = diash.HasValue ? (object) diash : DBNull.Value,
                Precision = 10,
                Scale = 0
            };
            SqlParameter riesgoID_Param = new SqlParameter
            {
                ParameterName = "@riesgoID",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = riesgoID.HasValue ? (object) riesgoID : DBNull.Value,
                Precision = 10,
                Scale = 0
            };
            SqlParameter milaje_Param = new SqlParameter
            {
                ParameterName = "@milaje",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = milaje.HasValue ? (object) milaje : DBNull.Value,
                Precision = 10,
                Scale = 0
            };
            // Nullable bit; null is sent as SQL NULL, otherwise true or false.
            SqlParameter incluirCodeudor_Param = new SqlParameter
            {
                ParameterName = "@IncluirCodeudor",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = incluirCodeudor.HasValue ? (object) incluirCodeudor : DBNull.Value
            };
            SqlParameter areadatosID_Param = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = ParameterDirection.Input,
                Value = (object) areadatosID ?? DBNull.Value
            };
            SqlParameter empresaID_Param = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = ParameterDirection.Input,
                Value = (object) empresaID ?? DBNull.Value
            };


            // The EXEC text matches the synchronous one minus the @procResult assignment, and the
            // fifteen parameters are passed in the same order as that overload.
            return await this.Set<ERP.Entities.Results.InfRiesgoDet_Result>()
                .FromSqlRaw("EXEC [dbo].[spInfRiesgoDet] @Perini, @Perfin, @cuentas, @Per1, @Per2, @fechaedad, @vencida, @nvencida, @diasp, @diash, @riesgoID, @milaje, @IncluirCodeudor, @areadatosID, @empresaID", perini_Param, perfin_Param, cuentas_Param, per1_Param, per2_Param, fechaedad_Param, vencida_Param, nvencida_Param, diasp_Param, diash_Param, riesgoID_Param, milaje_Param, incluirCodeudor_Param, areadatosID_Param, empresaID_Param)
                .ToListAsync();
        }

        /// <summary>
        /// Overload without the return code for spInfTrasladosBodega; forwards all ten filters and
        /// discards procResult through out _.
        /// </summary>
        public List<ERP.Entities.Results.InfTrasladosBodega_Result> GetInfTrasladosBodega(DateTime? perini, DateTime? perfin, string articuloID, string tipodocID, string bodegaID, string lineaID, string grupoID, string marcaID, string areadatosID, string empresaID)
        {
            // Delegates to the out overload so both share one parameter-building path.
            return GetInfTrasladosBodega(perini, perfin, articuloID, tipodocID, bodegaID, lineaID, grupoID, marcaID, areadatosID, empresaID, out _);
        }

        /// <summary>
        /// Runs spInfTrasladosBodega synchronously with two dates and eight string filters, several
        /// of them with fixed lengths, and reports the return value through procResult.
        /// </summary>
        public List<ERP.Entities.Results.InfTrasladosBodega_Result> GetInfTrasladosBodega(DateTime? perini, DateTime? perfin, string articuloID, string tipodocID, string bodegaID, string lineaID, string grupoID, string marcaID, string areadatosID, string empresaID, out int procResult)
        {
            // Period start as a Date parameter; the time of day is dropped and null becomes SQL
            // NULL.
            SqlParameter perini_Param = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perini.HasValue ? (object) perini : DBNull.Value
            };
            SqlParameter perfin_Param = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perfin.HasValue ? (object) perfin : DBNull.Value
            };
            // With an explicit Size of 35, SqlClient sends at most 35 characters. For example, a
            // 40-character articuloID reaches the procedure as its first 35 characters, with no
            // error raised on the client.
            SqlParameter articuloID_Param = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 35,
                Direction = ParameterDirection.Input,
                Value = (object) articuloID ?? DBNull.Value
            };
            // Unlike the code filters around it, the document type filter is nvarchar(max) and is
            // never shortened before sending.
            SqlParameter tipodocID_Param = new SqlParameter
            {
                ParameterName = "@tipodocID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = ParameterDirection.Input,
                Value = (object) tipodocID ?? DBNull.Value
            };
            // Capped at 8 characters; a longer bodegaID is cut to its first 8 before sending, so
            // it may match a different code or none.
            SqlParameter bodegaID_Param = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 8,
                Direction = ParameterDirection.Input,
                Value = (object) bodegaID ?? DBNull.Value
            };
            // Capped at 7 characters, one shorter than the bodega and group codes, so an
            // 8-character lineaID would lose its last character.
            SqlParameter lineaID_Param = new SqlParameter
            {
                ParameterName = "@lineaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 7,
                Direction = ParameterDirection.Input,
                Value = (object) lineaID ?? DBNull.Value
            };
            // Capped at 8 characters like bodegaID; longer values are shortened on the client
            // before the procedure sees them.
            SqlParameter grupoID_Param = new SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 8,
                Direction = ParameterDirection.Input,
                Value = (object) grupoID ?? DBNull.Value
            };
            // Here marcaID is capped at 8 characters, while spInfoVentasLantarix receives it as
            // nvarchar(max).
            SqlParameter marcaID_Param = new SqlParameter
            {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = 8,
                Direction = ParameterDirection.Input,
                Value = (object) marcaID ?? DBNull.Value
            };
            // Nvarchar(max) filter; null maps to SQL NULL.
            SqlParameter areadatosID_Param = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = ParameterDirection.Input,
                Value = (object) areadatosID ?? DBNull.Value
            };
            // Company filter as nvarchar(max), null sent as SQL NULL, as in every other method of
            // the class.
            SqlParameter empresaID_Param = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = ParameterDirection.Input,
                Value = (object) empresaID ?? DBNull.Value
            };

            // Output slot for the procedure's return value; the server fills it and the code reads
            // it after the rows are listed.
            var procResult_Param = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Output
            };

            // Eleven parameters: ten inputs in the procedure's positional order followed by the
            // output bound through EXEC @procResult =. ToList runs the query synchronously and
            // reads all rows first.
            var _result = this.Set<ERP.Entities.Results.InfTrasladosBodega_Result>()
                .FromSqlRaw("EXEC @procResult = [dbo].[spInfTrasladosBodega] @Perini, @Perfin, @articuloID, @tipodocID, @bodegaID, @lineaID, @grupoID, @marcaID, @areadatosID, @empresaID", perini_Param, perfin_Param, articuloID_Param, tipodocID_Param, bodegaID_Param, lineaID_Param, grupoID_Param, marcaID_Param, areadatosID_Param, empresaID_Param, procResult_Param)
                .ToList();
            // The cast to int requires the server to have filled the output; it is read only here,
            // after the result set has been fully consumed.
            procResult = (int)procResult_Param.Value;
            return _result;
        }

    }
}
