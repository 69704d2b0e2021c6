/*
 * Runs two SQL Server stored procedures through Entity Framework Core and maps their result sets
 * to lists of InfCxc_Result or InfCxc2_Result rows. Each query method wraps every argument in a
 * typed input SqlParameter and turns null into DBNull so the procedure receives SQL NULL. It then
 * passes the parameters by name into a raw EXEC statement. GetInfCxcAsync awaits the rows of
 * spInfCxc. The two GetInfCxc2 overloads run spInfCxc2 synchronously: the shorter one forwards to
 * the longer and discards the procedure's integer return status. Parameter objects are built fresh
 * on every call, and the rows must be fully read before the return status can be taken.
 */
using ERP.DAL.Core.Audit;
using ERP.Entities;
using ERP.Entities.Results;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        #region partial methods

        /// <summary>
        /// Under C# rules a partial method declared like this returns void and has no out
        /// parameters. If no part of the class gives it a body, calls to it are dropped and nothing
        /// runs.
        /// </summary>
        partial void InitializePartial();

        #endregion



        #region People group
        /// <summary>
        /// Get a list of items using the stored procedure - spInfCxc
        /// </summary>
        /// <param name="perini">Number of parameter 1</param>
        /// <param name="perfin">Number of parameter 2</param>
        /// <param name="cuentas">Number of parameter 3</param>
        /// <param name="terceros">Number of parameter 4</param>
        /// <param name="ccostos">Number of parameter 5</param>
        /// <param name="ciudades">Number of parameter 6</param>
        /// <param name="documentos">Number of parameter 7</param>
        /// <param name="tipolike">Number of parameter 8</param>
        /// <param name="dias">Number of parameter 9</param>
        /// <param name="vercarterasuc">Number of parameter 10</param>
        /// <param name="vencidas">Number of parameter 11</param>
        /// <param name="novencidas">Number of parameter 12</param>
        /// <param name="vercuota">Number of parameter 13</param>
        /// <param name="areadatosID">Number of parameter 14</param>
        /// <param name="empresaID">Number of parameter 15</param>
        /// <param name="diasp">Number of parameter 16</param>
        /// <param name="diash">Number of parameter 17</param>
        /// <param name="fVenci1D">Number of parameter 18</param>
        /// <param name="fVenci2D">Number of parameter 19</param>
        /// <returns>A list of InfCxc_Result objects with information obtained from the data source</returns>

        public async Task<List<InfCxc_Result>> GetInfCxcAsync(DateTime? perini, DateTime? perfin, string cuentas, string terceros, string ccostos, string ciudades, string documentos, string tipolike, int? dias, bool? vercarterasuc, bool? vencidas, bool? novencidas, bool? vercuota, string areadatosID, string empresaID, int? diasp, int? diash, DateTime? fVenci1D, DateTime? fVenci2D)
        {
            // Date sends only the calendar date, so any time of day on perini is dropped. The cast
            // to object is needed because DateTime? and DBNull share no type for the ?? operator.
            // DBNull is used because a null Value would make SQL Server report the parameter as
            // not supplied instead of passing NULL.
            var parisperini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value
            };

            // Same rule as @Perini: a null perfin reaches the procedure as SQL NULL, and only the
            // date part is sent.
            var parperfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };

            // Size -1 declares nvarchar(max), so a long string is sent whole instead of being cut
            // to a fixed length. An empty string is sent as an empty string, not as NULL; only a
            // null reference becomes DBNull.
            var parcuentas = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas
                ?? (object)DBNull.Value,
                Size = -1
            };

            // Built like @cuentas: nvarchar(max), with null mapped to SQL NULL and the text passed
            // through unchanged.
            var parterceros = new SqlParameter
            {
                ParameterName = "@terceros",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceros
                ?? (object)DBNull.Value,
                Size = -1
            };

            // Same nvarchar(max) pattern; the string is not split, trimmed or checked here, so its
            // format is whatever the procedure expects.
            var parccostos = new SqlParameter
            {
                ParameterName = "@ccostos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ccostos
                ?? (object)DBNull.Value,
                Size = -1
            };

            // nvarchar(max) input; null becomes SQL NULL, any other value goes through as given.
            var parciudades = new SqlParameter
            {
                ParameterName = "@ciudades",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ciudades
                ?? (object)DBNull.Value,
                Size = -1
            };

            // nvarchar(max) input following the same null-to-DBNull rule as the other text
            // filters.
            var pardocumentos = new SqlParameter
            {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = documentos
                ?? (object)DBNull.Value,
                Size = -1
            };

            // Although it is ninth among the arguments to GetInfCxc2, in this method @tipolike is
            // the eighth placeholder, matching the EXEC list below.
            var partipolike = new SqlParameter
            {
                ParameterName = "@tipolike",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipolike
                ?? (object)DBNull.Value,
                Size = -1
            };

            // Int parameter; a null dias is sent as SQL NULL, otherwise the full 32-bit value is
            // passed with no range check here.
            var pardias = new SqlParameter
            {
                ParameterName = "@dias",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = dias ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0
            };

            // Bit is three-state from the caller's side: true sends 1, false sends 0 and null
            // sends SQL NULL. What NULL means is left to the procedure.
            var parvercarterasuc = new SqlParameter
            {
                ParameterName = "@vercarterasuc",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vercarterasuc ?? (object)DBNull.Value
            };

            // Same three-state Bit mapping as @vercarterasuc.
            var parvencidas = new SqlParameter
            {
                ParameterName = "@vencidas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vencidas ?? (object)DBNull.Value
            };

            // Three-state Bit: true becomes 1, false becomes 0 and null becomes NULL.
            var parnovencidas = new SqlParameter
            {
                ParameterName = "@novencidas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = novencidas ?? (object)DBNull.Value
            };

            // Three-state Bit, mapped the same way as the other flags.
            var parvercuota = new SqlParameter
            {
                ParameterName = "@vercuota",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vercuota ?? (object)DBNull.Value
            };

            // The variable name differs in spelling from the parameter, but only ParameterName
            // matters: it must match the @areadatosID placeholder in the EXEC text.
            var pararedatosid = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID
                ?? (object)DBNull.Value,
                Size = -1
            };

            // nvarchar(max) input; a null empresaID reaches the procedure as NULL rather than
            // being rejected here.
            var parempresaid = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID
                ?? (object)DBNull.Value,
                Size = -1
            };

            // Int input; null maps to SQL NULL, and no relation between diasp and diash is checked
            // before the call.
            var pardiasp = new SqlParameter
            {
                ParameterName = "@diasp",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diasp ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0
            };

            // Int input built like @diasp; a diash smaller than diasp is passed through unchanged.
            var pardiash = new SqlParameter
            {
                ParameterName = "@diash",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diash ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0
            };

            // Date-only input: the time part of fVenci1D is dropped, and null becomes SQL NULL.
            var parfvenci1d = new SqlParameter
            {
                ParameterName = "@FVenci1D",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fVenci1D ?? (object)DBNull.Value
            };

            // Date-only input like @FVenci1D. Nothing here enforces any order between the two
            // dates.
            var parfvenci2d = new SqlParameter
            {
                ParameterName = "@FVenci2D",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fVenci2D ?? (object)DBNull.Value
            };

            // The placeholders are passed positionally to the procedure, so their order must
            // follow the procedure's declared parameter order. The names tie each placeholder to
            // its SqlParameter object. Because an EXEC statement cannot be composed, no LINQ
            // operator can be added before ToListAsync. InfCxc_Result must be part of the
            // context's model, and the result set's columns must match its mapped properties. No
            // rows yields an empty list.
            return await this.Set<InfCxc_Result>().FromSqlRaw("EXEC [dbo].[spInfCxc] @Perini, @Perfin, @cuentas, @terceros, @ccostos, @ciudades, @documentos, @tipolike, @dias, @vercarterasuc, @vencidas, @novencidas, @vercuota, @areadatosID, @empresaID, @diasp, @diash, @FVenci1D, @FVenci2D",
                parisperini, parperfin, parcuentas, parterceros, parccostos, parciudades, pardocumentos, partipolike, pardias, parvercarterasuc, parvencidas, parnovencidas, parvercuota, pararedatosid, parempresaid, pardiasp, pardiash, parfvenci1d, parfvenci2d).ToListAsync();
        }

        /// <summary>
        /// Get a list of items using the stored procedure - spInfCxc2
        /// </summary>
        /// <param name="perini">Number of parameter 1</param>
        /// <param name="perfin">Number of parameter 2</param>
        /// <param name="cuentas">Number of parameter 3</param>
        /// <param name="terceros">Number of parameter 4</param>
        /// <param name="ccostos">Number of parameter 5</param>
        /// <param name="ciudades">Number of parameter 6</param>
        /// <param name="documentos">Number of parameter 7</param>
        /// <param name="p1">Number of parameter 8</param>
        /// <param name="p2">Number of parameter 9</param>
        /// <param name="p3">Number of parameter 10</param>
        /// <param name="p4">Number of parameter 11</param>
        /// <param name="p5">Number of parameter 12</param>
        /// <param name="vencidas">Number of parameter 13</param>
        /// <param name="novencidas">Number of parameter 14</param>
        /// <param name="vercuota">Number of parameter 15</param>
        /// <param name="dias">Number of parameter 16</param>
        /// <param name="tipolike">Number of parameter 17</param>
        /// <param name="areadatosID">Number of parameter 18</param>
        /// <param name="empresaID">Number of parameter 19</param>
        /// <param name="vercarterasuc">Number of parameter 20</param>
        /// <param name="diasp">Number of parameter 21</param>
        /// <param name="diash">Number of parameter 22</param>
        /// <param name="fVenci1D">Number of parameter 23</param>
        /// <param name="fVenci2D">Number of parameter 24</param>
        /// <returns>A list of InfCxc2_Result objects with information obtained from the data source</returns>

        public List<InfCxc2_Result> GetInfCxc2(DateTime? perini, DateTime? perfin, string cuentas, string terceros, string ccostos, string ciudades, string documentos, int? p1, int? p2, int? p3, int? p4, int? p5, bool? vencidas, bool? novencidas, bool? vercuota, int? dias, string tipolike, string areadatosID, string empresaID, bool? vercarterasuc, int? diasp, int? diash, DateTime? fVenci1D, DateTime? fVenci2D)
        {
            // Passes every argument through in the same order and discards the return status with
            // out _. Callers get the same rows as the longer overload.
            return GetInfCxc2(perini, perfin, cuentas, terceros, ccostos, ciudades, documentos, p1, p2, p3, p4, p5, vencidas, novencidas, vercuota, dias, tipolike, areadatosID, empresaID, vercarterasuc, diasp, diash, fVenci1D, fVenci2D, out _);

        }


        /// <summary>
        /// Get a list of items and the procedure output result using the stored procedure - spInfCxc2
        /// </summary>
        /// <param name="perini">Number of parameter 1</param>
        /// <param name="perfin">Number of parameter 2</param>
        /// <param name="cuentas">Number of parameter 3</param>
        /// <param name="terceros">Number of parameter 4</param>
        /// <param name="ccostos">Number of parameter 5</param>
        /// <param name="ciudades">Number of parameter 6</param>
        /// <param name="documentos">Number of parameter 7</param>
        /// <param name="p1">Number of parameter 8</param>
        /// <param name="p2">Number of parameter 9</param>
        /// <param name="p3">Number of parameter 10</param>
        /// <param name="p4">Number of parameter 11</param>
        /// <param name="p5">Number of parameter 12</param>
        /// <param name="vencidas">Number of parameter 13</param>
        /// <param name="novencidas">Number of parameter 14</param>
        /// <param name="vercuota">Number of parameter 15</param>
        /// <param name="dias">Number of parameter 16</param>
        /// <param name="tipolike">Number of parameter 17</param>
        /// <param name="areadatosID">Number of parameter 18</param>
        /// <param name="empresaID">Number of parameter 19</param>
        /// <param name="vercarterasuc">Number of parameter 20</param>
        /// <param name="diasp">Number of parameter 21</param>
        /// <param name="diash">Number of parameter 22</param>
        /// <param name="fVenci1D">Number of parameter 23</param>
        /// <param name="fVenci2D">Number of parameter 24</param>
        /// <returns>A list of InfCxc2_Result objects with information obtained from the data source</returns>
        public List<InfCxc2_Result> GetInfCxc2(DateTime? perini, DateTime? perfin, string cuentas, string terceros, string ccostos, string ciudades, string documentos, int? p1, int? p2, int? p3, int? p4, int? p5, bool? vencidas, bool? novencidas, bool? vercuota, int? dias, string tipolike, string areadatosID, string empresaID, bool? vercarterasuc, int? diasp, int? diash, DateTime? fVenci1D, DateTime? fVenci2D, out int procResult)
        {
            // Every call builds new SqlParameter objects. SqlClient refuses to add a parameter
            // that already belongs to another command's collection, so these cannot be shared or
            // cached between calls. Null dates become SQL NULL, and only the date part is sent.
            var parisperini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value
            };

            // Same date-only, null-to-NULL mapping as @Perini.
            var parperfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };

            // nvarchar(max) text filter; an empty string stays empty, and only null becomes SQL
            // NULL.
            var parcuentas = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas
                ?? (object)DBNull.Value,
                Size = -1
            };

            // Same nvarchar(max) pattern as @cuentas.
            var parterceros = new SqlParameter
            {
                ParameterName = "@terceros",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceros
                ?? (object)DBNull.Value,
                Size = -1
            };

            // nvarchar(max), passed through unchanged.
            var parccostos = new SqlParameter
            {
                ParameterName = "@ccostos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ccostos
                ?? (object)DBNull.Value,
                Size = -1
            };

            // nvarchar(max), passed through unchanged, with null mapped to SQL NULL.
            var parciudades = new SqlParameter
            {
                ParameterName = "@ciudades",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ciudades
                ?? (object)DBNull.Value,
                Size = -1
            };

            // nvarchar(max) input; it is the last text filter before the five integer parameters
            // in the EXEC list.
            var pardocumentos = new SqlParameter
            {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = documentos
                ?? (object)DBNull.Value,
                Size = -1
            };

            // p1 to p5 are all nullable Int inputs built the same way. Each null is sent as SQL
            // NULL, so any subset can be left unset.
            var parp1 = new SqlParameter
            {
                ParameterName = "@p1",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = p1 ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0
            };

            // Int input; null becomes SQL NULL.
            var parp2 = new SqlParameter
            {
                ParameterName = "@p2",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = p2 ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0
            };

            // Int input; null becomes SQL NULL.
            var parp3 = new SqlParameter
            {
                ParameterName = "@p3",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = p3 ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0
            };

            // Int input; null becomes SQL NULL.
            var parp4 = new SqlParameter
            {
                ParameterName = "@p4",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = p4 ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0
            };

            // Int input; the last of the five numbered parameters, just before the flags.
            var parp5 = new SqlParameter
            {
                ParameterName = "@p5",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = p5 ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0
            };

            // Three-state Bit: true becomes 1, false becomes 0 and null becomes NULL.
            var parvencidas = new SqlParameter
            {
                ParameterName = "@vencidas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vencidas ?? (object)DBNull.Value
            };

            // Three-state Bit, same mapping as @vencidas.
            var parnovencidas = new SqlParameter
            {
                ParameterName = "@novencidas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = novencidas ?? (object)DBNull.Value
            };

            // Three-state Bit, same mapping.
            var parvercuota = new SqlParameter
            {
                ParameterName = "@vercuota",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vercuota ?? (object)DBNull.Value
            };

            // In spInfCxc2 @dias comes after @vercuota, while in spInfCxc it is the ninth
            // placeholder. Each EXEC list follows its own procedure's order, so the two methods
            // cannot reuse one parameter sequence.
            var pardias = new SqlParameter
            {
                ParameterName = "@dias",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = dias ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0
            };

            // nvarchar(max) input, here placed after @dias to match spInfCxc2's order.
            var partipolike = new SqlParameter
            {
                ParameterName = "@tipolike",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipolike
                ?? (object)DBNull.Value,
                Size = -1
            };

            // Only ParameterName must match the @areadatosID placeholder; the variable name does
            // not.
            var pararedatosid = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID
                ?? (object)DBNull.Value,
                Size = -1
            };

            // nvarchar(max) input; null becomes SQL NULL.
            var parempresaid = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID
                ?? (object)DBNull.Value,
                Size = -1
            };

            // Three-state Bit; here it comes after @empresaID, a later position than in spInfCxc.
            var parvercarterasuc = new SqlParameter
            {
                ParameterName = "@vercarterasuc",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vercarterasuc ?? (object)DBNull.Value
            };

            // Int input; null becomes SQL NULL.
            var pardiasp = new SqlParameter
            {
                ParameterName = "@diasp",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diasp ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0
            };

            // Int input; null becomes SQL NULL.
            var pardiash = new SqlParameter
            {
                ParameterName = "@diash",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diash ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0
            };

            // Date-only input; the time of day is dropped.
            var parfvenci1d = new SqlParameter
            {
                ParameterName = "@FVenci1D",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fVenci1D ?? (object)DBNull.Value
            };

            // Date-only input; null becomes SQL NULL.
            var parfvenci2d = new SqlParameter
            {
                ParameterName = "@FVenci2D",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fVenci2D ?? (object)DBNull.Value
            };

            // The output parameter needs no Value before execution. It is of type Int because a
            // procedure's return status, which EXEC assigns to it, is always an integer.
            var parprocResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // The "EXEC @procResult =" form stores the procedure's RETURN status in the output
            // parameter. ToList runs synchronously and blocks the calling thread until every row
            // is read. Column names must match the mapped properties of InfCxc2_Result.
            var _result = this.Set<InfCxc2_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spInfCxc2] @Perini, @Perfin, @cuentas, @terceros, @ccostos, @ciudades, @documentos, @p1, @p2, @p3, @p4, @p5, @vencidas, @novencidas, @vercuota, @dias, @tipolike, @areadatosID, @empresaID, @vercarterasuc, @diasp, @diash, @FVenci1D, @FVenci2D",
                parisperini, parperfin, parcuentas, parterceros, parccostos, parciudades, pardocumentos, parp1, parp2, parp3, parp4, parp5, parvencidas, parnovencidas, parvercuota, pardias, partipolike, pararedatosid, parempresaid, parvercarterasuc, pardiasp, pardiash, parfvenci1d, parfvenci2d, parprocResult).ToList();
            // SqlClient fills output parameters only after the data reader has closed. ToList
            // reads every row first, so this line must stay after the query is fully enumerated.
            // The boxed integer is then unboxed with the cast.
            procResult = (int)parprocResult.Value;
            // The list holds every row from the procedure's first result set; it is empty when the
            // procedure returns no rows.
            return _result;

        }
        #endregion

    }

}
