/*
 * Runs three SQL Server balance procedures (sp_SaldosArtKitProd, sp_SaldosCtas and sp_SaldosCXCP)
 * through the EF Core context and returns their rows as lists of mapped result types. Each method
 * builds one SqlParameter per procedure argument and turns null inputs into DBNull so the
 * procedure receives SQL NULL. It then runs an EXEC string through FromSqlRaw on Set<T> and
 * materializes the rows. Synchronous overloads also capture the procedure's RETURN status through
 * an output parameter. Async variants leave the status out, and the overloads without an out
 * argument discard it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Data;
using System.Data.Common; 
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.Extensions.Logging;
using Microsoft.Data.SqlClient;
using Z.BulkOperations;
using System.Threading.Tasks;
using System.Transactions;

using ERP.Entities;
using ERP.Entities.Mobile;
using ERP.Constants;
using ERP.Entities.Results;



namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {

        /// <summary>
        /// Runs sp_SaldosArtKitProd with one date and four text filters and returns every row it
        /// yields. No return status is captured, so callers see only the rows. An error raised by
        /// the procedure reaches the caller as an exception from the awaited call.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ERP.Entities.Results.SaldosArtKitProd_Result>> GetSaldosArtKitProdAsync(System.Nullable<System.DateTime> fecha, string articuloID, string bodegaID, string areadatosID, string empresaID)
        {
            // The value is sent as SQL date, so any time-of-day part is dropped. For example, a
            // fecha at 15:30 reaches the procedure as midnight of the same day.
            SqlParameter fechaParameter = new SqlParameter
            {
                ParameterName = "@Fecha",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fecha.GetValueOrDefault()
            };
            // For a null fecha, GetValueOrDefault above yields DateTime.MinValue. This check swaps
            // that for DBNull, so the procedure sees NULL rather than a real but meaningless date.
            if ((fecha == null))
            {
                fechaParameter.Value = System.DBNull.Value;
            }
            // Size -1 maps to nvarchar(max), so an articuloID of any length passes through
            // unchanged.
            SqlParameter articuloIDParameter = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloID,
                Size = -1
            };
            // The check reads the parameter's Value, which holds the same reference as articuloID,
            // so the outcome matches testing the argument. DBNull is required because SqlClient
            // treats a parameter whose Value is a CLR null as not supplied, and the EXEC would
            // then fail.
            if ((articuloIDParameter.Value == null))
            {
                articuloIDParameter.Value = System.DBNull.Value;
            }
            // This is the only text input with a fixed Size (6). SqlClient truncates longer
            // strings to that length, so a 7-character bodegaID reaches the procedure as its first
            // 6 characters.
            SqlParameter bodegaIDParameter = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID,
                Size = 6
            };
            if ((bodegaIDParameter.Value == null))
            {
                bodegaIDParameter.Value = System.DBNull.Value;
            }
            // areadatosID and empresaID below follow the same nvarchar(max) and null-to-DBNull
            // rule as articuloID.
            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if ((areadatosIDParameter.Value == null))
            {
                areadatosIDParameter.Value = System.DBNull.Value;
            }
            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if ((empresaIDParameter.Value == null))
            {
                empresaIDParameter.Value = System.DBNull.Value;
            }
            // EXEC passes arguments by position, so the placeholder order must match the
            // procedure's declared parameter order. The names only bind each placeholder to its
            // SqlParameter object. A stored-procedure call through FromSqlRaw cannot be composed,
            // so adding LINQ operators before ToListAsync would make EF try to wrap the EXEC in a
            // subquery and fail. Set<T> works only while SaldosArtKitProd_Result is mapped in the
            // model.
            return await this.Set<ERP.Entities.Results.SaldosArtKitProd_Result>().FromSqlRaw("EXEC [dbo].[sp_SaldosArtKitProd] @Fecha, @articuloID, @bodegaID, @areadatosID, @empresaID", fechaParameter, articuloIDParameter, bodegaIDParameter, areadatosIDParameter, empresaIDParameter).ToListAsync();
        }

        /// <summary>
        /// Overload for callers that don't need the return status. It declares a throwaway local
        /// and forwards all nine filters unchanged to the out overload, so both run the same EXEC.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.SaldosCtas_Result> GetSaldosCtas(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, System.Nullable<bool> historico, string cuentas, string terceros, string ccostos, string areadatosID, string empresaID, string periodoExcluirIds)
        {
            int procResult;
            return this.GetSaldosCtas(perini, perfin, historico, cuentas, terceros, ccostos, areadatosID, empresaID, periodoExcluirIds, out procResult);
        }

        /// <summary>
        /// Synchronous run of sp_SaldosCtas that returns the rows and writes the procedure's
        /// integer RETURN status to procResult. It blocks the calling thread until every row has
        /// been read.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.SaldosCtas_Result> GetSaldosCtas(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, System.Nullable<bool> historico, string cuentas, string terceros, string ccostos, string areadatosID, string empresaID, string periodoExcluirIds, out int procResult)
        {
            // The period start and end are each sent as SQL date, with the same midnight
            // truncation and null-to-DBNull swap used for fecha in GetSaldosArtKitProdAsync.
            SqlParameter periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault()
            };
            if ((perini == null))
            {
                periniParameter.Value = System.DBNull.Value;
            }
            SqlParameter perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault()
            };
            if ((perfin == null))
            {
                perfinParameter.Value = System.DBNull.Value;
            }
            // True and false map to bit 1 and 0. A null historico would become false through
            // GetValueOrDefault, which is why the check below restores NULL. The procedure
            // therefore sees three distinct states: 1, 0 and NULL.
            SqlParameter historicoParameter = new SqlParameter
            {
                ParameterName = "@Historico",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = historico.GetValueOrDefault()
            };
            if ((historico == null))
            {
                historicoParameter.Value = System.DBNull.Value;
            }
            // cuentas, terceros and ccostos are each sent whole as nvarchar(max) text. Any parsing
            // of their contents happens inside the procedure, not here.
            SqlParameter cuentasParameter = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas,
                Size = -1
            };
            if ((cuentasParameter.Value == null))
            {
                cuentasParameter.Value = System.DBNull.Value;
            }
            SqlParameter tercerosParameter = new SqlParameter
            {
                ParameterName = "@terceros",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceros,
                Size = -1
            };
            if ((tercerosParameter.Value == null))
            {
                tercerosParameter.Value = System.DBNull.Value;
            }
            SqlParameter ccostosParameter = new SqlParameter
            {
                ParameterName = "@ccostos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ccostos,
                Size = -1
            };
            if ((ccostosParameter.Value == null))
            {
                ccostosParameter.Value = System.DBNull.Value;
            }
            // areadatosID and empresaID are unbounded text here too. Unlike bodegaID in
            // GetSaldosArtKitProdAsync, nothing is truncated.
            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if ((areadatosIDParameter.Value == null))
            {
                areadatosIDParameter.Value = System.DBNull.Value;
            }
            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if ((empresaIDParameter.Value == null))
            {
                empresaIDParameter.Value = System.DBNull.Value;
            }
            // periodoExcluirIds is the last input and must stay last in the EXEC string. A null
            // value passes as NULL, like the other text filters.
            SqlParameter periodoExcluirIdsParameter = new SqlParameter
            {
                ParameterName = "@periodoExcluirIds",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = periodoExcluirIds,
                Size = -1
            };
            if ((periodoExcluirIdsParameter.Value == null))
            {
                periodoExcluirIdsParameter.Value = System.DBNull.Value;
            }
            // This parameter is output only and gets no initial value. It is not an argument of
            // the procedure. It is the target of the "EXEC @procResult =" assignment, which
            // receives the procedure's RETURN status.
            SqlParameter procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
            // The placeholder list repeats the nine inputs in declared order. @procResult appears
            // only on the left of the assignment, so it shifts no positional argument. ToList
            // reads the whole result set before the next line runs, which matters because
            // SqlClient fills output parameters only after all result rows have been consumed.
            System.Collections.Generic.List<ERP.Entities.Results.SaldosCtas_Result> result = this.Set<ERP.Entities.Results.SaldosCtas_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_SaldosCtas] @Perini, @Perfin, @Historico, @cuentas, @terceros, @ccostos, @areadatosID, @empresaID, @periodoExcluirIds", periniParameter, perfinParameter, historicoParameter, cuentasParameter, tercerosParameter, ccostosParameter, areadatosIDParameter, empresaIDParameter, periodoExcluirIdsParameter, procResultParameter).ToList();
            // The cast unboxes the int the server set after the rows were read. A procedure that
            // ends without an explicit RETURN value reports 0.
            procResult = ((int)(procResultParameter.Value));
            // The list is returned only after procResult is assigned, so the caller always
            // receives both together.
            return result;
        }

        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ERP.Entities.Results.SaldosCtas_Result>> GetSaldosCtasAsync(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, System.Nullable<bool> historico, string cuentas, string terceros, string ccostos, string areadatosID, string empresaID, string periodoExcluirIds)
        {
            // Parameters are rebuilt here rather than shared with the synchronous overload. A
            // SqlParameter belongs to one command at a time, so each call needs fresh instances.
            SqlParameter periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault()
            };
            if ((perini == null))
            {
                periniParameter.Value = System.DBNull.Value;
            }
            SqlParameter perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault()
            };
            if ((perfin == null))
            {
                perfinParameter.Value = System.DBNull.Value;
            }
            // As in the synchronous overload, historico keeps three states: 1, 0 or NULL when the
            // argument is null.
            SqlParameter historicoParameter = new SqlParameter
            {
                ParameterName = "@Historico",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = historico.GetValueOrDefault()
            };
            if ((historico == null))
            {
                historicoParameter.Value = System.DBNull.Value;
            }
            SqlParameter cuentasParameter = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas,
                Size = -1
            };
            if ((cuentasParameter.Value == null))
            {
                cuentasParameter.Value = System.DBNull.Value;
            }
            SqlParameter tercerosParameter = new SqlParameter
            {
                ParameterName = "@terceros",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceros,
                Size = -1
            };
            if ((tercerosParameter.Value == null))
            {
                tercerosParameter.Value = System.DBNull.Value;
            }
            SqlParameter ccostosParameter = new SqlParameter
            {
                ParameterName = "@ccostos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ccostos,
                Size = -1
            };
            if ((ccostosParameter.Value == null))
            {
                ccostosParameter.Value = System.DBNull.Value;
            }
            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if ((areadatosIDParameter.Value == null))
            {
                areadatosIDParameter.Value = System.DBNull.Value;
            }
            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if ((empresaIDParameter.Value == null))
            {
                empresaIDParameter.Value = System.DBNull.Value;
            }
            SqlParameter periodoExcluirIdsParameter = new SqlParameter
            {
                ParameterName = "@periodoExcluirIds",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = periodoExcluirIds,
                Size = -1
            };
            if ((periodoExcluirIdsParameter.Value == null))
            {
                periodoExcluirIdsParameter.Value = System.DBNull.Value;
            }
            // The argument order is identical to the synchronous EXEC minus the return assignment.
            // When the procedure's signature changes, both strings and their parameter lists must
            // be updated in step.
            return await this.Set<ERP.Entities.Results.SaldosCtas_Result>().FromSqlRaw("EXEC [dbo].[sp_SaldosCtas] @Perini, @Perfin, @Historico, @cuentas, @terceros, @ccostos, @areadatosID, @empresaID, @periodoExcluirIds", periniParameter, perfinParameter, historicoParameter, cuentasParameter, tercerosParameter, ccostosParameter, areadatosIDParameter, empresaIDParameter, periodoExcluirIdsParameter).ToListAsync();
        }

        /// <summary>
        /// Overload that drops the return status of sp_SaldosCXCP. It passes the twelve arguments
        /// through in their declared order.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.SaldosCXCP_Result> GetSaldosCXCP(System.Nullable<System.DateTime> perIniD, System.Nullable<System.DateTime> perFinD, string cuentas, string terceros, string ccostos, string documentos, System.Nullable<bool> solosaldos, System.Nullable<int> cxcp, System.Nullable<bool> vercarterasuc, string areadatosID, string empresaID, System.Nullable<bool> veranticipos)
        {
            int procResult;
            return this.GetSaldosCXCP(perIniD, perFinD, cuentas, terceros, ccostos, documentos, solosaldos, cxcp, vercarterasuc, areadatosID, empresaID, veranticipos, out procResult);
        }

        /// <summary>
        /// Synchronous run of sp_SaldosCXCP with twelve inputs, plus an output parameter for its
        /// RETURN status. It follows the same pattern as the out overload of GetSaldosCtas but adds
        /// documentos, the cxcp selector and three flags.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.SaldosCXCP_Result> GetSaldosCXCP(System.Nullable<System.DateTime> perIniD, System.Nullable<System.DateTime> perFinD, string cuentas, string terceros, string ccostos, string documentos, System.Nullable<bool> solosaldos, System.Nullable<int> cxcp, System.Nullable<bool> vercarterasuc, string areadatosID, string empresaID, System.Nullable<bool> veranticipos, out int procResult)
        {
            // Note the casing @PerIniD and @PerFinD. These names must match the placeholders in
            // the EXEC string below exactly, or the parameters will not bind.
            SqlParameter perIniDParameter = new SqlParameter
            {
                ParameterName = "@PerIniD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perIniD.GetValueOrDefault()
            };
            if ((perIniD == null))
            {
                perIniDParameter.Value = System.DBNull.Value;
            }
            SqlParameter perFinDParameter = new SqlParameter
            {
                ParameterName = "@PerFinD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perFinD.GetValueOrDefault()
            };
            if ((perFinD == null))
            {
                perFinDParameter.Value = System.DBNull.Value;
            }
            SqlParameter cuentasParameter = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas,
                Size = -1
            };
            if ((cuentasParameter.Value == null))
            {
                cuentasParameter.Value = System.DBNull.Value;
            }
            SqlParameter tercerosParameter = new SqlParameter
            {
                ParameterName = "@terceros",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceros,
                Size = -1
            };
            if ((tercerosParameter.Value == null))
            {
                tercerosParameter.Value = System.DBNull.Value;
            }
            SqlParameter ccostosParameter = new SqlParameter
            {
                ParameterName = "@ccostos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ccostos,
                Size = -1
            };
            if ((ccostosParameter.Value == null))
            {
                ccostosParameter.Value = System.DBNull.Value;
            }
            // documentos is sent as unbounded text alongside the other filters, and null becomes
            // NULL.
            SqlParameter documentosParameter = new SqlParameter
            {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = documentos,
                Size = -1
            };
            if ((documentosParameter.Value == null))
            {
                documentosParameter.Value = System.DBNull.Value;
            }
            // solosaldos, vercarterasuc and veranticipos are all sent as bit with the same
            // three-state handling as historico.
            SqlParameter solosaldosParameter = new SqlParameter
            {
                ParameterName = "@solosaldos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = solosaldos.GetValueOrDefault()
            };
            if ((solosaldos == null))
            {
                solosaldosParameter.Value = System.DBNull.Value;
            }
            // cxcp is sent as int. Precision 10 and Scale 0 describe a whole number of up to 10
            // digits, which covers the int range.
            SqlParameter cxcpParameter = new SqlParameter
            {
                ParameterName = "@cxcp",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = cxcp.GetValueOrDefault(),
                Precision = ((byte)(10)),
                Scale = ((byte)(0))
            };
            // Without this check, a null cxcp would reach the procedure as 0 from
            // GetValueOrDefault and could not be told apart from an explicit 0.
            if ((cxcp == null))
            {
                cxcpParameter.Value = System.DBNull.Value;
            }
            SqlParameter vercarterasucParameter = new SqlParameter
            {
                ParameterName = "@vercarterasuc",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vercarterasuc.GetValueOrDefault()
            };
            if ((vercarterasuc == null))
            {
                vercarterasucParameter.Value = System.DBNull.Value;
            }
            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if ((areadatosIDParameter.Value == null))
            {
                areadatosIDParameter.Value = System.DBNull.Value;
            }
            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if ((empresaIDParameter.Value == null))
            {
                empresaIDParameter.Value = System.DBNull.Value;
            }
            // veranticipos is the last procedure input, so its placeholder must stay last in the
            // EXEC string.
            SqlParameter veranticiposParameter = new SqlParameter
            {
                ParameterName = "@veranticipos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = veranticipos.GetValueOrDefault()
            };
            if ((veranticipos == null))
            {
                veranticiposParameter.Value = System.DBNull.Value;
            }
            // This is the same kind of output-only parameter as in GetSaldosCtas. It is listed
            // last in the arguments passed to FromSqlRaw, but it sits before the procedure name in
            // the SQL text.
            SqlParameter procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
            // The twelve placeholders follow the procedure's positional order. Because ToList
            // consumes every row here, procResultParameter has been filled before the next line
            // reads it.
            System.Collections.Generic.List<ERP.Entities.Results.SaldosCXCP_Result> result = this.Set<ERP.Entities.Results.SaldosCXCP_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_SaldosCXCP] @PerIniD, @PerFinD, @cuentas, @terceros, @ccostos, @documentos, @solosaldos, @cxcp, @vercarterasuc, @areadatosID, @empresaID, @veranticipos", perIniDParameter, perFinDParameter, cuentasParameter, tercerosParameter, ccostosParameter, documentosParameter, solosaldosParameter, cxcpParameter, vercarterasucParameter, areadatosIDParameter, empresaIDParameter, veranticiposParameter, procResultParameter).ToList();
            // This read is valid only after full enumeration. Moving it ahead of ToList, or
            // switching to lazy enumeration, would leave the parameter without a value.
            procResult = ((int)(procResultParameter.Value));
            return result;
        }

        /// <summary>
        /// Async form of the sp_SaldosCXCP call. It takes the same twelve inputs with identical
        /// null and type handling but captures no return status.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ERP.Entities.Results.SaldosCXCP_Result>> GetSaldosCXCPAsync(System.Nullable<System.DateTime> perIniD, System.Nullable<System.DateTime> perFinD, string cuentas, string terceros, string ccostos, string documentos, System.Nullable<bool> solosaldos, System.Nullable<int> cxcp, System.Nullable<bool> vercarterasuc, string areadatosID, string empresaID, System.Nullable<bool> veranticipos)
        {
            SqlParameter perIniDParameter = new SqlParameter
            {
                ParameterName = "@PerIniD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perIniD.GetValueOrDefault()
            };
            if ((perIniD == null))
            {
                perIniDParameter.Value = System.DBNull.Value;
            }
            SqlParameter perFinDParameter = new SqlParameter
            {
                ParameterName = "@PerFinD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perFinD.GetValueOrDefault()
            };
            if ((perFinD == null))
            {
                perFinDParameter.Value = System.DBNull.Value;
            }
            SqlParameter cuentasParameter = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas,
                Size = -1
            };
            if ((cuentasParameter.Value == null))
            {
                cuentasParameter.Value = System.DBNull.Value;
            }
            SqlParameter tercerosParameter = new SqlParameter
            {
                ParameterName = "@terceros",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceros,
                Size = -1
            };
            if ((tercerosParameter.Value == null))
            {
                tercerosParameter.Value = System.DBNull.Value;
            }
            SqlParameter ccostosParameter = new SqlParameter
            {
                ParameterName = "@ccostos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ccostos,
                Size = -1
            };
            if ((ccostosParameter.Value == null))
            {
                ccostosParameter.Value = System.DBNull.Value;
            }
            SqlParameter documentosParameter = new SqlParameter
            {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = documentos,
                Size = -1
            };
            if ((documentosParameter.Value == null))
            {
                documentosParameter.Value = System.DBNull.Value;
            }
            SqlParameter solosaldosParameter = new SqlParameter
            {
                ParameterName = "@solosaldos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = solosaldos.GetValueOrDefault()
            };
            if ((solosaldos == null))
            {
                solosaldosParameter.Value = System.DBNull.Value;
            }
            // The same int settings as the synchronous overload, so both paths send cxcp
            // identically.
            SqlParameter cxcpParameter = new SqlParameter
            {
                ParameterName = "@cxcp",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = cxcp.GetValueOrDefault(),
                Precision = ((byte)(10)),
                Scale = ((byte)(0))
            };
            if ((cxcp == null))
            {
                cxcpParameter.Value = System.DBNull.Value;
            }
            SqlParameter vercarterasucParameter = new SqlParameter
            {
                ParameterName = "@vercarterasuc",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vercarterasuc.GetValueOrDefault()
            };
            if ((vercarterasuc == null))
            {
                vercarterasucParameter.Value = System.DBNull.Value;
            }
            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if ((areadatosIDParameter.Value == null))
            {
                areadatosIDParameter.Value = System.DBNull.Value;
            }
            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if ((empresaIDParameter.Value == null))
            {
                empresaIDParameter.Value = System.DBNull.Value;
            }
            SqlParameter veranticiposParameter = new SqlParameter
            {
                ParameterName = "@veranticipos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = veranticipos.GetValueOrDefault()
            };
            if ((veranticipos == null))
            {
                veranticiposParameter.Value = System.DBNull.Value;
            }
            // The argument order matches the synchronous EXEC without the return assignment.
            // Awaiting ToListAsync reads all rows before the list is returned.
            return await this.Set<ERP.Entities.Results.SaldosCXCP_Result>().FromSqlRaw("EXEC [dbo].[sp_SaldosCXCP] @PerIniD, @PerFinD, @cuentas, @terceros, @ccostos, @documentos, @solosaldos, @cxcp, @vercarterasuc, @areadatosID, @empresaID, @veranticipos", perIniDParameter, perFinDParameter, cuentasParameter, tercerosParameter, ccostosParameter, documentosParameter, solosaldosParameter, cxcpParameter, vercarterasucParameter, areadatosIDParameter, empresaIDParameter, veranticiposParameter).ToListAsync();
        }

        /// <summary>
        /// Takes thirteen arguments: the GetSaldosCXCP set plus historico, which sits third as it
        /// does in GetSaldosCtas. It forwards them to the GetSaldosCXCPTer overload that has an out
        /// parameter and discards the status that overload writes.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.SaldosCXCPTer_Result> GetSaldosCXCPTer(System.Nullable<System.DateTime> periniD, System.Nullable<System.DateTime> perfinD, System.Nullable<bool> historico, string cuentas, string terceros, string ccostos, string documentos, System.Nullable<bool> solosaldos, System.Nullable<int> cxcp, System.Nullable<bool> vercarterasuc, string areadatosID, string empresaID, System.Nullable<bool> verAnticipos)
        {
            // This local exists only to satisfy the out parameter of the called overload. Its
            // value is never read.
            int procResult;
            return this.GetSaldosCXCPTer(periniD, perfinD, historico, cuentas, terceros, ccostos, documentos, solosaldos, cxcp, vercarterasuc, areadatosID, empresaID, verAnticipos, out procResult);
        }

    }
}
