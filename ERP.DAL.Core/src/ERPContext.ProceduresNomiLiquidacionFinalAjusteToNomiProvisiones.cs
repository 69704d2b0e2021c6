/*
 * Runs payroll stored procedures through Entity Framework Core and maps each result set onto a
 * result type registered with this context. Every method builds one SqlParameter per argument and
 * turns a missing argument into a database NULL. Each method then runs a raw EXEC statement and
 * materializes the rows into a list. Most procedures come in three forms: a synchronous pair,
 * where the shorter overload discards the procedure's return code, and an async form that never
 * requests that code. No state is shared between calls beyond the context itself.
 */
using ERP.Constants;
using ERP.Entities;
using ERP.Entities.Mobile;
using ERP.Entities.Results;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.DAL.Core
{
    public partial class ERPContext: DbContext, IERPContext
    {
        /// <summary>
        /// Sends the period bounds, contract, projected days, document and company to
        /// spNomiLiquidacionFinalAjuste and returns the rows asynchronously. There is no
        /// synchronous or return-code variant here, so callers cannot see the procedure's RETURN
        /// value.
        /// </summary>
        public async Task<List<NomiLiquidacionFinalAjuste_Result>> GetNomiLiquidacionFinalAjusteAsync(DateTime? perini, DateTime? perfin, int? contratoID, decimal? diasProyectados, string documentID, string empresaID)
        {
            // GetValueOrDefault is only a placeholder. For a null perini it yields
            // DateTime.MinValue, and the next line swaps that for DBNull. Without that swap,
            // 0001-01-01 is a valid SQL date value and the procedure would receive a real date
            // instead of NULL.
            SqlParameter perini0Parameter = new SqlParameter { ParameterName = "@Perini", SqlDbType = SqlDbType.Date, Direction = ParameterDirection.Input, Value = perini.GetValueOrDefault() };
            if (!perini.HasValue) perini0Parameter.Value = DBNull.Value;
            SqlParameter perfin1Parameter = new SqlParameter { ParameterName = "@Perfin", SqlDbType = SqlDbType.Date, Direction = ParameterDirection.Input, Value = perfin.GetValueOrDefault() };
            if (!perfin.HasValue) perfin1Parameter.Value = DBNull.Value;
            // Precision 10 and scale 0 describe a whole number. A null contratoID first becomes 0
            // and is then replaced by DBNull, so the procedure can tell "no contract" apart from
            // contract 0.
            SqlParameter contratoID2Parameter = new SqlParameter { ParameterName = "@contratoID", SqlDbType = SqlDbType.Int, Direction = ParameterDirection.Input, Value = contratoID.GetValueOrDefault(), Precision = 10, Scale = 0 };
            if (!contratoID.HasValue) contratoID2Parameter.Value = DBNull.Value;
            // Declared as decimal(7,2), so the value holds at most five integer digits and two
            // decimals, for example 99999.99. A projected 15.5 days is sent as 15.50.
            SqlParameter diasProyectados3Parameter = new SqlParameter { ParameterName = "@DiasProyectados", SqlDbType = SqlDbType.Decimal, Direction = ParameterDirection.Input, Value = diasProyectados.GetValueOrDefault(), Precision = 7, Scale = 2 };
            if (!diasProyectados.HasValue) diasProyectados3Parameter.Value = DBNull.Value;
            // Size -1 declares nvarchar(max), so the string is sent without a length cap. Strings
            // have no HasValue, so the null check compares the assigned Value and replaces a C#
            // null with DBNull.
            SqlParameter documentID4Parameter = new SqlParameter { ParameterName = "@documentID", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = documentID, Size = -1 };
            if (documentID4Parameter.Value == null) documentID4Parameter.Value = DBNull.Value;
            SqlParameter empresaID5Parameter = new SqlParameter { ParameterName = "@empresaID", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (empresaID5Parameter.Value == null) empresaID5Parameter.Value = DBNull.Value;
            // The placeholders in the EXEC text bind to the SqlParameter objects by name. They are
            // passed to the procedure by position, though, so their order must match the
            // procedure's declared parameter order. Set<T>() works only for a type the context's
            // model maps, and the returned columns must match that type's mapped properties.
            return await Set<NomiLiquidacionFinalAjuste_Result>().FromSqlRaw("EXEC [dbo].[spNomiLiquidacionFinalAjuste] @Perini, @Perfin, @contratoID, @DiasProyectados, @documentID, @empresaID", perini0Parameter, perfin1Parameter, contratoID2Parameter, diasProyectados3Parameter, documentID4Parameter, empresaID5Parameter).ToListAsync();
        }

        /// <summary>
        /// Convenience overload for callers that don't need the procedure's return code. It
        /// forwards every argument unchanged and drops the out value.
        /// </summary>
        public List<NomiOrdenPago_Result> GetNomiOrdenPago(string contratos, string nominas, string comprobantes, string bancoID, bool? soloEfectivo, string areadatosID, string empresaID)
        {
            return GetNomiOrdenPago(contratos,nominas,comprobantes,bancoID,soloEfectivo,areadatosID,empresaID, out int procResult);
        }
        /// <summary>
        /// Synchronous form that also reports the integer the procedure RETURNs. This is the only
        /// variant of spNomiOrdenPago that exposes it.
        /// </summary>
        public List<NomiOrdenPago_Result> GetNomiOrdenPago(string contratos, string nominas, string comprobantes, string bancoID, bool? soloEfectivo, string areadatosID, string empresaID, out int procResult)
        {
            // Size 20 caps @contratos at 20 characters, and SqlClient sends only the first 20
            // characters of a longer string. @comprobantes and @nominas use -1 and are not capped.
            SqlParameter contratos0Parameter = new SqlParameter { ParameterName = "@contratos", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = contratos, Size = 20 };
            if (contratos0Parameter.Value == null) contratos0Parameter.Value = DBNull.Value;
            SqlParameter nominas1Parameter = new SqlParameter { ParameterName = "@nominas", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = nominas, Size = -1 };
            if (nominas1Parameter.Value == null) nominas1Parameter.Value = DBNull.Value;
            SqlParameter comprobantes2Parameter = new SqlParameter { ParameterName = "@comprobantes", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = comprobantes, Size = -1 };
            if (comprobantes2Parameter.Value == null) comprobantes2Parameter.Value = DBNull.Value;
            // @bancoID is also declared with length 20, so the same truncation applies to longer
            // bank identifiers.
            SqlParameter bancoID3Parameter = new SqlParameter { ParameterName = "@bancoID", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = bancoID, Size = 20 };
            if (bancoID3Parameter.Value == null) bancoID3Parameter.Value = DBNull.Value;
            // A null soloEfectivo becomes false and then DBNull. The procedure therefore receives
            // three distinct states: NULL, 0 and 1.
            SqlParameter soloEfectivo4Parameter = new SqlParameter { ParameterName = "@SoloEfectivo", SqlDbType = SqlDbType.Bit, Direction = ParameterDirection.Input, Value = soloEfectivo.GetValueOrDefault() };
            if (!soloEfectivo.HasValue) soloEfectivo4Parameter.Value = DBNull.Value;
            SqlParameter areadatosID5Parameter = new SqlParameter { ParameterName = "@areadatosID", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = areadatosID, Size = -1 };
            if (areadatosID5Parameter.Value == null) areadatosID5Parameter.Value = DBNull.Value;
            SqlParameter empresaID6Parameter = new SqlParameter { ParameterName = "@empresaID", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (empresaID6Parameter.Value == null) empresaID6Parameter.Value = DBNull.Value;
            // This parameter has no value of its own. It is an output slot that the "EXEC
            // @procResult = ..." form fills with the procedure's RETURN code, which SQL Server
            // sets to 0 when RETURN gives no value.
            var procResultParameter = new SqlParameter { ParameterName = "@procResult", SqlDbType = SqlDbType.Int, Direction = ParameterDirection.Output };
            // ToList runs the statement and reads every row before returning. The output value is
            // only filled once the result set has been fully consumed, so the read on the next
            // line depends on this enumeration having completed.
            var result = Set<NomiOrdenPago_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spNomiOrdenPago] @contratos, @nominas, @comprobantes, @bancoID, @SoloEfectivo, @areadatosID, @empresaID", contratos0Parameter, nominas1Parameter, comprobantes2Parameter, bancoID3Parameter, soloEfectivo4Parameter, areadatosID5Parameter, empresaID6Parameter, procResultParameter).ToList();
            // Must stay after ToList. Reading the output parameter before the rows are consumed
            // would find it still unset, and the int cast would then throw.
            procResult = (int)procResultParameter.Value;
            return result;
        }
        public async Task<List<NomiOrdenPago_Result>> GetNomiOrdenPagoAsync(string contratos, string nominas, string comprobantes, string bancoID, bool? soloEfectivo, string areadatosID, string empresaID)
        {
            // These parameter definitions mirror the synchronous version one for one. A change to
            // a size or type there must be repeated here to keep the two paths sending the same
            // values.
            SqlParameter contratos0Parameter = new SqlParameter {ParameterName = "@contratos", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = contratos, Size = 20};
            if (contratos0Parameter.Value == null) contratos0Parameter.Value = DBNull.Value;
            SqlParameter nominas1Parameter = new SqlParameter {ParameterName = "@nominas", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = nominas, Size = -1};
            if (nominas1Parameter.Value == null) nominas1Parameter.Value = DBNull.Value;
            SqlParameter comprobantes2Parameter = new SqlParameter {ParameterName = "@comprobantes", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = comprobantes, Size = -1};
            if (comprobantes2Parameter.Value == null) comprobantes2Parameter.Value = DBNull.Value;
            SqlParameter bancoID3Parameter = new SqlParameter {ParameterName = "@bancoID", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = bancoID, Size = 20};
            if (bancoID3Parameter.Value == null) bancoID3Parameter.Value = DBNull.Value;
            SqlParameter soloEfectivo4Parameter = new SqlParameter {ParameterName = "@SoloEfectivo", SqlDbType = SqlDbType.Bit, Direction = ParameterDirection.Input, Value = soloEfectivo.GetValueOrDefault()};
            if (!soloEfectivo.HasValue) soloEfectivo4Parameter.Value = DBNull.Value;
            SqlParameter areadatosID5Parameter = new SqlParameter {ParameterName = "@areadatosID", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = areadatosID, Size = -1};
            if (areadatosID5Parameter.Value == null) areadatosID5Parameter.Value = DBNull.Value;
            SqlParameter empresaID6Parameter = new SqlParameter {ParameterName = "@empresaID", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = empresaID, Size = -1};
            if (empresaID6Parameter.Value == null) empresaID6Parameter.Value = DBNull.Value;
            // The parameter list must keep the same order as the procedure's signature, because
            // the EXEC statement passes values by position.
            return await Set<NomiOrdenPago_Result>().FromSqlRaw("EXEC [dbo].[spNomiOrdenPago] @contratos, @nominas, @comprobantes, @bancoID, @SoloEfectivo, @areadatosID, @empresaID", contratos0Parameter, nominas1Parameter, comprobantes2Parameter, bancoID3Parameter, soloEfectivo4Parameter, areadatosID5Parameter, empresaID6Parameter).ToListAsync();
        }

        /// <summary>
        /// Convenience overload that discards the return code of spNomiPlanillaResumen.
        /// </summary>
        public List<NomiPlanillaResumen_Result> GetNomiPlanillaResumen(DateTime? perini, DateTime? perfin, string comprobantes, string areadatosID, string empresaID)
        {
            return GetNomiPlanillaResumen(perini,perfin,comprobantes,areadatosID,empresaID, out int procResult);
        }
        /// <summary>
        /// Sends a date range, a comprobantes string, a data area and a company. It returns the
        /// summary rows and puts the procedure's RETURN value into procResult.
        /// </summary>
        public List<NomiPlanillaResumen_Result> GetNomiPlanillaResumen(DateTime? perini, DateTime? perfin, string comprobantes, string areadatosID, string empresaID, out int procResult)
        {
            // A missing period start reaches the procedure as NULL, not as 0001-01-01. The same
            // applies to the period end two lines below.
            SqlParameter perini0Parameter = new SqlParameter { ParameterName = "@Perini", SqlDbType = SqlDbType.Date, Direction = ParameterDirection.Input, Value = perini.GetValueOrDefault() };
            if (!perini.HasValue) perini0Parameter.Value = DBNull.Value;
            SqlParameter perfin1Parameter = new SqlParameter { ParameterName = "@Perfin", SqlDbType = SqlDbType.Date, Direction = ParameterDirection.Input, Value = perfin.GetValueOrDefault() };
            if (!perfin.HasValue) perfin1Parameter.Value = DBNull.Value;
            SqlParameter comprobantes2Parameter = new SqlParameter { ParameterName = "@comprobantes", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = comprobantes, Size = -1 };
            if (comprobantes2Parameter.Value == null) comprobantes2Parameter.Value = DBNull.Value;
            SqlParameter areadatosID3Parameter = new SqlParameter { ParameterName = "@areadatosID", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = areadatosID, Size = -1 };
            if (areadatosID3Parameter.Value == null) areadatosID3Parameter.Value = DBNull.Value;
            SqlParameter empresaID4Parameter = new SqlParameter { ParameterName = "@empresaID", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (empresaID4Parameter.Value == null) empresaID4Parameter.Value = DBNull.Value;
            // Output-only slot that receives the RETURN code through the "EXEC @procResult =" form
            // in the statement below.
            var procResultParameter = new SqlParameter { ParameterName = "@procResult", SqlDbType = SqlDbType.Int, Direction = ParameterDirection.Output };
            var result = Set<NomiPlanillaResumen_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spNomiPlanillaResumen] @Perini, @Perfin, @comprobantes, @areadatosID, @empresaID", perini0Parameter, perfin1Parameter, comprobantes2Parameter, areadatosID3Parameter, empresaID4Parameter, procResultParameter).ToList();
            // Read only after ToList has consumed every row, for the same reason as in
            // GetNomiOrdenPago.
            procResult = (int)procResultParameter.Value;
            return result;
        }
        /// <summary>
        /// Async form of the planilla summary. It sends the same five inputs but does not request
        /// the return code.
        /// </summary>
        public async Task<List<NomiPlanillaResumen_Result>> GetNomiPlanillaResumenAsync(DateTime? perini, DateTime? perfin, string comprobantes, string areadatosID, string empresaID)
        {
            SqlParameter perini0Parameter = new SqlParameter {ParameterName = "@Perini", SqlDbType = SqlDbType.Date, Direction = ParameterDirection.Input, Value = perini.GetValueOrDefault()};
            if (!perini.HasValue) perini0Parameter.Value = DBNull.Value;
            SqlParameter perfin1Parameter = new SqlParameter {ParameterName = "@Perfin", SqlDbType = SqlDbType.Date, Direction = ParameterDirection.Input, Value = perfin.GetValueOrDefault()};
            if (!perfin.HasValue) perfin1Parameter.Value = DBNull.Value;
            SqlParameter comprobantes2Parameter = new SqlParameter {ParameterName = "@comprobantes", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = comprobantes, Size = -1};
            if (comprobantes2Parameter.Value == null) comprobantes2Parameter.Value = DBNull.Value;
            SqlParameter areadatosID3Parameter = new SqlParameter {ParameterName = "@areadatosID", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = areadatosID, Size = -1};
            if (areadatosID3Parameter.Value == null) areadatosID3Parameter.Value = DBNull.Value;
            SqlParameter empresaID4Parameter = new SqlParameter {ParameterName = "@empresaID", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = empresaID, Size = -1};
            if (empresaID4Parameter.Value == null) empresaID4Parameter.Value = DBNull.Value;
            // Placeholder order matches the synchronous EXEC text, and each value reaches the
            // procedure by position.
            return await Set<NomiPlanillaResumen_Result>().FromSqlRaw("EXEC [dbo].[spNomiPlanillaResumen] @Perini, @Perfin, @comprobantes, @areadatosID, @empresaID", perini0Parameter, perfin1Parameter, comprobantes2Parameter, areadatosID3Parameter, empresaID4Parameter).ToListAsync();
        }

        /// <summary>
        /// Convenience overload that discards the return code of spNomiPromediosDetalle.
        /// </summary>
        public List<NomiPromediosDetalle_Result> GetNomiPromediosDetalle(DateTime? perini, DateTime? perfin, string contratos, string nominas, string conceptoID, string empresaID, bool? cesantias, bool? prima, bool? vacaciones)
        {
            return GetNomiPromediosDetalle(perini,perfin,contratos,nominas,conceptoID,empresaID,cesantias,prima,vacaciones, out int procResult);
        }
        /// <summary>
        /// Passes a period, contract and nomina lists, a concept and company, plus three nullable
        /// flags. It returns the detail rows along with the procedure's RETURN code.
        /// </summary>
        public List<NomiPromediosDetalle_Result> GetNomiPromediosDetalle(DateTime? perini, DateTime? perfin, string contratos, string nominas, string conceptoID, string empresaID, bool? cesantias, bool? prima, bool? vacaciones, out int procResult)
        {
            SqlParameter perini0Parameter = new SqlParameter { ParameterName = "@Perini", SqlDbType = SqlDbType.Date, Direction = ParameterDirection.Input, Value = perini.GetValueOrDefault() };
            if (!perini.HasValue) perini0Parameter.Value = DBNull.Value;
            SqlParameter perfin1Parameter = new SqlParameter { ParameterName = "@Perfin", SqlDbType = SqlDbType.Date, Direction = ParameterDirection.Input, Value = perfin.GetValueOrDefault() };
            if (!perfin.HasValue) perfin1Parameter.Value = DBNull.Value;
            SqlParameter contratos2Parameter = new SqlParameter { ParameterName = "@contratos", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = contratos, Size = -1 };
            if (contratos2Parameter.Value == null) contratos2Parameter.Value = DBNull.Value;
            SqlParameter nominas3Parameter = new SqlParameter { ParameterName = "@nominas", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = nominas, Size = -1 };
            if (nominas3Parameter.Value == null) nominas3Parameter.Value = DBNull.Value;
            // @conceptoID is declared with length 30, so SqlClient sends only the first 30
            // characters of a longer concept identifier. @contratos and @nominas are uncapped
            // here, unlike in spNomiOrdenPago.
            SqlParameter conceptoID4Parameter = new SqlParameter { ParameterName = "@conceptoID", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = conceptoID, Size = 30 };
            if (conceptoID4Parameter.Value == null) conceptoID4Parameter.Value = DBNull.Value;
            SqlParameter empresaID5Parameter = new SqlParameter { ParameterName = "@empresaID", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (empresaID5Parameter.Value == null) empresaID5Parameter.Value = DBNull.Value;
            // Each of the three flags keeps its null state. For example, cesantias = null, prima =
            // true and vacaciones = false are sent as NULL, 1 and 0.
            SqlParameter cesantias6Parameter = new SqlParameter { ParameterName = "@cesantias", SqlDbType = SqlDbType.Bit, Direction = ParameterDirection.Input, Value = cesantias.GetValueOrDefault() };
            if (!cesantias.HasValue) cesantias6Parameter.Value = DBNull.Value;
            SqlParameter prima7Parameter = new SqlParameter { ParameterName = "@prima", SqlDbType = SqlDbType.Bit, Direction = ParameterDirection.Input, Value = prima.GetValueOrDefault() };
            if (!prima.HasValue) prima7Parameter.Value = DBNull.Value;
            SqlParameter vacaciones8Parameter = new SqlParameter { ParameterName = "@vacaciones", SqlDbType = SqlDbType.Bit, Direction = ParameterDirection.Input, Value = vacaciones.GetValueOrDefault() };
            if (!vacaciones.HasValue) vacaciones8Parameter.Value = DBNull.Value;
            var procResultParameter = new SqlParameter { ParameterName = "@procResult", SqlDbType = SqlDbType.Int, Direction = ParameterDirection.Output };
            // The nine inputs and the output slot are all passed in one call, and the placeholders
            // name the procedure's inputs in its positional order. The return code is assigned
            // through "EXEC @procResult =".
            var result = Set<NomiPromediosDetalle_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spNomiPromediosDetalle] @Perini, @Perfin, @contratos, @nominas, @conceptoID, @empresaID, @cesantias, @prima, @vacaciones", perini0Parameter, perfin1Parameter, contratos2Parameter, nominas3Parameter, conceptoID4Parameter, empresaID5Parameter, cesantias6Parameter, prima7Parameter, vacaciones8Parameter, procResultParameter).ToList();
            // The cast runs after ToList has drained the rows, which is when SQL Server makes the
            // output value available.
            procResult = (int)procResultParameter.Value;
            return result;
        }
        public async Task<List<NomiPromediosDetalle_Result>> GetNomiPromediosDetalleAsync(DateTime? perini, DateTime? perfin, string contratos, string nominas, string conceptoID, string empresaID, bool? cesantias, bool? prima, bool? vacaciones)
        {
            SqlParameter perini0Parameter = new SqlParameter {ParameterName = "@Perini", SqlDbType = SqlDbType.Date, Direction = ParameterDirection.Input, Value = perini.GetValueOrDefault()};
            if (!perini.HasValue) perini0Parameter.Value = DBNull.Value;
            SqlParameter perfin1Parameter = new SqlParameter {ParameterName = "@Perfin", SqlDbType = SqlDbType.Date, Direction = ParameterDirection.Input, Value = perfin.GetValueOrDefault()};
            if (!perfin.HasValue) perfin1Parameter.Value = DBNull.Value;
            SqlParameter contratos2Parameter = new SqlParameter {ParameterName = "@contratos", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = contratos, Size = -1};
            if (contratos2Parameter.Value == null) contratos2Parameter.Value = DBNull.Value;
            SqlParameter nominas3Parameter = new SqlParameter {ParameterName = "@nominas", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = nominas, Size = -1};
            if (nominas3Parameter.Value == null) nominas3Parameter.Value = DBNull.Value;
            SqlParameter conceptoID4Parameter = new SqlParameter {ParameterName = "@conceptoID", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = conceptoID, Size = 30};
            if (conceptoID4Parameter.Value == null) conceptoID4Parameter.Value = DBNull.Value;
            SqlParameter empresaID5Parameter = new SqlParameter {ParameterName = "@empresaID", SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, Value = empresaID, Size = -1};
            if (empresaID5Parameter.Value == null) empresaID5Parameter.Value = DBNull.Value;
            SqlParameter cesantias6Parameter = new SqlParameter {ParameterName = "@cesantias", SqlDbType = SqlDbType.Bit, Direction = ParameterDirection.Input, Value = cesantias.GetValueOrDefault()};
            if (!cesantias.HasValue) cesantias6Parameter.Value = DBNull.Value;
            SqlParameter prima7Parameter = new SqlParameter {ParameterName = "@prima", SqlDbType = SqlDbType.Bit, Direction = ParameterDirection.Input, Value = prima.GetValueOrDefault()};
            if (!prima.HasValue) prima7Parameter.Value = DBNull.Value;
            SqlParameter vacaciones8Parameter = new SqlParameter {ParameterName = "@vacaciones", SqlDbType = SqlDbType.Bit, Direction = ParameterDirection.Input, Value = vacaciones.GetValueOrDefault()};
            if (!vacaciones.HasValue) vacaciones8Parameter.Value = DBNull.Value;
            // Placeholders and parameter objects follow the same order as in the synchronous EXEC.
            // Reordering either one would shift values into the wrong procedure arguments.
            return await Set<NomiPromediosDetalle_Result>().FromSqlRaw("EXEC [dbo].[spNomiPromediosDetalle] @Perini, @Perfin, @contratos, @nominas, @conceptoID, @empresaID, @cesantias, @prima, @vacaciones", perini0Parameter, perfin1Parameter, contratos2Parameter, nominas3Parameter, conceptoID4Parameter, empresaID5Parameter, cesantias6Parameter, prima7Parameter, vacaciones8Parameter).ToListAsync();
        }
        /// <summary>
        /// Takes seven filter strings: comprobantes, contratos, nominas, cuentas, terceros, fondos
        /// and the company.
        /// </summary>
        public List<NomiProvisiones_Result> GetNomiProvisiones(string comprobantes, string contratos, string nominas, string cuentas, string terceros, string fondos, string empresaID)
        {
            // Forwards every argument to the overload that has an out procResult and discards the
            // returned code.
            return GetNomiProvisiones(comprobantes,contratos,nominas,cuentas,terceros,fondos,empresaID, out int procResult);
        }
    }
}
