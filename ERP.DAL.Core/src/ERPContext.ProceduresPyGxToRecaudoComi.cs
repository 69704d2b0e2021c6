/*
 * Runs the stored procedure spPyGx through Entity Framework Core and maps its result set onto
 * PyGx_Result rows, and exposes a shorter GetRecaudoComi overload. GetPyGx and GetPyGxAsync build
 * the same twenty typed SqlParameter inputs, turning each null argument into SQL NULL, and pass
 * them to FromSqlRaw. Only the synchronous GetPyGx also captures the procedure's integer return
 * code, through an output parameter it reads after the rows are fully loaded. GetRecaudoComi
 * forwards its nineteen arguments to the overload that takes an out int and throws the code away.
 */
using Microsoft.EntityFrameworkCore;
using ERP.Entities;
using ERP.Entities.Results;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.DAL.Core
{
    #region Context

    public partial class ERPContext : DbContext, IERPContext
    {
        #region "Stored Procedures"
        /// <summary>
        /// Returns the materialized rows of spPyGx and, through procResult, the integer the
        /// procedure returns. The twenty inputs are sent in the fixed order of the EXEC text. A
        /// null argument reaches the procedure as NULL, so any default it applies to NULL decides
        /// the behaviour, not this method.
        /// </summary>
        public List<PyGx_Result> GetPyGx(DateTime? perini, DateTime? perini2, DateTime? perfin, DateTime? perfin2, string modo, bool? parcial1, bool? parcial2, bool? porCCo, string ccostos, string titulo, bool? comparar, bool? verCuentas, bool? prueba, bool? nocierre, bool? incluirCCostoNull, string nivelcuenta, string areadatosID, string empresaID, bool? consolidado, string periodoExcluirIds, out int procResult)
        {
            // The cast to object lets the nullable DateTime and DBNull.Value share one type for
            // the null-coalescing operator. A null perini is sent as SQL NULL. SqlDbType.Date
            // keeps only the date part, so a time of day on the argument is not sent.
            var perini_param = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value
            };
            // Second start date, built the same way as @Perini. Null becomes SQL NULL.
            var perini2_param = new SqlParameter
            {
                ParameterName = "@Perini2",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini2 ?? (object)DBNull.Value
            };
            // End date paired with @Perini. Null becomes NULL, and the time of day is dropped by
            // the Date type.
            var perfin_param = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };
            // End date paired with @Perini2, built the same way as the other dates.
            var perfin2_param = new SqlParameter
            {
                ParameterName = "@Perfin2",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin2 ?? (object)DBNull.Value
            };
            // Size = 1 makes SqlClient cut a longer string to its first character, so a modo of
            // "AB" is sent as "A". A null modo is sent as NULL rather than an empty string.
            var modo_param = new SqlParameter
            {
                ParameterName = "@Modo",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = modo ?? (object)DBNull.Value,
                Size = 1
            };
            // Bit parameter: true and false become 1 and 0, and null becomes NULL, so the
            // procedure can tell an unset flag apart from false.
            var parcial1_param = new SqlParameter
            {
                ParameterName = "@Parcial1",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = parcial1 ?? (object)DBNull.Value
            };
            // Same three-state bit mapping as @Parcial1.
            var parcial2_param = new SqlParameter
            {
                ParameterName = "@Parcial2",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = parcial2 ?? (object)DBNull.Value
            };
            // Nullable flag sent as bit, with NULL when porCCo has no value.
            var porCCo_param = new SqlParameter
            {
                ParameterName = "@PorCCo",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = porCCo ?? (object)DBNull.Value
            };
            // Size = -1 declares nvarchar(max), so ccostos of any length is passed without
            // truncation.
            var ccostos_param = new SqlParameter
            {
                ParameterName = "@ccostos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ccostos ?? (object)DBNull.Value,
                Size = -1
            };
            // Like @Modo, declared with length 1, so only the first character of titulo reaches
            // the procedure.
            var titulo_param = new SqlParameter
            {
                ParameterName = "@Titulo",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = titulo ?? (object)DBNull.Value,
                Size = 1
            };
            // Three-state bit: 1, 0 or NULL.
            var comparar_param = new SqlParameter
            {
                ParameterName = "@Comparar",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = comparar ?? (object)DBNull.Value
            };
            // Three-state bit for verCuentas.
            var verCuentas_param = new SqlParameter
            {
                ParameterName = "@VerCuentas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = verCuentas ?? (object)DBNull.Value
            };
            // Three-state bit for prueba.
            var prueba_param = new SqlParameter
            {
                ParameterName = "@Prueba",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = prueba ?? (object)DBNull.Value
            };
            // Three-state bit for nocierre.
            var nocierre_param = new SqlParameter
            {
                ParameterName = "@Nocierre",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = nocierre ?? (object)DBNull.Value
            };
            // Three-state bit for incluirCCostoNull.
            var incluirCCostoNull_param = new SqlParameter
            {
                ParameterName = "@IncluirCCostoNull",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = incluirCCostoNull ?? (object)DBNull.Value
            };
            // Declared as nvarchar(50), so SqlClient truncates a longer nivelcuenta to its first
            // 50 characters.
            var nivelcuenta_param = new SqlParameter
            {
                ParameterName = "@nivelcuenta",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = nivelcuenta ?? (object)DBNull.Value,
                Size = 50
            };
            // nvarchar(max), so areadatosID is never truncated here.
            var areadatosID_param = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1
            };
            // nvarchar(max) for empresaID, with null sent as NULL.
            var empresaID_param = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1
            };
            // Three-state bit for consolidado.
            var consolidado_param = new SqlParameter
            {
                ParameterName = "@consolidado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = consolidado ?? (object)DBNull.Value
            };
            // nvarchar(max), so a long periodoExcluirIds string is passed whole.
            var periodoExcluirIds_param = new SqlParameter
            {
                ParameterName = "@periodoExcluirIds",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = periodoExcluirIds ?? (object)DBNull.Value,
                Size = -1
            };
            // Output-only int with no initial value; the EXEC text assigns the procedure's return
            // value to it.
            var procResult_param = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // Each @name in the SQL text is matched by name to a SqlParameter in the array, so the
            // array order does not matter. The order of names after the procedure name does
            // matter, because EXEC binds them to the procedure's parameters by position. Raw EXEC
            // SQL cannot be composed with further LINQ operators, so the query goes straight to
            // ToList. The procedure's columns must line up with the PyGx_Result mapping.
            var retorno = this.Set<PyGx_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spPyGx] @Perini, @Perini2, @Perfin, @Perfin2, @Modo, @Parcial1, @Parcial2, @PorCCo, @ccostos, @Titulo, @Comparar, @VerCuentas, @Prueba, @Nocierre, @IncluirCCostoNull, @nivelcuenta, @areadatosID, @empresaID, @consolidado, @periodoExcluirIds", perini_param, perini2_param, perfin_param, perfin2_param, modo_param, parcial1_param, parcial2_param, porCCo_param, ccostos_param, titulo_param, comparar_param, verCuentas_param, prueba_param, nocierre_param, incluirCCostoNull_param, nivelcuenta_param, areadatosID_param, empresaID_param, consolidado_param, periodoExcluirIds_param, procResult_param).ToList();

            // This read comes after ToList because SqlClient fills output parameters only once the
            // result reader is consumed and closed. Reading it before the rows are loaded would
            // not yet give the returned code.
            procResult = (int)procResult_param.Value;

            // The list holds every row the procedure returned, and may be empty.
            return retorno;
        }
        public async Task<List<PyGx_Result>> GetPyGxAsync(DateTime? perini, DateTime? perini2, DateTime? perfin, DateTime? perfin2, string modo, bool? parcial1, bool? parcial2, bool? porCCo, string ccostos, string titulo, bool? comparar, bool? verCuentas, bool? prueba, bool? nocierre, bool? incluirCCostoNull, string nivelcuenta, string areadatosID, string empresaID, bool? consolidado, string periodoExcluirIds)
        {
            // Same date mapping as the synchronous method: null becomes NULL and the time of day
            // is dropped.
            var perini_param = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value
            };
            var perini2_param = new SqlParameter
            {
                ParameterName = "@Perini2",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini2 ?? (object)DBNull.Value
            };
            var perfin_param = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };
            var perfin2_param = new SqlParameter
            {
                ParameterName = "@Perfin2",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin2 ?? (object)DBNull.Value
            };
            // Length 1 again, so only the first character of modo is sent. Any change here should
            // be mirrored in GetPyGx so both paths pass the same values.
            var modo_param = new SqlParameter
            {
                ParameterName = "@Modo",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = modo ?? (object)DBNull.Value,
                Size = 1
            };
            var parcial1_param = new SqlParameter
            {
                ParameterName = "@Parcial1",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = parcial1 ?? (object)DBNull.Value
            };
            var parcial2_param = new SqlParameter
            {
                ParameterName = "@Parcial2",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = parcial2 ?? (object)DBNull.Value
            };
            var porCCo_param = new SqlParameter
            {
                ParameterName = "@PorCCo",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = porCCo ?? (object)DBNull.Value
            };
            // nvarchar(max) as in the synchronous method.
            var ccostos_param = new SqlParameter
            {
                ParameterName = "@ccostos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ccostos ?? (object)DBNull.Value,
                Size = -1
            };
            // Truncated to one character, as in GetPyGx.
            var titulo_param = new SqlParameter
            {
                ParameterName = "@Titulo",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = titulo ?? (object)DBNull.Value,
                Size = 1
            };
            var comparar_param = new SqlParameter
            {
                ParameterName = "@Comparar",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = comparar ?? (object)DBNull.Value
            };
            var verCuentas_param = new SqlParameter
            {
                ParameterName = "@VerCuentas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = verCuentas ?? (object)DBNull.Value
            };
            var prueba_param = new SqlParameter
            {
                ParameterName = "@Prueba",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = prueba ?? (object)DBNull.Value
            };
            var nocierre_param = new SqlParameter
            {
                ParameterName = "@Nocierre",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = nocierre ?? (object)DBNull.Value
            };
            var incluirCCostoNull_param = new SqlParameter
            {
                ParameterName = "@IncluirCCostoNull",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = incluirCCostoNull ?? (object)DBNull.Value
            };
            // nvarchar(50), matching the synchronous declaration.
            var nivelcuenta_param = new SqlParameter
            {
                ParameterName = "@nivelcuenta",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = nivelcuenta ?? (object)DBNull.Value,
                Size = 50
            };
            var areadatosID_param = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1
            };
            var empresaID_param = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1
            };
            var consolidado_param = new SqlParameter
            {
                ParameterName = "@consolidado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = consolidado ?? (object)DBNull.Value
            };
            // Last input; its name must keep its place as the twentieth name in the EXEC text
            // below.
            var periodoExcluirIds_param = new SqlParameter
            {
                ParameterName = "@periodoExcluirIds",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = periodoExcluirIds ?? (object)DBNull.Value,
                Size = -1
            };

            // The procedure runs and the rows are read asynchronously with ToListAsync. Without an
            // output parameter, nothing needs to be read once the reader closes.
            return await this.Set<PyGx_Result>().FromSqlRaw("EXEC [dbo].[spPyGx] @Perini, @Perini2, @Perfin, @Perfin2, @Modo, @Parcial1, @Parcial2, @PorCCo, @ccostos, @Titulo, @Comparar, @VerCuentas, @Prueba, @Nocierre, @IncluirCCostoNull, @nivelcuenta, @areadatosID, @empresaID, @consolidado, @periodoExcluirIds", perini_param, perini2_param, perfin_param, perfin2_param, modo_param, parcial1_param, parcial2_param, porCCo_param, ccostos_param, titulo_param, comparar_param, verCuentas_param, prueba_param, nocierre_param, incluirCCostoNull_param, nivelcuenta_param, areadatosID_param, empresaID_param, consolidado_param, periodoExcluirIds_param).ToListAsync();
        }
        /// <summary>
        /// Convenience overload for callers that do not need the return code. It passes every
        /// argument in the same order to the overload with a trailing out int and discards that
        /// value with out var _.
        /// </summary>
        public List<RecaudoComi_Result> GetRecaudoComi(DateTime? perini, DateTime? perfin, bool? parcial, bool? real, bool? calcomoND, int? tercomi, bool? moraEntrega, bool? moraVencimiento, string tipodocs, string fpagosvend, string vendedorID, string grupovendedorID, string terceros, string ccostos, string cuentas, string lineas, string areadatosID, int? metodo, string empresaID) => GetRecaudoComi(perini, perfin, parcial, real, calcomoND, tercomi, moraEntrega, moraVencimiento, tipodocs, fpagosvend, vendedorID, grupovendedorID, terceros, ccostos, cuentas, lineas, areadatosID, metodo, empresaID, out var _);
        #endregion
    }

    #endregion
}
