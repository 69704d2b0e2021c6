/*
 * Runs two SQL Server stored procedures, spCxCComi and spCxCX, through this EF Core context and
 * maps the rows they return into result objects. Each method turns its .NET arguments into typed
 * SqlParameter objects, sending null as DBNull.Value, and passes them to an EXEC string through
 * FromSqlRaw. GetCxCComiAsync runs asynchronously. GetCxCX is synchronous and has two overloads:
 * the shorter one forwards to the longer one and discards the procedure's return status. The
 * longer overload captures that return status in an output parameter and reads it only after the
 * whole result list has been built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using ERP.Entities.Results;
using System.Data;
using Microsoft.Data.SqlClient;
using ERP.Entities;
using System.Threading.Tasks;
namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext
    {
        /// <summary>
        /// Runs spCxCComi with eight filters and returns every row it yields as CxCComi_Result
        /// objects. Set&lt;CxCComi_Result&gt;() only works if that type is part of the context's
        /// model, and the procedure's result columns must map onto its properties. Null arguments
        /// are sent as SQL NULL rather than left out, so all eight parameters always reach the
        /// procedure, and the procedure's own NULL handling decides what an unset filter means.
        /// </summary>
        public async Task<List<CxCComi_Result>> GetCxCComiAsync(DateTime? perini, DateTime? perfin, string ccostos, string cuentas, string vendedorID, string documentos, string areadatosID, string empresaID)
        {

            // The value is cast to object because DBNull and DateTime? have no common type, and
            // without the cast the conditional would not compile. DBNull.Value is used because
            // SqlClient treats a parameter whose Value is null as not supplied, and the call then
            // fails unless the procedure declares a default. SqlDbType.Date sends only the date
            // part, so any time of day in perini is dropped.
            var PreiniParam = new SqlParameter()
            {
                ParameterName = "@Perini",
                SqlDbType = SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((perini == null) ? DBNull.Value : (object)perini),
            };
            // Uses the same null-to-DBNull conversion and date-only typing as @Perini.
            var PerfinParam = new SqlParameter()
            {
                ParameterName = "@Perfin",
                SqlDbType = SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((perfin == null) ? DBNull.Value : (object)perfin),
            };
            // Size -1 declares the parameter as nvarchar(max), so a string of any length is sent
            // whole.
            var ccostosParam = new SqlParameter()
            {
                ParameterName = "@ccostos",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (ccostos == null) ? DBNull.Value : (object)ccostos,
                Size = -1
            };
            // Declared as nvarchar(max) like @ccostos; null becomes SQL NULL.
            var cuentasParam = new SqlParameter()
            {
                ParameterName = "@cuentas",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (cuentas == null) ? DBNull.Value : (object)cuentas,
                Size = -1
            };
            // Unlike the other text parameters in this method, this one is declared with Size 15,
            // and SqlClient transmits at most that many characters. A 20-character vendedorID
            // would therefore reach the procedure as only its first 15 characters.
            var vendedorID1Param = new SqlParameter()
            {
                ParameterName = "@vendedorID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (vendedorID == null) ? DBNull.Value : (object)vendedorID,
                Size = 15
            };
            // Declared as nvarchar(max) with the same null handling as the other text filters.
            var documentosParam = new SqlParameter()
            {
                ParameterName = "@documentos",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (documentos == null) ? DBNull.Value : (object)documentos,
                Size = -1
            };
            // Declared as nvarchar(max); a null areadatosID is still sent, as SQL NULL.
            var areadatosIDParam = new SqlParameter()
            {
                ParameterName = "@areadatosID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (areadatosID == null) ? DBNull.Value : (object)areadatosID,
                Size = -1
            };
            // Declared as nvarchar(max); empresaID is the last of the eight parameters, matching
            // its place at the end of the EXEC list.
            var empresaIDParam = new SqlParameter()
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (empresaID == null) ? DBNull.Value : (object)empresaID,
                Size = -1
            };
            // The placeholders are matched to the SqlParameter objects by name, but EXEC binds
            // them to the procedure's parameters by position. This order must therefore match the
            // order in which spCxCComi declares its parameters: swapping two string filters would
            // still run, but each filter would land on the wrong parameter. EF Core cannot compose
            // further LINQ over an EXEC, so ToListAsync runs the statement as written and buffers
            // every row.
            return await this.Set<CxCComi_Result>()
                .FromSqlRaw("EXEC [dbo].[spCxCComi] @Perini, @Perfin, @ccostos, @cuentas, @vendedorID, @documentos, @areadatosID, @empresaID", PreiniParam, PerfinParam, ccostosParam, cuentasParam, vendedorID1Param, documentosParam, areadatosIDParam, empresaIDParam)
                .ToListAsync() ;
        }
        /// <summary>
        /// Overload that takes the same 35 filter arguments as the overload below, forwards them in
        /// the same order and throws away the procedure's return status.
        /// </summary>
        public List<CxCX_Result> GetCxCX(
            DateTime? periniD,
            DateTime? perfinD,
            bool? historico,
            string cuentas,
            string ccostos,
            bool? edadFact,
            int? p1,
            int? p2,
            int? p3,
            int? p4,
            int? pn,
            string clientes,
            string vendedores,
            int? diasp,
            int? diash,
            bool? vencidas,
            bool? novencidas,
            DateTime? fComp1D,
            DateTime? fComp2D,
            DateTime? fVenci1D,
            DateTime? fVenci2D,
            int? cxcp,
            decimal? pite,
            int? diasm,
            bool? itex,
            bool? verantici,
            bool? vercuotas,
            decimal? vrsaldo1,
            decimal? vrsaldo2,
            decimal? vrporce1,
            decimal? vrporce2,
            bool? consolidado,
            string areadatosID,
            string empresaID,
            bool? verCCostos
        )
        {
            // The out int declaration receives the return status and discards it. Arguments are
            // passed by position, so any change to the longer overload's parameter list has to be
            // repeated here.
            return GetCxCX(periniD, perfinD, historico, cuentas, ccostos, edadFact, p1, p2, p3, p4, pn, clientes, vendedores, diasp, diash, vencidas, novencidas, fComp1D, fComp2D, fVenci1D, fVenci2D, cxcp, pite, diasm, itex, verantici, vercuotas, vrsaldo1, vrsaldo2, vrporce1, vrporce2, consolidado, areadatosID, empresaID, verCCostos, out int procResult);
        }

        /// <summary>
        /// Runs spCxCX synchronously with 35 filters and returns its rows as CxCX_Result objects.
        /// The procedure's integer return status comes back through procResult. Every argument
        /// without a value is sent as SQL NULL, so all parameters are always supplied.
        /// </summary>
        public List<CxCX_Result> GetCxCX(
            DateTime? periniD,
            DateTime? perfinD,
            bool? historico,
            string cuentas,
            string ccostos,
            bool? edadFact,
            int? p1,
            int? p2,
            int? p3,
            int? p4,
            int? pn,
            string clientes,
            string vendedores,
            int? diasp,
            int? diash,
            bool? vencidas,
            bool? novencidas,
            DateTime? fComp1D,
            DateTime? fComp2D,
            DateTime? fVenci1D,
            DateTime? fVenci2D,
            int? cxcp,
            decimal? pite,
            int? diasm,
            bool? itex,
            bool? verantici,
            bool? vercuotas,
            decimal? vrsaldo1,
            decimal? vrsaldo2,
            decimal? vrporce1,
            decimal? vrporce2,
            bool? consolidado,
            string areadatosID,
            string empresaID,
            bool? verCCostos,
            out int procResult)
        {
            // Date-only like every SqlDbType.Date parameter here: the time of day in periniD is
            // not sent, and null becomes DBNull.Value so that the parameter still counts as
            // supplied.
            var periniDParam = new SqlParameter()
            {
                ParameterName = "@PeriniD",
                SqlDbType = SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((periniD == null) ? DBNull.Value : (object)periniD),
            };
            // Same date-only, null-to-DBNull handling as @PeriniD.
            var perfinDParam = new SqlParameter()
            {
                ParameterName = "@PerfinD",
                SqlDbType = SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((perfinD == null) ? DBNull.Value : (object)perfinD),
            };
            // A Bit parameter sends true as 1 and false as 0. A null bool? becomes SQL NULL, which
            // the procedure receives as a third state, distinct from false.
            var historicoParam = new SqlParameter()
            {
                ParameterName = "@historico",
                SqlDbType = SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((historico == null) ? DBNull.Value : (object)historico),
            };
            // Declared as nvarchar(max), so the string is sent without any client-side length
            // limit.
            var cuentasParam = new SqlParameter()
            {
                ParameterName = "@cuentas",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (cuentas == null) ? DBNull.Value : (object)cuentas,
                Size = -1
            };
            var ccostosParam = new SqlParameter()
            {
                ParameterName = "@ccostos",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (ccostos == null) ? DBNull.Value : (object)ccostos,
                Size = -1
            };
            // Bit parameter, handled like @historico.
            var edadFactParam = new SqlParameter()
            {
                ParameterName = "@EdadFact",
                SqlDbType = SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((edadFact == null) ? DBNull.Value : (object)edadFact),
            };
            // Sent as SQL int. Each of p1 through p4 and pn is converted to DBNull on its own, so
            // any one of them can be left unset while the others carry values.
            var p1Param = new SqlParameter
            {
                ParameterName = "@p1",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((p1 == null) ? DBNull.Value : (object)p1),
                Precision = 10,
                Scale = 0
            };
            var p2Param = new SqlParameter
            {
                ParameterName = "@p2",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((p2 == null) ? DBNull.Value : (object)p2),
                Precision = 10,
                Scale = 0
            };
            var p3Param = new SqlParameter
            {
                ParameterName = "@p3",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((p3 == null) ? DBNull.Value : (object)p3),
                Precision = 10,
                Scale = 0
            };
            var p4Param = new SqlParameter
            {
                ParameterName = "@p4",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((p4 == null) ? DBNull.Value : (object)p4),
                Precision = 10,
                Scale = 0
            };
            var pnParam = new SqlParameter
            {
                ParameterName = "@pn",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((pn == null) ? DBNull.Value : (object)pn),
                Precision = 10,
                Scale = 0
            };
            // clientes and vendedores are both declared as nvarchar(max). Unlike @vendedorID in
            // GetCxCComiAsync, they are not cut to 15 characters.
            var clientesParam = new SqlParameter()
            {
                ParameterName = "@clientes",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (clientes == null) ? DBNull.Value : (object)clientes,
                Size = -1
            };
            var vendedoresParam = new SqlParameter()
            {
                ParameterName = "@vendedores",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (vendedores == null) ? DBNull.Value : (object)vendedores,
                Size = -1
            };
            // diasp and diash are sent as int, with null becoming SQL NULL.
            var diaspParam = new SqlParameter
            {
                ParameterName = "@diasp",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((diasp == null) ? DBNull.Value : (object)diasp),
                Precision = 10,
                Scale = 0
            };
            var diashParam = new SqlParameter
            {
                ParameterName = "@diash",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((diash == null) ? DBNull.Value : (object)diash),
                Precision = 10,
                Scale = 0
            };
            // vencidas and novencidas are separate bit flags. Each can be true, false or NULL
            // independently of the other.
            var vencidasParam = new SqlParameter()
            {
                ParameterName = "@vencidas",
                SqlDbType = SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((vencidas == null) ? DBNull.Value : (object)vencidas),
            };
            var novencidasParam = new SqlParameter()
            {
                ParameterName = "@novencidas",
                SqlDbType = SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((novencidas == null) ? DBNull.Value : (object)novencidas),
            };
            // The four FComp and FVenci dates follow the same date-only, null-to-DBNull rule as
            // @PeriniD.
            var fComp1DParam = new SqlParameter()
            {
                ParameterName = "@FComp1D",
                SqlDbType = SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((fComp1D == null) ? DBNull.Value : (object)fComp1D),
            };
            var fComp2DParam = new SqlParameter()
            {
                ParameterName = "@FComp2D",
                SqlDbType = SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((fComp2D == null) ? DBNull.Value : (object)fComp2D),
            };
            var fVenci1DParam = new SqlParameter()
            {
                ParameterName = "@FVenci1D",
                SqlDbType = SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((fVenci1D == null) ? DBNull.Value : (object)fVenci1D),
            };
            var fVenci2DParam = new SqlParameter()
            {
                ParameterName = "@FVenci2D",
                SqlDbType = SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((fVenci2D == null) ? DBNull.Value : (object)fVenci2D),
            };
            // Sent as int; null becomes SQL NULL.
            var cxcpParam = new SqlParameter
            {
                ParameterName = "@cxcp",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((cxcp == null) ? DBNull.Value : (object)cxcp),
                Precision = 10,
                Scale = 0
            };
            // Decimal parameters are declared as decimal(15,2): up to 13 digits before the point
            // and 2 after. A value such as 1234567.89 fits exactly.
            var piteParam = new SqlParameter
            {
                ParameterName = "@pite",
                SqlDbType = SqlDbType.Decimal,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((pite == null) ? DBNull.Value : (object)pite),
                Precision = 15,
                Scale = 2
            };
            // Sent as int like @diasp and @diash.
            var diasmParam = new SqlParameter
            {
                ParameterName = "@diasm",
                SqlDbType = SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((diasm == null) ? DBNull.Value : (object)diasm),
                Precision = 10,
                Scale = 0
            };
            // The itex, verantici and vercuotas flags are bit parameters with the same three-state
            // null handling as @historico.
            var itexParam = new SqlParameter()
            {
                ParameterName = "@itex",
                SqlDbType = SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((itex == null) ? DBNull.Value : (object)itex),
            };
            var veranticiParam = new SqlParameter()
            {
                ParameterName = "@verantici",
                SqlDbType = SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((verantici == null) ? DBNull.Value : (object)verantici),
            };
            var verCuotasParam = new SqlParameter()
            {
                ParameterName = "@vercuotas",
                SqlDbType = SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((vercuotas == null) ? DBNull.Value : (object)vercuotas),
            };
            // vrsaldo1 and vrsaldo2 use the same decimal(15,2) declaration as @pite.
            var vrsaldo1Param = new SqlParameter
            {
                ParameterName = "@vrsaldo1",
                SqlDbType = SqlDbType.Decimal,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((vrsaldo1 == null) ? DBNull.Value : (object)vrsaldo1),
                Precision = 15,
                Scale = 2
            };
            var vrsaldo2Param = new SqlParameter
            {
                ParameterName = "@vrsaldo2",
                SqlDbType = SqlDbType.Decimal,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((vrsaldo2 == null) ? DBNull.Value : (object)vrsaldo2),
                Precision = 15,
                Scale = 2
            };
            // vrporce1 and vrporce2 are also declared as decimal(15,2).
            var vrporce1Param = new SqlParameter
            {
                ParameterName = "@vrporce1",
                SqlDbType = SqlDbType.Decimal,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((vrporce1 == null) ? DBNull.Value : (object)vrporce1),
                Precision = 15,
                Scale = 2
            };
            var vrporce2Param = new SqlParameter
            {
                ParameterName = "@vrporce2",
                SqlDbType = SqlDbType.Decimal,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((vrporce2 == null) ? DBNull.Value : (object)vrporce2),
                Precision = 15,
                Scale = 2
            };
            // Bit parameter; a null consolidado is sent as SQL NULL.
            var consolidadoParam = new SqlParameter()
            {
                ParameterName = "@consolidado",
                SqlDbType = SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((consolidado == null) ? DBNull.Value : (object)consolidado),
            };
            // areadatosID and empresaID are declared as nvarchar(max), as in GetCxCComiAsync.
            var areadatosIDParam = new SqlParameter()
            {
                ParameterName = "@areadatosID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (areadatosID == null) ? DBNull.Value : (object)areadatosID,
                Size = -1
            };
            var empresaIDParam = new SqlParameter()
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (empresaID == null) ? DBNull.Value : (object)empresaID,
                Size = -1
            };
            // @VerCCostos is the last input parameter, matching its place at the end of the EXEC
            // argument list.
            var VerCCostosParam = new SqlParameter()
            {
                ParameterName = "@VerCCostos",
                SqlDbType = SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = ((verCCostos == null) ? DBNull.Value : (object)verCCostos),
            };

            // Output-only parameter that receives the procedure's return status through the "EXEC
            // @procResult = ..." form, so it carries no input value. SQL Server returns 0 when a
            // procedure ends without an explicit RETURN value, so the status is always an int.
            var procResultParam = new SqlParameter("@procResult", System.Data.SqlDbType.Int) { Direction = ParameterDirection.Output };

            // The parameter order in the text must match the order in which spCxCX declares its
            // parameters, because EXEC binds arguments by position. The names only link
            // placeholders to the SqlParameter objects that follow, and procResultParam has to be
            // among those objects for the assignment to bind. ToList reads the entire result set
            // and closes the reader before the next statement runs.
            var result = this.Set<CxCX_Result>()
                .FromSqlRaw("EXEC @procResult = [dbo].[spCxCX] @PeriniD, @PerfinD, @historico, @cuentas, @ccostos, @EdadFact, @p1, @p2, @p3, @p4, @pn, @clientes, @vendedores, @diasp, @diash, @vencidas, @novencidas, @FComp1D, @FComp2D, @FVenci1D, @FVenci2D, @cxcp, @pite, @diasm, @itex, @verantici, @vercuotas, @vrsaldo1, @vrsaldo2, @vrporce1, @vrporce2, @consolidado, @areadatosID, @empresaID, @VerCCostos", periniDParam, perfinDParam, historicoParam, cuentasParam, ccostosParam, edadFactParam, p1Param, p2Param, p3Param, p4Param, pnParam, clientesParam, vendedoresParam, diaspParam, diashParam, vencidasParam, novencidasParam, fComp1DParam, fComp2DParam, fVenci1DParam, fVenci2DParam, cxcpParam, piteParam, diasmParam, itexParam, veranticiParam, verCuotasParam, vrsaldo1Param, vrsaldo2Param, vrporce1Param, vrporce2Param, consolidadoParam, areadatosIDParam, empresaIDParam, VerCCostosParam, procResultParam)
                .ToList();

            // SqlClient fills in an output parameter's value only after the reader is closed,
            // which ToList above has already done; reading Value earlier would give null. The cast
            // unboxes the int return status.
            procResult = (int)procResultParam.Value;

            // The list is returned as built. A procedure that yields no rows gives an empty list,
            // not null.
            return result;
        }
    }
}
