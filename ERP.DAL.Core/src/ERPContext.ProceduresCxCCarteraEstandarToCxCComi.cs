/*
 * Wraps two receivables stored procedures as typed methods on the data context. Each method maps
 * every .NET argument to a named, typed SqlParameter, runs an EXEC text through
 * Set<T>().FromSqlRaw and materializes the rows into a list. The cartera query is awaited and
 * returns only rows. The commission query runs synchronously and also hands back the procedure's
 * integer status through an out parameter. A second overload discards that status for callers that
 * only want rows, and both paths share one parameter set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using ERP.Constants;
using ERP.Entities;
using ERP.Entities.Results;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        #region Stored Procedures
        #region Carteras
        /// <summary>
        /// Runs spCxCCarteraEstandar asynchronously and returns its rows. Every filter is optional,
        /// and a null argument reaches the procedure as SQL NULL. Date arguments go out as SQL
        /// date, so any time-of-day part is dropped. Decimal arguments are declared as
        /// decimal(15,2).
        /// </summary>
        public async Task<List<CxCCarteraEstandar_Result>> GetCxCCarteraEstandarAsync(string camp1, string camp2, string camp3, DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string ccostos, bool? edadFact,
            int? p1, int? p2, int? p3, int? p4, int? pn, string zonas, string ciudades, string barrios, string clientes, string vendedores, string cobradores, int? diasp, int? diash, bool? vencidas,
            bool? novencidas, string tipolike, DateTime? fComp1D, DateTime? fComp2D, string gruposter, DateTime? fVenci1D, DateTime? fVenci2D, string dptos, string fpagos, string ordenar, string ordenar2, string ordenar3, string ordenar4, int? cxcp, decimal? pite, int? diasm, bool? itex,
            bool? verantici, bool? vercuotas, decimal? vrsaldo1, decimal? vrsaldo2, decimal? vrporce1, decimal? vrporce2, string areadatosID, string empresaID, bool? consolidado)
        {
            // Only null is turned into DBNull.Value. A SqlParameter whose Value is null is not
            // sent at all, which makes the procedure fall back to its default or fail for a
            // missing argument, instead of receiving SQL NULL. Size -1 declares nvarchar(max). An
            // explicit size truncates longer input without error, so a tipolike over 4 characters
            // or an ordenar value over 30 arrives cut short.
            var parameters = new[]
            {
                new SqlParameter
                {
                    // Parameter names must match the placeholders in the EXEC text exactly.
                    // Binding is by name, so the order of the entries in this array does not
                    // affect which value each placeholder gets.
                    ParameterName = "@camp1",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = camp1 ?? (object)System.DBNull.Value, 
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@camp2",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = camp2 ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@camp3",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = camp3 ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@PeriniD",
                    SqlDbType = SqlDbType.Date,
                    Direction = ParameterDirection.Input,
                    Value = periniD ?? (object)System.DBNull.Value
                },

                new SqlParameter
                {
                    ParameterName = "@PerfinD",
                    SqlDbType = SqlDbType.Date,
                    Direction = ParameterDirection.Input,
                    Value = perfinD ?? (object)System.DBNull.Value
                },

                new SqlParameter
                {
                    ParameterName = "@historico",
                    SqlDbType = SqlDbType.Bit,
                    Direction = ParameterDirection.Input,
                    Value = historico ?? (object)System.DBNull.Value 
                },

                new SqlParameter
                {
                    ParameterName = "@cuentas",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = cuentas ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@ccostos",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = ccostos ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@EdadFact",
                    SqlDbType = SqlDbType.Bit,
                    Direction = ParameterDirection.Input,
                    Value = edadFact ?? (object)System.DBNull.Value
                },

                new SqlParameter
                {
                    ParameterName = "@p1",
                    SqlDbType = SqlDbType.Int,
                    Direction = ParameterDirection.Input,
                    Value = p1 ?? (object)System.DBNull.Value,
                    Precision = 10,
                    Scale = 0
                },

                new SqlParameter
                {
                    ParameterName = "@p2",
                    SqlDbType = SqlDbType.Int,
                    Direction = ParameterDirection.Input,
                    Value = p2 ?? (object)System.DBNull.Value,
                    Precision = 10,
                    Scale = 0
                },

                new SqlParameter
                {
                    ParameterName = "@p3",
                    SqlDbType = SqlDbType.Int,
                    Direction = ParameterDirection.Input,
                    Value = p3 ?? (object)System.DBNull.Value,
                    Precision = 10,
                    Scale = 0
                },

                new SqlParameter
                {
                    ParameterName = "@p4",
                    SqlDbType = SqlDbType.Int,
                    Direction = ParameterDirection.Input,
                    Value = p4 ?? (object)System.DBNull.Value,
                    Precision = 10,
                    Scale = 0
                },

                new SqlParameter
                {
                    ParameterName = "@pn",
                    SqlDbType = SqlDbType.Int,
                    Direction = ParameterDirection.Input,
                    Value = pn ?? (object)System.DBNull.Value,
                    Precision = 10,
                    Scale = 0
                },

                new SqlParameter
                {
                    ParameterName = "@zonas",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = zonas ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@ciudades",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = ciudades ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@barrios",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = barrios ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@clientes",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = clientes ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@vendedores",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = vendedores ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@cobradores",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = cobradores ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@diasp",
                    SqlDbType = SqlDbType.Int,
                    Direction = ParameterDirection.Input,
                    Value = diasp ?? (object)System.DBNull.Value,
                    Precision = 10,
                    Scale = 0
                },

                new SqlParameter
                {
                    ParameterName = "@diash",
                    SqlDbType = SqlDbType.Int,
                    Direction = ParameterDirection.Input,
                    Value = diash ?? (object)System.DBNull.Value,
                    Precision = 10,
                    Scale = 0
                },

                new SqlParameter
                {
                    ParameterName = "@vencidas",
                    SqlDbType = SqlDbType.Bit,
                    Direction = ParameterDirection.Input,
                    Value = vencidas ?? (object)System.DBNull.Value 
                },

                new SqlParameter
                {
                    ParameterName = "@novencidas",
                    SqlDbType = SqlDbType.Bit,
                    Direction = ParameterDirection.Input,
                    Value = novencidas ?? (object)System.DBNull.Value 
                },

                new SqlParameter
                {
                    ParameterName = "@tipolike",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = tipolike ?? (object)System.DBNull.Value,
                    Size = 4
                },

                new SqlParameter
                {
                    ParameterName = "@FComp1D",
                    SqlDbType = SqlDbType.Date,
                    Direction = ParameterDirection.Input,
                    Value = fComp1D ?? (object)System.DBNull.Value
                },

                new SqlParameter
                {
                    ParameterName = "@FComp2D",
                    SqlDbType = SqlDbType.Date,
                    Direction = ParameterDirection.Input,
                    Value = fComp2D ?? (object)System.DBNull.Value
                },

                new SqlParameter
                {
                    ParameterName = "@gruposter",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = gruposter ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@FVenci1D",
                    SqlDbType = SqlDbType.Date,
                    Direction = ParameterDirection.Input,
                    Value = fVenci1D ?? (object)System.DBNull.Value
                },

                new SqlParameter
                {
                    ParameterName = "@FVenci2D",
                    SqlDbType = SqlDbType.Date,
                    Direction = ParameterDirection.Input,
                    Value = fVenci2D ?? (object)System.DBNull.Value
                },

                new SqlParameter
                {
                    ParameterName = "@dptos",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = dptos ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@fpagos",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = fpagos ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@ordenar",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = ordenar ?? (object)System.DBNull.Value,
                    Size = 30
                },

                new SqlParameter
                {
                    ParameterName = "@ordenar2",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = ordenar2 ?? (object)System.DBNull.Value,
                    Size = 30
                },

                new SqlParameter
                {
                    ParameterName = "@ordenar3",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = ordenar3 ?? (object)System.DBNull.Value,
                    Size = 30
                },

                new SqlParameter
                {
                    ParameterName = "@ordenar4",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = ordenar4 ?? (object)System.DBNull.Value,
                    Size = 30
                },

                new SqlParameter
                {
                    ParameterName = "@cxcp",
                    SqlDbType = SqlDbType.Int,
                    Direction = ParameterDirection.Input,
                    Value = cxcp ?? (object)System.DBNull.Value,
                    Precision = 10,
                    Scale = 0
                },

                new SqlParameter
                {
                    ParameterName = "@pite",
                    SqlDbType = SqlDbType.Decimal,
                    Direction = ParameterDirection.Input,
                    Value = pite ?? (object)System.DBNull.Value,
                    Precision = 15,
                    Scale = 2
                },

                new SqlParameter
                {
                    ParameterName = "@diasm",
                    SqlDbType = SqlDbType.Int,
                    Direction = ParameterDirection.Input,
                    Value = diasm ?? (object)System.DBNull.Value,
                    Precision = 10,
                    Scale = 0
                },

                new SqlParameter
                {
                    ParameterName = "@itex",
                    SqlDbType = SqlDbType.Bit,
                    Direction = ParameterDirection.Input,
                    Value = itex ?? (object)System.DBNull.Value 
                },

                new SqlParameter
                {
                    ParameterName = "@verantici",
                    SqlDbType = SqlDbType.Bit,
                    Direction = ParameterDirection.Input,
                    Value = verantici ?? (object)System.DBNull.Value 
                },

                new SqlParameter
                {
                    ParameterName = "@vercuotas",
                    SqlDbType = SqlDbType.Bit,
                    Direction = ParameterDirection.Input,
                    Value = vercuotas ?? (object)System.DBNull.Value 
                },

                new SqlParameter
                {
                    ParameterName = "@vrsaldo1",
                    SqlDbType = SqlDbType.Decimal,
                    Direction = ParameterDirection.Input,
                    Value = vrsaldo1 ?? (object)System.DBNull.Value,
                    Precision = 15,
                    Scale = 2
                },

                new SqlParameter
                {
                    ParameterName = "@vrsaldo2",
                    SqlDbType = SqlDbType.Decimal,
                    Direction = ParameterDirection.Input,
                    Value = vrsaldo2 ?? (object)System.DBNull.Value,
                    Precision = 15,
                    Scale = 2
                },

                new SqlParameter
                {
                    ParameterName = "@vrporce1",
                    SqlDbType = SqlDbType.Decimal,
                    Direction = ParameterDirection.Input,
                    Value = vrporce1 ?? (object)System.DBNull.Value,
                    Precision = 15,
                    Scale = 2
                },

                new SqlParameter
                {
                    ParameterName = "@vrporce2",
                    SqlDbType = SqlDbType.Decimal,
                    Direction = ParameterDirection.Input,
                    Value = vrporce2 ?? (object)System.DBNull.Value,
                    Precision = 15,
                    Scale = 2
                },

                new SqlParameter
                {
                    ParameterName = "@areadatosID",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = areadatosID ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@empresaID",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = empresaID ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@consolidado",
                    SqlDbType = SqlDbType.Bit,
                    Direction = ParameterDirection.Input,
                    Value = consolidado ?? (object)System.DBNull.Value 
                }
            };

            // EXEC passes the arguments by position. Their order in this text must follow the
            // procedure's declared parameter order, whatever the names say. Each placeholder binds
            // by name to a SqlParameter above, so a misspelled placeholder fails rather than
            // shifting values. Set<T> needs CxCCarteraEstandar_Result to be part of the model, and
            // the returned columns must match its mapping.
            return await this.Set<CxCCarteraEstandar_Result>().FromSqlRaw("EXEC [dbo].[spCxCCarteraEstandar] @camp1, @camp2, @camp3, @PeriniD, @PerfinD, @historico, @cuentas, @ccostos, @EdadFact, @p1, @p2, @p3, @p4, @pn, @zonas, @ciudades, @barrios, @clientes, @vendedores, @cobradores, @diasp, @diash, @vencidas, @novencidas, @tipolike, @FComp1D, @FComp2D, @gruposter, @FVenci1D, @FVenci2D, @dptos, @fpagos, @ordenar, @ordenar2, @ordenar3, @ordenar4, @cxcp, @pite, @diasm, @itex, @verantici, @vercuotas, @vrsaldo1, @vrsaldo2, @vrporce1, @vrporce2, @areadatosID, @empresaID, @consolidado", parameters).ToListAsync();
        }

        /// <summary>
        /// Overload for callers that need the rows but not the procedure's status code.
        /// </summary>
        public List<CxCComi_Result> GetCxCComi(DateTime? perini, DateTime? perfin, string ccostos, string cuentas, string vendedorID, string documentos, string areadatosID, string empresaID)
        {
            // Only needed to satisfy the out argument. The status is discarded.
            int procResult;

            // Delegates to the overload that does the work, so both overloads always run the same
            // parameter set.
            return GetCxCComi(perini, perfin, ccostos, cuentas, vendedorID, documentos, areadatosID, empresaID, out procResult);
        }

        /// <summary>
        /// Runs spCxCComi synchronously, blocking the calling thread until all rows are read. It
        /// returns the rows, and through procResult it returns the integer status the procedure
        /// ends with. Null arguments reach the procedure as SQL NULL.
        /// </summary>
        public List<CxCComi_Result> GetCxCComi(DateTime? perini, DateTime? perfin, string ccostos, string cuentas, string vendedorID, string documentos, string areadatosID, string empresaID, out int procResult)
        {
            // @vendedorID is declared with size 15, so a longer ID is truncated before it reaches
            // the procedure. @procResult is the only output parameter and has no input value. It
            // must stay last, because the status is read back by index 8.
            var parameters = new[]
            {
                new SqlParameter
                {
                    // Perini and Perfin are sent as SQL date, so only the calendar day reaches the
                    // procedure.
                    ParameterName = "@Perini",
                    SqlDbType = SqlDbType.Date,
                    Direction = ParameterDirection.Input,
                    Value = perini ?? (object)System.DBNull.Value
                },

                new SqlParameter
                {
                    ParameterName = "@Perfin",
                    SqlDbType = SqlDbType.Date,
                    Direction = ParameterDirection.Input,
                    Value = perfin ?? (object)System.DBNull.Value
                },

                new SqlParameter
                {
                    ParameterName = "@ccostos",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = ccostos ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@cuentas",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = cuentas ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@vendedorID",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = vendedorID ?? (object)System.DBNull.Value,
                    Size = 15
                },

                new SqlParameter
                {
                    ParameterName = "@documentos",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = documentos ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@areadatosID",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = areadatosID ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@empresaID",
                    SqlDbType = SqlDbType.NVarChar,
                    Direction = ParameterDirection.Input,
                    Value = empresaID ?? (object)System.DBNull.Value,
                    Size = -1
                },

                new SqlParameter
                {
                    ParameterName = "@procResult",
                    SqlDbType = SqlDbType.Int,
                    Direction = ParameterDirection.Output
                }
            };

            // "EXEC @procResult = ..." captures the procedure's RETURN status rather than a column
            // of the rows. EF Core cannot compose LINQ over an EXEC, so ToList runs it here and
            // now. The row columns must match what CxCComi_Result maps.
            var result = this.Set<CxCComi_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spCxCComi] @Perini, @Perfin, @ccostos, @cuentas, @vendedorID, @documentos, @areadatosID, @empresaID", parameters).ToList();

            // This reads the @procResult entry by position, so it must stay at index 8 of the
            // array. SqlClient fills output parameters only after the result set has been read to
            // the end, which is why this line has to come after ToList.
            procResult = (int)parameters[8].Value;
            // procResult has been assigned from the output parameter on every path that reaches
            // here, because a failure in the EXEC or the cast throws before returning. SQL Server
            // reports a status of 0 when the procedure ends without an explicit RETURN value.
            return result;
        }
        #endregion
        #endregion
    }
}
