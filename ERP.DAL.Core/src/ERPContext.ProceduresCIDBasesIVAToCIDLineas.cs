/*
 * Runs four SQL Server stored procedures (sp_CIDBasesIVA, sp_CIDComprobs, sp_CIDDetalles and
 * sp_CIDLineas) and maps their rows onto result entity types through EF Core raw SQL. Each method
 * builds one typed SqlParameter per argument, sending a null argument as a database NULL. It then
 * passes these in an EXEC string to Set<T>().FromSqlRaw and reads the whole result into a list.
 * The synchronous methods also capture the procedure's integer return status through an output
 * parameter, and their shorter overloads call them and discard that status. The async methods skip
 * the return status, and no state is shared between calls beyond the context itself.
 */
using ERP.Constants;
using ERP.Entities;
using ERP.Entities.Results;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Data.SqlClient;
using System.Threading.Tasks;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        /// Asynchronously returns every row of sp_CIDBasesIVA for the given period and filters. Any
        /// argument may be null and is then sent as NULL, so how a missing filter behaves is
        /// decided by the procedure, not here. This method has no return-status capture.
        /// </summary>
        public async Task<List<CIDBasesIVA_Result>> GetCIDBasesIVAAsync(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, string turnos, string areadatosID, string empresaID)
        {
            // The (object) cast is needed because ?? cannot combine DateTime? with DBNull. A null
            // date becomes DBNull.Value so the procedure receives SQL NULL and the parameter is
            // still declared. SqlDbType.Date sends only the date part, so a value carrying a time
            // of day reaches the procedure as that day alone.
            var sqlParameterPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value
            };

            // Follows the same null-to-NULL and date-only rules as @Perini. Any check that the end
            // date is not before the start date is left to the procedure, since none is made here.
            var sqlParameterPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };

            // This is the only string parameter with a fixed Size, declaring nvarchar(6) where the
            // others use -1. Changing this number changes the declared parameter length the server
            // sees for the warehouse filter.
            var sqlParameterBodegaID = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? (object)DBNull.Value,
                Size = 6
            };

            // A Size of -1 declares nvarchar(max), so the text is passed at any length; the
            // procedure alone interprets its content.
            var sqlParameterClaseDocs = new SqlParameter
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs ?? (object)DBNull.Value,
                Size = -1
            };

            // Same nvarchar(max) declaration and null handling as @ClaseDocs.
            var sqlParameterTurnos = new SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos ?? (object)DBNull.Value,
                Size = -1
            };

            // Same nvarchar(max) declaration and null handling as @ClaseDocs.
            var sqlParameterAreadatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1
            };

            // Same nvarchar(max) declaration and null handling as @ClaseDocs.
            var sqlParameterEmpresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1
            };

            // Each placeholder in the EXEC text must match a ParameterName above, and the
            // placeholders are positional arguments to the procedure, so their order must follow
            // the procedure's own parameter list. No LINQ is composed after FromSqlRaw because EF
            // Core cannot wrap an EXEC in a subquery. ToListAsync runs the command and reads every
            // row into CIDBasesIVA_Result, and an empty result gives an empty list.
            return await Set<CIDBasesIVA_Result>().FromSqlRaw("EXEC [dbo].[sp_CIDBasesIVA] @Perini, @Perfin, @bodegaID, @ClaseDocs, @turnos, @areadatosID, @empresaID",
                    sqlParameterPerini,
                    sqlParameterPerfin,
                    sqlParameterBodegaID,
                    sqlParameterClaseDocs,
                    sqlParameterTurnos,
                    sqlParameterAreadatosID,
                    sqlParameterEmpresaID).ToListAsync();
        }

        /// <summary>
        /// This overload delegates to the out-parameter version below and throws away the
        /// procedure's return status.
        /// </summary>
        public List<CIDComprobs_Result> GetCIDComprobs(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? comprobs, string turnos, string areadatosID, string empresaID)
        {
            // The discarded procResult still has to be declared because the full overload always
            // assigns it.
            return GetCIDComprobs(perini, perfin, bodegaID, claseDocs, comprobs, turnos, areadatosID, empresaID, out int procResult);
        }

        /// <summary>
        /// Runs sp_CIDComprobs synchronously, blocking until all rows are read, and reports the
        /// procedure's RETURN status through procResult. Fresh SqlParameter objects are built on
        /// every call because a parameter already attached to one command cannot be added to
        /// another.
        /// </summary>
        public List<CIDComprobs_Result> GetCIDComprobs(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? comprobs, string turnos, string areadatosID, string empresaID, out int procResult)
        {
            // Same start-date rules as in GetCIDBasesIVAAsync: null becomes NULL, and only the
            // date part is sent.
            var sqlParameterPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value
            };

            // Same end-date rules as @Perini.
            var sqlParameterPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };

            // Declared nvarchar(6), matching the warehouse parameter of the other procedures in
            // this class.
            var sqlParameterBodegaID = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? (object)DBNull.Value,
                Size = 6
            };

            // Declared nvarchar(max), with null passed as NULL.
            var sqlParameterClaseDocs = new SqlParameter
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs ?? (object)DBNull.Value,
                Size = -1
            };

            // A bit flag: true and false travel as 1 and 0, and null as NULL. For example,
            // comprobs = false with every other argument null sends 0 here and NULL for the seven
            // other inputs.
            var sqlParameterComprobs = new SqlParameter
            {
                ParameterName = "@Comprobs",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = comprobs ?? (object)DBNull.Value
            };

            // Declared nvarchar(max), with null passed as NULL.
            var sqlParameterTurnos = new SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos ?? (object)DBNull.Value,
                Size = -1
            };

            // Declared nvarchar(max), with null passed as NULL.
            var sqlParameterAreadatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1
            };

            // Declared nvarchar(max), with null passed as NULL.
            var sqlParameterEmpresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1
            };

            // This output parameter starts with no Value. The "EXEC @procResult = ..." form stores
            // the procedure's RETURN status in it, so it appears in the SQL text as the assignment
            // target rather than as one of the procedure's arguments.
            var sqlParameterProcResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // ToList executes the command and consumes the whole result set. The reader must reach
            // its end before SqlClient fills output and return values, which is why procResult is
            // read only after this line.
            var result = Set<CIDComprobs_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_CIDComprobs] @Perini, @Perfin, @bodegaID, @ClaseDocs, @Comprobs, @turnos, @areadatosID, @empresaID",
                    sqlParameterPerini,
                    sqlParameterPerfin,
                    sqlParameterBodegaID,
                    sqlParameterClaseDocs,
                    sqlParameterComprobs,
                    sqlParameterTurnos,
                    sqlParameterAreadatosID,
                    sqlParameterEmpresaID,
                    sqlParameterProcResult).ToList();

            // Reading this before the rows are fully consumed would not yet give the return
            // status. The cast expects the server to have set an int here, which the EXEC
            // assignment provides whenever the procedure completes.
            procResult = (int)sqlParameterProcResult.Value;

            // The list is fully materialized, so it no longer depends on the command or reader
            // used to fill it.
            return result;
        }

        public async Task<List<CIDComprobs_Result>> GetCIDComprobsAsync(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? comprobs, string turnos, string areadatosID, string empresaID)
        {
            // Built the same way as in the synchronous version. Each call needs its own instance,
            // so these cannot be shared with that method.
            var sqlParameterPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value
            };

            var sqlParameterPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };

            // Declared nvarchar(6), like every warehouse parameter in this class.
            var sqlParameterBodegaID = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? (object)DBNull.Value,
                Size = 6
            };

            var sqlParameterClaseDocs = new SqlParameter
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs ?? (object)DBNull.Value,
                Size = -1
            };

            // A bit flag: true and false become 1 and 0, and null becomes NULL.
            var sqlParameterComprobs = new SqlParameter
            {
                ParameterName = "@Comprobs",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = comprobs ?? (object)DBNull.Value
            };

            var sqlParameterTurnos = new SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos ?? (object)DBNull.Value,
                Size = -1
            };

            var sqlParameterAreadatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1
            };

            var sqlParameterEmpresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1
            };

            // Uses the same placeholder order as the synchronous call without the return capture.
            // Awaiting ToListAsync executes the procedure and reads all rows into
            // CIDComprobs_Result.
            return await Set<CIDComprobs_Result>().FromSqlRaw("EXEC [dbo].[sp_CIDComprobs] @Perini, @Perfin, @bodegaID, @ClaseDocs, @Comprobs, @turnos, @areadatosID, @empresaID",
                    sqlParameterPerini,
                    sqlParameterPerfin,
                    sqlParameterBodegaID,
                    sqlParameterClaseDocs,
                    sqlParameterComprobs,
                    sqlParameterTurnos,
                    sqlParameterAreadatosID,
                    sqlParameterEmpresaID).ToListAsync();
        }

        /// <summary>
        /// This overload delegates to the out-parameter version below and discards the return
        /// status.
        /// </summary>
        public List<CIDDetalles_Result> GetCIDDetalles(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? detaItems, string turnos, string areadatosID, string empresaID)
        {
            return GetCIDDetalles(perini, perfin, bodegaID, claseDocs, detaItems, turnos, areadatosID, empresaID, out int procResult);
        }

        public List<CIDDetalles_Result> GetCIDDetalles(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? detaItems, string turnos, string areadatosID, string empresaID, out int procResult)
        {
            var sqlParameterPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value
            };

            var sqlParameterPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };

            // Declared nvarchar(6), as in the other procedures here.
            var sqlParameterBodegaID = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? (object)DBNull.Value,
                Size = 6
            };

            var sqlParameterClaseDocs = new SqlParameter
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs ?? (object)DBNull.Value,
                Size = -1
            };

            // A bit flag in the fifth position of the EXEC list. For example, GetCIDDetalles(null,
            // null, null, null, true, null, null, null, out var r) sends 1 here and NULL for all
            // seven other inputs.
            var sqlParameterDetaItems = new SqlParameter
            {
                ParameterName = "@DetaItems",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = detaItems ?? (object)DBNull.Value
            };

            var sqlParameterTurnos = new SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos ?? (object)DBNull.Value,
                Size = -1
            };

            var sqlParameterAreadatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1
            };

            var sqlParameterEmpresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1
            };

            // Receives the procedure's RETURN status through the "EXEC @procResult =" assignment
            // below. It has no input value.
            var sqlParameterProcResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // ToList runs the procedure and reads every row, which must finish before the output
            // parameter holds a value.
            var result = Set<CIDDetalles_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_CIDDetalles] @Perini, @Perfin, @bodegaID, @ClaseDocs, @DetaItems, @turnos, @areadatosID, @empresaID",
                    sqlParameterPerini,
                    sqlParameterPerfin,
                    sqlParameterBodegaID,
                    sqlParameterClaseDocs,
                    sqlParameterDetaItems,
                    sqlParameterTurnos,
                    sqlParameterAreadatosID,
                    sqlParameterEmpresaID,
                    sqlParameterProcResult).ToList();

            // Read only after ToList has consumed the result set, for the same reason as in
            // GetCIDComprobs.
            procResult = (int)sqlParameterProcResult.Value;

            // An empty result set gives an empty list, with procResult still set from the return
            // status.
            return result;
        }

        public async Task<List<CIDDetalles_Result>> GetCIDDetallesAsync(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? detaItems, string turnos, string areadatosID, string empresaID)
        {
            var sqlParameterPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value
            };

            var sqlParameterPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };

            var sqlParameterBodegaID = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? (object)DBNull.Value,
                Size = 6
            };

            var sqlParameterClaseDocs = new SqlParameter
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs ?? (object)DBNull.Value,
                Size = -1
            };

            // A bit flag: true and false become 1 and 0, and null becomes NULL.
            var sqlParameterDetaItems = new SqlParameter
            {
                ParameterName = "@DetaItems",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = detaItems ?? (object)DBNull.Value
            };

            var sqlParameterTurnos = new SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos ?? (object)DBNull.Value,
                Size = -1
            };

            var sqlParameterAreadatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1
            };

            var sqlParameterEmpresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1
            };

            // The EXEC placeholders must stay in the procedure's parameter order because they are
            // passed positionally. Awaiting ToListAsync executes the call and materializes
            // CIDDetalles_Result rows.
            return await Set<CIDDetalles_Result>()
                .FromSqlRaw("EXEC [dbo].[sp_CIDDetalles] @Perini, @Perfin, @bodegaID, @ClaseDocs, @DetaItems, @turnos, @areadatosID, @empresaID",
                    sqlParameterPerini,
                    sqlParameterPerfin,
                    sqlParameterBodegaID,
                    sqlParameterClaseDocs,
                    sqlParameterDetaItems,
                    sqlParameterTurnos,
                    sqlParameterAreadatosID,
                    sqlParameterEmpresaID).ToListAsync();
        }

        /// <summary>
        /// This overload delegates to the out-parameter version below and discards the return
        /// status.
        /// </summary>
        public List<CIDLineas_Result> GetCIDLineas(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, string turnos, string areadatosID, string empresaID)
        {
            return GetCIDLineas(perini, perfin, bodegaID, claseDocs, turnos, areadatosID, empresaID, out int procResult);
        }

        /// <summary>
        /// Runs sp_CIDLineas synchronously with the same seven inputs as sp_CIDBasesIVA, and
        /// returns its rows plus its RETURN status.
        /// </summary>
        public List<CIDLineas_Result> GetCIDLineas(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, string turnos, string areadatosID, string empresaID, out int procResult)
        {
            var sqlParameterPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value
            };

            var sqlParameterPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };

            // Declared nvarchar(6), as in the other procedures here.
            var sqlParameterBodegaID = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? (object)DBNull.Value,
                Size = 6
            };

            var sqlParameterClaseDocs = new SqlParameter
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = claseDocs ?? (object)DBNull.Value,
                Size = -1
            };

            var sqlParameterTurnos = new SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = turnos ?? (object)DBNull.Value,
                Size = -1
            };

            var sqlParameterAreadatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)DBNull.Value,
                Size = -1
            };

            var sqlParameterEmpresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)DBNull.Value,
                Size = -1
            };

            // Receives sp_CIDLineas's RETURN status through the EXEC assignment. It has no input
            // value.
            var sqlParameterProcResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // ToList must read the full result set before SqlClient fills the output parameter.
            var result = Set<CIDLineas_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_CIDLineas] @Perini, @Perfin, @bodegaID, @ClaseDocs, @turnos, @areadatosID, @empresaID",
                    sqlParameterPerini,
                    sqlParameterPerfin,
                    sqlParameterBodegaID,
                    sqlParameterClaseDocs,
                    sqlParameterTurnos,
                    sqlParameterAreadatosID,
                    sqlParameterEmpresaID,
                    sqlParameterProcResult).ToList();

            // Read only after the rows are consumed; procResult is always assigned before the
            // method returns normally.
            procResult = (int)sqlParameterProcResult.Value;

            // The rows come back fully materialized in the order the procedure produced them.
            return result;
        }
    }
}
