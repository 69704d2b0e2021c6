/*
 * Calls three SQL Server stored procedures through Entity Framework Core and returns their rows as
 * lists of result types read from this context. Each method builds one typed SqlParameter per
 * argument, turning a null argument into DBNull so the procedure receives SQL NULL. It then runs
 * an EXEC text through FromSqlRaw and reads all rows into a list at once. The synchronous
 * Movimiento and Dinamico methods also capture the procedure's integer return code through an
 * output parameter, and their shorter overloads forward to them and drop that code. The
 * asynchronous methods run the same EXEC without the return code, and calls share no state beyond
 * the context itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;
using ERP.Entities;
using ERP.Entities.Results;
using System.Data;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        /// Runs spRecordVentasCompactoGrupos and awaits the full row list. The C# argument order
        /// matches the order of the EXEC text below, so a new argument must go into the signature,
        /// the parameter list and the EXEC text at the same position. An empty result set gives an
        /// empty list, not null.
        /// </summary>
        public async Task<List<RecordVentasCompactoGrupos_Result>> GetRecordVentasCompactoGruposAsync(DateTime? perini, DateTime? perfin, string vendedorID, string movimiento, bool? consolidado, string proveedorID, string nomprov, string grupoID, string grupoterID, string ccostoID, string areasdatos, string empresaID)
        {


            // The parameters are built fresh on every call because one SqlParameter instance can
            // belong to only one command's parameter collection at a time; sharing them across
            // calls would make a second command reject them. The (object) cast lets the ??
            // operator join a DateTime? with DBNull, which have no common type otherwise.
            SqlParameter iperiniParam = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value,
            };
            // Typed as Date, so a value carrying a time of day reaches the procedure with the time
            // part dropped; a range of one day is sent as two equal dates.
            SqlParameter iperfinParam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value,
            };
            // Size 25 caps what is sent: a 30-character vendedorID would reach the procedure as
            // its first 25 characters. The Movimiento methods send the same name with Size -1
            // instead.
            SqlParameter ivendedoridParam = new SqlParameter
            {
                ParameterName = "@vendedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = vendedorID ?? (object)DBNull.Value,                Size = 25
            };
            // Size -1 sends the value as nvarchar(max), so no length limit is applied to
            // movimiento on the client side.
            SqlParameter imovimientoParam = new SqlParameter
            {
                ParameterName = "@movimiento",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = movimiento ?? (object)DBNull.Value,                Size = -1
            };
            // A null consolidado is sent as SQL NULL rather than false, so the procedure can tell
            // an unset flag from an explicit false.
            SqlParameter iconsolidadoParam = new SqlParameter
            {
                ParameterName = "@consolidado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = consolidado ?? (object)DBNull.Value,
            };
            SqlParameter iproveedoridParam = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = proveedorID ?? (object)DBNull.Value,                Size = 25
            };
            // nomprov is limited to 100 characters in every method here; longer text is cut to
            // that length before it reaches the server.
            SqlParameter inomprovParam = new SqlParameter
            {
                ParameterName = "@nomprov",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = nomprov ?? (object)DBNull.Value,                Size = 100
            };
            // grupoID, grupoterID and ccostoID all use Size 8 in each method, so a nine-character
            // code would arrive with its last character cut off.
            SqlParameter igrupoidParam = new SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = grupoID ?? (object)DBNull.Value,                Size = 8
            };
            SqlParameter igrupoteridParam = new SqlParameter
            {
                ParameterName = "@grupoterID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = grupoterID ?? (object)DBNull.Value,                Size = 8
            };
            SqlParameter iccostoidParam = new SqlParameter
            {
                ParameterName = "@ccostoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = ccostoID ?? (object)DBNull.Value,                Size = 8
            };
            // The name @areasdatos differs from the @areadatosID used by the other two procedures,
            // and here the value is limited to 200 characters.
            SqlParameter iareasdatosParam = new SqlParameter
            {
                ParameterName = "@areasdatos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areasdatos ?? (object)DBNull.Value,                Size = 200
            };
            // empresaID is capped at 150 characters in both Grupos and Movimiento, while the
            // Dinamico methods send it without a limit.
            SqlParameter iempresaidParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,                Size = 150
            };


            // The names in the EXEC text select which SqlParameter object fills each placeholder,
            // but the procedure receives them by position, so this order must follow the
            // procedure's declared parameter order. FromSqlRaw over an EXEC cannot have further
            // LINQ composed on it, which is why ToListAsync is applied directly to the query.
            return await this.Set<RecordVentasCompactoGrupos_Result>().FromSqlRaw("EXEC [dbo].[spRecordVentasCompactoGrupos] @Perini, @Perfin, @vendedorID, @movimiento, @consolidado, @proveedorID, @nomprov, @grupoID, @grupoterID, @ccostoID, @areasdatos, @empresaID", iperiniParam, iperfinParam, ivendedoridParam, imovimientoParam, iconsolidadoParam, iproveedoridParam, inomprovParam, igrupoidParam, igrupoteridParam, iccostoidParam, iareasdatosParam, iempresaidParam).ToListAsync();
        }

        /// <summary>
        /// Convenience overload that runs the same procedure and discards the return code it gets
        /// from the out version.
        /// </summary>
        public List<RecordVentasCompactoMovimiento_Result> GetRecordVentasCompactoMovimiento(DateTime? perini, DateTime? perfin, string movimiento, string vendedorID, string proveedorID, string nomprov, string areadatosID, string empresaID, string grupoID, string grupoterID, string ccostoID, bool? verNombreComercial, bool? consolidado)
        {
            return GetRecordVentasCompactoMovimiento(perini, perfin, movimiento, vendedorID, proveedorID, nomprov, areadatosID, empresaID, grupoID, grupoterID, ccostoID, verNombreComercial, consolidado, out int procResult);
        }

        /// <summary>
        /// Runs spRecordVentasCompactoMovimiento synchronously and hands back both the rows and,
        /// through procResult, the integer that the procedure returns. Unlike the Grupos method,
        /// movimiento comes before vendedorID here, matching this procedure's own parameter order.
        /// </summary>
        public List<RecordVentasCompactoMovimiento_Result> GetRecordVentasCompactoMovimiento(DateTime? perini, DateTime? perfin, string movimiento, string vendedorID, string proveedorID, string nomprov, string areadatosID, string empresaID, string grupoID, string grupoterID, string ccostoID, bool? verNombreComercial, bool? consolidado, out int procResult)
        {


            SqlParameter iperiniParam = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value,
            };
            SqlParameter iperfinParam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value,
            };
            SqlParameter imovimientoParam = new SqlParameter
            {
                ParameterName = "@movimiento",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = movimiento ?? (object)DBNull.Value,                Size = -1
            };
            // Here vendedorID, proveedorID and areadatosID are sent as nvarchar(max), so no
            // client-side truncation applies to them, unlike the 25-character limit in the Grupos
            // method.
            SqlParameter ivendedoridParam = new SqlParameter
            {
                ParameterName = "@vendedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = vendedorID ?? (object)DBNull.Value,                Size = -1
            };
            SqlParameter iproveedoridParam = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = proveedorID ?? (object)DBNull.Value,                Size = -1
            };
            SqlParameter inomprovParam = new SqlParameter
            {
                ParameterName = "@nomprov",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = nomprov ?? (object)DBNull.Value,                Size = 100
            };
            SqlParameter iareadatosidParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,                Size = -1
            };
            SqlParameter iempresaidParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,                Size = 150
            };
            SqlParameter igrupoidParam = new SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = grupoID ?? (object)DBNull.Value,                Size = 8
            };
            SqlParameter igrupoteridParam = new SqlParameter
            {
                ParameterName = "@grupoterID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = grupoterID ?? (object)DBNull.Value,                Size = 8
            };
            SqlParameter iccostoidParam = new SqlParameter
            {
                ParameterName = "@ccostoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = ccostoID ?? (object)DBNull.Value,                Size = 8
            };
            // Bit flag passed straight to the procedure; null is sent as SQL NULL, leaving the
            // default for an unset flag to the procedure.
            SqlParameter iVerNombreComercialParam = new SqlParameter
            {
                ParameterName = "@VerNombreComercial",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = verNombreComercial ?? (object)DBNull.Value,
            };
            SqlParameter iconsolidadoParam = new SqlParameter
            {
                ParameterName = "@consolidado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = consolidado ?? (object)DBNull.Value,
            };

            // Output-only parameter that receives the procedure's RETURN value; it carries no
            // input, so no Value is set before execution.
            SqlParameter procResultParam = new SqlParameter("@procResult", System.Data.SqlDbType.Int)
            {
                Direction = ParameterDirection.Output,
            };

            // The EXEC @procResult = form stores the procedure's return status in the output
            // parameter. ToList reads every row first, and that ordering matters because an output
            // parameter is filled only after the result set has been fully consumed.
            List<RecordVentasCompactoMovimiento_Result> cxc = this.Set<RecordVentasCompactoMovimiento_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spRecordVentasCompactoMovimiento] @Perini, @Perfin, @movimiento, @vendedorID, @proveedorID, @nomprov, @areadatosID, @empresaID, @grupoID, @grupoterID, @ccostoID, @VerNombreComercial, @consolidado", iperiniParam, iperfinParam, imovimientoParam, ivendedoridParam, iproveedoridParam, inomprovParam, iareadatosidParam, iempresaidParam, igrupoidParam, igrupoteridParam, iccostoidParam, iVerNombreComercialParam, iconsolidadoParam, procResultParam).ToList();
            // Read only after ToList has finished. The EXEC assignment always yields an integer
            // once the procedure completes, and if execution throws this line is never reached, so
            // procResult is only set on success.
            procResult = (int)procResultParam.Value;
            // The list holds one entity per returned row, shaped by the columns the procedure
            // returns, which must match the result type's properties.
            return cxc;
        }
        /// <summary>
        /// Async counterpart of the method above with the same parameters and sizes, but its EXEC
        /// has no return-value assignment, so callers cannot see the procedure's return code.
        /// </summary>
        public async Task<List<RecordVentasCompactoMovimiento_Result>> GetRecordVentasCompactoMovimientoAsync(DateTime? perini, DateTime? perfin, string movimiento, string vendedorID, string proveedorID, string nomprov, string areadatosID, string empresaID, string grupoID, string grupoterID, string ccostoID, bool? verNombreComercial, bool? consolidado)
        {


            SqlParameter iperiniParam = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value,
            };
            SqlParameter iperfinParam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value,
            };
            SqlParameter imovimientoParam = new SqlParameter
            {
                ParameterName = "@movimiento",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = movimiento ?? (object)DBNull.Value,                Size = -1
            };
            SqlParameter ivendedoridParam = new SqlParameter
            {
                ParameterName = "@vendedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = vendedorID ?? (object)DBNull.Value,                Size = -1
            };
            SqlParameter iproveedoridParam = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = proveedorID ?? (object)DBNull.Value,                Size = -1
            };
            SqlParameter inomprovParam = new SqlParameter
            {
                ParameterName = "@nomprov",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = nomprov ?? (object)DBNull.Value,                Size = 100
            };
            SqlParameter iareadatosidParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,                Size = -1
            };
            SqlParameter iempresaidParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,                Size = 150
            };
            SqlParameter igrupoidParam = new SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = grupoID ?? (object)DBNull.Value,                Size = 8
            };
            SqlParameter igrupoteridParam = new SqlParameter
            {
                ParameterName = "@grupoterID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = grupoterID ?? (object)DBNull.Value,                Size = 8
            };
            SqlParameter iccostoidParam = new SqlParameter
            {
                ParameterName = "@ccostoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = ccostoID ?? (object)DBNull.Value,                Size = 8
            };
            SqlParameter iVerNombreComercialParam = new SqlParameter
            {
                ParameterName = "@VerNombreComercial",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = verNombreComercial ?? (object)DBNull.Value,
            };
            SqlParameter iconsolidadoParam = new SqlParameter
            {
                ParameterName = "@consolidado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = consolidado ?? (object)DBNull.Value,
            };


            // Same EXEC as the synchronous version minus the @procResult assignment; the parameter
            // order must still match the procedure's declared order.
            return await this.Set<RecordVentasCompactoMovimiento_Result>().FromSqlRaw("EXEC [dbo].[spRecordVentasCompactoMovimiento] @Perini, @Perfin, @movimiento, @vendedorID, @proveedorID, @nomprov, @areadatosID, @empresaID, @grupoID, @grupoterID, @ccostoID, @VerNombreComercial, @consolidado", iperiniParam, iperfinParam, imovimientoParam, ivendedoridParam, iproveedoridParam, inomprovParam, iareadatosidParam, iempresaidParam, igrupoidParam, igrupoteridParam, iccostoidParam, iVerNombreComercialParam, iconsolidadoParam).ToListAsync();
        }

        /// <summary>
        /// Forwards to the out overload and ignores the return code, giving callers that only need
        /// rows a shorter signature.
        /// </summary>
        public List<RecordVentasDinamico_Result> GetRecordVentasDinamico(DateTime? perini, DateTime? perfin, bool? discri, string movimiento, string areadatosID, string empresaID, bool? verNombreComercial)
        {
            return GetRecordVentasDinamico(perini, perfin, discri, movimiento, areadatosID, empresaID, verNombreComercial, out int procResult);
        }

        /// <summary>
        /// Runs spRecordVentasDinamico synchronously, returning its rows and exposing its integer
        /// return value through procResult. It takes no vendor, supplier, group or cost-center
        /// filters, only the period, flags, movimiento, data area and company.
        /// </summary>
        public List<RecordVentasDinamico_Result> GetRecordVentasDinamico(DateTime? perini, DateTime? perfin, bool? discri, string movimiento, string areadatosID, string empresaID, bool? verNombreComercial, out int procResult)
        {


            SqlParameter iperiniParam = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value,
            };
            SqlParameter iperfinParam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value,
            };
            // discri is a nullable bit; null reaches the procedure as SQL NULL, distinct from an
            // explicit false.
            SqlParameter idiscriParam = new SqlParameter
            {
                ParameterName = "@discri",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = discri ?? (object)DBNull.Value,
            };
            SqlParameter imovimientoParam = new SqlParameter
            {
                ParameterName = "@movimiento",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = movimiento ?? (object)DBNull.Value,                Size = -1
            };
            SqlParameter iareadatosidParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,                Size = -1
            };
            // Unlike the 150-character limit used for empresaID in the other procedures, this one
            // is sent as nvarchar(max).
            SqlParameter iempresaidParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,                Size = -1
            };
            SqlParameter iVerNombreComercialParam = new SqlParameter
            {
                ParameterName = "@VerNombreComercial",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = verNombreComercial ?? (object)DBNull.Value,
            };

            // Receives the RETURN value of spRecordVentasDinamico through the EXEC assignment
            // below; it must be added to the same FromSqlRaw call to be filled.
            SqlParameter procResultParam = new SqlParameter("@procResult", System.Data.SqlDbType.Int)
            {
                Direction = ParameterDirection.Output,
            };

            // The rows are read in full before the output parameter is inspected, since its value
            // is only available once the reader has finished.
            List<RecordVentasDinamico_Result> pc = this.Set<RecordVentasDinamico_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spRecordVentasDinamico] @Perini, @Perfin, @discri, @movimiento, @areadatosID, @empresaID, @VerNombreComercial", iperiniParam, iperfinParam, idiscriParam, imovimientoParam, iareadatosidParam, iempresaidParam, iVerNombreComercialParam, procResultParam).ToList();
            // The cast to int relies on the EXEC assignment having run, which holds whenever
            // ToList returned without throwing.
            procResult = (int)procResultParam.Value;
            return pc;
        }
        /// <summary>
        /// Async version of the Dinamico query; it builds the same seven input parameters but does
        /// not request the procedure's return code.
        /// </summary>
        public async Task<List<RecordVentasDinamico_Result>> GetRecordVentasDinamicoAsync(DateTime? perini, DateTime? perfin, bool? discri, string movimiento, string areadatosID, string empresaID, bool? verNombreComercial)
        {


            SqlParameter iperiniParam = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value,
            };
            SqlParameter iperfinParam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value,
            };
            SqlParameter idiscriParam = new SqlParameter
            {
                ParameterName = "@discri",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = discri ?? (object)DBNull.Value,
            };
            SqlParameter imovimientoParam = new SqlParameter
            {
                ParameterName = "@movimiento",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = movimiento ?? (object)DBNull.Value,                Size = -1
            };
            SqlParameter iareadatosidParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,                Size = -1
            };
            // empresaID again uses Size -1 here, matching the synchronous Dinamico method rather
            // than the other procedures.
            SqlParameter iempresaidParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,                Size = -1
            };
            SqlParameter iVerNombreComercialParam = new SqlParameter
            {
                ParameterName = "@VerNombreComercial",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = ParameterDirection.Input,
                Value = verNombreComercial ?? (object)DBNull.Value,
            };


            // ToListAsync runs the EXEC and reads all rows into memory; the awaited list is empty
            // when the procedure returns no rows.
            return await this.Set<RecordVentasDinamico_Result>().FromSqlRaw("EXEC [dbo].[spRecordVentasDinamico] @Perini, @Perfin, @discri, @movimiento, @areadatosID, @empresaID, @VerNombreComercial", iperiniParam, iperfinParam, idiscriParam, imovimientoParam, iareadatosidParam, iempresaidParam, iVerNombreComercialParam).ToListAsync();
        }
    }
}
