/*
 * Exposes two SQL Server stored procedures, spExogenaDIANmov and spExogenaDIANmovSaldos, as
 * methods on the EF Core context, each returning the procedure's rows as a list of a result type
 * reached through Set<T>. Each method turns its arguments into typed SqlParameter objects,
 * swapping absent values for DBNull so the procedure receives SQL NULL, then runs an EXEC
 * statement through FromSqlRaw and materializes it at once. The synchronous wrappers also capture
 * the procedure's integer return code in an output parameter and pass it back through an out
 * argument once every row has been read. The async movement wrapper sends the same sixteen inputs
 * but has no return code, and the shorter Saldos overload forwards to the full one and drops that
 * code.
 */
namespace ERP.DAL.Core {
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Common;
    using System.Linq;
    using Microsoft.Data.SqlClient;
    using Microsoft.EntityFrameworkCore;
    using ERP.DAL;
    using ERP.Entities;
    using ERP.Entities.Results;
    
    public partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        /// Runs spExogenaDIANmov with sixteen filter arguments and returns every row as
        /// ExogenaDIANmov_Result, with the procedure's RETURN value in procResult. A null nullable
        /// or null string argument reaches the procedure as an explicit SQL NULL rather than being
        /// left out, so any default declared on a procedure parameter is not used and the
        /// procedure's own NULL handling decides what an absent filter means. Rows are read
        /// synchronously and the whole result set is held in memory.
        /// </summary>
        public System.Collections.Generic.List<ExogenaDIANmov_Result> GetExogenaDIANmov(Nullable<System.DateTime> perini, Nullable<System.DateTime> perfin, string tipodocs, string documentos, string cuentas, Nullable<bool> noDian, string nitDIAN, Nullable<bool> excluirTipoDocs, Nullable<bool> excluirDocumentos, Nullable<decimal> cuantiasMenores, string formato, string terceroID, Nullable<bool> resumenCuentas, string areadatosID, string empresaID, Nullable<bool> verTipoYClasedoc, out int procResult) {
            // SqlDbType.Date maps to SQL date, so only the calendar day of perini is sent; a value
            // carrying a time of 15:30 arrives as that same day with no time part.
            var periniParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            }
;
            // GetValueOrDefault puts DateTime.MinValue in Value when perini is null; this check
            // replaces it with DBNull so the minimum date is never sent as a real lower bound.
            if (!perini.HasValue)
            {
                periniParam.Value = System.DBNull.Value;
            }
            // @Perfin uses the same Date handling as @Perini; nothing in this wrapper compares
            // perfin with perini, so a start after the end is passed through unchanged.
            var perfinParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            }
;
            if (!perfin.HasValue)
            {
                perfinParam.Value = System.DBNull.Value;
            }
            // Size -1 declares nvarchar(max), so tipodocs is sent whole whatever its length, with
            // no splitting, trimming or validation done here.
            var tipodocsParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@tipodocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipodocs,
                Size = -1,
            }
;
            // Strings have no HasValue, so the null test is made on the parameter's Value; a
            // parameter whose Value is null is treated by SqlClient as having no value, whereas
            // DBNull sends an explicit SQL NULL.
            if ((tipodocsParam.Value == null))
            {
                tipodocsParam.Value = System.DBNull.Value;
            }
            // @documentos, like @tipodocs, @cuentas, @areadatosID and @empresaID, is declared
            // nvarchar(max) with Size -1.
            var documentosParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = documentos,
                Size = -1,
            }
;
            if ((documentosParam.Value == null))
            {
                documentosParam.Value = System.DBNull.Value;
            }
            var cuentasParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas,
                Size = -1,
            }
;
            if ((cuentasParam.Value == null))
            {
                cuentasParam.Value = System.DBNull.Value;
            }
            // Bit parameters keep three states: GetValueOrDefault yields false for a null noDian,
            // and the HasValue check below swaps that for DBNull, so the procedure can see 1, 0 or
            // NULL.
            var noDianParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@NoDian",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = noDian.GetValueOrDefault(),
            }
;
            if (!noDian.HasValue)
            {
                noDianParam.Value = System.DBNull.Value;
            }
            // Size 12 is the most SqlClient sends for this string, so a 15-character nitDIAN would
            // reach the procedure as its first 12 characters, with no error raised here.
            var nitDIANParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@NitDIAN",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = nitDIAN,
                Size = 12,
            }
;
            if ((nitDIANParam.Value == null))
            {
                nitDIANParam.Value = System.DBNull.Value;
            }
            // Passing null for excluirTipoDocs is not the same as passing false: the first arrives
            // as NULL, the second as 0.
            var excluirTipoDocsParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ExcluirTipoDocs",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = excluirTipoDocs.GetValueOrDefault(),
            }
;
            if (!excluirTipoDocs.HasValue)
            {
                excluirTipoDocsParam.Value = System.DBNull.Value;
            }
            var excluirDocumentosParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ExcluirDocumentos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = excluirDocumentos.GetValueOrDefault(),
            }
;
            if (!excluirDocumentos.HasValue)
            {
                excluirDocumentosParam.Value = System.DBNull.Value;
            }
            // Precision 15 and scale 2 declare decimal(15,2): two digits after the point and at
            // most 13 before it, so the largest magnitude that fits is 9999999999999.99.
            var cuantiasMenoresParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@CuantiasMenores",
                SqlDbType = System.Data.SqlDbType.Decimal,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuantiasMenores.GetValueOrDefault(),
                Precision = 15,
                Scale = 2,
            }
;
            // Without this swap a null cuantiasMenores would go as 0 from GetValueOrDefault, which
            // is a real amount; DBNull keeps "no threshold" distinct from a zero threshold.
            if (!cuantiasMenores.HasValue)
            {
                cuantiasMenoresParam.Value = System.DBNull.Value;
            }
            // Size 4 caps @Formato at four characters; the string is otherwise passed exactly as
            // the caller gave it.
            var formatoParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Formato",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = formato,
                Size = 4,
            }
;
            if ((formatoParam.Value == null))
            {
                formatoParam.Value = System.DBNull.Value;
            }
            // @terceroID shares the 12-character cap of @NitDIAN, so longer identifiers are cut to
            // their first 12 characters before they are sent.
            var terceroIDParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceroID,
                Size = 12,
            }
;
            if ((terceroIDParam.Value == null))
            {
                terceroIDParam.Value = System.DBNull.Value;
            }
            var resumenCuentasParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ResumenCuentas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = resumenCuentas.GetValueOrDefault(),
            }
;
            if (!resumenCuentas.HasValue)
            {
                resumenCuentasParam.Value = System.DBNull.Value;
            }
            // @areadatosID belongs only to spExogenaDIANmov; the Saldos wrapper further down
            // builds no such parameter.
            var areadatosIDParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            }
;
            if ((areadatosIDParam.Value == null))
            {
                areadatosIDParam.Value = System.DBNull.Value;
            }
            var empresaIDParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            }
;
            if ((empresaIDParam.Value == null))
            {
                empresaIDParam.Value = System.DBNull.Value;
            }
            // @verTipoYClasedoc is the last input of the movement procedure and, like
            // @areadatosID, has no counterpart in the Saldos call.
            var verTipoYClasedocParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@verTipoYClasedoc",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = verTipoYClasedoc.GetValueOrDefault(),
            }
;
            if (!verTipoYClasedoc.HasValue)
            {
                verTipoYClasedocParam.Value = System.DBNull.Value;
            }
            // An output parameter with no Value; it is bound by the "EXEC @procResult =" form
            // below, which stores the procedure's integer RETURN value in it once execution
            // completes.
            var procResultParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            }
;
            // The EXEC passes arguments by position, so the order of placeholders in this string
            // must match spExogenaDIANmov's declared parameter order; the SqlParameter objects
            // after it are tied to those placeholders by name, so their own order does not matter.
            // ToList runs the statement and reads every row at once, since LINQ cannot be composed
            // on top of an EXEC.
            System.Collections.Generic.List<ExogenaDIANmov_Result> Set000Result = this.Set<ExogenaDIANmov_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spExogenaDIANmov] @Perini, @Perfin, @tipodocs, @documentos," +
                    " @cuentas, @NoDian, @NitDIAN, @ExcluirTipoDocs, @ExcluirDocumentos, @CuantiasMene" +
                    "res, @Formato, @terceroID, @ResumenCuentas, @areadatosID, @empresaID, @verTipoYCl" +
                    "asedoc", periniParam, perfinParam, tipodocsParam, documentosParam, cuentasParam, noDianParam, nitDIANParam, excluirTipoDocsParam, excluirDocumentosParam, cuantiasMenoresParam, formatoParam, terceroIDParam, resumenCuentasParam, areadatosIDParam, empresaIDParam, verTipoYClasedocParam, procResultParam).ToList();
            // Output parameters are only filled in after the result reader has been fully read and
            // closed, which ToList above ensures; reading Value before that would find it unset.
            // The cast expects the driver to have stored an int.
            procResult = ((int)(procResultParam.Value));
            // ToList never returns null, so a procedure that yields no rows gives the caller an
            // empty list.
            return Set000Result;
        }
        
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ExogenaDIANmov_Result>> GetExogenaDIANmovAsync(Nullable<System.DateTime> perini, Nullable<System.DateTime> perfin, string tipodocs, string documentos, string cuentas, Nullable<bool> noDian, string nitDIAN, Nullable<bool> excluirTipoDocs, Nullable<bool> excluirDocumentos, Nullable<decimal> cuantiasMenores, string formato, string terceroID, Nullable<bool> resumenCuentas, string areadatosID, string empresaID, Nullable<bool> verTipoYClasedoc) {
            // New SqlParameter objects are built on every call; a SqlParameter already in one
            // command's parameter collection cannot be added to another, so instances must not be
            // cached across calls or shared between these wrappers.
            var periniParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            }
;
            // With perini null and perfin set, @Perini goes as NULL while @Perfin carries the
            // given day.
            if (!perini.HasValue)
            {
                periniParam.Value = System.DBNull.Value;
            }
            var perfinParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            }
;
            if (!perfin.HasValue)
            {
                perfinParam.Value = System.DBNull.Value;
            }
            // Same nvarchar(max) treatment as in the synchronous wrapper, so both paths send
            // identical text for the same tipodocs.
            var tipodocsParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@tipodocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipodocs,
                Size = -1,
            }
;
            if ((tipodocsParam.Value == null))
            {
                tipodocsParam.Value = System.DBNull.Value;
            }
            var documentosParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = documentos,
                Size = -1,
            }
;
            if ((documentosParam.Value == null))
            {
                documentosParam.Value = System.DBNull.Value;
            }
            var cuentasParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas,
                Size = -1,
            }
;
            if ((cuentasParam.Value == null))
            {
                cuentasParam.Value = System.DBNull.Value;
            }
            // A null noDian is sent as NULL here too, keeping the async and synchronous paths
            // equal for the same arguments.
            var noDianParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@NoDian",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = noDian.GetValueOrDefault(),
            }
;
            if (!noDian.HasValue)
            {
                noDianParam.Value = System.DBNull.Value;
            }
            // The 12-character cap also applies on this path, so both wrappers cut long nitDIAN
            // values the same way.
            var nitDIANParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@NitDIAN",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = nitDIAN,
                Size = 12,
            }
;
            if ((nitDIANParam.Value == null))
            {
                nitDIANParam.Value = System.DBNull.Value;
            }
            var excluirTipoDocsParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ExcluirTipoDocs",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = excluirTipoDocs.GetValueOrDefault(),
            }
;
            if (!excluirTipoDocs.HasValue)
            {
                excluirTipoDocsParam.Value = System.DBNull.Value;
            }
            var excluirDocumentosParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ExcluirDocumentos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = excluirDocumentos.GetValueOrDefault(),
            }
;
            if (!excluirDocumentos.HasValue)
            {
                excluirDocumentosParam.Value = System.DBNull.Value;
            }
            // A cuantiasMenores of 1500.5 is sent as the decimal(15,2) value 1500.50.
            var cuantiasMenoresParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@CuantiasMenores",
                SqlDbType = System.Data.SqlDbType.Decimal,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuantiasMenores.GetValueOrDefault(),
                Precision = 15,
                Scale = 2,
            }
;
            if (!cuantiasMenores.HasValue)
            {
                cuantiasMenoresParam.Value = System.DBNull.Value;
            }
            // @Formato is again limited to four characters.
            var formatoParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Formato",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = formato,
                Size = 4,
            }
;
            if ((formatoParam.Value == null))
            {
                formatoParam.Value = System.DBNull.Value;
            }
            var terceroIDParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceroID,
                Size = 12,
            }
;
            if ((terceroIDParam.Value == null))
            {
                terceroIDParam.Value = System.DBNull.Value;
            }
            var resumenCuentasParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ResumenCuentas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = resumenCuentas.GetValueOrDefault(),
            }
;
            if (!resumenCuentas.HasValue)
            {
                resumenCuentasParam.Value = System.DBNull.Value;
            }
            // @areadatosID and @empresaID keep Size -1 on this path as well.
            var areadatosIDParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            }
;
            if ((areadatosIDParam.Value == null))
            {
                areadatosIDParam.Value = System.DBNull.Value;
            }
            var empresaIDParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            }
;
            if ((empresaIDParam.Value == null))
            {
                empresaIDParam.Value = System.DBNull.Value;
            }
            // The last input, matching the final placeholder in the EXEC text below.
            var verTipoYClasedocParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@verTipoYClasedoc",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = verTipoYClasedoc.GetValueOrDefault(),
            }
;
            if (!verTipoYClasedoc.HasValue)
            {
                verTipoYClasedocParam.Value = System.DBNull.Value;
            }
            // Without the "@procResult =" prefix the procedure's RETURN value is not captured; the
            // placeholder list otherwise matches the synchronous call one for one. ToListAsync
            // completes only after every row has been read.
            return await this.Set<ExogenaDIANmov_Result>().FromSqlRaw("EXEC [dbo].[spExogenaDIANmov] @Perini, @Perfin, @tipodocs, @documentos, @cuentas," +
                    " @NoDian, @NitDIAN, @ExcluirTipoDocs, @ExcluirDocumentos, @CuantiasMenores, @Form" +
                    "ato, @terceroID, @ResumenCuentas, @areadatosID, @empresaID, @verTipoYClasedoc"
                    , periniParam, perfinParam, tipodocsParam, documentosParam, cuentasParam, noDianParam, nitDIANParam, excluirTipoDocsParam, excluirDocumentosParam, cuantiasMenoresParam, formatoParam, terceroIDParam, resumenCuentasParam, areadatosIDParam, empresaIDParam, verTipoYClasedocParam).ToListAsync();
        }
        
        /// <summary>
        /// Overload for callers that do not need the return code: it forwards all fourteen
        /// arguments unchanged to the full overload and discards procResult.
        /// </summary>
        public System.Collections.Generic.List<ExogenaDIANmovSaldos_Result> GetExogenaDIANmovSaldos(Nullable<System.DateTime> perini, Nullable<System.DateTime> perfin, string tipodocs, string documentos, string cuentas, Nullable<bool> noDian, string nitDIAN, Nullable<bool> excluirTipoDocs, Nullable<bool> excluirDocumentos, Nullable<decimal> cuantiasMenores, string formato, string terceroID, Nullable<bool> resumenCuentas, string empresaID) {
            int procResult;
            return this.GetExogenaDIANmovSaldos(perini, perfin, tipodocs, documentos, cuentas, noDian, nitDIAN, excluirTipoDocs, excluirDocumentos, cuantiasMenores, formato, terceroID, resumenCuentas, empresaID, out procResult);
        }
        
        public System.Collections.Generic.List<ExogenaDIANmovSaldos_Result> GetExogenaDIANmovSaldos(Nullable<System.DateTime> perini, Nullable<System.DateTime> perfin, string tipodocs, string documentos, string cuentas, Nullable<bool> noDian, string nitDIAN, Nullable<bool> excluirTipoDocs, Nullable<bool> excluirDocumentos, Nullable<decimal> cuantiasMenores, string formato, string terceroID, Nullable<bool> resumenCuentas, string empresaID, out int procResult) {
            // As in the movement wrappers, a null perini is replaced below by DBNull instead of
            // DateTime.MinValue.
            var periniParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            }
;
            if (!perini.HasValue)
            {
                periniParam.Value = System.DBNull.Value;
            }
            var perfinParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            }
;
            if (!perfin.HasValue)
            {
                perfinParam.Value = System.DBNull.Value;
            }
            // Size -1 sends tipodocs as nvarchar(max) without any length limit.
            var tipodocsParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@tipodocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipodocs,
                Size = -1,
            }
;
            if ((tipodocsParam.Value == null))
            {
                tipodocsParam.Value = System.DBNull.Value;
            }
            var documentosParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = documentos,
                Size = -1,
            }
;
            if ((documentosParam.Value == null))
            {
                documentosParam.Value = System.DBNull.Value;
            }
            var cuentasParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas,
                Size = -1,
            }
;
            if ((cuentasParam.Value == null))
            {
                cuentasParam.Value = System.DBNull.Value;
            }
            // Null noDian becomes NULL, false becomes 0, true becomes 1.
            var noDianParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@NoDian",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = noDian.GetValueOrDefault(),
            }
;
            if (!noDian.HasValue)
            {
                noDianParam.Value = System.DBNull.Value;
            }
            // Only the first 12 characters of nitDIAN are sent.
            var nitDIANParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@NitDIAN",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = nitDIAN,
                Size = 12,
            }
;
            if ((nitDIANParam.Value == null))
            {
                nitDIANParam.Value = System.DBNull.Value;
            }
            var excluirTipoDocsParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ExcluirTipoDocs",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = excluirTipoDocs.GetValueOrDefault(),
            }
;
            if (!excluirTipoDocs.HasValue)
            {
                excluirTipoDocsParam.Value = System.DBNull.Value;
            }
            var excluirDocumentosParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ExcluirDocumentos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = excluirDocumentos.GetValueOrDefault(),
            }
;
            if (!excluirDocumentos.HasValue)
            {
                excluirDocumentosParam.Value = System.DBNull.Value;
            }
            // Same decimal(15,2) shape; a value such as 250000 is sent as 250000.00.
            var cuantiasMenoresParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@CuantiasMenores",
                SqlDbType = System.Data.SqlDbType.Decimal,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuantiasMenores.GetValueOrDefault(),
                Precision = 15,
                Scale = 2,
            }
;
            if (!cuantiasMenores.HasValue)
            {
                cuantiasMenoresParam.Value = System.DBNull.Value;
            }
            // Four-character cap, as in the movement procedure.
            var formatoParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Formato",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = formato,
                Size = 4,
            }
;
            if ((formatoParam.Value == null))
            {
                formatoParam.Value = System.DBNull.Value;
            }
            // terceroID is also capped at 12 characters.
            var terceroIDParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceroID,
                Size = 12,
            }
;
            if ((terceroIDParam.Value == null))
            {
                terceroIDParam.Value = System.DBNull.Value;
            }
            // ResumenCuentas is the last flag this procedure receives; only the company filter
            // follows it.
            var resumenCuentasParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ResumenCuentas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = resumenCuentas.GetValueOrDefault(),
            }
;
            if (!resumenCuentas.HasValue)
            {
                resumenCuentasParam.Value = System.DBNull.Value;
            }
            // Here @empresaID comes straight after @ResumenCuentas, whereas the movement procedure
            // places @areadatosID between them, so the EXEC text of one wrapper cannot be reused
            // for the other without misaligning positional arguments.
            var empresaIDParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            }
;
            if ((empresaIDParam.Value == null))
            {
                empresaIDParam.Value = System.DBNull.Value;
            }
            // Receives the integer RETURN value of spExogenaDIANmovSaldos through the "EXEC
            // @procResult =" assignment below.
            var procResultParam = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            }
;
            // The fourteen placeholders follow spExogenaDIANmovSaldos's declared order, and ToList
            // reads every row, which is what lets the output parameter be filled in before it is
            // read.
            System.Collections.Generic.List<ExogenaDIANmovSaldos_Result> Set000Result = this.Set<ExogenaDIANmovSaldos_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spExogenaDIANmovSaldos] @Perini, @Perfin, @tipodocs, @docume" +
                    "ntos, @cuentas, @NoDian, @NitDIAN, @ExcluirTipoDocs, @ExcluirDocumentos, @Cuantia" +
                    "sMenores, @Formato, @terceroID, @ResumenCuentas, @empresaID", periniParam, perfinParam, tipodocsParam, documentosParam, cuentasParam, noDianParam, nitDIANParam, excluirTipoDocsParam, excluirDocumentosParam, cuantiasMenoresParam, formatoParam, terceroIDParam, resumenCuentasParam, empresaIDParam, procResultParam).ToList();
            // Read only after ToList has consumed the whole result; before that the output
            // parameter holds no value.
            procResult = ((int)(procResultParam.Value));
            // An empty result gives an empty list, never null.
            return Set000Result;
        }
    }
}
