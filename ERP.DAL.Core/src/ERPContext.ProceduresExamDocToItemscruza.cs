/*
 * Runs the database's stored procedures for document review, price history, article information
 * and document item lines, and returns each result set as a list of result rows. Each method
 * builds one SqlParameter per argument, turns a missing nullable value or a null string into
 * DBNull, and runs an EXEC statement through FromSqlRaw on the context's set for the result type.
 * The synchronous overloads with an out argument also read the procedure's integer return value
 * through an output parameter. The overloads without it forward to them and discard that value.
 * The async variants read no return value.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Linq.Expressions;
using System.Data.Common;
using ERP.Entities.Results;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        /// Runs sp_ExamDoc with fourteen filters and returns its rows. Each argument is sent as
        /// NULL when the caller leaves it null. Any filter can therefore be switched off
        /// separately, as far as the procedure treats NULL that way.
        /// </summary>
        public async Task<List<ExamDoc_Result>> GetExamDocAsync(DateTime? fdesde, DateTime? fhasta, string tipo, string numero, string terceroID, string numexterno, Boolean? docSinImputar, Int32? numimpre, string usuarioactual, string clasedoc, Boolean? revisado, string areadatosID, string empresaID, String numhasta)
        {
            // SqlDbType.Date sends only the day, so any time of day in fdesde or fhasta is dropped
            // before the procedure sees it. For example, a value at 15:30 on some day arrives as
            // that day alone.
            SqlParameter p_fdesde = new SqlParameter { ParameterName = "@fdesde", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = fdesde.GetValueOrDefault() };
            // GetValueOrDefault fills the initializer with default(DateTime) when the argument is
            // null. That default must be replaced with DBNull here, or the procedure would receive
            // a real, very early date as a filter instead of "no filter".
            if (!fdesde.HasValue)
            {
                p_fdesde.Value = DBNull.Value;
            }

            SqlParameter p_fhasta = new SqlParameter { ParameterName = "@fhasta", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = fhasta.GetValueOrDefault() };
            if (!fhasta.HasValue)
            {
                p_fhasta.Value = DBNull.Value;
            }

            // Size -1 declares the parameter as nvarchar(max), so strings of any length are sent
            // whole.
            SqlParameter p_tipo = new SqlParameter { ParameterName = "@tipo", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = tipo, Size = -1 };
            // A null string is first assigned as a null Value. The procedure gets SQL NULL only
            // through DBNull, so this swap is required.
            if (p_tipo.Value == null)
            {
                p_tipo.Value = DBNull.Value;
            }

            SqlParameter p_numero = new SqlParameter { ParameterName = "@numero", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = numero, Size = -1 };
            if (p_numero.Value == null)
            {
                p_numero.Value = DBNull.Value;
            }

            SqlParameter p_terceroID = new SqlParameter { ParameterName = "@terceroID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = terceroID, Size = -1 };
            if (p_terceroID.Value == null)
            {
                p_terceroID.Value = DBNull.Value;
            }

            SqlParameter p_numexterno = new SqlParameter { ParameterName = "@numexterno", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = numexterno, Size = -1 };
            if (p_numexterno.Value == null)
            {
                p_numexterno.Value = DBNull.Value;
            }

            // Without the HasValue check, a null docSinImputar would go out as false (bit 0). The
            // procedure could not then tell "not set" apart from an explicit false.
            SqlParameter p_docSinImputar = new SqlParameter { ParameterName = "@docSinImputar", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = docSinImputar.GetValueOrDefault() };
            if (!docSinImputar.HasValue)
            {
                p_docSinImputar.Value = DBNull.Value;
            }

            // For an Int parameter, the value sent is the integer itself. A null numimpre becomes
            // NULL below rather than 0.
            SqlParameter p_numimpre = new SqlParameter { ParameterName = "@numimpre", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Value = numimpre.GetValueOrDefault(), Precision = 10, Scale = 0 };
            if (!numimpre.HasValue)
            {
                p_numimpre.Value = DBNull.Value;
            }

            SqlParameter p_usuarioactual = new SqlParameter { ParameterName = "@usuarioactual", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = usuarioactual, Size = -1 };
            if (p_usuarioactual.Value == null)
            {
                p_usuarioactual.Value = DBNull.Value;
            }

            SqlParameter p_clasedoc = new SqlParameter { ParameterName = "@clasedoc", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = clasedoc, Size = -1 };
            if (p_clasedoc.Value == null)
            {
                p_clasedoc.Value = DBNull.Value;
            }

            SqlParameter p_revisado = new SqlParameter { ParameterName = "@revisado", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = revisado.GetValueOrDefault() };
            if (!revisado.HasValue)
            {
                p_revisado.Value = DBNull.Value;
            }

            SqlParameter p_areadatosID = new SqlParameter { ParameterName = "@areadatosID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = areadatosID, Size = -1 };
            if (p_areadatosID.Value == null)
            {
                p_areadatosID.Value = DBNull.Value;
            }

            SqlParameter p_empresaID = new SqlParameter { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (p_empresaID.Value == null)
            {
                p_empresaID.Value = DBNull.Value;
            }

            // Unlike the other string filters, numhasta is declared with a fixed size of 10. At
            // most ten characters of it are sent to the procedure.
            SqlParameter p_numhasta = new SqlParameter { ParameterName = "@numhasta", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = numhasta, Size = 10 };
            if (p_numhasta.Value == null)
            {
                p_numhasta.Value = DBNull.Value;
            }

            // EXEC passes the parameters by position, so their order in this SQL text must match
            // the procedure's parameter order. Each argument to FromSqlRaw is matched to its @name
            // in the text. An EXEC statement cannot be composed, so the query is materialized
            // directly with ToListAsync and no LINQ operator may be added before it.
            // ExamDoc_Result must be part of the context's model for Set<T>() to work.
            return await this.Set<ExamDoc_Result>().FromSqlRaw("EXEC [dbo].[sp_ExamDoc] @fdesde, @fhasta, @tipo, @numero, @terceroID, @numexterno, @docSinImputar, @numimpre, @usuarioactual, @clasedoc, @revisado, @areadatosID, @empresaID, @numhasta", p_fdesde, p_fhasta, p_tipo, p_numero, p_terceroID, p_numexterno, p_docSinImputar, p_numimpre, p_usuarioactual, p_clasedoc, p_revisado, p_areadatosID, p_empresaID, p_numhasta).ToListAsync();
        }

        /// <summary>
        /// Same query as the overload with procResult; the procedure's return code is read into a
        /// local and dropped.
        /// </summary>
        public List<HistPrecio_Result> GetHistPrecio(DateTime? fechaHoraD, DateTime? fechaHoraH, string evento, Boolean? filtPorHora, string areadatosID, string empresaID, Boolean? aplazados, Boolean? numimprecero)
        {
            int procResult;
            return GetHistPrecio(fechaHoraD, fechaHoraH, evento, filtPorHora, areadatosID, empresaID, aplazados, numimprecero, out procResult);
        }

        /// <summary>
        /// Runs sp_HistPrecio and returns both its rows and, through procResult, the integer the
        /// procedure returns.
        /// </summary>
        public List<HistPrecio_Result> GetHistPrecio(DateTime? fechaHoraD, DateTime? fechaHoraH, string evento, Boolean? filtPorHora, string areadatosID, string empresaID, Boolean? aplazados, Boolean? numimprecero, out int procResult)
        {
            // These bounds use SqlDbType.DateTime, so the time of day is kept, unlike the Date
            // parameters of sp_ExamDoc and sp_InfoArticulo. The null check below also matters
            // because default(DateTime) lies below the range SQL datetime accepts.
            SqlParameter p_fechaHoraD = new SqlParameter { ParameterName = "@FechaHoraD", SqlDbType = System.Data.SqlDbType.DateTime, Direction = System.Data.ParameterDirection.Input, Value = fechaHoraD.GetValueOrDefault() };
            if (!fechaHoraD.HasValue)
            {
                p_fechaHoraD.Value = DBNull.Value;
            }

            SqlParameter p_fechaHoraH = new SqlParameter { ParameterName = "@FechaHoraH", SqlDbType = System.Data.SqlDbType.DateTime, Direction = System.Data.ParameterDirection.Input, Value = fechaHoraH.GetValueOrDefault() };
            if (!fechaHoraH.HasValue)
            {
                p_fechaHoraH.Value = DBNull.Value;
            }

            // evento is declared with size 50, so at most fifty characters are sent.
            SqlParameter p_evento = new SqlParameter { ParameterName = "@evento", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = evento, Size = 50 };
            if (p_evento.Value == null)
            {
                p_evento.Value = DBNull.Value;
            }

            // FiltPorHora, aplazados and numimprecero each send true, false or NULL. A null
            // argument stays distinct from false only because of the HasValue checks.
            SqlParameter p_filtPorHora = new SqlParameter { ParameterName = "@FiltPorHora", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = filtPorHora.GetValueOrDefault() };
            if (!filtPorHora.HasValue)
            {
                p_filtPorHora.Value = DBNull.Value;
            }

            SqlParameter p_areadatosID = new SqlParameter { ParameterName = "@areadatosID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = areadatosID, Size = -1 };
            if (p_areadatosID.Value == null)
            {
                p_areadatosID.Value = DBNull.Value;
            }

            SqlParameter p_empresaID = new SqlParameter { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (p_empresaID.Value == null)
            {
                p_empresaID.Value = DBNull.Value;
            }

            SqlParameter p_aplazados = new SqlParameter { ParameterName = "@aplazados", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = aplazados.GetValueOrDefault() };
            if (!aplazados.HasValue)
            {
                p_aplazados.Value = DBNull.Value;
            }

            SqlParameter p_numimprecero = new SqlParameter { ParameterName = "@numimprecero", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = numimprecero.GetValueOrDefault() };
            if (!numimprecero.HasValue)
            {
                p_numimprecero.Value = DBNull.Value;
            }

            // An Output parameter with no input value. SQL Server writes the procedure's RETURN
            // value into it through the "EXEC @procResult =" form below.
            SqlParameter p_procResult = new SqlParameter { ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };
            // The return value is placed before the procedure name in the EXEC text. p_procResult
            // has to be passed alongside the inputs so that its @procResult name is bound. ToList
            // reads the whole result set and closes the reader, which is when output values become
            // available.
            var result = this.Set<HistPrecio_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_HistPrecio] @FechaHoraD, @FechaHoraH, @evento, @FiltPorHora, @areadatosID, @empresaID, @aplazados, @numimprecero", p_fechaHoraD, p_fechaHoraH, p_evento, p_filtPorHora, p_areadatosID, p_empresaID, p_aplazados, p_numimprecero, p_procResult).ToList();
            // The output value can only be read after ToList has finished. Reading it before
            // materialization would not yet hold the procedure's return code.
            procResult = (int)p_procResult.Value;
            return result;
        }

        public async Task<List<HistPrecio_Result>> GetHistPrecioAsync(DateTime? fechaHoraD, DateTime? fechaHoraH, string evento, Boolean? filtPorHora, string areadatosID, string empresaID, Boolean? aplazados, Boolean? numimprecero)
        {
            SqlParameter p_fechaHoraD = new SqlParameter { ParameterName = "@FechaHoraD", SqlDbType = System.Data.SqlDbType.DateTime, Direction = System.Data.ParameterDirection.Input, Value = fechaHoraD.GetValueOrDefault() };
            if (!fechaHoraD.HasValue)
            {
                p_fechaHoraD.Value = DBNull.Value;
            }

            SqlParameter p_fechaHoraH = new SqlParameter { ParameterName = "@FechaHoraH", SqlDbType = System.Data.SqlDbType.DateTime, Direction = System.Data.ParameterDirection.Input, Value = fechaHoraH.GetValueOrDefault() };
            if (!fechaHoraH.HasValue)
            {
                p_fechaHoraH.Value = DBNull.Value;
            }

            SqlParameter p_evento = new SqlParameter { ParameterName = "@evento", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = evento, Size = 50 };
            if (p_evento.Value == null)
            {
                p_evento.Value = DBNull.Value;
            }

            SqlParameter p_filtPorHora = new SqlParameter { ParameterName = "@FiltPorHora", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = filtPorHora.GetValueOrDefault() };
            if (!filtPorHora.HasValue)
            {
                p_filtPorHora.Value = DBNull.Value;
            }

            SqlParameter p_areadatosID = new SqlParameter { ParameterName = "@areadatosID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = areadatosID, Size = -1 };
            if (p_areadatosID.Value == null)
            {
                p_areadatosID.Value = DBNull.Value;
            }

            SqlParameter p_empresaID = new SqlParameter { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (p_empresaID.Value == null)
            {
                p_empresaID.Value = DBNull.Value;
            }

            SqlParameter p_aplazados = new SqlParameter { ParameterName = "@aplazados", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = aplazados.GetValueOrDefault() };
            if (!aplazados.HasValue)
            {
                p_aplazados.Value = DBNull.Value;
            }

            SqlParameter p_numimprecero = new SqlParameter { ParameterName = "@numimprecero", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = numimprecero.GetValueOrDefault() };
            if (!numimprecero.HasValue)
            {
                p_numimprecero.Value = DBNull.Value;
            }

            // Same positional EXEC as the synchronous overload, minus the return-value capture.
            // Parameter order must still match sp_HistPrecio.
            return await this.Set<HistPrecio_Result>().FromSqlRaw("EXEC [dbo].[sp_HistPrecio] @FechaHoraD, @FechaHoraH, @evento, @FiltPorHora, @areadatosID, @empresaID, @aplazados, @numimprecero", p_fechaHoraD, p_fechaHoraH, p_evento, p_filtPorHora, p_areadatosID, p_empresaID, p_aplazados, p_numimprecero).ToListAsync();
        }

        /// <summary>
        /// Convenience overload that forwards to the version with procResult and discards the
        /// return code.
        /// </summary>
        public List<InfoArticulo_Result> GetInfoArticulo(DateTime? perini, DateTime? perfin, string articuloID, string areadatosID, string empresaID)
        {
            int procResult;
            return GetInfoArticulo(perini, perfin, articuloID, areadatosID, empresaID, out procResult);
        }

        /// <summary>
        /// Runs sp_InfoArticulo for one article and a period, and returns its rows plus the
        /// procedure's return value in procResult.
        /// </summary>
        public List<InfoArticulo_Result> GetInfoArticulo(DateTime? perini, DateTime? perfin, string articuloID, string areadatosID, string empresaID, out int procResult)
        {
            // Perini and Perfin are sent as SqlDbType.Date, so only their day part reaches the
            // procedure. A missing bound is sent as NULL rather than default(DateTime).
            SqlParameter p_perini = new SqlParameter { ParameterName = "@Perini", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perini.GetValueOrDefault() };
            if (!perini.HasValue)
            {
                p_perini.Value = DBNull.Value;
            }

            SqlParameter p_perfin = new SqlParameter { ParameterName = "@Perfin", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perfin.GetValueOrDefault() };
            if (!perfin.HasValue)
            {
                p_perfin.Value = DBNull.Value;
            }

            SqlParameter p_articuloID = new SqlParameter { ParameterName = "@articuloID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = articuloID, Size = -1 };
            if (p_articuloID.Value == null)
            {
                p_articuloID.Value = DBNull.Value;
            }

            SqlParameter p_areadatosID = new SqlParameter { ParameterName = "@areadatosID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = areadatosID, Size = -1 };
            if (p_areadatosID.Value == null)
            {
                p_areadatosID.Value = DBNull.Value;
            }

            SqlParameter p_empresaID = new SqlParameter { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (p_empresaID.Value == null)
            {
                p_empresaID.Value = DBNull.Value;
            }

            // Receives the procedure's RETURN value. It holds nothing until the result set has
            // been read completely.
            SqlParameter p_procResult = new SqlParameter { ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };
            // ToList drains the reader before the output parameter is read on the next line, so
            // this order of steps must stay.
            var result = this.Set<InfoArticulo_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_InfoArticulo] @Perini, @Perfin, @articuloID, @areadatosID, @empresaID", p_perini, p_perfin, p_articuloID, p_areadatosID, p_empresaID, p_procResult).ToList();
            procResult = (int)p_procResult.Value;
            return result;
        }

        /// <summary>
        /// Async counterpart without the return-value output, since an async method cannot return
        /// it through an out parameter.
        /// </summary>
        public async Task<List<InfoArticulo_Result>> GetInfoArticuloAsync(DateTime? perini, DateTime? perfin, string articuloID, string areadatosID, string empresaID)
        {
            SqlParameter p_perini = new SqlParameter { ParameterName = "@Perini", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perini.GetValueOrDefault() };
            if (!perini.HasValue)
            {
                p_perini.Value = DBNull.Value;
            }

            SqlParameter p_perfin = new SqlParameter { ParameterName = "@Perfin", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perfin.GetValueOrDefault() };
            if (!perfin.HasValue)
            {
                p_perfin.Value = DBNull.Value;
            }

            SqlParameter p_articuloID = new SqlParameter { ParameterName = "@articuloID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = articuloID, Size = -1 };
            if (p_articuloID.Value == null)
            {
                p_articuloID.Value = DBNull.Value;
            }

            SqlParameter p_areadatosID = new SqlParameter { ParameterName = "@areadatosID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = areadatosID, Size = -1 };
            if (p_areadatosID.Value == null)
            {
                p_areadatosID.Value = DBNull.Value;
            }

            SqlParameter p_empresaID = new SqlParameter { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (p_empresaID.Value == null)
            {
                p_empresaID.Value = DBNull.Value;
            }

            // Parameters are bound by name to the @ placeholders and passed to the procedure by
            // position. The text's argument order must follow sp_InfoArticulo's declaration.
            return await this.Set<InfoArticulo_Result>().FromSqlRaw("EXEC [dbo].[sp_InfoArticulo] @Perini, @Perfin, @articuloID, @areadatosID, @empresaID", p_perini, p_perfin, p_articuloID, p_areadatosID, p_empresaID).ToListAsync();
        }

        /// <summary>
        /// Forwards to the overload with procResult and ignores the return code.
        /// </summary>
        public List<ExamDocItcontab_Result> GetItcontab(Int32? documentID, string empresaID)
        {
            int procResult;
            return GetItcontab(documentID, empresaID, out procResult);
        }

        /// <summary>
        /// Runs sp_Itcontab for one document and company, and returns its rows plus the procedure's
        /// return value in procResult.
        /// </summary>
        public List<ExamDocItcontab_Result> GetItcontab(Int32? documentID, string empresaID, out int procResult)
        {
            // A null documentID is sent as NULL instead of 0 through the check below. Zero and "no
            // document" therefore reach the procedure as different values.
            SqlParameter p_documentID = new SqlParameter { ParameterName = "@documentID", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Value = documentID.GetValueOrDefault(), Precision = 10, Scale = 0 };
            if (!documentID.HasValue)
            {
                p_documentID.Value = DBNull.Value;
            }

            SqlParameter p_empresaID = new SqlParameter { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (p_empresaID.Value == null)
            {
                p_empresaID.Value = DBNull.Value;
            }

            SqlParameter p_procResult = new SqlParameter { ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };
            // Materialized with ToList so the reader is closed and the @procResult output has been
            // filled before it is read.
            var result = this.Set<ExamDocItcontab_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_Itcontab] @documentID, @empresaID", p_documentID, p_empresaID, p_procResult).ToList();
            procResult = (int)p_procResult.Value;
            return result;
        }

        public async Task<List<ExamDocItcontab_Result>> GetItcontabAsync(Int32? documentID, string empresaID)
        {
            SqlParameter p_documentID = new SqlParameter { ParameterName = "@documentID", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Value = documentID.GetValueOrDefault(), Precision = 10, Scale = 0 };
            if (!documentID.HasValue)
            {
                p_documentID.Value = DBNull.Value;
            }

            SqlParameter p_empresaID = new SqlParameter { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (p_empresaID.Value == null)
            {
                p_empresaID.Value = DBNull.Value;
            }

            // Returns the ExamDocItcontab_Result rows of sp_Itcontab. EXEC cannot be composed, so
            // nothing may be chained before ToListAsync.
            return await this.Set<ExamDocItcontab_Result>().FromSqlRaw("EXEC [dbo].[sp_Itcontab] @documentID, @empresaID", p_documentID, p_empresaID).ToListAsync();
        }

        /// <summary>
        /// Forwards to the overload with procResult and discards the return code.
        /// </summary>
        public List<ExamDocItems_Result> GetItemscruza(Int32? documentID, string empresaID)
        {
            int procResult;
            return GetItemscruza(documentID, empresaID, out procResult);
        }

        /// <summary>
        /// Despite the method name, the procedure it runs is sp_Items. It returns the
        /// ExamDocItems_Result rows for one document and company, plus the procedure's return value
        /// in procResult.
        /// </summary>
        public List<ExamDocItems_Result> GetItemscruza(Int32? documentID, string empresaID, out int procResult)
        {
            SqlParameter p_documentID = new SqlParameter { ParameterName = "@documentID", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Value = documentID.GetValueOrDefault(), Precision = 10, Scale = 0 };
            if (!documentID.HasValue)
            {
                p_documentID.Value = DBNull.Value;
            }

            SqlParameter p_empresaID = new SqlParameter { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (p_empresaID.Value == null)
            {
                p_empresaID.Value = DBNull.Value;
            }

            SqlParameter p_procResult = new SqlParameter { ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };
            // The EXEC text assigns the return value to @procResult. The same parameter object is
            // passed here so that its value can be read once ToList has consumed the results.
            var result = this.Set<ExamDocItems_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_Items] @documentID, @empresaID", p_documentID, p_empresaID, p_procResult).ToList();
            // Cast straight to int from the output parameter's Value. SQL Server return values are
            // int, matching the Int type declared on p_procResult.
            procResult = (int)p_procResult.Value;
            return result;
        }
    }
}
