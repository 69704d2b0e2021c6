/*
 * Runs a family of SQL Server stored procedures through EF Core raw SQL and materializes their
 * rows as ListComp_Result, ListCompEG_Result, ListCompFC_Result and ListCompNI_Result lists. Every
 * method takes the same nine optional filters, turns each into a typed SqlParameter with null
 * mapped to SQL NULL, and passes them by position in an EXEC statement, so the procedures'
 * parameter order must match the order written in each command text. The async methods return rows
 * only, while the synchronous overloads with an out argument also capture the procedure's integer
 * return code through an output parameter. The short synchronous overloads forward to those out
 * overloads and discard the code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using System.Data.SqlTypes;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Internal;
using Microsoft.EntityFrameworkCore.Storage;
using System.Data.Common;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;

using ERP.Constants;
using ERP.Entities;
using Microsoft.Data.SqlClient;
using System.Threading.Tasks;
using ERP.Entities.Results;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {

        #region Stored Procedures

        #region ListComp

        /// <summary>
        /// Executes sp_ListComp and awaits all rows into a list; the procedure's return code is not
        /// captured here, unlike the synchronous EG and FC overloads. Every argument may be null,
        /// and each null reaches the procedure as SQL NULL. The result type must be part of this
        /// context's model for Set&lt;ListComp_Result&gt;() to work.
        /// </summary>
        public async Task<List<ListComp_Result>> GetListCompAsync(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID)
        {




            // The Date type sends only the calendar day, so any time of day in perini is dropped
            // before the procedure sees it. The (object) cast is needed because ?? cannot combine
            // DateTime? and DBNull directly; a null nullable boxes to null, and DBNull.Value is
            // then substituted.
            SqlParameter periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perini ?? DBNull.Value
            };

            // Same Date handling as @Perini. Nothing here checks that perfin is not earlier than
            // perini; any such rule is left to the procedure.
            SqlParameter perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perfin ?? DBNull.Value
            };

            // Size = -1 declares the parameter as nvarchar(max), so a tipodocID of any length is
            // sent whole.
            SqlParameter tipodocIDParameter = new SqlParameter
            {
                ParameterName = "@tipodocID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)tipodocID ?? DBNull.Value,
                Size = -1
            };

            // Sent as nvarchar(max) like @tipodocID; how a list-like value in clasedocs is
            // interpreted is up to the procedure.
            SqlParameter clasedocsParameter = new SqlParameter
            {
                ParameterName = "@clasedocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)clasedocs ?? DBNull.Value,
                Size = -1
            };

            // Unlike the other text filters, terceroID is declared as nvarchar(12). SqlClient
            // sends at most Size characters of an input string, so a 15-character value would
            // reach the procedure as its first 12 characters.
            SqlParameter terceroIDParameter = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)terceroID ?? DBNull.Value,
                Size = 12
            };

            // Bit maps true to 1 and false to 0, and null to NULL, giving the procedure three
            // distinct states for the detalle flag.
            SqlParameter detalleParameter = new SqlParameter
            {
                ParameterName = "@Detalle",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)detalle ?? DBNull.Value
            };

            // Same three-state Bit mapping as @Detalle, applied to the anulados flag.
            SqlParameter anuladosParameter = new SqlParameter
            {
                ParameterName = "@Anulados",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)anulados ?? DBNull.Value
            };

            // Unbounded nvarchar(max) input; null becomes SQL NULL.
            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? DBNull.Value,
                Size = -1
            };

            // Unbounded nvarchar(max) input for the company filter; null becomes SQL NULL.
            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? DBNull.Value,
                Size = -1
            };

            // EF matches each @name in the command text to the SqlParameter with that
            // ParameterName, but EXEC passes the values positionally, so reordering the names here
            // changes which procedure argument each value fills. An EXEC cannot be composed over,
            // so the query must be materialized directly; a LINQ operator such as Where added
            // before ToListAsync would make EF wrap the EXEC in a subquery, which SQL Server
            // rejects. The returned columns must match the mapping of ListComp_Result.
            var ret = await Set<ListComp_Result>()
                .FromSqlRaw("EXEC [dbo].[sp_ListComp] @Perini, @Perfin, @tipodocID, @clasedocs, @terceroID, @Detalle, @Anulados, @areadatosID, @empresaID", new object[] { periniParameter, perfinParameter, tipodocIDParameter, clasedocsParameter, terceroIDParameter, detalleParameter, anuladosParameter, areadatosIDParameter, empresaIDParameter })
                .ToListAsync();


            // When the procedure returns no rows, this is an empty list, not null.
            return ret;
        }

        #endregion

        #region ListCompEG

        /// <summary>
        /// Same parameter set and flow as GetListCompAsync, but it calls sp_ListCompEG and maps
        /// rows to ListCompEG_Result; no return code is read.
        /// </summary>
        public async Task<List<ListCompEG_Result>> GetListCompEGAsync(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID)
        {




            // Date type: any time-of-day part of perini is not sent.
            SqlParameter periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perini ?? DBNull.Value
            };

            SqlParameter perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perfin ?? DBNull.Value
            };

            // nvarchar(max) because of Size = -1; null becomes SQL NULL.
            SqlParameter tipodocIDParameter = new SqlParameter
            {
                ParameterName = "@tipodocID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)tipodocID ?? DBNull.Value,
                Size = -1
            };

            SqlParameter clasedocsParameter = new SqlParameter
            {
                ParameterName = "@clasedocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)clasedocs ?? DBNull.Value,
                Size = -1
            };

            // Limited to 12 characters, as in the other methods; a longer terceroID is cut when
            // sent.
            SqlParameter terceroIDParameter = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)terceroID ?? DBNull.Value,
                Size = 12
            };

            // Nullable bool to Bit: true is 1, false is 0, and null is NULL.
            SqlParameter detalleParameter = new SqlParameter
            {
                ParameterName = "@Detalle",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)detalle ?? DBNull.Value
            };

            SqlParameter anuladosParameter = new SqlParameter
            {
                ParameterName = "@Anulados",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)anulados ?? DBNull.Value
            };

            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? DBNull.Value,
                Size = -1
            };

            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? DBNull.Value,
                Size = -1
            };

            // Positional EXEC, so the procedure's declared parameter order must be @Perini through
            // @empresaID as listed here. The query is materialized directly because EF cannot
            // compose over EXEC.
            var ret = await Set<ListCompEG_Result>()
                .FromSqlRaw("EXEC [dbo].[sp_ListCompEG] @Perini, @Perfin, @tipodocID, @clasedocs, @terceroID, @Detalle, @Anulados, @areadatosID, @empresaID", new object[] { periniParameter, perfinParameter, tipodocIDParameter, clasedocsParameter, terceroIDParameter, detalleParameter, anuladosParameter, areadatosIDParameter, empresaIDParameter })
                .ToListAsync();


            // An empty list when the procedure yields no rows.
            return ret;
        }

        /// <summary>
        /// Blocking call for callers that do not need the return code; it forwards every filter
        /// unchanged and drops procResult.
        /// </summary>
        public List<ListCompEG_Result> GetListCompEG(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID)
        {
            // The discard variable only satisfies the out parameter of the full overload.
            return GetListCompEG(perini, perfin, tipodocID, clasedocs, terceroID, detalle, anulados, areadatosID, empresaID, out int procResult);
        }

        /// <summary>
        /// Synchronous variant that also reports the integer the procedure returns, in addition to
        /// the rows.
        /// </summary>
        public List<ListCompEG_Result> GetListCompEG(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID, out int procResult)
        {




            // Built the same way as in GetListCompEGAsync; each of these methods creates its own
            // parameter objects, so none are shared between calls.
            SqlParameter periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perini ?? DBNull.Value
            };

            SqlParameter perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perfin ?? DBNull.Value
            };

            SqlParameter tipodocIDParameter = new SqlParameter
            {
                ParameterName = "@tipodocID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)tipodocID ?? DBNull.Value,
                Size = -1
            };

            SqlParameter clasedocsParameter = new SqlParameter
            {
                ParameterName = "@clasedocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)clasedocs ?? DBNull.Value,
                Size = -1
            };

            // Sent as nvarchar(12), so a longer value is cut to its first 12 characters.
            SqlParameter terceroIDParameter = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)terceroID ?? DBNull.Value,
                Size = 12
            };

            SqlParameter detalleParameter = new SqlParameter
            {
                ParameterName = "@Detalle",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)detalle ?? DBNull.Value
            };

            SqlParameter anuladosParameter = new SqlParameter
            {
                ParameterName = "@Anulados",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)anulados ?? DBNull.Value
            };

            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? DBNull.Value,
                Size = -1
            };

            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? DBNull.Value,
                Size = -1
            };

            // Output parameter with no initial Value. The command text assigns the procedure's
            // RETURN value to it with EXEC @procResult = ..., so it is written by the server
            // rather than passed as an argument to the procedure.
            SqlParameter procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // procResultParameter is included in the array so EF binds the @procResult name used
            // on the left of the EXEC. ToList reads every row and ends the reader before the next
            // line runs; that order matters because SqlClient fills output parameters only after
            // the result set has been fully consumed.
            var ret = Set<ListCompEG_Result>()
                .FromSqlRaw("EXEC @procResult = [dbo].[sp_ListCompEG] @Perini, @Perfin, @tipodocID, @clasedocs, @terceroID, @Detalle, @Anulados, @areadatosID, @empresaID", new object[] { periniParameter, perfinParameter, tipodocIDParameter, clasedocsParameter, terceroIDParameter, detalleParameter, anuladosParameter, areadatosIDParameter, empresaIDParameter, procResultParameter })
                .ToList();
            // SQL Server's RETURN always yields an int, 0 when the procedure ends without an
            // explicit return value. That is why the unboxing cast to int is applied directly,
            // with no DBNull check.
            procResult = (int)procResultParameter.Value;

            return ret;
        }

        #endregion

        #region ListCompFC

        /// <summary>
        /// Async counterpart for sp_ListCompFC with ListCompFC_Result rows; like the other async
        /// methods, it ignores the return code.
        /// </summary>
        public async Task<List<ListCompFC_Result>> GetListCompFCAsync(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID)
        {




            // Date type drops any time of day; null becomes SQL NULL via the boxed ?? DBNull.Value
            // pattern.
            SqlParameter periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perini ?? DBNull.Value
            };

            SqlParameter perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perfin ?? DBNull.Value
            };

            SqlParameter tipodocIDParameter = new SqlParameter
            {
                ParameterName = "@tipodocID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)tipodocID ?? DBNull.Value,
                Size = -1
            };

            SqlParameter clasedocsParameter = new SqlParameter
            {
                ParameterName = "@clasedocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)clasedocs ?? DBNull.Value,
                Size = -1
            };

            // nvarchar(12) cap applies here too.
            SqlParameter terceroIDParameter = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)terceroID ?? DBNull.Value,
                Size = 12
            };

            SqlParameter detalleParameter = new SqlParameter
            {
                ParameterName = "@Detalle",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)detalle ?? DBNull.Value
            };

            SqlParameter anuladosParameter = new SqlParameter
            {
                ParameterName = "@Anulados",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)anulados ?? DBNull.Value
            };

            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? DBNull.Value,
                Size = -1
            };

            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? DBNull.Value,
                Size = -1
            };

            // Positional EXEC of sp_ListCompFC, awaited straight into a list; nothing may be
            // chained between FromSqlRaw and ToListAsync except the materialization itself.
            var ret = await Set<ListCompFC_Result>()
                .FromSqlRaw("EXEC [dbo].[sp_ListCompFC] @Perini, @Perfin, @tipodocID, @clasedocs, @terceroID, @Detalle, @Anulados, @areadatosID, @empresaID", new object[] { periniParameter, perfinParameter, tipodocIDParameter, clasedocsParameter, terceroIDParameter, detalleParameter, anuladosParameter, areadatosIDParameter, empresaIDParameter })
                .ToListAsync();


            // An empty list when the procedure yields no rows.
            return ret;
        }

        /// <summary>
        /// Forwards to the out overload and discards the procedure's return code.
        /// </summary>
        public List<ListCompFC_Result> GetListCompFC(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID)
        {
            return GetListCompFC(perini, perfin, tipodocID, clasedocs, terceroID, detalle, anulados, areadatosID, empresaID, out int procResult);
        }

        /// <summary>
        /// Same construction as the synchronous EG overload, calling sp_ListCompFC and exposing its
        /// return value through procResult.
        /// </summary>
        public List<ListCompFC_Result> GetListCompFC(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID, out int procResult)
        {




            SqlParameter periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perini ?? DBNull.Value
            };

            SqlParameter perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perfin ?? DBNull.Value
            };

            SqlParameter tipodocIDParameter = new SqlParameter
            {
                ParameterName = "@tipodocID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)tipodocID ?? DBNull.Value,
                Size = -1
            };

            SqlParameter clasedocsParameter = new SqlParameter
            {
                ParameterName = "@clasedocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)clasedocs ?? DBNull.Value,
                Size = -1
            };

            // terceroID is sent as at most 12 characters.
            SqlParameter terceroIDParameter = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)terceroID ?? DBNull.Value,
                Size = 12
            };

            SqlParameter detalleParameter = new SqlParameter
            {
                ParameterName = "@Detalle",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)detalle ?? DBNull.Value
            };

            SqlParameter anuladosParameter = new SqlParameter
            {
                ParameterName = "@Anulados",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)anulados ?? DBNull.Value
            };

            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? DBNull.Value,
                Size = -1
            };

            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? DBNull.Value,
                Size = -1
            };

            // Output Int parameter written by the server through EXEC @procResult = ... and read
            // only after the rows are materialized.
            SqlParameter procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // ToList must finish reading the result set before procResultParameter.Value is read,
            // because the output value is not populated while rows are still being streamed.
            var ret = Set<ListCompFC_Result>()
                .FromSqlRaw("EXEC @procResult = [dbo].[sp_ListCompFC] @Perini, @Perfin, @tipodocID, @clasedocs, @terceroID, @Detalle, @Anulados, @areadatosID, @empresaID", new object[] { periniParameter, perfinParameter, tipodocIDParameter, clasedocsParameter, terceroIDParameter, detalleParameter, anuladosParameter, areadatosIDParameter, empresaIDParameter, procResultParameter })
                .ToList();
            // The return code is copied to the out argument after materialization; a RETURN
            // without a value gives 0.
            procResult = (int)procResultParameter.Value;

            // Returns the materialized rows, which may be an empty list.
            return ret;
        }

        #endregion

        #region ListCompNI

        /// <summary>
        /// Synchronous call for sp_ListCompNI results that forwards all nine filters to the
        /// GetListCompNI overload taking out procResult and discards the return code, following the
        /// same pattern as GetListCompEG and GetListCompFC.
        /// </summary>
        public List<ListCompNI_Result> GetListCompNI(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID)
        {
            // The discard only satisfies the out parameter; callers that need the procedure's
            // return code must call the overload with the out argument directly.
            return GetListCompNI(perini, perfin, tipodocID, clasedocs, terceroID, detalle, anulados, areadatosID, empresaID, out int procResult);
        }
        #endregion

        #endregion

    }
}
