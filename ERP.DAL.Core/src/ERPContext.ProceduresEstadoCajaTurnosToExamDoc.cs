/*
 * Runs two SQL Server stored procedures, sp_EstadoCajaTurnos and sp_ExamDoc, through Entity
 * Framework Core and returns their rows as lists of result types. Each method turns its C#
 * arguments into typed SqlParameter objects, mapping a missing nullable value or a null string to
 * DBNull so the procedure receives SQL NULL. The methods then run an EXEC through FromSqlRaw on
 * the context's Set of the result type and materialize the rows at once. The synchronous methods
 * also capture the procedure's integer return status through an output parameter and hand it back
 * as an out argument. The async variant and the overload without an out argument leave that status
 * out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Entities.Results;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        /// Builds the fifteen inputs plus one output parameter and runs sp_EstadoCajaTurnos; the
        /// rows come back as the list, and the procedure's return status comes back in procResult.
        /// Each call creates fresh SqlParameter objects, so nothing is shared between calls or with
        /// the async variant.
        /// </summary>
        public List<EstadoCajaTurnos_Result> GetEstadoCajaTurnos(DateTime? perini, DateTime? perfin, string agrupa, string cuentas, string tipoDocs, string usuarios, string pcs, bool? fechaReal, bool? detallar, bool? resumenComprob, bool? resumenFPago, string bodegaID, string turnos, string areadatosID, string empresaID, out int procResult) {
            // Value is first set to GetValueOrDefault(), which is DateTime.MinValue when perini is
            // null, and is then replaced with DBNull; so a missing date reaches the procedure as
            // NULL and never as that minimum date. With SqlDbType.Date only the calendar day is
            // sent, and any time of day in the argument is dropped.
            var paramPerini = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            }; if (!perini.HasValue)
                paramPerini.Value = DBNull.Value;
            // Same null handling as @Perini: a null perfin becomes SQL NULL, while a value is sent
            // as its date part only.
            var paramPerfin = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            }; if (!perfin.HasValue)
                paramPerfin.Value = DBNull.Value;
            // String inputs use Size -1, which SqlClient sends as nvarchar(max), so no length
            // limit applies on the client side. Only a null string becomes DBNull. An empty string
            // is sent as an empty string, so the procedure can tell "not given" apart from "given
            // but empty".
            var paramAgrupa = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Agrupa",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = agrupa,
                Size = -1,
            }; if (paramAgrupa.Value == null)
                paramAgrupa.Value = DBNull.Value;
            // Same string mapping as @Agrupa: null becomes NULL and any other value, even an empty
            // one, is passed through unchanged as nvarchar(max).
            var paramCuentas = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas,
                Size = -1,
            }; if (paramCuentas.Value == null)
                paramCuentas.Value = DBNull.Value;
            var paramTipoDocs = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@TipoDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipoDocs,
                Size = -1,
            }; if (paramTipoDocs.Value == null)
                paramTipoDocs.Value = DBNull.Value;
            // Same string mapping as the other nvarchar(max) inputs; the value is bound as a
            // parameter and never joined into the SQL text.
            var paramUsuarios = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Usuarios",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = usuarios,
                Size = -1,
            }; if (paramUsuarios.Value == null)
                paramUsuarios.Value = DBNull.Value;
            var paramPcs = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Pcs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = pcs,
                Size = -1,
            }; if (paramPcs.Value == null)
                paramPcs.Value = DBNull.Value;
            // Nullable booleans map to three states: null becomes NULL, false is sent as bit 0 and
            // true as bit 1. GetValueOrDefault first yields false for null, but the DBNull
            // assignment below always overrides it, so a missing flag never turns into 0.
            var paramFechaReal = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@FechaReal",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = fechaReal.GetValueOrDefault(),
            }; if (!fechaReal.HasValue)
                paramFechaReal.Value = DBNull.Value;
            // Same three-state bit mapping as @FechaReal.
            var paramDetallar = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Detallar",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = detallar.GetValueOrDefault(),
            }; if (!detallar.HasValue)
                paramDetallar.Value = DBNull.Value;
            var paramResumenComprob = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ResumenComprob",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = resumenComprob.GetValueOrDefault(),
            }; if (!resumenComprob.HasValue)
                paramResumenComprob.Value = DBNull.Value;
            // Same three-state bit mapping; each of the four flags is sent on its own, with no
            // check here on how they combine.
            var paramResumenFPago = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ResumenFPago",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = resumenFPago.GetValueOrDefault(),
            }; if (!resumenFPago.HasValue)
                paramResumenFPago.Value = DBNull.Value;
            // Unlike the other strings, this one has a fixed Size of 6, so at most six characters
            // are sent. For example, an eight-character bodegaID reaches the procedure cut down to
            // its first six characters. Null still becomes NULL.
            var paramBodegaID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID,
                Size = 6,
            }; if (paramBodegaID.Value == null)
                paramBodegaID.Value = DBNull.Value;
            // Same nvarchar(max) mapping as the other list-like string inputs; null becomes NULL.
            var paramTurnos = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos,
                Size = -1,
            }; if (paramTurnos.Value == null)
                paramTurnos.Value = DBNull.Value;
            var paramAreadatosID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            }; if (paramAreadatosID.Value == null)
                paramAreadatosID.Value = DBNull.Value;
            // Same string mapping; null becomes NULL and an empty string is sent as is.
            var paramEmpresaID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            }; if (paramEmpresaID.Value == null)
                paramEmpresaID.Value = DBNull.Value;
            // Output parameter for the procedure's return status; it has no input value and is
            // filled in by the `EXEC @procResult = ...` form of the command below.
            var paramProResult = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };

            // EXEC passes arguments by position, so the order of the placeholders must match the
            // procedure's own parameter order; the @names only tie each placeholder to its
            // SqlParameter object. ToList is called right away because EF Core cannot build
            // further SQL on top of an EXEC statement, so adding LINQ operators before
            // materializing would make the query fail. The result type has to be mapped in the
            // model for Set<T>() to work.
            var procResultData = Set<EstadoCajaTurnos_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_EstadoCajaTurnos] @Perini, @Perfin, @Agrupa, @Cuentas, @TipoDocs, @Usuarios, @Pcs, @FechaReal, @Detallar, @ResumenComprob, @ResumenFPago, @bodegaID, @turnos, @areadatosID, @empresaID", paramPerini, paramPerfin, paramAgrupa, paramCuentas, paramTipoDocs, paramUsuarios, paramPcs, paramFechaReal, paramDetallar, paramResumenComprob, paramResumenFPago, paramBodegaID, paramTurnos, paramAreadatosID, paramEmpresaID, paramProResult).ToList();
            // SqlClient fills output parameters only after the result rows have been fully read,
            // which is why this read comes after ToList. A SQL Server procedure always yields an
            // integer status, 0 when it returns none explicitly, so the cast gets an int once the
            // EXEC has run.
            procResult = (int)paramProResult.Value;
            return procResultData;
        }

        public async Task<List<EstadoCajaTurnos_Result>> GetEstadoCajaTurnosAsync(DateTime? perini, DateTime? perfin, string agrupa, string cuentas, string tipoDocs, string usuarios, string pcs, bool? fechaReal, bool? detallar, bool? resumenComprob, bool? resumenFPago, string bodegaID, string turnos, string areadatosID, string empresaID) {
            // Same mapping as the synchronous method: a null date becomes NULL, and a value is
            // sent as its date part.
            var paramPerini = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            }; if (!perini.HasValue)
                paramPerini.Value = DBNull.Value;
            var paramPerfin = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            }; if (!perfin.HasValue)
                paramPerfin.Value = DBNull.Value;
            var paramAgrupa = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Agrupa",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = agrupa,
                Size = -1,
            }; if (paramAgrupa.Value == null)
                paramAgrupa.Value = DBNull.Value;
            var paramCuentas = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas,
                Size = -1,
            }; if (paramCuentas.Value == null)
                paramCuentas.Value = DBNull.Value;
            var paramTipoDocs = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@TipoDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipoDocs,
                Size = -1,
            }; if (paramTipoDocs.Value == null)
                paramTipoDocs.Value = DBNull.Value;
            var paramUsuarios = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Usuarios",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = usuarios,
                Size = -1,
            }; if (paramUsuarios.Value == null)
                paramUsuarios.Value = DBNull.Value;
            var paramPcs = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Pcs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = pcs,
                Size = -1,
            }; if (paramPcs.Value == null)
                paramPcs.Value = DBNull.Value;
            // Same three-state bit mapping as in the synchronous method: null, 0 or 1.
            var paramFechaReal = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@FechaReal",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = fechaReal.GetValueOrDefault(),
            }; if (!fechaReal.HasValue)
                paramFechaReal.Value = DBNull.Value;
            var paramDetallar = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Detallar",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = detallar.GetValueOrDefault(),
            }; if (!detallar.HasValue)
                paramDetallar.Value = DBNull.Value;
            var paramResumenComprob = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ResumenComprob",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = resumenComprob.GetValueOrDefault(),
            }; if (!resumenComprob.HasValue)
                paramResumenComprob.Value = DBNull.Value;
            var paramResumenFPago = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ResumenFPago",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = resumenFPago.GetValueOrDefault(),
            }; if (!resumenFPago.HasValue)
                paramResumenFPago.Value = DBNull.Value;
            // Same six-character limit as in the synchronous method; longer values are cut before
            // they are sent.
            var paramBodegaID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID,
                Size = 6,
            }; if (paramBodegaID.Value == null)
                paramBodegaID.Value = DBNull.Value;
            var paramTurnos = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos,
                Size = -1,
            }; if (paramTurnos.Value == null)
                paramTurnos.Value = DBNull.Value;
            var paramAreadatosID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            }; if (paramAreadatosID.Value == null)
                paramAreadatosID.Value = DBNull.Value;
            var paramEmpresaID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            }; if (paramEmpresaID.Value == null)
                paramEmpresaID.Value = DBNull.Value;

            // The command text has no `@procResult =` prefix, so only the fifteen inputs are
            // bound. The placeholder order must stay the same as in the synchronous call so that
            // both versions feed the procedure identically. ToListAsync materializes the rows
            // directly, for the same reason the synchronous method calls ToList.
            return await Set<EstadoCajaTurnos_Result>().FromSqlRaw("EXEC [dbo].[sp_EstadoCajaTurnos] @Perini, @Perfin, @Agrupa, @Cuentas, @TipoDocs, @Usuarios, @Pcs, @FechaReal, @Detallar, @ResumenComprob, @ResumenFPago, @bodegaID, @turnos, @areadatosID, @empresaID", paramPerini, paramPerfin, paramAgrupa, paramCuentas, paramTipoDocs, paramUsuarios, paramPcs, paramFechaReal, paramDetallar, paramResumenComprob, paramResumenFPago, paramBodegaID, paramTurnos, paramAreadatosID, paramEmpresaID).ToListAsync();
        }

        /// <summary>
        /// Convenience overload that forwards every argument to the out-parameter version and
        /// discards the return status through `out var`. A change to the argument list must be made
        /// in both signatures.
        /// </summary>
        public List<ExamDoc_Result> GetExamDoc(DateTime? fdesde, DateTime? fhasta, string tipo, string numero, string terceroID, string numexterno, bool? docSinImputar, int? numimpre, string usuarioactual, string clasedoc, bool? revisado, string areadatosID, string empresaID, string numhasta) => GetExamDoc(fdesde, fhasta, tipo, numero, terceroID, numexterno, docSinImputar, numimpre, usuarioactual, clasedoc, revisado, areadatosID, empresaID, numhasta, out var procResult);
        /// <summary>
        /// Builds thirteen string, date, bit and int inputs plus the return-status output and runs
        /// sp_ExamDoc. It returns the rows and hands the procedure's status back in procResult,
        /// following the same sequence as GetEstadoCajaTurnos.
        /// </summary>
        public List<ExamDoc_Result> GetExamDoc(DateTime? fdesde, DateTime? fhasta, string tipo, string numero, string terceroID, string numexterno, bool? docSinImputar, int? numimpre, string usuarioactual, string clasedoc, bool? revisado, string areadatosID, string empresaID, string numhasta, out int procResult) {
            // A null fdesde becomes NULL instead of DateTime.MinValue; a value is sent as its date
            // part only.
            var paramFdesde = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@fdesde",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fdesde.GetValueOrDefault(),
            }; if (!fdesde.HasValue)
                paramFdesde.Value = DBNull.Value;
            // Same date handling as @fdesde for the upper bound of the range.
            var paramFhasta = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@fhasta",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fhasta.GetValueOrDefault(),
            }; if (!fhasta.HasValue)
                paramFhasta.Value = DBNull.Value;
            // Null becomes NULL, and any other string, even an empty one, is sent unchanged as
            // nvarchar(max).
            var paramTipo = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@tipo",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipo,
                Size = -1,
            }; if (paramTipo.Value == null)
                paramTipo.Value = DBNull.Value;
            var paramNumero = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@numero",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = numero,
                Size = -1,
            }; if (paramNumero.Value == null)
                paramNumero.Value = DBNull.Value;
            var paramTerceroID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceroID,
                Size = -1,
            }; if (paramTerceroID.Value == null)
                paramTerceroID.Value = DBNull.Value;
            var paramNumexterno = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@numexterno",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = numexterno,
                Size = -1,
            }; if (paramNumexterno.Value == null)
                paramNumexterno.Value = DBNull.Value;
            // Three-state bit input: null becomes NULL, false becomes 0 and true becomes 1.
            var paramDocSinImputar = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@docSinImputar",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = docSinImputar.GetValueOrDefault(),
            }; if (!docSinImputar.HasValue)
                paramDocSinImputar.Value = DBNull.Value;
            // Nullable int input: null becomes NULL, while 0 is sent as the number 0, so a caller
            // who wants "no filter" has to pass null and not zero.
            var paramNumimpre = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@numimpre",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = numimpre.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            }; if (!numimpre.HasValue)
                paramNumimpre.Value = DBNull.Value;
            // Same string mapping as the other nvarchar(max) inputs; null becomes NULL.
            var paramUsuarioactual = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@usuarioactual",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = usuarioactual,
                Size = -1,
            }; if (paramUsuarioactual.Value == null)
                paramUsuarioactual.Value = DBNull.Value;
            var paramClasedoc = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@clasedoc",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = clasedoc,
                Size = -1,
            }; if (paramClasedoc.Value == null)
                paramClasedoc.Value = DBNull.Value;
            // Same three-state bit mapping as @docSinImputar.
            var paramRevisado = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@revisado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = revisado.GetValueOrDefault(),
            }; if (!revisado.HasValue)
                paramRevisado.Value = DBNull.Value;
            var paramAreadatosID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            }; if (paramAreadatosID.Value == null)
                paramAreadatosID.Value = DBNull.Value;
            var paramEmpresaID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            }; if (paramEmpresaID.Value == null)
                paramEmpresaID.Value = DBNull.Value;
            // Size 10 limits what is sent to ten characters; for example, a twelve-character
            // numhasta reaches the procedure as its first ten. The @numero input above has no such
            // limit, since it uses nvarchar(max). Null becomes NULL.
            var paramNumhasta = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@numhasta",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = numhasta,
                Size = 10,
            }; if (paramNumhasta.Value == null)
                paramNumhasta.Value = DBNull.Value;
            // Receives the return status from the `EXEC @procResult = ...` form used below.
            var paramProResult = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };

            // Positional EXEC: the fourteen placeholders must stay in the procedure's declared
            // order, and the output parameter must be passed in the list as well for `@procResult
            // =` to bind. ToList runs the command and reads all rows before the status is read.
            var procResultData = Set<ExamDoc_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_ExamDoc] @fdesde, @fhasta, @tipo, @numero, @terceroID, @numexterno, @docSinImputar, @numimpre, @usuarioactual, @clasedoc, @revisado, @areadatosID, @empresaID, @numhasta", paramFdesde, paramFhasta, paramTipo, paramNumero, paramTerceroID, paramNumexterno, paramDocSinImputar, paramNumimpre, paramUsuarioactual, paramClasedoc, paramRevisado, paramAreadatosID, paramEmpresaID, paramNumhasta, paramProResult).ToList();
            // Read only after ToList, because SqlClient fills output values once all result rows
            // have been consumed. The status is an integer, 0 when the procedure sets none.
            procResult = (int)paramProResult.Value;
            return procResultData;
        }
    }
}
