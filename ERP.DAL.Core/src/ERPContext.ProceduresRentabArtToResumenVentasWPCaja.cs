/*
 * Runs four SQL Server stored procedures through Entity Framework Core and turns their rows into
 * lists of result entities. Each method builds one SqlParameter per argument, sends null strings
 * and empty nullable dates as SQL NULL, then runs an EXEC statement with FromSqlRaw and reads the
 * rows at once. The synchronous overloads without an out argument forward to an overload that adds
 * an output parameter for the procedure's return status, which it reads only after all rows are
 * read. The async methods build the same inputs but leave the return status out, so they return
 * rows only. Every method uses this context instance, so it runs on the context's connection and
 * is bound by the usual DbContext rule of one operation at a time.
 */
using ERP.Entities.Mobile;
using ERP.Entities.Results;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using ERP.Entities;
using System.Linq;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext, System.IDisposable
    {
        #region StoreProcedures
        /// <summary>
        /// Overload for callers that do not need the return status. It delegates to the out
        /// overload and drops that value, so any change to parameter handling belongs in the
        /// overload below.
        /// </summary>
        public System.Collections.Generic.List<RentabArt_Result> GetRentabArt(string areadatosID, System.Nullable<System.DateTime> fechaini, System.Nullable<System.DateTime> fechafin, string vendedoresID, string empresaID)
        {
            // This local exists only to fill the out argument. Its value is discarded when the
            // method returns.
            int procResult;
            return GetRentabArt(areadatosID, fechaini, fechafin, vendedoresID, empresaID, out procResult);
        }

        /// <summary>
        /// Runs spRentabArt and returns its rows, and also passes back the procedure's RETURN value
        /// through procResult. For example, if the procedure ends with RETURN 3, the list holds the
        /// result rows and procResult is 3.
        /// </summary>
        public System.Collections.Generic.List<RentabArt_Result> GetRentabArt(string areadatosID, System.Nullable<System.DateTime> fechaini, System.Nullable<System.DateTime> fechafin, string vendedoresID, string empresaID, out int procResult)
        {
            // Size -1 declares the parameter as nvarchar(max), so a long areadatosID string is
            // sent whole instead of being cut to a fixed length.
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            // SqlClient treats a parameter whose Value is null as not supplied, not as NULL.
            // Replacing it with DBNull.Value sends an explicit SQL NULL to the procedure.
            if (areadatosIDParameter.Value == null)
            {
                areadatosIDParameter.Value = System.DBNull.Value;
            }
            // SqlDbType.Date sends only the calendar date, so the procedure never sees the
            // time-of-day part of fechaini.
            var fechainiParameter = new SqlParameter
            {
                ParameterName = "@fechaini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fechaini.GetValueOrDefault()
            };
            // When fechaini has no value, GetValueOrDefault above has already stored the default
            // DateTime. This check overwrites it with DBNull.Value, so the procedure gets NULL and
            // not the minimum date.
            if (!fechaini.HasValue)
            {
                fechainiParameter.Value = System.DBNull.Value;
            }
            // The upper date follows the same rules as @fechaini: it is typed as SQL date, and an
            // empty fechafin becomes NULL.
            var fechafinParameter = new SqlParameter
            {
                ParameterName = "@fechafin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fechafin.GetValueOrDefault()
            };
            // Without this check an empty fechafin would reach the procedure as the default
            // DateTime and not as NULL.
            if (!fechafin.HasValue)
            {
                fechafinParameter.Value = System.DBNull.Value;
            }
            // vendedoresID is passed through unchanged as one nvarchar(max) value. No splitting,
            // trimming or checking happens here.
            var vendedoresIDParameter = new SqlParameter
            {
                ParameterName = "@vendedoresID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedoresID,
                Size = -1
            };
            // A null vendedoresID becomes SQL NULL here, in the same way as the other string
            // inputs.
            if (vendedoresIDParameter.Value == null)
            {
                vendedoresIDParameter.Value = System.DBNull.Value;
            }
            // empresaID uses the same unlimited nvarchar type and the same null-to-DBNull rule as
            // the two other strings.
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if (empresaIDParameter.Value == null)
            {
                empresaIDParameter.Value = System.DBNull.Value;
            }
            // This output parameter has no input value. The EXEC @procResult = form below stores
            // the procedure's integer return status in it.
            var procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // EXEC passes its arguments by position, so the names in this text must follow the
            // order in which spRentabArt declares its parameters, whatever their ParameterName
            // values are. Set<RentabArt_Result>() needs that type to be in the context's model,
            // and the returned columns must map onto its properties. ToList runs the statement
            // right away; adding LINQ operators before it would make EF try to build SQL around
            // the EXEC.
            var result = this.Set<RentabArt_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spRentabArt] @areadatosID, @fechaini, @fechafin, @vendedoresID, @empresaID", areadatosIDParameter, fechainiParameter, fechafinParameter, vendedoresIDParameter, empresaIDParameter, procResultParameter).ToList();
            // SqlClient fills output parameters only after the result set has been fully read and
            // the reader closed. This read must therefore stay after ToList, or the value would
            // not yet be set.
            procResult = (int)procResultParameter.Value;

            return result;
        }

        public async System.Threading.Tasks.Task<System.Collections.Generic.List<RentabArt_Result>> GetRentabArtAsync(string areadatosID, System.Nullable<System.DateTime> fechaini, System.Nullable<System.DateTime> fechafin, string vendedoresID, string empresaID)
        {
            // The input parameters are built exactly as in the synchronous overload but share no
            // code with it. When spRentabArt's signature changes, both methods must be edited.
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value =  areadatosID,
                Size = -1
            };
            // A null areadatosID becomes SQL NULL, as in the synchronous version.
            if (areadatosIDParameter.Value == null)
            {
                areadatosIDParameter.Value = System.DBNull.Value;
            }
            // The date is typed as SQL date, so only the date part of fechaini reaches the
            // procedure.
            var fechainiParameter = new SqlParameter
            {
                ParameterName = "@fechaini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fechaini.GetValueOrDefault()
            };
            // An empty fechaini is sent as NULL and not as the default DateTime.
            if (!fechaini.HasValue)
            {
                fechainiParameter.Value = System.DBNull.Value;
            }
            var fechafinParameter = new SqlParameter
            {
                ParameterName = "@fechafin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fechafin.GetValueOrDefault()
            };
            // An empty fechafin is sent as NULL, in the same way as fechaini.
            if (!fechafin.HasValue)
            {
                fechafinParameter.Value = System.DBNull.Value;
            }
            var vendedoresIDParameter = new SqlParameter
            {
                ParameterName = "@vendedoresID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value =  vendedoresID,
                Size = -1
            };
            // A null vendedoresID becomes SQL NULL.
            if (vendedoresIDParameter.Value == null)
            {
                vendedoresIDParameter.Value = System.DBNull.Value;
            }
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value =  empresaID,
                Size = -1
            };
            // A null empresaID becomes SQL NULL.
            if (empresaIDParameter.Value == null)
            {
                empresaIDParameter.Value = System.DBNull.Value;
            }

            // ToListAsync reads the whole result asynchronously before the task completes. The
            // positional-order rule of the synchronous EXEC applies to this text as well.
            return await this.Set<RentabArt_Result>().FromSqlRaw("EXEC [dbo].[spRentabArt] @areadatosID, @fechaini, @fechafin, @vendedoresID, @empresaID", areadatosIDParameter, fechainiParameter, fechafinParameter, vendedoresIDParameter, empresaIDParameter).ToListAsync();
        }

        /// <summary>
        /// Forwarding overload for spResumenVentasWP that throws away the return status.
        /// </summary>
        public System.Collections.Generic.List<ResumenVentasWP_Result> GetResumenVentasWP(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID)
        {
            int procResult;
            return GetResumenVentasWP(perini, perfin, terceroID, tipodocs, vendedores, areadatosID, empresaID, out procResult);
        }

        /// <summary>
        /// Runs spResumenVentasWP with seven inputs, two dates and five strings, and returns its
        /// rows plus the procedure's RETURN value in procResult.
        /// </summary>
        public System.Collections.Generic.List<ResumenVentasWP_Result> GetResumenVentasWP(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID, out int procResult)
        {
            // The name @Perini must be written the same way in the EXEC text below, because that
            // text binds each placeholder to this parameter object by name.
            var periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault()
            };
            // An empty perini is sent as NULL. Otherwise the default DateTime set just above would
            // be sent.
            if (!perini.HasValue)
            {
                periniParameter.Value = System.DBNull.Value;
            }
            // @Perfin follows the same rules as @Perini: it is a date-only SQL type, and an empty
            // value becomes NULL.
            var perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault()
            };
            if (!perfin.HasValue)
            {
                perfinParameter.Value = System.DBNull.Value;
            }
            // terceroID, tipodocs and vendedores are each sent whole as nvarchar(max) strings.
            // None of them is parsed or checked in this method.
            var terceroIDParameter = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceroID,
                Size = -1
            };
            // A null terceroID becomes SQL NULL rather than an omitted parameter.
            if (terceroIDParameter.Value == null)
            {
                terceroIDParameter.Value = System.DBNull.Value;
            }
            var tipodocsParameter = new SqlParameter
            {
                ParameterName = "@tipodocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipodocs,
                Size = -1
            };
            // A null tipodocs becomes SQL NULL.
            if (tipodocsParameter.Value == null)
            {
                tipodocsParameter.Value = System.DBNull.Value;
            }
            var vendedoresParameter = new SqlParameter
            {
                ParameterName = "@vendedores",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedores,
                Size = -1
            };
            // A null vendedores becomes SQL NULL.
            if (vendedoresParameter.Value == null)
            {
                vendedoresParameter.Value = System.DBNull.Value;
            }
            // areadatosID and empresaID come last here, after the filter strings. This order
            // differs from spRentabArt, where areadatosID comes first.
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if (areadatosIDParameter.Value == null)
            {
                areadatosIDParameter.Value = System.DBNull.Value;
            }
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if (empresaIDParameter.Value == null)
            {
                empresaIDParameter.Value = System.DBNull.Value;
            }
            // This output parameter receives the return status through the EXEC @procResult =
            // prefix below.
            var procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // The seven inputs appear in the procedure's declared order. The output parameter's
            // position in the argument array does not matter, because the statement text binds it
            // by name.
            var result = this.Set<ResumenVentasWP_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spResumenVentasWP] @Perini, @Perfin, @terceroID, @tipodocs, @vendedores, @areadatosID, @empresaID", periniParameter, perfinParameter, terceroIDParameter, tipodocsParameter, vendedoresParameter, areadatosIDParameter, empresaIDParameter, procResultParameter).ToList();
            // This read comes after ToList because the output value is only filled once the reader
            // has been closed.
            procResult = (int)procResultParameter.Value;

            return result;
        }

        /// <summary>
        /// Async version of GetResumenVentasWP. It sends the same seven inputs but has no output
        /// parameter, so only the rows come back.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ResumenVentasWP_Result>> GetResumenVentasWPAsync(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID)
        {
            // These inputs are built separately from the synchronous overload, so the two must be
            // kept in line by hand.
            var periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault()
            };
            // An empty perini is sent as NULL.
            if (!perini.HasValue)
            {
                periniParameter.Value = System.DBNull.Value;
            }
            var perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault()
            };
            // An empty perfin is sent as NULL.
            if (!perfin.HasValue)
            {
                perfinParameter.Value = System.DBNull.Value;
            }
            var terceroIDParameter = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value =  terceroID,
                Size = -1
            };
            // A null terceroID becomes SQL NULL.
            if (terceroIDParameter.Value == null)
            {
                terceroIDParameter.Value = System.DBNull.Value;
            }
            var tipodocsParameter = new SqlParameter
            {
                ParameterName = "@tipodocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value =  tipodocs,
                Size = -1
            };
            // A null tipodocs becomes SQL NULL.
            if (tipodocsParameter.Value == null)
            {
                tipodocsParameter.Value = System.DBNull.Value;
            }
            var vendedoresParameter = new SqlParameter
            {
                ParameterName = "@vendedores",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value =  vendedores,
                Size = -1
            };
            // A null vendedores becomes SQL NULL.
            if (vendedoresParameter.Value == null)
            {
                vendedoresParameter.Value = System.DBNull.Value;
            }
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value =  areadatosID,
                Size = -1
            };
            // A null areadatosID becomes SQL NULL.
            if (areadatosIDParameter.Value == null)
            {
                areadatosIDParameter.Value = System.DBNull.Value;
            }
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value =  empresaID,
                Size = -1
            };
            // A null empresaID becomes SQL NULL.
            if (empresaIDParameter.Value == null)
            {
                empresaIDParameter.Value = System.DBNull.Value;
            }

            // The placeholder order must match spResumenVentasWP's declared parameters, as in the
            // synchronous EXEC.
            return await this.Set<ResumenVentasWP_Result>().FromSqlRaw("EXEC [dbo].[spResumenVentasWP] @Perini, @Perfin, @terceroID, @tipodocs, @vendedores, @areadatosID, @empresaID", periniParameter, perfinParameter, terceroIDParameter, tipodocsParameter, vendedoresParameter, areadatosIDParameter, empresaIDParameter).ToListAsync();
        }

        /// <summary>
        /// Forwarding overload for spResumenVentasWPBoni that discards the return status.
        /// </summary>
        public System.Collections.Generic.List<ResumenVentasWPBoni_Result> GetResumenVentasWPBoni(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID)
        {
            int procResult;
            return GetResumenVentasWPBoni(perini, perfin, terceroID, tipodocs, vendedores, areadatosID, empresaID, out procResult);
        }

        /// <summary>
        /// Takes the same inputs, with the same parameter names and types, as GetResumenVentasWP;
        /// only the procedure and the result type differ. The two methods share no code, so an edit
        /// to one is not carried over to the other.
        /// </summary>
        public System.Collections.Generic.List<ResumenVentasWPBoni_Result> GetResumenVentasWPBoni(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID, out int procResult)
        {
            // The perini parameter is date-only, and an empty value becomes NULL just below.
            var periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault()
            };
            if (!perini.HasValue)
            {
                periniParameter.Value = System.DBNull.Value;
            }
            // The perfin parameter is date-only, and an empty value becomes NULL just below.
            var perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault()
            };
            if (!perfin.HasValue)
            {
                perfinParameter.Value = System.DBNull.Value;
            }
            // The three filter strings go through unchanged as nvarchar(max), with null turned
            // into SQL NULL.
            var terceroIDParameter = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceroID,
                Size = -1
            };
            if (terceroIDParameter.Value == null)
            {
                terceroIDParameter.Value = System.DBNull.Value;
            }
            var tipodocsParameter = new SqlParameter
            {
                ParameterName = "@tipodocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipodocs,
                Size = -1
            };
            if (tipodocsParameter.Value == null)
            {
                tipodocsParameter.Value = System.DBNull.Value;
            }
            var vendedoresParameter = new SqlParameter
            {
                ParameterName = "@vendedores",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedores,
                Size = -1
            };
            if (vendedoresParameter.Value == null)
            {
                vendedoresParameter.Value = System.DBNull.Value;
            }
            // areadatosID and empresaID keep their position after the filter strings, matching the
            // EXEC text below.
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if (areadatosIDParameter.Value == null)
            {
                areadatosIDParameter.Value = System.DBNull.Value;
            }
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if (empresaIDParameter.Value == null)
            {
                empresaIDParameter.Value = System.DBNull.Value;
            }
            // This parameter holds the RETURN value of spResumenVentasWPBoni after execution.
            var procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // The results are mapped to ResumenVentasWPBoni_Result, so that type must be in the
            // model, and its properties must match the procedure's columns.
            var result = this.Set<ResumenVentasWPBoni_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spResumenVentasWPBoni] @Perini, @Perfin, @terceroID, @tipodocs, @vendedores, @areadatosID, @empresaID", periniParameter, perfinParameter, terceroIDParameter, tipodocsParameter, vendedoresParameter, areadatosIDParameter, empresaIDParameter, procResultParameter).ToList();
            // This read comes after ToList because the output value is only available once all
            // rows have been read.
            procResult = (int)procResultParameter.Value;

            return result;
        }

        /// <summary>
        /// Async version of GetResumenVentasWPBoni that returns rows only. No output parameter is
        /// created here.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ResumenVentasWPBoni_Result>> GetResumenVentasWPBoniAsync(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID)
        {
            // The inputs repeat the synchronous overload's construction line for line.
            var periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault()
            };
            // An empty perini is sent as NULL.
            if (!perini.HasValue)
            {
                periniParameter.Value = System.DBNull.Value;
            }
            var perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault()
            };
            // An empty perfin is sent as NULL.
            if (!perfin.HasValue)
            {
                perfinParameter.Value = System.DBNull.Value;
            }
            var terceroIDParameter = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value =  terceroID,
                Size = -1
            };
            // Null strings from here on become SQL NULL.
            if (terceroIDParameter.Value == null)
            {
                terceroIDParameter.Value = System.DBNull.Value;
            }
            var tipodocsParameter = new SqlParameter
            {
                ParameterName = "@tipodocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value =  tipodocs,
                Size = -1
            };
            if (tipodocsParameter.Value == null)
            {
                tipodocsParameter.Value = System.DBNull.Value;
            }
            var vendedoresParameter = new SqlParameter
            {
                ParameterName = "@vendedores",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value =  vendedores,
                Size = -1
            };
            if (vendedoresParameter.Value == null)
            {
                vendedoresParameter.Value = System.DBNull.Value;
            }
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value =  areadatosID,
                Size = -1
            };
            if (areadatosIDParameter.Value == null)
            {
                areadatosIDParameter.Value = System.DBNull.Value;
            }
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value =  empresaID,
                Size = -1
            };
            if (empresaIDParameter.Value == null)
            {
                empresaIDParameter.Value = System.DBNull.Value;
            }

            // ToListAsync reads every row before the task completes, and the EXEC order must match
            // the procedure's declared parameters.
            return await this.Set<ResumenVentasWPBoni_Result>().FromSqlRaw("EXEC [dbo].[spResumenVentasWPBoni] @Perini, @Perfin, @terceroID, @tipodocs, @vendedores, @areadatosID, @empresaID", periniParameter, perfinParameter, terceroIDParameter, tipodocsParameter, vendedoresParameter, areadatosIDParameter, empresaIDParameter).ToListAsync();
        }

        /// <summary>
        /// Forwarding overload for spResumenVentasWPCaja. It discards the return status and returns
        /// only the rows.
        /// </summary>
        public System.Collections.Generic.List<ResumenVentasWPCaja_Result> GetResumenVentasWPCaja(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID)
        {
            int procResult;
            return GetResumenVentasWPCaja(perini, perfin, terceroID, tipodocs, vendedores, areadatosID, empresaID, out procResult);
        }

        /// <summary>
        /// Runs spResumenVentasWPCaja with the same seven inputs as the other ResumenVentasWP
        /// procedures. It returns ResumenVentasWPCaja_Result rows and the RETURN value in
        /// procResult.
        /// </summary>
        public System.Collections.Generic.List<ResumenVentasWPCaja_Result> GetResumenVentasWPCaja(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID, out int procResult)
        {
            // The perini parameter is date-only, so any time-of-day part of perini is not sent.
            var periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault()
            };
            // An empty perini is sent as NULL, not as the default DateTime.
            if (!perini.HasValue)
            {
                periniParameter.Value = System.DBNull.Value;
            }
            var perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault()
            };
            // An empty perfin is sent as NULL.
            if (!perfin.HasValue)
            {
                perfinParameter.Value = System.DBNull.Value;
            }
            // The filter strings are passed unchanged as nvarchar(max).
            var terceroIDParameter = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceroID,
                Size = -1
            };
            // A null terceroID becomes SQL NULL.
            if (terceroIDParameter.Value == null)
            {
                terceroIDParameter.Value = System.DBNull.Value;
            }
            var tipodocsParameter = new SqlParameter
            {
                ParameterName = "@tipodocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipodocs,
                Size = -1
            };
            if (tipodocsParameter.Value == null)
            {
                tipodocsParameter.Value = System.DBNull.Value;
            }
            var vendedoresParameter = new SqlParameter
            {
                ParameterName = "@vendedores",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedores,
                Size = -1
            };
            if (vendedoresParameter.Value == null)
            {
                vendedoresParameter.Value = System.DBNull.Value;
            }
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            // A null areadatosID becomes SQL NULL.
            if (areadatosIDParameter.Value == null)
            {
                areadatosIDParameter.Value = System.DBNull.Value;
            }
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            // A null empresaID becomes SQL NULL.
            if (empresaIDParameter.Value == null)
            {
                empresaIDParameter.Value = System.DBNull.Value;
            }
            // The EXEC prefix below writes the integer return status into this output parameter.
            var procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // Positional EXEC: the seven placeholders must follow spResumenVentasWPCaja's declared
            // order. ToList runs the call and reads every row at once.
            var result = this.Set<ResumenVentasWPCaja_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spResumenVentasWPCaja] @Perini, @Perfin, @terceroID, @tipodocs, @vendedores, @areadatosID, @empresaID", periniParameter, perfinParameter, terceroIDParameter, tipodocsParameter, vendedoresParameter, areadatosIDParameter, empresaIDParameter, procResultParameter).ToList();
            // This is read only after ToList has drained and closed the reader, which is when
            // SqlClient fills output parameters.
            procResult = (int)procResultParameter.Value;

            return result;
        }
        #endregion
    }
}
