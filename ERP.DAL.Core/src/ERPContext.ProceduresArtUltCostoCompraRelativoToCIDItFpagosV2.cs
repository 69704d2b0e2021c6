/*
 * Wraps four SQL Server stored procedures as methods on the EF Core context, each returning the
 * procedure's rows as a list of a matching result type. Each method builds one SqlParameter per
 * argument and turns a null argument into DBNull, so the procedure receives SQL NULL. It then runs
 * an EXEC through FromSqlRaw on the context's set for that result type. The synchronous overloads
 * with an out parameter also bind an output parameter to the procedure's return code, and copy it
 * out only after every row has been read. The overloads without it call those and drop the code,
 * while the async methods run the same EXEC without asking for the return code.
 */
using Fennetix.Common.Core;
using ERP.Entities;
using ERP.Entities.Results;

using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {


        /// <summary>
        /// Runs spArtUltCostoCompraRelativo with six inputs, returns its rows and sets procResult
        /// to the integer the procedure RETURNs. Any argument may be null and is then sent as SQL
        /// NULL; how NULL is treated is decided inside the procedure, not here.
        /// </summary>
        public List<ArtUltCostoCompraRelativo_Result> GetArtUltCostoCompraRelativo(int? tipo, System.DateTime? fechacompra, string articuloID, string proveedorID, string areadatosID, string empresaID, out int procResult)
        {
            // Precision 10 and scale 0 describe a whole number of up to ten digits, which fits the
            // SQL int range; a null tipo becomes DBNull instead of failing.
            SqlParameter tipoParam = new SqlParameter
            {
                ParameterName = "@tipo",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = tipo ?? (object)System.DBNull.Value,
                Precision = ((byte)(10)),
                Scale = ((byte)(0))
            };
            // SqlDbType.Date sends only the calendar date, so any time of day in fechacompra is
            // dropped: a value taken in the afternoon reaches the procedure as that same day. The
            // name "@Fechacompra" must match the placeholder spelled the same way in the EXEC
            // text.
            SqlParameter fechacompraParam = new SqlParameter
            {
                ParameterName = "@Fechacompra",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = fechacompra ?? (object)System.DBNull.Value,
            };
            // SqlClient truncates a string longer than Size for variable-length types. A
            // 40-character articuloID therefore reaches the procedure as its first 35 characters,
            // with no error raised here.
            SqlParameter articuloIDParam = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = articuloID ?? (object)System.DBNull.Value,
                Size = 35
            };
            // The same truncation applies with a limit of 12: a 15-character proveedorID is sent
            // as its first 12 characters.
            SqlParameter proveedorIDParam = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = proveedorID ?? (object)System.DBNull.Value,
                Size = 12
            };
            // Size -1 means nvarchar(max), so areadatosID is sent whole whatever its length;
            // empresaID below is declared the same way.
            SqlParameter areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areadatosID ?? (object)System.DBNull.Value,
                Size = -1
            };
            SqlParameter empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)System.DBNull.Value,
                Size = -1
            };
            // Output-direction int with no input value. It is not one of the procedure's own
            // parameters: it receives the procedure's RETURN value through the "EXEC @procResult =
            // ..." form in the command text.
            SqlParameter procResultParam = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Output,
            };

            // Placeholders bind to the SqlParameter objects by ParameterName, but the procedure
            // takes them by position. The order in the EXEC text must therefore follow the
            // procedure's declared parameter order. ToList runs the command and reads every row,
            // and FromSqlRaw maps each result column onto the result type's property of the same
            // name.
            var r = Set<ArtUltCostoCompraRelativo_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spArtUltCostoCompraRelativo] @tipo, @Fechacompra, @articuloID, @proveedorID, @areadatosID, @empresaID", tipoParam, fechacompraParam, articuloIDParam, proveedorIDParam, areadatosIDParam, empresaIDParam, procResultParam).ToList();
            // SqlClient fills output parameters only after the data reader is closed, which ToList
            // has done by this point. This read must stay after the rows are materialized, or the
            // return code will not be there yet.
            procResult = (int)procResultParam.Value;
            return r;
        }
        public async Task<List<ArtUltCostoCompraRelativo_Result>> GetArtUltCostoCompraRelativoAsync(int? tipo, System.DateTime? fechacompra, string articuloID, string proveedorID, string areadatosID, string empresaID)
        {
            // New SqlParameter objects are built on every call. A SqlParameter already in one
            // command's collection cannot be added to another, so these cannot be cached and
            // reused across calls.
            SqlParameter tipoParam = new SqlParameter
            {
                ParameterName = "@tipo",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Input,
                Value = tipo ?? (object)System.DBNull.Value,
                Precision = ((byte)(10)),
                Scale = ((byte)(0))
            };
            SqlParameter fechacompraParam = new SqlParameter
            {
                ParameterName = "@Fechacompra",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = fechacompra ?? (object)System.DBNull.Value,
            };
            SqlParameter articuloIDParam = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = articuloID ?? (object)System.DBNull.Value,
                Size = 35
            };
            SqlParameter proveedorIDParam = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = proveedorID ?? (object)System.DBNull.Value,
                Size = 12
            };
            SqlParameter areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areadatosID ?? (object)System.DBNull.Value,
                Size = -1
            };
            SqlParameter empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)System.DBNull.Value,
                Size = -1
            };

            // ToListAsync awaits both execution and the reading of all rows. The returned list
            // holds the whole result set and is empty when the procedure selects no rows.
            return await Set<ArtUltCostoCompraRelativo_Result>().FromSqlRaw("EXEC [dbo].[spArtUltCostoCompraRelativo] @tipo, @Fechacompra, @articuloID, @proveedorID, @areadatosID, @empresaID", tipoParam, fechacompraParam, articuloIDParam, proveedorIDParam, areadatosIDParam, empresaIDParam).ToListAsync();
        }
        /// <summary>
        /// Convenience overload that delegates to the out overload and discards the return code. A
        /// nonzero status from spBloquearExistencias is therefore invisible to its callers.
        /// </summary>
        public List<BloquearExistencias_Result> GetBloquearExistencias(System.DateTime? fechahasta, string articulos, string bodegas, string areadatosID, string empresaID)
        {
            int procResult;
            return GetBloquearExistencias(fechahasta, articulos, bodegas, areadatosID, empresaID, out procResult);
        }
        /// <summary>
        /// Runs spBloquearExistencias with a date and four text inputs and reports the procedure's
        /// return code through procResult. articulos and bodegas are each passed as a single
        /// nvarchar(max) string, so no length limit applies on this side.
        /// </summary>
        public List<BloquearExistencias_Result> GetBloquearExistencias(System.DateTime? fechahasta, string articulos, string bodegas, string areadatosID, string empresaID, out int procResult)
        {
            // Date-only parameter: the time part of fechahasta is not sent.
            SqlParameter fechahastaParam = new SqlParameter
            {
                ParameterName = "@fechahasta",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = fechahasta ?? (object)System.DBNull.Value,
            };
            SqlParameter articulosParam = new SqlParameter
            {
                ParameterName = "@articulos",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = articulos ?? (object)System.DBNull.Value,
                Size = -1
            };
            SqlParameter bodegasParam = new SqlParameter
            {
                ParameterName = "@bodegas",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = bodegas ?? (object)System.DBNull.Value,
                Size = -1
            };
            SqlParameter areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areadatosID ?? (object)System.DBNull.Value,
                Size = -1
            };
            SqlParameter empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)System.DBNull.Value,
                Size = -1
            };
            // Receives the procedure's RETURN value. It is read only after ToList below has
            // consumed the reader.
            SqlParameter procResultParam = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Output,
            };

            // The placeholders must keep the procedure's parameter order. procResult sits before
            // the procedure name as the assignment target, not as a positional argument.
            var r = Set<BloquearExistencias_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spBloquearExistencias] @fechahasta, @articulos, @bodegas, @areadatosID, @empresaID", fechahastaParam, articulosParam, bodegasParam, areadatosIDParam, empresaIDParam, procResultParam).ToList();
            // Like the other synchronous wrappers, this reads the output parameter only after the
            // rows are fully materialized.
            procResult = (int)procResultParam.Value;
            return r;
        }
        /// <summary>
        /// Same inputs and procedure as the synchronous version, but without the return code. The
        /// EXEC text has no output assignment.
        /// </summary>
        public async Task<List<BloquearExistencias_Result>> GetBloquearExistenciasAsync(System.DateTime? fechahasta, string articulos, string bodegas, string areadatosID, string empresaID)
        {
            SqlParameter fechahastaParam = new SqlParameter
            {
                ParameterName = "@fechahasta",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = fechahasta ?? (object)System.DBNull.Value,
            };
            SqlParameter articulosParam = new SqlParameter
            {
                ParameterName = "@articulos",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = articulos ?? (object)System.DBNull.Value,
                Size = -1
            };
            SqlParameter bodegasParam = new SqlParameter
            {
                ParameterName = "@bodegas",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = bodegas ?? (object)System.DBNull.Value,
                Size = -1
            };
            SqlParameter areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areadatosID ?? (object)System.DBNull.Value,
                Size = -1
            };
            SqlParameter empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)System.DBNull.Value,
                Size = -1
            };

            // Awaits the full result set. Callers that need spBloquearExistencias's status must
            // use the synchronous out overload.
            return await Set<BloquearExistencias_Result>().FromSqlRaw("EXEC [dbo].[spBloquearExistencias] @fechahasta, @articulos, @bodegas, @areadatosID, @empresaID", fechahastaParam, articulosParam, bodegasParam, areadatosIDParam, empresaIDParam).ToListAsync();
        }
        /// <summary>
        /// Convenience overload of GetCancelarTerceros that drops the procedure's return code.
        /// </summary>
        public List<CancelarTerceros_Result> GetCancelarTerceros(string cuentaID, System.DateTime? perfin, string areadatosID, string empresaID)
        {
            int procResult;
            return GetCancelarTerceros(cuentaID, perfin, areadatosID, empresaID, out procResult);
        }
        /// <summary>
        /// Runs spCancelarTerceros with an account identifier, a date and the two scoping strings.
        /// It returns the rows and sets procResult to the procedure's RETURN value.
        /// </summary>
        public List<CancelarTerceros_Result> GetCancelarTerceros(string cuentaID, System.DateTime? perfin, string areadatosID, string empresaID, out int procResult)
        {
            // Size 15 caps cuentaID: SqlClient sends a 20-character value as its first 15
            // characters.
            SqlParameter cuentaIDParam = new SqlParameter
            {
                ParameterName = "@cuentaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = cuentaID ?? (object)System.DBNull.Value,
                Size = 15
            };
            // Date-only parameter named "@Perfin", matching the placeholder in the EXEC text; the
            // time of day in perfin is dropped.
            SqlParameter perfinParam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perfin ?? (object)System.DBNull.Value,
            };
            SqlParameter areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areadatosID ?? (object)System.DBNull.Value,
                Size = -1
            };
            SqlParameter empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)System.DBNull.Value,
                Size = -1
            };
            SqlParameter procResultParam = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Output,
            };

            // The EXEC places the four inputs in the procedure's positional order, and @procResult
            // captures the return code.
            var r = Set<CancelarTerceros_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spCancelarTerceros] @cuentaID, @Perfin, @areadatosID, @empresaID", cuentaIDParam, perfinParam, areadatosIDParam, empresaIDParam, procResultParam).ToList();
            procResult = (int)procResultParam.Value;
            return r;
        }
        /// <summary>
        /// Async form of GetCancelarTerceros. It cannot expose the return code because async
        /// methods take no out parameters.
        /// </summary>
        public async Task<List<CancelarTerceros_Result>> GetCancelarTercerosAsync(string cuentaID, System.DateTime? perfin, string areadatosID, string empresaID)
        {
            SqlParameter cuentaIDParam = new SqlParameter
            {
                ParameterName = "@cuentaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = cuentaID ?? (object)System.DBNull.Value,
                Size = 15
            };
            SqlParameter perfinParam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perfin ?? (object)System.DBNull.Value,
            };
            SqlParameter areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areadatosID ?? (object)System.DBNull.Value,
                Size = -1
            };
            SqlParameter empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)System.DBNull.Value,
                Size = -1
            };

            // Runs the EXEC without an output assignment and awaits all rows.
            return await Set<CancelarTerceros_Result>().FromSqlRaw("EXEC [dbo].[spCancelarTerceros] @cuentaID, @Perfin, @areadatosID, @empresaID", cuentaIDParam, perfinParam, areadatosIDParam, empresaIDParam).ToListAsync();
        }
        /// <summary>
        /// Convenience overload of GetCIDItFpagosV2 that forwards all eleven inputs and discards
        /// the return code.
        /// </summary>
        public List<CIDItFpagosV2_Result> GetCIDItFpagosV2(System.DateTime? perini, System.DateTime? perfin, string bodegaID, string claseDocs, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID, string campo1)
        {
            int procResult;
            return GetCIDItFpagosV2(perini, perfin, bodegaID, claseDocs, tipoDocs, pCs, usuarios, turnos, areadatosID, empresaID, campo1, out procResult);
        }
        /// <summary>
        /// Runs spCIDItFpagosV2 with a date range and nine text inputs and sets procResult to the
        /// procedure's RETURN value. Eight of the text inputs are nvarchar(max); campo1 is capped
        /// at 20 characters.
        /// </summary>
        public List<CIDItFpagosV2_Result> GetCIDItFpagosV2(System.DateTime? perini, System.DateTime? perfin, string bodegaID, string claseDocs, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID, string campo1, out int procResult)
        {
            // Both range bounds are date-only. This code does not check that perini is on or
            // before perfin, so a reversed range is passed on as given.
            SqlParameter periniParam = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perini ?? (object)System.DBNull.Value,
            };
            SqlParameter perfinParam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perfin ?? (object)System.DBNull.Value,
            };
            // bodegaID is nvarchar(max) here, unlike the fixed-size identifiers in the other
            // wrappers, so its full length is sent.
            SqlParameter bodegaIDParam = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = bodegaID ?? (object)System.DBNull.Value,
                Size = -1
            };
            SqlParameter claseDocsParam = new SqlParameter
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = claseDocs ?? (object)System.DBNull.Value,
                Size = -1
            };
            SqlParameter tipoDocsParam = new SqlParameter
            {
                ParameterName = "@TipoDocs",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = tipoDocs ?? (object)System.DBNull.Value,
                Size = -1
            };
            SqlParameter pCsParam = new SqlParameter
            {
                ParameterName = "@PCs",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = pCs ?? (object)System.DBNull.Value,
                Size = -1
            };
            SqlParameter usuariosParam = new SqlParameter
            {
                ParameterName = "@Usuarios",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = usuarios ?? (object)System.DBNull.Value,
                Size = -1
            };
            SqlParameter turnosParam = new SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = turnos ?? (object)System.DBNull.Value,
                Size = -1
            };
            SqlParameter areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areadatosID ?? (object)System.DBNull.Value,
                Size = -1
            };
            SqlParameter empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)System.DBNull.Value,
                Size = -1
            };
            // Size 20 truncates campo1: a 25-character value reaches the procedure as its first 20
            // characters.
            SqlParameter campo1Param = new SqlParameter
            {
                ParameterName = "@Campo1",
                SqlDbType = SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = campo1 ?? (object)System.DBNull.Value,
                Size = 20
            };
            SqlParameter procResultParam = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = SqlDbType.Int,
                Direction = ParameterDirection.Output,
            };

            // Eleven placeholders in the procedure's declared order, plus the return-code target.
            // Adding or removing an input means changing the SqlParameter, the EXEC text and the
            // argument list together, or values shift into the wrong procedure parameters.
            var r = Set<CIDItFpagosV2_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spCIDItFpagosV2] @Perini, @Perfin, @bodegaID, @ClaseDocs, @TipoDocs, @PCs, @Usuarios, @turnos, @areadatosID, @empresaID, @Campo1", periniParam, perfinParam, bodegaIDParam, claseDocsParam, tipoDocsParam, pCsParam, usuariosParam, turnosParam, areadatosIDParam, empresaIDParam, campo1Param, procResultParam).ToList();
            // Valid only after ToList has closed the reader. Moving this read earlier would not
            // yield the procedure's return code.
            procResult = (int)procResultParam.Value;
            return r;
        }
    }
}
