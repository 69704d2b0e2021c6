/*
 * Runs the point-of-sale closing stored procedures for users and sales, and maps each returned row
 * to a result entity through Entity Framework Core. Each method builds one SqlParameter per
 * argument, turning null arguments into DBNull, and then executes a single EXEC statement with
 * FromSqlRaw. The synchronous variants also capture the procedure's integer return status into an
 * out parameter. The asynchronous variants leave that status out. The parameterless-status
 * overloads of GetCierrePOSVentas and GetConteoCaja forward to the overloads that take an out int
 * and discard the status they produce.
 */
using ERP.Entities.Results;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using ERP.Constants;
using Microsoft.Data.SqlClient;
using System.Data;
using ERP.Entities.Mobile;

namespace ERP.DAL.Core
{
    public partial class ERPContext : Microsoft.EntityFrameworkCore.DbContext, IERPContext
    {
        #region Procedimientos
        /// <summary>
        /// Calls dbo.sp_CierrePOSUsuarios with the twelve filter arguments and returns every row it
        /// produces as CierrePOSUsuarios_Result. The procedure's return status is written to
        /// procResult. The rows are read in full before the method returns, so no query stays open
        /// afterwards. Any argument may be null; the procedure then receives SQL NULL for that
        /// parameter and decides for itself what a missing filter means.
        /// </summary>
        public List<CierrePOSUsuarios_Result> GetCierrePOSUsuarios(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? detaItems, string agrupa, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID, out int procResult)
        {
            // A new SqlParameter is created on every call because SqlClient lets one parameter
            // instance belong to only one command at a time. Reusing these objects across calls
            // would fail. The cast to object lets the ?? operator combine a nullable DateTime with
            // DBNull, so a null start date is sent as SQL NULL.
            SqlParameter parameterperini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value
            };

            // SqlDbType.Date keeps only the calendar day and drops the time, so a value of 18:30
            // on some day is sent as that day alone.
            SqlParameter parameterperfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };

            // Size -1 sends the string as nvarchar(max), so long values such as delimited lists of
            // identifiers are not cut short on the client side.
            SqlParameter parameterbodegaID = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID,
                Size = -1
            };
            // SqlParameter does not translate a null Value into SQL NULL by itself, so the value
            // is replaced with DBNull here. An empty string is not null and is passed through as
            // an empty nvarchar.
            if (parameterbodegaID.Value == null) parameterbodegaID.Value = DBNull.Value;

            SqlParameter parameterclaseDocs = new SqlParameter
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs,
                Size = -1
            };
            if (parameterclaseDocs.Value == null) parameterclaseDocs.Value = DBNull.Value;

            // A nullable bool maps to a bit parameter: true becomes 1, false becomes 0 and null
            // becomes SQL NULL.
            SqlParameter parameterdetaItems = new SqlParameter
            {
                ParameterName = "@DetaItems",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = detaItems ?? (object)DBNull.Value
            };

            // Each remaining string filter below follows the same pattern: an nvarchar(max) input,
            // with null replaced by DBNull on the next line.
            SqlParameter parameteragrupa = new SqlParameter
            {
                ParameterName = "@Agrupa",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = agrupa,
                Size = -1
            };
            if (parameteragrupa.Value == null) parameteragrupa.Value = DBNull.Value;

            SqlParameter parametertipoDocs = new SqlParameter
            {
                ParameterName = "@TipoDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipoDocs,
                Size = -1
            };
            if (parametertipoDocs.Value == null) parametertipoDocs.Value = DBNull.Value;

            SqlParameter parameterpCs = new SqlParameter
            {
                ParameterName = "@PCs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = pCs,
                Size = -1
            };
            if (parameterpCs.Value == null) parameterpCs.Value = DBNull.Value;

            SqlParameter parameterusuarios = new SqlParameter
            {
                ParameterName = "@Usuarios",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = usuarios,
                Size = -1
            };
            if (parameterusuarios.Value == null) parameterusuarios.Value = DBNull.Value;

            SqlParameter parameterturnos = new SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos,
                Size = -1
            };
            if (parameterturnos.Value == null) parameterturnos.Value = DBNull.Value;

            SqlParameter parameterareadatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if (parameterareadatosID.Value == null) parameterareadatosID.Value = DBNull.Value;

            SqlParameter parameterempresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if (parameterempresaID.Value == null) parameterempresaID.Value = DBNull.Value;

            // The output parameter has no Value when it is created. It receives the integer that
            // the procedure returns through the EXEC @procResult = form used in the statement
            // below.
            var parameterprocResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // The EXEC arguments are positional, so the order of the parameter names in this text
            // must match the order in which the procedure declares its parameters. The parameter
            // objects are matched by their names, not by their position in the array. ToList runs
            // the query at once. Adding LINQ operators before it would make Entity Framework try
            // to wrap the EXEC in a larger query, and SQL Server does not allow that.
            // CierrePOSUsuarios_Result must be part of the context's model for Set to accept it.
            var _ret = Set<CierrePOSUsuarios_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_CierrePOSUsuarios] @Perini, @Perfin, @bodegaID, @ClaseDocs, @DetaItems, @Agrupa, @TipoDocs, @PCs, @Usuarios, @turnos, @areadatosID, @empresaID", parameterperini, parameterperfin, parameterbodegaID, parameterclaseDocs, parameterdetaItems, parameteragrupa, parametertipoDocs, parameterpCs, parameterusuarios, parameterturnos, parameterareadatosID, parameterempresaID, parameterprocResult).ToList();

            // Output parameter values are only available once the result set has been fully read,
            // which ToList has already done. Reading Value before that point would give no result.
            // The direct cast expects an int to be present.
            procResult = (int)parameterprocResult.Value;

            return _ret;
        }
        /// <summary>
        /// This is the asynchronous counterpart of GetCierrePOSUsuarios. It builds the same twelve
        /// input parameters with the same rules for null values, but it has no output parameter.
        /// The procedure's return status is therefore neither captured nor exposed, and the task's
        /// result contains only the rows.
        /// </summary>
        public async Task<List<CierrePOSUsuarios_Result>> GetCierrePOSUsuariosAsync(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? detaItems, string agrupa, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID)
        {
            // The parameters are built in the same way as in the synchronous version. A change to
            // a name, type or null rule there has to be made here too, or the two variants will
            // send different values.
            SqlParameter parameterperini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value
            };

            SqlParameter parameterperfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };

            SqlParameter parameterbodegaID = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID,
                Size = -1
            };
            if (parameterbodegaID.Value == null) parameterbodegaID.Value = DBNull.Value;

            SqlParameter parameterclaseDocs = new SqlParameter
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs,
                Size = -1
            };
            if (parameterclaseDocs.Value == null) parameterclaseDocs.Value = DBNull.Value;

            SqlParameter parameterdetaItems = new SqlParameter
            {
                ParameterName = "@DetaItems",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = detaItems ?? (object)DBNull.Value
            };

            SqlParameter parameteragrupa = new SqlParameter
            {
                ParameterName = "@Agrupa",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = agrupa,
                Size = -1
            };
            if (parameteragrupa.Value == null) parameteragrupa.Value = DBNull.Value;

            SqlParameter parametertipoDocs = new SqlParameter
            {
                ParameterName = "@TipoDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipoDocs,
                Size = -1
            };
            if (parametertipoDocs.Value == null) parametertipoDocs.Value = DBNull.Value;

            SqlParameter parameterpCs = new SqlParameter
            {
                ParameterName = "@PCs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = pCs,
                Size = -1
            };
            if (parameterpCs.Value == null) parameterpCs.Value = DBNull.Value;

            SqlParameter parameterusuarios = new SqlParameter
            {
                ParameterName = "@Usuarios",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = usuarios,
                Size = -1
            };
            if (parameterusuarios.Value == null) parameterusuarios.Value = DBNull.Value;

            SqlParameter parameterturnos = new SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos,
                Size = -1
            };
            if (parameterturnos.Value == null) parameterturnos.Value = DBNull.Value;

            SqlParameter parameterareadatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if (parameterareadatosID.Value == null) parameterareadatosID.Value = DBNull.Value;

            SqlParameter parameterempresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if (parameterempresaID.Value == null) parameterempresaID.Value = DBNull.Value;


            // The EXEC text has no @procResult = assignment, so the return status is lost.
            // ToListAsync reads every row before the task completes.
            return await Set<CierrePOSUsuarios_Result>().FromSqlRaw("EXEC [dbo].[sp_CierrePOSUsuarios] @Perini, @Perfin, @bodegaID, @ClaseDocs, @DetaItems, @Agrupa, @TipoDocs, @PCs, @Usuarios, @turnos, @areadatosID, @empresaID", parameterperini, parameterperfin, parameterbodegaID, parameterclaseDocs, parameterdetaItems, parameteragrupa, parametertipoDocs, parameterpCs, parameterusuarios, parameterturnos, parameterareadatosID, parameterempresaID).ToListAsync();
        }
        /// <summary>
        /// This convenience overload is for callers that do not need the return status. It forwards
        /// every argument unchanged and throws the status away.
        /// </summary>
        public List<CierrePOSVentas_Result> GetCierrePOSVentas(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? detaItems, string agrupa, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID)
        {
            int procresult;
            // The local variable exists only to satisfy the out argument of the full overload. Its
            // value is never read.
            return GetCierrePOSVentas(perini, perfin, bodegaID, claseDocs, detaItems, agrupa, tipoDocs, pCs, usuarios, turnos, areadatosID, empresaID, out procresult);
        }
        /// <summary>
        /// This method has the same shape as GetCierrePOSUsuarios, including the same twelve
        /// arguments and the same null and type rules. It calls dbo.sp_CierrePOSVentas and maps the
        /// rows to CierrePOSVentas_Result. The procedure's return status goes to procResult.
        /// </summary>
        public List<CierrePOSVentas_Result> GetCierrePOSVentas(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? detaItems, string agrupa, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID, out int procResult)
        {
            // Fresh parameter instances are created for this call. The date arguments lose their
            // time part because the parameters are typed as Date.
            SqlParameter parameterperini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value
            };

            SqlParameter parameterperfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };

            SqlParameter parameterbodegaID = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID,
                Size = -1
            };
            // A null warehouse identifier is sent as SQL NULL, not as an empty string.
            if (parameterbodegaID.Value == null) parameterbodegaID.Value = DBNull.Value;

            SqlParameter parameterclaseDocs = new SqlParameter
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs,
                Size = -1
            };
            if (parameterclaseDocs.Value == null) parameterclaseDocs.Value = DBNull.Value;

            SqlParameter parameterdetaItems = new SqlParameter
            {
                ParameterName = "@DetaItems",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = detaItems ?? (object)DBNull.Value
            };

            SqlParameter parameteragrupa = new SqlParameter
            {
                ParameterName = "@Agrupa",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = agrupa,
                Size = -1
            };
            if (parameteragrupa.Value == null) parameteragrupa.Value = DBNull.Value;

            SqlParameter parametertipoDocs = new SqlParameter
            {
                ParameterName = "@TipoDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipoDocs,
                Size = -1
            };
            if (parametertipoDocs.Value == null) parametertipoDocs.Value = DBNull.Value;

            SqlParameter parameterpCs = new SqlParameter
            {
                ParameterName = "@PCs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = pCs,
                Size = -1
            };
            if (parameterpCs.Value == null) parameterpCs.Value = DBNull.Value;

            SqlParameter parameterusuarios = new SqlParameter
            {
                ParameterName = "@Usuarios",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = usuarios,
                Size = -1
            };
            if (parameterusuarios.Value == null) parameterusuarios.Value = DBNull.Value;

            SqlParameter parameterturnos = new SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos,
                Size = -1
            };
            if (parameterturnos.Value == null) parameterturnos.Value = DBNull.Value;

            SqlParameter parameterareadatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if (parameterareadatosID.Value == null) parameterareadatosID.Value = DBNull.Value;

            SqlParameter parameterempresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if (parameterempresaID.Value == null) parameterempresaID.Value = DBNull.Value;

            // The output parameter receives the return status of sp_CierrePOSVentas through the
            // EXEC assignment below.
            var parameterprocResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // The positional argument order in the EXEC text must match the procedure's parameter
            // order. ToList runs the statement straight away, which keeps Entity Framework from
            // trying to compose further SQL around it.
            var _ret = Set<CierrePOSVentas_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_CierrePOSVentas] @Perini, @Perfin, @bodegaID, @ClaseDocs, @DetaItems, @Agrupa, @TipoDocs, @PCs, @Usuarios, @turnos, @areadatosID, @empresaID", parameterperini, parameterperfin, parameterbodegaID, parameterclaseDocs, parameterdetaItems, parameteragrupa, parametertipoDocs, parameterpCs, parameterusuarios, parameterturnos, parameterareadatosID, parameterempresaID, parameterprocResult).ToList();

            // This value can only be read here, after the rows have been materialised and the
            // reader has been closed.
            procResult = (int)parameterprocResult.Value;

            return _ret;
        }
        /// <summary>
        /// This is the asynchronous counterpart of GetCierrePOSVentas. It builds the same inputs
        /// but has no output parameter, so the procedure's return status is not available to the
        /// caller.
        /// </summary>
        public async Task<List<CierrePOSVentas_Result>> GetCierrePOSVentasAsync(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? detaItems, string agrupa, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID)
        {
            SqlParameter parameterperini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value
            };

            SqlParameter parameterperfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };

            SqlParameter parameterbodegaID = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID,
                Size = -1
            };
            if (parameterbodegaID.Value == null) parameterbodegaID.Value = DBNull.Value;

            SqlParameter parameterclaseDocs = new SqlParameter
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs,
                Size = -1
            };
            if (parameterclaseDocs.Value == null) parameterclaseDocs.Value = DBNull.Value;

            SqlParameter parameterdetaItems = new SqlParameter
            {
                ParameterName = "@DetaItems",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = detaItems ?? (object)DBNull.Value
            };

            SqlParameter parameteragrupa = new SqlParameter
            {
                ParameterName = "@Agrupa",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = agrupa,
                Size = -1
            };
            if (parameteragrupa.Value == null) parameteragrupa.Value = DBNull.Value;

            SqlParameter parametertipoDocs = new SqlParameter
            {
                ParameterName = "@TipoDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipoDocs,
                Size = -1
            };
            if (parametertipoDocs.Value == null) parametertipoDocs.Value = DBNull.Value;

            SqlParameter parameterpCs = new SqlParameter
            {
                ParameterName = "@PCs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = pCs,
                Size = -1
            };
            if (parameterpCs.Value == null) parameterpCs.Value = DBNull.Value;

            SqlParameter parameterusuarios = new SqlParameter
            {
                ParameterName = "@Usuarios",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = usuarios,
                Size = -1
            };
            if (parameterusuarios.Value == null) parameterusuarios.Value = DBNull.Value;

            SqlParameter parameterturnos = new SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos,
                Size = -1
            };
            if (parameterturnos.Value == null) parameterturnos.Value = DBNull.Value;

            SqlParameter parameterareadatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if (parameterareadatosID.Value == null) parameterareadatosID.Value = DBNull.Value;

            SqlParameter parameterempresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if (parameterempresaID.Value == null) parameterempresaID.Value = DBNull.Value;


            // The EXEC text has no status assignment. The awaited ToListAsync gives back every row
            // of sp_CierrePOSVentas as CierrePOSVentas_Result.
            return await Set<CierrePOSVentas_Result>().FromSqlRaw("EXEC [dbo].[sp_CierrePOSVentas] @Perini, @Perfin, @bodegaID, @ClaseDocs, @DetaItems, @Agrupa, @TipoDocs, @PCs, @Usuarios, @turnos, @areadatosID, @empresaID", parameterperini, parameterperfin, parameterbodegaID, parameterclaseDocs, parameterdetaItems, parameteragrupa, parametertipoDocs, parameterpCs, parameterusuarios, parameterturnos, parameterareadatosID, parameterempresaID).ToListAsync();
        }
        /// <summary>
        /// This overload takes seven string arguments, all passed as text, and returns the
        /// ConteoCaja_Result rows for them. It does not need the return status, so it forwards the
        /// arguments to the overload that takes an out int.
        /// </summary>
        public List<ConteoCaja_Result> GetConteoCaja(string vrEfectivo, string vrTarjetas, string vrOtros, string tarjetas, string otros, string vrTotalConteo, string vrBase)
        {
            int procresult;
            // The arguments are passed in the same order they were received. The status written
            // into procresult is discarded when the method returns.
            return GetConteoCaja(vrEfectivo, vrTarjetas, vrOtros, tarjetas, otros, vrTotalConteo, vrBase, out procresult);
        }
        #endregion
    }
}
