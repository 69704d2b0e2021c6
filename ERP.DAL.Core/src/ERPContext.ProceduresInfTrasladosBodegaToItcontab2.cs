/*
 * Runs reporting stored procedures on SQL Server and maps each result set onto a result entity
 * type through Entity Framework Core's FromSqlRaw. Each method that reaches the database builds
 * its own SqlParameter array and turns every null argument into DBNull.Value. It then passes the
 * array with an EXEC command whose argument list is positional, so the order in the command text
 * must match the procedure's declared order. Synchronous methods come in pairs: the short overload
 * forwards to one with an out procResult, which adds an output parameter bound to the procedure's
 * return status and reads it once the rows are loaded. The async methods leave out that output
 * parameter and return only the rows.
 */
using ERP.DAL;
using ERP.Entities;
using ERP.Entities.Mobile;
using ERP.Entities.Results;
using Microsoft.EntityFrameworkCore;
using System;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        /// Awaits spInfTrasladosBodega with ten filter arguments and returns its rows as
        /// InfTrasladosBodega_Result. No output parameter is added, so the procedure's RETURN
        /// status is not visible to the caller. Only the last five strings are marked nullable, but
        /// the first three strings get the same null-to-DBNull.Value mapping, so the procedure
        /// receives NULL for any of them that is null.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ERP.Entities.Results.InfTrasladosBodega_Result>> GetInfTrasladosBodegaAsync(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string articuloID, string tipodocID, string bodegaID, string? lineaID, string? grupoID, string? marcaID, string? areadatosID, string? empresaID)
        {
            // Sizes 35, 8 and 7 cap what SqlClient sends, and a longer string is cut to that many
            // characters: a 10-character bodegaID under Size 8 arrives as its first 8. Size -1
            // sends nvarchar(max) with no cut. Binding uses the @names in the command text, so the
            // order of this array does not affect which value goes where.
            var parameters = new[]
            {
                    new SqlParameter
                    {
                        // SqlDbType.Date carries only the date, so a DateTime with a time of day
                        // reaches the procedure without its time part.
                        ParameterName = "@Perini",
                        SqlDbType = System.Data.SqlDbType.Date,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)perini ?? DBNull.Value
                    },
                    new SqlParameter
                    {
                        ParameterName = "@Perfin",
                        SqlDbType = System.Data.SqlDbType.Date,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)perfin ?? DBNull.Value
                    },
                    new SqlParameter
                    {
                        ParameterName = "@articuloID",
                        SqlDbType = System.Data.SqlDbType.NVarChar,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)articuloID ?? DBNull.Value, Size = 35
                    },
                    new SqlParameter
                    {
                        ParameterName = "@tipodocID",
                        SqlDbType = System.Data.SqlDbType.NVarChar,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)tipodocID ?? DBNull.Value, Size = -1
                    },
                    new SqlParameter
                    {
                        ParameterName = "@bodegaID",
                        SqlDbType = System.Data.SqlDbType.NVarChar,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)bodegaID ?? DBNull.Value, Size = 8
                    },
                    new SqlParameter
                    {
                        ParameterName = "@lineaID",
                        SqlDbType = System.Data.SqlDbType.NVarChar,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)lineaID ?? DBNull.Value, Size = 7
                    },
                    new SqlParameter
                    {
                        ParameterName = "@grupoID",
                        SqlDbType = System.Data.SqlDbType.NVarChar,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)grupoID ?? DBNull.Value, Size = 8
                    },
                    new SqlParameter
                    {
                        ParameterName = "@marcaID",
                        SqlDbType = System.Data.SqlDbType.NVarChar,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)marcaID ?? DBNull.Value, Size = 8
                    },
                    new SqlParameter
                    {
                        ParameterName = "@areadatosID",
                        SqlDbType = System.Data.SqlDbType.NVarChar,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)areadatosID ?? DBNull.Value, Size = -1
                    },
                    new SqlParameter
                    {
                        ParameterName = "@empresaID",
                        SqlDbType = System.Data.SqlDbType.NVarChar,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)empresaID ?? DBNull.Value, Size = -1
                    }
            };

            // Set<T>() needs InfTrasladosBodega_Result to be part of this context's model. EXEC
            // cannot be composed into a larger query, so EF sends the text as it stands.
            // ToListAsync buffers every row before the task completes.
            return await this.Set<InfTrasladosBodega_Result>()
             .FromSqlRaw("EXEC [dbo].[spInfTrasladosBodega] @Perini, @Perfin, @articuloID, @tipodocID, @bodegaID, @lineaID, @grupoID, @marcaID, @areadatosID, @empresaID", parameters)
             .ToListAsync();

        }
        /// <summary>
        /// For callers that need only the rows, this forwards to the out overload and throws away
        /// the status it returns.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.InfVentasxArticulo_Result> GetInfVentasxArticulo(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string articuloID, string areadatosID, string empresaID)
        {
            int procResult;
            // The local exists only to satisfy the out argument and is never read afterwards.
            return this.GetInfVentasxArticulo(perini, perfin, articuloID, areadatosID, empresaID, out procResult);
        }
        /// <summary>
        /// Runs spInfVentasxArticulo synchronously, returns its rows and reports the procedure's
        /// RETURN status through procResult.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.InfVentasxArticulo_Result> GetInfVentasxArticulo(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string articuloID, string areadatosID, string empresaID, out int procResult)
        {
            // The output parameter is the sixth entry, at index 5, and the read after the query
            // uses that index. Inserting or reordering entries here means that index must change
            // with them.
            var parameters = new[]
                        {
new SqlParameter
    {
        // Casting the nullable to object boxes an empty value as null, which lets ?? choose
        // DBNull.Value. A missing date therefore reaches SQL as NULL rather than as
        // DateTime.MinValue.
        ParameterName = "@Perini",
        SqlDbType = System.Data.SqlDbType.Date,
        Direction = System.Data.ParameterDirection.Input,
        Value = (object)perini ?? DBNull.Value
    },
new SqlParameter
    {
        ParameterName = "@Perfin",
        SqlDbType = System.Data.SqlDbType.Date,
        Direction = System.Data.ParameterDirection.Input,
        Value = (object)perfin ?? DBNull.Value
    },
new SqlParameter
    {
        ParameterName = "@articuloID",
        SqlDbType = System.Data.SqlDbType.NVarChar,
        Direction = System.Data.ParameterDirection.Input,
Value = (object)articuloID ?? DBNull.Value, Size = -1
    },
new SqlParameter
    {
        ParameterName = "@areadatosID",
        SqlDbType = System.Data.SqlDbType.NVarChar,
        Direction = System.Data.ParameterDirection.Input,
Value = (object)areadatosID ?? DBNull.Value, Size = -1
    },
new SqlParameter
    {
        ParameterName = "@empresaID",
        SqlDbType = System.Data.SqlDbType.NVarChar,
        Direction = System.Data.ParameterDirection.Input,
Value = (object)empresaID ?? DBNull.Value, Size = -1
    },
new SqlParameter
    {
        ParameterName = "@procResult",
        SqlDbType = System.Data.SqlDbType.Int,
        Direction = System.Data.ParameterDirection.Output,
    }
};
            // The "EXEC @procResult =" form stores the procedure's RETURN status in the output
            // parameter. ToList runs the command and reads every row before the next line runs.
            var _result = this.Set<InfVentasxArticulo_Result>()
            .FromSqlRaw("EXEC @procResult = [dbo].[spInfVentasxArticulo] @Perini, @Perfin, @articuloID, @areadatosID, @empresaID", parameters).ToList();

            // SqlClient fills in output values only after the result rows have been consumed, so
            // this read has to stay after ToList. SQL Server always yields an integer status here,
            // which is 0 when the procedure has no explicit RETURN.
            procResult = (int)parameters[5].Value;
            return _result;


        }
        /// <summary>
        /// Async version of the sales-by-article call. It has no output parameter, so the
        /// procedure's return status is not captured.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ERP.Entities.Results.InfVentasxArticulo_Result>> GetInfVentasxArticuloAsync(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string articuloID, string areadatosID, string empresaID)
        {
            // All three strings use Size -1 here, so unlike GetInfTrasladosBodegaAsync, an
            // articuloID longer than 35 characters is sent whole.
            var parameters = new[]
            {
                    new SqlParameter
                    {
                        ParameterName = "@Perini",
                        SqlDbType = System.Data.SqlDbType.Date,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)perini ?? DBNull.Value
                    },
                    new SqlParameter
                    {
                        ParameterName = "@Perfin",
                        SqlDbType = System.Data.SqlDbType.Date,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)perfin ?? DBNull.Value
                    },
                    new SqlParameter
                    {
                        ParameterName = "@articuloID",
                        SqlDbType = System.Data.SqlDbType.NVarChar,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)articuloID ?? DBNull.Value, Size = -1
                    },
                    new SqlParameter
                    {
                        ParameterName = "@areadatosID",
                        SqlDbType = System.Data.SqlDbType.NVarChar,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)areadatosID ?? DBNull.Value, Size = -1
                    },
                    new SqlParameter
                    {
                        ParameterName = "@empresaID",
                        SqlDbType = System.Data.SqlDbType.NVarChar,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)empresaID ?? DBNull.Value, Size = -1
                    }
            };

            // A fresh parameter array is built on every call because a SqlParameter can belong to
            // only one command's collection at a time, and reusing instances across calls would
            // fail.
            return await this.Set<InfVentasxArticulo_Result>()
             .FromSqlRaw("EXEC [dbo].[spInfVentasxArticulo] @Perini, @Perfin, @articuloID, @areadatosID, @empresaID", parameters)
             .ToListAsync();

        }
        /// <summary>
        /// Short form of GetInvenfis that forwards to the out overload and drops the status.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.Invenfis_Result> GetInvenfis(string? empresaID)
        {
            int procResult;
            return this.GetInvenfis(empresaID, out procResult);
        }
        /// <summary>
        /// Runs spInvenfis with a single empresaID filter and passes the procedure's RETURN status
        /// back through procResult.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.Invenfis_Result> GetInvenfis(string? empresaID, out int procResult)
        {
            // With one input parameter, the status parameter sits at index 1, and the read below
            // depends on that position.
            var parameters = new[]
                        {
new SqlParameter
    {
        // A null empresaID reaches the procedure as NULL. How NULL is treated depends entirely on
        // spInvenfis.
        ParameterName = "@empresaID",
        SqlDbType = System.Data.SqlDbType.NVarChar,
        Direction = System.Data.ParameterDirection.Input,
Value = (object)empresaID ?? DBNull.Value, Size = -1
    },
new SqlParameter
    {
        ParameterName = "@procResult",
        SqlDbType = System.Data.SqlDbType.Int,
        Direction = System.Data.ParameterDirection.Output,
    }
};
            // ToList materialises all rows and closes the reader, which is needed before the
            // output value can be read.
            var _result = this.Set<Invenfis_Result>()
            .FromSqlRaw("EXEC @procResult = [dbo].[spInvenfis] @empresaID", parameters).ToList();

            // Reads index 1, the @procResult entry declared above.
            procResult = (int)parameters[1].Value;
            return _result;


        }
        /// <summary>
        /// Async spInvenfis call that returns only the rows, with no return status.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ERP.Entities.Results.Invenfis_Result>> GetInvenfisAsync(string? empresaID)
        {
            var parameters = new[]
            {
                    new SqlParameter
                    {
                        ParameterName = "@empresaID",
                        SqlDbType = System.Data.SqlDbType.NVarChar,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)empresaID ?? DBNull.Value, Size = -1
                    }
            };

            // Buffers the whole result set into a list before the task completes.
            return await this.Set<Invenfis_Result>()
             .FromSqlRaw("EXEC [dbo].[spInvenfis] @empresaID", parameters)
             .ToListAsync();
        }
        /// <summary>
        /// Forwards to the out overload and discards the status.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.InventariosSeparados_Result> GetInventariosSeparados(System.Nullable<bool> soloCantidadesMayoresACero, System.Nullable<int> empresaID)
        {
            int procResult;
            return this.GetInventariosSeparados(soloCantidadesMayoresACero, empresaID, out procResult);
        }
        /// <summary>
        /// Unlike the string-keyed reports, this one takes an int company key and a nullable bool
        /// flag, and it returns the status through procResult.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.InventariosSeparados_Result> GetInventariosSeparados(System.Nullable<bool> soloCantidadesMayoresACero, System.Nullable<int> empresaID, out int procResult)
        {
            // Holds two inputs, then the status output at index 2.
            var parameters = new[]
                        {
new SqlParameter
    {
        // As Bit, true is sent as 1 and false as 0, and null goes as NULL, so the procedure can
        // see three distinct states.
        ParameterName = "@SoloCantidadesMayoresACero",
        SqlDbType = System.Data.SqlDbType.Bit,
        Direction = System.Data.ParameterDirection.Input,
        Value = (object)soloCantidadesMayoresACero ?? DBNull.Value
    },
new SqlParameter
    {
        ParameterName = "@empresaID",
        SqlDbType = System.Data.SqlDbType.Int,
        Direction = System.Data.ParameterDirection.Input,
        Precision = ((byte)(10)),
        Scale = ((byte)(0)),
Value = (object)empresaID ?? DBNull.Value
    },
new SqlParameter
    {
        ParameterName = "@procResult",
        SqlDbType = System.Data.SqlDbType.Int,
        Direction = System.Data.ParameterDirection.Output,
    }
};
            // The EXEC text lists the flag before the company key, which must match
            // spInventariosSeparados' parameter order because EXEC arguments here are positional.
            var _result = this.Set<InventariosSeparados_Result>()
            .FromSqlRaw("EXEC @procResult = [dbo].[spInventariosSeparados] @SoloCantidadesMayoresACero, @empresaID", parameters).ToList();

            // Index 2 is the @procResult entry, read after ToList has consumed the rows.
            procResult = (int)parameters[2].Value;
            return _result;


        }
        /// <summary>
        /// Async twin of GetInventariosSeparados with the same Bit and Int inputs and no status
        /// output.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ERP.Entities.Results.InventariosSeparados_Result>> GetInventariosSeparadosAsync(System.Nullable<bool> soloCantidadesMayoresACero, System.Nullable<int> empresaID)
        {
            var parameters = new[]
            {
                    new SqlParameter
                    {
                        ParameterName = "@SoloCantidadesMayoresACero",
                        SqlDbType = System.Data.SqlDbType.Bit,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)soloCantidadesMayoresACero ?? DBNull.Value
                    },
                    new SqlParameter
                    {
                        ParameterName = "@empresaID",
                        SqlDbType = System.Data.SqlDbType.Int,
                        Direction = System.Data.ParameterDirection.Input,
                        Precision =((byte)(10)),
                        Scale =((byte)(0)),
                        Value = (object)empresaID ?? DBNull.Value
                    }
            };

            // Returns the rows buffered by ToListAsync.
            return await this.Set<InventariosSeparados_Result>()
             .FromSqlRaw("EXEC [dbo].[spInventariosSeparados] @SoloCantidadesMayoresACero, @empresaID", parameters)
             .ToListAsync();

        }
        /// <summary>
        /// Forwards to the out overload of the average-cost query and discards its status.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.InventCostoPromedioArticulo_Result> GetInventCostoPromedioArticulo(System.Nullable<System.DateTime> fecha, string articuloID, string empresaID)
        {
            int procResult;
            return this.GetInventCostoPromedioArticulo(fecha, articuloID, empresaID, out procResult);
        }
        /// <summary>
        /// Runs spInventCostoPromedioArticulo for one date, article and company, and returns the
        /// rows with the procedure's status.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.InventCostoPromedioArticulo_Result> GetInventCostoPromedioArticulo(System.Nullable<System.DateTime> fecha, string articuloID, string empresaID, out int procResult)
        {

            // articuloID is capped at 35 characters and empresaID is unbounded. The status output
            // is the fourth entry, at index 3.
            var parameters = new[]
            {
new SqlParameter {
    // The date part alone is sent, so any time of day on fecha is ignored by the call.
    ParameterName = "@Fecha",
SqlDbType = System.Data.SqlDbType.Date,
Direction = System.Data.ParameterDirection.Input,
Value =(object) fecha ?? DBNull.Value
},
new SqlParameter {
    ParameterName = "@articuloID",
SqlDbType = System.Data.SqlDbType.NVarChar,
Direction = System.Data.ParameterDirection.Input,
Value =(object) articuloID ?? DBNull.Value ,
Size = 35
},
new SqlParameter {
    ParameterName = "@empresaID",
SqlDbType = System.Data.SqlDbType.NVarChar,
Direction = System.Data.ParameterDirection.Input,
Value =(object) empresaID ?? DBNull.Value ,
Size = -1
},
new SqlParameter {
    ParameterName = "@procResult",
SqlDbType = System.Data.SqlDbType.Int,
Direction = System.Data.ParameterDirection.Output,
}
};
            // Executes synchronously and reads all rows before the status is read.
            var _result = this.Set<InventCostoPromedioArticulo_Result>()
            .FromSqlRaw("EXEC @procResult = [dbo].[spInventCostoPromedioArticulo] @Fecha, @articuloID, @empresaID", parameters).ToList();

            // Index 3 must stay aligned with the position of @procResult in the array above.
            procResult = (int)parameters[3].Value;
            return _result;


        }
        /// <summary>
        /// Async version without status capture. It keeps the same 35-character cap on articuloID
        /// as the synchronous overload.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ERP.Entities.Results.InventCostoPromedioArticulo_Result>> GetInventCostoPromedioArticuloAsync(System.Nullable<System.DateTime> fecha, string articuloID, string empresaID)
        {
            var parameters = new[]
            {
                    new SqlParameter
                    {
                        ParameterName = "@Fecha",
                        SqlDbType = System.Data.SqlDbType.Date,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)fecha ?? DBNull.Value
                    },
                    new SqlParameter
                    {
                        ParameterName = "@articuloID",
                        SqlDbType = System.Data.SqlDbType.NVarChar,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)articuloID ?? DBNull.Value, Size = 35
                    },
                    new SqlParameter
                    {
                        ParameterName = "@empresaID",
                        SqlDbType = System.Data.SqlDbType.NVarChar,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)empresaID ?? DBNull.Value, Size = -1
                    }
            };

            // Buffers the average-cost rows into a list before the task completes.
            return await this.Set<InventCostoPromedioArticulo_Result>()
             .FromSqlRaw("EXEC [dbo].[spInventCostoPromedioArticulo] @Fecha, @articuloID, @empresaID", parameters)
             .ToListAsync();

        }
        /// <summary>
        /// Forwards to the out overload of the stock-balance query and discards its status.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.InventSaldosInventario_Result> GetInventSaldosInventario(System.Nullable<System.DateTime> fechahasta, string bodegaID, string articuloID, string empresaID)
        {
            int procResult;
            return this.GetInventSaldosInventario(fechahasta, bodegaID, articuloID, empresaID, out procResult);
        }
        /// <summary>
        /// Runs spInventSaldosInventario with a cut-off date and three string filters, and returns
        /// the rows plus the procedure's status.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.InventSaldosInventario_Result> GetInventSaldosInventario(System.Nullable<System.DateTime> fechahasta, string bodegaID, string articuloID, string empresaID, out int procResult)
        {
            // All three strings are nvarchar(max) here, so nothing is cut. The status output
            // follows the four inputs at index 4.
            var parameters = new[]
                        {
new SqlParameter
    {
        // Sent as Date, so only the calendar day of fechahasta reaches the procedure.
        ParameterName = "@fechahasta",
        SqlDbType = System.Data.SqlDbType.Date,
        Direction = System.Data.ParameterDirection.Input,
        Value = (object)fechahasta ?? DBNull.Value
    },
new SqlParameter
    {
        ParameterName = "@bodegaID",
        SqlDbType = System.Data.SqlDbType.NVarChar,
        Direction = System.Data.ParameterDirection.Input,
Value = (object)bodegaID ?? DBNull.Value, Size = -1
    },
new SqlParameter
    {
        ParameterName = "@articuloID",
        SqlDbType = System.Data.SqlDbType.NVarChar,
        Direction = System.Data.ParameterDirection.Input,
Value = (object)articuloID ?? DBNull.Value, Size = -1
    },
new SqlParameter
    {
        ParameterName = "@empresaID",
        SqlDbType = System.Data.SqlDbType.NVarChar,
        Direction = System.Data.ParameterDirection.Input,
Value = (object)empresaID ?? DBNull.Value, Size = -1
    },
new SqlParameter
    {
        ParameterName = "@procResult",
        SqlDbType = System.Data.SqlDbType.Int,
        Direction = System.Data.ParameterDirection.Output,
    }
};
            // The EXEC argument order is date, bodegaID, articuloID, empresaID, and it must follow
            // the procedure's declared order.
            var _result = this.Set<InventSaldosInventario_Result>()
            .FromSqlRaw("EXEC @procResult = [dbo].[spInventSaldosInventario] @fechahasta, @bodegaID, @articuloID, @empresaID", parameters).ToList();

            // Index 4 is the @procResult entry, read only after ToList has finished reading rows.
            procResult = (int)parameters[4].Value;
            return _result;


        }
        /// <summary>
        /// Async stock-balance call with the same four inputs and no status output.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ERP.Entities.Results.InventSaldosInventario_Result>> GetInventSaldosInventarioAsync(System.Nullable<System.DateTime> fechahasta, string bodegaID, string articuloID, string empresaID)
        {
            var parameters = new[]
            {
                    new SqlParameter
                    {
                        ParameterName = "@fechahasta",
                        SqlDbType = System.Data.SqlDbType.Date,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)fechahasta ?? DBNull.Value
                    },
                    new SqlParameter
                    {
                        ParameterName = "@bodegaID",
                        SqlDbType = System.Data.SqlDbType.NVarChar,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)bodegaID ?? DBNull.Value, Size = -1
                    },
                    new SqlParameter
                    {
                        ParameterName = "@articuloID",
                        SqlDbType = System.Data.SqlDbType.NVarChar,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)articuloID ?? DBNull.Value, Size = -1
                    },
                    new SqlParameter
                    {
                        ParameterName = "@empresaID",
                        SqlDbType = System.Data.SqlDbType.NVarChar,
                        Direction = System.Data.ParameterDirection.Input,
                        Value = (object)empresaID ?? DBNull.Value, Size = -1
                    }
            };

            // Returns the buffered rows from ToListAsync.
            return await this.Set<InventSaldosInventario_Result>()
             .FromSqlRaw("EXEC [dbo].[spInventSaldosInventario] @fechahasta, @bodegaID, @articuloID, @empresaID", parameters)
             .ToListAsync();

        }
        /// <summary>
        /// Forwards its seven arguments to the GetItcontab2 overload that has an out procResult,
        /// and returns only the rows.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.Itcontab2_Result> GetItcontab2(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string terceroID, string tipodocID, string ctadesde, string ctahasta, string empresaID)
        {
            // Receives the status from that overload, which is then dropped.
            int procResult;
            return this.GetItcontab2(perini, perfin, terceroID, tipodocID, ctadesde, ctahasta, empresaID, out procResult);
        }
    }
}
