/*
 * Runs three report stored procedures through this EF Core context and maps each returned row onto
 * a result type. Each method builds one SqlParameter per argument, turning a null argument into
 * DBNull.Value so the procedure sees SQL NULL. It then runs an EXEC statement through FromSqlRaw
 * on Set<T>() and materializes the rows into a list. The synchronous record-sales methods come in
 * pairs: the short overload forwards to the long one and discards the procedure's return code,
 * which the long overload captures through an output parameter assigned by EXEC @procResult. The
 * async record-sales method runs the same procedure without capturing that return code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.DAL;
using ERP.Entities;
using ERP.Entities.Mobile;
using ERP.Entities.Results;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        public async Task<List<RecaudoxEdades_Result>> GetRecaudoxEdadesAsync(DateTime? perini, DateTime? perfin, int? p1, int? p2, int? p3, string vendedores, string cobradores, string ciudad, string zona, string areadatosID, string empresaID)
        {
            // SqlDbType.Date sends only the calendar date, so any time of day on perini is dropped
            // before the procedure sees it. The cast to object lets ?? combine a boxed DateTime
            // with DBNull.Value; a DateTime? without a value boxes to null and so falls through to
            // DBNull.
            SqlParameter paramPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perini ?? DBNull.Value
            };
            // Same handling as @Perini: only the date part of perfin reaches the procedure, and a
            // null becomes SQL NULL.
            SqlParameter paramPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perfin ?? DBNull.Value
            };
            // A null p1 reaches the procedure as SQL NULL, not as zero; p2 and p3 below follow the
            // same rule.
            SqlParameter paramP1 = new SqlParameter
            {
                ParameterName = "@p1",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)p1 ?? DBNull.Value,
                Precision = 10,
                Scale = 0
            };
            SqlParameter paramP2 = new SqlParameter
            {
                ParameterName = "@p2",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)p2 ?? DBNull.Value,
                Precision = 10,
                Scale = 0
            };
            SqlParameter paramP3 = new SqlParameter
            {
                ParameterName = "@p3",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)p3 ?? DBNull.Value,
                Precision = 10,
                Scale = 0
            };
            // Size -1 maps the parameter to nvarchar(max), so the filter text is sent whole
            // whatever its length; cobradores, ciudad, zona, areadatosID and empresaID below use
            // the same setting.
            SqlParameter paramVendedores = new SqlParameter
            {
                ParameterName = "@vendedores",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)vendedores ?? DBNull.Value,
                Size = -1
            };
            SqlParameter paramCobradores = new SqlParameter
            {
                ParameterName = "@cobradores",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)cobradores ?? DBNull.Value,
                Size = -1
            };
            SqlParameter paramCiudad = new SqlParameter
            {
                ParameterName = "@ciudad",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)ciudad ?? DBNull.Value,
                Size = -1
            };
            SqlParameter paramZona = new SqlParameter
            {
                ParameterName = "@zona",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)zona ?? DBNull.Value,
                Size = -1
            };
            SqlParameter paramAreadatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? DBNull.Value,
                Size = -1
            };
            SqlParameter paramEmpresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? DBNull.Value,
                Size = -1
            };
            // FromSqlRaw binds each @name in the SQL text to the SqlParameter with the same
            // ParameterName, so the values travel as parameters rather than as text spliced into
            // the statement; the $ marker has no holes and leaves the string constant.
            // Set<RecaudoxEdades_Result>() needs that type to be part of the context's model, and
            // its mapping has to match the columns the procedure returns.
            return await Set<RecaudoxEdades_Result>()
            .FromSqlRaw($"EXEC [dbo].[spRecaudoxEdades] @Perini, @Perfin, @p1, @p2, @p3, @vendedores, @cobradores, @ciudad, @zona, @areadatosID, @empresaID", paramPerini, paramPerfin, paramP1, paramP2, paramP3, paramVendedores, paramCobradores, paramCiudad, paramZona, paramAreadatosID, paramEmpresaID)
            .ToListAsync();
        }

        /// <summary>
        /// Overload for callers that do not need the procedure's return code; it forwards every
        /// argument unchanged to the overload below and discards procResult.
        /// </summary>
        public List<RecordVentasCompacto_Result> GetRecordVentasCompacto(DateTime? perini, DateTime? perfin, string movimiento, bool? consolidado, string proveedorID, string nomprov, string grupoterID, string ccostoID, string areasdatos, string empresaID)
        {
            int procResult;
            return GetRecordVentasCompacto(perini, perfin, movimiento, consolidado, proveedorID, nomprov, grupoterID, ccostoID, areasdatos, empresaID, out procResult);
        }

        /// <summary>
        /// Runs spRecordVentasCompacto synchronously and, besides the rows, reports the procedure's
        /// RETURN value through procResult. Unlike the aging report above, most text filters here
        /// carry a fixed maximum size; only movimiento is nvarchar(max).
        /// </summary>
        public List<RecordVentasCompacto_Result> GetRecordVentasCompacto(DateTime? perini, DateTime? perfin, string movimiento, bool? consolidado, string proveedorID, string nomprov, string grupoterID, string ccostoID, string areasdatos, string empresaID, out int procResult)
        {

            // Only the date part of perini is sent, and a null becomes SQL NULL.
            SqlParameter paramPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perini ?? DBNull.Value
            };

            SqlParameter paramPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perfin ?? DBNull.Value
            };

            SqlParameter paramMovimiento = new SqlParameter
            {
                ParameterName = "@movimiento",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)movimiento ?? DBNull.Value,
                Size = -1
            };

            // Bit sends true as 1 and false as 0; a null consolidado is sent as SQL NULL rather
            // than as false.
            SqlParameter paramConsolidado = new SqlParameter
            {
                ParameterName = "@consolidado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)consolidado ?? DBNull.Value
            };

            // With a fixed Size of 25, SqlClient sends at most 25 characters of an input string,
            // so a 30-character proveedorID would reach the procedure as its first 25. nomprov
            // (100), grupoterID and ccostoID (8), areasdatos (200) and empresaID (150) are limited
            // the same way.
            SqlParameter paramProveedorID = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)proveedorID ?? DBNull.Value,
                Size = 25
            };

            SqlParameter paramNomprov = new SqlParameter
            {
                ParameterName = "@nomprov",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)nomprov ?? DBNull.Value,
                Size = 100
            };

            SqlParameter paramGrupoterID = new SqlParameter
            {
                ParameterName = "@grupoterID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)grupoterID ?? DBNull.Value,
                Size = 8
            };

            SqlParameter paramCcostoID = new SqlParameter
            {
                ParameterName = "@ccostoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)ccostoID ?? DBNull.Value,
                Size = 8
            };

            SqlParameter paramAreasdatos = new SqlParameter
            {
                ParameterName = "@areasdatos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areasdatos ?? DBNull.Value,
                Size = 200
            };

            SqlParameter paramEmpresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? DBNull.Value,
                Size = 150
            };

            // Output-only parameter with no Value: it receives the integer the procedure returns
            // because the SQL text assigns it with EXEC @procResult = ...
            SqlParameter paramProcResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // ToList reads the whole result set before the next line runs. Output and return
            // values are only filled in once the reader has been consumed, so reading
            // paramProcResult before materializing the rows would not see the procedure's value.
            var data = Set<RecordVentasCompacto_Result>()
            .FromSqlRaw("EXEC @procResult = [dbo].[spRecordVentasCompacto] @Perini, @Perfin, @movimiento, @consolidado, @proveedorID, @nomprov, @grupoterID, @ccostoID, @areasdatos, @empresaID", paramPerini, paramPerfin, paramMovimiento, paramConsolidado, paramProveedorID, paramNomprov, paramGrupoterID, paramCcostoID, paramAreasdatos, paramEmpresaID, paramProcResult)
            .ToList();

            // The unboxing cast expects an int in Value. That int is whatever the procedure's
            // RETURN produced, and SQL Server returns 0 when a procedure ends without an explicit
            // RETURN value.
            procResult = (int)paramProcResult.Value;

            return data;
        }

        /// <summary>
        /// Async counterpart of the method above: it builds the same ten input parameters with the
        /// same sizes and runs the same procedure. It has no output parameter, so the procedure's
        /// return code is not available to the caller.
        /// </summary>
        public async Task<List<RecordVentasCompacto_Result>> GetRecordVentasCompactoAsync(DateTime? perini, DateTime? perfin, string movimiento, bool? consolidado, string proveedorID, string nomprov, string grupoterID, string ccostoID, string areasdatos, string empresaID)
        {

            // As in the synchronous version, only the date part is sent and null becomes SQL NULL.
            SqlParameter paramPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perini ?? DBNull.Value
            };

            SqlParameter paramPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perfin ?? DBNull.Value
            };

            SqlParameter paramMovimiento = new SqlParameter
            {
                ParameterName = "@movimiento",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)movimiento ?? DBNull.Value,
                Size = -1
            };

            SqlParameter paramConsolidado = new SqlParameter
            {
                ParameterName = "@consolidado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)consolidado ?? DBNull.Value
            };

            SqlParameter paramProveedorID = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)proveedorID ?? DBNull.Value,
                Size = 25
            };

            SqlParameter paramNomprov = new SqlParameter
            {
                ParameterName = "@nomprov",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)nomprov ?? DBNull.Value,
                Size = 100
            };

            SqlParameter paramGrupoterID = new SqlParameter
            {
                ParameterName = "@grupoterID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)grupoterID ?? DBNull.Value,
                Size = 8
            };

            SqlParameter paramCcostoID = new SqlParameter
            {
                ParameterName = "@ccostoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)ccostoID ?? DBNull.Value,
                Size = 8
            };

            SqlParameter paramAreasdatos = new SqlParameter
            {
                ParameterName = "@areasdatos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areasdatos ?? DBNull.Value,
                Size = 200
            };

            SqlParameter paramEmpresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? DBNull.Value,
                Size = 150
            };


            // Without the EXEC @procResult = prefix, the SQL text binds only the ten inputs. The
            // rows are read with ToListAsync and returned as they come, and an empty result gives
            // an empty list.
            return await Set<RecordVentasCompacto_Result>()
            .FromSqlRaw("EXEC [dbo].[spRecordVentasCompacto] @Perini, @Perfin, @movimiento, @consolidado, @proveedorID, @nomprov, @grupoterID, @ccostoID, @areasdatos, @empresaID", paramPerini, paramPerfin, paramMovimiento, paramConsolidado, paramProveedorID, paramNomprov, paramGrupoterID, paramCcostoID, paramAreasdatos, paramEmpresaID)
            .ToListAsync();

        }

        /// <summary>
        /// Overload that forwards all twelve arguments to the overload below and drops the return
        /// code.
        /// </summary>
        public List<RecordVentasCompactoGrupos_Result> GetRecordVentasCompactoGrupos(DateTime? perini, DateTime? perfin, string vendedorID, string movimiento, bool? consolidado, string proveedorID, string nomprov, string grupoID, string grupoterID, string ccostoID, string areasdatos, string empresaID)

        {
            int procResult;
            return GetRecordVentasCompactoGrupos(perini, perfin, vendedorID, movimiento, consolidado, proveedorID, nomprov, grupoID, grupoterID, ccostoID, areasdatos, empresaID, out procResult);
        }

        /// <summary>
        /// Grouped variant of the record-sales report: it runs spRecordVentasCompactoGrupos with
        /// the same filters plus vendedorID and grupoID, and reports the procedure's return value
        /// through procResult. The EXEC text lists vendedorID third and grupoID between nomprov and
        /// grupoterID. That positional order must match the procedure's declaration, because EXEC
        /// arguments given without parameter names are bound by position.
        /// </summary>
        public List<RecordVentasCompactoGrupos_Result> GetRecordVentasCompactoGrupos(DateTime? perini, DateTime? perfin, string vendedorID, string movimiento, bool? consolidado, string proveedorID, string nomprov, string grupoID, string grupoterID, string ccostoID, string areasdatos, string empresaID, out int procResult)
        {

            SqlParameter paramPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perini ?? DBNull.Value
            };

            SqlParameter paramPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)perfin ?? DBNull.Value
            };

            // vendedorID is capped at 25 characters like proveedorID, so a longer value is cut to
            // its first 25 before it is sent; a null becomes SQL NULL.
            SqlParameter paramVendedorID = new SqlParameter
            {
                ParameterName = "@vendedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)vendedorID ?? DBNull.Value,
                Size = 25
            };

            // movimiento is the only text filter in this method left unbounded as nvarchar(max).
            SqlParameter paramMovimiento = new SqlParameter
            {
                ParameterName = "@movimiento",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)movimiento ?? DBNull.Value,
                Size = -1
            };


            SqlParameter paramConsolidado = new SqlParameter
            {
                ParameterName = "@consolidado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)consolidado ?? DBNull.Value
            };

            SqlParameter paramProveedorID = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)proveedorID ?? DBNull.Value,
                Size = 25
            };

            SqlParameter paramNomprov = new SqlParameter
            {
                ParameterName = "@nomprov",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)nomprov ?? DBNull.Value,
                Size = 100
            };

            // grupoID has the same 8-character limit as grupoterID and ccostoID; longer input is
            // truncated to 8 characters.
            SqlParameter paramGrupoID = new SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)grupoID ?? DBNull.Value,
                Size = 8
            };

            SqlParameter paramGrupoterID = new SqlParameter
            {
                ParameterName = "@grupoterID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)grupoterID ?? DBNull.Value,
                Size = 8
            };

            SqlParameter paramCcostoID = new SqlParameter
            {
                ParameterName = "@ccostoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)ccostoID ?? DBNull.Value,
                Size = 8
            };

            SqlParameter paramAreasdatos = new SqlParameter
            {
                ParameterName = "@areasdatos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areasdatos ?? DBNull.Value,
                Size = 200
            };

            SqlParameter paramEmpresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? DBNull.Value,
                Size = 150
            };

            // Receives the procedure's return code through the EXEC @procResult = assignment in
            // the SQL text; it carries no input value.
            SqlParameter paramProcResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };


            // The thirteen parameter objects are matched to the SQL text by name, so their order
            // in this argument list does not matter, but the order of the @names inside the string
            // sets what the procedure receives in each position. ToList drains the reader, so the
            // output parameter is populated before it is read.
            var data = Set<RecordVentasCompactoGrupos_Result>()
            .FromSqlRaw("EXEC @procResult = [dbo].[spRecordVentasCompactoGrupos] @Perini, @Perfin, @vendedorID, @movimiento, @consolidado, @proveedorID, @nomprov, @grupoID, @grupoterID, @ccostoID, @areasdatos, @empresaID", paramPerini, paramPerfin, paramVendedorID, paramMovimiento, paramConsolidado, paramProveedorID, paramNomprov, paramGrupoID, paramGrupoterID, paramCcostoID, paramAreasdatos, paramEmpresaID, paramProcResult)
            .ToList();

            // Unboxing requires an int in Value. procResult hands the procedure's return status to
            // the caller, while the rows go back as the method's result.
            procResult = (int)paramProcResult.Value;
            return data;
        }
    }
}
