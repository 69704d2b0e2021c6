/*
 * Runs SQL Server stored procedures that return rows and turns those rows into lists of result
 * entities through Entity Framework Core. Each method takes Set<T>() of its result type, wraps
 * every argument in a typed SqlParameter with null mapped to DBNull, and passes an EXEC statement
 * plus those parameters to FromSqlRaw before reading all rows. The synchronous methods with an out
 * int also capture the procedure's RETURN value through an output parameter, which they read only
 * after the rows are fully consumed. The async methods and the overloads without out give callers
 * no access to that value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using ERP.Entities.Results;
using Microsoft.Data.SqlClient;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {

        /// <summary>
        /// Runs sp_CIDLineas for a date range and optional filters and returns every row it yields
        /// as CIDLineas_Result. Any argument left null reaches the procedure as SQL NULL. The
        /// procedure's RETURN value is not captured here.
        /// </summary>
        public async Task<List<CIDLineas_Result>> GetCIDLineasAsync(DateTime? perini, DateTime? perfin, string? bodegaID, string? claseDocs, string? turnos, string? areadatosID, string? empresaID)
        {
            // Set<T>() only works if CIDLineas_Result is part of this context's model. The set
            // serves as the entry point for the raw SQL below, which supplies the rows in place of
            // any table query.
            var _ListCIDResuComp_Results = Set<CIDLineas_Result>();

            // SqlDbType.Date sends only the calendar date, so any time of day on perini is
            // dropped. The coalesce to DBNull matters because a SqlParameter whose Value is a
            // plain null is not sent as SQL NULL.
            var sqlParam_Perini = new SqlParameter()
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? Convert.DBNull
            };

            // Same date handling as perini. Nothing here checks that perfin is not earlier than
            // perini, so that case is left to the procedure.
            var sqlParam_Perfin = new SqlParameter()
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? Convert.DBNull
            };

            // Size 6 caps what is transmitted: a longer bodegaID is cut to its first six
            // characters instead of raising an error, so a nine-character value reaches the
            // procedure as only its first six. The CIDResuComp methods declare this same parameter
            // with Size -1 and send it whole.
            var sqlParam_bodegaID = new SqlParameter()
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID == null ? Convert.DBNull : bodegaID,
                Size = 6
            };

            // Size -1 declares nvarchar(max), so the string is sent at full length whatever its
            // size.
            var sqlParam_ClaseDocs = new SqlParameter()
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs == null ? Convert.DBNull : claseDocs,
                Size = -1
            };

            var sqlParam_turnos = new SqlParameter()
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos == null ? Convert.DBNull : turnos,
                Size = -1
            };

            var sqlParam_areadatosID = new SqlParameter()
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID == null ? Convert.DBNull : areadatosID,
                Size = -1
            };

            var sqlParam_empresaID = new SqlParameter()
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID == null ? Convert.DBNull : empresaID,
                Size = -1
            };

            // In the EXEC text the arguments are positional, so their order must match the
            // procedure's own parameter list; the SqlParameter objects are matched to the
            // placeholders by name. Because the SQL is a bare EXEC, no LINQ operator can be
            // composed on it; ToListAsync runs it and buffers every row.
            return await _ListCIDResuComp_Results
                .FromSqlRaw($"EXEC [dbo].[sp_CIDLineas] @Perini, @Perfin, @bodegaID, @ClaseDocs, @turnos, @areadatosID, @empresaID",
                sqlParam_Perini,
                sqlParam_Perfin,
                sqlParam_bodegaID,
                sqlParam_ClaseDocs,
                sqlParam_turnos,
                sqlParam_areadatosID,
                sqlParam_empresaID)
                .ToListAsync();
        }



        /// <summary>
        /// Convenience overload for callers that do not need the procedure's RETURN value.
        /// </summary>
        public List<CIDResuComp_Result> GetCIDResuComp(DateTime? perini, DateTime? perfin, string? bodegaID, string? claseDocs, bool? numPC, string? tipoDocs, string? pCs, string? usuarios, string? turnos, string? areadatosID, string? empresaID, string? campo1)
        {
            // The out variable receives the RETURN value from the full overload and is then
            // discarded.
            return GetCIDResuComp(perini, perfin, bodegaID, claseDocs, numPC, tipoDocs, pCs, usuarios, turnos, areadatosID, empresaID, campo1, out var procResult);
        }


        /// <summary>
        /// Runs sp_CIDResuComp synchronously with the same parameter pattern, adding the NumPC bit
        /// flag and the Campo1 text. It reports the procedure's RETURN value through procResult and
        /// blocks the calling thread until all rows are read.
        /// </summary>
        public List<CIDResuComp_Result> GetCIDResuComp(DateTime? perini, DateTime? perfin, string? bodegaID, string? claseDocs, bool? numPC, string? tipoDocs, string? pCs, string? usuarios, string? turnos, string? areadatosID, string? empresaID, string? campo1, out int procResult)
        {
            var _Listproc_CIDResuComp_Results = Set<CIDResuComp_Result>();

            // Parameter objects are created fresh on each call, because a SqlParameter can belong
            // to only one parameter collection at a time and reusing one across commands would
            // throw.
            var sqlParam_Perini = new SqlParameter()
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? Convert.DBNull
            };

            var sqlParam_Perfin = new SqlParameter()
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? Convert.DBNull
            };

            var sqlParam_bodegaID = new SqlParameter()
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID == null ? Convert.DBNull : bodegaID,
                Size = -1
            };

            var sqlParam_ClaseDocs = new SqlParameter()
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs == null ? Convert.DBNull : claseDocs,
                Size = -1
            };

            // bool? maps to Bit: true sends 1, false sends 0, and null sends SQL NULL, so the
            // procedure can tell all three states apart.
            var sqlParam_NumPC = new SqlParameter()
            {
                ParameterName = "@NumPC",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = numPC ?? Convert.DBNull
            };

            var sqlParam_TipoDocs = new SqlParameter()
            {
                ParameterName = "@TipoDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipoDocs == null ? Convert.DBNull : tipoDocs,
                Size = -1
            };

            var sqlParam_PCs = new SqlParameter()
            {
                ParameterName = "@PCs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = pCs == null ? Convert.DBNull : pCs,
                Size = -1
            };

            var sqlParam_Usuarios = new SqlParameter()
            {
                ParameterName = "@Usuarios",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = usuarios == null ? Convert.DBNull : usuarios,
                Size = -1
            };

            var sqlParam_turnos = new SqlParameter()
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos == null ? Convert.DBNull : turnos,
                Size = -1
            };

            var sqlParam_areadatosID = new SqlParameter()
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID == null ? Convert.DBNull : areadatosID,
                Size = -1
            };

            var sqlParam_empresaID = new SqlParameter()
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID == null ? Convert.DBNull : empresaID,
                Size = -1
            };

            // Campo1 is limited to 20 characters. Longer input is truncated before it reaches the
            // procedure rather than being rejected.
            var sqlParam_Campo1 = new SqlParameter()
            {
                ParameterName = "@Campo1",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = campo1 == null ? Convert.DBNull : campo1,
                Size = 20
            };

            // This is an output-only slot with no Value. SQL Server fills it with the integer the
            // procedure RETURNs, which is 0 when the procedure ends without an explicit RETURN
            // value.
            var sqlParam_procResult = new SqlParameter()
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // "EXEC @procResult = ..." stores the procedure's RETURN value in the output
            // parameter. @procResult is passed to FromSqlRaw with the inputs so SqlClient can bind
            // it, but it is not among the positional arguments after the procedure name.
            var toReturn = _Listproc_CIDResuComp_Results
                .FromSqlRaw($"EXEC @procResult = [dbo].[sp_CIDResuComp] @Perini, @Perfin, @bodegaID, @ClaseDocs, @NumPC, @TipoDocs, @PCs, @Usuarios, @turnos, @areadatosID, @empresaID, @Campo1",
                sqlParam_Perini,
                sqlParam_Perfin,
                sqlParam_bodegaID,
                sqlParam_ClaseDocs,
                sqlParam_NumPC,
                sqlParam_TipoDocs,
                sqlParam_PCs,
                sqlParam_Usuarios,
                sqlParam_turnos,
                sqlParam_areadatosID,
                sqlParam_empresaID,
                sqlParam_Campo1,
                sqlParam_procResult)
                .ToList();

            // Output parameter values are filled in only once the data reader has been read to the
            // end and closed, which is why this read comes after ToList(). Reading it before
            // materializing the rows would find no value. The cast assumes an int is present.
            procResult = (int)sqlParam_procResult.Value;

            return toReturn;
        }

        public async Task<List<CIDResuComp_Result>> GetCIDResuCompAsync(DateTime? perini, DateTime? perfin, string? bodegaID, string? claseDocs, bool? numPC, string? tipoDocs, string? pCs, string? usuarios, string? turnos, string? areadatosID, string? empresaID, string? campo1)
        {
            var _Listproc_CIDResuComp_Results = Set<CIDResuComp_Result>();

            var sqlParam_Perini = new SqlParameter()
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? Convert.DBNull
            };

            var sqlParam_Perfin = new SqlParameter()
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? Convert.DBNull
            };

            // As in the synchronous overload, bodegaID has Size -1 here and is sent at full
            // length. The CIDLineas and CIDServicios methods apply a six-character limit instead.
            var sqlParam_bodegaID = new SqlParameter()
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID == null ? Convert.DBNull : bodegaID,
                Size = -1
            };

            var sqlParam_ClaseDocs = new SqlParameter()
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs == null ? Convert.DBNull : claseDocs,
                Size = -1
            };

            var sqlParam_NumPC = new SqlParameter()
            {
                ParameterName = "@NumPC",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = numPC ?? Convert.DBNull
            };

            var sqlParam_TipoDocs = new SqlParameter()
            {
                ParameterName = "@TipoDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipoDocs == null ? Convert.DBNull : tipoDocs,
                Size = -1
            };

            var sqlParam_PCs = new SqlParameter()
            {
                ParameterName = "@PCs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = pCs == null ? Convert.DBNull : pCs,
                Size = -1
            };

            var sqlParam_Usuarios = new SqlParameter()
            {
                ParameterName = "@Usuarios",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = usuarios == null ? Convert.DBNull : usuarios,
                Size = -1
            };

            var sqlParam_turnos = new SqlParameter()
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos == null ? Convert.DBNull : turnos,
                Size = -1
            };

            var sqlParam_areadatosID = new SqlParameter()
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID == null ? Convert.DBNull : areadatosID,
                Size = -1
            };

            var sqlParam_empresaID = new SqlParameter()
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID == null ? Convert.DBNull : empresaID,
                Size = -1
            };

            var sqlParam_Campo1 = new SqlParameter()
            {
                ParameterName = "@Campo1",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = campo1 == null ? Convert.DBNull : campo1,
                Size = 20
            };

            // ToListAsync reads every row before the task completes, and await rethrows any
            // SqlException raised while the procedure runs. The twelve placeholders must stay in
            // the procedure's parameter order.
            return await _Listproc_CIDResuComp_Results
                .FromSqlRaw($"EXEC [dbo].[sp_CIDResuComp] @Perini, @Perfin, @bodegaID, @ClaseDocs, @NumPC, @TipoDocs, @PCs, @Usuarios, @turnos, @areadatosID, @empresaID, @Campo1",
                sqlParam_Perini,
                sqlParam_Perfin,
                sqlParam_bodegaID,
                sqlParam_ClaseDocs,
                sqlParam_NumPC,
                sqlParam_TipoDocs,
                sqlParam_PCs,
                sqlParam_Usuarios,
                sqlParam_turnos,
                sqlParam_areadatosID,
                sqlParam_empresaID,
                sqlParam_Campo1)
                .ToListAsync();
        }


        /// <summary>
        /// Convenience overload for sp_CIDServicios that drops the RETURN value.
        /// </summary>
        public List<CIDServicios_Result> GetCIDServicios(DateTime? perini, DateTime? perfin, string? bodegaID, string? claseDocs, string? turnos, string? areadatosID, string? empresaID)
        {
            return GetCIDServicios(perini, perfin, bodegaID, claseDocs, turnos, areadatosID, empresaID, out var procResult);
        }


        /// <summary>
        /// Synchronous sp_CIDServicios call taking the same filters as GetCIDLineasAsync, including
        /// the six-character bodegaID limit. It reports the procedure's RETURN value through
        /// procResult.
        /// </summary>
        public List<CIDServicios_Result> GetCIDServicios(DateTime? perini, DateTime? perfin, string? bodegaID, string? claseDocs, string? turnos, string? areadatosID, string? empresaID, out int procResult)
        {
            var _Listproc_CIDServicios_Results = Set<CIDServicios_Result>();

            var sqlParam_Perini = new SqlParameter()
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? Convert.DBNull
            };

            var sqlParam_Perfin = new SqlParameter()
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? Convert.DBNull
            };

            // Here too bodegaID is cut to six characters, matching the CIDLineas method rather
            // than the CIDResuComp ones.
            var sqlParam_bodegaID = new SqlParameter()
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID == null ? Convert.DBNull : bodegaID,
                Size = 6
            };

            var sqlParam_ClaseDocs = new SqlParameter()
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs == null ? Convert.DBNull : claseDocs,
                Size = -1
            };

            var sqlParam_turnos = new SqlParameter()
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos == null ? Convert.DBNull : turnos,
                Size = -1
            };

            var sqlParam_areadatosID = new SqlParameter()
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID == null ? Convert.DBNull : areadatosID,
                Size = -1
            };

            var sqlParam_empresaID = new SqlParameter()
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID == null ? Convert.DBNull : empresaID,
                Size = -1
            };

            // Same output-only slot for the RETURN value as in GetCIDResuComp. It must stay out of
            // the positional argument list in the EXEC text.
            var sqlParam_procResult = new SqlParameter()
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // ToList() fully reads the rows before procResult is touched, following the rule that
            // output values become available only after the reader closes.
            var toReturn = _Listproc_CIDServicios_Results
                .FromSqlRaw($"EXEC @procResult = [dbo].[sp_CIDServicios] @Perini, @Perfin, @bodegaID, @ClaseDocs, @turnos, @areadatosID, @empresaID",
                sqlParam_Perini,
                sqlParam_Perfin,
                sqlParam_bodegaID,
                sqlParam_ClaseDocs,
                sqlParam_turnos,
                sqlParam_areadatosID,
                sqlParam_empresaID,
                sqlParam_procResult)
                .ToList();

            procResult = (int)sqlParam_procResult.Value;

            return toReturn;
        }

        /// <summary>
        /// Async sp_CIDServicios call that matches GetCIDLineasAsync in shape and, like it, does
        /// not capture the RETURN value.
        /// </summary>
        public async Task<List<CIDServicios_Result>> GetCIDServiciosAsync(DateTime? perini, DateTime? perfin, string? bodegaID, string? claseDocs, string? turnos, string? areadatosID, string? empresaID)
        {
            var _Listproc_CIDServicios_Results = Set<CIDServicios_Result>();

            var sqlParam_Perini = new SqlParameter()
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? Convert.DBNull
            };

            var sqlParam_Perfin = new SqlParameter()
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? Convert.DBNull
            };

            var sqlParam_bodegaID = new SqlParameter()
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID == null ? Convert.DBNull : bodegaID,
                Size = 6
            };

            var sqlParam_ClaseDocs = new SqlParameter()
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs == null ? Convert.DBNull : claseDocs,
                Size = -1
            };

            var sqlParam_turnos = new SqlParameter()
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos == null ? Convert.DBNull : turnos,
                Size = -1
            };

            var sqlParam_areadatosID = new SqlParameter()
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID == null ? Convert.DBNull : areadatosID,
                Size = -1
            };

            var sqlParam_empresaID = new SqlParameter()
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID == null ? Convert.DBNull : empresaID,
                Size = -1
            };

            // The argument order here must match sp_CIDServicios's own parameter order, because
            // EXEC passes the arguments positionally.
            return await _Listproc_CIDServicios_Results
                .FromSqlRaw($"EXEC [dbo].[sp_CIDServicios] @Perini, @Perfin, @bodegaID, @ClaseDocs, @turnos, @areadatosID, @empresaID",
                sqlParam_Perini,
                sqlParam_Perfin,
                sqlParam_bodegaID,
                sqlParam_ClaseDocs,
                sqlParam_turnos,
                sqlParam_areadatosID,
                sqlParam_empresaID)
                .ToListAsync();
        }


        /// <summary>
        /// Convenience overload for the CierrePOSCajaOtros query. It passes its eleven arguments
        /// through unchanged and gives the caller no return code.
        /// </summary>
        public List<CierrePOSCajaOtros_Result> GetCierrePOSCajaOtros(DateTime? perini, DateTime? perfin, string? bodegaID, string? cuentas, string? claseDocs, string? pcs, string? usuarios, string? tipoDocs, string? turnos, string? areadatosID, string? empresaID)
        {
            // Forwards to the overload that takes an out int and discards the value that overload
            // reports.
            return GetCierrePOSCajaOtros(perini, perfin, bodegaID, cuentas, claseDocs, pcs, usuarios, tipoDocs, turnos, areadatosID, empresaID, out var procResult);
        }
    }
}
