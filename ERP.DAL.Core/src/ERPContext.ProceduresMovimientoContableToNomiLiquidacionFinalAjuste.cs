/*
 * Exposes four SQL Server stored procedures as methods on the EF Core context. Each method turns
 * its C# arguments into typed SqlParameter objects, runs an EXEC statement through
 * Set<T>().FromSqlRaw, and buffers the rows into a list of the matching result type. Every
 * argument goes through the same conversion: a nullable value without a value, or a null string,
 * becomes DBNull.Value so the procedure sees SQL NULL. Where a synchronous pair exists, the
 * overload without an out argument delegates to the one that also reads the procedure's RETURN
 * status through an output parameter. The async variants run the same procedure without capturing
 * that status.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {

        // Stored Procedures

        public async System.Threading.Tasks.Task<List<ERP.Entities.Results.MovimientoContable_Result>> GetMovimientoContableAsync(System.Nullable<DateTime> perini, System.Nullable<DateTime> perfin, string terceroID, string tipoctasexte, System.Nullable<bool> periodoExcluirIds, string areadatosID, System.Nullable<bool> consolidado, string empresaID, string movCuentaID, System.Nullable<bool> ocultarAnulados, System.Nullable<bool> acumSalAnt, System.Nullable<bool> acumSaldo)
        {
            // Each value parameter follows one pattern. GetValueOrDefault supplies the initial
            // value, so a missing date starts as DateTime.MinValue and a missing bool as false.
            // The HasValue check that follows swaps it for DBNull.Value. Without that swap, the
            // procedure would get those defaults as real filter values instead of NULL.
            // SqlDbType.Date carries only the date part, so any time of day in perini is dropped
            // before it reaches the procedure.
            SqlParameter param1 = new SqlParameter()
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            // This check must run after the initializer, because the initializer has already
            // stored the default date in Value.
            if (!perini.HasValue)
            {
                param1.Value = System.DBNull.Value;
            }
            SqlParameter param2 = new SqlParameter()
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                param2.Value = System.DBNull.Value;
            }
            // For string parameters, the null test reads back param3.Value after it is assigned. A
            // null terceroID is swapped for DBNull.Value because ADO.NET does not send a null
            // Value as SQL NULL. An empty string is not swapped, so it reaches the procedure as an
            // empty nvarchar. Size 20 declares the parameter as nvarchar(20), and SqlClient sends
            // at most that many characters of an input value.
            SqlParameter param3 = new SqlParameter()
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceroID,
                Size = 20,
            };
            if (param3.Value == null)
            {
                param3.Value = System.DBNull.Value;
            }
            // Declared wider than the identifier parameters, at 200 characters. The string is
            // passed through unchanged, so any structure inside it is left to the procedure.
            SqlParameter param4 = new SqlParameter()
            {
                ParameterName = "@tipoctasexte",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipoctasexte,
                Size = 200,
            };
            if (param4.Value == null)
            {
                param4.Value = System.DBNull.Value;
            }
            // Bit parameters have three states for the procedure: true becomes 1, false becomes 0,
            // and a missing value becomes NULL. Callers can therefore pass null to mean "no
            // preference" rather than false.
            SqlParameter param5 = new SqlParameter()
            {
                ParameterName = "@periodoExcluirIds",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = periodoExcluirIds.GetValueOrDefault(),
            };
            if (!periodoExcluirIds.HasValue)
            {
                param5.Value = System.DBNull.Value;
            }
            // Same null-to-DBNull rule as the other strings, here with a 100-character limit.
            SqlParameter param6 = new SqlParameter()
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = 100,
            };
            if (param6.Value == null)
            {
                param6.Value = System.DBNull.Value;
            }
            // Three-state bit, handled exactly like @periodoExcluirIds above.
            SqlParameter param7 = new SqlParameter()
            {
                ParameterName = "@consolidado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = consolidado.GetValueOrDefault(),
            };
            if (!consolidado.HasValue)
            {
                param7.Value = System.DBNull.Value;
            }
            // The company filter is declared nvarchar(100) here, while the other procedures in
            // this class declare @empresaID as nvarchar(max).
            SqlParameter param8 = new SqlParameter()
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = 100,
            };
            if (param8.Value == null)
            {
                param8.Value = System.DBNull.Value;
            }
            // The 15-character length matches @cuentaID in the spMovimientoCuentaTer_scalar calls
            // below.
            SqlParameter param9 = new SqlParameter()
            {
                ParameterName = "@movCuentaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = movCuentaID,
                Size = 15,
            };
            if (param9.Value == null)
            {
                param9.Value = System.DBNull.Value;
            }
            // The last three parameters are all bits and follow the same three-state rule, so each
            // can be true, false or NULL independently.
            SqlParameter param10 = new SqlParameter()
            {
                ParameterName = "@OcultarAnulados",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = ocultarAnulados.GetValueOrDefault(),
            };
            if (!ocultarAnulados.HasValue)
            {
                param10.Value = System.DBNull.Value;
            }
            SqlParameter param11 = new SqlParameter()
            {
                ParameterName = "@AcumSalAnt",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = acumSalAnt.GetValueOrDefault(),
            };
            if (!acumSalAnt.HasValue)
            {
                param11.Value = System.DBNull.Value;
            }
            SqlParameter param12 = new SqlParameter()
            {
                ParameterName = "@AcumSaldo",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = acumSaldo.GetValueOrDefault(),
            };
            if (!acumSaldo.HasValue)
            {
                param12.Value = System.DBNull.Value;
            }
            // The EXEC text passes arguments to the procedure by position. The order of the @
            // names here must therefore match the procedure's declared parameter order. The
            // SqlParameter objects are bound to the placeholders by name, so their order in the
            // argument list does not matter. Set<T>() works only if MovimientoContable_Result is
            // part of this context's model. ToListAsync reads every row into memory before the
            // task completes.
            return await this.Set<ERP.Entities.Results.MovimientoContable_Result>().FromSqlRaw("EXEC [dbo].[spMovimientoContable] @Perini, @Perfin, @terceroID, @tipoctasexte, @periodoExcluirIds, @areadatosID, @consolidado, @empresaID, @movCuentaID, @OcultarAnulados, @AcumSalAnt, @AcumSaldo", param1, param2, param3, param4, param5, param6, param7, param8, param9, param10, param11, param12).ToListAsync();
        }

        /// <summary>
        /// Convenience overload: it runs the full version and discards the procedure's return
        /// status.
        /// </summary>
        public List<ERP.Entities.Results.MovimientoCuentaTer_scalar_Result> GetMovimientoCuentaTer_scalar(System.Nullable<DateTime> perini, System.Nullable<DateTime> perfin, string cuentaID, string terceroID, string areadatosID, string empresaID)
        {
            // Exists only to satisfy the out argument of the overload below; its value is never
            // used.
            int procResult;
            return GetMovimientoCuentaTer_scalar(perini, perfin, cuentaID, terceroID, areadatosID, empresaID, out procResult);
        }

        /// <summary>
        /// Synchronous version that also reports the RETURN status of spMovimientoCuentaTer_scalar.
        /// It blocks the calling thread until every row has been read.
        /// </summary>
        public List<ERP.Entities.Results.MovimientoCuentaTer_scalar_Result> GetMovimientoCuentaTer_scalar(System.Nullable<DateTime> perini, System.Nullable<DateTime> perfin, string cuentaID, string terceroID, string areadatosID, string empresaID, out int procResult)
        {
            // Same date pattern as above: a missing perini or perfin reaches the procedure as
            // NULL, never as 0001-01-01.
            SqlParameter param1 = new SqlParameter()
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                param1.Value = System.DBNull.Value;
            }
            SqlParameter param2 = new SqlParameter()
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                param2.Value = System.DBNull.Value;
            }
            // The account filter is declared nvarchar(15), the same length as @movCuentaID in
            // GetMovimientoContableAsync.
            SqlParameter param3 = new SqlParameter()
            {
                ParameterName = "@cuentaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentaID,
                Size = 15,
            };
            if (param3.Value == null)
            {
                param3.Value = System.DBNull.Value;
            }
            // Here @terceroID is nvarchar(12), while GetMovimientoContableAsync declares it
            // nvarchar(20). For example, a 15-character ID is sent whole to spMovimientoContable
            // but only its first 12 characters are sent here.
            SqlParameter param4 = new SqlParameter()
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceroID,
                Size = 12,
            };
            if (param4.Value == null)
            {
                param4.Value = System.DBNull.Value;
            }
            // Size -1 declares nvarchar(max), so this string is sent without a length limit.
            SqlParameter param5 = new SqlParameter()
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            };
            if (param5.Value == null)
            {
                param5.Value = System.DBNull.Value;
            }
            // Also nvarchar(max). A null empresaID becomes NULL, and filtering by it is left to
            // the procedure.
            SqlParameter param6 = new SqlParameter()
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (param6.Value == null)
            {
                param6.Value = System.DBNull.Value;
            }
            // No Value is set because this is an output-only parameter. The EXEC text assigns the
            // procedure's RETURN value into it. SQL Server returns 0 when a procedure ends without
            // an explicit RETURN value.
            SqlParameter param7 = new SqlParameter()
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
            // ToList must finish before param7 is read. SqlClient fills output parameters only
            // after the result set has been fully read and the reader closed, so reading Value
            // earlier would not give the status.
            var _resutls = this.Set<ERP.Entities.Results.MovimientoCuentaTer_scalar_Result>().FromSqlRaw<ERP.Entities.Results.MovimientoCuentaTer_scalar_Result>("EXEC @procResult = [dbo].[spMovimientoCuentaTer_scalar] @Perini, @Perfin, @cuentaID, @terceroID, @areadatosID, @empresaID"
            , param1
            , param2
            , param3
            , param4
            , param5
            , param6
            , param7
            ).ToList();
            // After execution, Value holds the boxed int return status. Callers see, for example,
            // 0 when the procedure completed without returning a value.
            procResult = ((int)(param7.Value));

            return _resutls;
        }


        public async System.Threading.Tasks.Task<List<ERP.Entities.Results.MovimientoCuentaTer_scalar_Result>> GetMovimientoCuentaTer_scalarAsync(System.Nullable<DateTime> perini, System.Nullable<DateTime> perfin, string cuentaID, string terceroID, string areadatosID, string empresaID)
        {
            // The date and string conversions repeat the synchronous version exactly, so both
            // paths send identical NULLs for missing arguments.
            SqlParameter param1 = new SqlParameter()
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                param1.Value = System.DBNull.Value;
            }
            SqlParameter param2 = new SqlParameter()
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                param2.Value = System.DBNull.Value;
            }
            SqlParameter param3 = new SqlParameter()
            {
                ParameterName = "@cuentaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentaID,
                Size = 15,
            };
            if (param3.Value == null)
            {
                param3.Value = System.DBNull.Value;
            }
            SqlParameter param4 = new SqlParameter()
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceroID,
                Size = 12,
            };
            if (param4.Value == null)
            {
                param4.Value = System.DBNull.Value;
            }
            SqlParameter param5 = new SqlParameter()
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            };
            if (param5.Value == null)
            {
                param5.Value = System.DBNull.Value;
            }
            SqlParameter param6 = new SqlParameter()
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (param6.Value == null)
            {
                param6.Value = System.DBNull.Value;
            }
            // Plain EXEC without "@procResult =". The rows come back through ToListAsync, and the
            // RETURN value is discarded by the server call.
            return await this.Set<ERP.Entities.Results.MovimientoCuentaTer_scalar_Result>().FromSqlRaw("EXEC [dbo].[spMovimientoCuentaTer_scalar] @Perini, @Perfin, @cuentaID, @terceroID, @areadatosID, @empresaID"
            , param1
            , param2
            , param3
            , param4
            , param5
            , param6
            ).ToListAsync();
        }

        /// <summary>
        /// Convenience overload for spNomiDirectorioContratos; it forwards every argument and drops
        /// the return status.
        /// </summary>
        public List<ERP.Entities.Results.NomiDirectorioContratos_Result> GetNomiDirectorioContratos(System.Nullable<DateTime> perini, System.Nullable<DateTime> perfin, System.Nullable<DateTime> perinir, System.Nullable<DateTime> perfinr, string nominas, string contrato, System.Nullable<bool> soloretiros, string empresaID)
        {
            // Receives the status only because the target overload requires an out argument.
            int procResult;
            return GetNomiDirectorioContratos(perini, perfin, perinir, perfinr, nominas, contrato, soloretiros, empresaID, out procResult);
        }

        /// <summary>
        /// Takes two independent date ranges: perini/perfin and perinir/perfinr. Each of the four
        /// dates is converted on its own, so any of them can reach the procedure as NULL while the
        /// others keep values.
        /// </summary>
        public List<ERP.Entities.Results.NomiDirectorioContratos_Result> GetNomiDirectorioContratos(System.Nullable<DateTime> perini, System.Nullable<DateTime> perfin, System.Nullable<DateTime> perinir, System.Nullable<DateTime> perfinr, string nominas, string contrato, System.Nullable<bool> soloretiros, string empresaID, out int procResult)
        {
            SqlParameter param1 = new SqlParameter()
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                param1.Value = System.DBNull.Value;
            }
            SqlParameter param2 = new SqlParameter()
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                param2.Value = System.DBNull.Value;
            }
            // The second range is built exactly like the first: a missing perinir becomes NULL,
            // not DateTime.MinValue.
            SqlParameter param3 = new SqlParameter()
            {
                ParameterName = "@Perinir",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perinir.GetValueOrDefault(),
            };
            if (!perinir.HasValue)
            {
                param3.Value = System.DBNull.Value;
            }
            SqlParameter param4 = new SqlParameter()
            {
                ParameterName = "@Perfinr",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfinr.GetValueOrDefault(),
            };
            if (!perfinr.HasValue)
            {
                param4.Value = System.DBNull.Value;
            }
            // nvarchar(max) with no length cap. Whatever list or format the string holds is passed
            // through unchanged, and only the procedure interprets it.
            SqlParameter param5 = new SqlParameter()
            {
                ParameterName = "@nominas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = nominas,
                Size = -1,
            };
            if (param5.Value == null)
            {
                param5.Value = System.DBNull.Value;
            }
            // contrato is a string here, while spNomiLiquidacionFinalAjuste below takes a contract
            // as an int. Callers must pass text for this procedure.
            SqlParameter param6 = new SqlParameter()
            {
                ParameterName = "@contrato",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = contrato,
                Size = -1,
            };
            if (param6.Value == null)
            {
                param6.Value = System.DBNull.Value;
            }
            // Three-state filter: true is 1, false is 0, and null becomes NULL so the procedure
            // can tell "not specified" apart from false.
            SqlParameter param7 = new SqlParameter()
            {
                ParameterName = "@soloretiros",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = soloretiros.GetValueOrDefault(),
            };
            if (!soloretiros.HasValue)
            {
                param7.Value = System.DBNull.Value;
            }
            // Company filter, unbounded nvarchar(max). A null string is sent as NULL.
            SqlParameter param8 = new SqlParameter()
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (param8.Value == null)
            {
                param8.Value = System.DBNull.Value;
            }
            // Receives the RETURN value of spNomiDirectorioContratos through the "@procResult ="
            // assignment in the EXEC text below.
            SqlParameter param9 = new SqlParameter()
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
            // The eight input placeholders follow the procedure's positional order: both date
            // ranges first, then the string and bit filters, then the company. ToList runs the
            // procedure and buffers all rows.
            var _resutls = this.Set<ERP.Entities.Results.NomiDirectorioContratos_Result>().FromSqlRaw<ERP.Entities.Results.NomiDirectorioContratos_Result>("EXEC @procResult = [dbo].[spNomiDirectorioContratos] @Perini, @Perfin, @Perinir, @Perfinr, @nominas, @contrato, @soloretiros, @empresaID"
            , param1
            , param2
            , param3
            , param4
            , param5
            , param6
            , param7
            , param8
            , param9
            ).ToList();
            // Read only after ToList has consumed the result set, because the output value is not
            // available until the reader is closed.
            procResult = ((int)(param9.Value));

            return _resutls;
        }


        /// <summary>
        /// Async variant of GetNomiDirectorioContratos. It builds the same eight input parameters
        /// but no output parameter, so the return status is not exposed.
        /// </summary>
        public async System.Threading.Tasks.Task<List<ERP.Entities.Results.NomiDirectorioContratos_Result>> GetNomiDirectorioContratosAsync(System.Nullable<DateTime> perini, System.Nullable<DateTime> perfin, System.Nullable<DateTime> perinir, System.Nullable<DateTime> perfinr, string nominas, string contrato, System.Nullable<bool> soloretiros, string empresaID)
        {
            // Parameter construction mirrors the synchronous method line for line. Changing a size
            // or type in one place means changing it in both.
            SqlParameter param1 = new SqlParameter()
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                param1.Value = System.DBNull.Value;
            }
            SqlParameter param2 = new SqlParameter()
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                param2.Value = System.DBNull.Value;
            }
            SqlParameter param3 = new SqlParameter()
            {
                ParameterName = "@Perinir",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perinir.GetValueOrDefault(),
            };
            if (!perinir.HasValue)
            {
                param3.Value = System.DBNull.Value;
            }
            SqlParameter param4 = new SqlParameter()
            {
                ParameterName = "@Perfinr",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfinr.GetValueOrDefault(),
            };
            if (!perfinr.HasValue)
            {
                param4.Value = System.DBNull.Value;
            }
            SqlParameter param5 = new SqlParameter()
            {
                ParameterName = "@nominas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = nominas,
                Size = -1,
            };
            if (param5.Value == null)
            {
                param5.Value = System.DBNull.Value;
            }
            SqlParameter param6 = new SqlParameter()
            {
                ParameterName = "@contrato",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = contrato,
                Size = -1,
            };
            if (param6.Value == null)
            {
                param6.Value = System.DBNull.Value;
            }
            SqlParameter param7 = new SqlParameter()
            {
                ParameterName = "@soloretiros",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = soloretiros.GetValueOrDefault(),
            };
            if (!soloretiros.HasValue)
            {
                param7.Value = System.DBNull.Value;
            }
            SqlParameter param8 = new SqlParameter()
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (param8.Value == null)
            {
                param8.Value = System.DBNull.Value;
            }
            // Same positional argument list as the synchronous EXEC, minus the return-status
            // assignment.
            return await this.Set<ERP.Entities.Results.NomiDirectorioContratos_Result>().FromSqlRaw("EXEC [dbo].[spNomiDirectorioContratos] @Perini, @Perfin, @Perinir, @Perfinr, @nominas, @contrato, @soloretiros, @empresaID"
            , param1
            , param2
            , param3
            , param4
            , param5
            , param6
            , param7
            , param8
            ).ToListAsync();
        }

        /// <summary>
        /// Convenience overload for spNomiLiquidacionFinalAjuste that discards the return status.
        /// No async variant of this procedure appears in this class.
        /// </summary>
        public List<ERP.Entities.Results.NomiLiquidacionFinalAjuste_Result> GetNomiLiquidacionFinalAjuste(System.Nullable<DateTime> perini, System.Nullable<DateTime> perfin, System.Nullable<int> contratoID, System.Nullable<decimal> diasProyectados, string documentID, string empresaID)
        {
            // Needed only to call the overload with the out argument.
            int procResult;
            return GetNomiLiquidacionFinalAjuste(perini, perfin, contratoID, diasProyectados, documentID, empresaID, out procResult);
        }

        /// <summary>
        /// Runs spNomiLiquidacionFinalAjuste synchronously and returns both the rows and the
        /// procedure's RETURN status.
        /// </summary>
        public List<ERP.Entities.Results.NomiLiquidacionFinalAjuste_Result> GetNomiLiquidacionFinalAjuste(System.Nullable<DateTime> perini, System.Nullable<DateTime> perfin, System.Nullable<int> contratoID, System.Nullable<decimal> diasProyectados, string documentID, string empresaID, out int procResult)
        {
            SqlParameter param1 = new SqlParameter()
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                param1.Value = System.DBNull.Value;
            }
            SqlParameter param2 = new SqlParameter()
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                param2.Value = System.DBNull.Value;
            }
            // GetValueOrDefault would give 0 for a missing contratoID. The HasValue check below
            // replaces it with NULL, so the procedure never mistakes "no contract" for contract 0.
            SqlParameter param3 = new SqlParameter()
            {
                ParameterName = "@contratoID",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = contratoID.GetValueOrDefault(),
                Precision = ((byte)(10)),
                Scale = ((byte)(0)),
            };
            if (!contratoID.HasValue)
            {
                param3.Value = System.DBNull.Value;
            }
            // Declared as decimal(7,2): up to five digits before the decimal point and two after.
            // For example, 12.5 projected days is sent as 12.50. A missing value becomes NULL
            // rather than 0.00.
            SqlParameter param4 = new SqlParameter()
            {
                ParameterName = "@DiasProyectados",
                SqlDbType = System.Data.SqlDbType.Decimal,
                Direction = System.Data.ParameterDirection.Input,
                Value = diasProyectados.GetValueOrDefault(),
                Precision = ((byte)(7)),
                Scale = ((byte)(2)),
            };
            if (!diasProyectados.HasValue)
            {
                param4.Value = System.DBNull.Value;
            }
            // Unbounded nvarchar(max). A null documentID becomes NULL and an empty string stays
            // empty.
            SqlParameter param5 = new SqlParameter()
            {
                ParameterName = "@documentID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = documentID,
                Size = -1,
            };
            if (param5.Value == null)
            {
                param5.Value = System.DBNull.Value;
            }
            // Company filter with the same nvarchar(max) declaration as in the procedures above.
            SqlParameter param6 = new SqlParameter()
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (param6.Value == null)
            {
                param6.Value = System.DBNull.Value;
            }
            // Output-only parameter that receives the procedure's RETURN value.
            SqlParameter param7 = new SqlParameter()
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
            // Positional EXEC: the placeholders follow the procedure's parameter order, with
            // @procResult assigned from its RETURN value. The rows are buffered by ToList.
            var _resutls = this.Set<ERP.Entities.Results.NomiLiquidacionFinalAjuste_Result>().FromSqlRaw<ERP.Entities.Results.NomiLiquidacionFinalAjuste_Result>("EXEC @procResult = [dbo].[spNomiLiquidacionFinalAjuste] @Perini, @Perfin, @contratoID, @DiasProyectados, @documentID, @empresaID"
            , param1
            , param2
            , param3
            , param4
            , param5
            , param6
            , param7
            ).ToList();
            // Read after ToList has finished, once the reader is closed and SqlClient has filled
            // the output value.
            procResult = ((int)(param7.Value));

            return _resutls;
        }
    }
}
