/*
 * Runs SQL Server stored procedures through this context and turns their rows into result entities
 * with EF Core's FromSqlRaw. Each method builds one SqlParameter per argument, fixes its SQL type
 * and, for strings, its length, and passes the parameters in the same order as the placeholders of
 * an EXEC statement. The synchronous overloads that take out procResult also capture the
 * procedure's return value in an output parameter and read it only after the rows are
 * materialized. The overloads without procResult call those overloads and drop the code, while the
 * async variants run the same procedure without capturing it.
 */
using ERP.Constants;
using ERP.Entities;
using ERP.Entities.Mobile;
using ERP.Entities.Results;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SqlParameter = Microsoft.Data.SqlClient.SqlParameter;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        #region SPs

        /// <summary>
        /// Runs sp_ListCompSCNI for a date range with optional filters and returns every row as
        /// ListCompSCNI_Result. No return code is captured. A null argument reaches the procedure
        /// as SQL NULL, so the procedure decides what an absent filter means.
        /// </summary>
        public async System.Threading.Tasks.Task<List<Entities.Results.ListCompSCNI_Result>> GetListCompSCNIAsync(Nullable<System.DateTime> perini, Nullable<System.DateTime> perfin, string tipodocID, string clasedocs, string terceroID, Nullable<bool> detalle, Nullable<bool> anulados, string areadatosID, string empresaID)
        {
            // SqlDbType.Date sends only the date part, so a perini value with a time of day is
            // compared as that day alone. The same holds for perfin below. The ??
            // (object)DBNull.Value turns a null argument into SQL NULL, because a bare null Value
            // would not be sent as NULL.
            SqlParameter periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value
            };

            SqlParameter perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };

            // Size -1 declares the parameter as nvarchar(max), so a string of any length goes
            // through whole. This matters for values such as tipodocID and clasedocs, which may
            // carry lists.
            SqlParameter tipodocIDParameter = new SqlParameter
            {
                ParameterName = "@tipodocID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = tipodocID ?? (object)DBNull.Value,
                Size = (-1)
            };

            SqlParameter clasedocsParameter = new SqlParameter
            {
                ParameterName = "@clasedocs",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = clasedocs ?? (object)DBNull.Value,
                Size = (-1)
            };

            // Size 12 bounds the string sent for terceroID. For an input parameter, SqlClient cuts
            // a longer value to that length, so a 15-character ID would arrive as its first 12
            // characters.
            SqlParameter terceroIDParameter = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = terceroID ?? (object)DBNull.Value,
                Size = (12)
            };

            // The two bit flags stay tri-state. True becomes 1, false becomes 0, and null becomes
            // NULL rather than a default of false.
            SqlParameter detalleParameter = new SqlParameter
            {
                ParameterName = "@Detalle",
                SqlDbType = SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = detalle ?? (object)DBNull.Value
            };

            SqlParameter anuladosParameter = new SqlParameter
            {
                ParameterName = "@Anulados",
                SqlDbType = SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = anulados ?? (object)DBNull.Value
            };

            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = (-1)
            };

            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = (-1)
            };

            // The placeholders in the EXEC text are positional, so their order must match the
            // procedure's own parameter list; swapping two of them would bind values to the wrong
            // parameters even though the names match. Since the SQL is an EXEC, nothing can be
            // composed on top of it, and ToListAsync runs it as written.
            return await this.Set<Entities.Results.ListCompSCNI_Result>().FromSqlRaw(@"EXEC [dbo].[sp_ListCompSCNI] @Perini, @Perfin, @tipodocID, @clasedocs, @terceroID, @Detalle, @Anulados, @areadatosID, @empresaID", periniParameter, perfinParameter, tipodocIDParameter, clasedocsParameter, terceroIDParameter, detalleParameter, anuladosParameter, areadatosIDParameter, empresaIDParameter).ToListAsync();
        }

        /// <summary>
        /// Convenience overload for callers that don't need the procedure's return code. It
        /// forwards everything to the out overload below.
        /// </summary>
        public List<LogPrecio_Result> GetLogPrecio(Nullable<System.DateTime> fechaHoraD, Nullable<System.DateTime> fechaHoraH, string evento, string empresaID)
        {
            // A variable is required to satisfy the out parameter. Its value is discarded once the
            // call returns.
            int procResult;
            return GetLogPrecio(fechaHoraD, fechaHoraH, evento, empresaID, out procResult);
        }

        /// <summary>
        /// Runs sp_LogPrecio for a time window, an event filter and a company, returning the rows
        /// and, through procResult, the integer the procedure returns.
        /// </summary>
        public List<LogPrecio_Result> GetLogPrecio(Nullable<System.DateTime> fechaHoraD, Nullable<System.DateTime> fechaHoraH, string evento, string empresaID, out int procResult)
        {
            // Unlike the Date parameters elsewhere in this file, SqlDbType.DateTime keeps the time
            // of day, so the window bounds can fall within a day.
            SqlParameter fechaHoraDParameter = new SqlParameter
            {
                ParameterName = "@FechaHoraD",
                SqlDbType = SqlDbType.DateTime,
                Direction = ParameterDirection.Input,
                Value = fechaHoraD ?? (object)DBNull.Value
            };

            SqlParameter fechaHoraHParameter = new SqlParameter
            {
                ParameterName = "@FechaHoraH",
                SqlDbType = SqlDbType.DateTime,
                Direction = ParameterDirection.Input,
                Value = fechaHoraH ?? (object)DBNull.Value
            };

            // Size 50 limits the event filter. A longer string is cut to its first 50 characters
            // before it is sent.
            SqlParameter eventoParameter = new SqlParameter
            {
                ParameterName = "@evento",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = evento ?? (object)DBNull.Value,
                Size = (50)
            };

            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = (-1)
            };

            // An output parameter with no input value. The EXEC text assigns the procedure's
            // return value to it, and SqlClient fills it in after execution.
            SqlParameter procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Output
            };

            // The `EXEC @procResult =` form is what routes the return value into the output
            // parameter. ToList must run first: it reads the whole result set, and only after the
            // results are consumed is the output value available.
            var result = this.Set<LogPrecio_Result>().FromSqlRaw(@"EXEC @procResult = [dbo].[sp_LogPrecio] @FechaHoraD, @FechaHoraH, @evento, @empresaID", fechaHoraDParameter, fechaHoraHParameter, eventoParameter, empresaIDParameter, procResultParameter).ToList();
            // This read depends on ToList having completed on the line above. The cast expects the
            // procedure to have returned an integer.
            procResult = (int)procResultParameter.Value;
            return result;
        }

        public async System.Threading.Tasks.Task<List<LogPrecio_Result>> GetLogPrecioAsync(Nullable<System.DateTime> fechaHoraD, Nullable<System.DateTime> fechaHoraH, string evento, string empresaID)
        {
            SqlParameter fechaHoraDParameter = new SqlParameter
            {
                ParameterName = "@FechaHoraD",
                SqlDbType = SqlDbType.DateTime,
                Direction = ParameterDirection.Input,
                Value = fechaHoraD ?? (object)DBNull.Value
            };

            SqlParameter fechaHoraHParameter = new SqlParameter
            {
                ParameterName = "@FechaHoraH",
                SqlDbType = SqlDbType.DateTime,
                Direction = ParameterDirection.Input,
                Value = fechaHoraH ?? (object)DBNull.Value
            };

            SqlParameter eventoParameter = new SqlParameter
            {
                ParameterName = "@evento",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = evento ?? (object)DBNull.Value,
                Size = (50)
            };

            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = (-1)
            };

            // The parameter objects are built fresh on each call, because one SqlParameter cannot
            // be attached to two commands at once.
            return await this.Set<LogPrecio_Result>().FromSqlRaw(@"EXEC [dbo].[sp_LogPrecio] @FechaHoraD, @FechaHoraH, @evento, @empresaID", fechaHoraDParameter, fechaHoraHParameter, eventoParameter, empresaIDParameter).ToListAsync();
        }

        /// <summary>
        /// Forwards to the out overload and discards the return code, in the same way as
        /// GetLogPrecio.
        /// </summary>
        public List<LogPrecioPendiente_Result> GetLogPrecioPendiente(string terceroID, string tipo, string numero, string tipo2, string numero2, string empresaID)
        {
            int procResult;
            return GetLogPrecioPendiente(terceroID, tipo, numero, tipo2, numero2, empresaID, out procResult);
        }

        /// <summary>
        /// Runs sp_LogPrecioPendiente for one third party and two type/number pairs within a
        /// company. It returns the rows plus the procedure's integer return value.
        /// </summary>
        public List<LogPrecioPendiente_Result> GetLogPrecioPendiente(string terceroID, string tipo, string numero, string tipo2, string numero2, string empresaID, out int procResult)
        {
            SqlParameter terceroIDParameter = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = terceroID ?? (object)DBNull.Value,
                Size = (12)
            };

            // tipo and tipo2 are capped at 4 characters and numero and numero2 at 10. For example,
            // a numero of 12 characters would be sent as its first 10.
            SqlParameter tipoParameter = new SqlParameter
            {
                ParameterName = "@tipo",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = tipo ?? (object)DBNull.Value,
                Size = (4)
            };

            SqlParameter numeroParameter = new SqlParameter
            {
                ParameterName = "@numero",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = numero ?? (object)DBNull.Value,
                Size = (10)
            };

            SqlParameter tipo2Parameter = new SqlParameter
            {
                ParameterName = "@tipo2",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = tipo2 ?? (object)DBNull.Value,
                Size = (4)
            };

            SqlParameter numero2Parameter = new SqlParameter
            {
                ParameterName = "@numero2",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = numero2 ?? (object)DBNull.Value,
                Size = (10)
            };

            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = (-1)
            };

            // Same return-code capture as in GetLogPrecio. The parameter is listed last among the
            // arguments but is bound by its name in the EXEC text.
            SqlParameter procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Output
            };

            // The rows are fully materialized here so that the output parameter holds its value on
            // the next line.
            var result = this.Set<LogPrecioPendiente_Result>().FromSqlRaw(@"EXEC @procResult = [dbo].[sp_LogPrecioPendiente] @terceroID, @tipo, @numero, @tipo2, @numero2, @empresaID", terceroIDParameter, tipoParameter, numeroParameter, tipo2Parameter, numero2Parameter, empresaIDParameter, procResultParameter).ToList();
            // Reading procResultParameter.Value before the ToList above had finished would not yet
            // give the procedure's return value.
            procResult = (int)procResultParameter.Value;
            return result;
        }

        /// <summary>
        /// Async variant of GetLogPrecioPendiente. It uses the same parameter sizes and order but
        /// does not capture the return code.
        /// </summary>
        public async System.Threading.Tasks.Task<List<LogPrecioPendiente_Result>> GetLogPrecioPendienteAsync(string terceroID, string tipo, string numero, string tipo2, string numero2, string empresaID)
        {
            SqlParameter terceroIDParameter = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = terceroID ?? (object)DBNull.Value,
                Size = (12)
            };

            SqlParameter tipoParameter = new SqlParameter
            {
                ParameterName = "@tipo",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = tipo ?? (object)DBNull.Value,
                Size = (4)
            };

            SqlParameter numeroParameter = new SqlParameter
            {
                ParameterName = "@numero",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = numero ?? (object)DBNull.Value,
                Size = (10)
            };

            SqlParameter tipo2Parameter = new SqlParameter
            {
                ParameterName = "@tipo2",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = tipo2 ?? (object)DBNull.Value,
                Size = (4)
            };

            SqlParameter numero2Parameter = new SqlParameter
            {
                ParameterName = "@numero2",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = numero2 ?? (object)DBNull.Value,
                Size = (10)
            };

            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = (-1)
            };

            // The positional order terceroID, tipo, numero, tipo2, numero2, empresaID must match
            // the procedure's declaration.
            return await this.Set<LogPrecioPendiente_Result>().FromSqlRaw(@"EXEC [dbo].[sp_LogPrecioPendiente] @terceroID, @tipo, @numero, @tipo2, @numero2, @empresaID", terceroIDParameter, tipoParameter, numeroParameter, tipo2Parameter, numero2Parameter, empresaIDParameter).ToListAsync();
        }

        /// <summary>
        /// Forwards to the out overload and ignores the procedure's return value.
        /// </summary>
        public List<MovArticuloFecha_Result> GetMovArticuloFecha(Nullable<System.DateTime> perini, Nullable<System.DateTime> perfin, string articuloID, string areadatosID, string empresaID)
        {
            int procResult;
            return GetMovArticuloFecha(perini, perfin, articuloID, areadatosID, empresaID, out procResult);
        }

        /// <summary>
        /// Runs sp_MovArticuloFecha for one article over a date range, within a data area and a
        /// company. It returns the rows and the procedure's return value.
        /// </summary>
        public List<MovArticuloFecha_Result> GetMovArticuloFecha(Nullable<System.DateTime> perini, Nullable<System.DateTime> perfin, string articuloID, string areadatosID, string empresaID, out int procResult)
        {
            // As in GetListCompSCNIAsync, the period bounds are sent as SQL date values, so any
            // time component is dropped.
            SqlParameter periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value
            };

            SqlParameter perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };

            // articuloID is limited to 35 characters. A longer ID would be truncated to that
            // length rather than rejected.
            SqlParameter articuloIDParameter = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = articuloID ?? (object)DBNull.Value,
                Size = (35)
            };

            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = (-1)
            };

            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = (-1)
            };

            SqlParameter procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Output
            };

            // The @procResult assignment in the EXEC text and the ToList materialization together
            // make the return value readable afterwards.
            var result = this.Set<MovArticuloFecha_Result>().FromSqlRaw(@"EXEC @procResult = [dbo].[sp_MovArticuloFecha] @Perini, @Perfin, @articuloID, @areadatosID, @empresaID", periniParameter, perfinParameter, articuloIDParameter, areadatosIDParameter, empresaIDParameter, procResultParameter).ToList();
            procResult = (int)procResultParameter.Value;
            return result;
        }

        /// <summary>
        /// Async form of GetMovArticuloFecha with identical inputs. It runs the EXEC without the
        /// return-value assignment, so only the rows come back.
        /// </summary>
        public async System.Threading.Tasks.Task<List<MovArticuloFecha_Result>> GetMovArticuloFechaAsync(Nullable<System.DateTime> perini, Nullable<System.DateTime> perfin, string articuloID, string areadatosID, string empresaID)
        {
            SqlParameter periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value
            };

            SqlParameter perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };

            SqlParameter articuloIDParameter = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = articuloID ?? (object)DBNull.Value,
                Size = (35)
            };

            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = (-1)
            };

            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = (-1)
            };

            // Each call builds its own parameters and runs the procedure once. The Task completes
            // when all rows are in the list.
            return await this.Set<MovArticuloFecha_Result>().FromSqlRaw(@"EXEC [dbo].[sp_MovArticuloFecha] @Perini, @Perfin, @articuloID, @areadatosID, @empresaID", periniParameter, perfinParameter, articuloIDParameter, areadatosIDParameter, empresaIDParameter).ToListAsync();
        }

        /// <summary>
        /// Convenience overload for sp-backed movement queries with thirteen filter arguments.
        /// String filters such as cuentas, terceros, ccostos and documentos, the nullable int cxcp
        /// and the nullable flags are passed through unchanged.
        /// </summary>
        public List<MoviCXCP_Result> GetMoviCXCP(Nullable<System.DateTime> periniD, Nullable<System.DateTime> perfinD, Nullable<bool> historico, string cuentas, string terceros, string ccostos, string documentos, Nullable<int> cxcp, Nullable<bool> anticipos, Nullable<bool> vercarterasuc, string areadatosID, string empresaID, Nullable<bool> consolidado)
        {
            int procResult;
            // All thirteen arguments are passed in the same order to the overload that also
            // returns the procedure's code. The code lands in the local procResult and is not
            // returned.
            return GetMoviCXCP(periniD, perfinD, historico, cuentas, terceros, ccostos, documentos, cxcp, anticipos, vercarterasuc, areadatosID, empresaID, consolidado, out procResult);
        }
        #endregion
    }
}
