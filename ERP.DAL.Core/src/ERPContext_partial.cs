/*
 * Runs two SQL Server stored procedures, spCxCX and spDataCredito, through this Entity Framework
 * Core context and maps their result sets to lists of CxCX_Result and DataCredito_Result rows.
 * Each method turns its nullable .NET arguments into typed SqlParameter objects, sending SQL NULL
 * for any argument left null, and passes them to FromSqlRaw inside a positional EXEC statement.
 * GetCxCXAsync reads its rows asynchronously. Both GetDataCredito overloads run synchronously; the
 * longer one also captures the procedure's integer return status through an output parameter, and
 * the shorter one calls it and discards that status. The methods keep no state of their own beyond
 * the context they run on.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System.Data;
using Microsoft.Data.SqlClient;
using ERP.Entities.Results;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext, IDisposable
    {
        #region Result Functions

        /// <summary>
        /// Genera el consolidado de las cuentas de deudores
        /// </summary>
        /// <param name="periniD">Fecha inicio histórico</param>
        /// <param name="perfinD">Fecha fin histórico</param>
        /// <param name="historico">Consultar solo histórico</param>
        /// <param name="cuentas">Cuentas de activo</param>
        /// <param name="ccostos">Centros de costo</param>
        /// <param name="edadFact">Edad por factura</param>
        /// <param name="p1">Días edad primer periodo</param>
        /// <param name="p2">Días edad segundo periodo</param>
        /// <param name="p3">Días edad tercer periodo</param>
        /// <param name="p4">Días edad cuarto periodo</param>
        /// <param name="pn">Días edad último periodo</param>
        /// <param name="clientes">Códigos de clientes</param>
        /// <param name="vendedores">Códigos de Vendedores</param>
        /// <param name="diasp">Días vencidos preferidos</param>
        /// <param name="diash">Días vencidos riesgosos</param>
        /// <param name="vencidas">Consultas vencidas</param>
        /// <param name="novencidas">Mostrar solo las que no están vencidas</param>
        /// <param name="fComp1D">Fecha de Comprobante desde</param>
        /// <param name="fComp2D">Fecha de Comprobante hasta</param>
        /// <param name="fVenci1D">Fecha de Vencimiento ini</param>
        /// <param name="fVenci2D">Fecha de Vencimiento fin</param>
        /// <param name="cxcp">consolidado </param>
        /// <param name="pite"> porc </param>
        /// <param name="diasm"> m </param>
        /// <param name="itex">itex </param>
        /// <param name="verantici">antci</param>
        /// <param name="vercuotas">vercuot</param>
        /// <param name="vrsaldo1">vrsalp1</param>
        /// <param name="vrsaldo2">vrsalp2</param>
        /// <param name="vrporce1">vrporce1</param>
        /// <param name="vrporce2">vrporce2</param>
        /// <param name="consolidado">consolidado</param>
        /// <param name="areadatosID">Id del area de datos</param>
        /// <param name="empresaID">ID de la base de datos de la empresa donde se realizará la consulta</param>
        /// <param name="verCCostos">bool para generar costos</param>
        public async Task<List<CxCX_Result>> GetCxCXAsync(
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
            bool? verCCostos)
        {
            // Every parameter in this file turns a null argument into DBNull.Value, so the
            // procedure receives SQL NULL. A SqlParameter whose Value is plain null is treated as
            // not supplied, and the call would then fail unless the procedure declares a default
            // for it. The (object) cast is needed because the ?? operator must unify a
            // Nullable<DateTime> with DBNull.
            var periniDp = new SqlParameter
            {
                ParameterName = "@PeriniD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = periniD ?? (object)DBNull.Value,
            };

            // Typed as SQL date, so any time of day carried by perfinD is dropped before the
            // procedure sees it. Callers therefore need not round the value to midnight
            // themselves.
            var perfinDp = new SqlParameter
            {
                ParameterName = "@PerfinD",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perfinD ?? (object)DBNull.Value,
            };

            // A bit parameter has three states here: true is sent as 1, false as 0 and null as
            // NULL. This lets the procedure tell an explicit false apart from a value that was not
            // given.
            var historicop = new SqlParameter
            {
                ParameterName = "@historico",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = historico ?? (object)DBNull.Value,
            };

            // Size -1 declares nvarchar(max), so a long list of account codes is never cut to a
            // fixed length. This method passes the string through exactly as received and does no
            // splitting or checking of its content.
            var cuentasp = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = cuentas ?? (object)DBNull.Value,
                Size = -1,
            };

            // Sent the same way as @cuentas, as nvarchar(max) with no parsing on this side. An
            // empty string is sent as an empty string, not as NULL.
            var ccostosp = new SqlParameter
            {
                ParameterName = "@ccostos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = ccostos ?? (object)DBNull.Value,
                Size = -1,
            };

            // EdadFact keeps the same three-state bit rule: 1, 0 or NULL.
            var edadFactp = new SqlParameter
            {
                ParameterName = "@EdadFact",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = edadFact ?? (object)DBNull.Value,
            };

            // Precision 10 and Scale 0 describe a plain int. For example, a p1 of 30 is sent as
            // the integer 30, and a null p1 is sent as NULL. The parameters @p2 through @pn below
            // repeat this shape exactly.
            var p1p = new SqlParameter
            {
                ParameterName = "@p1",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = p1 ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0,
            };

            // Only the name and the source argument differ from @p1. The name must still match the
            // @p2 placeholder in the EXEC text, or SQL Server will report an undeclared variable.
            var p2p = new SqlParameter
            {
                ParameterName = "@p2",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = p2 ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0,
            };

            var p3p = new SqlParameter
            {
                ParameterName = "@p3",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = p3 ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0,
            };

            var p4p = new SqlParameter
            {
                ParameterName = "@p4",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = p4 ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0,
            };

            // Closes the age-period group. This call always supplies exactly five separate period
            // values, @p1 to @p4 and @pn, each of which may be NULL. No list or array of periods
            // is ever sent.
            var pnp = new SqlParameter
            {
                ParameterName = "@pn",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = pn ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0,
            };

            // Client codes travel as one nvarchar(max) string, like @cuentas, and are not
            // validated here.
            var clientesp = new SqlParameter
            {
                ParameterName = "@clientes",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = clientes ?? (object)DBNull.Value,
                Size = -1,
            };

            // Seller codes use the same unbounded nvarchar form as @clientes.
            var vendedoresp = new SqlParameter
            {
                ParameterName = "@vendedores",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = vendedores ?? (object)DBNull.Value,
                Size = -1,
            };

            // Each day-count parameter is a nullable int and follows the same null-to-NULL rule.
            var diaspp = new SqlParameter
            {
                ParameterName = "@diasp",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = diasp ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0,
            };

            var diashp = new SqlParameter
            {
                ParameterName = "@diash",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = diash ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0,
            };

            // The @vencidas and @novencidas flags are independent bits. The code lets both be
            // true, both false or both NULL, and does not reconcile them before the call.
            var vencidasp = new SqlParameter
            {
                ParameterName = "@vencidas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = vencidas ?? (object)DBNull.Value,
            };

            var novencidasp = new SqlParameter
            {
                ParameterName = "@novencidas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = novencidas ?? (object)DBNull.Value,
            };

            // The @FComp1D and @FComp2D pair forms a date range. Either end can be NULL on its
            // own, and only the day part of each end is sent.
            var fComp1Dp = new SqlParameter
            {
                ParameterName = "@FComp1D",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = fComp1D ?? (object)DBNull.Value,
            };

            var fComp2Dp = new SqlParameter
            {
                ParameterName = "@FComp2D",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = fComp2D ?? (object)DBNull.Value,
            };

            // The @FVenci1D and @FVenci2D pair follows the same rule as the @FComp pair: two
            // separate date parameters, each nullable, each with no time portion.
            var fVenci1Dp = new SqlParameter
            {
                ParameterName = "@FVenci1D",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = fVenci1D ?? (object)DBNull.Value,
            };

            var fVenci2Dp = new SqlParameter
            {
                ParameterName = "@FVenci2D",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = fVenci2D ?? (object)DBNull.Value,
            };

            // The cxcp argument is a nullable int, not a bit, so values other than 0 and 1 reach
            // the procedure unchanged.
            var cxcpp = new SqlParameter
            {
                ParameterName = "@cxcp",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = cxcp ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0,
            };

            // Declared as decimal(15,2), which leaves 13 digits before the point and 2 after it.
            // The largest magnitude this declared type can describe is therefore
            // 9,999,999,999,999.99.
            var pitep = new SqlParameter
            {
                ParameterName = "@pite",
                SqlDbType = System.Data.SqlDbType.Decimal,
                Direction = ParameterDirection.Input,
                Value = pite ?? (object)DBNull.Value,
                Precision = 15,
                Scale = 2,
            };

            // An int parameter built like the @p1 group.
            var diasmp = new SqlParameter
            {
                ParameterName = "@diasm",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = diasm ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0,
            };

            // Another three-state bit flag.
            var itexp = new SqlParameter
            {
                ParameterName = "@itex",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = itex ?? (object)DBNull.Value,
            };

            // The C# variable name does not matter to SQL. The procedure binds only ParameterName,
            // which here is @verantici and matches the placeholder in the EXEC text.
            var verantici1p = new SqlParameter
            {
                ParameterName = "@verantici",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = verantici ?? (object)DBNull.Value,
            };

            // A three-state bit, like @verantici.
            var vercuotasp = new SqlParameter
            {
                ParameterName = "@vercuotas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = vercuotas ?? (object)DBNull.Value,
            };

            // The @vrsaldo1 and @vrsaldo2 pair share the decimal(15,2) declaration used for @pite.
            var vrsaldo1p = new SqlParameter
            {
                ParameterName = "@vrsaldo1",
                SqlDbType = System.Data.SqlDbType.Decimal,
                Direction = ParameterDirection.Input,
                Value = vrsaldo1 ?? (object)DBNull.Value,
                Precision = 15,
                Scale = 2,
            };

            var vrsaldo2p = new SqlParameter
            {
                ParameterName = "@vrsaldo2",
                SqlDbType = System.Data.SqlDbType.Decimal,
                Direction = ParameterDirection.Input,
                Value = vrsaldo2 ?? (object)DBNull.Value,
                Precision = 15,
                Scale = 2,
            };

            // The @vrporce1 and @vrporce2 pair are also declared as decimal(15,2). A percentage of
            // 12.5 is therefore sent in that declared type and not as a float.
            var vrporce1p = new SqlParameter
            {
                ParameterName = "@vrporce1",
                SqlDbType = System.Data.SqlDbType.Decimal,
                Direction = ParameterDirection.Input,
                Value = vrporce1 ?? (object)DBNull.Value,
                Precision = 15,
                Scale = 2,
            };

            var vrporce2p = new SqlParameter
            {
                ParameterName = "@vrporce2",
                SqlDbType = System.Data.SqlDbType.Decimal,
                Direction = ParameterDirection.Input,
                Value = vrporce2 ?? (object)DBNull.Value,
                Precision = 15,
                Scale = 2,
            };

            // The @consolidado flag follows the same three-state bit rule.
            var consolidadop = new SqlParameter
            {
                ParameterName = "@consolidado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = consolidado ?? (object)DBNull.Value,
            };

            // Although named as an identifier, the value is sent as nvarchar(max) text and not as
            // a number.
            var areadatosIDp = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1,
            };

            // The target company identifier is also sent as unbounded text. This method does not
            // switch the connection itself; the value is only handed to the procedure.
            var empresaIDp = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1,
            };

            // The parameter name here starts with a capital V, matching the @VerCCostos
            // placeholder at the end of the EXEC text. The name must keep this exact spelling to
            // stay linked to that placeholder.
            var VerCCostosp = new SqlParameter
            {
                ParameterName = "@VerCCostos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = verCCostos ?? (object)DBNull.Value,
            };

            // The EXEC text passes values by position, so the placeholder order must follow the
            // procedure's own parameter order. The @names only link each placeholder to its
            // SqlParameter, and the order of the objects after the string does not affect binding.
            // An EXEC cannot be composed into a larger query, so no LINQ operator that alters the
            // SQL may be placed before ToListAsync. The returned columns must match the mapped
            // properties of CxCX_Result, and an empty result set gives an empty list.
            return await this.Set<CxCX_Result>().FromSqlRaw("EXEC [dbo].[spCxCX] @PeriniD, @PerfinD, @historico, @cuentas, @ccostos, @EdadFact, @p1, @p2, @p3, @p4, @pn, @clientes, @vendedores, @diasp, @diash, @vencidas, @novencidas, @FComp1D, @FComp2D, @FVenci1D, @FVenci2D, @cxcp, @pite, @diasm, @itex, @verantici, @vercuotas, @vrsaldo1, @vrsaldo2, @vrporce1, @vrporce2, @consolidado, @areadatosID, @empresaID, @VerCCostos", periniDp, perfinDp, historicop, cuentasp, ccostosp, edadFactp, p1p, p2p, p3p, p4p, pnp, clientesp, vendedoresp, diaspp, diashp, vencidasp, novencidasp, fComp1Dp, fComp2Dp, fVenci1Dp, fVenci2Dp, cxcpp, pitep, diasmp, itexp, verantici1p, vercuotasp, vrsaldo1p, vrsaldo2p, vrporce1p, vrporce2p, consolidadop, areadatosIDp, empresaIDp, VerCCostosp).ToListAsync();
        }

        /// <summary>
        /// Genera el consolidado de las cuentas de deudores
        /// </summary>
        /// <param name="perini">Fecha inicio histórico</param>
        /// <param name="perfin">Fecha fin histórico</param>
        /// <param name="cuentas">Cuentas de activo</param>
        /// <param name="per1">Périodos del reporte</param>
        /// <param name="per2">Périodos del reporte</param>
        /// <param name="fechaedad">Fecha de corte</param>
        /// <param name="vencida">Solo vencidas</param>
        /// <param name="nvencida">Solo no vencidas</param>
        /// <param name="diasp">Días vencidos preferidos</param>
        /// <param name="diash">Días vencidos riesgosos</param>
        /// <param name="riesgoID">Id de riesgo a ver del cliente</param>
        /// <param name="milaje">milaje para comparar</param>
        /// <param name="incluirCodeudor">incluir terceros codeudores</param>
        /// <param name="areadatosID">Id del area de datos</param>
        /// <param name="empresaID">ID de la base de datos de la empresa donde se realizará la consulta</param>
        /// <param name="verantici"> ver antciipos </param>
        public List<DataCredito_Result> GetDataCredito(
            DateTime? perini,
            DateTime? perfin,
            string cuentas,
            DateTime? per1,
            DateTime? per2,
            DateTime? fechaedad,
            bool? vencida,
            bool? nvencida,
            int? diasp,
            int? diash,
            int? riesgoID,
            int? milaje,
            bool? incluirCodeudor,
            string areadatosID,
            string empresaID,
            bool? verantici)
        {
            // This variable receives the return status that the overload below writes. It is
            // dropped when this method returns, so callers of this overload never see the status.
            int procResult;

            // All arguments are forwarded in the same order. Both overloads therefore run the same
            // EXEC and return the same rows.
            return GetDataCredito(perini, perfin, cuentas, per1, per2, fechaedad, vencida, nvencida, diasp, diash, riesgoID, milaje, incluirCodeudor, areadatosID, empresaID, verantici, out procResult);
        }

        /// <summary>
        /// Genera el consolidado de las cuentas de deudores
        /// </summary>
        /// <param name="perini">Fecha inicio histórico</param>
        /// <param name="perfin">Fecha fin histórico</param>
        /// <param name="cuentas">Cuentas de activo</param>
        /// <param name="per1">Périodos del reporte</param>
        /// <param name="per2">Périodos del reporte</param>
        /// <param name="fechaedad">Fecha de corte</param>
        /// <param name="vencida">Solo vencidas</param>
        /// <param name="nvencida">Solo no vencidas</param>
        /// <param name="diasp">Días vencidos preferidos</param>
        /// <param name="diash">Días vencidos riesgosos</param>
        /// <param name="riesgoID">Id de riesgo a ver del cliente</param>
        /// <param name="milaje">milaje para comparar</param>
        /// <param name="incluirCodeudor">incluir terceros codeudores</param>
        /// <param name="areadatosID">Id del area de datos</param>
        /// <param name="empresaID">ID de la base de datos de la empresa donde se realizará la consulta</param>
        /// <param name="verantici"> ver antciipos </param>
        /// <param name="procResult">Resultado de la ejecución del procedimiento</param>
        public List<DataCredito_Result> GetDataCredito(
            DateTime? perini,
            DateTime? perfin,
            string cuentas,
            DateTime? per1,
            DateTime? per2,
            DateTime? fechaedad,
            bool? vencida,
            bool? nvencida,
            int? diasp,
            int? diash,
            int? riesgoID,
            int? milaje,
            bool? incluirCodeudor,
            string areadatosID,
            string empresaID,
            bool? verantici,
            out int procResult)
        {

            // The names used here are @Perini and @Perfin, not the @PeriniD and @PerfinD used in
            // GetCxCXAsync. Each name must match a placeholder in this method's own EXEC text.
            SqlParameter periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value,
            };

            SqlParameter perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value,
            };

            SqlParameter cuentasParameter = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = cuentas ?? (object)DBNull.Value,
                Size = -1,
            };

            // @Per1 and @Per2 are two more date-only parameters. Each one can be NULL
            // independently.
            SqlParameter per1Parameter = new SqlParameter
            {
                ParameterName = "@Per1",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = per1 ?? (object)DBNull.Value,
            };

            SqlParameter per2Parameter = new SqlParameter
            {
                ParameterName = "@Per2",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = per2 ?? (object)DBNull.Value,
            };

            // The cut-off date is sent as date only, with the same null-to-NULL rule.
            SqlParameter fechaedadParameter = new SqlParameter
            {
                ParameterName = "@fechaedad",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = fechaedad ?? (object)DBNull.Value,
            };

            // The @vencida and @nvencida bits are independent, exactly as @vencidas and
            // @novencidas are in GetCxCXAsync.
            SqlParameter vencidaParameter = new SqlParameter
            {
                ParameterName = "@vencida",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = vencida ?? (object)DBNull.Value,
            };

            SqlParameter nvencidaParameter = new SqlParameter
            {
                ParameterName = "@nvencida",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = nvencida ?? (object)DBNull.Value,
            };

            // The @diasp and @diash parameters have the same names and int shape as in
            // GetCxCXAsync, but they belong to this procedure's own call.
            SqlParameter diaspParameter = new SqlParameter
            {
                ParameterName = "@diasp",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = diasp ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0,
            };

            SqlParameter diashParameter = new SqlParameter
            {
                ParameterName = "@diash",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = diash ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0,
            };

            // A null riesgoID is sent as NULL rather than 0, so the procedure receives no risk id
            // at all.
            SqlParameter riesgoIDParameter = new SqlParameter
            {
                ParameterName = "@riesgoID",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = riesgoID ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0,
            };

            // The @milaje parameter is a nullable int with Precision 10 and Scale 0, like the
            // other counts.
            SqlParameter milajeParameter = new SqlParameter
            {
                ParameterName = "@milaje",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = milaje ?? (object)DBNull.Value,
                Precision = 10,
                Scale = 0,
            };

            // Another three-state bit flag, sent under the name @IncluirCodeudor.
            SqlParameter incluirCodeudorParameter = new SqlParameter
            {
                ParameterName = "@IncluirCodeudor",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = incluirCodeudor ?? (object)DBNull.Value,
            };

            // The @areadatosID and @empresaID parameters use the same nvarchar(max) form as in
            // GetCxCXAsync.
            SqlParameter areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1,
            };

            SqlParameter empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1,
            };

            // The variable name ends in 1, but the SQL side sees only @verantici.
            SqlParameter verantici1 = new SqlParameter
            {
                ParameterName = "@verantici",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = verantici ?? (object)DBNull.Value,
            };

            // This parameter has an Output direction and no Value. SQL Server fills it from the
            // return status captured by "EXEC @procResult = ...". That status is always an
            // integer, and a procedure that ends without an explicit RETURN gives 0.
            SqlParameter procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = ParameterDirection.Output
            };

            // ToList runs the procedure synchronously and reads the whole result set, blocking the
            // calling thread, unlike GetCxCXAsync. An output value is only set once the data
            // reader has been consumed and closed, which ToList does. The read of
            // procResultParameter below must therefore stay after this line. The @procResult name
            // must also match the placeholder on the left of the EXEC.
            List<DataCredito_Result> result = this.Set<DataCredito_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spDataCredito] @Perini, @Perfin, @cuentas, @Per1, @Per2, @fechaedad, @vencida, @nvencida, @diasp, @diash, @riesgoID, @milaje, @IncluirCodeudor, @areadatosID, @empresaID, @verantici", periniParameter, perfinParameter, cuentasParameter, per1Parameter, per2Parameter, fechaedadParameter, vencidaParameter, nvencidaParameter, diaspParameter, diashParameter, riesgoIDParameter, milajeParameter, incluirCodeudorParameter, areadatosIDParameter, empresaIDParameter, verantici1, procResultParameter).ToList();

            // Unboxes the return status. If the EXEC throws, execution never reaches this line and
            // the exception goes to the caller instead of a status value.
            procResult = (int)procResultParameter.Value;

            // Returns the materialized rows; an empty result set gives an empty list rather than
            // null.
            return result;
        }

        #endregion Result Functions
    }
}
