/*
 * Runs three SQL Server stored procedures through Entity Framework Core and returns their rows as
 * typed result lists: a promotions listing, a list of third parties, and an accounting movements
 * report. Each method first turns its arguments into typed SqlParameters, sending DBNull.Value for
 * any null argument. It then runs an EXEC statement through FromSqlRaw on the matching result set
 * and materializes the rows. The synchronous methods also capture the procedure's integer return
 * status through an output parameter. The shorter overloads call those methods and discard the
 * status, and the async variants leave it out. Apart from the context's own connection, the
 * methods share no state.
 */
namespace ERP.DAL.Core
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Common;
    using System.Linq;
    using Microsoft.Data.SqlClient;
    using System.Threading.Tasks;
    using Microsoft.EntityFrameworkCore;
    using Fennetix.Common.Core;
    using ERP.Entities;
    using ERP.Entities.Results;

    public partial class ERPContext : DbContext, IERPContext
    {


        /// <summary>
        /// Runs dbo.spListadoPromociones asynchronously with a date range, a set of optional filter
        /// codes, a grouping value and area and company identifiers, and returns every row as a
        /// ListadoPromociones_Result. A null argument reaches the procedure as SQL NULL. Unlike the
        /// spLTer and spMovimientoContable wrappers, this method has no synchronous overload, so
        /// the procedure's return status is never read. An empty result set gives an empty list,
        /// not null.
        /// </summary>
        public async Task<List<ListadoPromociones_Result>> GetListadoPromocionesAsync(global::System.Nullable<global::System.DateTime> perini, global::System.Nullable<global::System.DateTime> perfin, string clienteID, string vendedorID, string articuloID, string proveedorID, string marcaID, string lineaID, string grupoID, global::System.Nullable<int> agrupa, string areadatosID, string empresaID)
        {
    
            // The value is sent as SQL Date, so any time of day on perini is dropped. A null
            // perini becomes DBNull.Value. A parameter whose Value is null would count as not
            // supplied, and the procedure would then fall back to its default or raise an error.
            var periniParameter = new SqlParameter
            {
                ParameterName = "@perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.HasValue ? (object)perini.Value : System.DBNull.Value,
            };
    
            // FromSqlRaw matches each parameter to its placeholder by name. ParameterName has to
            // keep the same spelling as the EXEC text, which uses @Perfin here while the start
            // date is spelled @perini.
            var perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.HasValue ? (object)perfin.Value : System.DBNull.Value,
            };

            // The string is cast to object so that the ?? operator can choose between a string and
            // DBNull.Value. Size 12 caps the nvarchar value at 12 characters, so a longer code is
            // cut before it is sent rather than rejected.
            var clienteIDParameter = new SqlParameter
            {
                ParameterName = "@clienteID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 12,
                Value = (object) clienteID ?? System.DBNull.Value,
            };

            var vendedorIDParameter = new SqlParameter
            {
                ParameterName = "@vendedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 12,
                Value = (object) vendedorID ?? System.DBNull.Value,
            };

            var articuloIDParameter = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 35,
                Value = (object) articuloID ?? System.DBNull.Value,
            };

            var proveedorIDParameter = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 12,
                Value = (object) proveedorID ?? System.DBNull.Value,
            };

            var marcaIDParameter = new SqlParameter
            {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 8,
                Value = (object) marcaID ?? System.DBNull.Value,
            };

            var lineaIDParameter = new SqlParameter
            {
                ParameterName = "@lineaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 7,
                Value = (object) lineaID ?? System.DBNull.Value,
            };

            var grupoIDParameter = new SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 8,
                Value = (object) grupoID ?? System.DBNull.Value,
            };

            // The nullable int is unwrapped only when it has a value. Otherwise DBNull.Value is
            // sent, so the procedure receives NULL for @Agrupa rather than zero.
            var agrupaParameter = new SqlParameter
            {
                ParameterName = "@Agrupa",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Precision = 10,
                Scale = 0,
                Value = agrupa.HasValue ? (object)agrupa.Value : System.DBNull.Value,
            };

            // Size -1 declares the parameter as nvarchar(max), so no length limit applies to
            // areadatosID or empresaID in this call. The accounting wrapper further down caps the
            // same two arguments at 100 characters.
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = (object) areadatosID ?? System.DBNull.Value,
            };

            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = (object) empresaID ?? System.DBNull.Value,
            };
    
            // EXEC passes the parameters by position. The order in this text has to follow the
            // order in which spListadoPromociones declares them, whatever the placeholder names
            // are. A stored-procedure call cannot be composed in SQL by EF Core, so any extra LINQ
            // operator added before ToListAsync would fail. Set<ListadoPromociones_Result>() also
            // requires that type to be part of the context's model.
            var procResult = await this.Set<ListadoPromociones_Result>().FromSqlRaw("EXEC [dbo].[spListadoPromociones] @perini, @Perfin, @clienteID, @vendedorID, @articuloID, @proveedorID, @marcaID, @lineaID, @grupoID, @Agrupa, @areadatosID, @empresaID", periniParameter, perfinParameter, clienteIDParameter, vendedorIDParameter, articuloIDParameter, proveedorIDParameter, marcaIDParameter, lineaIDParameter, grupoIDParameter, agrupaParameter, areadatosIDParameter, empresaIDParameter).ToListAsync();
    
            return procResult;
        }

        /// <summary>
        /// A convenience overload for callers that do not need the procedure's return status. It
        /// passes every filter through unchanged and throws the status away.
        /// </summary>
        public List<LTer_Result> GetLTer(string tercero, string grupoterID, global::System.Nullable<bool> activos, global::System.Nullable<bool> clientes, global::System.Nullable<bool> vendedores, global::System.Nullable<bool> proveedores, global::System.Nullable<bool> inactivos, string zonaID, string ciudadID, global::System.Nullable<bool> empleados, string empresaID, global::System.Nullable<bool> soloClientesConVendedorAsignado, global::System.Nullable<bool> soloClientesSinVendedorAsignado)
        {
            // The local variable exists only to receive the out argument of the full overload and
            // is never read afterwards.
            int procResult;

            // Delegates to the overload with the out parameter, so both overloads run the same
            // query and bind the same parameters.
            var result = GetLTer(tercero, grupoterID, activos, clientes, vendedores, proveedores, inactivos, zonaID, ciudadID, empleados, empresaID, soloClientesConVendedorAsignado, soloClientesSinVendedorAsignado, out procResult);

            return result;
        }

        /// <summary>
        /// Runs dbo.spLTer synchronously and returns the third-party rows. It also reports the
        /// procedure's RETURN value through procResult. The bool? filters are three-state: true,
        /// false, or null for no value. The string filters are sent with fixed maximum lengths.
        /// </summary>
        public List<LTer_Result> GetLTer(string tercero, string grupoterID, global::System.Nullable<bool> activos, global::System.Nullable<bool> clientes, global::System.Nullable<bool> vendedores, global::System.Nullable<bool> proveedores, global::System.Nullable<bool> inactivos, string zonaID, string ciudadID, global::System.Nullable<bool> empleados, string empresaID, global::System.Nullable<bool> soloClientesConVendedorAsignado, global::System.Nullable<bool> soloClientesSinVendedorAsignado, out int procResult)
        {

            // Size 15 caps tercero at 15 characters. A 15-character value is sent whole, while a
            // 16-character value is sent as its first 15 characters.
            var terceroParameter = new SqlParameter
            {
                ParameterName = "@tercero",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 15,
                Value = (object) tercero ?? System.DBNull.Value,
            };

            var grupoterIDParameter = new SqlParameter
            {
                ParameterName = "@grupoterID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 8,
                Value = (object) grupoterID ?? System.DBNull.Value,
            };

            // A bool? becomes a SQL bit: true is sent as 1 and false as 0. Null is sent as
            // DBNull.Value, so the procedure can tell an unset filter apart from false. The other
            // bit parameters below follow the same rule.
            var activosParameter = new SqlParameter
            {
                ParameterName = "@activos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = activos.HasValue ? (object)activos.Value : System.DBNull.Value,
            };

            var clientesParameter = new SqlParameter
            {
                ParameterName = "@clientes",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = clientes.HasValue ? (object)clientes.Value : System.DBNull.Value,
            };

            var vendedoresParameter = new SqlParameter
            {
                ParameterName = "@vendedores",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedores.HasValue ? (object)vendedores.Value : System.DBNull.Value,
            };

            var proveedoresParameter = new SqlParameter
            {
                ParameterName = "@proveedores",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = proveedores.HasValue ? (object)proveedores.Value : System.DBNull.Value,
            };

            var inactivosParameter = new SqlParameter
            {
                ParameterName = "@inactivos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = inactivos.HasValue ? (object)inactivos.Value : System.DBNull.Value,
            };

            // The zone code is capped at 3 characters and the city code, next, at 8.
            var zonaIDParameter = new SqlParameter
            {
                ParameterName = "@zonaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 3,
                Value = (object) zonaID ?? System.DBNull.Value,
            };

            var ciudadIDParameter = new SqlParameter
            {
                ParameterName = "@ciudadID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 8,
                Value = (object) ciudadID ?? System.DBNull.Value,
            };

            var empleadosParameter = new SqlParameter
            {
                ParameterName = "@empleados",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = empleados.HasValue ? (object)empleados.Value : System.DBNull.Value,
            };

            // Size -1 makes empresaID an nvarchar(max) value here, so it is not shortened.
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = (object) empresaID ?? System.DBNull.Value,
            };

            // This flag and the next one are sent independently of each other. The code does
            // nothing to stop both from being true at once, so any interplay between them is up to
            // spLTer.
            var soloClientesConVendedorAsignadoParameter = new SqlParameter
            {
                ParameterName = "@SoloClientesConVendedorAsignado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = soloClientesConVendedorAsignado.HasValue ? (object)soloClientesConVendedorAsignado.Value : System.DBNull.Value,
            };

            var soloClientesSinVendedorAsignadoParameter = new SqlParameter
            {
                ParameterName = "@SoloClientesSinVendedorAsignado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = soloClientesSinVendedorAsignado.HasValue ? (object)soloClientesSinVendedorAsignado.Value : System.DBNull.Value,
            };

            // An output-only Int parameter carries no value in. Its Value is filled in by the
            // server once the statement has run.
            var procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
    
            // The "EXEC @procResult = ..." form stores the procedure's RETURN value in the output
            // parameter. That parameter is passed to FromSqlRaw with the inputs but is not one of
            // the procedure's own arguments. ToList runs the query synchronously and reads the
            // whole result set.
            var lTer = this.Set<LTer_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spLTer] @tercero, @grupoterID, @activos, @clientes, @vendedores, @proveedores, @inactivos, @zonaID, @ciudadID, @empleados, @empresaID, @SoloClientesConVendedorAsignado, @SoloClientesSinVendedorAsignado", terceroParameter, grupoterIDParameter, activosParameter, clientesParameter, vendedoresParameter, proveedoresParameter, inactivosParameter, zonaIDParameter, ciudadIDParameter, empleadosParameter, empresaIDParameter, soloClientesConVendedorAsignadoParameter, soloClientesSinVendedorAsignadoParameter, procResultParameter).ToList();
    
            // Output parameters are filled only after the result set has been read to the end,
            // which is why this read comes after ToList rather than before it. If the server
            // leaves the value as DBNull, the int cast throws InvalidCastException.
            procResult = (int) procResultParameter.Value;

            // The rows are returned as a fully materialized list. Their tracking state depends on
            // how LTer_Result is mapped.
            return lTer;
        }

        public async Task<List<LTer_Result>> GetLTerAsync(string tercero, string grupoterID, global::System.Nullable<bool> activos, global::System.Nullable<bool> clientes, global::System.Nullable<bool> vendedores, global::System.Nullable<bool> proveedores, global::System.Nullable<bool> inactivos, string zonaID, string ciudadID, global::System.Nullable<bool> empleados, string empresaID, global::System.Nullable<bool> soloClientesConVendedorAsignado, global::System.Nullable<bool> soloClientesSinVendedorAsignado)
        {

            var terceroParameter = new SqlParameter
            {
                ParameterName = "@tercero",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 15,
                Value = (object) tercero ?? System.DBNull.Value,
            };

            var grupoterIDParameter = new SqlParameter
            {
                ParameterName = "@grupoterID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 8,
                Value = (object) grupoterID ?? System.DBNull.Value,
            };

            var activosParameter = new SqlParameter
            {
                ParameterName = "@activos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = activos.HasValue ? (object)activos.Value : System.DBNull.Value,
            };

            var clientesParameter = new SqlParameter
            {
                ParameterName = "@clientes",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = clientes.HasValue ? (object)clientes.Value : System.DBNull.Value,
            };

            var vendedoresParameter = new SqlParameter
            {
                ParameterName = "@vendedores",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedores.HasValue ? (object)vendedores.Value : System.DBNull.Value,
            };

            var proveedoresParameter = new SqlParameter
            {
                ParameterName = "@proveedores",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = proveedores.HasValue ? (object)proveedores.Value : System.DBNull.Value,
            };

            var inactivosParameter = new SqlParameter
            {
                ParameterName = "@inactivos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = inactivos.HasValue ? (object)inactivos.Value : System.DBNull.Value,
            };

            var zonaIDParameter = new SqlParameter
            {
                ParameterName = "@zonaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 3,
                Value = (object) zonaID ?? System.DBNull.Value,
            };

            var ciudadIDParameter = new SqlParameter
            {
                ParameterName = "@ciudadID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 8,
                Value = (object) ciudadID ?? System.DBNull.Value,
            };

            var empleadosParameter = new SqlParameter
            {
                ParameterName = "@empleados",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = empleados.HasValue ? (object)empleados.Value : System.DBNull.Value,
            };

            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = (object) empresaID ?? System.DBNull.Value,
            };

            var soloClientesConVendedorAsignadoParameter = new SqlParameter
            {
                ParameterName = "@SoloClientesConVendedorAsignado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = soloClientesConVendedorAsignado.HasValue ? (object)soloClientesConVendedorAsignado.Value : System.DBNull.Value,
            };

            var soloClientesSinVendedorAsignadoParameter = new SqlParameter
            {
                ParameterName = "@SoloClientesSinVendedorAsignado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = soloClientesSinVendedorAsignado.HasValue ? (object)soloClientesSinVendedorAsignado.Value : System.DBNull.Value,
            };
    
            // With no "@procResult =" assignment, the procedure's RETURN value is dropped. The
            // positional order after the procedure name still has to match the synchronous call
            // and the procedure's declaration.
            var lTer = await this.Set<LTer_Result>().FromSqlRaw("EXEC [dbo].[spLTer] @tercero, @grupoterID, @activos, @clientes, @vendedores, @proveedores, @inactivos, @zonaID, @ciudadID, @empleados, @empresaID, @SoloClientesConVendedorAsignado, @SoloClientesSinVendedorAsignado", terceroParameter, grupoterIDParameter, activosParameter, clientesParameter, vendedoresParameter, proveedoresParameter, inactivosParameter, zonaIDParameter, ciudadIDParameter, empleadosParameter, empresaIDParameter, soloClientesConVendedorAsignadoParameter, soloClientesSinVendedorAsignadoParameter).ToListAsync();
    
            // The list is complete once the awaited ToListAsync has finished, so the caller does
            // not hold an open reader.
            return lTer;
        }

        /// <summary>
        /// A convenience overload for callers that do not need the status. It forwards every
        /// argument to the overload with the out parameter and drops the status.
        /// </summary>
        public List<MovimientoContable_Result> GetMovimientoContable(global::System.Nullable<global::System.DateTime> perini, global::System.Nullable<global::System.DateTime> perfin, string terceroID, string tipoctasexte, global::System.Nullable<bool> periodoExcluirIds, string areadatosID, global::System.Nullable<bool> consolidado, string empresaID, string movCuentaID, global::System.Nullable<bool> ocultarAnulados, global::System.Nullable<bool> acumSalAnt, global::System.Nullable<bool> acumSaldo)
        {
            // Receives the status from the full overload and is not used afterwards.
            int procResult;

            var result = GetMovimientoContable(perini, perfin, terceroID, tipoctasexte, periodoExcluirIds, areadatosID, consolidado, empresaID, movCuentaID, ocultarAnulados, acumSalAnt, acumSaldo, out procResult);

            return result;
        }

        /// <summary>
        /// Runs dbo.spMovimientoContable synchronously with a date range, an optional third party
        /// and account, and several bit switches. It returns the movement rows and reports the
        /// procedure's RETURN value through procResult. Unlike the other two procedures here, it
        /// has no async wrapper in this class.
        /// </summary>
        public List<MovimientoContable_Result> GetMovimientoContable(global::System.Nullable<global::System.DateTime> perini, global::System.Nullable<global::System.DateTime> perfin, string terceroID, string tipoctasexte, global::System.Nullable<bool> periodoExcluirIds, string areadatosID, global::System.Nullable<bool> consolidado, string empresaID, string movCuentaID, global::System.Nullable<bool> ocultarAnulados, global::System.Nullable<bool> acumSalAnt, global::System.Nullable<bool> acumSaldo, out int procResult)
        {

            // Here the start date is named @Perini with a capital letter, matching the placeholder
            // in this method's EXEC text. Like the end date, it is sent as SQL Date with any time
            // part removed.
            var periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.HasValue ? (object)perini.Value : System.DBNull.Value,
            };

            var perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.HasValue ? (object)perfin.Value : System.DBNull.Value,
            };

            // terceroID may be up to 20 characters in this call, while spLTer accepts its
            // third-party filter only up to 15.
            var terceroIDParameter = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 20,
                Value = (object) terceroID ?? System.DBNull.Value,
            };

            // Size 200 lets tipoctasexte carry a longer text value than the ID filters. Anything
            // beyond 200 characters is cut off.
            var tipoctasexteParameter = new SqlParameter
            {
                ParameterName = "@tipoctasexte",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 200,
                Value = (object) tipoctasexte ?? System.DBNull.Value,
            };

            // Despite its plural name, periodoExcluirIds is a nullable bool sent as a bit, not a
            // list of identifiers.
            var periodoExcluirIdsParameter = new SqlParameter
            {
                ParameterName = "@periodoExcluirIds",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = periodoExcluirIds.HasValue ? (object)periodoExcluirIds.Value : System.DBNull.Value,
            };

            // areadatosID and empresaID are capped at 100 characters here. The two other procedure
            // calls in this class send the same names as nvarchar(max).
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 100,
                Value = (object) areadatosID ?? System.DBNull.Value,
            };

            var consolidadoParameter = new SqlParameter
            {
                ParameterName = "@consolidado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = consolidado.HasValue ? (object)consolidado.Value : System.DBNull.Value,
            };

            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 100,
                Value = (object) empresaID ?? System.DBNull.Value,
            };

            var movCuentaIDParameter = new SqlParameter
            {
                ParameterName = "@movCuentaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 15,
                Value = (object) movCuentaID ?? System.DBNull.Value,
            };

            // The accounting switches (OcultarAnulados, AcumSalAnt, AcumSaldo) are sent as bits,
            // with NULL when the caller leaves them unset.
            var ocultarAnuladosParameter = new SqlParameter
            {
                ParameterName = "@OcultarAnulados",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = ocultarAnulados.HasValue ? (object)ocultarAnulados.Value : System.DBNull.Value,
            };

            var acumSalAntParameter = new SqlParameter
            {
                ParameterName = "@AcumSalAnt",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = acumSalAnt.HasValue ? (object)acumSalAnt.Value : System.DBNull.Value,
            };

            var acumSaldoParameter = new SqlParameter
            {
                ParameterName = "@AcumSaldo",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = acumSaldo.HasValue ? (object)acumSaldo.Value : System.DBNull.Value,
            };

            // Receives the RETURN value of spMovimientoContable, in the same way as the spLTer
            // status parameter.
            var procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
    
            // The twelve placeholders follow the procedure's positional order. The output
            // parameter appears only in the assignment and not in the argument list. ToList reads
            // all rows before the method continues.
            var movimientoContable = this.Set<MovimientoContable_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spMovimientoContable] @Perini, @Perfin, @terceroID, @tipoctasexte, @periodoExcluirIds, @areadatosID, @consolidado, @empresaID, @movCuentaID, @OcultarAnulados, @AcumSalAnt, @AcumSaldo", periniParameter, perfinParameter, terceroIDParameter, tipoctasexteParameter, periodoExcluirIdsParameter, areadatosIDParameter, consolidadoParameter, empresaIDParameter, movCuentaIDParameter, ocultarAnuladosParameter, acumSalAntParameter, acumSaldoParameter, procResultParameter).ToList();
    
            // This read has to come after ToList, because the status reaches the parameter only
            // once the reader is closed. A DBNull value would make the cast throw.
            procResult = (int) procResultParameter.Value;

            // The list holds every row of the procedure's result set, and an empty result gives an
            // empty list.
            return movimientoContable;
        }
    }
}
