/*
 * Runs SQL Server stored procedures through this EF Core context and returns their rows as lists
 * of result types. Each method turns its arguments into SqlParameter objects, passes them to
 * FromSqlRaw on the set of a result type in an EXEC statement, and reads every row into a list.
 * Most procedures come in three forms: a synchronous overload that also hands back the procedure's
 * integer return code through an out argument, a synchronous overload that discards that code, and
 * an async version that never asks for it. Null arguments reach the procedure as SQL NULL.
 * Parameters are built fresh on each call, so calls share nothing but the context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using global::Microsoft.EntityFrameworkCore;

using System.Data;
using Microsoft.Data.SqlClient;
using ERP.Entities.Results;

namespace ERP.DAL.Core
{
    public partial class ERPContext
    {
        /// <summary>
        /// Async only: there is no synchronous form of this call and no return code. Each nullable
        /// argument becomes SQL NULL when it has no value, and each string becomes SQL NULL when it
        /// is null. The rows are mapped onto SaldosTer_Result by column name. The task completes
        /// once every row has been read.
        /// </summary>
        public async Task<List<SaldosTer_Result>> GetSaldosTerAsync(DateTime? perIniD, DateTime? perFinD, bool? historico, string cuentas, string terceros, string ccostos, string areadatosID, string empresaID, bool? consolidado)
        {
            // GetValueOrDefault gives DateTime.MinValue when perIniD is empty. That value is
            // overwritten just below, so it never reaches the server. SqlDbType.Date sends only
            // the calendar day: a value whose time of day is 14:30 loses the 14:30 part.
            var perIniDParam = new SqlParameter
            {
                ParameterName = "@PerIniD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perIniD.GetValueOrDefault(),
            };
            // A Value of null in a SqlParameter is not the same as SQL NULL, so the missing case
            // must be set to DBNull.Value explicitly. Here that replaces the MinValue placeholder
            // assigned above.
            if (!perIniD.HasValue)
            {
                perIniDParam.Value = System.DBNull.Value;
            }
            var perFinDParam = new SqlParameter
            {
                ParameterName = "@PerFinD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perFinD.GetValueOrDefault(),
            };
            if (!perFinD.HasValue)
            {
                perFinDParam.Value = System.DBNull.Value;
            }
            // A Bit parameter: true is sent as 1 and false as 0. An empty historico would
            // otherwise default to false, which is why the check below replaces it with DBNull.
            var historicoParam = new SqlParameter
            {
                ParameterName = "@Historico",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = historico.GetValueOrDefault(),
            };
            if (!historico.HasValue)
            {
                historicoParam.Value = System.DBNull.Value;
            }
            // Size -1 declares the parameter as nvarchar(max), so the whole string is sent without
            // being cut, however long it is. An empty string stays an empty string, not NULL,
            // because only a null reference is caught by the check below.
            var cuentasParam = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas,
                Size = -1,
            };
            // For strings, null is tested on the parameter's Value rather than on the argument,
            // which has the same effect, since Value was just set from cuentas.
            if (cuentasParam.Value == null)
            {
                cuentasParam.Value = System.DBNull.Value;
            }
            var tercerosParam = new SqlParameter
            {
                ParameterName = "@terceros",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceros,
                Size = -1,
            };
            if (tercerosParam.Value == null)
            {
                tercerosParam.Value = System.DBNull.Value;
            }
            var ccostosParam = new SqlParameter
            {
                ParameterName = "@ccostos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ccostos,
                Size = -1,
            };
            if (ccostosParam.Value == null)
            {
                ccostosParam.Value = System.DBNull.Value;
            }
            var areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            };
            if (areadatosIDParam.Value == null)
            {
                areadatosIDParam.Value = System.DBNull.Value;
            }
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (empresaIDParam.Value == null)
            {
                empresaIDParam.Value = System.DBNull.Value;
            }
            // Handled like historico: an empty consolidado is sent as SQL NULL, not as false.
            var consolidadoParam = new SqlParameter
            {
                ParameterName = "@consolidado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = consolidado.GetValueOrDefault(),
            };
            if (!consolidado.HasValue)
            {
                consolidadoParam.Value = System.DBNull.Value;
            }
            // EXEC passes arguments by position, so the order of the @names in this text must
            // follow the procedure's own parameter order, not the order of the C# arguments. Each
            // @name in the text is bound to the SqlParameter with the same ParameterName. A stored
            // procedure call cannot be wrapped in a subquery, so adding a LINQ operator such as
            // Where before ToListAsync would make EF fail when composing the SQL.
            var _result = await this.Set<SaldosTer_Result>()
                   .FromSqlRaw("EXEC [dbo].[sp_SaldosTer] @PerIniD, @PerFinD, @Historico, @cuentas, @terceros, @ccostos, @areadatosID, @empresaID, @consolidado", perIniDParam, perFinDParam, historicoParam, cuentasParam, tercerosParam, ccostosParam, areadatosIDParam, empresaIDParam, consolidadoParam)
                   .ToListAsync();

            return _result;
        }

        /// <summary>
        /// Convenience overload: it calls the out overload below and throws away the return code.
        /// </summary>
        public List<SaldoTotalCuenta_Result> GetSaldoTotalCuenta(DateTime? perini, DateTime? perfin, string cuentaID, string areadatosID, string empresaID)
        {
            int procResult;

            return GetSaldoTotalCuenta(perini, perfin, cuentaID, areadatosID, empresaID, out procResult);
        }

        public List<SaldoTotalCuenta_Result> GetSaldoTotalCuenta(DateTime? perini, DateTime? perfin, string cuentaID, string areadatosID, string empresaID, out int procResult)
        {
            var periniParam = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                periniParam.Value = System.DBNull.Value;
            }
            var perfinParam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                perfinParam.Value = System.DBNull.Value;
            }
            // Size 15 limits the value sent to at most 15 characters. A longer cuentaID is cut to
            // that length instead of being rejected, which differs from the nvarchar(max)
            // parameters used elsewhere.
            var cuentaIDParam = new SqlParameter
            {
                ParameterName = "@cuentaID",
                Size = 15,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentaID,
            };
            if (cuentaIDParam.Value == null)
            {
                cuentaIDParam.Value = System.DBNull.Value;
            }
            var areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            };
            if (areadatosIDParam.Value == null)
            {
                areadatosIDParam.Value = System.DBNull.Value;
            }
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (empresaIDParam.Value == null)
            {
                empresaIDParam.Value = System.DBNull.Value;
            }
            // An output parameter that carries no Value. It is filled by the EXEC @procResult =
            // form of the statement, which captures the procedure's RETURN value.
            var procResultParam = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // ToList reads the whole result set and closes the reader. SQL Server delivers output
            // and return values only after the rows, so procResultParam holds no value until this
            // line has finished.
            var _resultSet = this.Set<SaldoTotalCuenta_Result>()
                     .FromSqlRaw("EXEC @procResult = [dbo].[sp_SaldoTotalCuenta] @Perini, @Perfin, @cuentaID, @areadatosID, @empresaID", periniParam, perfinParam, cuentaIDParam, areadatosIDParam, empresaIDParam, procResultParam)
                     .ToList();
            // This unboxes the return code the server wrote into the output parameter. It must
            // stay after ToList for the reason given above.
            procResult = (int)procResultParam.Value;

            return _resultSet;
        }

        public async Task<List<SaldoTotalCuenta_Result>> GetSaldoTotalCuentaAsync(DateTime? perini, DateTime? perfin, string cuentaID, string areadatosID, string empresaID)
        {
            var periniParam = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                periniParam.Value = System.DBNull.Value;
            }
            var perfinParam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                perfinParam.Value = System.DBNull.Value;
            }
            var cuentaIDParam = new SqlParameter
            {
                ParameterName = "@cuentaID",
                Size = 15,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentaID,
            };
            if (cuentaIDParam.Value == null)
            {
                cuentaIDParam.Value = System.DBNull.Value;
            }
            var areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            };
            if (areadatosIDParam.Value == null)
            {
                areadatosIDParam.Value = System.DBNull.Value;
            }
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (empresaIDParam.Value == null)
            {
                empresaIDParam.Value = System.DBNull.Value;
            }

            // Awaiting ToListAsync consumes every row before returning, so the context is busy
            // until then. A second query on the same context must wait for this one to finish.
            var _result = await this.Set<SaldoTotalCuenta_Result>()
                   .FromSqlRaw("EXEC [dbo].[sp_SaldoTotalCuenta] @Perini, @Perfin, @cuentaID, @areadatosID, @empresaID", periniParam, perfinParam, cuentaIDParam, areadatosIDParam, empresaIDParam)
                   .ToListAsync();

            return _result;
        }

        /// <summary>
        /// Parameterless procedure. This overload runs it through the out form and drops the return
        /// code.
        /// </summary>
        public List<seguridad_ObtenerUsuarios_Result> Getseguridad_ObtenerUsuarios()
        {
            int procResult;

            return Getseguridad_ObtenerUsuarios(out procResult);
        }

        /// <summary>
        /// The only parameter is the output that receives the return value. The EXEC text still has
        /// to name it so that SQL Server knows where to store that value.
        /// </summary>
        public List<seguridad_ObtenerUsuarios_Result> Getseguridad_ObtenerUsuarios(out int procResult)
        {
            var procResultParam = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // The rows are mapped onto seguridad_ObtenerUsuarios_Result. That type must be part of
            // this context's model, or Set<T> will fail at run time.
            var _resultSet = this.Set<seguridad_ObtenerUsuarios_Result>()
                     .FromSqlRaw("EXEC @procResult = [dbo].[sp_seguridad_ObtenerUsuarios]", procResultParam)
                     .ToList();
            // procResult is read only after ToList has drained the rows, as in the other overloads
            // that report a return code.
            procResult = (int)procResultParam.Value;

            return _resultSet;
        }

        /// <summary>
        /// Async counterpart without a return code. FromSqlRaw takes no parameters here because the
        /// EXEC text contains no placeholders.
        /// </summary>
        public async Task<List<seguridad_ObtenerUsuarios_Result>> Getseguridad_ObtenerUsuariosAsync()
        {
            var _result = await this.Set<seguridad_ObtenerUsuarios_Result>()
                   .FromSqlRaw("EXEC [dbo].[sp_seguridad_ObtenerUsuarios]")
                   .ToListAsync();

            return _result;
        }

        /// <summary>
        /// Passes membername through and discards the procedure's return code.
        /// </summary>
        public List<seguridad_Roles_Result> Getseguridad_Roles(string membername)
        {
            int procResult;

            return Getseguridad_Roles(membername, out procResult);
        }

        public List<seguridad_Roles_Result> Getseguridad_Roles(string membername, out int procResult)
        {
            // Sent as nvarchar(max). A null membername becomes SQL NULL through the check below,
            // while an empty string is sent as an empty string.
            var membernameParam = new SqlParameter
            {
                ParameterName = "@member_name",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = membername,
                Size = -1,
            };
            if (membernameParam.Value == null)
            {
                membernameParam.Value = System.DBNull.Value;
            }
            var procResultParam = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // Both the input and the output parameter are passed to FromSqlRaw. The output
            // parameter is matched by name to the @procResult on the left of the = sign.
            var _resultSet = this.Set<seguridad_Roles_Result>()
                     .FromSqlRaw("EXEC @procResult = [dbo].[sp_seguridad_Roles] @member_name", membernameParam, procResultParam)
                     .ToList();
            // This is the procedure's return value, not a count of the rows in _resultSet.
            procResult = (int)procResultParam.Value;

            return _resultSet;
        }

        public async Task<List<seguridad_Roles_Result>> Getseguridad_RolesAsync(string membername)
        {
            var membernameParam = new SqlParameter
            {
                ParameterName = "@member_name",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = membername,
                Size = -1,
            };
            if (membernameParam.Value == null)
            {
                membernameParam.Value = System.DBNull.Value;
            }

            // Awaiting here runs the procedure and reads every row before the list is returned to
            // the caller.
            var _result = await this.Set<seguridad_Roles_Result>()
                   .FromSqlRaw("EXEC [dbo].[sp_seguridad_Roles] @member_name", membernameParam)
                   .ToListAsync();

            return _result;
        }

        /// <summary>
        /// Runs sp_Usuarios for empresaID through the out overload and ignores the return code.
        /// </summary>
        public List<Usuarios_Result> GetUsuarios(string empresaID)
        {
            int procResult;

            return GetUsuarios(empresaID, out procResult);
        }

        /// <summary>
        /// Takes a single nvarchar(max) filter, empresaID, plus the return code output. A null
        /// empresaID is sent as SQL NULL.
        /// </summary>
        public List<Usuarios_Result> GetUsuarios(string empresaID, out int procResult)
        {
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (empresaIDParam.Value == null)
            {
                empresaIDParam.Value = System.DBNull.Value;
            }
            var procResultParam = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // The rows are mapped onto Usuarios_Result by column name. The EXEC text must contain
            // exactly the placeholders that are passed, with no extra ones and none missing.
            var _resultSet = this.Set<Usuarios_Result>()
                     .FromSqlRaw("EXEC @procResult = [dbo].[sp_Usuarios] @empresaID", empresaIDParam, procResultParam)
                     .ToList();
            // This value is valid only after ToList has completed, because the server sends return
            // values after the result set.
            procResult = (int)procResultParam.Value;

            return _resultSet;
        }

        public async Task<List<Usuarios_Result>> GetUsuariosAsync(string empresaID)
        {
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (empresaIDParam.Value == null)
            {
                empresaIDParam.Value = System.DBNull.Value;
            }

            var _result = await this.Set<Usuarios_Result>()
                   .FromSqlRaw("EXEC [dbo].[sp_Usuarios] @empresaID", empresaIDParam)
                   .ToListAsync();

            return _result;
        }

        /// <summary>
        /// Forwards its arguments to the out overload and discards the return code.
        /// </summary>
        public List<AproPedCarte_Result> GetAproPedCarte(DateTime? perini, DateTime? perfin, string areadatosID, string empresaID)
        {
            int procResult;

            return GetAproPedCarte(perini, perfin, areadatosID, empresaID, out procResult);
        }

        /// <summary>
        /// Unlike the saldo procedures, the period bounds here are typed DateTime rather than Date,
        /// so the time of day is kept: a perfin at 23:59 stays 23:59 instead of being cut to the
        /// start of the day.
        /// </summary>
        public List<AproPedCarte_Result> GetAproPedCarte(DateTime? perini, DateTime? perfin, string areadatosID, string empresaID, out int procResult)
        {
            // An empty perini is first given DateTime.MinValue and then replaced with DBNull by
            // the check below. That ordering means MinValue, which falls outside the range SQL
            // datetime accepts, is never actually sent.
            var periniParam = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.DateTime,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                periniParam.Value = System.DBNull.Value;
            }
            var perfinParam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.DateTime,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                perfinParam.Value = System.DBNull.Value;
            }
            var areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            };
            if (areadatosIDParam.Value == null)
            {
                areadatosIDParam.Value = System.DBNull.Value;
            }
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (empresaIDParam.Value == null)
            {
                empresaIDParam.Value = System.DBNull.Value;
            }
            var procResultParam = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // The procedure name here has no underscore after sp, unlike several others in this
            // class. The text must name the procedure exactly as it is defined in the database.
            var _resultSet = this.Set<AproPedCarte_Result>()
                     .FromSqlRaw("EXEC @procResult = [dbo].[spAproPedCarte] @Perini, @Perfin, @areadatosID, @empresaID", periniParam, perfinParam, areadatosIDParam, empresaIDParam, procResultParam)
                     .ToList();
            // The return code of spAproPedCarte is read once all rows have been materialized.
            procResult = (int)procResultParam.Value;

            return _resultSet;
        }

        /// <summary>
        /// Builds the same four inputs as the synchronous overload, with DateTime precision on the
        /// period bounds, and returns only the rows.
        /// </summary>
        public async Task<List<AproPedCarte_Result>> GetAproPedCarteAsync(DateTime? perini, DateTime? perfin, string areadatosID, string empresaID)
        {
            // Same DateTime typing and DBNull replacement as the synchronous version, so both
            // paths send identical values.
            var periniParam = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.DateTime,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                periniParam.Value = System.DBNull.Value;
            }
            var perfinParam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.DateTime,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                perfinParam.Value = System.DBNull.Value;
            }
            var areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            };
            if (areadatosIDParam.Value == null)
            {
                areadatosIDParam.Value = System.DBNull.Value;
            }
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (empresaIDParam.Value == null)
            {
                empresaIDParam.Value = System.DBNull.Value;
            }

            // No return code is captured on this async path. Callers that need it must use the
            // synchronous overload with the out argument.
            var _result = await this.Set<AproPedCarte_Result>()
                   .FromSqlRaw("EXEC [dbo].[spAproPedCarte] @Perini, @Perfin, @areadatosID, @empresaID", periniParam, perfinParam, areadatosIDParam, empresaIDParam)
                   .ToListAsync();

            return _result;
        }

        /// <summary>
        /// Discards the return code of spArtiSeries and returns only the rows.
        /// </summary>
        public List<ArtiSeries_Result> GetArtiSeries(string articuloID, string areadatosID, string empresaID)
        {
            int procResult;

            return GetArtiSeries(articuloID, areadatosID, empresaID, out procResult);
        }

        /// <summary>
        /// Three string inputs: articuloID is capped in length, while areadatosID and empresaID are
        /// sent as nvarchar(max).
        /// </summary>
        public List<ArtiSeries_Result> GetArtiSeries(string articuloID, string areadatosID, string empresaID, out int procResult)
        {
            // Size 35 means at most 35 characters of articuloID are sent. A longer value is cut
            // off rather than rejected, so two IDs that differ only after the 35th character would
            // query the same article.
            var articuloIDParam = new SqlParameter
            {
                ParameterName = "@articuloID",
                Size = 35,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloID,
            };
            if (articuloIDParam.Value == null)
            {
                articuloIDParam.Value = System.DBNull.Value;
            }
            var areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            };
            if (areadatosIDParam.Value == null)
            {
                areadatosIDParam.Value = System.DBNull.Value;
            }
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (empresaIDParam.Value == null)
            {
                empresaIDParam.Value = System.DBNull.Value;
            }
            var procResultParam = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // Positional arguments: articuloID, then areadatosID, then empresaID must match the
            // order of spArtiSeries's parameters. The output parameter is bound by name to
            // @procResult.
            var _resultSet = this.Set<ArtiSeries_Result>()
                     .FromSqlRaw("EXEC @procResult = [dbo].[spArtiSeries] @articuloID, @areadatosID, @empresaID", articuloIDParam, areadatosIDParam, empresaIDParam, procResultParam)
                     .ToList();
            // Read after ToList has consumed the whole result set, since the return value only
            // arrives once the rows have been read.
            procResult = (int)procResultParam.Value;

            return _resultSet;
        }

        /// <summary>
        /// Async form of GetArtiSeries, with the same 35-character cap on articuloID and no return
        /// code.
        /// </summary>
        public async Task<List<ArtiSeries_Result>> GetArtiSeriesAsync(string articuloID, string areadatosID, string empresaID)
        {
            // The cap and the null-to-DBNull handling match the synchronous overload, so both
            // paths send the same values.
            var articuloIDParam = new SqlParameter
            {
                ParameterName = "@articuloID",
                Size = 35,
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloID,
            };
            if (articuloIDParam.Value == null)
            {
                articuloIDParam.Value = System.DBNull.Value;
            }
            var areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            };
            if (areadatosIDParam.Value == null)
            {
                areadatosIDParam.Value = System.DBNull.Value;
            }
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (empresaIDParam.Value == null)
            {
                empresaIDParam.Value = System.DBNull.Value;
            }

            // The awaited list holds every row the procedure returned, mapped onto
            // ArtiSeries_Result.
            var _result = await this.Set<ArtiSeries_Result>()
                   .FromSqlRaw("EXEC [dbo].[spArtiSeries] @articuloID, @areadatosID, @empresaID", articuloIDParam, areadatosIDParam, empresaIDParam)
                   .ToListAsync();

            return _result;
        }

        /// <summary>
        /// Convenience overload: it passes its six arguments through in the same order and drops
        /// the return code. tipo and fechacompra are nullable, so the caller can pass null for
        /// either.
        /// </summary>
        public List<ArtUltCostoCompraRelativo_Result> GetArtUltCostoCompraRelativo(int? tipo, DateTime? fechacompra, string articuloID, string proveedorID, string areadatosID, string empresaID)
        {
            // Receives the return code only because the out argument requires a variable. The
            // value is never used here.
            int procResult;

            return GetArtUltCostoCompraRelativo(tipo, fechacompra, articuloID, proveedorID, areadatosID, empresaID, out procResult);
        }

    }
}
