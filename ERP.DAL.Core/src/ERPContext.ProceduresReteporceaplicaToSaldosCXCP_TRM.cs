/*
 * Wraps SQL Server stored procedures as methods on the EF Core context, one group per procedure,
 * with the same pattern in each: build one SqlParameter per argument, turn a null argument into an
 * explicit SQL NULL, then run an EXEC statement. Procedures that return rows are read through
 * Set<T>().FromSqlRaw and loaded into a list. GetReteporceaplica returns no rows and goes through
 * Database.ExecuteSqlRaw instead. The synchronous overloads with an out Int32 get the procedure's
 * RETURN status through an output parameter bound as EXEC @procResult = ..., and the overloads
 * without it call those and drop the value. The Async variants leave @procResult out of the EXEC
 * text, so they return only rows.
 */
using ERP.Entities.Results;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        /// Returns the RETURN status of spReteporceaplica, not a row set. ExecuteSqlRaw's own
        /// return value, the affected-row count, is ignored, so the Int32 comes only from the
        /// output parameter declared below.
        /// </summary>
        public Int32 GetReteporceaplica(string terceroID, DateTime? fechaAplica)
        {
            // Size -1 maps the parameter to nvarchar(max), so SqlClient sends the identifier at
            // its full length.
            var parameterterceroID = new SqlParameter {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceroID,
                Size = -1
            };
            // SqlClient does not send a parameter whose Value is null, and the procedure would
            // then fail with a missing-argument error. Setting DBNull.Value sends an explicit SQL
            // NULL instead.
            if ((parameterterceroID.Value == null))
            {
                parameterterceroID.Value = DBNull.Value;
            }
            // For a null date, GetValueOrDefault gives DateTime.MinValue (0001-01-01), which is a
            // valid SQL date. The HasValue check that follows swaps it for DBNull, so an absent
            // date reaches the procedure as NULL and not as year one.
            var parameterfechaAplica = new SqlParameter {
                ParameterName = "@FechaAplica",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fechaAplica.GetValueOrDefault()
            };
            if ((!fechaAplica.HasValue))
            {
                parameterfechaAplica.Value = DBNull.Value;
            }
            // This parameter is bound on the left of "EXEC @procResult =", so it receives the
            // procedure's integer RETURN value. It only holds a value after the command has
            // finished.
            var parameterprocResult = new SqlParameter {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
            // The placeholders after the procedure name are passed by position, so their order
            // must match the order in which the procedure declares its parameters. The
            // SqlParameter objects are matched to the placeholders by name, so the order of the
            // argument list here does not matter.
            Database.ExecuteSqlRaw(@"EXEC @procResult = [dbo].[spReteporceaplica] @terceroID, @FechaAplica", parameterterceroID, parameterfechaAplica, parameterprocResult);
            // This unboxing cast relies on ExecuteSqlRaw having completed, which is when the
            // RETURN status has been written into the output parameter.
            return (Int32)parameterprocResult.Value;
        }
        /// <summary>
        /// Esta api debe enviar las fechas de inicio y fin de los periodos
        /// periodos del reporte, el empresaID de la compañia que desea ver
        /// el reporte.
        /// Los periodos se deben enviar en el siguiente formato:
        /// aaaa-mm-dd
        /// Siendo:
        /// - aaaa: el año
        /// - mm: el mes
        /// - dd: el día
        /// 
        /// Tambien se envian las fechas en tipo date de C#, por lo tanto no se 
        /// suministraria el string en el formato mensionado, si no con el formato
        /// que tiene por default. 
        /// 
        /// </summary>
        public List<RptDef_Result> GetRptDef(DateTime? perIni, DateTime? perFin, string empresaID)
        {
            // The status is captured in a local that is then dropped. Callers who want only the
            // rows therefore run exactly the same code as callers of the out overload.
            Int32 procResult;
            return this.GetRptDef(perIni, perFin, empresaID, out procResult);
        }

        /// <summary>
        /// Esta api debe enviar las fechas de inicio y fin de los periodos
        /// periodos del reporte, el empresaID de la compañia que desea ver
        /// el reporte.
        /// Los periodos se deben enviar en el siguiente formato:
        /// aaaa-mm-dd
        /// Siendo:
        /// - aaaa: el año
        /// - mm: el mes
        /// - dd: el día
        /// 
        /// Tambien se envian las fechas en tipo date de C#, por lo tanto no se 
        /// suministraria el string en el formato mensionado, si no con el formato
        /// que tiene por default.
        /// </summary>
        public List<RptDef_Result> GetRptDef(DateTime? perIni, DateTime? perFin, string empresaID, out Int32 procResult)
        {
            // The same null-to-NULL rule applies to both period bounds. Without the override, a
            // missing PerIni would reach spRptDef as 0001-01-01 instead of NULL.
            var parameterperIni = new SqlParameter {
                ParameterName = "@PerIni",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perIni.GetValueOrDefault()
            };
            if ((!perIni.HasValue))
            {
                parameterperIni.Value = DBNull.Value;
            }
            var parameterperFin = new SqlParameter {
                ParameterName = "@PerFin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perFin.GetValueOrDefault()
            };
            if ((!perFin.HasValue))
            {
                parameterperFin.Value = DBNull.Value;
            }
            // empresaID is sent as nvarchar(max), and a null company id becomes SQL NULL through
            // the check below.
            var parameterempresaID = new SqlParameter {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if ((parameterempresaID.Value == null))
            {
                parameterempresaID.Value = DBNull.Value;
            }
            // This captures spRptDef's RETURN status for the out parameter. It does not change the
            // rows that are returned.
            var parameterprocResult = new SqlParameter {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
            // FromSqlRaw over an EXEC cannot be composed, which is why ToList follows directly
            // with no Where or OrderBy. Any filtering has to be applied to the returned list.
            // ToList also reads the result set to the end and closes the reader, and SqlClient
            // only fills output parameters once the reader is closed.
            var _result = 
                this.Set<RptDef_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spRptDef] @PerIni, @PerFin, @empresaID", parameterperIni, parameterperFin, parameterempresaID, parameterprocResult).ToList();
            // This must run after ToList. Read earlier, the parameter would still hold null, and
            // the unboxing cast to Int32 would throw.
            procResult = ((Int32)(parameterprocResult.Value));
            return _result;
        }
        
        public async Task<List<RptDef_Result>> GetRptDefAsync(DateTime? perIni, DateTime? perFin, string empresaID)
        {
            var parameterperIni = new SqlParameter {
                ParameterName = "@PerIni",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perIni.GetValueOrDefault()
            };
            if ((!perIni.HasValue))
            {
                parameterperIni.Value = DBNull.Value;
            }
            var parameterperFin = new SqlParameter {
                ParameterName = "@PerFin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perFin.GetValueOrDefault()
            };
            if ((!perFin.HasValue))
            {
                parameterperFin.Value = DBNull.Value;
            }
            var parameterempresaID = new SqlParameter {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if ((parameterempresaID.Value == null))
            {
                parameterempresaID.Value = DBNull.Value;
            }
            // The context is not meant for concurrent use. Callers should await this task before
            // they start another query on the same ERPContext instance.
            return await this.Set<RptDef_Result>().FromSqlRaw("EXEC [dbo].[spRptDef] @PerIni, @PerFin, @empresaID", parameterperIni, parameterperFin, parameterempresaID).ToListAsync();
        }
        /// <summary>
        /// Esta SP retorna el saldo de cada documento con pendiente de cobro o 
        /// pago que tenga un tercero, lo realiza en base a las cuentas, tipo y
        /// numeros de documentos ingresados y en base al areadatosID del documento 
        /// y el empresaID de la compañia implicada.
        /// </summary>
        public List<SaldoDocumento_Result> GetSaldoDocumento(string cuentas, string documentos, string areadatosID, string empresaID)
        {
            // This overload discards the RETURN status of spSaldoDocumento and returns only the
            // rows.
            Int32 procResult;
            return this.GetSaldoDocumento(cuentas, documentos, areadatosID, empresaID, out procResult);
        }
        /// <summary>
        /// Esta SP retorna el saldo de cada documento con pendiente de cobro o 
        /// pago que tenga un tercero, lo realiza en base a las cuentas, tipo y
        /// numeros de documentos ingresados y en base al areadatosID del documento 
        /// y el empresaID de la compañia implicada.
        /// </summary>
        public List<SaldoDocumento_Result> GetSaldoDocumento(string cuentas, string documentos, string areadatosID, string empresaID, out Int32 procResult)
        {
            // Each filter (cuentas, documentos, areadatosID, empresaID) is sent as one whole
            // nvarchar(max) string. Any interpretation of its content happens inside the
            // procedure.
            var parametercuentas = new SqlParameter {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas,
                Size = -1
            };
            if ((parametercuentas.Value == null))
            {
                parametercuentas.Value = DBNull.Value;
            }
            var parameterdocumentos = new SqlParameter {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = documentos,
                Size = -1
            };
            if ((parameterdocumentos.Value == null))
            {
                parameterdocumentos.Value = DBNull.Value;
            }
            var parameterareadatosID = new SqlParameter {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if ((parameterareadatosID.Value == null))
            {
                parameterareadatosID.Value = DBNull.Value;
            }
            var parameterempresaID = new SqlParameter {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if ((parameterempresaID.Value == null))
            {
                parameterempresaID.Value = DBNull.Value;
            }
            var parameterprocResult = new SqlParameter {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
            // The four placeholders must keep the procedure's declared parameter order. ToList
            // must finish before procResult is read, because that is when the output parameter is
            // filled.
            var _result = 
                this.Set<SaldoDocumento_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spSaldoDocumento] @cuentas, @documentos, @areadatosID, @empresaID", parametercuentas, parameterdocumentos, parameterareadatosID, parameterempresaID, parameterprocResult).ToList();
            // The status is only available here because ToList above has already closed the
            // reader.
            procResult = ((Int32)(parameterprocResult.Value));
            return _result;
        }
        
        
        /// <summary>
        /// This variant has no RETURN status capture, since an async method cannot expose an out
        /// value. Null strings are still converted to SQL NULL.
        /// </summary>
        public async Task<List<SaldoDocumento_Result>> GetSaldoDocumentoAsync(string cuentas, string documentos, string areadatosID, string empresaID)
        {
            var parametercuentas = new SqlParameter {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas,
                Size = -1
            };
            if ((parametercuentas.Value == null))
            {
                parametercuentas.Value = DBNull.Value;
            }
            var parameterdocumentos = new SqlParameter {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = documentos,
                Size = -1
            };
            if ((parameterdocumentos.Value == null))
            {
                parameterdocumentos.Value = DBNull.Value;
            }
            var parameterareadatosID = new SqlParameter {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if ((parameterareadatosID.Value == null))
            {
                parameterareadatosID.Value = DBNull.Value;
            }
            var parameterempresaID = new SqlParameter {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if ((parameterempresaID.Value == null))
            {
                parameterempresaID.Value = DBNull.Value;
            }
            // The EXEC text has the same placeholder order as the synchronous version but no
            // @procResult assignment.
            return await this.Set<SaldoDocumento_Result>().FromSqlRaw("EXEC [dbo].[spSaldoDocumento] @cuentas, @documentos, @areadatosID, @empresaID", parametercuentas, parameterdocumentos, parameterareadatosID, parameterempresaID).ToListAsync();
        }
        /// <summary>
        /// Este SP retorna el saldo de los empleados.
        /// 
        /// </summary>
        public List<SaldoprestacionsocialList_Result> GetSaldoprestacionsocialList(string contratos, DateTime? perini, DateTime? perfin)
        {
            // Delegates to the out overload and drops spSaldoprestacionsocialList's RETURN status.
            Int32 procResult;
            return this.GetSaldoprestacionsocialList(contratos, perini, perfin, out procResult);
        }
        /// <summary>
        /// Este SP retorna el saldo de los empleados.
        /// 
        /// </summary>
        public List<SaldoprestacionsocialList_Result> GetSaldoprestacionsocialList(string contratos, DateTime? perini, DateTime? perfin, out Int32 procResult)
        {
            // Unlike the other string parameters in this file, Contratos has a fixed Size of 300
            // instead of -1. SqlClient sends at most Size characters of a string value, so longer
            // input is cut to 300 characters.
            var parametercontratos = new SqlParameter {
                ParameterName = "@Contratos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = contratos,
                Size = 300
            };
            if ((parametercontratos.Value == null))
            {
                parametercontratos.Value = DBNull.Value;
            }
            // A null Perini or Perfin reaches the procedure as NULL. Without this it would arrive
            // as 0001-01-01, the value GetValueOrDefault gives for a missing date.
            var parameterperini = new SqlParameter {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault()
            };
            if ((!perini.HasValue))
            {
                parameterperini.Value = DBNull.Value;
            }
            var parameterperfin = new SqlParameter {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault()
            };
            if ((!perfin.HasValue))
            {
                parameterperfin.Value = DBNull.Value;
            }
            var parameterprocResult = new SqlParameter {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
            // The three placeholders follow the procedure's positional order of Contratos, Perini
            // and Perfin.
            var _result = 
                this.Set<SaldoprestacionsocialList_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spSaldoprestacionsocialList] @Contratos, @Perini, @Perfin", parametercontratos, parameterperini, parameterperfin, parameterprocResult).ToList();
            // This is read after the reader closes, for the same reason as in the other out
            // overloads.
            procResult = ((Int32)(parameterprocResult.Value));
            return _result;
        }
        
        
        public async Task<List<SaldoprestacionsocialList_Result>> GetSaldoprestacionsocialListAsync(string contratos, DateTime? perini, DateTime? perfin)
        {
            // Size 300 applies here too, so the async path truncates Contratos in the same way as
            // the synchronous one.
            var parametercontratos = new SqlParameter {
                ParameterName = "@Contratos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = contratos,
                Size = 300
            };
            if ((parametercontratos.Value == null))
            {
                parametercontratos.Value = DBNull.Value;
            }
            var parameterperini = new SqlParameter {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault()
            };
            if ((!perini.HasValue))
            {
                parameterperini.Value = DBNull.Value;
            }
            var parameterperfin = new SqlParameter {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault()
            };
            if ((!perfin.HasValue))
            {
                parameterperfin.Value = DBNull.Value;
            }
            // The rows are loaded asynchronously, and the procedure's RETURN status is not
            // requested.
            return await this.Set<SaldoprestacionsocialList_Result>().FromSqlRaw("EXEC [dbo].[spSaldoprestacionsocialList] @Contratos, @Perini, @Perfin", parametercontratos, parameterperini, parameterperfin).ToListAsync();
        }
        /// <summary>
        /// Esta sp retorna el saldo de los puntos de los terceros que le ingrese,
        /// de la compañia que se le ingresa y, especificando el areadatosID del documento.
        /// en el que se calcican los puntos.
        /// </summary>
        public List<SaldoPuntos_Result> GetSaldoPuntos(string terceros, string areadatosID, string empresaID)
        {
            Int32 procResult;
            // Delegates to the out overload and discards spSaldoPuntos' RETURN status.
            return this.GetSaldoPuntos(terceros, areadatosID, empresaID, out procResult);
        }
        /// <summary>
        /// Esta sp retorna el saldo de los puntos de los terceros que le ingrese,
        /// de la compañia que se le ingresa y, especificando el areadatosID del documento.
        /// en el que se calcican los puntos.
        /// </summary>
        public List<SaldoPuntos_Result> GetSaldoPuntos(string terceros, string areadatosID, string empresaID, out Int32 procResult)
        {
            // terceros, areadatosID and empresaID are all sent as nvarchar(max). A null argument
            // becomes SQL NULL through the checks that follow.
            var parameterterceros = new SqlParameter {
                ParameterName = "@terceros",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceros,
                Size = -1
            };
            if ((parameterterceros.Value == null))
            {
                parameterterceros.Value = DBNull.Value;
            }
            var parameterareadatosID = new SqlParameter {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if ((parameterareadatosID.Value == null))
            {
                parameterareadatosID.Value = DBNull.Value;
            }
            var parameterempresaID = new SqlParameter {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if ((parameterempresaID.Value == null))
            {
                parameterempresaID.Value = DBNull.Value;
            }
            var parameterprocResult = new SqlParameter {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
            // The placeholders are passed by position as terceros, areadatosID, empresaID, so this
            // order must match spSaldoPuntos' declaration.
            var _result = 
                this.Set<SaldoPuntos_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spSaldoPuntos] @terceros, @areadatosID, @empresaID", parameterterceros, parameterareadatosID, parameterempresaID, parameterprocResult).ToList();
            // This is valid only after ToList has completed and the reader is closed.
            procResult = ((Int32)(parameterprocResult.Value));
            return _result;
        }
        
        
        public async Task<List<SaldoPuntos_Result>> GetSaldoPuntosAsync(string terceros, string areadatosID, string empresaID)
        {
            var parameterterceros = new SqlParameter {
                ParameterName = "@terceros",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceros,
                Size = -1
            };
            if ((parameterterceros.Value == null))
            {
                parameterterceros.Value = DBNull.Value;
            }
            var parameterareadatosID = new SqlParameter {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if ((parameterareadatosID.Value == null))
            {
                parameterareadatosID.Value = DBNull.Value;
            }
            var parameterempresaID = new SqlParameter {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if ((parameterempresaID.Value == null))
            {
                parameterempresaID.Value = DBNull.Value;
            }
            // Await this before reusing the same context for another command.
            return await this.Set<SaldoPuntos_Result>().FromSqlRaw("EXEC [dbo].[spSaldoPuntos] @terceros, @areadatosID, @empresaID", parameterterceros, parameterareadatosID, parameterempresaID).ToListAsync();
        }
        
        #region "Saldos CxCP (TRM)"
        
        /// <summary>
        /// Esta SP retorna los registros de los saldos de las cuentas Por pagar o cobrar de un
        /// periodo ingresado segun una seria de parametros
        /// 
        /// </summary>
        public List<SaldosCXCP_TRM_Result> GetSaldosCXCP_TRM(DateTime? perIniD, DateTime? perFinD, string cuentas, string terceros, string ccostos, int? cxcp, bool? vercarterasuc, string areadatosID, string empresaID)
        {
            Int32 procResult;
            // Delegates to the out overload with all nine filters unchanged and drops the RETURN
            // status.
            return this.GetSaldosCXCP_TRM(perIniD, perFinD, cuentas, terceros, ccostos, cxcp, vercarterasuc, areadatosID, empresaID, out procResult);
        }
        /// <summary>
        /// Esta SP retorna los registros de los saldos de las cuentas Por pagar o cobrar de un
        /// periodo ingresado segun una seria de parametros
        /// 
        /// </summary>
        public List<SaldosCXCP_TRM_Result> GetSaldosCXCP_TRM(DateTime? perIniD, DateTime? perFinD, string cuentas, string terceros, string ccostos, int? cxcp, bool? vercarterasuc, string areadatosID, string empresaID, out Int32 procResult)
        {
            // Both period bounds follow the null-to-NULL rule. A missing PerIniD or PerFinD
            // reaches spSaldosCXCP_TRM as NULL, not as 0001-01-01.
            var parameterperIniD = new SqlParameter {
                ParameterName = "@PerIniD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perIniD.GetValueOrDefault()
            };
            if ((!perIniD.HasValue))
            {
                parameterperIniD.Value = DBNull.Value;
            }
            var parameterperFinD = new SqlParameter {
                ParameterName = "@PerFinD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perFinD.GetValueOrDefault()
            };
            if ((!perFinD.HasValue))
            {
                parameterperFinD.Value = DBNull.Value;
            }
            // cuentas, terceros and ccostos are each sent as one whole nvarchar(max) string. A
            // null argument becomes SQL NULL through the checks that follow.
            var parametercuentas = new SqlParameter {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas,
                Size = -1
            };
            if ((parametercuentas.Value == null))
            {
                parametercuentas.Value = DBNull.Value;
            }
            var parameterterceros = new SqlParameter {
                ParameterName = "@terceros",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceros,
                Size = -1
            };
            if ((parameterterceros.Value == null))
            {
                parameterterceros.Value = DBNull.Value;
            }
            var parameterccostos = new SqlParameter {
                ParameterName = "@ccostos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ccostos,
                Size = -1
            };
            if ((parameterccostos.Value == null))
            {
                parameterccostos.Value = DBNull.Value;
            }
            // Precision 10 and Scale 0 match the int range, whose largest value, 2,147,483,647,
            // has 10 digits. For a null cxcp, GetValueOrDefault gives 0, so the HasValue check
            // below is what keeps "no value" apart from an actual 0.
            var parametercxcp = new SqlParameter {
                ParameterName = "@cxcp",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = cxcp.GetValueOrDefault(),
                Precision = 10,
                Scale = 0
            };
            if ((!cxcp.HasValue))
            {
                parametercxcp.Value = DBNull.Value;
            }
            // For a null vercarterasuc, GetValueOrDefault gives false. The override below sends
            // NULL instead, so the procedure can tell an absent flag from an explicit false.
            var parametervercarterasuc = new SqlParameter {
                ParameterName = "@vercarterasuc",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vercarterasuc.GetValueOrDefault()
            };
            if ((!vercarterasuc.HasValue))
            {
                parametervercarterasuc.Value = DBNull.Value;
            }
            var parameterareadatosID = new SqlParameter {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1
            };
            if ((parameterareadatosID.Value == null))
            {
                parameterareadatosID.Value = DBNull.Value;
            }
            var parameterempresaID = new SqlParameter {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1
            };
            if ((parameterempresaID.Value == null))
            {
                parameterempresaID.Value = DBNull.Value;
            }
            var parameterprocResult = new SqlParameter {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
            // The nine placeholders are passed positionally as PerIniD, PerFinD, cuentas,
            // terceros, ccostos, cxcp, vercarterasuc, areadatosID, empresaID. Inserting or
            // reordering a procedure parameter means editing this text in the same order.
            var _result = 
                this.Set<SaldosCXCP_TRM_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spSaldosCXCP_TRM] @PerIniD, @PerFinD, @cuentas, @terceros, @ccostos, @cxcp, @vercarterasuc, @areadatosID, @empresaID", parameterperIniD, parameterperFinD, parametercuentas, parameterterceros, parameterccostos, parametercxcp, parametervercarterasuc, parameterareadatosID, parameterempresaID, parameterprocResult).ToList();
            // The cast relies on ToList having closed the reader, because only then does the
            // output parameter hold the RETURN status.
            procResult = ((Int32)(parameterprocResult.Value));
            return _result;
        }
        #endregion
    }
}
