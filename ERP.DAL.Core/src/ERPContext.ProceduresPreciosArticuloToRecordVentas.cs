/*
 * Runs SQL Server stored procedures for article prices, article-supplier lookups and sales
 * records, and returns their rows through the EF Core context. Each method builds typed
 * SqlParameters and turns a null argument into DBNull so the procedure gets SQL NULL. It then runs
 * an EXEC through FromSqlRaw on the set for the result type and reads every row into a list. The
 * synchronous overloads without an out argument call an overload that also reads the procedure's
 * RETURN value through an output parameter; the async variants shown skip that value. The argument
 * order in each EXEC text must match the procedure's positional signature.
 */
using ERP.Entities.Results;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Core;

public partial class ERPContext : DbContext, IERPContext
{
    #region StoreProcedures

    /// <summary>
    /// Sends fourteen optional filters to sp_PreciosArticulo and returns its rows; any argument
    /// left null reaches the procedure as NULL. The procedure's return code is not read here.
    /// </summary>
    public async Task<List<PreciosArticulo_Result>> GetPreciosArticuloAsync(DateTime? periodo, int? tipoCosto,
        string bodegaID, bool? esListprecioGeneral, string listprecioID, bool? esPrePos, string lineaID,
        string tarivaID, string grupoID, string marcaID, string proveedorID, string compras, string areadatosID,
        string empresaID)
    {
        // SqlDbType.Date sends only the calendar day, so the time part of periodo does not reach
        // the procedure.
        var periodoParameter = new SqlParameter
        {
            ParameterName = "@Periodo",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = periodo ?? (object)DBNull.Value
        };

        // A null tipoCosto becomes DBNull, so the procedure sees NULL rather than zero.
        var tipoCostoParameter = new SqlParameter
        {
            ParameterName = "@TipoCosto",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Input,
            Value = tipoCosto ?? (object)DBNull.Value, Precision = 10, Scale = 0
        };

        // For NVarChar parameters, Size caps the length sent, and a longer string is cut to that
        // length. With Size 3, a bodegaID of "ABCD" reaches the procedure as "ABC".
        var bodegaIDParameter = new SqlParameter
        {
            ParameterName = "@bodegaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = bodegaID ?? (object)DBNull.Value, Size = 3
        };

        var esListprecioGeneralParameter = new SqlParameter
        {
            ParameterName = "@esListprecioGeneral",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = esListprecioGeneral ?? (object)DBNull.Value
        };

        // Size -1 maps to nvarchar(max), so listprecioID is sent at full length with no cap.
        var listprecioIDParameter = new SqlParameter
        {
            ParameterName = "@listprecioID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = listprecioID ?? (object)DBNull.Value, Size = -1
        };

        var esPrePosParameter = new SqlParameter
        {
            ParameterName = "@EsPrePos",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = esPrePos ?? (object)DBNull.Value
        };

        // The caps differ per filter: 7 characters for lineaID, and 8 for grupoID and marcaID
        // below.
        var lineaIDParameter = new SqlParameter
        {
            ParameterName = "@lineaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = lineaID ?? (object)DBNull.Value, Size = 7
        };

        var tarivaIDParameter = new SqlParameter
        {
            ParameterName = "@tarivaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = tarivaID ?? (object)DBNull.Value, Size = 3
        };

        var grupoIDParameter = new SqlParameter
        {
            ParameterName = "@grupoID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = grupoID ?? (object)DBNull.Value, Size = 8
        };

        var marcaIDParameter = new SqlParameter
        {
            ParameterName = "@marcaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = marcaID ?? (object)DBNull.Value, Size = 8
        };

        // The proveedorID cap of 12 matches the one used in the sp_ProvArt calls further down.
        var proveedorIDParameter = new SqlParameter
        {
            ParameterName = "@proveedorID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = proveedorID ?? (object)DBNull.Value, Size = 12
        };

        var comprasParameter = new SqlParameter
        {
            ParameterName = "@Compras",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = compras ?? (object)DBNull.Value, Size = -1
        };

        var areadatosIDParameter = new SqlParameter
        {
            ParameterName = "@areadatosID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = areadatosID ?? (object)DBNull.Value, Size = -1
        };

        var empresaIDParameter = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID ?? (object)DBNull.Value, Size = -1
        };

        // FromSqlRaw binds each SqlParameter by the name used in the SQL text, while the procedure
        // receives the values by position. Inserting or reordering a name in the EXEC string
        // therefore shifts which value each procedure argument gets. Adding LINQ operators before
        // ToListAsync would make EF Core wrap the EXEC in a subquery, which SQL Server does not
        // accept.
        return await Set<PreciosArticulo_Result>()
            .FromSqlRaw(
                "EXEC [dbo].[sp_PreciosArticulo] @Periodo, @TipoCosto, @bodegaID, @esListprecioGeneral, @listprecioID, @EsPrePos, @lineaID, @tarivaID, @grupoID, @marcaID, @proveedorID, @Compras, @areadatosID, @empresaID",
                periodoParameter, tipoCostoParameter, bodegaIDParameter, esListprecioGeneralParameter,
                listprecioIDParameter, esPrePosParameter, lineaIDParameter, tarivaIDParameter, grupoIDParameter,
                marcaIDParameter, proveedorIDParameter, comprasParameter, areadatosIDParameter, empresaIDParameter)
            .ToListAsync();
    }

    /// <summary>
    /// Calls the overload that captures the return code and throws that code away.
    /// </summary>
    public List<ProvArt_Result> GetProvArt(string articuloID, string proveedorID, string empresaID)
    {
        return GetProvArt(articuloID, proveedorID, empresaID, out var procResult);
    }

    /// <summary>
    /// Runs sp_ProvArt for one article, supplier and company and reports the procedure's RETURN
    /// value through procResult.
    /// </summary>
    public List<ProvArt_Result> GetProvArt(string articuloID, string proveedorID, string empresaID,
        out int procResult)
    {
        // articuloID is capped at 35 characters, so a longer code is sent cut to its first 35.
        var articuloIDParameter = new SqlParameter
        {
            ParameterName = "@articuloID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = articuloID ?? (object)DBNull.Value, Size = 35
        };

        var proveedorIDParameter = new SqlParameter
        {
            ParameterName = "@proveedorID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = proveedorID ?? (object)DBNull.Value, Size = 12
        };

        var empresaIDParameter = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID ?? (object)DBNull.Value, Size = -1
        };

        // This output parameter has no Value of its own; the `EXEC @procResult =` form fills it
        // with the procedure's RETURN value.
        var procResultParameter = new SqlParameter
        {
            ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Output
        };

        // ToList reads every row synchronously, blocking the calling thread until the procedure
        // finishes.
        var result = Set<ProvArt_Result>()
            .FromSqlRaw(
                "EXEC @procResult = [dbo].[sp_ProvArt] @articuloID, @proveedorID, @empresaID",
                articuloIDParameter, proveedorIDParameter, empresaIDParameter, procResultParameter)
            .ToList();

        // This runs only after ToList because SqlClient fills output parameters once the result
        // rows have been read to the end. Reading the value before that would not yet give the
        // return code.
        procResult = (int)procResultParameter.Value;
        return result;
    }

    /// <summary>
    /// Runs the same sp_ProvArt call asynchronously with the same parameter caps, but its EXEC has
    /// no assignment, so the return code is not available to callers.
    /// </summary>
    public async Task<List<ProvArt_Result>> GetProvArtAsync(string articuloID, string proveedorID, string empresaID)
    {
        var articuloIDParameter = new SqlParameter
        {
            ParameterName = "@articuloID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = articuloID ?? (object)DBNull.Value, Size = 35
        };

        var proveedorIDParameter = new SqlParameter
        {
            ParameterName = "@proveedorID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = proveedorID ?? (object)DBNull.Value, Size = 12
        };

        var empresaIDParameter = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID ?? (object)DBNull.Value, Size = -1
        };

        // Nothing is composed onto the EXEC before ToListAsync, so the rows come back exactly as
        // the procedure returns them.
        return await Set<ProvArt_Result>()
            .FromSqlRaw(
                "EXEC [dbo].[sp_ProvArt] @articuloID, @proveedorID, @empresaID",
                articuloIDParameter, proveedorIDParameter, empresaIDParameter)
            .ToListAsync();
    }

    /// <summary>
    /// Calls the two-argument procedure overload and throws away its return code.
    /// </summary>
    public List<ProvArt2_Result> GetProvArt2(string articuloID, string empresaID)
    {
        return GetProvArt2(articuloID, empresaID, out var procResult);
    }

    /// <summary>
    /// Same pattern as the sp_ProvArt overload, for sp_ProvArt2: it filters by article and company
    /// only, without a supplier, and hands back the RETURN value through procResult.
    /// </summary>
    public List<ProvArt2_Result> GetProvArt2(string articuloID, string empresaID, out int procResult)
    {
        var articuloIDParameter = new SqlParameter
        {
            ParameterName = "@articuloID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = articuloID ?? (object)DBNull.Value, Size = 35
        };

        var empresaIDParameter = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID ?? (object)DBNull.Value, Size = -1
        };


        // Filled by the `EXEC @procResult =` assignment, in the same way as in the sp_ProvArt
        // overload.
        var procResultParameter = new SqlParameter
        {
            ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Output
        };

        // Parameter names in this text must match those set above, because FromSqlRaw binds the
        // SqlParameter objects by name.
        var result = Set<ProvArt2_Result>()
            .FromSqlRaw(
                "EXEC @procResult = [dbo].[sp_ProvArt2] @articuloID, @empresaID",
                articuloIDParameter, empresaIDParameter, procResultParameter)
            .ToList();

        // This is read after ToList has read all rows, when SqlClient has filled in the output
        // value.
        procResult = (int)procResultParameter.Value;
        return result;
    }

    /// <summary>
    /// Asynchronous sp_ProvArt2 call with the same article and company caps as the synchronous one,
    /// without reading the return code.
    /// </summary>
    public async Task<List<ProvArt2_Result>> GetProvArt2Async(string articuloID, string empresaID)
    {
        var articuloIDParameter = new SqlParameter
        {
            ParameterName = "@articuloID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = articuloID ?? (object)DBNull.Value, Size = 35
        };

        var empresaIDParameter = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID ?? (object)DBNull.Value, Size = -1
        };

        // The rows are read into a list here, so the procedure runs when this line is awaited.
        return await Set<ProvArt2_Result>()
            .FromSqlRaw(
                "EXEC [dbo].[sp_ProvArt2] @articuloID, @empresaID",
                articuloIDParameter, empresaIDParameter)
            .ToListAsync();
    }

    /// <summary>
    /// Takes twenty-eight optional sales-report filters and returns the rows of the procedure
    /// behind them. It passes every argument unchanged, in the same order, to the overload that
    /// also exposes the return code.
    /// </summary>
    public List<RecordVentas_Result> GetRecordVentas(DateTime? perini, DateTime? perfin, bool? discri, int? camp1,
        int? camp2, int? camp3, string movimiento, bool? sumaIva, string articuloID, string marcaID, string zonaID,
        string lineaID, string grupoID, string proveedorID, string clienteID, string vendedores, string grupoterID,
        string ciudadID, string ccostoID, string bodegaID, string refprovee, string tarivaID, bool? utilidadNegativa,
        string areadatosID, string empresaID, string grupoctasID, string tipodocs, bool? verNombreComercial)
    {
        // The out value is captured only to satisfy the overload's signature and is dropped when
        // this method returns.
        return GetRecordVentas(perini, perfin, discri, camp1, camp2, camp3, movimiento, sumaIva, articuloID, marcaID,
            zonaID, lineaID, grupoID, proveedorID, clienteID, vendedores, grupoterID, ciudadID, ccostoID, bodegaID,
            refprovee, tarivaID, utilidadNegativa, areadatosID, empresaID, grupoctasID, tipodocs, verNombreComercial,
            out var procResult);
    }

    #endregion
}
