/*
 * Exposes SQL Server stored procedures as typed methods on the EF Core context, each returning the
 * procedure's rows as a list of a result type. The methods that build parameters turn every
 * nullable argument into a SqlParameter, using DBNull.Value for null so the procedure receives SQL
 * NULL. They then run a fixed EXEC statement through FromSqlRaw on the matching Set<T>().
 * Overloads with an out int also bind an output parameter to the procedure's return status and
 * read it after the rows are materialised. The shorter overloads forward to those and discard the
 * status, and the async variants bind only the inputs.
 */
using ERP.Entities.Results;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Core;

public partial class ERPContext
{
    /// <summary>
    /// Builds thirty-eight input parameters, runs spSalinvX5V3 once and buffers every row it
    /// returns as SalinvX5V3_Result; no return status is captured. The bools go as SQL bit, the
    /// strings as nvarchar, the dates as date and the one integer as int, and a null in any of them
    /// becomes SQL NULL.
    /// </summary>
    public async Task<List<SalinvX5V3_Result>> GetSalinvX5V3Async(DateTime? perini, DateTime? perfin, DateTime? periniV, DateTime? perfinV, string campo1, string campo2, string ordenar, string bodegaID, string tarivaID, string lineaID, string articuloID, string marcaID, string grupoID, string proveedorID, string refprovee, string listprecioID, bool? saldosCero, string valorinve, bool? exsincant, bool? verrefprov, bool? ocusaldo, bool? ocucosto, bool? vermarca, bool? solocantnega, bool? solocostonega, bool? incluirinactivos, bool? vercodbar, bool? sumimpocon, bool? porcerenta, bool? costopromedio, bool? espos, bool? verpresentaciones, bool? versoloinactivos, string areadatosID, string empresaID, bool? consolidado, int? valorizacionInventario, string ubica)
    {
        // The cast to object is needed because ?? needs one common type on both sides.
        // SqlDbType.Date carries only the calendar day, so any time of day on perini does not
        // reach the procedure; the other three dates behave the same.
        var perini_ = new SqlParameter
        {
            ParameterName = "@Perini",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perini ?? (object)DBNull.Value,
        };

        var perfin_ = new SqlParameter
        {
            ParameterName = "@Perfin",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perfin ?? (object)DBNull.Value,
        };

        var periniV_ = new SqlParameter
        {
            ParameterName = "@PeriniV",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = periniV ?? (object)DBNull.Value,
        };

        var perfinV_ = new SqlParameter
        {
            ParameterName = "@PerfinV",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perfinV ?? (object)DBNull.Value,
        };

        // Size -1 declares nvarchar(max), so campo1 is sent with no length limit; every text
        // parameter below that also uses -1 is unbounded in the same way.
        var campo1_ = new SqlParameter
        {
            ParameterName = "@campo1",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = campo1 ?? (object)DBNull.Value,
            Size = -1,
        };

        var campo2_ = new SqlParameter
        {
            ParameterName = "@campo2",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = campo2 ?? (object)DBNull.Value,
            Size = -1,
        };

        var ordenar_ = new SqlParameter
        {
            ParameterName = "@ordenar",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = ordenar ?? (object)DBNull.Value,
            Size = -1,
        };

        var bodegaID_ = new SqlParameter
        {
            ParameterName = "@bodegaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = bodegaID ?? (object)DBNull.Value,
            Size = -1,
        };

        // A fixed Size caps the text sent, since SqlClient transmits at most that many characters
        // for a string parameter; a four-character tarivaID would arrive as its first three.
        var tarivaID_ = new SqlParameter
        {
            ParameterName = "@tarivaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = tarivaID ?? (object)DBNull.Value,
            Size = 3,
        };

        // lineaID is capped at 7 characters by the same rule.
        var lineaID_ = new SqlParameter
        {
            ParameterName = "@lineaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = lineaID ?? (object)DBNull.Value,
            Size = 7,
        };

        // articuloID is capped at 35 characters, so a 40-character code would be sent as its first
        // 35 only.
        var articuloID_ = new SqlParameter
        {
            ParameterName = "@articuloID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = articuloID ?? (object)DBNull.Value,
            Size = 35,
        };

        var marcaID_ = new SqlParameter
        {
            ParameterName = "@marcaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = marcaID ?? (object)DBNull.Value,
            Size = -1,
        };

        // grupoID is capped at 8 characters.
        var grupoID_ = new SqlParameter
        {
            ParameterName = "@grupoID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = grupoID ?? (object)DBNull.Value,
            Size = 8,
        };

        var proveedorID_ = new SqlParameter
        {
            ParameterName = "@proveedorID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = proveedorID ?? (object)DBNull.Value,
            Size = -1,
        };

        var refprovee_ = new SqlParameter
        {
            ParameterName = "@refprovee",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = refprovee ?? (object)DBNull.Value,
            Size = -1,
        };

        var listprecioID_ = new SqlParameter
        {
            ParameterName = "@listprecioID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = listprecioID ?? (object)DBNull.Value,
            Size = -1,
        };

        // Bit flags pass true and false as 1 and 0 and null as SQL NULL, so the procedure sees
        // three possible states rather than two; what NULL means is decided inside spSalinvX5V3.
        var saldosCero_ = new SqlParameter
        {
            ParameterName = "@SaldosCero",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = saldosCero ?? (object)DBNull.Value,
        };

        var valorinve_ = new SqlParameter
        {
            ParameterName = "@valorinve",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = valorinve ?? (object)DBNull.Value,
            Size = -1,
        };

        var exsincant_ = new SqlParameter
        {
            ParameterName = "@exsincant",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = exsincant ?? (object)DBNull.Value,
        };

        var verrefprov_ = new SqlParameter
        {
            ParameterName = "@verrefprov",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = verrefprov ?? (object)DBNull.Value,
        };

        var ocusaldo_ = new SqlParameter
        {
            ParameterName = "@ocusaldo",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = ocusaldo ?? (object)DBNull.Value,
        };

        var ocucosto_ = new SqlParameter
        {
            ParameterName = "@ocucosto",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = ocucosto ?? (object)DBNull.Value,
        };

        var vermarca_ = new SqlParameter
        {
            ParameterName = "@vermarca",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = vermarca ?? (object)DBNull.Value,
        };

        var solocantnega_ = new SqlParameter
        {
            ParameterName = "@solocantnega",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = solocantnega ?? (object)DBNull.Value,
        };

        var solocostonega_ = new SqlParameter
        {
            ParameterName = "@solocostonega",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = solocostonega ?? (object)DBNull.Value,
        };

        var incluirinactivos_ = new SqlParameter
        {
            ParameterName = "@incluirinactivos",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = incluirinactivos ?? (object)DBNull.Value,
        };

        var vercodbar_ = new SqlParameter
        {
            ParameterName = "@vercodbar",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = vercodbar ?? (object)DBNull.Value,
        };

        var sumimpocon_ = new SqlParameter
        {
            ParameterName = "@sumimpocon",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = sumimpocon ?? (object)DBNull.Value,
        };

        var porcerenta_ = new SqlParameter
        {
            ParameterName = "@porcerenta",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = porcerenta ?? (object)DBNull.Value,
        };

        var costopromedio_ = new SqlParameter
        {
            ParameterName = "@costopromedio",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = costopromedio ?? (object)DBNull.Value,
        };

        var espos_ = new SqlParameter
        {
            ParameterName = "@espos",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = espos ?? (object)DBNull.Value,
        };

        var verpresentaciones_ = new SqlParameter
        {
            ParameterName = "@verpresentaciones",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = verpresentaciones ?? (object)DBNull.Value,
        };

        var versoloinactivos_ = new SqlParameter
        {
            ParameterName = "@versoloinactivos",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = versoloinactivos ?? (object)DBNull.Value,
        };

        var areadatosID_ = new SqlParameter
        {
            ParameterName = "@areadatosID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = areadatosID ?? (object)DBNull.Value,
            Size = -1,
        };

        var empresaID_ = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID ?? (object)DBNull.Value,
            Size = -1,
        };

        var consolidado_ = new SqlParameter
        {
            ParameterName = "@consolidado",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = consolidado ?? (object)DBNull.Value,
        };

        // The only integer input of this call; a null valorizacionInventario becomes SQL NULL like
        // the others.
        var ValorizacionInventario_ = new SqlParameter
        {
            ParameterName = "@ValorizacionInventario",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Input,
            Value = valorizacionInventario ?? (object)DBNull.Value,
            Precision = 10,
            Scale = 0,
        };

        var ubica_ = new SqlParameter
        {
            ParameterName = "@ubica",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = ubica ?? (object)DBNull.Value,
            Size = -1,
        };

        // The SQL text is constant and every value reaches it only through a parameter object.
        // EXEC hands the placeholders to the procedure by position, so their order in this string
        // must follow the procedure's own parameter order: swapping @Perini and @Perfin here would
        // give the start date to the end-date slot. The parameter objects after the string are
        // bound by name to the placeholders. SalinvX5V3_Result must be part of this context's
        // model for Set<T>() to query it.
        return await Set<SalinvX5V3_Result>()
            .FromSqlRaw("EXEC [dbo].[spSalinvX5V3] @Perini, @Perfin, @PeriniV, @PerfinV, @campo1, @campo2, @ordenar, @bodegaID, @tarivaID, @lineaID, @articuloID, @marcaID, @grupoID, @proveedorID, @refprovee, @listprecioID, @SaldosCero, @valorinve, @exsincant, @verrefprov, @ocusaldo, @ocucosto, @vermarca, @solocantnega, @solocostonega, @incluirinactivos, @vercodbar, @sumimpocon, @porcerenta, @costopromedio, @espos, @verpresentaciones, @versoloinactivos, @areadatosID, @empresaID, @consolidado, @ValorizacionInventario, @ubica", perini_, perfin_, periniV_, perfinV_, campo1_, campo2_, ordenar_, bodegaID_, tarivaID_, lineaID_, articuloID_, marcaID_, grupoID_, proveedorID_, refprovee_, listprecioID_, saldosCero_, valorinve_, exsincant_, verrefprov_, ocusaldo_, ocucosto_, vermarca_, solocantnega_, solocostonega_, incluirinactivos_, vercodbar_, sumimpocon_, porcerenta_, costopromedio_, espos_, verpresentaciones_, versoloinactivos_, areadatosID_, empresaID_, consolidado_, ValorizacionInventario_, ubica_)
            .ToListAsync();
    }

    /// <summary>
    /// For callers that need only the rows: forwards to the out overload and throws away the status
    /// it reports.
    /// </summary>
    public List<TablaCostos_Result> GetTablaCostos(DateTime? fechasaldo, int? empresaID)
    {

        return GetTablaCostos(fechasaldo, empresaID, out var procResult);
    }

    /// <summary>
    /// Runs spTablaCostos synchronously and returns both the rows and the procedure's integer
    /// return status through procResult.
    /// </summary>
    public List<TablaCostos_Result> GetTablaCostos(DateTime? fechasaldo, int? empresaID, out int procResult)
    {
        // Sent as SQL date, so only the calendar day of fechasaldo reaches the procedure, and null
        // becomes NULL.
        var fechasaldo_ = new SqlParameter
        {
            ParameterName = "@fechasaldo",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = fechasaldo ?? (object)DBNull.Value,
        };

        // Here empresaID is an int, unlike the nvarchar empresaID that spSalinvX5V3 and
        // GetUltCostoCompraPromedio take.
        var empresaID_ = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID ?? (object)DBNull.Value,
            Precision = 10,
            Scale = 0,
        };
        // Output-direction parameter with no input value; the EXEC @procResult = ... form stores
        // the procedure's RETURN value into it.
        var procResultParam = new SqlParameter
        {
            ParameterName = "@procResult",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Output,
        };

        // ToList executes the command, reads every row and closes the data reader. SqlClient fills
        // output parameters only once the reader is closed, which is why procResultParam is read
        // after this call and not before it.
        var result = this.Set<TablaCostos_Result>()
            .FromSqlRaw("EXEC @procResult = [dbo].[spTablaCostos] @fechasaldo, @empresaID", fechasaldo_, empresaID_, procResultParam)
            .ToList();

        // The boxed value is unboxed to int; a procedure that ends without an explicit RETURN
        // gives 0 here, as T-SQL returns 0 by default.
        procResult = (int)procResultParam.Value;

        return result;
    }

    /// <summary>
    /// Async twin of the out overload, with the same two inputs and the same rows. Its SQL has no
    /// return-status assignment, so callers of this method never see the status.
    /// </summary>
    public async Task<List<TablaCostos_Result>> GetTablaCostosAsync(DateTime? fechasaldo, int? empresaID)
    {
        var fechasaldo_ = new SqlParameter
        {
            ParameterName = "@fechasaldo",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = fechasaldo ?? (object)DBNull.Value,
        };

        var empresaID_ = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID ?? (object)DBNull.Value,
            Precision = 10,
            Scale = 0,
        };

        // ToListAsync buffers the whole result before the task completes, so the caller receives a
        // fully loaded list rather than a live query.
        return await Set<TablaCostos_Result>()
            .FromSqlRaw("EXEC [dbo].[spTablaCostos] @fechasaldo, @empresaID", fechasaldo_, empresaID_)
            .ToListAsync();
    }

    /// <summary>
    /// Forwards to the out overload for callers that want only the rows, discarding the return
    /// status.
    /// </summary>
    public List<TiempolaboralGeneralPeriodo_Result> GetTiempolaboralGeneralPeriodo(DateTime? fechaini, DateTime? fechafin)
    {

        return GetTiempolaboralGeneralPeriodo(fechaini, fechafin, out var procResult);
    }

    /// <summary>
    /// Same pattern as GetTablaCostos applied to spTiempolaboralGeneralPeriodo in the th schema:
    /// two date inputs, rows mapped to TiempolaboralGeneralPeriodo_Result, and the return status
    /// copied into procResult.
    /// </summary>
    public List<TiempolaboralGeneralPeriodo_Result> GetTiempolaboralGeneralPeriodo(DateTime? fechaini, DateTime? fechafin, out int procResult)
    {
        // The trailing underscore in @fechaini_ is part of the placeholder name and must match the
        // EXEC text exactly. Renaming one side alone leaves the placeholder undeclared and SQL
        // Server rejects the command.
        var fechaini_ = new SqlParameter
        {
            ParameterName = "@fechaini_",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = fechaini ?? (object)DBNull.Value,
        };

        var fechafin_ = new SqlParameter
        {
            ParameterName = "@fechafin_",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = fechafin ?? (object)DBNull.Value,
        };
        // Receives the procedure's RETURN value, as in GetTablaCostos.
        var procResultParam = new SqlParameter
        {
            ParameterName = "@procResult",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Output,
        };

        // fechaini comes before fechafin because EXEC passes them by position; reversing them
        // would send the end of the period as its start.
        var result = this.Set<TiempolaboralGeneralPeriodo_Result>()
            .FromSqlRaw("EXEC @procResult = [th].[spTiempolaboralGeneralPeriodo] @fechaini_, @fechafin_", fechaini_, fechafin_, procResultParam)
            .ToList();

        // Read only after ToList has drained and closed the reader, when the output value has been
        // filled.
        procResult = (int)procResultParam.Value;

        return result;
    }

    /// <summary>
    /// Async version without the return status; builds the same two date parameters and awaits the
    /// fully buffered list.
    /// </summary>
    public async Task<List<TiempolaboralGeneralPeriodo_Result>> GetTiempolaboralGeneralPeriodoAsync(DateTime? fechaini, DateTime? fechafin)
    {
        var fechaini_ = new SqlParameter
        {
            ParameterName = "@fechaini_",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = fechaini ?? (object)DBNull.Value,
        };

        var fechafin_ = new SqlParameter
        {
            ParameterName = "@fechafin_",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = fechafin ?? (object)DBNull.Value,
        };

        // The same EXEC text as the synchronous overload, minus the @procResult assignment, so
        // placeholder names and order must stay in step with that method.
        return await Set<TiempolaboralGeneralPeriodo_Result>()
            .FromSqlRaw("EXEC [th].[spTiempolaboralGeneralPeriodo] @fechaini_, @fechafin_", fechaini_, fechafin_)
            .ToListAsync();
    }

    /// <summary>
    /// For callers that need only the rows: passes all five arguments through unchanged and in the
    /// same order to the overload that also reports the status.
    /// </summary>
    public List<UltCostoCompraPromedio_Result> GetUltCostoCompraPromedio(DateTime? periodo, string articuloID, string proveedorID, string areadatosID, string empresaID)
    {

        // The status comes back in procResult and is then dropped, so this overload gives no way
        // to see what the procedure returned; callers that must check it need the out overload.
        return GetUltCostoCompraPromedio(periodo, articuloID, proveedorID, areadatosID, empresaID, out var procResult);
    }
}
