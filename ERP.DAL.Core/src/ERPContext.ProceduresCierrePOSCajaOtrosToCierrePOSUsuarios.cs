/*
 * Runs three point-of-sale closing stored procedures through Entity Framework Core and maps their
 * result sets to typed row lists. Each method builds its own SqlParameter objects from its
 * arguments, turning null arguments into database NULL. It passes them to FromSqlRaw over the
 * context's set for the matching result type and reads all the rows into a list. The synchronous
 * overloads with an out argument also capture the procedure's integer return status through an
 * output parameter, which can be read only once the rows have been fully read. The async variants
 * and the overloads without an out argument do not return that status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using ERP.Entities;
using ERP.Entities.Results;
using ERP.Constants;
using ERP.Entities.Mobile;
using System.Data;
namespace ERP.DAL.Core
{
#pragma warning disable 1573, 1591
    
    public partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        ///   
        /// exec sp_CierrePOSCajaOtros @procResult=%{Name="@procResult",SqlDbType="Int",Direction="Output"}o, @Perini=%{Name="@Perini",SqlDbType="Date",Direction="Input"}p, @Perfin=%{Name="@Perfin",SqlDbType="Date",Direction="Input"}p, @bodegaID=%{Name="@bodegaID",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @Cuentas=%{Name="@Cuentas",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @ClaseDocs=%{Name="@ClaseDocs",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @Pcs=%{Name="@Pcs",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @Usuarios=%{Name="@Usuarios",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @TipoDocs=%{Name="@TipoDocs",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @turnos=%{Name="@turnos",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @areadatosID=%{Name="@areadatosID",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @empresaID=%{Name="@empresaID",SqlDbType="NVarChar",Direction="Input", Size=-1}s
        /// </summary>
              public System.Collections.Generic.List<ERP.Entities.Results.CierrePOSCajaOtros_Result> GetCierrePOSCajaOtros(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string bodegaID, string cuentas, string claseDocs, string pcs, string usuarios, string tipoDocs, string turnos, string areadatosID, string empresaID, out int procResult)
        {
            // Each method creates its own parameter objects instead of sharing them, because
            // ADO.NET rejects a SqlParameter that already belongs to another command's parameter
            // collection. Date sends only the calendar day, so a perini holding 18:45 on some day
            // reaches the procedure as that day with no time part.
            var perinip = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value,
            };
    
            // The coalescing to DBNull.Value matters. A SqlParameter whose Value is null counts as
            // not supplied, and the procedure then fails unless it declares a default.
            // DBNull.Value passes an explicit SQL NULL instead.
            var perfinp = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value,
            };
    
            // Size -1 declares the value as nvarchar(max), so a long text is not cut at a fixed
            // length. A null bodegaID becomes SQL NULL, while an empty string is sent as an empty
            // string, and the procedure sees these as two different values.
            var bodegaIDp = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? (object)DBNull.Value,
                Size = -1,
            };
    
            // Same null mapping as the others. How the procedure interprets the text in cuentas,
            // for example as a separated list, is decided inside the procedure and not here.
            var cuentasp = new SqlParameter
            {
                ParameterName = "@Cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas ?? (object)DBNull.Value,
                Size = -1,
            };
    
            // The C# argument and the SQL placeholder are linked only through ParameterName, which
            // must match a placeholder in the EXEC text passed to FromSqlRaw below.
            var claseDocsp = new SqlParameter
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs ?? (object)DBNull.Value,
                Size = -1,
            };
    
            // If ParameterName is renamed without changing the EXEC string, the placeholder is
            // left as an undeclared variable and SQL Server rejects the whole command.
            var pcsp = new SqlParameter
            {
                ParameterName = "@Pcs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = pcs ?? (object)DBNull.Value,
                Size = -1,
            };
    
            // Adding an argument to the procedure takes three matching edits: a parameter object
            // here, its variable in the FromSqlRaw argument list, and its placeholder at the right
            // position in the EXEC text.
            var usuariosp = new SqlParameter
            {
                ParameterName = "@Usuarios",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = usuarios ?? (object)DBNull.Value,
                Size = -1,
            };
    
            // The explicit SqlDbType matters most when the value is DBNull.Value. There is nothing
            // to infer a type from, so the declared type is what tells the server the NULL is an
            // nvarchar.
            var tipoDocsp = new SqlParameter
            {
                ParameterName = "@TipoDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipoDocs ?? (object)DBNull.Value,
                Size = -1,
            };
    
            // The name is written in lower case as "@turnos" both here and in the EXEC text, and
            // the two spellings have to stay identical.
            var turnosp = new SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos ?? (object)DBNull.Value,
                Size = -1,
            };
    
            // Callers can mean "no filter" with null or with an empty string, but these reach the
            // procedure as NULL and as '' respectively, and only the procedure decides whether it
            // treats them alike.
            var areadatosIDp = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1,
            };
    
            // This is the last input, and it is eleventh in the EXEC list. EXEC hands values to
            // the procedure by position, so that position ties it to the procedure's eleventh
            // declared parameter regardless of its name.
            var empresaIDp = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1,
            };
    
            // This output parameter receives the procedure's return status through the "EXEC
            // @procResult =" prefix. No Value is set because the server assigns it. SQL Server
            // sets the status to 0 when the procedure ends without an explicit RETURN value.
            var procResultp = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
    
            // EF binds the DbParameter objects to placeholders by name, but EXEC passes the values
            // to the procedure by position, so the placeholder order must follow the procedure's
            // declared parameter order. The result columns must match the properties mapped for
            // the result type, and that type must be in the context's model for Set to work.
            // ToList runs immediately because EF cannot compose further LINQ operators over an
            // EXEC statement.
            var _result = this.Set<CierrePOSCajaOtros_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_CierrePOSCajaOtros] @Perini, @Perfin, @bodegaID, @Cuentas, @ClaseDocs, @Pcs, @Usuarios, @TipoDocs, @turnos, @areadatosID, @empresaID", perinip, perfinp, bodegaIDp, cuentasp, claseDocsp, pcsp, usuariosp, tipoDocsp, turnosp, areadatosIDp, empresaIDp, procResultp).ToList();
    
            // This runs only after ToList. Output and return values arrive once the result set has
            // been fully consumed and the reader closed, so reading procResultp before that point
            // would find no value.
            procResult = (int)procResultp.Value;
    
            // When the procedure returns no rows, the list is empty rather than null. If the
            // procedure raises an error, ToList throws and procResult is never assigned.
            return _result;
        }
    
        public async Task<System.Collections.Generic.List<ERP.Entities.Results.CierrePOSCajaOtros_Result>> GetCierrePOSCajaOtrosAsync(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string bodegaID, string cuentas, string claseDocs, string pcs, string usuarios, string tipoDocs, string turnos, string areadatosID, string empresaID)
        {
            // These parameters are built again instead of being reused from the synchronous
            // method, because one SqlParameter cannot belong to two commands.
            var perinip = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value,
            };
    
            // Same Date mapping as perinip. Only the day part of perfin is sent, and whether that
            // end day is included in the range is up to the procedure.
            var perfinp = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value,
            };
    
            // The same null-to-DBNull rule and nvarchar(max) size as in the synchronous method
            // apply to each of the string parameters that follow.
            var bodegaIDp = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var cuentasp = new SqlParameter
            {
                ParameterName = "@Cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var claseDocsp = new SqlParameter
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var pcsp = new SqlParameter
            {
                ParameterName = "@Pcs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = pcs ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var usuariosp = new SqlParameter
            {
                ParameterName = "@Usuarios",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = usuarios ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var tipoDocsp = new SqlParameter
            {
                ParameterName = "@TipoDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipoDocs ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var turnosp = new SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var areadatosIDp = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var empresaIDp = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1,
            };
    
            // This only builds the query; nothing reaches the database until ToListAsync below.
            // The EXEC text has no "@procResult =" prefix, so the server's return status is not
            // captured anywhere.
            var d = this.Set<CierrePOSCajaOtros_Result>().FromSqlRaw("EXEC [dbo].[sp_CierrePOSCajaOtros] @Perini, @Perfin, @bodegaID, @Cuentas, @ClaseDocs, @Pcs, @Usuarios, @TipoDocs, @turnos, @areadatosID, @empresaID", perinip, perfinp, bodegaIDp, cuentasp, claseDocsp, pcsp, usuariosp, tipoDocsp, turnosp, areadatosIDp, empresaIDp);
    
            // Awaiting ToListAsync runs the procedure and reads every row before returning. No
            // cancellation token is passed, so the call lasts until the database finishes or the
            // command times out.
            return await d.ToListAsync();
        }
    
        /// <summary>
        ///   
        /// exec sp_CierrePOSCajaVentas @procResult=%{Name="@procResult",SqlDbType="Int",Direction="Output"}o, @Perini=%{Name="@Perini",SqlDbType="Date",Direction="Input"}p, @Perfin=%{Name="@Perfin",SqlDbType="Date",Direction="Input"}p, @bodegaID=%{Name="@bodegaID",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @Cuentas=%{Name="@Cuentas",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @ClaseDocs=%{Name="@ClaseDocs",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @Pcs=%{Name="@Pcs",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @Usuarios=%{Name="@Usuarios",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @TipoDocs=%{Name="@TipoDocs",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @turnos=%{Name="@turnos",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @areadatosID=%{Name="@areadatosID",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @empresaID=%{Name="@empresaID",SqlDbType="NVarChar",Direction="Input", Size=-1}s
        /// </summary>
              public System.Collections.Generic.List<ERP.Entities.Results.CierrePOSCajaVentas_Result> GetCierrePOSCajaVentas(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string bodegaID, string cuentas, string claseDocs, string pcs, string usuarios, string tipoDocs, string turnos, string areadatosID, string empresaID)
        {
            // This local only satisfies the out argument of the overload below and is dropped
            // afterwards.
            int procResult;
            // Delegates to the out overload, so the parameter setup and EXEC text for this
            // procedure are written once on the synchronous path; the return status is simply
            // discarded.
            return GetCierrePOSCajaVentas(perini, perfin, bodegaID, cuentas, claseDocs, pcs, usuarios, tipoDocs, turnos, areadatosID, empresaID, out procResult);
        }
    
        /// <summary>
        /// Same shape as GetCierrePOSCajaOtros with its out argument, but it runs
        /// sp_CierrePOSCajaVentas and maps rows to CierrePOSCajaVentas_Result. The eleven inputs
        /// and their placeholder order match the other procedure.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.CierrePOSCajaVentas_Result> GetCierrePOSCajaVentas(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string bodegaID, string cuentas, string claseDocs, string pcs, string usuarios, string tipoDocs, string turnos, string areadatosID, string empresaID, out int procResult)
        {
            // Same Date rule as above: only the day part of perini is sent, and a null becomes SQL
            // NULL.
            var perinip = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value,
            };
    
            var perfinp = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value,
            };
    
            // Several neighbouring arguments are plain strings, so swapping two of them in a call
            // still compiles but sends each value to the wrong procedure parameter.
            var bodegaIDp = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var cuentasp = new SqlParameter
            {
                ParameterName = "@Cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var claseDocsp = new SqlParameter
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var pcsp = new SqlParameter
            {
                ParameterName = "@Pcs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = pcs ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var usuariosp = new SqlParameter
            {
                ParameterName = "@Usuarios",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = usuarios ?? (object)DBNull.Value,
                Size = -1,
            };
    
            // tipoDocs follows the same null mapping and unbounded size as the other text filters.
            var tipoDocsp = new SqlParameter
            {
                ParameterName = "@TipoDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipoDocs ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var turnosp = new SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var areadatosIDp = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var empresaIDp = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1,
            };
    
            // The return status parameter for sp_CierrePOSCajaVentas. It is added to the
            // FromSqlRaw argument list after the eleven inputs, and it is bound by name to the
            // "EXEC @procResult =" prefix rather than by position.
            var procResultp = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
    
            // ToList executes the procedure and reads all its rows. Because the rows are read here
            // in full, procResultp holds the return status on the next line.
            var _result = this.Set<CierrePOSCajaVentas_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_CierrePOSCajaVentas] @Perini, @Perfin, @bodegaID, @Cuentas, @ClaseDocs, @Pcs, @Usuarios, @TipoDocs, @turnos, @areadatosID, @empresaID", perinip, perfinp, bodegaIDp, cuentasp, claseDocsp, pcsp, usuariosp, tipoDocsp, turnosp, areadatosIDp, empresaIDp, procResultp).ToList();
    
            // Reading procResultp after ToList is required. The cast to int relies on the server
            // assigning the status, which an EXEC with a return-value target always does once the
            // procedure completes.
            procResult = (int)procResultp.Value;
    
            // The rows come back in whatever order the procedure produces them; no ordering is
            // added on this side.
            return _result;
        }
    
        /// <summary>
        /// Async counterpart for sp_CierrePOSCajaVentas. Like the other async method, it leaves out
        /// the output parameter and the return status.
        /// </summary>
        public async Task<System.Collections.Generic.List<ERP.Entities.Results.CierrePOSCajaVentas_Result>> GetCierrePOSCajaVentasAsync(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string bodegaID, string cuentas, string claseDocs, string pcs, string usuarios, string tipoDocs, string turnos, string areadatosID, string empresaID)
        {
            // Parameters are built afresh for this command, using the same types, sizes and null
            // mapping as the synchronous overload.
            var perinip = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value,
            };
    
            var perfinp = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value,
            };
    
            // A null bodegaID is sent as SQL NULL here too, exactly as in the synchronous path.
            var bodegaIDp = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var cuentasp = new SqlParameter
            {
                ParameterName = "@Cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var claseDocsp = new SqlParameter
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var pcsp = new SqlParameter
            {
                ParameterName = "@Pcs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = pcs ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var usuariosp = new SqlParameter
            {
                ParameterName = "@Usuarios",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = usuarios ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var tipoDocsp = new SqlParameter
            {
                ParameterName = "@TipoDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipoDocs ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var turnosp = new SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var areadatosIDp = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1,
            };
    
            var empresaIDp = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1,
            };
    
            // Builds the deferred query; the placeholders appear in the same order as in the
            // synchronous EXEC text for this procedure.
            var d = this.Set<CierrePOSCajaVentas_Result>().FromSqlRaw("EXEC [dbo].[sp_CierrePOSCajaVentas] @Perini, @Perfin, @bodegaID, @Cuentas, @ClaseDocs, @Pcs, @Usuarios, @TipoDocs, @turnos, @areadatosID, @empresaID", perinip, perfinp, bodegaIDp, cuentasp, claseDocsp, pcsp, usuariosp, tipoDocsp, turnosp, areadatosIDp, empresaIDp);
    
            // The procedure runs only when this awaited call enumerates the query. Any error from
            // it surfaces as an exception from this await.
            return await d.ToListAsync();
        }
    
        /// <summary>
        ///   
        /// exec sp_CierrePOSUsuarios @procResult=%{Name="@procResult",SqlDbType="Int",Direction="Output"}o, @Perini=%{Name="@Perini",SqlDbType="Date",Direction="Input"}p, @Perfin=%{Name="@Perfin",SqlDbType="Date",Direction="Input"}p, @bodegaID=%{Name="@bodegaID",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @ClaseDocs=%{Name="@ClaseDocs",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @DetaItems=%{Name="@DetaItems",SqlDbType="Bit",Direction="Input"}, @Agrupa=%{Name="@Agrupa",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @TipoDocs=%{Name="@TipoDocs",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @PCs=%{Name="@PCs",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @Usuarios=%{Name="@Usuarios",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @turnos=%{Name="@turnos",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @areadatosID=%{Name="@areadatosID",SqlDbType="NVarChar",Direction="Input", Size=-1}s, @empresaID=%{Name="@empresaID",SqlDbType="NVarChar",Direction="Input", Size=-1}s
        /// </summary>
              public System.Collections.Generic.List<ERP.Entities.Results.CierrePOSUsuarios_Result> GetCierrePOSUsuarios(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string bodegaID, string claseDocs, System.Nullable<bool> detaItems, string agrupa, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID)
        {
            // GetCierrePOSUsuarios takes a different set of filters from the two procedures above:
            // it adds the nullable detaItems flag and the agrupa string, and has no cuentas
            // argument. This local receives the discarded status.
            int procResult;
            // Forwards all twelve arguments in the order of the out overload's signature. Keep
            // that order when editing, because most neighbouring arguments are strings and a swap
            // would still compile.
            return GetCierrePOSUsuarios(perini, perfin, bodegaID, claseDocs, detaItems, agrupa, tipoDocs, pCs, usuarios, turnos, areadatosID, empresaID, out procResult);
        }
    }
}
