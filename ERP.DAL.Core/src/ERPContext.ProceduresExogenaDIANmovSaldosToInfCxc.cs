/*
 * Runs four SQL Server stored procedures through Entity Framework Core and returns their rows as
 * lists of result entities. Every method follows the same path: it turns each C# argument into a
 * typed SqlParameter, maps a null argument to DBNull, and passes the parameters to FromSqlRaw on
 * the entity set for that result type. The results are read with ToList or ToListAsync.
 * Synchronous methods that take an out argument also bind an output parameter that captures the
 * procedure's integer return code, and they read it only after every row has been consumed. The
 * overloads without out call those methods and discard the code, while the async methods neither
 * bind nor return it.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        /// Runs spExogenaDIANmovSaldos with fourteen filters and awaits the full result list. The
        /// procedure's return code is not captured here. Nullable value arguments become SQL NULL
        /// when empty. String arguments become SQL NULL only when they are null, so an empty string
        /// still reaches the procedure as an empty string.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ERP.Entities.Results.ExogenaDIANmovSaldos_Result>> GetExogenaDIANmovSaldosAsync(System.DateTime? perini, System.DateTime? perfin, string tipodocs, string documentos, string cuentas, bool? noDian, string nitDIAN, bool? excluirTipoDocs, bool? excluirDocumentos, decimal? cuantiasMenores, string formato, string terceroID, bool? resumenCuentas, string empresaID)
        {
            // SqlDbType.Date sends only the calendar day, so any time of day in the argument is
            // dropped. GetValueOrDefault only supplies a placeholder here, and the check below
            // replaces it when no date was given.
            var parameterperini = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            // Without this step, a missing date would reach the procedure as the type's default
            // value instead of NULL, and the procedure could not tell "no start date" from a real
            // one.
            if (!perini.HasValue)
            {
                parameterperini.Value = System.DBNull.Value;
            }
            var parameterperfin = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                parameterperfin.Value = System.DBNull.Value;
            }
            // Size -1 binds the value as nvarchar(max), so lists of any length pass without
            // truncation. The procedure receives the text as one string and does its own parsing.
            var parametertipodocs = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@tipodocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipodocs,
                Size = -1,
            };
            // A null SqlParameter.Value is not sent as SQL NULL, so null strings are mapped to
            // DBNull explicitly. An empty string is left as is, which keeps "no filter given"
            // (NULL) distinct from an empty filter.
            if (parametertipodocs.Value == null)
            {
                parametertipodocs.Value = System.DBNull.Value;
            }
            var parameterdocumentos = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = documentos,
                Size = -1,
            };
            if (parameterdocumentos.Value == null)
            {
                parameterdocumentos.Value = System.DBNull.Value;
            }
            var parametercuentas = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas,
                Size = -1,
            };
            if (parametercuentas.Value == null)
            {
                parametercuentas.Value = System.DBNull.Value;
            }
            // Bit parameters carry three states to the procedure: true as 1, false as 0 and a
            // missing argument as NULL. Callers must pass null rather than false when they mean
            // "not specified".
            var parameterNoDian = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@NoDian",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = noDian.GetValueOrDefault(),
            };
            if (!noDian.HasValue)
            {
                parameterNoDian.Value = System.DBNull.Value;
            }
            // This string parameter has a fixed Size of 12, unlike the nvarchar(max) lists. Values
            // longer than 12 characters are cut to that length by SqlClient before they reach the
            // procedure.
            var parameternitDIAN = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@NitDIAN",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = nitDIAN,
                Size = 12,
            };
            if (parameternitDIAN.Value == null)
            {
                parameternitDIAN.Value = System.DBNull.Value;
            }
            var parameterexcluirTipoDocs = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ExcluirTipoDocs",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = excluirTipoDocs.GetValueOrDefault(),
            };
            if (!excluirTipoDocs.HasValue)
            {
                parameterexcluirTipoDocs.Value = System.DBNull.Value;
            }
            var parameterexcluirDocumentos = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ExcluirDocumentos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = excluirDocumentos.GetValueOrDefault(),
            };
            if (!excluirDocumentos.HasValue)
            {
                parameterexcluirDocumentos.Value = System.DBNull.Value;
            }
            // Precision 15 with Scale 2 sends the amount as decimal(15,2), which leaves room for
            // 13 digits before the decimal point and 2 after it.
            var parametercuantiasMenores = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@CuantiasMenores",
                SqlDbType = System.Data.SqlDbType.Decimal,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuantiasMenores.GetValueOrDefault(),
                Precision = 15,
                Scale = 2,
            };
            if (!cuantiasMenores.HasValue)
            {
                parametercuantiasMenores.Value = System.DBNull.Value;
            }
            // Size 4 limits this value to four characters. For example, a six-character code would
            // reach the procedure as only its first four characters.
            var parameterformato = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Formato",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = formato,
                Size = 4,
            };
            if (parameterformato.Value == null)
            {
                parameterformato.Value = System.DBNull.Value;
            }
            // Like the NIT parameter, this one is capped at 12 characters, so longer identifiers
            // are shortened when sent.
            var parameterterceroID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceroID,
                Size = 12,
            };
            if (parameterterceroID.Value == null)
            {
                parameterterceroID.Value = System.DBNull.Value;
            }
            // A null argument sends NULL, so whatever default the procedure uses for this flag
            // applies, rather than an explicit false.
            var parameterresumenCuentas = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ResumenCuentas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = resumenCuentas.GetValueOrDefault(),
            };
            if (!resumenCuentas.HasValue)
            {
                parameterresumenCuentas.Value = System.DBNull.Value;
            }
            // The company filter is nvarchar(max) like the other lists, and it becomes NULL only
            // when the argument is null.
            var parameterempresaID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (parameterempresaID.Value == null)
            {
                parameterempresaID.Value = System.DBNull.Value;
            }
            // The placeholders in the EXEC text bind by name to the SqlParameter objects, but the
            // EXEC passes them to the procedure by position. Their order in this string must
            // therefore match the procedure's declared parameter order. Set<T>() requires
            // ExogenaDIANmovSaldos_Result to be part of the context's model, and the columns
            // returned must map to its properties.
            var result = await this.Set<ERP.Entities.Results.ExogenaDIANmovSaldos_Result>().FromSqlRaw("EXEC [dbo].[spExogenaDIANmovSaldos] @Perini, @Perfin, @tipodocs, @documentos, @cuentas, @NoDian, @NitDIAN, @ExcluirTipoDocs, @ExcluirDocumentos, @CuantiasMenores, @Formato, @terceroID, @ResumenCuentas, @empresaID", parameterperini, parameterperfin, parametertipodocs, parameterdocumentos, parametercuentas, parameterNoDian, parameternitDIAN, parameterexcluirTipoDocs, parameterexcluirDocumentos, parametercuantiasMenores, parameterformato, parameterterceroID, parameterresumenCuentas, parameterempresaID).ToListAsync();
            return result;
        }
        /// <summary>
        /// Convenience overload for callers that do not need the procedure's return code. It
        /// forwards every argument and throws the out value away.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.ExtractoBodega_Result> GetExtractoBodega(System.DateTime? perini, System.DateTime? perfin, string bodegaid, string areadatosID, string empresaID)
        {
            // Receives the return code from the full overload and is otherwise unused.
            int procResult;
            return GetExtractoBodega(perini, perfin, bodegaid, areadatosID, empresaID, out procResult);
        }
        /// <summary>
        /// Runs spExtractoBodega for a date range, a warehouse filter, a data-area filter and a
        /// company. It returns the rows, and it returns the procedure's RETURN value through
        /// procResult.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.ExtractoBodega_Result> GetExtractoBodega(System.DateTime? perini, System.DateTime? perfin, string bodegaid, string areadatosID, string empresaID, out int procResult)
        {
            var parameterperini = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                parameterperini.Value = System.DBNull.Value;
            }
            var parameterperfin = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                parameterperfin.Value = System.DBNull.Value;
            }
            var parameterbodegaid = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@bodegaid",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaid,
                Size = -1,
            };
            if (parameterbodegaid.Value == null)
            {
                parameterbodegaid.Value = System.DBNull.Value;
            }
            var parameterareadatosID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            };
            if (parameterareadatosID.Value == null)
            {
                parameterareadatosID.Value = System.DBNull.Value;
            }
            var parameterempresaID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (parameterempresaID.Value == null)
            {
                parameterempresaID.Value = System.DBNull.Value;
            }
            // This output parameter carries no value in. It is filled by the "EXEC @procResult ="
            // form in the SQL below, which stores the procedure's RETURN value in it.
            var parameterprocResult = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
            // ToList runs the procedure and reads every row, which closes the data reader.
            // SqlClient populates output and return values only once the reader is closed, so the
            // rows must be fully materialised before the next line reads the code.
            var result = this.Set<ERP.Entities.Results.ExtractoBodega_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spExtractoBodega] @Perini, @Perfin, @bodegaid, @areadatosID, @empresaID", parameterperini, parameterperfin, parameterbodegaid, parameterareadatosID, parameterempresaID, parameterprocResult).ToList();
            // The cast assumes the output parameter now holds an int, which is true only after the
            // query above has been executed and fully enumerated.
            procResult = (int)parameterprocResult.Value;
            return result;
        }
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ERP.Entities.Results.ExtractoBodega_Result>> GetExtractoBodegaAsync(System.DateTime? perini, System.DateTime? perfin, string bodegaid, string areadatosID, string empresaID)
        {
            var parameterperini = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                parameterperini.Value = System.DBNull.Value;
            }
            var parameterperfin = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                parameterperfin.Value = System.DBNull.Value;
            }
            var parameterbodegaid = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@bodegaid",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaid,
                Size = -1,
            };
            if (parameterbodegaid.Value == null)
            {
                parameterbodegaid.Value = System.DBNull.Value;
            }
            var parameterareadatosID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            };
            if (parameterareadatosID.Value == null)
            {
                parameterareadatosID.Value = System.DBNull.Value;
            }
            var parameterempresaID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (parameterempresaID.Value == null)
            {
                parameterempresaID.Value = System.DBNull.Value;
            }
            // Awaiting ToListAsync runs the procedure and buffers every row before the list is
            // returned to the caller.
            var result = await this.Set<ERP.Entities.Results.ExtractoBodega_Result>().FromSqlRaw("EXEC [dbo].[spExtractoBodega] @Perini, @Perfin, @bodegaid, @areadatosID, @empresaID", parameterperini, parameterperfin, parameterbodegaid, parameterareadatosID, parameterempresaID).ToListAsync();
            return result;
        }
        /// <summary>
        /// Overload without out that runs spFlujodoc for one document and discards the return code.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.Flujodoc_Result> GetFlujodoc(int? docID)
        {
            int procResult;
            return GetFlujodoc(docID, out procResult);
        }
        /// <summary>
        /// Runs spFlujodoc for a single document id and returns both its rows and its RETURN value.
        /// A null docID is sent as SQL NULL, so how that case is handled is up to the procedure.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.Flujodoc_Result> GetFlujodoc(int? docID, out int procResult)
        {
            // Precision 10 and Scale 0 describe the int's range, since a 32-bit int has at most 10
            // digits. The parameter type is still Int.
            var parameterdocID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@docID",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = docID.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!docID.HasValue)
            {
                parameterdocID.Value = System.DBNull.Value;
            }
            // Receives the procedure's return status through the "EXEC @procResult =" assignment
            // in the query text.
            var parameterprocResult = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
            // Passing parameterprocResult along with the input parameter is required, because the
            // query text refers to @procResult and the statement would fail without a parameter of
            // that name.
            var result = this.Set<ERP.Entities.Results.Flujodoc_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spFlujodoc] @docID", parameterdocID, parameterprocResult).ToList();
            // This is read only after ToList has finished, because the return value is not
            // available while rows are still being read.
            procResult = (int)parameterprocResult.Value;
            return result;
        }
        /// <summary>
        /// Async variant of the document-flow query, which returns only the rows and has no
        /// return-code capture.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ERP.Entities.Results.Flujodoc_Result>> GetFlujodocAsync(int? docID)
        {
            var parameterdocID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@docID",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = docID.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!docID.HasValue)
            {
                parameterdocID.Value = System.DBNull.Value;
            }
            // Only @docID is bound here, which matches the EXEC text without the "@procResult ="
            // prefix.
            var result = await this.Set<ERP.Entities.Results.Flujodoc_Result>().FromSqlRaw("EXEC [dbo].[spFlujodoc] @docID", parameterdocID).ToListAsync();
            return result;
        }
        /// <summary>
        /// Overload without out for the receivables report. It forwards all nineteen filters and
        /// discards the return code.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.InfCxc_Result> GetInfCxc(System.DateTime? perini, System.DateTime? perfin, string cuentas, string terceros, string ccostos, string ciudades, string documentos, string tipolike, int? dias, bool? vercarterasuc, bool? vencidas, bool? novencidas, bool? vercuota, string areadatosID, string empresaID, int? diasp, int? diash, System.DateTime? fVenci1D, System.DateTime? fVenci2D)
        {
            int procResult;
            return GetInfCxc(perini, perfin, cuentas, terceros, ccostos, ciudades, documentos, tipolike, dias, vercarterasuc, vencidas, novencidas, vercuota, areadatosID, empresaID, diasp, diash, fVenci1D, fVenci2D, out procResult);
        }
        /// <summary>
        /// Runs spInfCxc with date ranges, string filter lists, day counts, flags and due-date
        /// bounds. It returns the rows and the procedure's RETURN value.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.InfCxc_Result> GetInfCxc(System.DateTime? perini, System.DateTime? perfin, string cuentas, string terceros, string ccostos, string ciudades, string documentos, string tipolike, int? dias, bool? vercarterasuc, bool? vencidas, bool? novencidas, bool? vercuota, string areadatosID, string empresaID, int? diasp, int? diash, System.DateTime? fVenci1D, System.DateTime? fVenci2D, out int procResult)
        {
            // As in the other methods, each date is sent as a date only and replaced with NULL
            // when the argument has no value.
            var parameterperini = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                parameterperini.Value = System.DBNull.Value;
            }
            var parameterperfin = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                parameterperfin.Value = System.DBNull.Value;
            }
            // The five list filters that follow (accounts, third parties, cost centres, cities and
            // documents) are all sent as nvarchar(max), and each becomes NULL only when its
            // argument is null.
            var parametercuentas = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas,
                Size = -1,
            };
            if (parametercuentas.Value == null)
            {
                parametercuentas.Value = System.DBNull.Value;
            }
            var parameterterceros = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@terceros",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceros,
                Size = -1,
            };
            if (parameterterceros.Value == null)
            {
                parameterterceros.Value = System.DBNull.Value;
            }
            var parameterccostos = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ccostos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ccostos,
                Size = -1,
            };
            if (parameterccostos.Value == null)
            {
                parameterccostos.Value = System.DBNull.Value;
            }
            var parameterciudades = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ciudades",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ciudades,
                Size = -1,
            };
            if (parameterciudades.Value == null)
            {
                parameterciudades.Value = System.DBNull.Value;
            }
            var parameterdocumentos = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = documentos,
                Size = -1,
            };
            if (parameterdocumentos.Value == null)
            {
                parameterdocumentos.Value = System.DBNull.Value;
            }
            var parametertipolike = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@tipolike",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipolike,
                Size = -1,
            };
            if (parametertipolike.Value == null)
            {
                parametertipolike.Value = System.DBNull.Value;
            }
            // A null day count sends NULL rather than 0. Passing 0 explicitly therefore gives the
            // procedure a real zero, which it can treat differently from "not given".
            var parameterdias = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@dias",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = dias.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!dias.HasValue)
            {
                parameterdias.Value = System.DBNull.Value;
            }
            // The four flags below are three-state like the other bit parameters: true sends 1,
            // false sends 0 and null sends NULL.
            var parametervercarterasuc = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@vercarterasuc",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vercarterasuc.GetValueOrDefault(),
            };
            if (!vercarterasuc.HasValue)
            {
                parametervercarterasuc.Value = System.DBNull.Value;
            }
            var parametervencidas = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@vencidas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vencidas.GetValueOrDefault(),
            };
            if (!vencidas.HasValue)
            {
                parametervencidas.Value = System.DBNull.Value;
            }
            var parameternovencidas = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@novencidas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = novencidas.GetValueOrDefault(),
            };
            if (!novencidas.HasValue)
            {
                parameternovencidas.Value = System.DBNull.Value;
            }
            var parametervercuota = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@vercuota",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vercuota.GetValueOrDefault(),
            };
            if (!vercuota.HasValue)
            {
                parametervercuota.Value = System.DBNull.Value;
            }
            var parameterareadatosID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            };
            if (parameterareadatosID.Value == null)
            {
                parameterareadatosID.Value = System.DBNull.Value;
            }
            var parameterempresaID = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (parameterempresaID.Value == null)
            {
                parameterempresaID.Value = System.DBNull.Value;
            }
            // These two day counts follow the same rule as @dias: null becomes SQL NULL and any
            // other int is sent unchanged.
            var parameterdiasp = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@diasp",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diasp.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!diasp.HasValue)
            {
                parameterdiasp.Value = System.DBNull.Value;
            }
            var parameterdiash = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@diash",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diash.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!diash.HasValue)
            {
                parameterdiash.Value = System.DBNull.Value;
            }
            // The two due-date bounds are sent as dates only, and each becomes NULL independently,
            // so either end of the range can be left open.
            var parameterFVenci1D = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@FVenci1D",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fVenci1D.GetValueOrDefault(),
            };
            if (!fVenci1D.HasValue)
            {
                parameterFVenci1D.Value = System.DBNull.Value;
            }
            var parameterFVenci2D = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@FVenci2D",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fVenci2D.GetValueOrDefault(),
            };
            if (!fVenci2D.HasValue)
            {
                parameterFVenci2D.Value = System.DBNull.Value;
            }
            // Output-only parameter that receives the RETURN value of spInfCxc through the
            // assignment at the start of the EXEC text.
            var parameterprocResult = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
            // All nineteen inputs appear in the EXEC text in the order the procedure declares
            // them, with @procResult bound through the assignment prefix. Adding or reordering a
            // procedure parameter requires changing both this string and the argument list.
            var result = this.Set<ERP.Entities.Results.InfCxc_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spInfCxc] @Perini, @Perfin, @cuentas, @terceros, @ccostos, @ciudades, @documentos, @tipolike, @dias, @vercarterasuc, @vencidas, @novencidas, @vercuota, @areadatosID, @empresaID, @diasp, @diash, @FVenci1D, @FVenci2D", parameterperini, parameterperfin, parametercuentas, parameterterceros, parameterccostos, parameterciudades, parameterdocumentos, parametertipolike, parameterdias, parametervercarterasuc, parametervencidas, parameternovencidas, parametervercuota, parameterareadatosID, parameterempresaID, parameterdiasp, parameterdiash, parameterFVenci1D, parameterFVenci2D, parameterprocResult).ToList();
            // This is safe to read only because ToList above has consumed every row and closed the
            // reader, which is when SqlClient fills in the return value.
            procResult = (int)parameterprocResult.Value;
            return result;
        }
    }
}
