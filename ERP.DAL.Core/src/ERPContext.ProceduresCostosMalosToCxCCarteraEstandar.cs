/*
 * Runs SQL Server stored procedures through Entity Framework Core and returns each result set as a
 * list of result rows. Each method builds one SqlParameter per argument, turning a missing value
 * into SQL NULL, and then runs an EXEC statement through FromSqlRaw on the matching result set.
 * Most procedures come in three forms. The async form ignores the procedure's return status. The
 * synchronous form with an out parameter captures that status through an output parameter. The
 * plain synchronous form calls the out form and discards the status. The result types must be
 * mapped in the context's model, because Set<T>() resolves them there.
 */
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using ERP.Entities;
using ERP.Entities.Results;
using Fennetix.Common.Core.Extensions;
using Microsoft.Data.SqlClient;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        /// Calls spCostosMalos with a date, a decimal percentage and three unlimited-length text
        /// arguments, and returns the rows asynchronously. The procedure's return status is not
        /// captured here.
        /// </summary>
        public async Task<List<CostosMalos_Result>> GetCostosMalosAsync(DateTime? fecha, decimal? porcentaje, string clasedocs, string areadatosID, string empresaID)
        {
            // GetValueOrDefault fills Value even when fecha is null, so the DBNull check that
            // follows is what actually decides whether NULL is sent.
            SqlParameter parFecha = new SqlParameter
            {
                ParameterName = "@Fecha",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = fecha.GetValueOrDefault(),
            };
            // Without this step a missing date would travel as 0001-01-01, which SqlDbType.Date
            // can hold, instead of SQL NULL.
            if (!fecha.HasValue)
            {
                parFecha.Value = DBNull.Value;
            }
            // The percentage is described as decimal(15,2), so a value such as 12.5 reaches the
            // procedure as a decimal with two places of scale.
            SqlParameter parPorcentaje = new SqlParameter
            {
                ParameterName = "@Porcentaje",
                SqlDbType = SqlDbType.Decimal,
                Direction = ParameterDirection.Input,
                Value = porcentaje.GetValueOrDefault(),
                Precision = 15,
                Scale = 2,
            };
            // A missing percentage would otherwise be sent as 0 because of GetValueOrDefault. The
            // procedure could not tell 0 apart from "not given".
            if (!porcentaje.HasValue)
            {
                parPorcentaje.Value = DBNull.Value;
            }
            // Size -1 declares the parameter as nvarchar(max), so clasedocs is sent whole
            // regardless of its length.
            SqlParameter parclasedocs = new SqlParameter
            {
                ParameterName = "@clasedocs",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = clasedocs,
                Size = -1,
            };
            // A SqlParameter whose Value is null is not sent at all, and the procedure would
            // report the argument as missing. DBNull.Value sends an explicit SQL NULL instead. An
            // empty string is not null and is passed through as an empty string.
            if (parclasedocs.Value == null)
            {
                parclasedocs.Value = DBNull.Value;
            }
            SqlParameter parareadatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            };
            if (parareadatosID.Value == null)
            {
                parareadatosID.Value = DBNull.Value;
            }
            SqlParameter parempresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (parempresaID.Value == null)
            {
                parempresaID.Value = DBNull.Value;
            }
            // The EXEC lists the parameters positionally, so this order must match the procedure's
            // declared parameter order. The SqlParameter objects themselves are bound by name.
            string sqlQuery = "EXEC [dbo].[spCostosMalos] @Fecha, @Porcentaje, @clasedocs, @areadatosID, @empresaID";

            // ToListAsync executes the raw EXEC and materializes every row. Nothing is composed on
            // top of the query, because a stored procedure call cannot be extended with further
            // query operators.
            return await this.Set<CostosMalos_Result>().FromSqlRaw(sqlQuery,
            parFecha, parPorcentaje, parclasedocs, parareadatosID, parempresaID).ToListAsync();
        }

        /// <summary>
        /// Asynchronously searches through spCRMFaqs by search word, FAQ id, included and excluded
        /// states and tags. It returns the rows without the procedure's return status.
        /// </summary>
        public async Task<List<CRMFaqs_Result>> GetCRMFaqsAsync(string palabrabusc, int? faqID, string vistaEstado, string vistaEstadoExclu, string tagsdefc)
        {
            // The search word is sent as nvarchar with Size 100. A longer string is cut to its
            // first 100 characters when sent, so a 150-character term reaches the procedure as 100
            // characters.
            SqlParameter parpalabrabusc = new SqlParameter
            {
                ParameterName = "@palabrabusc",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = palabrabusc,
                Size = 100,
            };
            if (parpalabrabusc.Value == null)
            {
                parpalabrabusc.Value = DBNull.Value;
            }
            // Precision and Scale describe a plain integer. A null faqID becomes SQL NULL through
            // the check below, not 0.
            SqlParameter parfaqID = new SqlParameter
            {
                ParameterName = "@faqID",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = faqID.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!faqID.HasValue)
            {
                parfaqID.Value = DBNull.Value;
            }
            // Size 40 limits the state filter as sent. The excluded-state filter below uses the
            // same limit.
            SqlParameter parvistaEstado = new SqlParameter
            {
                ParameterName = "@vistaEstado",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = vistaEstado,
                Size = 40,
            };
            if (parvistaEstado.Value == null)
            {
                parvistaEstado.Value = DBNull.Value;
            }
            SqlParameter parvistaEstadoExclu = new SqlParameter
            {
                ParameterName = "@vistaEstadoExclu",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = vistaEstadoExclu,
                Size = 40,
            };
            if (parvistaEstadoExclu.Value == null)
            {
                parvistaEstadoExclu.Value = DBNull.Value;
            }
            // The tag filter allows up to 400 characters, four times the length allowed for the
            // search word.
            SqlParameter partagsdefc = new SqlParameter
            {
                ParameterName = "@tagsdefc",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = tagsdefc,
                Size = 400,
            };
            if (partagsdefc.Value == null)
            {
                partagsdefc.Value = DBNull.Value;
            }
            // No output parameter appears here, so whatever status value spCRMFaqs returns is
            // dropped by this async form.
            string sqlQuery = "EXEC [dbo].[spCRMFaqs] @palabrabusc, @faqID, @vistaEstado, @vistaEstadoExclu, @tagsdefc";

            return await this.Set<CRMFaqs_Result>().FromSqlRaw(sqlQuery,
            parpalabrabusc, parfaqID, parvistaEstado, parvistaEstadoExclu, partagsdefc).ToListAsync();
        }

        /// <summary>
        /// Convenience overload for callers that do not need the return status. It delegates to the
        /// out overload and throws the status away.
        /// </summary>
        public List<CRMFaqs_Result> GetCRMFaqs(string palabrabusc, int? faqID, string vistaEstado, string vistaEstadoExclu, string tagsdefc)
        {
            int procResult;
            return GetCRMFaqs(palabrabusc, faqID, vistaEstado, vistaEstadoExclu, tagsdefc, out procResult);
        }

        /// <summary>
        /// Synchronous version of the FAQ search that also reports the procedure's integer return
        /// status through procResult. The input parameters are built exactly as in the async form.
        /// </summary>
        public List<CRMFaqs_Result> GetCRMFaqs(string palabrabusc, int? faqID, string vistaEstado, string vistaEstadoExclu, string tagsdefc, out int procResult)
        {
            SqlParameter parpalabrabusc = new SqlParameter
            {
                ParameterName = "@palabrabusc",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = palabrabusc,
                Size = 100,
            };
            if (parpalabrabusc.Value == null)
            {
                parpalabrabusc.Value = DBNull.Value;
            }
            SqlParameter parfaqID = new SqlParameter
            {
                ParameterName = "@faqID",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = faqID.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!faqID.HasValue)
            {
                parfaqID.Value = DBNull.Value;
            }
            SqlParameter parvistaEstado = new SqlParameter
            {
                ParameterName = "@vistaEstado",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = vistaEstado,
                Size = 40,
            };
            if (parvistaEstado.Value == null)
            {
                parvistaEstado.Value = DBNull.Value;
            }
            SqlParameter parvistaEstadoExclu = new SqlParameter
            {
                ParameterName = "@vistaEstadoExclu",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = vistaEstadoExclu,
                Size = 40,
            };
            if (parvistaEstadoExclu.Value == null)
            {
                parvistaEstadoExclu.Value = DBNull.Value;
            }
            SqlParameter partagsdefc = new SqlParameter
            {
                ParameterName = "@tagsdefc",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = tagsdefc,
                Size = 400,
            };
            if (partagsdefc.Value == null)
            {
                partagsdefc.Value = DBNull.Value;
            }
            // Output parameter that receives the procedure's return value. It has no Value until
            // the command has run.
            SqlParameter parprocResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Output,
            };
            // The "EXEC @procResult = ..." form assigns the procedure's RETURN value to
            // @procResult, and the input parameters still follow positionally.
            string sqlQuery = "EXEC @procResult = [dbo].[spCRMFaqs] @palabrabusc, @faqID, @vistaEstado, @vistaEstadoExclu, @tagsdefc";

            // ToList runs the command and reads every row before the output parameter is
            // inspected.
            var result = this.Set<CRMFaqs_Result>().FromSqlRaw(sqlQuery,
            parpalabrabusc, parfaqID, parvistaEstado, parvistaEstadoExclu, partagsdefc, parprocResult).ToList();
            // The output value is read only after all rows have been consumed, because SQL Server
            // returns output parameters after the result set. Reading it before ToList would find
            // no value.
            procResult = (int)parprocResult.Value;
            return result;
        }

        /// <summary>
        /// Asynchronously lists incidents from spCRMIncidencias, filtered by incident id, client
        /// id, included and excluded states, tags and search word. It returns the rows without the
        /// return status.
        /// </summary>
        public async Task<List<CRMIncidencias_Result>> GetCRMIncidenciasAsync(int? incidenciaID, int? clienteID, string vistaEstado, string vistaEstadoExclu, string tagsdefc, string palabrabusc)
        {
            // A null incident id is sent as SQL NULL rather than 0, because the HasValue check
            // below overrides the GetValueOrDefault result.
            SqlParameter parincidenciaID = new SqlParameter
            {
                ParameterName = "@incidenciaID",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = incidenciaID.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!incidenciaID.HasValue)
            {
                parincidenciaID.Value = DBNull.Value;
            }
            // The client id follows the same rule, so a caller can leave it null to send SQL NULL
            // instead of 0.
            SqlParameter parclienteID = new SqlParameter
            {
                ParameterName = "@clienteID",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = clienteID.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!clienteID.HasValue)
            {
                parclienteID.Value = DBNull.Value;
            }
            SqlParameter parvistaEstado = new SqlParameter
            {
                ParameterName = "@vistaEstado",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = vistaEstado,
                Size = 40,
            };
            if (parvistaEstado.Value == null)
            {
                parvistaEstado.Value = DBNull.Value;
            }
            SqlParameter parvistaEstadoExclu = new SqlParameter
            {
                ParameterName = "@vistaEstadoExclu",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = vistaEstadoExclu,
                Size = 40,
            };
            if (parvistaEstadoExclu.Value == null)
            {
                parvistaEstadoExclu.Value = DBNull.Value;
            }
            SqlParameter partagsdefc = new SqlParameter
            {
                ParameterName = "@tagsdefc",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = tagsdefc,
                Size = 400,
            };
            if (partagsdefc.Value == null)
            {
                partagsdefc.Value = DBNull.Value;
            }
            // In this procedure the search word is the last argument, unlike in spCRMFaqs where it
            // comes first. The EXEC text below follows this order.
            SqlParameter parpalabrabusc = new SqlParameter
            {
                ParameterName = "@palabrabusc",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = palabrabusc,
                Size = 100,
            };
            if (parpalabrabusc.Value == null)
            {
                parpalabrabusc.Value = DBNull.Value;
            }
            // The six parameters appear in the order spCRMIncidencias declares them. Reordering
            // this text would pass values to the wrong arguments, since EXEC binds them by
            // position.
            string sqlQuery = "EXEC [dbo].[spCRMIncidencias] @incidenciaID, @clienteID, @vistaEstado, @vistaEstadoExclu, @tagsdefc, @palabrabusc";

            return await this.Set<CRMIncidencias_Result>().FromSqlRaw(sqlQuery,
            parincidenciaID, parclienteID, parvistaEstado, parvistaEstadoExclu, partagsdefc, parpalabrabusc).ToListAsync();
        }

        /// <summary>
        /// Drops the return status by calling the out overload with a local variable that is then
        /// ignored.
        /// </summary>
        public List<CRMIncidencias_Result> GetCRMIncidencias(int? incidenciaID, int? clienteID, string vistaEstado, string vistaEstadoExclu, string tagsdefc, string palabrabusc)
        {
            int procResult;
            return GetCRMIncidencias(incidenciaID, clienteID, vistaEstado, vistaEstadoExclu, tagsdefc, palabrabusc, out procResult);
        }

        /// <summary>
        /// Synchronous incident query that also returns the procedure's RETURN value through
        /// procResult. It builds the same six inputs as the async form plus one output parameter.
        /// </summary>
        public List<CRMIncidencias_Result> GetCRMIncidencias(int? incidenciaID, int? clienteID, string vistaEstado, string vistaEstadoExclu, string tagsdefc, string palabrabusc, out int procResult)
        {
            SqlParameter parincidenciaID = new SqlParameter
            {
                ParameterName = "@incidenciaID",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = incidenciaID.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!incidenciaID.HasValue)
            {
                parincidenciaID.Value = DBNull.Value;
            }
            SqlParameter parclienteID = new SqlParameter
            {
                ParameterName = "@clienteID",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = clienteID.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!clienteID.HasValue)
            {
                parclienteID.Value = DBNull.Value;
            }
            SqlParameter parvistaEstado = new SqlParameter
            {
                ParameterName = "@vistaEstado",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = vistaEstado,
                Size = 40,
            };
            if (parvistaEstado.Value == null)
            {
                parvistaEstado.Value = DBNull.Value;
            }
            SqlParameter parvistaEstadoExclu = new SqlParameter
            {
                ParameterName = "@vistaEstadoExclu",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = vistaEstadoExclu,
                Size = 40,
            };
            if (parvistaEstadoExclu.Value == null)
            {
                parvistaEstadoExclu.Value = DBNull.Value;
            }
            SqlParameter partagsdefc = new SqlParameter
            {
                ParameterName = "@tagsdefc",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = tagsdefc,
                Size = 400,
            };
            if (partagsdefc.Value == null)
            {
                partagsdefc.Value = DBNull.Value;
            }
            SqlParameter parpalabrabusc = new SqlParameter
            {
                ParameterName = "@palabrabusc",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = palabrabusc,
                Size = 100,
            };
            if (parpalabrabusc.Value == null)
            {
                parpalabrabusc.Value = DBNull.Value;
            }
            // Receives the return status of spCRMIncidencias once all rows have been read.
            SqlParameter parprocResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Output,
            };
            // Assigns the RETURN value to @procResult, followed by the six positional inputs.
            string sqlQuery = "EXEC @procResult = [dbo].[spCRMIncidencias] @incidenciaID, @clienteID, @vistaEstado, @vistaEstadoExclu, @tagsdefc, @palabrabusc";

            var result = this.Set<CRMIncidencias_Result>().FromSqlRaw(sqlQuery,
            parincidenciaID, parclienteID, parvistaEstado, parvistaEstadoExclu, partagsdefc, parpalabrabusc, parprocResult).ToList();
            // Read after ToList, for the same reason as in the FAQ query: the value arrives only
            // after the result set is consumed.
            procResult = (int)parprocResult.Value;
            return result;
        }

        /// <summary>
        /// Asynchronously gets tag rows for incidents from spCRMTagsdefIncid, optionally excluding
        /// an incident state and filtering by client. The return status is not captured.
        /// </summary>
        public async Task<List<CRMTagsdefIncid_Result>> GetCRMTagsdefIncidAsync(string incidEstadoExclu, int? clienteID)
        {
            // The parameter name uses a capital I, and the EXEC text must spell it the same way.
            SqlParameter parincidEstadoExclu = new SqlParameter
            {
                ParameterName = "@IncidEstadoExclu",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = incidEstadoExclu,
                Size = 40,
            };
            if (parincidEstadoExclu.Value == null)
            {
                parincidEstadoExclu.Value = DBNull.Value;
            }
            SqlParameter parclienteID = new SqlParameter
            {
                ParameterName = "@clienteID",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = clienteID.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!clienteID.HasValue)
            {
                parclienteID.Value = DBNull.Value;
            }
            // Two positional arguments: first the excluded state, then the client id.
            string sqlQuery = "EXEC [dbo].[spCRMTagsdefIncid] @IncidEstadoExclu, @clienteID";

            return await this.Set<CRMTagsdefIncid_Result>().FromSqlRaw(sqlQuery,
            parincidEstadoExclu, parclienteID).ToListAsync();
        }

        /// <summary>
        /// Status-discarding wrapper over the out overload of the tag query.
        /// </summary>
        public List<CRMTagsdefIncid_Result> GetCRMTagsdefIncid(string incidEstadoExclu, int? clienteID)
        {
            int procResult;
            return GetCRMTagsdefIncid(incidEstadoExclu, clienteID, out procResult);
        }

        /// <summary>
        /// Synchronous tag query that also reports the procedure's return status through
        /// procResult.
        /// </summary>
        public List<CRMTagsdefIncid_Result> GetCRMTagsdefIncid(string incidEstadoExclu, int? clienteID, out int procResult)
        {
            SqlParameter parincidEstadoExclu = new SqlParameter
            {
                ParameterName = "@IncidEstadoExclu",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = incidEstadoExclu,
                Size = 40,
            };
            if (parincidEstadoExclu.Value == null)
            {
                parincidEstadoExclu.Value = DBNull.Value;
            }
            SqlParameter parclienteID = new SqlParameter
            {
                ParameterName = "@clienteID",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = clienteID.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!clienteID.HasValue)
            {
                parclienteID.Value = DBNull.Value;
            }
            // Output parameter that receives the return value of spCRMTagsdefIncid.
            SqlParameter parprocResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Output,
            };
            string sqlQuery = "EXEC @procResult = [dbo].[spCRMTagsdefIncid] @IncidEstadoExclu, @clienteID";

            var result = this.Set<CRMTagsdefIncid_Result>().FromSqlRaw(sqlQuery,
            parincidEstadoExclu, parclienteID, parprocResult).ToList();
            // Valid only after ToList has read all rows, which the line above ensures.
            procResult = (int)parprocResult.Value;
            return result;
        }

        /// <summary>
        /// Asynchronously runs spCuentaMapNifPvt for one optional component id and returns its
        /// rows.
        /// </summary>
        public async Task<List<CuentaMapNifPvt_Result>> GetCuentaMapNifPvtAsync(int? taxocomponenteID)
        {
            // A null id becomes SQL NULL through the check below. Otherwise the integer is sent as
            // is.
            SqlParameter partaxocomponenteID = new SqlParameter
            {
                ParameterName = "@taxocomponenteID",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = taxocomponenteID.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!taxocomponenteID.HasValue)
            {
                partaxocomponenteID.Value = DBNull.Value;
            }
            // Takes a single positional argument and captures no return value.
            string sqlQuery = "EXEC [dbo].[spCuentaMapNifPvt] @taxocomponenteID";

            return await this.Set<CuentaMapNifPvt_Result>().FromSqlRaw(sqlQuery,
            partaxocomponenteID).ToListAsync();
        }

        /// <summary>
        /// Calls the out overload and discards the return status.
        /// </summary>
        public List<CuentaMapNifPvt_Result> GetCuentaMapNifPvt(int? taxocomponenteID)
        {
            int procResult;
            return GetCuentaMapNifPvt(taxocomponenteID, out procResult);
        }

        /// <summary>
        /// Synchronous account-map query that also exposes the procedure's RETURN value through
        /// procResult.
        /// </summary>
        public List<CuentaMapNifPvt_Result> GetCuentaMapNifPvt(int? taxocomponenteID, out int procResult)
        {
            SqlParameter partaxocomponenteID = new SqlParameter
            {
                ParameterName = "@taxocomponenteID",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = taxocomponenteID.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!taxocomponenteID.HasValue)
            {
                partaxocomponenteID.Value = DBNull.Value;
            }
            SqlParameter parprocResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Output,
            };
            // The RETURN value goes into @procResult, and the component id is the only input.
            string sqlQuery = "EXEC @procResult = [dbo].[spCuentaMapNifPvt] @taxocomponenteID";

            var result = this.Set<CuentaMapNifPvt_Result>().FromSqlRaw(sqlQuery,
            partaxocomponenteID, parprocResult).ToList();
            // Taken from the output parameter once ToList has finished reading the rows.
            procResult = (int)parprocResult.Value;
            return result;
        }

        /// <summary>
        /// Wrapper for the standard receivables query. It takes the procedure's many filter, date,
        /// ageing-bucket, sort and amount arguments and forwards them, in the same order, to the
        /// overload that has an out procResult.
        /// </summary>
        public List<CxCCarteraEstandar_Result> GetCxCCarteraEstandar(string camp1, string camp2, string camp3, DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string ccostos, bool? edadFact, int? p1, int? p2, int? p3, int? p4, int? pn, string zonas, string ciudades, string barrios, string clientes, string vendedores, string cobradores, int? diasp, int? diash, bool? vencidas, bool? novencidas, string tipolike, DateTime? fComp1D, DateTime? fComp2D, string gruposter, DateTime? fVenci1D, DateTime? fVenci2D, string dptos, string fpagos, string ordenar, string ordenar2, string ordenar3, string ordenar4, int? cxcp, decimal? pite, int? diasm, bool? itex, bool? verantici, bool? vercuotas, decimal? vrsaldo1, decimal? vrsaldo2, decimal? vrporce1, decimal? vrporce2, string areadatosID, string empresaID, bool? consolidado)
        {
            int procResult;
            // The argument order here must match the target overload's signature exactly. Many
            // neighbouring arguments share a type, such as the int? buckets p1 to p4 and pn, so a
            // swap would still compile but send the wrong values. The out status is discarded.
            return GetCxCCarteraEstandar(camp1, camp2, camp3, periniD, perfinD, historico, cuentas, ccostos, edadFact, p1, p2, p3, p4, pn, zonas, ciudades, barrios, clientes, vendedores, cobradores, diasp, diash, vencidas, novencidas, tipolike, fComp1D, fComp2D, gruposter, fVenci1D, fVenci2D, dptos, fpagos, ordenar, ordenar2, ordenar3, ordenar4, cxcp, pite, diasm, itex, verantici, vercuotas, vrsaldo1, vrsaldo2, vrporce1, vrporce2, areadatosID, empresaID, consolidado, out procResult);
        }
    }
}
