/*
 * Runs the stored procedure dbo.spCxCCarteraEstandar through Entity Framework Core and returns its
 * result rows as a list of CxCCarteraEstandar_Result. The method builds one typed SqlParameter per
 * argument and turns each null argument into SQL NULL. It then adds an output parameter that
 * captures the procedure's return code. All parameters go to FromSqlRaw in one EXEC statement, the
 * rows are read in full with ToList, and only after that is the return code read and handed back
 * through the out argument.
 */
namespace ERP.DAL.Core
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using Microsoft.Data.SqlClient;
    using Microsoft.EntityFrameworkCore;
    using ERP.Entities.Results;

    public partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        /// Returns the rows exactly as the procedure produces them, with no client-side filtering
        /// or sorting, so any filtering or ordering the arguments ask for happens inside the
        /// procedure. Each nullable argument left null is sent as SQL NULL, so the procedure's own
        /// NULL handling decides what an omitted filter means. procResult receives the integer from
        /// the procedure's RETURN, not a row count. If the procedure raises an error, the
        /// SqlException propagates out of ToList and this method never assigns procResult.
        /// </summary>
        public List<CxCCarteraEstandar_Result> GetCxCCarteraEstandar(string camp1, string camp2, string camp3, DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string ccostos, bool? edadFact, int? p1, int? p2, int? p3, int? p4, int? pn, string zonas, string ciudades, string barrios, string clientes, string vendedores, string cobradores, int? diasp, int? diash, bool? vencidas, bool? novencidas, string tipolike, DateTime? fComp1D, DateTime? fComp2D, string gruposter, DateTime? fVenci1D, DateTime? fVenci2D, string dptos, string fpagos, string ordenar, string ordenar2, string ordenar3, string ordenar4, int? cxcp, decimal? pite, int? diasm, bool? itex, bool? verantici, bool? vercuotas, decimal? vrsaldo1, decimal? vrsaldo2, decimal? vrporce1, decimal? vrporce2, string areadatosID, string empresaID, bool? consolidado, out int procResult)
        {
            // Size -1 declares the parameter as nvarchar(max), so text of any length is sent
            // without being cut. Every string parameter below follows this pattern except tipolike
            // and the four ordenar values, which have fixed caps.
            var camp1Parameter = new SqlParameter
            {
                ParameterName = "@camp1",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = camp1 ?? (object)DBNull.Value,
                Size = -1
            };

            var camp2Parameter = new SqlParameter
            {
                ParameterName = "@camp2",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = camp2 ?? (object)DBNull.Value,
                Size = -1
            };

            var camp3Parameter = new SqlParameter
            {
                ParameterName = "@camp3",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = camp3 ?? (object)DBNull.Value,
                Size = -1
            };

            // SqlDbType.Date carries only the calendar day, so a DateTime holding a time of 17:45
            // reaches the procedure as that day with the time dropped. The same applies to every
            // Date parameter below.
            var periniDParameter = new SqlParameter
            {
                ParameterName = "@PeriniD",
                SqlDbType = SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = periniD ?? (object)DBNull.Value
            };

            var perfinDParameter = new SqlParameter
            {
                ParameterName = "@PerfinD",
                SqlDbType = SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfinD ?? (object)DBNull.Value
            };

            // A bool? maps to bit: true is sent as 1, false as 0 and null as SQL NULL, which gives
            // the procedure three distinct states for this switch.
            var historicoParameter = new SqlParameter
            {
                ParameterName = "@historico",
                SqlDbType = SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = historico ?? (object)DBNull.Value
            };

            var cuentasParameter = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas ?? (object)DBNull.Value,
                Size = -1
            };

            var ccostosParameter = new SqlParameter
            {
                ParameterName = "@ccostos",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ccostos ?? (object)DBNull.Value,
                Size = -1
            };

            // Same three-state bit mapping as historico; the method does not relate this switch to
            // the period dates in any way.
            var edadFactParameter = new SqlParameter
            {
                ParameterName = "@EdadFact",
                SqlDbType = SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = edadFact ?? (object)DBNull.Value
            };

            // int is a fixed-size 32-bit SQL type, so any C# int value fits unchanged and null
            // goes as SQL NULL. The Precision and Scale settings are repeated on every int
            // parameter below.
            var p1Parameter = new SqlParameter
            {
                ParameterName = "@p1",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = p1 ?? (object)DBNull.Value,
                Precision = (byte)10,
                Scale = (byte)0
            };

            var p2Parameter = new SqlParameter
            {
                ParameterName = "@p2",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = p2 ?? (object)DBNull.Value,
                Precision = (byte)10,
                Scale = (byte)0
            };

            var p3Parameter = new SqlParameter
            {
                ParameterName = "@p3",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = p3 ?? (object)DBNull.Value,
                Precision = (byte)10,
                Scale = (byte)0
            };

            var p4Parameter = new SqlParameter
            {
                ParameterName = "@p4",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = p4 ?? (object)DBNull.Value,
                Precision = (byte)10,
                Scale = (byte)0
            };

            var pnParameter = new SqlParameter
            {
                ParameterName = "@pn",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = pn ?? (object)DBNull.Value,
                Precision = (byte)10,
                Scale = (byte)0
            };

            var zonasParameter = new SqlParameter
            {
                ParameterName = "@zonas",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = zonas ?? (object)DBNull.Value,
                Size = -1
            };

            var ciudadesParameter = new SqlParameter
            {
                ParameterName = "@ciudades",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ciudades ?? (object)DBNull.Value,
                Size = -1
            };

            var barriosParameter = new SqlParameter
            {
                ParameterName = "@barrios",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = barrios ?? (object)DBNull.Value,
                Size = -1
            };

            var clientesParameter = new SqlParameter
            {
                ParameterName = "@clientes",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = clientes ?? (object)DBNull.Value,
                Size = -1
            };

            var vendedoresParameter = new SqlParameter
            {
                ParameterName = "@vendedores",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedores ?? (object)DBNull.Value,
                Size = -1
            };

            var cobradoresParameter = new SqlParameter
            {
                ParameterName = "@cobradores",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cobradores ?? (object)DBNull.Value,
                Size = -1
            };

            // diasp and diash are independent nullable ints, and this method does not check how
            // they relate to each other. An inverted or half-filled pair is sent exactly as given.
            var diaspParameter = new SqlParameter
            {
                ParameterName = "@diasp",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diasp ?? (object)DBNull.Value,
                Precision = (byte)10,
                Scale = (byte)0
            };

            var diashParameter = new SqlParameter
            {
                ParameterName = "@diash",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diash ?? (object)DBNull.Value,
                Precision = (byte)10,
                Scale = (byte)0
            };

            // These are two separate bits rather than one choice, so both true, both false or any
            // mix with null can be sent. How they combine is decided by the procedure.
            var vencidasParameter = new SqlParameter
            {
                ParameterName = "@vencidas",
                SqlDbType = SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vencidas ?? (object)DBNull.Value
            };

            var novencidasParameter = new SqlParameter
            {
                ParameterName = "@novencidas",
                SqlDbType = SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = novencidas ?? (object)DBNull.Value
            };

            // Size 4 caps this value at four characters. SqlClient transmits at most Size
            // characters for a variable-length input, so a five-character string arrives as its
            // first four.
            var tipolikeParameter = new SqlParameter
            {
                ParameterName = "@tipolike",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipolike ?? (object)DBNull.Value,
                Size = 4
            };

            // FComp1D/FComp2D form a date pair separate from the PeriniD/PerfinD and
            // FVenci1D/FVenci2D pairs. The method does not check that the first date of any pair
            // comes before the second, so an inverted pair is passed through unchanged.
            var fComp1DParameter = new SqlParameter
            {
                ParameterName = "@FComp1D",
                SqlDbType = SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fComp1D ?? (object)DBNull.Value
            };

            var fComp2DParameter = new SqlParameter
            {
                ParameterName = "@FComp2D",
                SqlDbType = SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fComp2D ?? (object)DBNull.Value
            };

            var gruposterParameter = new SqlParameter
            {
                ParameterName = "@gruposter",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = gruposter ?? (object)DBNull.Value,
                Size = -1
            };

            var fVenci1DParameter = new SqlParameter
            {
                ParameterName = "@FVenci1D",
                SqlDbType = SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fVenci1D ?? (object)DBNull.Value
            };

            var fVenci2DParameter = new SqlParameter
            {
                ParameterName = "@FVenci2D",
                SqlDbType = SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fVenci2D ?? (object)DBNull.Value
            };

            var dptosParameter = new SqlParameter
            {
                ParameterName = "@dptos",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = dptos ?? (object)DBNull.Value,
                Size = -1
            };

            var fpagosParameter = new SqlParameter
            {
                ParameterName = "@fpagos",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = fpagos ?? (object)DBNull.Value,
                Size = -1
            };

            // Each of the four ordering values is capped at 30 characters in the same way as
            // tipolike, so a longer string is cut before it reaches the procedure.
            var ordenarParameter = new SqlParameter
            {
                ParameterName = "@ordenar",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ordenar ?? (object)DBNull.Value,
                Size = 30
            };

            var ordenar2Parameter = new SqlParameter
            {
                ParameterName = "@ordenar2",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ordenar2 ?? (object)DBNull.Value,
                Size = 30
            };

            var ordenar3Parameter = new SqlParameter
            {
                ParameterName = "@ordenar3",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ordenar3 ?? (object)DBNull.Value,
                Size = 30
            };

            var ordenar4Parameter = new SqlParameter
            {
                ParameterName = "@ordenar4",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ordenar4 ?? (object)DBNull.Value,
                Size = 30
            };

            var cxcpParameter = new SqlParameter
            {
                ParameterName = "@cxcp",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = cxcp ?? (object)DBNull.Value,
                Precision = (byte)10,
                Scale = (byte)0
            };

            // Declared as decimal(15,2), which holds up to 13 digits before the decimal point and
            // 2 after. The four vrsaldo and vrporce parameters use the same declaration.
            var piteParameter = new SqlParameter
            {
                ParameterName = "@pite",
                SqlDbType = SqlDbType.Decimal,
                Direction = System.Data.ParameterDirection.Input,
                Value = pite ?? (object)DBNull.Value,
                Precision = (byte)15,
                Scale = (byte)2
            };

            var diasmParameter = new SqlParameter
            {
                ParameterName = "@diasm",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diasm ?? (object)DBNull.Value,
                Precision = (byte)10,
                Scale = (byte)0
            };

            var itexParameter = new SqlParameter
            {
                ParameterName = "@itex",
                SqlDbType = SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = itex ?? (object)DBNull.Value
            };

            var veranticiParameter = new SqlParameter
            {
                ParameterName = "@verantici",
                SqlDbType = SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = verantici ?? (object)DBNull.Value
            };

            var vercuotasParameter = new SqlParameter
            {
                ParameterName = "@vercuotas",
                SqlDbType = SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vercuotas ?? (object)DBNull.Value
            };

            // vrsaldo1/vrsaldo2 and vrporce1/vrporce2 are sent as independent values, and no
            // ordering between the two members of either pair is enforced here.
            var vrsaldo1Parameter = new SqlParameter
            {
                ParameterName = "@vrsaldo1",
                SqlDbType = SqlDbType.Decimal,
                Direction = System.Data.ParameterDirection.Input,
                Value = vrsaldo1 ?? (object)DBNull.Value,
                Precision = (byte)15,
                Scale = (byte)2
            };

            var vrsaldo2Parameter = new SqlParameter
            {
                ParameterName = "@vrsaldo2",
                SqlDbType = SqlDbType.Decimal,
                Direction = System.Data.ParameterDirection.Input,
                Value = vrsaldo2 ?? (object)DBNull.Value,
                Precision = (byte)15,
                Scale = (byte)2
            };

            var vrporce1Parameter = new SqlParameter
            {
                ParameterName = "@vrporce1",
                SqlDbType = SqlDbType.Decimal,
                Direction = System.Data.ParameterDirection.Input,
                Value = vrporce1 ?? (object)DBNull.Value,
                Precision = (byte)15,
                Scale = (byte)2
            };

            var vrporce2Parameter = new SqlParameter
            {
                ParameterName = "@vrporce2",
                SqlDbType = SqlDbType.Decimal,
                Direction = System.Data.ParameterDirection.Input,
                Value = vrporce2 ?? (object)DBNull.Value,
                Precision = (byte)15,
                Scale = (byte)2
            };

            // areadatosID and empresaID are plain nvarchar(max) strings. A null here is sent as
            // SQL NULL like any other argument, and this method does not check that either one is
            // present.
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1
            };

            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1
            };

            // This is the last input in the EXEC list. A new procedure parameter added after it
            // must appear both in the EXEC text, at its declared position, and in the argument
            // array passed to FromSqlRaw.
            var consolidadoParameter = new SqlParameter
            {
                ParameterName = "@consolidado",
                SqlDbType = SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = consolidado ?? (object)DBNull.Value
            };

            // This parameter is output-only and has no Value. SqlClient fills it from the
            // procedure's RETURN value through the "@procResult =" form of the EXEC statement, not
            // from any column of the result set.
            var procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // The EXEC text passes arguments by position, so the placeholder sequence must match
            // the order in which dbo.spCxCCarteraEstandar declares its parameters. Each
            // placeholder is bound to the SqlParameter with the same name, so every placeholder
            // needs a matching object in the array. Set<CxCCarteraEstandar_Result>() requires that
            // type to be part of the context's model, and the returned columns are mapped onto its
            // properties by name. EF Core cannot compose further LINQ over an EXEC, so ToList runs
            // the statement as written and reads every row into memory.
            var ret_data = this.Set<CxCCarteraEstandar_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spCxCCarteraEstandar] @camp1, @camp2, @camp3, @PeriniD, @PerfinD, @historico, @cuentas, @ccostos, @EdadFact, @p1, @p2, @p3, @p4, @pn, @zonas, @ciudades, @barrios, @clientes, @vendedores, @cobradores, @diasp, @diash, @vencidas, @novencidas, @tipolike, @FComp1D, @FComp2D, @gruposter, @FVenci1D, @FVenci2D, @dptos, @fpagos, @ordenar, @ordenar2, @ordenar3, @ordenar4, @cxcp, @pite, @diasm, @itex, @verantici, @vercuotas, @vrsaldo1, @vrsaldo2, @vrporce1, @vrporce2, @areadatosID, @empresaID, @consolidado", camp1Parameter, camp2Parameter, camp3Parameter, periniDParameter, perfinDParameter, historicoParameter, cuentasParameter, ccostosParameter, edadFactParameter, p1Parameter, p2Parameter, p3Parameter, p4Parameter, pnParameter, zonasParameter, ciudadesParameter, barriosParameter, clientesParameter, vendedoresParameter, cobradoresParameter, diaspParameter, diashParameter, vencidasParameter, novencidasParameter, tipolikeParameter, fComp1DParameter, fComp2DParameter, gruposterParameter, fVenci1DParameter, fVenci2DParameter, dptosParameter, fpagosParameter, ordenarParameter, ordenar2Parameter, ordenar3Parameter, ordenar4Parameter, cxcpParameter, piteParameter, diasmParameter, itexParameter, veranticiParameter, vercuotasParameter, vrsaldo1Parameter, vrsaldo2Parameter, vrporce1Parameter, vrporce2Parameter, areadatosIDParameter, empresaIDParameter, consolidadoParameter, procResultParameter).ToList();

            // This read must come after ToList. SqlClient fills output and return parameters only
            // once the data reader has been read to the end and closed, so an earlier read would
            // find no value. When the procedure ends without an explicit RETURN value, SQL Server
            // returns 0.
            procResult = (int)procResultParameter.Value;

            // The list is already fully materialized, so callers can enumerate it any number of
            // times without another trip to the database.
            return ret_data;
        }
    }
}
