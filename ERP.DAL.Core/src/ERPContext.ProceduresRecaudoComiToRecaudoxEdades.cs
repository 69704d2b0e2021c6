/*
 * Runs two SQL Server stored procedures, spRecaudoComi and spRecaudoxEdades, through the context
 * and returns their rows as lists of result entities. Each method turns its arguments into typed
 * SqlParameter objects. An empty nullable or a null string is replaced with DBNull so the
 * procedure receives SQL NULL. The method then executes an EXEC statement with FromSqlRaw and
 * reads all rows at once. The synchronous methods also bind an output parameter to the procedure's
 * return value and copy it to an out argument after the rows are read; the async method does not,
 * and one overload of GetRecaudoxEdades delegates to the other and drops that return code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Entities;
using ERP.Entities.Results;




using System.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.Data.SqlClient;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        /// Returns every row spRecaudoComi produces for the given nineteen inputs and sets
        /// procResult to the procedure's integer return value. String arguments are forwarded as
        /// given, with no trimming or checking, and any null argument becomes SQL NULL.
        /// </summary>
        public List<RecaudoComi_Result> GetRecaudoComi(DateTime? perini, DateTime? perfin, bool? parcial, bool? real, bool? calcomoND, int? tercomi, bool? moraEntrega, bool? moraVencimiento, string tipodocs, string fpagosvend, string vendedorID, string grupovendedorID, string terceros, string ccostos, string cuentas, string lineas, string areadatosID, int? metodo, string empresaID, out int procResult)
        {

            // GetValueOrDefault gives DateTime.MinValue for an empty nullable, and the check below
            // overwrites it with DBNull. So a missing perini reaches the procedure as NULL, never
            // as that minimum date. SqlDbType.Date sends only the date part, so any time of day in
            // perini is dropped.
            var perini_param = new SqlParameter {ParameterName = "@Perini", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perini.GetValueOrDefault() };
            if (!perini.HasValue)
            {
                perini_param.Value = System.DBNull.Value;
            }

            // Same NULL handling as @Perini. The time of day is dropped here too, so an end value
            // carrying a time still sends just that calendar day.
            var perfin_param = new SqlParameter {ParameterName = "@Perfin", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perfin.GetValueOrDefault() };
            if (!perfin.HasValue)
            {
                perfin_param.Value = System.DBNull.Value;
            }

            // Bit flags follow one pattern: true sends 1 and false sends 0. An empty nullable
            // sends NULL rather than the false that GetValueOrDefault produced, so "not given" and
            // false arrive as different values.
            var parcial_param = new SqlParameter {ParameterName = "@Parcial", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = parcial.GetValueOrDefault() };
            if (!parcial.HasValue)
            {
                parcial_param.Value = System.DBNull.Value;
            }

            var real_param = new SqlParameter {ParameterName = "@Real", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = real.GetValueOrDefault() };
            if (!real.HasValue)
            {
                real_param.Value = System.DBNull.Value;
            }

            var calcomoND_param = new SqlParameter {ParameterName = "@calcomoND", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = calcomoND.GetValueOrDefault() };
            if (!calcomoND.HasValue)
            {
                calcomoND_param.Value = System.DBNull.Value;
            }

            // An empty tercomi would be 0 from GetValueOrDefault. The check replaces it with NULL,
            // so 0 is sent only when the caller passes 0 explicitly.
            var tercomi_param = new SqlParameter {ParameterName = "@tercomi", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Value = tercomi.GetValueOrDefault(), Precision = 10, Scale = 0 };
            if (!tercomi.HasValue)
            {
                tercomi_param.Value = System.DBNull.Value;
            }

            var moraEntrega_param = new SqlParameter {ParameterName = "@MoraEntrega", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = moraEntrega.GetValueOrDefault() };
            if (!moraEntrega.HasValue)
            {
                moraEntrega_param.Value = System.DBNull.Value;
            }

            var moraVencimiento_param = new SqlParameter {ParameterName = "@MoraVencimiento", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = moraVencimiento.GetValueOrDefault() };
            if (!moraVencimiento.HasValue)
            {
                moraVencimiento_param.Value = System.DBNull.Value;
            }

            // For strings the null test is on the parameter's Value, since there is no HasValue.
            // null becomes DBNull, while an empty string is sent as an empty string, not NULL.
            // Size -1 declares nvarchar(max), so long values are sent whole.
            var tipodocs_param = new SqlParameter {ParameterName = "@tipodocs", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = tipodocs, Size = -1 };
            if (tipodocs_param.Value == null)
            {
                tipodocs_param.Value = System.DBNull.Value;
            }

            var fpagosvend_param = new SqlParameter {ParameterName = "@fpagosvend", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = fpagosvend, Size = -1 };
            if (fpagosvend_param.Value == null)
            {
                fpagosvend_param.Value = System.DBNull.Value;
            }

            var vendedorID_param = new SqlParameter {ParameterName = "@VendedorID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = vendedorID, Size = -1 };
            if (vendedorID_param.Value == null)
            {
                vendedorID_param.Value = System.DBNull.Value;
            }

            // Unlike the other strings, @grupovendedorID is declared with Size 8. SqlClient
            // transmits at most that many characters for a variable-length input, so a longer
            // grupovendedorID reaches the procedure cut to its first 8 characters.
            var grupovendedorID_param = new SqlParameter {ParameterName = "@grupovendedorID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = grupovendedorID, Size = 8 };
            if (grupovendedorID_param.Value == null)
            {
                grupovendedorID_param.Value = System.DBNull.Value;
            }

            var terceros_param = new SqlParameter {ParameterName = "@terceros", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = terceros, Size = -1 };
            if (terceros_param.Value == null)
            {
                terceros_param.Value = System.DBNull.Value;
            }

            var ccostos_param = new SqlParameter {ParameterName = "@ccostos", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = ccostos, Size = -1 };
            if (ccostos_param.Value == null)
            {
                ccostos_param.Value = System.DBNull.Value;
            }

            var cuentas_param = new SqlParameter {ParameterName = "@cuentas", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = cuentas, Size = -1 };
            if (cuentas_param.Value == null)
            {
                cuentas_param.Value = System.DBNull.Value;
            }

            var lineas_param = new SqlParameter {ParameterName = "@lineas", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = lineas, Size = -1 };
            if (lineas_param.Value == null)
            {
                lineas_param.Value = System.DBNull.Value;
            }

            var areadatosID_param = new SqlParameter {ParameterName = "@areadatosID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = areadatosID, Size = -1 };
            if (areadatosID_param.Value == null)
            {
                areadatosID_param.Value = System.DBNull.Value;
            }

            // @Metodo uses the same int handling as @tercomi: NULL when metodo is empty, and 0
            // only when 0 is passed.
            var metodo_param = new SqlParameter {ParameterName = "@Metodo", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Value = metodo.GetValueOrDefault(), Precision = 10, Scale = 0 };
            if (!metodo.HasValue)
            {
                metodo_param.Value = System.DBNull.Value;
            }

            var empresaID_param = new SqlParameter {ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (empresaID_param.Value == null)
            {
                empresaID_param.Value = System.DBNull.Value;
            }

            // Output-only parameter with no initial value. The SQL text binds it as the target of
            // EXEC @procResult = ..., so it receives the procedure's RETURN value, not a
            // result-set column.
            var procResult_param = new SqlParameter {ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };

            // The EXEC passes arguments by position, so the @names in this string must follow the
            // procedure's own parameter order. Reordering them would hand values to the wrong
            // procedure parameters. RecaudoComi_Result has to be a type in the context's model for
            // Set to work, and each returned row must have columns that map to it. A
            // stored-procedure call can't be composed, so the query is materialized with ToList
            // directly. Adding Where or OrderBy first would make EF Core try to wrap the EXEC in a
            // subquery, which fails.
            var _ret = Set<RecaudoComi_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spRecaudoComi] @Perini, @Perfin, @Parcial, @Real, @calcomoND, @tercomi, @MoraEntrega, @MoraVencimiento, @tipodocs, @fpagosvend, @VendedorID, @grupovendedorID, @terceros, @ccostos, @cuentas, @lineas, @areadatosID, @Metodo, @empresaID", perini_param, perfin_param, parcial_param, real_param, calcomoND_param, tercomi_param, moraEntrega_param, moraVencimiento_param, tipodocs_param, fpagosvend_param, vendedorID_param, grupovendedorID_param, terceros_param, ccostos_param, cuentas_param, lineas_param, areadatosID_param, metodo_param, empresaID_param, procResult_param).ToList();
            // Read only after ToList has consumed the whole result set. SqlClient fills output
            // parameters once the reader is finished, so the return value is not there any
            // earlier.
            procResult = (int)procResult_param.Value;
            // ToList builds a new list on each call. A procedure that returns no rows gives an
            // empty list, not null.
            return _ret;
        }
        public async Task<List<RecaudoComi_Result>> GetRecaudoComiAsync( DateTime? perini, DateTime? perfin, bool? parcial, bool? real, bool? calcomoND, int? tercomi, bool? moraEntrega, bool? moraVencimiento, string tipodocs, string fpagosvend, string vendedorID, string grupovendedorID, string terceros, string ccostos, string cuentas, string lineas, string areadatosID, int? metodo, string empresaID)
        {

            // Parameter building below repeats GetRecaudoComi step for step, including the Date
            // truncation and the Size 8 limit on @grupovendedorID. A change to one method's
            // parameters has to be made in the other as well, or the two will send different
            // values for the same arguments.
            var perini_param = new SqlParameter {ParameterName = "@Perini", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perini.GetValueOrDefault() };
            if (!perini.HasValue)
            {
                perini_param.Value = System.DBNull.Value;
            }

            var perfin_param = new SqlParameter {ParameterName = "@Perfin", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perfin.GetValueOrDefault() };
            if (!perfin.HasValue)
            {
                perfin_param.Value = System.DBNull.Value;
            }

            var parcial_param = new SqlParameter {ParameterName = "@Parcial", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = parcial.GetValueOrDefault() };
            if (!parcial.HasValue)
            {
                parcial_param.Value = System.DBNull.Value;
            }

            var real_param = new SqlParameter {ParameterName = "@Real", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = real.GetValueOrDefault() };
            if (!real.HasValue)
            {
                real_param.Value = System.DBNull.Value;
            }

            var calcomoND_param = new SqlParameter {ParameterName = "@calcomoND", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = calcomoND.GetValueOrDefault() };
            if (!calcomoND.HasValue)
            {
                calcomoND_param.Value = System.DBNull.Value;
            }

            var tercomi_param = new SqlParameter {ParameterName = "@tercomi", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Value = tercomi.GetValueOrDefault(), Precision = 10, Scale = 0 };
            if (!tercomi.HasValue)
            {
                tercomi_param.Value = System.DBNull.Value;
            }

            var moraEntrega_param = new SqlParameter {ParameterName = "@MoraEntrega", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = moraEntrega.GetValueOrDefault() };
            if (!moraEntrega.HasValue)
            {
                moraEntrega_param.Value = System.DBNull.Value;
            }

            var moraVencimiento_param = new SqlParameter {ParameterName = "@MoraVencimiento", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = moraVencimiento.GetValueOrDefault() };
            if (!moraVencimiento.HasValue)
            {
                moraVencimiento_param.Value = System.DBNull.Value;
            }

            var tipodocs_param = new SqlParameter {ParameterName = "@tipodocs", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = tipodocs, Size = -1 };
            if (tipodocs_param.Value == null)
            {
                tipodocs_param.Value = System.DBNull.Value;
            }

            var fpagosvend_param = new SqlParameter {ParameterName = "@fpagosvend", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = fpagosvend, Size = -1 };
            if (fpagosvend_param.Value == null)
            {
                fpagosvend_param.Value = System.DBNull.Value;
            }

            var vendedorID_param = new SqlParameter {ParameterName = "@VendedorID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = vendedorID, Size = -1 };
            if (vendedorID_param.Value == null)
            {
                vendedorID_param.Value = System.DBNull.Value;
            }

            // Size 8 matches the synchronous method; keep the two declarations in step.
            var grupovendedorID_param = new SqlParameter {ParameterName = "@grupovendedorID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = grupovendedorID, Size = 8 };
            if (grupovendedorID_param.Value == null)
            {
                grupovendedorID_param.Value = System.DBNull.Value;
            }

            var terceros_param = new SqlParameter {ParameterName = "@terceros", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = terceros, Size = -1 };
            if (terceros_param.Value == null)
            {
                terceros_param.Value = System.DBNull.Value;
            }

            var ccostos_param = new SqlParameter {ParameterName = "@ccostos", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = ccostos, Size = -1 };
            if (ccostos_param.Value == null)
            {
                ccostos_param.Value = System.DBNull.Value;
            }

            var cuentas_param = new SqlParameter {ParameterName = "@cuentas", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = cuentas, Size = -1 };
            if (cuentas_param.Value == null)
            {
                cuentas_param.Value = System.DBNull.Value;
            }

            var lineas_param = new SqlParameter {ParameterName = "@lineas", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = lineas, Size = -1 };
            if (lineas_param.Value == null)
            {
                lineas_param.Value = System.DBNull.Value;
            }

            var areadatosID_param = new SqlParameter {ParameterName = "@areadatosID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = areadatosID, Size = -1 };
            if (areadatosID_param.Value == null)
            {
                areadatosID_param.Value = System.DBNull.Value;
            }

            var metodo_param = new SqlParameter {ParameterName = "@Metodo", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Value = metodo.GetValueOrDefault(), Precision = 10, Scale = 0 };
            if (!metodo.HasValue)
            {
                metodo_param.Value = System.DBNull.Value;
            }

            var empresaID_param = new SqlParameter {ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (empresaID_param.Value == null)
            {
                empresaID_param.Value = System.DBNull.Value;
            }

            // Plain EXEC without the return-value assignment, still positional, so the @names must
            // stay in the procedure's parameter order. ToListAsync completes only when every row
            // has been read. No cancellation token is passed, so the call runs until the database
            // finishes or the command times out.
            var _ret = await Set<RecaudoComi_Result>().FromSqlRaw("EXEC [dbo].[spRecaudoComi] @Perini, @Perfin, @Parcial, @Real, @calcomoND, @tercomi, @MoraEntrega, @MoraVencimiento, @tipodocs, @fpagosvend, @VendedorID, @grupovendedorID, @terceros, @ccostos, @cuentas, @lineas, @areadatosID, @Metodo, @empresaID", perini_param, perfin_param, parcial_param, real_param, calcomoND_param, tercomi_param, moraEntrega_param, moraVencimiento_param, tipodocs_param, fpagosvend_param, vendedorID_param, grupovendedorID_param, terceros_param, ccostos_param, cuentas_param, lineas_param, areadatosID_param, metodo_param, empresaID_param).ToListAsync();
            return _ret;
        }
        /// <summary>
        /// Overload for callers that don't need the return code. It declares a local to satisfy the
        /// out parameter of the full overload and discards it after the call.
        /// </summary>
        public List<RecaudoxEdades_Result> GetRecaudoxEdades(DateTime? perini, DateTime? perfin, int? p1, int? p2, int? p3, string vendedores, string cobradores, string ciudad, string zona, string areadatosID, string empresaID)
        {
            int procResult;
            return GetRecaudoxEdades ( perini,  perfin,  p1,  p2,  p3,  vendedores,  cobradores,  ciudad,  zona,  areadatosID,  empresaID, out procResult);
        }
        /// <summary>
        /// Runs spRecaudoxEdades with eleven inputs, returns its rows and sets procResult to the
        /// procedure's return value. The steps match GetRecaudoComi: build parameters, map missing
        /// values to NULL, execute, materialize, then read the output.
        /// </summary>
        public List<RecaudoxEdades_Result> GetRecaudoxEdades(DateTime? perini, DateTime? perfin, int? p1, int? p2, int? p3, string vendedores, string cobradores, string ciudad, string zona, string areadatosID, string empresaID, out int procResult)
        {

            // Same date handling as in GetRecaudoComi: an empty value becomes NULL and only the
            // date part is sent.
            var perini_param = new SqlParameter {ParameterName = "@Perini", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perini.GetValueOrDefault() };
            if (!perini.HasValue)
            {
                perini_param.Value = System.DBNull.Value;
            }

            var perfin_param = new SqlParameter {ParameterName = "@Perfin", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perfin.GetValueOrDefault() };
            if (!perfin.HasValue)
            {
                perfin_param.Value = System.DBNull.Value;
            }

            // p1, p2 and p3 each go as int. An empty nullable becomes NULL instead of the 0 that
            // GetValueOrDefault gives, so 0 arrives only when passed. Nothing here compares them
            // with each other; each value is forwarded as given.
            var p1_param = new SqlParameter {ParameterName = "@p1", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Value = p1.GetValueOrDefault(), Precision = 10, Scale = 0 };
            if (!p1.HasValue)
            {
                p1_param.Value = System.DBNull.Value;
            }

            var p2_param = new SqlParameter {ParameterName = "@p2", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Value = p2.GetValueOrDefault(), Precision = 10, Scale = 0 };
            if (!p2.HasValue)
            {
                p2_param.Value = System.DBNull.Value;
            }

            var p3_param = new SqlParameter {ParameterName = "@p3", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Value = p3.GetValueOrDefault(), Precision = 10, Scale = 0 };
            if (!p3.HasValue)
            {
                p3_param.Value = System.DBNull.Value;
            }

            // String filters in this method are all nvarchar(max), with no Size limit like the one
            // on @grupovendedorID. null becomes NULL, and an empty string stays an empty string.
            var vendedores_param = new SqlParameter {ParameterName = "@vendedores", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = vendedores, Size = -1 };
            if (vendedores_param.Value == null)
            {
                vendedores_param.Value = System.DBNull.Value;
            }

            var cobradores_param = new SqlParameter {ParameterName = "@cobradores", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = cobradores, Size = -1 };
            if (cobradores_param.Value == null)
            {
                cobradores_param.Value = System.DBNull.Value;
            }

            var ciudad_param = new SqlParameter {ParameterName = "@ciudad", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = ciudad, Size = -1 };
            if (ciudad_param.Value == null)
            {
                ciudad_param.Value = System.DBNull.Value;
            }

            var zona_param = new SqlParameter {ParameterName = "@zona", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = zona, Size = -1 };
            if (zona_param.Value == null)
            {
                zona_param.Value = System.DBNull.Value;
            }

            var areadatosID_param = new SqlParameter {ParameterName = "@areadatosID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = areadatosID, Size = -1 };
            if (areadatosID_param.Value == null)
            {
                areadatosID_param.Value = System.DBNull.Value;
            }

            var empresaID_param = new SqlParameter {ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (empresaID_param.Value == null)
            {
                empresaID_param.Value = System.DBNull.Value;
            }

            // Captures the procedure's RETURN value through the EXEC assignment, as in
            // GetRecaudoComi.
            var procResult_param = new SqlParameter {ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };

            // Positional EXEC again, so the @names must stay in spRecaudoxEdades's parameter
            // order. Rows must map to RecaudoxEdades_Result, and ToList runs the call immediately
            // because the statement can't be composed further.
            var _ret = Set<RecaudoxEdades_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spRecaudoxEdades] @Perini, @Perfin, @p1, @p2, @p3, @vendedores, @cobradores, @ciudad, @zona, @areadatosID, @empresaID", perini_param, perfin_param, p1_param, p2_param, p3_param, vendedores_param, cobradores_param, ciudad_param, zona_param, areadatosID_param, empresaID_param, procResult_param).ToList();
            // Valid only after ToList has read all rows, for the same reason as in GetRecaudoComi.
            procResult = (int)procResult_param.Value;
            return _ret;
        }
    }
}
