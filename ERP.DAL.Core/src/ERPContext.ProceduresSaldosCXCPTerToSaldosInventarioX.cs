/*
 * Runs the SQL Server stored procedures sp_SaldosCXCPTer and sp_SaldosInventarioX through this
 * context and returns their rows as lists of the mapped result types. Each method builds one
 * SqlParameter per argument and turns absent nullable values and null strings into DBNull, so the
 * procedure receives SQL NULL for them. It then hands the parameters to FromSqlRaw and reads the
 * whole result at once with ToList or ToListAsync. The synchronous methods also bind an output
 * parameter to the procedure's return value and read it only after the rows are materialized. The
 * async method does not capture that value, and the short GetSaldosInventarioX overload forwards
 * to the full one and discards it.
 */
namespace ERP.DAL.Core
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using Microsoft.Data.SqlClient;
    using Microsoft.EntityFrameworkCore;
    using ERP.Entities.Results;
    
    public partial class ERPContext : DbContext, IERPContext
    {
    	/// <summary>
    	/// Returns the rows of sp_SaldosCXCPTer for the given filters and passes the integer the
    	/// procedure returns out through procResult. Every argument may be null; the procedure then
    	/// sees NULL for it. The rows come straight from the procedure's result set, so its columns
    	/// must line up with what EF Core maps for SaldosCXCPTer_Result.
    	/// </summary>
    	public System.Collections.Generic.List<ERP.Entities.Results.SaldosCXCPTer_Result> GetSaldosCXCPTer(Nullable<System.DateTime> periniD, Nullable<System.DateTime> perfinD, Nullable<bool> historico, string cuentas, string terceros, string ccostos, string documentos, Nullable<bool> solosaldos, Nullable<int> cxcp, Nullable<bool> vercarterasuc, string areadatosID, string empresaID, Nullable<bool> verAnticipos, out int procResult)
        {
            // The value is first taken from GetValueOrDefault and then replaced with DBNull when
            // the argument is missing. Without that replacement a null date would go out as
            // DateTime.MinValue, a null bool as false and a null int as 0, and the procedure could
            // not tell them from real filter values. SqlDbType.Date sends only the calendar day,
            // so any time of day on periniD is dropped.
            var periniDParam = new SqlParameter
            {
                ParameterName = "@PeriniD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = periniD.GetValueOrDefault(),
            };
            if (!periniD.HasValue)
            {
                periniDParam.Value = System.DBNull.Value;
            }
            var perfinDParam = new SqlParameter
            {
                ParameterName = "@PerfinD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfinD.GetValueOrDefault(),
            };
            if (!perfinD.HasValue)
            {
                perfinDParam.Value = System.DBNull.Value;
            }
            // Bit parameters give the procedure three states: true is sent as 1, false as 0, and a
            // null historico as NULL.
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
            // The (object) cast is needed because both operands of ?? must share a type. It lets a
            // null string become DBNull while a non-null string is passed through unchanged.
            var cuentasParam = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)cuentas ?? System.DBNull.Value,
            };
            // Size -1 declares the parameter as nvarchar(max), so the string is sent whole
            // whatever its length. Every string parameter of this procedure uses the same setting.
            cuentasParam.Size = -1;
            var tercerosParam = new SqlParameter
            {
                ParameterName = "@terceros",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)terceros ?? System.DBNull.Value,
            };
            tercerosParam.Size = -1;
            var ccostosParam = new SqlParameter
            {
                ParameterName = "@ccostos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)ccostos ?? System.DBNull.Value,
            };
            ccostosParam.Size = -1;
            var documentosParam = new SqlParameter
            {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)documentos ?? System.DBNull.Value,
            };
            documentosParam.Size = -1;
            var solosaldosParam = new SqlParameter
            {
                ParameterName = "@solosaldos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = solosaldos.GetValueOrDefault(),
            };
            if (!solosaldos.HasValue)
            {
                solosaldosParam.Value = System.DBNull.Value;
            }
            // A null cxcp leaves HasValue false and @cxcp is sent as NULL, while a cxcp of 0 is
            // sent as the integer 0. The two cases stay distinct for the procedure.
            var cxcpParam = new SqlParameter
            {
                ParameterName = "@cxcp",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = cxcp.GetValueOrDefault(),
                Precision = ((byte)(10)),
                Scale = ((byte)(0)),
            };
            if (!cxcp.HasValue)
            {
                cxcpParam.Value = System.DBNull.Value;
            }
            var vercarterasucParam = new SqlParameter
            {
                ParameterName = "@vercarterasuc",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vercarterasuc.GetValueOrDefault(),
            };
            if (!vercarterasuc.HasValue)
            {
                vercarterasucParam.Value = System.DBNull.Value;
            }
            var areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? System.DBNull.Value,
            };
            areadatosIDParam.Size = -1;
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? System.DBNull.Value,
            };
            empresaIDParam.Size = -1;
            var verAnticiposParam = new SqlParameter
            {
                ParameterName = "@VerAnticipos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = verAnticipos.GetValueOrDefault(),
            };
            if (!verAnticipos.HasValue)
            {
                verAnticiposParam.Value = System.DBNull.Value;
            }
            // No Value is set before execution. SqlClient fills this parameter with the
            // procedure's return value once the command has run.
            var procResultParam = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
            // EXEC @procResult = ... stores the procedure's RETURN value in the output parameter.
            // Arguments after the procedure name are positional, so their order in this text must
            // follow the procedure's declared parameter list. The @ names only tie each
            // placeholder to its SqlParameter object. ToList is called directly because EF Core
            // cannot compose further LINQ over an EXEC statement.
            System.Collections.Generic.List<SaldosCXCPTer_Result> cXC = this.Set<SaldosCXCPTer_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_SaldosCXCPTer] @PeriniD, @PerfinD, @Historico, @cuentas, @terceros, @ccostos, @documentos, @solosaldos, @cxcp, @vercarterasuc, @areadatosID, @empresaID, @VerAnticipos", periniDParam, perfinDParam, historicoParam, cuentasParam, tercerosParam, ccostosParam, documentosParam, solosaldosParam, cxcpParam, vercarterasucParam, areadatosIDParam, empresaIDParam, verAnticiposParam, procResultParam).ToList();
            
            // This is read only after ToList because SqlClient fills output parameters when the
            // data reader has been fully read and closed. Moving this read before materialization
            // would not yield the return value.
            procResult = ((int)(procResultParam.Value));
            return cXC;
        }
        
        public async Task<System.Collections.Generic.List<SaldosCXCPTer_Result>> GetSaldosCXCPTerAsync(Nullable<System.DateTime> periniD, Nullable<System.DateTime> perfinD, Nullable<bool> historico, string cuentas, string terceros, string ccostos, string documentos, Nullable<bool> solosaldos, Nullable<int> cxcp, Nullable<bool> vercarterasuc, string areadatosID, string empresaID, Nullable<bool> verAnticipos)
        {
            // These parameters are built separately from those of the synchronous method. A
            // SqlParameter can belong to only one parameter collection at a time, so each call
            // creates its own set.
            var periniDParam = new SqlParameter
            {
                ParameterName = "@PeriniD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = periniD.GetValueOrDefault(),
            };
            if (!periniD.HasValue)
            {
                periniDParam.Value = System.DBNull.Value;
            }
            var perfinDParam = new SqlParameter
            {
                ParameterName = "@PerfinD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfinD.GetValueOrDefault(),
            };
            if (!perfinD.HasValue)
            {
                perfinDParam.Value = System.DBNull.Value;
            }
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
            var cuentasParam = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)cuentas ?? System.DBNull.Value,
            };
            cuentasParam.Size = -1;
            var tercerosParam = new SqlParameter
            {
                ParameterName = "@terceros",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)terceros ?? System.DBNull.Value,
            };
            tercerosParam.Size = -1;
            var ccostosParam = new SqlParameter
            {
                ParameterName = "@ccostos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)ccostos ?? System.DBNull.Value,
            };
            ccostosParam.Size = -1;
            var documentosParam = new SqlParameter
            {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)documentos ?? System.DBNull.Value,
            };
            documentosParam.Size = -1;
            var solosaldosParam = new SqlParameter
            {
                ParameterName = "@solosaldos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = solosaldos.GetValueOrDefault(),
            };
            if (!solosaldos.HasValue)
            {
                solosaldosParam.Value = System.DBNull.Value;
            }
            var cxcpParam = new SqlParameter
            {
                ParameterName = "@cxcp",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = cxcp.GetValueOrDefault(),
                Precision = ((byte)(10)),
                Scale = ((byte)(0)),
            };
            if (!cxcp.HasValue)
            {
                cxcpParam.Value = System.DBNull.Value;
            }
            var vercarterasucParam = new SqlParameter
            {
                ParameterName = "@vercarterasuc",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vercarterasuc.GetValueOrDefault(),
            };
            if (!vercarterasuc.HasValue)
            {
                vercarterasucParam.Value = System.DBNull.Value;
            }
            var areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? System.DBNull.Value,
            };
            areadatosIDParam.Size = -1;
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? System.DBNull.Value,
            };
            empresaIDParam.Size = -1;
            var verAnticiposParam = new SqlParameter
            {
                ParameterName = "@VerAnticipos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = verAnticipos.GetValueOrDefault(),
            };
            if (!verAnticipos.HasValue)
            {
                verAnticiposParam.Value = System.DBNull.Value;
            }
            // The placeholder list must stay in step with the synchronous version's EXEC text. A
            // change to the procedure's signature has to be made in both methods, in the same
            // positional order.
            return await this.Set<SaldosCXCPTer_Result>().FromSqlRaw("EXEC [dbo].[sp_SaldosCXCPTer] @PeriniD, @PerfinD, @Historico, @cuentas, @terceros, @ccostos, @documentos, @solosaldos, @cxcp, @vercarterasuc, @areadatosID, @empresaID, @VerAnticipos", periniDParam, perfinDParam, historicoParam, cuentasParam, tercerosParam, ccostosParam, documentosParam, solosaldosParam, cxcpParam, vercarterasucParam, areadatosIDParam, empresaIDParam, verAnticiposParam).ToListAsync();
        }
        
        /// <summary>
        /// Overload for callers that do not need the return code. It forwards every argument
        /// unchanged to the full overload, and the procResult it receives is not used.
        /// </summary>
        public System.Collections.Generic.List<SaldosInventarioX_Result> GetSaldosInventarioX(Nullable<System.DateTime> perini, Nullable<System.DateTime> perfin, string bodegaID, string proveedorID, Nullable<bool> inactivos, Nullable<bool> impoconsimple, Nullable<bool> porcerenta, Nullable<bool> saldosCero, Nullable<bool> costopromedio, string articuloID, string lineaID, string grupoID, string marcaID, string tarivaID, Nullable<bool> espos, string listprecioID, string areadatosID, string empresaID, Nullable<bool> consolidado, Nullable<int> valorizacionInventario)
        {
            int procResult;
            return this.GetSaldosInventarioX(perini, perfin, bodegaID, proveedorID, inactivos, impoconsimple, porcerenta, saldosCero, costopromedio, articuloID, lineaID, grupoID, marcaID, tarivaID, espos, listprecioID, areadatosID, empresaID, consolidado, valorizacionInventario, out procResult);
        }
        
        /// <summary>
        /// Returns the rows of sp_SaldosInventarioX for twenty filter arguments and reports the
        /// procedure's return value through procResult. Parameters are built the same way as in
        /// GetSaldosCXCPTer: missing nullable values and null strings become NULL, and the date
        /// parameters carry only the day. Most string parameters are unbounded, but the article,
        /// line, group, brand and tariva identifiers have fixed maximum lengths.
        /// </summary>
        public System.Collections.Generic.List<SaldosInventarioX_Result> GetSaldosInventarioX(Nullable<System.DateTime> perini, Nullable<System.DateTime> perfin, string bodegaID, string proveedorID, Nullable<bool> inactivos, Nullable<bool> impoconsimple, Nullable<bool> porcerenta, Nullable<bool> saldosCero, Nullable<bool> costopromedio, string articuloID, string lineaID, string grupoID, string marcaID, string tarivaID, Nullable<bool> espos, string listprecioID, string areadatosID, string empresaID, Nullable<bool> consolidado, Nullable<int> valorizacionInventario, out int procResult)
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
            var bodegaIDParam = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)bodegaID ?? System.DBNull.Value,
            };
            // bodegaID and proveedorID use Size -1, that is nvarchar(max), and are sent in full,
            // unlike the fixed-size identifiers further on.
            bodegaIDParam.Size = -1;
            var proveedorIDParam = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)proveedorID ?? System.DBNull.Value,
            };
            proveedorIDParam.Size = -1;
            var inactivosParam = new SqlParameter
            {
                ParameterName = "@inactivos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = inactivos.GetValueOrDefault(),
            };
            if (!inactivos.HasValue)
            {
                inactivosParam.Value = System.DBNull.Value;
            }
            var impoconsimpleParam = new SqlParameter
            {
                ParameterName = "@impoconsimple",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = impoconsimple.GetValueOrDefault(),
            };
            if (!impoconsimple.HasValue)
            {
                impoconsimpleParam.Value = System.DBNull.Value;
            }
            var porcerentaParam = new SqlParameter
            {
                ParameterName = "@porcerenta",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = porcerenta.GetValueOrDefault(),
            };
            if (!porcerenta.HasValue)
            {
                porcerentaParam.Value = System.DBNull.Value;
            }
            var saldosCeroParam = new SqlParameter
            {
                ParameterName = "@SaldosCero",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = saldosCero.GetValueOrDefault(),
            };
            if (!saldosCero.HasValue)
            {
                saldosCeroParam.Value = System.DBNull.Value;
            }
            var costopromedioParam = new SqlParameter
            {
                ParameterName = "@costopromedio",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = costopromedio.GetValueOrDefault(),
            };
            if (!costopromedio.HasValue)
            {
                costopromedioParam.Value = System.DBNull.Value;
            }
            var articuloIDParam = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)articuloID ?? System.DBNull.Value,
            };
            // An explicit Size on an input nvarchar parameter limits how many characters SqlClient
            // transmits. For example, a 40-character articuloID reaches the procedure as its first
            // 35 characters and no error is raised, while a 20-character value is sent unchanged.
            articuloIDParam.Size = 35;
            var lineaIDParam = new SqlParameter
            {
                ParameterName = "@lineaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)lineaID ?? System.DBNull.Value,
            };
            // lineaID is limited to 7 characters, so a 10-character value arrives as its first 7.
            lineaIDParam.Size = 7;
            var grupoIDParam = new SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)grupoID ?? System.DBNull.Value,
            };
            // grupoID, like marcaID, is cut to at most 8 characters before it is sent.
            grupoIDParam.Size = 8;
            var marcaIDParam = new SqlParameter
            {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)marcaID ?? System.DBNull.Value,
            };
            marcaIDParam.Size = 8;
            var tarivaIDParam = new SqlParameter
            {
                ParameterName = "@tarivaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)tarivaID ?? System.DBNull.Value,
            };
            // Only the first 3 characters of tarivaID are sent. A longer value arrives shortened
            // rather than rejected.
            tarivaIDParam.Size = 3;
            var esposParam = new SqlParameter
            {
                ParameterName = "@espos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = espos.GetValueOrDefault(),
            };
            if (!espos.HasValue)
            {
                esposParam.Value = System.DBNull.Value;
            }
            var listprecioIDParam = new SqlParameter
            {
                ParameterName = "@listprecioID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)listprecioID ?? System.DBNull.Value,
            };
            // listprecioID, areadatosID and empresaID go back to Size -1 and are never shortened.
            listprecioIDParam.Size = -1;
            var areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? System.DBNull.Value,
            };
            areadatosIDParam.Size = -1;
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? System.DBNull.Value,
            };
            empresaIDParam.Size = -1;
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
            // ValorizacionInventario is this procedure's only integer input. As with the bit
            // parameters, a missing value is sent as NULL rather than 0.
            var valorizacionInventarioParam = new SqlParameter
            {
                ParameterName = "@ValorizacionInventario",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = valorizacionInventario.GetValueOrDefault(),
                Precision = ((byte)(10)),
                Scale = ((byte)(0)),
            };
            if (!valorizacionInventario.HasValue)
            {
                valorizacionInventarioParam.Value = System.DBNull.Value;
            }
            // This output parameter is filled with the procedure's return value only after
            // execution. It is the last entry in the argument list and is referenced only in the
            // assignment part of the EXEC text.
            var procResultParam = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
            // Twenty inputs are followed by the output parameter. The placeholders are passed
            // positionally, so reordering them in this text would silently shift values into the
            // wrong procedure parameters even though every name still matches its SqlParameter.
            System.Collections.Generic.List<SaldosInventarioX_Result> inventarioX = this.Set<SaldosInventarioX_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_SaldosInventarioX] @Perini, @Perfin, @bodegaID, @proveedorID, @inactivos, @impoconsimple, @porcerenta, @SaldosCero, @costopromedio, @articuloID, @lineaID, @grupoID, @marcaID, @tarivaID, @espos, @listprecioID, @areadatosID, @empresaID, @consolidado, @ValorizacionInventario", periniParam, perfinParam, bodegaIDParam, proveedorIDParam, inactivosParam, impoconsimpleParam, porcerentaParam, saldosCeroParam, costopromedioParam, articuloIDParam, lineaIDParam, grupoIDParam, marcaIDParam, tarivaIDParam, esposParam, listprecioIDParam, areadatosIDParam, empresaIDParam, consolidadoParam, valorizacionInventarioParam, procResultParam).ToList();
            
            // This is read after ToList for the same reason as in GetSaldosCXCPTer: output values
            // are only available once the reader has been consumed and closed.
            procResult = ((int)(procResultParam.Value));
            return inventarioX;
        }
    }
}
