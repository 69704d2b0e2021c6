/*
 * Runs SQL Server stored procedures through Entity Framework Core's FromSqlRaw and materializes
 * their rows as lists of result entities. Each method wraps every argument in a typed SqlParameter
 * and turns a null or empty nullable into DBNull.Value so the procedure receives SQL NULL. The
 * parameters are then passed to an EXEC statement whose @names match each ParameterName. Only the
 * synchronous GetDocumentos overload with an out argument also reads the procedure's integer
 * return code. The shorter GetDocumentos and GetExamInvenX overloads forward to their out-taking
 * counterparts and discard that code.
 */
using ERP.Entities;
using ERP.Entities.Results;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System.Data;

namespace ERP.DAL.Core;

public partial class ERPContext : DbContext, IERPContext
{

    /// <summary>
    /// Executes spDescuentosDetallados with twenty arguments and returns all rows asynchronously.
    /// Every string filter may be null and every nullable value may be unset, and each is sent as
    /// SQL NULL. No return code is captured.
    /// </summary>
    public async Task<List<DescuentosDetallados_Result>> GetDescuentosDetalladosAsync(DateTime? perini, DateTime? perfin, string zonaID, string ciudadID, string articuloID, string areadatosID, string bodegaID, string refprovee, string clienteID, string vendedorID, string cobradorID, string gruposter, string ccostoID, string grupoID, string lineaID, string marcaID, string proveedorID, decimal? piva, bool? resumido, string empresaID)
    {
        // SqlDbType.Date carries only the calendar date, so any time-of-day part of perini is not
        // passed to the procedure. The conditional yields either the DateTime or DBNull.Value, so
        // the unset case becomes SQL NULL rather than an error.
        var perinip = new SqlParameter
        {
            ParameterName = "@Perini",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perini.HasValue ? perini.Value : DBNull.Value,
        };
        var perfinp = new SqlParameter
        {
            ParameterName = "@Perfin",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perfin.HasValue ? perfin.Value : DBNull.Value,
        };
        // Size -1 declares the parameter as nvarchar(max), so a long zonaID is passed whole
        // instead of being cut to a fixed length. The (object) cast lets ?? choose between a
        // string and DBNull.Value.
        var zonaIDp = new SqlParameter
        {
            ParameterName = "@zonaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)zonaID ?? DBNull.Value,
            Size = -1,
        };
        var ciudadIDp = new SqlParameter
        {
            ParameterName = "@ciudadID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)ciudadID ?? DBNull.Value,
            Size = -1,
        };
        var articuloIDp = new SqlParameter
        {
            ParameterName = "@articuloID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)articuloID ?? DBNull.Value,
            Size = -1,
        };
        var areadatosIDp = new SqlParameter
        {
            ParameterName = "@areadatosID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)areadatosID ?? DBNull.Value,
            Size = -1,
        };
        var bodegaIDp = new SqlParameter
        {
            ParameterName = "@bodegaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)bodegaID ?? DBNull.Value,
            Size = -1,
        };
        var refproveep = new SqlParameter
        {
            ParameterName = "@refprovee",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)refprovee ?? DBNull.Value,
            Size = -1,
        };
        var clienteIDp = new SqlParameter
        {
            ParameterName = "@clienteID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)clienteID ?? DBNull.Value,
            Size = -1,
        };
        var vendedorIDp = new SqlParameter
        {
            ParameterName = "@vendedorID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)vendedorID ?? DBNull.Value,
            Size = -1,
        };
        var cobradorIDp = new SqlParameter
        {
            ParameterName = "@cobradorID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)cobradorID ?? DBNull.Value,
            Size = -1,
        };
        var gruposterp = new SqlParameter
        {
            ParameterName = "@gruposter",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)gruposter ?? DBNull.Value,
            Size = -1,
        };
        // Unlike the other string filters here, this one has a fixed Size of 8. SqlClient
        // truncates longer input values to that size, so a 10-character ccostoID reaches the
        // procedure as only its first 8 characters.
        var ccostoIDp = new SqlParameter
        {
            ParameterName = "@ccostoID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)ccostoID ?? DBNull.Value,
            Size = 8,
        };
        var grupoIDp = new SqlParameter
        {
            ParameterName = "@grupoID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)grupoID ?? DBNull.Value,
            Size = -1,
        };
        var lineaIDp = new SqlParameter
        {
            ParameterName = "@lineaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)lineaID ?? DBNull.Value,
            Size = -1,
        };
        var marcaIDp = new SqlParameter
        {
            ParameterName = "@marcaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)marcaID ?? DBNull.Value,
            Size = -1,
        };
        var proveedorIDp = new SqlParameter
        {
            ParameterName = "@proveedorID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)proveedorID ?? DBNull.Value,
            Size = -1,
        };
        // Precision 8 with Scale 2 describes a decimal(8,2) value, which allows up to six integer
        // digits and two decimals. For example, 19.5 is sent as 19.50.
        var pivap = new SqlParameter
        {
            ParameterName = "@piva",
            SqlDbType = System.Data.SqlDbType.Decimal,
            Direction = System.Data.ParameterDirection.Input,
            Value = piva.HasValue ? piva.Value : DBNull.Value,
            Precision = 8,
            Scale = 2,
        };
        // A bool maps to SQL bit, so true is sent as 1 and false as 0. An unset resumido is sent
        // as NULL, which is distinct from false.
        var resumidop = new SqlParameter
        {
            ParameterName = "@Resumido",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = resumido.HasValue ? resumido.Value : DBNull.Value,
        };
        var empresaIDp = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)empresaID ?? DBNull.Value,
            Size = -1,
        };
        // Set<DescuentosDetallados_Result>() requires that type to be part of the context's model,
        // and the procedure's result columns must match its mapped properties. Because the SQL is
        // a bare EXEC, EF Core cannot compose further LINQ on it, so the query is materialized
        // directly. The array order is not what binds values, since each SqlParameter is matched
        // by its name in the command text.
        var result = await this.Set<DescuentosDetallados_Result>()
            .FromSqlRaw(
                "EXEC [dbo].[spDescuentosDetallados] @Perini, @Perfin, @zonaID, @ciudadID, @articuloID, @areadatosID, @bodegaID, @refprovee, @clienteID, @vendedorID, @cobradorID, @gruposter, @ccostoID, @grupoID, @lineaID, @marcaID, @proveedorID, @piva, @Resumido, @empresaID",
                [perinip, perfinp, zonaIDp, ciudadIDp, articuloIDp, areadatosIDp, bodegaIDp, refproveep, clienteIDp, vendedorIDp, cobradorIDp, gruposterp, ccostoIDp, grupoIDp, lineaIDp, marcaIDp, proveedorIDp, pivap, resumidop, empresaIDp]
            ).ToListAsync();

        // The list holds every row the procedure returned. It is empty, not null, when no rows
        // match.
        return result ;
    }

    /// <summary>
    /// Convenience overload for callers that only need the rows. It delegates to the overload below
    /// and discards the procedure's return code through out _.
    /// </summary>
    public List<Documentos_Result> GetDocumentos(DateTime? perini, DateTime? perfin, string terceroID, string tipodocID, string areadatosID, string empresaID)
    {
        var result = GetDocumentos(perini, perfin, terceroID, tipodocID, areadatosID, empresaID, out _);
        return result;
    }

    /// <summary>
    /// Synchronous query against spDocumentos that also reports the procedure's RETURN value
    /// through procResult.
    /// </summary>
    public List<Documentos_Result> GetDocumentos(DateTime? perini, DateTime? perfin, string terceroID, string tipodocID, string areadatosID, string empresaID, out int procResult)
    {
        var perinip = new SqlParameter
        {
            ParameterName = "@Perini",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perini.HasValue ? perini.Value : DBNull.Value,
        };
        var perfinp = new SqlParameter
        {
            ParameterName = "@Perfin",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perfin.HasValue ? perfin.Value : DBNull.Value,
        };
        // terceroID is limited to 12 characters and tipodocID to 4. SqlClient cuts longer inputs
        // to those sizes before the call.
        var terceroIDp = new SqlParameter
        {
            ParameterName = "@terceroID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)terceroID ?? DBNull.Value,
            Size = 12,
        };
        var tipodocIDp = new SqlParameter
        {
            ParameterName = "@tipodocID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)tipodocID ?? DBNull.Value,
            Size = 4,
        };
        var areadatosIDp = new SqlParameter
        {
            ParameterName = "@areadatosID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)areadatosID ?? DBNull.Value,
            Size = -1,
        };
        var empresaIDp = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)empresaID ?? DBNull.Value,
            Size = -1,
        };
        // This parameter is declared as Output with no initial Value. The EXEC text below assigns
        // the procedure's return code into it.
        var procResultp = new SqlParameter
        {
            ParameterName = "@procResult",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Output,
        };
        // The "EXEC @procResult = ..." form stores the stored procedure's RETURN status into the
        // output parameter. ToList runs the command synchronously and reads all rows.
        var result = this.Set<Documentos_Result>()
            .FromSqlRaw(
                "EXEC @procResult = [dbo].[spDocumentos] @Perini, @Perfin, @terceroID, @tipodocID, @areadatosID, @empresaID",
                [perinip, perfinp, terceroIDp, tipodocIDp, areadatosIDp, empresaIDp, procResultp]
            ).ToList();

        // The output value is read only after ToList has consumed every row, because SqlClient
        // fills output parameters once the result reader is finished. Reading it before
        // enumeration would not yield the return code.
        procResult = (int)procResultp.Value;

        return result;
    }

    public async Task<List<Documentos_Result>> GetDocumentosAsync(DateTime? perini, DateTime? perfin, string terceroID, string tipodocID, string areadatosID, string empresaID)
    {
        var perinip = new SqlParameter
        {
            ParameterName = "@Perini",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perini.HasValue ? perini.Value : DBNull.Value,
        };
        var perfinp = new SqlParameter
        {
            ParameterName = "@Perfin",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perfin.HasValue ? perfin.Value : DBNull.Value,
        };
        // These sizes must stay in step with the synchronous overload above. Otherwise the two
        // paths would truncate terceroID and tipodocID differently.
        var terceroIDp = new SqlParameter
        {
            ParameterName = "@terceroID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)terceroID ?? DBNull.Value,
            Size = 12,
        };
        var tipodocIDp = new SqlParameter
        {
            ParameterName = "@tipodocID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)tipodocID ?? DBNull.Value,
            Size = 4,
        };
        var areadatosIDp = new SqlParameter
        {
            ParameterName = "@areadatosID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)areadatosID ?? DBNull.Value,
            Size = -1,
        };
        var empresaIDp = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = (object)empresaID ?? DBNull.Value,
            Size = -1,
        };
        // ToListAsync awaits the full result set. The context is in use until it completes, so the
        // same ERPContext should not start another query concurrently.
        var result = await this.Set<Documentos_Result>()
            .FromSqlRaw(
                "EXEC [dbo].[spDocumentos] @Perini, @Perfin, @terceroID, @tipodocID, @areadatosID, @empresaID",
                [perinip, perfinp, terceroIDp, tipodocIDp, areadatosIDp, empresaIDp]
            ).ToListAsync();
        
        return result;
    }

    /// <summary>
    /// Convenience overload for spExamInvenX-style inventory reports that returns only the rows. It
    /// forwards all twenty-three arguments unchanged to the overload that takes an out argument and
    /// ignores the value placed there.
    /// </summary>
    public List<ExamInvenX_Result> GetExamInvenX(DateTime? perini, DateTime? perfin, string lineaID, string grupoID, string grupoterID, string articuloID, string proveedorID, string bodegaID, string marcaID, string tarivaID, bool? inactivos, string listprecioID, bool? espos, bool? porBodega, bool? impoconsimple, bool? porcerenta, bool? saldosCero, bool? precioPromedio, bool? costopromedio, int? presentacion, string tipodocID, string areadatosID, string empresaID)
    {
        // The arguments are passed in exactly the declared order. Any reordering of the target
        // overload's parameters of the same type, such as the many bool? flags, would compile
        // silently yet send values to the wrong procedure inputs.
        var result = GetExamInvenX(perini, perfin, lineaID, grupoID, grupoterID, articuloID, proveedorID, bodegaID, marcaID, tarivaID, inactivos, listprecioID, espos, porBodega, impoconsimple, porcerenta, saldosCero, precioPromedio, costopromedio, presentacion, tipodocID, areadatosID, empresaID, out _);
        
        return result;
    }
}
