/*
 * Exposes four SQL Server stored procedures (sp_ReCostear, sp_Resumen, sp_ResumenMovArt and
 * sp_RotacionInven) as methods on the context. Each method turns its arguments into typed
 * SqlParameter objects and runs an EXEC through FromSqlRaw on the matching result type. Null
 * arguments are replaced with DBNull.Value first, so the procedure receives SQL NULL. The
 * synchronous variants with an out argument also bind the procedure's return status to @procResult
 * and read it once every row has been materialized. Their shorter overloads discard that status,
 * and the async variants, which exist for the first three procedures, never request it.
 */
using ERP.Entities;
using ERP.Entities.Mobile;
using ERP.Entities.Results;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Conventions;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore.Storage;
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Metadata;
using System.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;
using System.Linq.Expressions;
using System.Numerics;

namespace ERP.DAL.Core {
    public partial class ERPContext: DbContext, IERPContext
    {
        /// <summary>
        /// Runs sp_ReCostear and returns its rows as ReCostear_Result, along with the procedure's
        /// return status in procResult. The SqlParameter objects are built fresh on each call
        /// because one SqlParameter cannot be held by two parameter collections at the same time.
        /// </summary>
        public List<ReCostear_Result> GetReCostear(DateTime? perIni, DateTime? perFin, string articuloFiltID, string areadatosID, string empresaID, out int procResult)
        {
            // SqlDbType.Date sends only the date part, so a perIni of 2020-03-05 14:30 reaches the
            // procedure as 2020-03-05.
            var perIniParameter = new SqlParameter() { ParameterName = "@PerIni", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perIni };
            // A SqlParameter whose Value is null counts as not supplied, so the procedure would
            // fall back to its default or raise an error. DBNull.Value sends an explicit SQL NULL
            // instead.
            if (perIni == null)
                perIniParameter.Value = DBNull.Value;
            var perFinParameter = new SqlParameter() { ParameterName = "@PerFin", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perFin };
            if (perFin == null)
                perFinParameter.Value = DBNull.Value;
            // Size 35 declares the argument as nvarchar(35) on the server side.
            var articuloFiltIDparameter = new SqlParameter() { ParameterName = "@articuloFiltID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = articuloFiltID, Size = 35 };
            // Checking the parameter's Value here is the same as checking articuloFiltID, because
            // Value was just assigned from it.
            if (articuloFiltIDparameter.Value == null)
                articuloFiltIDparameter.Value = DBNull.Value;
            // Size -1 declares nvarchar(max), so areadatosID is not length-limited by this
            // declaration.
            var areadatosIDparameter = new SqlParameter() { ParameterName = "@areadatosID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = areadatosID, Size = -1 };
            if (areadatosIDparameter.Value == null)
                areadatosIDparameter.Value = DBNull.Value;
            var empresaIDparameter = new SqlParameter() { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (empresaIDparameter.Value == null)
                empresaIDparameter.Value = DBNull.Value;
            // Has no input value; the "EXEC @procResult = ..." form below stores the procedure's
            // integer return status into it.
            var procResultParameter = new SqlParameter() { ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };

            // EXEC binds the arguments by position, so the placeholder order must follow the
            // procedure's declared parameter order, whatever the names are. The result set columns
            // must map to ReCostear_Result properties. ToList runs right away because EF Core
            // cannot wrap an EXEC statement in a further query, so adding a Where before it would
            // fail at run time.
            var results = this.Set<ReCostear_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_ReCostear] @PerIni, @PerFin, @articuloFiltID, @areadatosID, @empresaID", perIniParameter, perFinParameter, articuloFiltIDparameter, areadatosIDparameter, empresaIDparameter, procResultParameter).ToList();
            // Output values only arrive once the result set has been read to its end, so this read
            // must stay after ToList. A procedure that ends without an explicit RETURN yields 0
            // here.
            procResult = (int)procResultParameter.Value;
            return results;
        }

        public async Task<List<ReCostear_Result>> GetReCostearAsync(DateTime? perIni, DateTime? perFin, string articuloFiltID, string areadatosID, string empresaID)
        {
            var perIniParameter = new SqlParameter() { ParameterName = "@PerIni", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perIni };
            if (perIni == null)
                perIniParameter.Value = DBNull.Value;
            var perFinParameter = new SqlParameter() { ParameterName = "@PerFin", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perFin };
            if (perFin == null)
                perFinParameter.Value = DBNull.Value;
            var articuloFiltIDparameter = new SqlParameter() { ParameterName = "@articuloFiltID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = articuloFiltID, Size = 35 };
            if (articuloFiltIDparameter.Value == null)
                articuloFiltIDparameter.Value = DBNull.Value;
            var areadatosIDparameter = new SqlParameter() { ParameterName = "@areadatosID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = areadatosID, Size = -1 };
            if (areadatosIDparameter.Value == null)
                areadatosIDparameter.Value = DBNull.Value;
            var empresaIDparameter = new SqlParameter() { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (empresaIDparameter.Value == null)
                empresaIDparameter.Value = DBNull.Value;
            // Uses the same positional placeholder order as the synchronous version. The awaited
            // ToListAsync reads every row before the list is returned.
            return await this.Set<ReCostear_Result>().FromSqlRaw("EXEC [dbo].[sp_ReCostear] @PerIni, @PerFin, @articuloFiltID, @areadatosID, @empresaID", perIniParameter, perFinParameter, articuloFiltIDparameter, areadatosIDparameter, empresaIDparameter).ToListAsync<ReCostear_Result>();
        }

        /// <summary>
        /// Convenience overload that discards the return status through out _, so both overloads
        /// share one implementation.
        /// </summary>
        public List<Resumen_Result> GetResumen(DateTime? perini, DateTime? perfin, string tipodocID, string empresaID)
        {
            return GetResumen(perini, perfin, tipodocID, empresaID, out _);
        }
        /// <summary>
        /// Runs sp_Resumen for a date range, an optional document type and a company, and returns
        /// its rows together with the return status. Null perini or perfin reach the procedure as
        /// NULL, and what NULL means is decided by the procedure.
        /// </summary>
        public List<Resumen_Result> GetResumen(DateTime? perini, DateTime? perfin, string tipodocID, string empresaID, out int procResult)
        {
            // As in the other methods, SqlDbType.Date drops the time of day before the value is
            // sent.
            var periniParameter = new SqlParameter() { ParameterName = "@Perini", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perini };
            if (perini == null)
                periniParameter.Value = DBNull.Value;
            var perfinParameter = new SqlParameter() { ParameterName = "@Perfin", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perfin };
            if (perfin == null)
                perfinParameter.Value = DBNull.Value;
            // Size 4 declares tipodocID as nvarchar(4).
            var tipodocIDparameter = new SqlParameter() { ParameterName = "@tipodocID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = tipodocID, Size = 4 };
            if (tipodocIDparameter.Value == null)
                tipodocIDparameter.Value = DBNull.Value;
            var empresaIDparameter = new SqlParameter() { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (empresaIDparameter.Value == null)
                empresaIDparameter.Value = DBNull.Value;
            // Receives the return status of sp_Resumen through the "EXEC @procResult =" assignment
            // in the SQL text.
            var procResultParameter = new SqlParameter() { ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };

            // Four inputs are followed by the output parameter. The output does not appear in the
            // argument list of the procedure, only on the left of the assignment.
            var results = this.Set<Resumen_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_Resumen] @Perini, @Perfin, @tipodocID, @empresaID", periniParameter, perfinParameter, tipodocIDparameter, empresaIDparameter, procResultParameter).ToList();
            // Read only after ToList has consumed the result set; earlier the output value is not
            // yet filled.
            procResult = (int)procResultParameter.Value;
            return results;
        }

        /// <summary>
        /// Async form of GetResumen that builds the same four inputs but leaves out the
        /// return-status parameter.
        /// </summary>
        public async Task<List<Resumen_Result>> GetResumenAsync(DateTime? perini, DateTime? perfin, string tipodocID, string empresaID)
        {
            var periniParameter = new SqlParameter() { ParameterName = "@Perini", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perini };
            if (perini == null)
                periniParameter.Value = DBNull.Value;
            var perfinParameter = new SqlParameter() { ParameterName = "@Perfin", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perfin };
            if (perfin == null)
                perfinParameter.Value = DBNull.Value;
            var tipodocIDparameter = new SqlParameter() { ParameterName = "@tipodocID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = tipodocID, Size = 4 };
            if (tipodocIDparameter.Value == null)
                tipodocIDparameter.Value = DBNull.Value;
            var empresaIDparameter = new SqlParameter() { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (empresaIDparameter.Value == null)
                empresaIDparameter.Value = DBNull.Value;
            // Must list placeholders in the same order as the synchronous call, because EXEC binds
            // them by position.
            return await this.Set<Resumen_Result>().FromSqlRaw("EXEC [dbo].[sp_Resumen] @Perini, @Perfin, @tipodocID, @empresaID", periniParameter, perfinParameter, tipodocIDparameter, empresaIDparameter).ToListAsync<Resumen_Result>();
        }

        /// <summary>
        /// Discards the return status of sp_ResumenMovArt by delegating to the overload with out _.
        /// </summary>
        public List<ResumenMovArt_Result> GetResumenMovArt(int? ano, int? mes, string articuloID, string empresaID, string bodegasID)
        {
            return GetResumenMovArt(ano, mes, articuloID, empresaID, bodegasID, out _);
        }
        /// <summary>
        /// Runs sp_ResumenMovArt for a year and month, one article, a company and a warehouse list,
        /// and returns the rows and the return status.
        /// </summary>
        public List<ResumenMovArt_Result> GetResumenMovArt(int? ano, int? mes, string articuloID, string empresaID, string bodegasID, out int procResult)
        {
            // ano and mes are sent as plain int values. For example, ano 2023 and mes 7 arrive as
            // 2023 and 7, and a null for either one arrives as NULL.
            var anoParameter = new SqlParameter() { ParameterName = "@Ano", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Value = ano, Precision = 10, Scale = 0 };
            if (ano == null)
                anoParameter.Value = DBNull.Value;
            var mesParameter = new SqlParameter() { ParameterName = "@Mes", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Value = mes, Precision = 10, Scale = 0 };
            if (mes == null)
                mesParameter.Value = DBNull.Value;
            // Size 35 declares articuloID as nvarchar(35), the same width given to articuloFiltID
            // in GetReCostear.
            var articuloIDparameter = new SqlParameter() { ParameterName = "@articuloID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = articuloID, Size = 35 };
            if (articuloIDparameter.Value == null)
                articuloIDparameter.Value = DBNull.Value;
            var empresaIDparameter = new SqlParameter() { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (empresaIDparameter.Value == null)
                empresaIDparameter.Value = DBNull.Value;
            // bodegasID is declared nvarchar(max), so it has no length limit here. How its
            // contents are read is up to the procedure.
            var bodegasIDparameter = new SqlParameter() { ParameterName = "@bodegasID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = bodegasID, Size = -1 };
            if (bodegasIDparameter.Value == null)
                bodegasIDparameter.Value = DBNull.Value;
            var procResultParameter = new SqlParameter() { ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };

            // The five inputs are passed by position, followed by the output parameter that
            // captures the return status.
            var results = this.Set<ResumenMovArt_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_ResumenMovArt] @Ano, @Mes, @articuloID, @empresaID, @bodegasID", anoParameter, mesParameter, articuloIDparameter, empresaIDparameter, bodegasIDparameter, procResultParameter).ToList();
            // Reading the output before the rows are fully consumed would find no value yet, which
            // is why this comes after ToList.
            procResult = (int)procResultParameter.Value;
            return results;
        }

        /// <summary>
        /// Async form of GetResumenMovArt. It sends the same inputs but does not capture a return
        /// status.
        /// </summary>
        public async Task<List<ResumenMovArt_Result>> GetResumenMovArtAsync(int? ano, int? mes, string articuloID, string empresaID, string bodegasID)
        {
            var anoParameter = new SqlParameter() { ParameterName = "@Ano", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Value = ano, Precision = 10, Scale = 0 };
            if (ano == null)
                anoParameter.Value = DBNull.Value;
            var mesParameter = new SqlParameter() { ParameterName = "@Mes", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Value = mes, Precision = 10, Scale = 0 };
            if (mes == null)
                mesParameter.Value = DBNull.Value;
            var articuloIDparameter = new SqlParameter() { ParameterName = "@articuloID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = articuloID, Size = 35 };
            if (articuloIDparameter.Value == null)
                articuloIDparameter.Value = DBNull.Value;
            var empresaIDparameter = new SqlParameter() { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (empresaIDparameter.Value == null)
                empresaIDparameter.Value = DBNull.Value;
            var bodegasIDparameter = new SqlParameter() { ParameterName = "@bodegasID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = bodegasID, Size = -1 };
            if (bodegasIDparameter.Value == null)
                bodegasIDparameter.Value = DBNull.Value;
            // Placeholder order must stay aligned with the procedure's parameter order, because
            // EXEC binds the arguments positionally.
            return await this.Set<ResumenMovArt_Result>().FromSqlRaw("EXEC [dbo].[sp_ResumenMovArt] @Ano, @Mes, @articuloID, @empresaID, @bodegasID", anoParameter, mesParameter, articuloIDparameter, empresaIDparameter, bodegasIDparameter).ToListAsync<ResumenMovArt_Result>();
        }

        /// <summary>
        /// Discards the return status of sp_RotacionInven by passing out _ to the full overload.
        /// There is no async variant for this procedure.
        /// </summary>
        public List<RotacionInven_Result> GetRotacionInven(DateTime? perini, DateTime? perfin, string articulos, bool? inactivos, string lineaID, string marcaID, string grupoID, string bodegaID, string proveedorID, bool? preciopos, string areadatosID, string empresaID, string listprecioID, bool? soloConMovimiento, bool? soloSinMovimiento, bool? valorizarACostoPromedio, bool? agruparBodegas)
        {
            return GetRotacionInven(perini, perfin, articulos, inactivos, lineaID, marcaID, grupoID, bodegaID, proveedorID, preciopos, areadatosID, empresaID, listprecioID, soloConMovimiento, soloSinMovimiento, valorizarACostoPromedio, agruparBodegas, out _);
        }
        /// <summary>
        /// Runs sp_RotacionInven with seventeen inputs: a date range, article and classification
        /// filters, warehouse, supplier, data area, company, price list and several flags. It
        /// returns the rows and the procedure's return status.
        /// </summary>
        public List<RotacionInven_Result> GetRotacionInven(DateTime? perini, DateTime? perfin, string articulos, bool? inactivos, string lineaID, string marcaID, string grupoID, string bodegaID, string proveedorID, bool? preciopos, string areadatosID, string empresaID, string listprecioID, bool? soloConMovimiento, bool? soloSinMovimiento, bool? valorizarACostoPromedio, bool? agruparBodegas, out int procResult)
        {
            // The date range is sent as SQL date, so any time of day on perini or perfin is
            // dropped.
            var periniParameter = new SqlParameter() { ParameterName = "@Perini", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perini };
            if (perini == null)
                periniParameter.Value = DBNull.Value;
            var perfinParameter = new SqlParameter() { ParameterName = "@Perfin", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = perfin };
            if (perfin == null)
                perfinParameter.Value = DBNull.Value;
            // articulos is declared nvarchar(max), so a long value is not cut off by this
            // declaration.
            var articulosParameter = new SqlParameter() { ParameterName = "@articulos", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = articulos, Size = -1 };
            if (articulosParameter.Value == null)
                articulosParameter.Value = DBNull.Value;
            // Each bool? is sent as bit. true becomes 1, false becomes 0 and null becomes NULL
            // through the check below, so a NULL flag is not the same as false for the procedure.
            var inactivosParameter = new SqlParameter() { ParameterName = "@inactivos", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = inactivos };
            if (inactivos == null)
                inactivosParameter.Value = DBNull.Value;
            // The fixed sizes differ by filter: lineaID 7, marcaID and grupoID 8, bodegaID 6 and
            // proveedorID 12 characters. Each must agree with the width the procedure expects.
            var lineaIDParameter = new SqlParameter() { ParameterName = "@lineaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = lineaID, Size = 7 };
            if (lineaIDParameter.Value == null)
                lineaIDParameter.Value = DBNull.Value;
            var marcaIDParameter = new SqlParameter() { ParameterName = "@marcaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = marcaID, Size = 8 };
            if (marcaIDParameter.Value == null)
                marcaIDParameter.Value = DBNull.Value;
            var grupoIDParameter = new SqlParameter() { ParameterName = "@grupoID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = grupoID, Size = 8 };
            if (grupoIDParameter.Value == null)
                grupoIDParameter.Value = DBNull.Value;
            var bodegaIDParameter = new SqlParameter() { ParameterName = "@bodegaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = bodegaID, Size = 6 };
            if (bodegaIDParameter.Value == null)
                bodegaIDParameter.Value = DBNull.Value;
            var proveedorIDParameter = new SqlParameter() { ParameterName = "@proveedorID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = proveedorID, Size = 12 };
            if (proveedorIDParameter.Value == null)
                proveedorIDParameter.Value = DBNull.Value;
            var preciposParameter = new SqlParameter() { ParameterName = "@preciopos", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = preciopos };
            if (preciopos == null)
                preciposParameter.Value = DBNull.Value;
            var areadatosIDParameter = new SqlParameter() { ParameterName = "@areadatosID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = areadatosID, Size = -1 };
            if (areadatosIDParameter.Value == null)
                areadatosIDParameter.Value = DBNull.Value;
            var empresaIDParameter = new SqlParameter() { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = empresaID, Size = -1 };
            if (empresaIDParameter.Value == null)
                empresaIDParameter.Value = DBNull.Value;
            // listprecioID is declared nvarchar(max), unlike the fixed-width filter codes above
            // it.
            var listprecioIDParameter = new SqlParameter() { ParameterName = "@listprecioID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Value = listprecioID, Size = -1 };
            if (listprecioIDParameter.Value == null)
                listprecioIDParameter.Value = DBNull.Value;
            // soloConMovimiento and soloSinMovimiento are passed as given. Nothing here checks how
            // they combine, so both can reach the procedure as 1 at once.
            var soloConMovimientoParameter = new SqlParameter() { ParameterName = "@soloConMovimiento", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = soloConMovimiento };
            if (soloConMovimiento == null)
                soloConMovimientoParameter.Value = DBNull.Value;
            var soloSinMovimientoParameter = new SqlParameter() { ParameterName = "@soloSinMovimiento", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = soloSinMovimiento };
            if (soloSinMovimiento == null)
                soloSinMovimientoParameter.Value = DBNull.Value;
            // The parameter names here start with a capital letter, unlike most others. This works
            // because EXEC binds by position and each name only has to match its placeholder in
            // the SQL text below.
            var valorizarACostoPromedioParameter = new SqlParameter() { ParameterName = "@ValorizarACostoPromedio", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = valorizarACostoPromedio };
            if (valorizarACostoPromedio == null)
                valorizarACostoPromedioParameter.Value = DBNull.Value;
            var agruparBodegasParameter = new SqlParameter() { ParameterName = "@AgruparBodegas", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = agruparBodegas };
            if (agruparBodegas == null)
                agruparBodegasParameter.Value = DBNull.Value;
            // Receives the integer return status of sp_RotacionInven through the assignment form
            // of EXEC.
            var procResultParameter = new SqlParameter() { ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };

            // The seventeen placeholders must keep the procedure's declared order. Inserting or
            // reordering an argument means changing the SQL text and the argument list together,
            // with the output parameter kept last.
            var results = this.Set<RotacionInven_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_RotacionInven] @Perini, @Perfin, @articulos, @inactivos, @lineaID, @marcaID, @grupoID, @bodegaID, @proveedorID, @preciopos, @areadatosID, @empresaID, @listprecioID, @soloConMovimiento, @soloSinMovimiento, @ValorizarACostoPromedio, @AgruparBodegas", periniParameter, perfinParameter, articulosParameter, inactivosParameter, lineaIDParameter, marcaIDParameter, grupoIDParameter, bodegaIDParameter, proveedorIDParameter, preciposParameter, areadatosIDParameter, empresaIDParameter, listprecioIDParameter, soloConMovimientoParameter, soloSinMovimientoParameter, valorizarACostoPromedioParameter, agruparBodegasParameter, procResultParameter).ToList();
            // Valid only after ToList has read every row; until then the output value has not come
            // back from the server.
            procResult = (int)procResultParameter.Value;
            return results;
        }
    }
}
