/*
 * Runs the stored procedures sp_DocsResursiv and sp_EstadoCaja as methods on the EF Core context
 * and maps their rows to DocsResursiv_Result and EstadoCaja_Result. Each method builds a
 * SqlParameter array, turning every null argument into DBNull so the procedure sees SQL NULL. It
 * then runs an EXEC through FromSqlRaw and reads all rows into a list. The synchronous variants
 * add an output @procResult that holds the procedure's return value and read it after the rows.
 * The async variants skip that parameter and return only rows, and the overloads without an out
 * argument pass their arguments on and drop the status code.
 */
using ERP.Constants;
using ERP.Entities;
using ERP.Entities.Mobile;
using ERP.Entities.Results;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ERP.DAL.Core
{
    public partial class ERPContext
    {
        //Used by Reports
        public List<DocsResursiv_Result> GetDocsResursiv(DateTime? perini, DateTime? perfin, string terceroID, string clasedoc, bool? sinCruzar, string tipo, string numero, string areadatosID, string empresaID, out int procResult)
        {
            // The array holds nine inputs followed by one output, so @procResult sits at index 9;
            // adding a parameter means changing both the array size and the index read below.
            // Fixed NVarChar sizes (12, 2, 4, 10) set the declared width, and -1 declares
            // nvarchar(max).
            SqlParameter[] _params = new SqlParameter[10]
            {
            new SqlParameter("@Perini", SqlDbType.Date) { Direction = ParameterDirection.Input, Value = perini == null ? DBNull.Value : (object)perini },
            new SqlParameter("@Perfin", SqlDbType.Date) { Direction = ParameterDirection.Input, Value = perfin == null ? DBNull.Value : (object)perfin },
            new SqlParameter("@terceroID", SqlDbType.NVarChar, 12) { Direction = ParameterDirection.Input, Value = terceroID ?? (object)DBNull.Value },
            new SqlParameter("@clasedoc", SqlDbType.NVarChar, 2) { Direction = ParameterDirection.Input, Value = clasedoc ?? (object)DBNull.Value },
            new SqlParameter("@SinCruzar", SqlDbType.Bit) { Direction = ParameterDirection.Input, Value = sinCruzar == null ? DBNull.Value : (object)sinCruzar },
            new SqlParameter("@tipo", SqlDbType.NVarChar, 4) { Direction = ParameterDirection.Input, Value = tipo ?? (object)DBNull.Value },
            new SqlParameter("@numero", SqlDbType.NVarChar, 10) { Direction = ParameterDirection.Input, Value = numero ?? (object)DBNull.Value },
            new SqlParameter("@areadatosID", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = areadatosID ?? (object)DBNull.Value },
            new SqlParameter("@empresaID", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = empresaID ?? (object)DBNull.Value },
            new SqlParameter("@procResult", SqlDbType.Int) { Direction = ParameterDirection.Output },
            };
            // The names in the EXEC text bind to the SqlParameter objects by name, but the
            // procedure receives them by position, so the argument order in the string must follow
            // the procedure's signature. Prefixing with @procResult = puts the procedure's integer
            // return value into the output parameter.
            var result = this.Set<DocsResursiv_Result>().FromSqlRaw(
            "EXEC @procResult = [dbo].[sp_DocsResursiv] @Perini, @Perfin, @terceroID, @clasedoc, @SinCruzar, @tipo, @numero, @areadatosID, @empresaID", _params).ToList();
            // ToList has already read every row by this point. SqlClient fills output parameters
            // only after the data reader is finished, so this read has to come after the query is
            // materialized. Index 9 is the @procResult entry built last in the array above.
            procResult = (int)_params[9].Value;
            // The list can be empty when the procedure returns no rows; the status in procResult
            // is set either way.
            return result;
        }

        /// <summary>
        /// Used by Reports asynchronously
        /// </summary>
        public async Task<List<DocsResursiv_Result>> GetDocsResursivAsync(DateTime? perini, DateTime? perfin, string terceroID, string clasedoc, bool? sinCruzar, string tipo, string numero, string areadatosID, string empresaID)
        {
            // This is the same input set as the synchronous version but without the @procResult
            // output, so the array has nine entries and the caller gets no return code.
            SqlParameter[] _params = new SqlParameter[9]
            {
            new SqlParameter("@Perini", SqlDbType.Date) { Direction = ParameterDirection.Input, Value = perini == null ? DBNull.Value : (object)perini },
            new SqlParameter("@Perfin", SqlDbType.Date) { Direction = ParameterDirection.Input, Value = perfin == null ? DBNull.Value : (object)perfin },
            new SqlParameter("@terceroID", SqlDbType.NVarChar, 12) { Direction = ParameterDirection.Input, Value = terceroID ?? (object)DBNull.Value },
            new SqlParameter("@clasedoc", SqlDbType.NVarChar, 2) { Direction = ParameterDirection.Input, Value = clasedoc ?? (object)DBNull.Value },
            new SqlParameter("@SinCruzar", SqlDbType.Bit) { Direction = ParameterDirection.Input, Value = sinCruzar == null ? DBNull.Value : (object)sinCruzar },
            new SqlParameter("@tipo", SqlDbType.NVarChar, 4) { Direction = ParameterDirection.Input, Value = tipo ?? (object)DBNull.Value },
            new SqlParameter("@numero", SqlDbType.NVarChar, 10) { Direction = ParameterDirection.Input, Value = numero ?? (object)DBNull.Value },
            new SqlParameter("@areadatosID", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = areadatosID ?? (object)DBNull.Value },
            new SqlParameter("@empresaID", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = empresaID ?? (object)DBNull.Value },
            };
            // The EXEC has no @procResult = prefix, so any value the procedure returns is not
            // captured. ToListAsync reads the whole result set before the task completes.
            var result = await this.Set<DocsResursiv_Result>().FromSqlRaw("EXEC [dbo].[sp_DocsResursiv] @Perini, @Perfin, @terceroID, @clasedoc, @SinCruzar, @tipo, @numero, @areadatosID, @empresaID", _params).ToListAsync();
            // The result may be an empty list but is not null.
            return result;
        }

        /// <summary>
        /// This overload has no out argument and passes every argument on to the overload that
        /// takes one. The procedure's return value is thrown away.
        /// </summary>
        public List<EstadoCaja_Result> GetEstadoCaja(DateTime? perini, DateTime? perfin, string agrupa, string cuentas, string tipoDocs, string usuarios, string pcs, bool? fechaReal, bool? detallar, bool? resumenComprob, bool? resumenFPAgo, string bodegaID, string turnos, string areadatosID, string empresaID)
        {
            // procResult is a local out variable that this method never reads, so callers get only
            // the rows.
            return GetEstadoCaja(perini, perfin, agrupa, cuentas, tipoDocs, usuarios, pcs, fechaReal, detallar, resumenComprob, resumenFPAgo, bodegaID, turnos, areadatosID, empresaID, out int procResult);
        }

        /// <summary>
        /// Used by Reports
        /// </summary>
        public List<EstadoCaja_Result> GetEstadoCaja(DateTime? perini, DateTime? perfin, string agrupa, string cuentas, string tipoDocs, string usuarios, string pcs, bool? fechaReal, bool? detallar, bool? resumenComprob, bool? resumenFPAgo, string bodegaID, string turnos, string areadatosID, string empresaID, out int procResult)
        {
            // There are fifteen inputs followed by the output, which puts @procResult at index 15.
            // The bool? flags map to SQL bit, and null becomes DBNull rather than false. The
            // list-like filters (Cuentas, TipoDocs, Usuarios, Pcs, turnos) go through as single
            // nvarchar(max) strings. No splitting happens here.
            SqlParameter[] _params = new SqlParameter[16]
            {
            new SqlParameter("@Perini", SqlDbType.Date) { Direction = ParameterDirection.Input, Value = perini == null ? DBNull.Value : (object)perini },
            new SqlParameter("@Perfin", SqlDbType.Date) { Direction = ParameterDirection.Input, Value = perfin == null ? DBNull.Value : (object)perfin },
            new SqlParameter("@Agrupa", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = agrupa ?? (object)DBNull.Value },
            new SqlParameter("@Cuentas", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = cuentas ?? (object)DBNull.Value },
            new SqlParameter("@TipoDocs", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = tipoDocs ?? (object)DBNull.Value },
            new SqlParameter("@Usuarios", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = usuarios ?? (object)DBNull.Value },
            new SqlParameter("@Pcs", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = pcs ?? (object)DBNull.Value },
            new SqlParameter("@FechaReal", SqlDbType.Bit) { Direction = ParameterDirection.Input,  Value = fechaReal == null ? DBNull.Value : (object)fechaReal },
            new SqlParameter("@Detallar", SqlDbType.Bit) { Direction = ParameterDirection.Input,  Value = detallar == null ? DBNull.Value : (object)detallar },
            new SqlParameter("@ResumenComprob", SqlDbType.Bit) { Direction = ParameterDirection.Input,  Value = resumenComprob == null ? DBNull.Value : (object)resumenComprob },
            new SqlParameter("@ResumenFPAgo", SqlDbType.Bit) { Direction = ParameterDirection.Input,  Value = resumenFPAgo == null ? DBNull.Value : (object)resumenFPAgo },
            new SqlParameter("@bodegaID", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = bodegaID ?? (object)DBNull.Value },
            new SqlParameter("@turnos", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = turnos ?? (object)DBNull.Value },
            new SqlParameter("@areadatosID", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = areadatosID ?? (object)DBNull.Value },
            new SqlParameter("@empresaID", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = empresaID ?? (object)DBNull.Value },
            new SqlParameter("@procResult", SqlDbType.Int) { Direction = ParameterDirection.Output },
            };
            // The EXEC argument order, from @Perini through @empresaID, must match the positional
            // signature of sp_EstadoCaja. Reordering the SqlParameter array alone does not change
            // what the procedure receives, because parameters bind by name.
            var result = this.Set<EstadoCaja_Result>().FromSqlRaw(
            "EXEC @procResult = [dbo].[sp_EstadoCaja] @Perini, @Perfin, @Agrupa, @Cuentas, @TipoDocs, @Usuarios, @Pcs, @FechaReal, @Detallar, @ResumenComprob, @ResumenFPAgo, @bodegaID, @turnos, @areadatosID, @empresaID", _params).ToList();
            // This read must come after ToList, since the output value is only available once the
            // reader has been consumed. The index 15 depends on @procResult staying the last
            // element of the sixteen-entry array.
            procResult = (int)_params[15].Value;
            // The rows are returned as read from the procedure. This method does not filter or
            // sort them further.
            return result;
        }

        /// <summary>
        /// Used by Reports asynchronously
        /// </summary>
        public async Task<List<EstadoCaja_Result>> GetEstadoCajaAsync(DateTime? perini, DateTime? perfin, string agrupa, string cuentas, string tipoDocs, string usuarios, string pcs, bool? fechaReal, bool? detallar, bool? resumenComprob, bool? resumenFPAgo, string bodegaID, string turnos, string areadatosID, string empresaID)
        {
            // This mirrors the synchronous parameter list minus the output, giving fifteen inputs
            // with the same names, types and null handling.
            SqlParameter[] _params = new SqlParameter[15]
            {
            new SqlParameter("@Perini", SqlDbType.Date) { Direction = ParameterDirection.Input, Value = perini == null ? DBNull.Value : (object)perini },
            new SqlParameter("@Perfin", SqlDbType.Date) { Direction = ParameterDirection.Input, Value = perfin == null ? DBNull.Value : (object)perfin },
            new SqlParameter("@Agrupa", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = agrupa ?? (object)DBNull.Value },
            new SqlParameter("@Cuentas", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = cuentas ?? (object)DBNull.Value },
            new SqlParameter("@TipoDocs", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = tipoDocs ?? (object)DBNull.Value },
            new SqlParameter("@Usuarios", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = usuarios ?? (object)DBNull.Value },
            new SqlParameter("@Pcs", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = pcs ?? (object)DBNull.Value },
            new SqlParameter("@FechaReal", SqlDbType.Bit) { Direction = ParameterDirection.Input,  Value = fechaReal == null ? DBNull.Value : (object)fechaReal },
            new SqlParameter("@Detallar", SqlDbType.Bit) { Direction = ParameterDirection.Input,  Value = detallar == null ? DBNull.Value : (object)detallar },
            new SqlParameter("@ResumenComprob", SqlDbType.Bit) { Direction = ParameterDirection.Input,  Value = resumenComprob == null ? DBNull.Value : (object)resumenComprob },
            new SqlParameter("@ResumenFPAgo", SqlDbType.Bit) { Direction = ParameterDirection.Input,  Value = resumenFPAgo == null ? DBNull.Value : (object)resumenFPAgo },
            new SqlParameter("@bodegaID", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = bodegaID ?? (object)DBNull.Value },
            new SqlParameter("@turnos", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = turnos ?? (object)DBNull.Value },
            new SqlParameter("@areadatosID", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = areadatosID ?? (object)DBNull.Value },
            new SqlParameter("@empresaID", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Input, Value = empresaID ?? (object)DBNull.Value },
            };
            // Without the @procResult = prefix the procedure's return status is lost. Changes to
            // the parameter order in the SQL text must be kept in step with the synchronous
            // version.
            var result = await this.Set<EstadoCaja_Result>().FromSqlRaw("EXEC [dbo].[sp_EstadoCaja] @Perini, @Perfin, @Agrupa, @Cuentas, @TipoDocs, @Usuarios, @Pcs, @FechaReal, @Detallar, @ResumenComprob, @ResumenFPAgo, @bodegaID, @turnos, @areadatosID, @empresaID", _params).ToListAsync();
            // The list may be empty when no movements match the filters.
            return result;
        }

        /// <summary>
        /// Like the GetEstadoCaja overload without out, this takes the same fifteen filter
        /// arguments and returns only the EstadoCajaTurnos_Result rows. The flag here is spelled
        /// resumenFPago.
        /// </summary>
        public List<EstadoCajaTurnos_Result> GetEstadoCajaTurnos(DateTime? perini, DateTime? perfin, string agrupa, string cuentas, string tipoDocs, string usuarios, string pcs, bool? fechaReal, bool? detallar, bool? resumenComprob, bool? resumenFPago, string bodegaID, string turnos, string areadatosID, string empresaID)
        {
            // All arguments pass through in the same order. The local procResult is discarded, so
            // any status the out overload reports is not visible to callers of this method.
            return GetEstadoCajaTurnos(perini, perfin, agrupa, cuentas, tipoDocs, usuarios, pcs, fechaReal, detallar, resumenComprob, resumenFPago, bodegaID, turnos, areadatosID, empresaID, out int procResult);
        }

    }
}
