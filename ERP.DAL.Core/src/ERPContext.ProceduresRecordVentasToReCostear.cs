/*
 * Runs the sales-report stored procedure sp_RecordVentas through Entity Framework Core and turns
 * its rows into RecordVentas_Result objects, with one synchronous and one asynchronous entry
 * point. Both methods turn each of the 28 arguments into a typed SqlParameter, using a database
 * NULL for any .NET null, then issue an EXEC through FromSqlRaw on the context's
 * RecordVentas_Result set and read every row into a list. Only the synchronous method adds an
 * output parameter that takes the procedure's return status and hands it back through an out
 * argument. The last method is a shorter overload of GetReCostear: it calls the overload that has
 * an out int and drops that value.
 */
#nullable enable
using Fennetix.Common.Core;
using ERP.Constants;
using ERP.Entities;
using ERP.Entities.Mobile;
using ERP.Entities.Results;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        public List<RecordVentas_Result> GetRecordVentas(DateTime? perini, DateTime? perfin, bool? discri, int? camp1, int? camp2, int? camp3, string movimiento, bool? sumaIva, string articuloID, string marcaID, string zonaID, string lineaID, string grupoID, string proveedorID, string clienteID, string vendedores, string grupoterID, string ciudadID, string ccostoID, string bodegaID, string refprovee, string tarivaID, bool? utilidadNegativa, string areadatosID, string empresaID, string grupoctasID, string tipodocs, bool? verNombreComercial, out int procResult)
        {
            // Every parameter uses `value ?? Convert.DBNull` because SqlClient treats an input
            // parameter whose Value is null as not supplied at all. The procedure would then fall
            // back to its own default or raise a missing-parameter error, instead of getting an
            // explicit NULL. The Date type sends only the date part, so a DateTime with a time of
            // day reaches the procedure as midnight of that day.
            var periniParam = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? Convert.DBNull
            };
            // This uses the same Date mapping as @Perini, so the time of day is dropped from the
            // end of the range too. Whether the procedure treats that day as inclusive can only be
            // seen in the procedure itself.
            var perfinParam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? Convert.DBNull
            };
            // A bool? maps to Bit as three states: true is sent as 1, false as 0, and null as
            // NULL. The procedure can therefore tell an unset flag apart from false.
            var discriParam = new SqlParameter
            {
                ParameterName = "@discri",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = discri ?? Convert.DBNull
            };
            // Nullable int arguments follow the same null-to-DBNull rule as the others. A null
            // camp value therefore reaches the procedure as NULL, not as 0.
            var camp1Param = new SqlParameter
            {
                ParameterName = "@Camp1",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = camp1 ?? Convert.DBNull,
                Precision = 10,
                Scale = 0
            };
            var camp2Param = new SqlParameter
            {
                ParameterName = "@Camp2",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = camp2 ?? Convert.DBNull,
                Precision = 10,
                Scale = 0
            };
            var camp3Param = new SqlParameter
            {
                ParameterName = "@Camp3",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = camp3 ?? Convert.DBNull,
                Precision = 10,
                Scale = 0
            };
            // Size = -1 declares the parameter as nvarchar(max). A string of any length is sent
            // whole, and the empty string is sent as an empty string, not as NULL.
            var movimientoParam = new SqlParameter
            {
                ParameterName = "@movimiento",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = movimiento ?? Convert.DBNull,
                Size = -1
            };
            // This is another three-state Bit flag. Passing null here is not the same as passing
            // false as far as the procedure is concerned.
            var sumaIvaParam = new SqlParameter
            {
                ParameterName = "@SumaIva",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = sumaIva ?? Convert.DBNull
            };
            // The filter strings from here down are sent exactly as given, with no trimming or
            // validation on this side. Any format the procedure expects inside them, such as lists
            // of codes, has to be built by the caller.
            var articuloIDParam = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloID ?? Convert.DBNull,
                Size = -1
            };
            var marcaIDParam = new SqlParameter
            {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = marcaID ?? Convert.DBNull,
                Size = -1
            };
            var zonaIDParam = new SqlParameter
            {
                ParameterName = "@zonaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = zonaID ?? Convert.DBNull,
                Size = -1
            };
            var lineaIDParam = new SqlParameter
            {
                ParameterName = "@lineaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = lineaID ?? Convert.DBNull,
                Size = -1
            };
            var grupoIDParam = new SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = grupoID ?? Convert.DBNull,
                Size = -1
            };
            var proveedorIDParam = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = proveedorID ?? Convert.DBNull,
                Size = -1
            };
            var clienteIDParam = new SqlParameter
            {
                ParameterName = "@clienteID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = clienteID ?? Convert.DBNull,
                Size = -1
            };
            // This uses the same nvarchar(max) mapping as the single-ID filters, so the caller's
            // string is passed through unchanged whatever it contains.
            var vendedoresParam = new SqlParameter
            {
                ParameterName = "@vendedores",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedores ?? Convert.DBNull,
                Size = -1
            };
            var grupoterIDParam = new SqlParameter
            {
                ParameterName = "@grupoterID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = grupoterID ?? Convert.DBNull,
                Size = -1
            };
            // Unlike the filters above, this parameter has a fixed Size of 8. For a
            // variable-length input, SqlClient sends at most Size characters, so a longer string
            // is cut without warning; a 10-character value arrives as its first 8 characters. Keep
            // this Size in line with the procedure's declared parameter length.
            var ciudadIDParam = new SqlParameter
            {
                ParameterName = "@ciudadID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ciudadID ?? Convert.DBNull,
                Size = 8
            };
            // Size 8 applies here too, so a cost-center code longer than 8 characters is truncated
            // before the procedure sees it.
            var ccostoIDParam = new SqlParameter
            {
                ParameterName = "@ccostoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ccostoID ?? Convert.DBNull,
                Size = 8
            };
            // Size is 6, so only the first 6 characters of bodegaID are sent. For example, a
            // 7-character code reaches the procedure with its last character removed.
            var bodegaIDParam = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? Convert.DBNull,
                Size = 6
            };
            var refproveeParam = new SqlParameter
            {
                ParameterName = "@refprovee",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = refprovee ?? Convert.DBNull,
                Size = -1
            };
            // Size is 3, the tightest limit in the list. Any tarivaID longer than 3 characters is
            // silently shortened to its first 3 characters.
            var tarivaIDParam = new SqlParameter
            {
                ParameterName = "@tarivaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tarivaID ?? Convert.DBNull,
                Size = 3
            };
            // This is a three-state Bit flag like the others: null is sent as NULL, not as false.
            var utilidadNegativaParam = new SqlParameter
            {
                ParameterName = "@UtilidadNegativa",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = utilidadNegativa ?? Convert.DBNull
            };
            var areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? Convert.DBNull,
                Size = -1
            };
            // Like most of the string filters, this one is nvarchar(max), so its length is not
            // limited here.
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? Convert.DBNull,
                Size = -1
            };
            var grupoctasIDParam = new SqlParameter
            {
                ParameterName = "@grupoctasID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = grupoctasID ?? Convert.DBNull,
                Size = -1
            };
            var tipodocsParam = new SqlParameter
            {
                ParameterName = "@tipodocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipodocs ?? Convert.DBNull,
                Size = -1
            };
            // This is the last input parameter, and it has to stay last in the EXEC text to match
            // its place in the procedure's parameter list.
            var verNombreComercialParam = new SqlParameter
            {
                ParameterName = "@VerNombreComercial",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = verNombreComercial ?? Convert.DBNull
            };
            // No Value is set because this parameter is output-only. It is filled from the `EXEC
            // @procResult = ...` assignment, which stores the procedure's RETURN status. A
            // procedure that ends without an explicit RETURN value gives 0.
            var procResultOut = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // The arguments after the procedure name are positional. SQL Server binds them by
            // their order in the procedure's own parameter list, not by the @names used here, so
            // reordering this list changes which value each procedure parameter receives.
            // Set<RecordVentas_Result> needs that type registered in the model, and its properties
            // are matched to the result columns by name. ToList runs the query right away; putting
            // LINQ operators before it would make EF Core try to wrap the EXEC in a subquery,
            // which SQL Server rejects.
            var retvalResult = this.Set<RecordVentas_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_RecordVentas] @Perini, @Perfin, @discri, @Camp1, @Camp2, @Camp3, @movimiento, @SumaIva, @articuloID, @marcaID, @zonaID, @lineaID, @grupoID, @proveedorID, @clienteID, @vendedores, @grupoterID, @ciudadID, @ccostoID, @bodegaID, @refprovee, @tarivaID, @UtilidadNegativa, @areadatosID, @empresaID, @grupoctasID, @tipodocs, @VerNombreComercial", periniParam, perfinParam, discriParam, camp1Param, camp2Param, camp3Param, movimientoParam, sumaIvaParam, articuloIDParam, marcaIDParam, zonaIDParam, lineaIDParam, grupoIDParam, proveedorIDParam, clienteIDParam, vendedoresParam, grupoterIDParam, ciudadIDParam, ccostoIDParam, bodegaIDParam, refproveeParam, tarivaIDParam, utilidadNegativaParam, areadatosIDParam, empresaIDParam, grupoctasIDParam, tipodocsParam, verNombreComercialParam, procResultOut).ToList();

            // This read is valid only because ToList has already consumed and closed the reader.
            // Reading Value before that point would not yet show the return status.
            procResult = (int)procResultOut.Value;

            // If the procedure produces no rows, this is an empty list, never null.
            return retvalResult;
        }

        public async Task<List<RecordVentas_Result>> GetRecordVentasAsync(DateTime? perini, DateTime? perfin, bool? discri, int? camp1, int? camp2, int? camp3, string movimiento, bool? sumaIva, string articuloID, string marcaID, string zonaID, string lineaID, string grupoID, string proveedorID, string clienteID, string vendedores, string grupoterID, string ciudadID, string ccostoID, string bodegaID, string refprovee, string tarivaID, bool? utilidadNegativa, string areadatosID, string empresaID, string grupoctasID, string tipodocs, bool? verNombreComercial)
        {
            // The parameter definitions below repeat the synchronous ones one for one: the same
            // names, types, sizes and null handling. Any change to the procedure's signature, or
            // to a Size limit such as the 8-character ciudadID, has to be made in both methods, or
            // the two entry points will send different values.
            var periniParam = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? Convert.DBNull
            };
            var perfinParam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? Convert.DBNull
            };
            var discriParam = new SqlParameter
            {
                ParameterName = "@discri",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = discri ?? Convert.DBNull
            };
            var camp1Param = new SqlParameter
            {
                ParameterName = "@Camp1",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = camp1 ?? Convert.DBNull,
                Precision = 10,
                Scale = 0
            };
            var camp2Param = new SqlParameter
            {
                ParameterName = "@Camp2",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = camp2 ?? Convert.DBNull,
                Precision = 10,
                Scale = 0
            };
            var camp3Param = new SqlParameter
            {
                ParameterName = "@Camp3",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = camp3 ?? Convert.DBNull,
                Precision = 10,
                Scale = 0
            };
            // This is nvarchar(max) as in the synchronous method, so movimiento is not truncated.
            var movimientoParam = new SqlParameter
            {
                ParameterName = "@movimiento",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = movimiento ?? Convert.DBNull,
                Size = -1
            };
            var sumaIvaParam = new SqlParameter
            {
                ParameterName = "@SumaIva",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = sumaIva ?? Convert.DBNull
            };
            var articuloIDParam = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloID ?? Convert.DBNull,
                Size = -1
            };
            var marcaIDParam = new SqlParameter
            {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = marcaID ?? Convert.DBNull,
                Size = -1
            };
            var zonaIDParam = new SqlParameter
            {
                ParameterName = "@zonaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = zonaID ?? Convert.DBNull,
                Size = -1
            };
            var lineaIDParam = new SqlParameter
            {
                ParameterName = "@lineaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = lineaID ?? Convert.DBNull,
                Size = -1
            };
            var grupoIDParam = new SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = grupoID ?? Convert.DBNull,
                Size = -1
            };
            var proveedorIDParam = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = proveedorID ?? Convert.DBNull,
                Size = -1
            };
            var clienteIDParam = new SqlParameter
            {
                ParameterName = "@clienteID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = clienteID ?? Convert.DBNull,
                Size = -1
            };
            var vendedoresParam = new SqlParameter
            {
                ParameterName = "@vendedores",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = vendedores ?? Convert.DBNull,
                Size = -1
            };
            var grupoterIDParam = new SqlParameter
            {
                ParameterName = "@grupoterID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = grupoterID ?? Convert.DBNull,
                Size = -1
            };
            // The 8-character limit applies here as well, so both entry points cut ciudadID and
            // ccostoID at the same length.
            var ciudadIDParam = new SqlParameter
            {
                ParameterName = "@ciudadID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ciudadID ?? Convert.DBNull,
                Size = 8
            };
            var ccostoIDParam = new SqlParameter
            {
                ParameterName = "@ccostoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ccostoID ?? Convert.DBNull,
                Size = 8
            };
            var bodegaIDParam = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? Convert.DBNull,
                Size = 6
            };
            var refproveeParam = new SqlParameter
            {
                ParameterName = "@refprovee",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = refprovee ?? Convert.DBNull,
                Size = -1
            };
            // The 3-character limit matches the synchronous method, so tarivaID values longer than
            // that are shortened the same way on both paths.
            var tarivaIDParam = new SqlParameter
            {
                ParameterName = "@tarivaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tarivaID ?? Convert.DBNull,
                Size = 3
            };
            var utilidadNegativaParam = new SqlParameter
            {
                ParameterName = "@UtilidadNegativa",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = utilidadNegativa ?? Convert.DBNull
            };
            var areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? Convert.DBNull,
                Size = -1
            };
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? Convert.DBNull,
                Size = -1
            };
            var grupoctasIDParam = new SqlParameter
            {
                ParameterName = "@grupoctasID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = grupoctasID ?? Convert.DBNull,
                Size = -1
            };
            var tipodocsParam = new SqlParameter
            {
                ParameterName = "@tipodocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipodocs ?? Convert.DBNull,
                Size = -1
            };
            // This is the final positional argument. Its position has to match the EXEC text below
            // and the procedure's own parameter order.
            var verNombreComercialParam = new SqlParameter
            {
                ParameterName = "@VerNombreComercial",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = verNombreComercial ?? Convert.DBNull
            };

            // The EXEC text has no `@procResult =` assignment, and no output parameter is passed.
            // ToListAsync runs the procedure and reads all rows without blocking the thread. Like
            // any DbContext operation, it must not overlap with another query on the same context
            // instance, so the caller has to await it before using the context again.
            return await this.Set<RecordVentas_Result>().FromSqlRaw("EXEC [dbo].[sp_RecordVentas] @Perini, @Perfin, @discri, @Camp1, @Camp2, @Camp3, @movimiento, @SumaIva, @articuloID, @marcaID, @zonaID, @lineaID, @grupoID, @proveedorID, @clienteID, @vendedores, @grupoterID, @ciudadID, @ccostoID, @bodegaID, @refprovee, @tarivaID, @UtilidadNegativa, @areadatosID, @empresaID, @grupoctasID, @tipodocs, @VerNombreComercial", periniParam, perfinParam, discriParam, camp1Param, camp2Param, camp3Param, movimientoParam, sumaIvaParam, articuloIDParam, marcaIDParam, zonaIDParam, lineaIDParam, grupoIDParam, proveedorIDParam, clienteIDParam, vendedoresParam, grupoterIDParam, ciudadIDParam, ccostoIDParam, bodegaIDParam, refproveeParam, tarivaIDParam, utilidadNegativaParam, areadatosIDParam, empresaIDParam, grupoctasIDParam, tipodocsParam, verNombreComercialParam).ToListAsync();
        }

        /// <summary>
        /// This overload is for callers that want only the rows. It forwards all five arguments
        /// unchanged, nulls included, to the overload that also reports a return status.
        /// </summary>
        public List<ReCostear_Result> GetReCostear(DateTime? perIni, DateTime? perFin, string articuloFiltID, string areadatosID, string empresaID)
        {
            // This local exists only to receive the out argument. Its value is thrown away when
            // the method returns.
            int procResult;
            // Any exception from the called overload passes through unchanged, and its row list is
            // returned as is.
            return GetReCostear(perIni, perFin, articuloFiltID, areadatosID, empresaID, out procResult);
        }
    }
}
