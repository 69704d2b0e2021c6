/*
 * Runs three SQL Server stored procedures through EF Core's FromSqlRaw and turns their rows into
 * lists of result types. Every method follows the same steps. It wraps each argument in a typed
 * input SqlParameter, replaces a missing value with DBNull.Value, lists the parameters by
 * placeholder in the EXEC text, and reads the rows with ToList or ToListAsync. The synchronous
 * methods that take an out parameter also bind the procedure's integer return code to an output
 * parameter and read it after the rows are loaded. The overloads without that parameter call them
 * and drop the code, and the async methods never capture it. The context's model must map each
 * result type used with Set.
 */
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using Fennetix.Common.Core;
using ERP.Entities;
using ERP.Entities.Mobile;
using ERP.Entities.Results;
using System.Threading.Tasks;

namespace ERP.DAL.Core
{
    public partial class ERPContext
    {
	    /// <summary>
	    /// Runs spSaldosCXCP_TRM asynchronously with nine positional arguments and returns its
	    /// rows; no return code is captured. Each null argument reaches the procedure as SQL NULL
	    /// rather than being left out.
	    /// </summary>
	    public async Task<List<SaldosCXCP_TRM_Result>> GetSaldosCXCP_TRMAsync(System.DateTime? perIniD, System.DateTime? perFinD, string cuentas, string terceros, string ccostos, int? cxcp, bool? vercarterasuc, string areadatosID, string empresaID)
        {
	
            // SqlDbType.Date sends only the calendar day, so any time of day in perIniD is
            // dropped; a value at 14:30 arrives as that day with no time. GetValueOrDefault yields
            // the type's default when perIniD is empty, and the check below replaces it.
            var perIniDParam = new SqlParameter
            {
                ParameterName = "@PerIniD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perIniD.GetValueOrDefault()
            };	
            // ADO.NET treats a SqlParameter whose Value is null as not supplied, so the procedure
            // would use its own default or fail on a required parameter; DBNull.Value sends an
            // explicit NULL instead.
            if (!(perIniD.HasValue))
            {
                // Overwrites the default placeholder so it is never passed as if it were a real
                // date.
                perIniDParam.Value = DBNull.Value;
            }
            // Handled like the start date: day only, and NULL when perFinD has no value.
            var perFinDParam = new SqlParameter
            {
                ParameterName = "@PerFinD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perFinD.GetValueOrDefault()
            };	
            if (!(perFinD.HasValue))
            {
                perFinDParam.Value = DBNull.Value;
            }
            // Size -1 declares the parameter as nvarchar(max), so strings of any length are sent
            // whole rather than cut to a fixed size.
            var cuentasParam = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas,
                Size = -1
            };	
            // Checks the parameter's Value, which was just set from cuentas, so the effect is the
            // same as testing the argument. An empty string is not null and is sent as an empty
            // nvarchar, not NULL.
            if (cuentasParam.Value == null)
            {
                cuentasParam.Value = DBNull.Value;
            }
            // Same nvarchar(max) pattern as @cuentas; null becomes NULL.
            var tercerosParam = new SqlParameter
            {
                ParameterName = "@terceros",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceros,
                Size = -1
            };	
            if (tercerosParam.Value == null)
            {
                tercerosParam.Value = DBNull.Value;
            }
            // The variable name differs from the @ccostos placeholder, but only ParameterName has
            // to match the EXEC text.
            var centroCostoParam = new SqlParameter
            {
                ParameterName = "@ccostos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ccostos,
                Size = -1
            };	
            if (centroCostoParam.Value == null)
            {
                centroCostoParam.Value = DBNull.Value;
            }
            // cxcp travels as a 32-bit int. A caller passing 0 and one passing null reach the
            // procedure differently, as 0 and as NULL.
            var cxCPParam = new SqlParameter
            {
                ParameterName = "@cxcp",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = cxcp.GetValueOrDefault(),
                Precision = 10,
                Scale = 0
            };	
            if (!(cxcp.HasValue))
            {
                cxCPParam.Value = DBNull.Value;
            }
            // A bool? maps to Bit: true as 1, false as 0, and null as NULL through the check
            // below, so the procedure can tell an unset flag from false.
            var verCarteraSUCParam = new SqlParameter
            {
                ParameterName = "@vercarterasuc",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vercarterasuc.GetValueOrDefault()
            };	
            if (!(vercarterasuc.HasValue))
            {
                verCarteraSUCParam.Value = DBNull.Value;
            }
            // areadatosID and empresaID fill the last two positions of the EXEC text, in that
            // order.
            var areaDatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };	
            if (areaDatosIDParam.Value == null)
            {
                areaDatosIDParam.Value = DBNull.Value;
            }
            // Same nvarchar(max) handling; an empty string is sent as a value, not as NULL.
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };	
            if (empresaIDParam.Value == null)
            {
                empresaIDParam.Value = DBNull.Value;
            }
            // EXEC passes arguments by position, so the order of placeholders in this text decides
            // which procedure parameter gets each value; moving a placeholder shifts every value
            // after it. Rows are mapped to SaldosCXCP_TRM_Result by column name, and the procedure
            // runs only when ToListAsync is awaited.
            return await this.Set<SaldosCXCP_TRM_Result>().FromSqlRaw("EXEC [dbo].[spSaldosCXCP_TRM] @PerIniD, @PerFinD, @cuentas, @terceros, @ccostos, @cxcp, @vercarterasuc, @areadatosID, @empresaID", perIniDParam, perFinDParam, cuentasParam, tercerosParam, centroCostoParam, cxCPParam, verCarteraSUCParam, areaDatosIDParam, empresaIDParam).ToListAsync();
        }

        /// <summary>
        /// Convenience overload that forwards every argument to the out-parameter version and drops
        /// the return code.
        /// </summary>
        public List<SaldosCXCPEmpleado_Result> GetSaldosCXCPEmpleado(System.DateTime? periniD, System.DateTime? perfinD, bool? historico, string cuentas, string terceros, string ccostos, string documentos, bool? solosaldos, int? cxcp, bool? vercarterasuc, string areadatosID, string empresaID)
        {
			// out var declares a local that is never read. The call still loads all rows and reads
			// the return code before returning.
			return GetSaldosCXCPEmpleado(periniD, perfinD, historico, cuentas, terceros, ccostos, documentos, solosaldos, cxcp, vercarterasuc, areadatosID, empresaID, out var procResult);
        }

        /// <summary>
        /// Runs spSaldosCXCPEmpleado synchronously with twelve inputs and reports the procedure's
        /// RETURN value through procResult. The inputs are built exactly as in the async variant,
        /// so a change to either parameter list must be made in both methods.
        /// </summary>
        public List<SaldosCXCPEmpleado_Result> GetSaldosCXCPEmpleado(System.DateTime? periniD, System.DateTime? perfinD, bool? historico, string cuentas, string terceros, string ccostos, string documentos, bool? solosaldos, int? cxcp, bool? vercarterasuc, string areadatosID, string empresaID, out int procResult)
        {
        
            // The name here is @PeriniD, spelled differently from @PerIniD in the first method; it
            // only has to match the placeholder in this method's EXEC text.
            var perIniDParam = new SqlParameter
            {
                ParameterName = "@PeriniD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = periniD.GetValueOrDefault()
            };
            // A missing start date is sent as NULL, not as the default date produced above.
            if (!(periniD.HasValue))
            {
                perIniDParam.Value = DBNull.Value;
            }
            var perFinDParam = new SqlParameter
            {
                ParameterName = "@PerfinD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfinD.GetValueOrDefault()
            };
            if (!(perfinD.HasValue))
            {
                perFinDParam.Value = DBNull.Value;
            }
            // historico is a three-state flag: 1, 0, or NULL when not given.
            var historicoParam = new SqlParameter
            {
                ParameterName = "@Historico",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = historico.GetValueOrDefault()
            };
            if (!(historico.HasValue))
            {
                historicoParam.Value = DBNull.Value;
            }
            // The string filters that follow all use nvarchar(max) and send NULL for a null
            // argument.
            var cuentasParam = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas,
                Size = -1
            };
            if (cuentasParam.Value == null)
            {
                cuentasParam.Value = DBNull.Value;
            }
            var tercerosParam = new SqlParameter
            {
                ParameterName = "@terceros",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceros,
                Size = -1
            };
            if (tercerosParam.Value == null)
            {
                tercerosParam.Value = DBNull.Value;
            }
            var centroCostoParam = new SqlParameter
            {
                ParameterName = "@ccostos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ccostos,
                Size = -1
            };
            if (centroCostoParam.Value == null)
            {
                centroCostoParam.Value = DBNull.Value;
            }
            // @documentos is a string filter this procedure takes that spSaldosCXCP_TRM does not;
            // null sends NULL.
            var documentosParam = new SqlParameter
            {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = documentos,
                Size = -1
            };
            if (documentosParam.Value == null)
            {
                documentosParam.Value = DBNull.Value;
            }
            // solosaldos is another three-state Bit flag, with NULL distinct from false.
            var soloSaldosParam = new SqlParameter
            {
                ParameterName = "@solosaldos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = solosaldos.GetValueOrDefault()
            };
            if (!(solosaldos.HasValue))
            {
                soloSaldosParam.Value = DBNull.Value;
            }
            // Same int handling as in the first method: 0 and null reach the procedure as
            // different values.
            var cxCPParam = new SqlParameter
            {
                ParameterName = "@cxcp",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = cxcp.GetValueOrDefault(),
                Precision = 10,
                Scale = 0
            };
            if (!(cxcp.HasValue))
            {
                cxCPParam.Value = DBNull.Value;
            }
            var verCarteraSUCParam = new SqlParameter
            {
                ParameterName = "@vercarterasuc",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vercarterasuc.GetValueOrDefault()
            };
            if (!(vercarterasuc.HasValue))
            {
                verCarteraSUCParam.Value = DBNull.Value;
            }
            // areadatosID and empresaID again take the final two positions.
            var areaDatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if (areaDatosIDParam.Value == null)
            {
                areaDatosIDParam.Value = DBNull.Value;
            }
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if (empresaIDParam.Value == null)
            {
                empresaIDParam.Value = DBNull.Value;
            }
            // Output-only parameter with no Value. The 'EXEC @procResult = ...' form stores the
            // procedure's integer RETURN value in it when the call completes.
            var procResultParam = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
            		
            // FromSqlRaw only builds the query, and nothing runs until it is enumerated. The
            // twelve placeholders after the procedure name are positional inputs, while
            // @procResult on the left of the assignment receives the return code.
            var _query = this.Set<SaldosCXCPEmpleado_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spSaldosCXCPEmpleado] @PeriniD, @PerfinD, @Historico, @cuentas, @terceros, @ccostos, @documentos, @solosaldos, @cxcp, @vercarterasuc, @areadatosID, @empresaID", perIniDParam, perFinDParam, historicoParam, cuentasParam, tercerosParam, centroCostoParam, documentosParam, soloSaldosParam, cxCPParam, verCarteraSUCParam, areaDatosIDParam, empresaIDParam, procResultParam);
            // ToList runs the procedure and reads every row. ADO.NET fills output and return
            // values only after the result set has been read in full, so this line must come
            // before the next one.
            var _result = _query.ToList();
            // Reading procResultParam.Value before ToList would find it unset. For a procedure
            // that ends with RETURN 0, procResult becomes 0.
            procResult = (int)procResultParam.Value;
            return _result;
        }

		/// <summary>
		/// Async twin of GetSaldosCXCPEmpleado with the same twelve inputs and the same NULL rules,
		/// but with no output parameter, so callers cannot see the return code.
		/// </summary>
		public async Task<List<SaldosCXCPEmpleado_Result>> GetSaldosCXCPEmpleadoAsync(System.DateTime? periniD, System.DateTime? perfinD, bool? historico, string cuentas, string terceros, string ccostos, string documentos, bool? solosaldos, int? cxcp, bool? vercarterasuc, string areadatosID, string empresaID)
        {
	
            var perIniDParam = new SqlParameter
            {
                ParameterName = "@PeriniD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = periniD.GetValueOrDefault()
            };
            // A missing start date is sent as NULL, as in the synchronous version.
            if (!(periniD.HasValue))
            {
                perIniDParam.Value = DBNull.Value;
            }
            var perFinDParam = new SqlParameter
            {
                ParameterName = "@PerfinD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfinD.GetValueOrDefault()
            };
            if (!(perfinD.HasValue))
            {
                perFinDParam.Value = DBNull.Value;
            }
            var historicoParam = new SqlParameter
            {
                ParameterName = "@Historico",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = historico.GetValueOrDefault()
            };
            // Unset historico is sent as NULL rather than as false.
            if (!(historico.HasValue))
            {
                historicoParam.Value = DBNull.Value;
            }
            var cuentasParam = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas,
                Size = -1
            };
            if (cuentasParam.Value == null)
            {
                cuentasParam.Value = DBNull.Value;
            }
            var tercerosParam = new SqlParameter
            {
                ParameterName = "@terceros",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceros,
                Size = -1
            };
            if (tercerosParam.Value == null)
            {
                tercerosParam.Value = DBNull.Value;
            }
            var centroCostoParam = new SqlParameter
            {
                ParameterName = "@ccostos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ccostos,
                Size = -1
            };
            if (centroCostoParam.Value == null)
            {
                centroCostoParam.Value = DBNull.Value;
            }
            var documentosParam = new SqlParameter
            {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = documentos,
                Size = -1
            };
            // Null documentos is sent as NULL; an empty string is sent as a value.
            if (documentosParam.Value == null)
            {
                documentosParam.Value = DBNull.Value;
            }
            var soloSaldosParam = new SqlParameter
            {
                ParameterName = "@solosaldos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = solosaldos.GetValueOrDefault()
            };
            if (!(solosaldos.HasValue))
            {
                soloSaldosParam.Value = DBNull.Value;
            }
            var cxCPParam = new SqlParameter
            {
                ParameterName = "@cxcp",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = cxcp.GetValueOrDefault(),
                Precision = 10,
                Scale = 0
            };
            if (!(cxcp.HasValue))
            {
                cxCPParam.Value = DBNull.Value;
            }
            var verCarteraSUCParam = new SqlParameter
            {
                ParameterName = "@vercarterasuc",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vercarterasuc.GetValueOrDefault()
            };
            if (!(vercarterasuc.HasValue))
            {
                verCarteraSUCParam.Value = DBNull.Value;
            }
            var areaDatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if (areaDatosIDParam.Value == null)
            {
                areaDatosIDParam.Value = DBNull.Value;
            }
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if (empresaIDParam.Value == null)
            {
                empresaIDParam.Value = DBNull.Value;
            }
            // Same positional EXEC as the synchronous version without the '@procResult =' prefix.
            // The task completes once all rows are loaded into the list.
            return await this.Set<SaldosCXCPEmpleado_Result>().FromSqlRaw("EXEC [dbo].[spSaldosCXCPEmpleado] @PeriniD, @PerfinD, @Historico, @cuentas, @terceros, @ccostos, @documentos, @solosaldos, @cxcp, @vercarterasuc, @areadatosID, @empresaID", perIniDParam, perFinDParam, historicoParam, cuentasParam, tercerosParam, centroCostoParam, documentosParam, soloSaldosParam, cxCPParam, verCarteraSUCParam, areaDatosIDParam, empresaIDParam).ToListAsync();
        }

		/// <summary>
		/// Overload that calls the out-parameter version and ignores the return code.
		/// </summary>
		public List<SaldosInventariosParaCancelacionTotal_Result> GetSaldosInventariosParaCancelacionTotal(System.DateTime? fecha, string bodegaID, string cuentaID, string grupoID, string lineaID, string proveedorID, string marcaID, string areadatosID, bool? cantnegativas, bool? cantcerocosto, string empresaID)
        {
			// The local declared by out var is never read; all rows are still loaded before
			// returning.
			return GetSaldosInventariosParaCancelacionTotal(fecha, bodegaID, cuentaID, grupoID, lineaID, proveedorID, marcaID, areadatosID, cantnegativas, cantcerocosto, empresaID, out var procResult);
        }

        /// <summary>
        /// Runs spSaldosInventariosParaCancelacionTotal synchronously with eleven inputs and
        /// returns its rows plus the procedure's return code. The caller's thread blocks until
        /// every row has been read.
        /// </summary>
        public List<SaldosInventariosParaCancelacionTotal_Result> GetSaldosInventariosParaCancelacionTotal(System.DateTime? fecha, string bodegaID, string cuentaID, string grupoID, string lineaID, string proveedorID, string marcaID, string areadatosID, bool? cantnegativas, bool? cantcerocosto, string empresaID, out int procResult)
        {
        
            // A single cut-off date, sent as a Date with any time of day dropped; null becomes
            // NULL.
            var fechaParam = new SqlParameter
            {
                ParameterName = "@fecha",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fecha.GetValueOrDefault()
            };
            if (!(fecha.HasValue))
            {
                fechaParam.Value = DBNull.Value;
            }
            // Each ID filter from here on is a nvarchar(max) input. Null sends NULL, while an
            // empty string is sent as a value.
            var bodegaIDParam = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID,
                Size = -1
            };
            if (bodegaIDParam.Value == null)
            {
                bodegaIDParam.Value = DBNull.Value;
            }
            var cuentaIDParam = new SqlParameter
            {
                ParameterName = "@cuentaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentaID,
                Size = -1
            };
            if (cuentaIDParam.Value == null)
            {
                cuentaIDParam.Value = DBNull.Value;
            }
            var grupoIDParam = new SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = grupoID,
                Size = -1
            };
            if (grupoIDParam.Value == null)
            {
                grupoIDParam.Value = DBNull.Value;
            }
            var lineaIDParam = new SqlParameter
            {
                ParameterName = "@lineaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = lineaID,
                Size = -1
            };
            if (lineaIDParam.Value == null)
            {
                lineaIDParam.Value = DBNull.Value;
            }
            var proveedorIDParam = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = proveedorID,
                Size = -1
            };
            if (proveedorIDParam.Value == null)
            {
                proveedorIDParam.Value = DBNull.Value;
            }
            var marcaIDParam = new SqlParameter
            {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = marcaID,
                Size = -1
            };
            if (marcaIDParam.Value == null)
            {
                marcaIDParam.Value = DBNull.Value;
            }
            // areadatosID sits between the string filters and the two flags, matching its place in
            // the EXEC text.
            var areaDatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if (areaDatosIDParam.Value == null)
            {
                areaDatosIDParam.Value = DBNull.Value;
            }
            // cantnegativas and cantcerocosto are three-state Bit flags: true is 1, false is 0,
            // and null is NULL.
            var cantNegativasParam = new SqlParameter
            {
                ParameterName = "@cantnegativas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = cantnegativas.GetValueOrDefault()
            };
            if (!(cantnegativas.HasValue))
            {
                cantNegativasParam.Value = DBNull.Value;
            }
            var cantCeroCostoParam = new SqlParameter
            {
                ParameterName = "@cantcerocosto",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = cantcerocosto.GetValueOrDefault()
            };
            if (!(cantcerocosto.HasValue))
            {
                cantCeroCostoParam.Value = DBNull.Value;
            }
            // empresaID is the last input position, right before the output parameter.
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if (empresaIDParam.Value == null)
            {
                empresaIDParam.Value = DBNull.Value;
            }
            // Receives the RETURN value through the 'EXEC @procResult =' prefix, as in the
            // employee balance call.
            var procResultParam = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
            		
            // Eleven positional inputs follow the procedure name, and their order in this text
            // must match the procedure's declared parameter order. If two placeholders are
            // swapped, each value lands in whichever parameter the procedure declares at that
            // position.
            var _query = this.Set<SaldosInventariosParaCancelacionTotal_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spSaldosInventariosParaCancelacionTotal] @fecha, @bodegaID, @cuentaID, @grupoID, @lineaID, @proveedorID, @marcaID, @areadatosID, @cantnegativas, @cantcerocosto, @empresaID", fechaParam, bodegaIDParam, cuentaIDParam, grupoIDParam, lineaIDParam, proveedorIDParam, marcaIDParam, areaDatosIDParam, cantNegativasParam, cantCeroCostoParam, empresaIDParam, procResultParam);
            // Loads all rows first, which completes the command so the output parameter is filled
            // in.
            var _result = _query.ToList();
            // Copies the return code to the out parameter only after the rows are loaded, since it
            // is unset before that.
            procResult = (int)procResultParam.Value;
            // Returns the loaded rows, which is an empty list when the procedure yields none.
            return _result;
        }
    }
}
