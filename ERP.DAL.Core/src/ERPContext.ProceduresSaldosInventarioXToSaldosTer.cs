/*
 * Runs three stored procedures (sp_SaldosInventarioX, sp_SaldosParaDepreciar and sp_SaldosTer)
 * through EF Core's FromSqlRaw and maps each result row to its result type. Every method builds a
 * new SqlParameter for each argument and turns C# null into DBNull.Value, so a missing filter
 * reaches the procedure as SQL NULL. The parameters are then named in the EXEC text in the
 * procedure's declared order. The synchronous methods also capture the procedure's RETURN value
 * through an output parameter, which they read only after the rows have been fully materialized.
 * Their overloads without an out argument call them and drop that value. The asynchronous
 * depreciation method repeats the whole parameter setup and does not capture the return code.
 */
using ERP.Entities;
using ERP.Entities.Results;
using Microsoft.EntityFrameworkCore;
using Microsoft.Data.SqlClient;
using System.Data;
using System.Linq.Expressions;
using Fennetix.Common.Core;
using System.Data.Common;

namespace ERP.DAL.Core;

public partial class ERPContext : DbContext, IERPContext
{

    /// <summary>
    /// Runs sp_SaldosInventarioX and maps every row to SaldosInventarioX_Result. Every filter is
    /// optional: a null argument reaches the procedure as SQL NULL, and the procedure alone decides
    /// what NULL means for that filter. The procedure's return code is not read here.
    /// </summary>
    public async Task<List<SaldosInventarioX_Result>> GetSaldosInventarioXAsync(DateTime? perini, DateTime? perfin, string? bodegaID, string? proveedorID, bool? inactivos, bool? impoconsimple, bool? porcerenta, bool? saldosCero, bool? costopromedio, string? articuloID, string? lineaID, string? grupoID, string? marcaID, string? tarivaID, bool? espos, string? listprecioID, string? areadatosID, string? empresaID, bool? consolidado, int? valorizacionInventario)
    {
        // SqlDbType.Date keeps only the calendar day, so any time of day in perini is dropped
        // before the procedure sees it.
        var perini_parameter = new SqlParameter
        {
            ParameterName = "@Perini",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perini == null ? DBNull.Value : perini
        };
        // Same day-only rule as perini. A perfin that carries a late time of day still arrives as
        // that day alone, so whether the end day counts in full is decided by the procedure.
        var perfin_parameter = new SqlParameter
        {
            ParameterName = "@Perfin",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perfin == null ? DBNull.Value : perfin
        };
        // Size -1 sends the value as nvarchar(max), so no length limit applies on the client side.
        var bodegaID_parameter = new SqlParameter
        {
            ParameterName = "@bodegaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = bodegaID,
            Size = -1
        };
        // A SqlParameter whose Value is C# null is not sent at all, and the procedure then fails
        // for a missing argument. DBNull.Value is what sends SQL NULL.
        if (bodegaID_parameter.Value == null) bodegaID_parameter.Value = DBNull.Value;
        // Like bodegaID, proveedorID is sent as nvarchar(max), so a value of any length is sent
        // whole.
        var proveedorID_parameter = new SqlParameter
        {
            ParameterName = "@proveedorID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = proveedorID,
            Size = -1
        };
        // The check runs after the initializer because Value was set directly from the string.
        // Only at this point is a missing filter swapped for DBNull.Value.
        if (proveedorID_parameter.Value == null) proveedorID_parameter.Value = DBNull.Value;
        // Bit parameters carry three states: true arrives as 1, false as 0 and null as NULL. The
        // conditional puts DBNull.Value in place of null in one step, so no separate check
        // follows.
        var inactivos_parameter = new SqlParameter
        {
            ParameterName = "@inactivos",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = inactivos == null ? DBNull.Value : inactivos
        };
        // Same three-state bit as inactivos: to the procedure, false and null are different
        // values.
        var impoconsimple_parameter = new SqlParameter
        {
            ParameterName = "@impoconsimple",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = impoconsimple == null ? DBNull.Value : impoconsimple
        };
        // Three-state bit. Passing null does not mean false here.
        var porcerenta_parameter = new SqlParameter
        {
            ParameterName = "@porcerenta",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = porcerenta == null ? DBNull.Value : porcerenta
        };
        // If this parameter is renamed, the change must be made in ParameterName and in the EXEC
        // text together, because the text refers to the parameter by this name.
        var saldosCero_parameter = new SqlParameter
        {
            ParameterName = "@SaldosCero",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = saldosCero == null ? DBNull.Value : saldosCero
        };
        // Another three-state bit. An unset costopromedio is sent as NULL, not 0.
        var costopromedio_parameter = new SqlParameter
        {
            ParameterName = "@costopromedio",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = costopromedio == null ? DBNull.Value : costopromedio
        };
        // With a fixed Size, SqlClient cuts longer strings to that length before sending. A
        // 40-character articuloID arrives as its first 35 characters. The same applies to lineaID
        // (7), grupoID (8), marcaID (8) and tarivaID (3).
        var articuloID_parameter = new SqlParameter
        {
            ParameterName = "@articuloID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = articuloID,
            Size = 35
        };
        // Cutting to Size only touches real strings. Once Value is DBNull.Value, there is no
        // length to cut.
        if (articuloID_parameter.Value == null) articuloID_parameter.Value = DBNull.Value;
        // Cut to 7 characters: a 9-character lineaID such as ABCDEFGHI is sent as ABCDEFG.
        var lineaID_parameter = new SqlParameter
        {
            ParameterName = "@lineaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = lineaID,
            Size = 7
        };
        if (lineaID_parameter.Value == null) lineaID_parameter.Value = DBNull.Value;
        // Cut to 8 characters, the same limit marcaID uses below.
        var grupoID_parameter = new SqlParameter
        {
            ParameterName = "@grupoID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = grupoID,
            Size = 8
        };
        if (grupoID_parameter.Value == null) grupoID_parameter.Value = DBNull.Value;
        var marcaID_parameter = new SqlParameter
        {
            ParameterName = "@marcaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = marcaID,
            Size = 8
        };
        if (marcaID_parameter.Value == null) marcaID_parameter.Value = DBNull.Value;
        // Cut to 3 characters: a tarivaID of 1234 is sent as 123.
        var tarivaID_parameter = new SqlParameter
        {
            ParameterName = "@tarivaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = tarivaID,
            Size = 3
        };
        if (tarivaID_parameter.Value == null) tarivaID_parameter.Value = DBNull.Value;
        // Three-state bit like the other flags: null is sent as NULL.
        var espos_parameter = new SqlParameter
        {
            ParameterName = "@espos",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = espos == null ? DBNull.Value : espos
        };
        // nvarchar(max), so a listprecioID of any length is sent whole.
        var listprecioID_parameter = new SqlParameter
        {
            ParameterName = "@listprecioID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = listprecioID,
            Size = -1
        };
        if (listprecioID_parameter.Value == null) listprecioID_parameter.Value = DBNull.Value;
        // areadatosID and empresaID are nvarchar(max) here, as in the other two procedures of this
        // file.
        var areadatosID_parameter = new SqlParameter
        {
            ParameterName = "@areadatosID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = areadatosID,
            Size = -1
        };
        if (areadatosID_parameter.Value == null) areadatosID_parameter.Value = DBNull.Value;
        var empresaID_parameter = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID,
            Size = -1
        };
        if (empresaID_parameter.Value == null) empresaID_parameter.Value = DBNull.Value;
        // Three-state bit. A null consolidado reaches the procedure as NULL.
        var consolidado_parameter = new SqlParameter
        {
            ParameterName = "@consolidado",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = consolidado == null ? DBNull.Value : consolidado
        };
        // The int? is boxed into Value, so a null valorizacionInventario reaches the procedure as
        // NULL rather than 0.
        var valorizacionInventario_parameter = new SqlParameter
        {
            ParameterName = "@ValorizacionInventario",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Input,
            Precision = 10,
            Scale = 0,
            Value = valorizacionInventario == null ? DBNull.Value : valorizacionInventario
        };
        // Parameters are bound by position, not by name, so the order of the @names in this EXEC
        // text must match the procedure's declared parameter order. Swapping two parameters of the
        // same type would still run, but with the filters mixed up.
        return await Set<SaldosInventarioX_Result>()
            .FromSqlRaw("EXEC [dbo].[sp_SaldosInventarioX] @Perini, @Perfin, @bodegaID, @proveedorID, @inactivos, @impoconsimple, @porcerenta, @SaldosCero, @costopromedio, @articuloID, @lineaID, @grupoID, @marcaID, @tarivaID, @espos, @listprecioID, @areadatosID, @empresaID, @consolidado, @ValorizacionInventario", perini_parameter, perfin_parameter, bodegaID_parameter, proveedorID_parameter, inactivos_parameter, impoconsimple_parameter, porcerenta_parameter, saldosCero_parameter, costopromedio_parameter, articuloID_parameter, lineaID_parameter, grupoID_parameter, marcaID_parameter, tarivaID_parameter, espos_parameter, listprecioID_parameter, areadatosID_parameter, empresaID_parameter, consolidado_parameter, valorizacionInventario_parameter)
            .ToListAsync();
    }


    /// <summary>
    /// Synchronous form that also reports the procedure's RETURN value through procResult.
    /// Positional parameters are bound as in the inventory query.
    /// </summary>
    public List<SaldosParaDepreciar_Result>? GetSaldosParaDepreciar(DateTime? fechaCorte, string? cuentaID, string? articuloID, string? bodegaID, string? lineaID, string? terceroID, string? ccostoID, string? areadatosID, string? empresaID, out int procResult)
    {
        // Only the calendar day of fechaCorte is sent; any time of day is dropped by
        // SqlDbType.Date.
        var fechaCorte_parameter = new SqlParameter
        {
            ParameterName = "@FechaCorte",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = fechaCorte == null ? DBNull.Value : fechaCorte
        };
        // Unlike the inventory query, every text filter here is nvarchar(max), so articuloID and
        // lineaID are not cut to a fixed length.
        var cuentaID_parameter = new SqlParameter
        {
            ParameterName = "@cuentaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = cuentaID,
            Size = -1
        };
        // A null cuentaID becomes SQL NULL. An empty string is not null, so it is sent as an empty
        // string.
        if (cuentaID_parameter.Value == null) cuentaID_parameter.Value = DBNull.Value;
        var articuloID_parameter = new SqlParameter
        {
            ParameterName = "@articuloID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = articuloID,
            Size = -1
        };
        // Because Size is -1 here, an articuloID longer than 35 characters is sent in full, unlike
        // in the inventory query.
        if (articuloID_parameter.Value == null) articuloID_parameter.Value = DBNull.Value;
        var bodegaID_parameter = new SqlParameter
        {
            ParameterName = "@bodegaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = bodegaID,
            Size = -1
        };
        // Same null-to-DBNull swap as the filters above. Each parameter needs its own check
        // because each one started from its own string.
        if (bodegaID_parameter.Value == null) bodegaID_parameter.Value = DBNull.Value;
        var lineaID_parameter = new SqlParameter
        {
            ParameterName = "@lineaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = lineaID,
            Size = -1
        };
        // lineaID is also sent uncut here, while the inventory query cuts it to 7 characters.
        if (lineaID_parameter.Value == null) lineaID_parameter.Value = DBNull.Value;
        var terceroID_parameter = new SqlParameter
        {
            ParameterName = "@terceroID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = terceroID,
            Size = -1
        };
        if (terceroID_parameter.Value == null) terceroID_parameter.Value = DBNull.Value;
        var ccostoID_parameter = new SqlParameter
        {
            ParameterName = "@ccostoID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = ccostoID,
            Size = -1
        };
        if (ccostoID_parameter.Value == null) ccostoID_parameter.Value = DBNull.Value;
        var areadatosID_parameter = new SqlParameter
        {
            ParameterName = "@areadatosID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = areadatosID,
            Size = -1
        };
        if (areadatosID_parameter.Value == null) areadatosID_parameter.Value = DBNull.Value;
        var empresaID_parameter = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID,
            Size = -1
        };
        // empresaID follows the same rule: null becomes SQL NULL, and any other string is sent
        // unchanged.
        if (empresaID_parameter.Value == null) empresaID_parameter.Value = DBNull.Value;
        var procResult_parameter = new SqlParameter
        {
            ParameterName = "@procResult",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Output
        };
        // "EXEC @procResult = ..." captures the procedure's RETURN value in an output parameter.
        // It is not one of the procedure's own arguments, so it is left out of the positional
        // list. SQL Server returns 0 when the procedure ends without an explicit RETURN.
        var resultado= Set<SaldosParaDepreciar_Result>()
            .FromSqlRaw("EXEC @procResult = [dbo].[sp_SaldosParaDepreciar] @FechaCorte, @cuentaID, @articuloID, @bodegaID, @lineaID, @terceroID, @ccostoID, @areadatosID, @empresaID", fechaCorte_parameter, cuentaID_parameter, articuloID_parameter, bodegaID_parameter, lineaID_parameter, terceroID_parameter, ccostoID_parameter, areadatosID_parameter, empresaID_parameter, procResult_parameter)
            .ToList();
        // Output values are filled in only after the result set has been read to the end and the
        // reader closed. This read must therefore stay after ToList(); moving it before the query
        // runs would find no value.
        procResult = (int)procResult_parameter.Value;
        // ToList never returns null, so despite the nullable return type the caller always gets a
        // list. That list is empty when the procedure yields no rows.
        return resultado;
    }
    /// <summary>
    /// Convenience overload for callers that do not need the return code. The code is still
    /// captured, then discarded.
    /// </summary>
    public List<SaldosParaDepreciar_Result>? GetSaldosParaDepreciar(DateTime? fechaCorte, string? cuentaID, string? articuloID, string? bodegaID, string? lineaID, string? terceroID, string? ccostoID, string? areadatosID, string? empresaID)
    {
        // The out variable receives the return code and goes out of scope unread. The rows are the
        // same list the full overload builds.
        return GetSaldosParaDepreciar(fechaCorte, cuentaID, articuloID, bodegaID, lineaID, terceroID, ccostoID, areadatosID, empresaID, out int procResult);
    }
    public async Task<List<SaldosParaDepreciar_Result>> GetSaldosParaDepreciarAsync(DateTime? fechaCorte, string? cuentaID, string? articuloID, string? bodegaID, string? lineaID, string? terceroID, string? ccostoID, string? areadatosID, string? empresaID)
    {
        // Each call needs new SqlParameter objects, because SqlClient rejects a parameter that
        // already belongs to another command's collection. The setup is therefore written out
        // again here rather than shared with the synchronous method.
        var fechaCorte_parameter = new SqlParameter
        {
            ParameterName = "@FechaCorte",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = fechaCorte == null ? DBNull.Value : fechaCorte
        };
        var cuentaID_parameter = new SqlParameter
        {
            ParameterName = "@cuentaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = cuentaID,
            Size = -1
        };
        // Same null handling as the synchronous method: a null cuentaID is sent as SQL NULL.
        if (cuentaID_parameter.Value == null) cuentaID_parameter.Value = DBNull.Value;
        var articuloID_parameter = new SqlParameter
        {
            ParameterName = "@articuloID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = articuloID,
            Size = -1
        };
        if (articuloID_parameter.Value == null) articuloID_parameter.Value = DBNull.Value;
        var bodegaID_parameter = new SqlParameter
        {
            ParameterName = "@bodegaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = bodegaID,
            Size = -1
        };
        if (bodegaID_parameter.Value == null) bodegaID_parameter.Value = DBNull.Value;
        // lineaID stays nvarchar(max) in this form as well, so it is not cut to a fixed length.
        var lineaID_parameter = new SqlParameter
        {
            ParameterName = "@lineaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = lineaID,
            Size = -1
        };
        if (lineaID_parameter.Value == null) lineaID_parameter.Value = DBNull.Value;
        var terceroID_parameter = new SqlParameter
        {
            ParameterName = "@terceroID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = terceroID,
            Size = -1
        };
        if (terceroID_parameter.Value == null) terceroID_parameter.Value = DBNull.Value;
        var ccostoID_parameter = new SqlParameter
        {
            ParameterName = "@ccostoID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = ccostoID,
            Size = -1
        };
        if (ccostoID_parameter.Value == null) ccostoID_parameter.Value = DBNull.Value;
        var areadatosID_parameter = new SqlParameter
        {
            ParameterName = "@areadatosID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = areadatosID,
            Size = -1
        };
        if (areadatosID_parameter.Value == null) areadatosID_parameter.Value = DBNull.Value;
        var empresaID_parameter = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID,
            Size = -1
        };
        // This is the last of the eight text filters. All of them must be swapped to DBNull.Value
        // before the query runs, or a null one would leave its placeholder without a value.
        if (empresaID_parameter.Value == null) empresaID_parameter.Value = DBNull.Value;
        // Without "EXEC @procResult =", the return code is neither captured nor checked, and only
        // the rows come back. Awaiting ToListAsync reads the result set without blocking the
        // calling thread.
        return await Set<SaldosParaDepreciar_Result>()
            .FromSqlRaw("EXEC [dbo].[sp_SaldosParaDepreciar] @FechaCorte, @cuentaID, @articuloID, @bodegaID, @lineaID, @terceroID, @ccostoID, @areadatosID, @empresaID", fechaCorte_parameter, cuentaID_parameter, articuloID_parameter, bodegaID_parameter, lineaID_parameter, terceroID_parameter, ccostoID_parameter, areadatosID_parameter, empresaID_parameter)
            .ToListAsync();
    }

    /// <summary>
    /// Runs sp_SaldosTer and returns its rows together with its RETURN value. cuentas, terceros and
    /// ccostos go through unchanged as nvarchar(max); any format the procedure expects inside them
    /// is its own rule, not checked here.
    /// </summary>
    public List<SaldosTer_Result>? GetSaldosTer(DateTime? perIniD, DateTime? perFinD, bool? historico, string? cuentas, string? terceros, string? ccostos, string? areadatosID, string? empresaID, bool? consolidado, out int procResult)
    {
        // The start and end of the period are sent as dates only, as in the inventory query.
        var perIniD_parameter = new SqlParameter
        {
            ParameterName = "@PerIniD",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perIniD == null ? DBNull.Value : perIniD
        };
        var perFinD_parameter = new SqlParameter
        {
            ParameterName = "@PerFinD",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perFinD == null ? DBNull.Value : perFinD
        };
        // A null historico is sent as SQL NULL, not false; the procedure decides how NULL compares
        // with 0.
        var historico_parameter = new SqlParameter
        {
            ParameterName = "@Historico",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = historico == null ? DBNull.Value : historico
        };
        var cuentas_parameter = new SqlParameter
        {
            ParameterName = "@cuentas",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = cuentas,
            Size = -1
        };
        // A null cuentas becomes SQL NULL. An empty string is still a string and is sent as an
        // empty string, not as NULL.
        if (cuentas_parameter.Value == null) cuentas_parameter.Value = DBNull.Value;
        var terceros_parameter = new SqlParameter
        {
            ParameterName = "@terceros",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = terceros,
            Size = -1
        };
        if (terceros_parameter.Value == null) terceros_parameter.Value = DBNull.Value;
        var ccostos_parameter = new SqlParameter
        {
            ParameterName = "@ccostos",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = ccostos,
            Size = -1
        };
        // ccostos follows the same swap as cuentas and terceros, so any of the three lists can be
        // left out by passing null.
        if (ccostos_parameter.Value == null) ccostos_parameter.Value = DBNull.Value;
        var areadatosID_parameter = new SqlParameter
        {
            ParameterName = "@areadatosID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = areadatosID,
            Size = -1
        };
        if (areadatosID_parameter.Value == null) areadatosID_parameter.Value = DBNull.Value;
        var empresaID_parameter = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID,
            Size = -1
        };
        if (empresaID_parameter.Value == null) empresaID_parameter.Value = DBNull.Value;
        // Three-state bit. A null consolidado is sent as NULL, not false.
        var consolidado_parameter = new SqlParameter
        {
            ParameterName = "@consolidado",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = consolidado == null ? DBNull.Value : consolidado
        };
        // Declared as Int with Output direction and no Value. The cast after ToList() expects
        // SqlClient to have written an int into it.
        var procResult_parameter = new SqlParameter
        {
            ParameterName = "@procResult",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Output
        };
        // Same binding rules as the depreciation query: positional order must match the procedure,
        // and @procResult only receives the RETURN value.
        var resultado = Set<SaldosTer_Result>()
            .FromSqlRaw("EXEC @procResult = [dbo].[sp_SaldosTer] @PerIniD, @PerFinD, @Historico, @cuentas, @terceros, @ccostos, @areadatosID, @empresaID, @consolidado", perIniD_parameter, perFinD_parameter, historico_parameter, cuentas_parameter, terceros_parameter, ccostos_parameter, areadatosID_parameter, empresaID_parameter, consolidado_parameter, procResult_parameter)
            .ToList();
        // Read only after ToList() has consumed the rows, for the same reason as in
        // GetSaldosParaDepreciar.
        procResult = (int)procResult_parameter.Value;
        // Never null, for the same reason as in GetSaldosParaDepreciar: ToList always yields a
        // list.
        return resultado;
    }
    /// <summary>
    /// Convenience overload that runs the same query and drops the return code.
    /// </summary>
    public List<SaldosTer_Result>? GetSaldosTer(DateTime? perIniD, DateTime? perFinD, bool? historico, string? cuentas, string? terceros, string? ccostos, string? areadatosID, string? empresaID, bool? consolidado)
    {
        // Delegates to the overload above, and the return code that overload captures is discarded
        // here.
        return GetSaldosTer(perIniD, perFinD, historico, cuentas, terceros, ccostos, areadatosID, empresaID, consolidado, out int procResult);
    }

}
