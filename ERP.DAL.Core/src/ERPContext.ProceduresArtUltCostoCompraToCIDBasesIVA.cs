/*
 * Runs SQL Server stored procedures through the Entity Framework Core context and maps their rows
 * onto result types, with one group of methods per procedure. Each method builds typed
 * SqlParameter objects, turning a null argument into DBNull so the procedure receives SQL NULL. It
 * then passes them to FromSqlRaw with an EXEC statement whose placeholders follow the procedure's
 * positional parameter order. Synchronous methods come in pairs: the short overload forwards to an
 * overload with an out argument, which also captures the procedure's integer return status through
 * an output parameter. Async methods return only the rows, and every method materializes its
 * result immediately with ToList or ToListAsync.
 */
namespace ERP.DAL.Core
{
    using ERP.DAL.Core;
    using Microsoft.Data.SqlClient;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using Microsoft.EntityFrameworkCore;
    using System.Threading.Tasks;
    using System.Linq;
    using ERP.Entities;
    using ERP.Entities.Results;
	using ERP.Entities.Mobile;

    public partial class ERPContext
    {
	    /// <summary>
	    /// Returns the rows of sp_ArtUltCostoCompra for the given filters. Any argument may be
	    /// null; it reaches the procedure as SQL NULL rather than being omitted, so the procedure
	    /// decides what a NULL filter means. The procedure's return status is not captured here.
	    /// </summary>
	    public async Task<List<ArtUltCostoCompra_Result>> GetArtUltCostoCompraAsync(string articuloID, string terceroID, int? tipo, string areadatosID, string empresaID)
	    {
	        // The (object) cast lets ?? pick between a string and DBNull.Value. A parameter whose
	        // Value is plain null is treated by SqlClient as not supplied, which differs from
	        // sending NULL. Size -1 sends the string as nvarchar(max), so no length limit applies
	        // on the client side.
	        var pArticuloID = new SqlParameter
	        {
	            ParameterName = "@articuloID",
	            SqlDbType = System.Data.SqlDbType.NVarChar,
	            Direction = System.Data.ParameterDirection.Input,
	            Value = (object) articuloID ?? DBNull.Value,
	            Size = -1,
	        };
	        var pTerceroID = new SqlParameter
	        {
	            ParameterName = "@terceroID",
	            SqlDbType = System.Data.SqlDbType.NVarChar,
	            Direction = System.Data.ParameterDirection.Input,
	            Value = (object) terceroID ?? DBNull.Value,
	            Size = -1,
	        };
	        // The nullable int is boxed; when tipo has no value, DBNull is sent instead. Precision
	        // and Scale only describe the int as a whole number of up to 10 digits.
	        var pTipo = new SqlParameter
	        {
	            ParameterName = "@Tipo",
	            SqlDbType = System.Data.SqlDbType.Int,
	            Direction = System.Data.ParameterDirection.Input,
	            Value = (object) tipo ?? DBNull.Value,
	            Precision = 10,
	            Scale = 0,
	        };
	        var pAreadatosID = new SqlParameter
	        {
	            ParameterName = "@areadatosID",
	            SqlDbType = System.Data.SqlDbType.NVarChar,
	            Direction = System.Data.ParameterDirection.Input,
	            Value = (object) areadatosID ?? DBNull.Value,
	            Size = -1,
	        };
	        var pEmpresaID = new SqlParameter
	        {
	            ParameterName = "@empresaID",
	            SqlDbType = System.Data.SqlDbType.NVarChar,
	            Direction = System.Data.ParameterDirection.Input,
	            Value = (object) empresaID ?? DBNull.Value,
	            Size = -1,
	        };
	
	
	        // EXEC binds arguments by position, so the placeholder order here must match the
	        // procedure's declared parameter order, and each placeholder name must match a
	        // ParameterName above. Rows are mapped by column name onto ArtUltCostoCompra_Result,
	        // which must be part of the context model for Set<T>() to resolve. SQL Server cannot
	        // use EXEC as a subquery, so LINQ operators must not be composed before ToListAsync
	        // runs the query.
	        return await Set<ArtUltCostoCompra_Result>().FromSqlRaw("EXEC [dbo].[sp_ArtUltCostoCompra] @articuloID, @terceroID, @Tipo, @areadatosID, @empresaID", pArticuloID, pTerceroID, pTipo, pAreadatosID, pEmpresaID).ToListAsync();
	    }
        #region ArtUltImpoconsumo

        /// <summary>
        /// Convenience overload for callers that don't need the return status; the local only
        /// satisfies the out argument and is discarded.
        /// </summary>
        public List<ArtUltImpoconsumo_Result> GetArtUltImpoconsumo(string articuloID, string proveedorID, string areadatosID, string empresaID)
        {
            int procResult = 0;
            return GetArtUltImpoconsumo(articuloID, proveedorID, areadatosID, empresaID, out procResult);
        }
        /// <summary>
        /// Runs sp_ArtUltImpoconsumo synchronously and reports the procedure's RETURN value through
        /// procResult alongside the rows.
        /// </summary>
        public List<ArtUltImpoconsumo_Result> GetArtUltImpoconsumo(string articuloID, string proveedorID, string areadatosID, string empresaID, out int procResult)
        {
            // Size 35 caps what is sent. SqlClient truncates a longer input string to 35
            // characters, so a 40-character ID reaches the procedure as its first 35 characters.
            var articuloIDParameter = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) articuloID ?? DBNull.Value,
                Size = 35,
            };
            // Same truncation rule with a 12-character limit: a 15-character provider ID arrives
            // as its first 12 characters.
            var proveedorIDParameter = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) proveedorID ?? DBNull.Value,
                Size = 12,
            };
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) areadatosID ?? DBNull.Value,
                Size = -1,
            };
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) empresaID ?? DBNull.Value,
                Size = -1,
            };

            // No Value is set because the parameter only carries data back. It is declared as
            // Output rather than ReturnValue because the EXEC text below assigns the return status
            // into it explicitly.
            var procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };

            // "EXEC @procResult = ..." stores the procedure's return status in the output
            // variable. ToList reads every row first; SqlClient fills output parameters only after
            // the result set has been fully consumed, so the status can't be read before this line
            // finishes.
            var result = Set<ArtUltImpoconsumo_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_ArtUltImpoconsumo] @articuloID, @proveedorID, @areadatosID, @empresaID", articuloIDParameter, proveedorIDParameter, areadatosIDParameter, empresaIDParameter, procResultParameter).ToList();
            // SQL Server return statuses are integers, defaulting to 0 when the procedure ends
            // without an explicit RETURN value, so the boxed value is unboxed as int.
            procResult = (int)procResultParameter.Value;
            return result;
        }

        public async Task<List<ArtUltImpoconsumo_Result>> GetArtUltImpoconsumoAsync(string articuloID, string proveedorID, string areadatosID, string empresaID)
        {
            // Each call builds new SqlParameter objects. A SqlParameter already held by one
            // command's collection throws if it is added to another, so sharing instances across
            // calls or overloads would fail.
            var articuloIDParameter = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) articuloID ?? DBNull.Value,
                Size = 35,
            };
            var proveedorIDParameter = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) proveedorID ?? DBNull.Value,
                Size = 12,
            };
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) areadatosID ?? DBNull.Value,
                Size = -1,
            };
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) empresaID ?? DBNull.Value,
                Size = -1,
            };


            // Awaiting ToListAsync executes the procedure once and buffers all rows. Removing
            // @procResult from the EXEC text is what keeps this variant from needing an output
            // parameter.
            return await Set<ArtUltImpoconsumo_Result>().FromSqlRaw("EXEC [dbo].[sp_ArtUltImpoconsumo] @articuloID, @proveedorID, @areadatosID, @empresaID", articuloIDParameter, proveedorIDParameter, areadatosIDParameter, empresaIDParameter).ToListAsync();
        }

        #endregion
        #region CancelarInventario

        /// <summary>
        /// Forwards to the out overload and drops the return status; every filter is passed through
        /// unchanged.
        /// </summary>
        public List<CancelarInventario_Result> GetCancelarInventario(DateTime? perini, DateTime? perfin, string bodegaID, string grupoID, string lineaID, string proveedorID, string marcaID, string areadatosID, bool? cantnegativas, bool? cantcerocosto, string empresaID)
        {
            int procResult = 0;
            return GetCancelarInventario(perini, perfin, bodegaID, grupoID, lineaID, proveedorID, marcaID, areadatosID, cantnegativas, cantcerocosto, empresaID, out procResult);
        }
        /// <summary>
        /// Runs sp_CancelarInventario with a date range, several optional string filters, two bit
        /// flags and the company ID, and returns the rows plus the procedure's return status.
        /// </summary>
        public List<CancelarInventario_Result> GetCancelarInventario(DateTime? perini, DateTime? perfin, string bodegaID, string grupoID, string lineaID, string proveedorID, string marcaID, string areadatosID, bool? cantnegativas, bool? cantcerocosto, string empresaID, out int procResult)
        {
            // SqlDbType.Date carries only the calendar date: a DateTime with a time of day is sent
            // without it, so both ends of the range are whole days as far as the procedure sees
            // them.
            var periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) perini ?? DBNull.Value,
            };
            var perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) perfin ?? DBNull.Value,
            };
            var bodegaIDParameter = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) bodegaID ?? DBNull.Value,
                Size = -1,
            };
            var grupoIDParameter = new SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) grupoID ?? DBNull.Value,
                Size = -1,
            };
            var lineaIDParameter = new SqlParameter
            {
                ParameterName = "@lineaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) lineaID ?? DBNull.Value,
                Size = -1,
            };
            var proveedorIDParameter = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) proveedorID ?? DBNull.Value,
                Size = -1,
            };
            var marcaIDParameter = new SqlParameter
            {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) marcaID ?? DBNull.Value,
                Size = -1,
            };
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) areadatosID ?? DBNull.Value,
                Size = -1,
            };
            // A null flag is sent as SQL NULL, not as false, so the procedure sees three possible
            // states: 1, 0 or NULL.
            var cantnegativasParameter = new SqlParameter
            {
                ParameterName = "@cantnegativas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) cantnegativas ?? DBNull.Value,
            };
            var cantcerocostoParameter = new SqlParameter
            {
                ParameterName = "@cantcerocosto",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) cantcerocosto ?? DBNull.Value,
            };
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) empresaID ?? DBNull.Value,
                Size = -1,
            };

            // Output parameter that receives the procedure's return status after the rows are
            // read; see the matching step in GetArtUltImpoconsumo.
            var procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };

            // Twelve parameter objects are passed: eleven positional arguments, plus @procResult
            // as the target of the EXEC assignment. Adding or reordering a procedure argument
            // means changing both the placeholder list and the argument list in the same order.
            var result = Set<CancelarInventario_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_CancelarInventario] @Perini, @Perfin, @bodegaID, @grupoID, @lineaID, @proveedorID, @marcaID, @areadatosID, @cantnegativas, @cantcerocosto, @empresaID", periniParameter, perfinParameter, bodegaIDParameter, grupoIDParameter, lineaIDParameter, proveedorIDParameter, marcaIDParameter, areadatosIDParameter, cantnegativasParameter, cantcerocostoParameter, empresaIDParameter, procResultParameter).ToList();
            // Only valid after ToList has consumed the result set; moving this read earlier would
            // see no returned value yet.
            procResult = (int)procResultParameter.Value;
            return result;
        }

        /// <summary>
        /// Async version of the inventory query with the same parameter types and null handling. It
        /// omits the return-status parameter and returns only the rows.
        /// </summary>
        public async Task<List<CancelarInventario_Result>> GetCancelarInventarioAsync(DateTime? perini, DateTime? perfin, string bodegaID, string grupoID, string lineaID, string proveedorID, string marcaID, string areadatosID, bool? cantnegativas, bool? cantcerocosto, string empresaID)
        {
            var periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) perini ?? DBNull.Value,
            };
            var perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) perfin ?? DBNull.Value,
            };
            var bodegaIDParameter = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) bodegaID ?? DBNull.Value,
                Size = -1,
            };
            var grupoIDParameter = new SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) grupoID ?? DBNull.Value,
                Size = -1,
            };
            var lineaIDParameter = new SqlParameter
            {
                ParameterName = "@lineaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) lineaID ?? DBNull.Value,
                Size = -1,
            };
            var proveedorIDParameter = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) proveedorID ?? DBNull.Value,
                Size = -1,
            };
            var marcaIDParameter = new SqlParameter
            {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) marcaID ?? DBNull.Value,
                Size = -1,
            };
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) areadatosID ?? DBNull.Value,
                Size = -1,
            };
            var cantnegativasParameter = new SqlParameter
            {
                ParameterName = "@cantnegativas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) cantnegativas ?? DBNull.Value,
            };
            var cantcerocostoParameter = new SqlParameter
            {
                ParameterName = "@cantcerocosto",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) cantcerocosto ?? DBNull.Value,
            };
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) empresaID ?? DBNull.Value,
                Size = -1,
            };


            // The placeholder order matches the synchronous call minus the @procResult assignment,
            // so both variants invoke the procedure with identical arguments.
            return await Set<CancelarInventario_Result>().FromSqlRaw("EXEC [dbo].[sp_CancelarInventario] @Perini, @Perfin, @bodegaID, @grupoID, @lineaID, @proveedorID, @marcaID, @areadatosID, @cantnegativas, @cantcerocosto, @empresaID", periniParameter, perfinParameter, bodegaIDParameter, grupoIDParameter, lineaIDParameter, proveedorIDParameter, marcaIDParameter, areadatosIDParameter, cantnegativasParameter, cantcerocostoParameter, empresaIDParameter).ToListAsync();
        }

        #endregion
        #region CatalogoArticulos

        /// <summary>
        /// Forwards to the out overload and discards the return status.
        /// </summary>
        public List<CatalogoArticulos_Result> GetCatalogoArticulos(string empresaID)
        {
            int procResult = 0;
            return GetCatalogoArticulos(empresaID, out procResult);
        }
        /// <summary>
        /// Returns every row of sp_CatalogoArticulos for one company; a null empresaID is sent as
        /// SQL NULL.
        /// </summary>
        public List<CatalogoArticulos_Result> GetCatalogoArticulos(string empresaID, out int procResult)
        {
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) empresaID ?? DBNull.Value,
                Size = -1,
            };

            // Receives the procedure's return status once ToList has finished reading rows.
            var procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };

            // With a single argument, the positional order only matters if the procedure gains
            // more parameters; the result type must be registered in the context model for
            // Set<T>() to work.
            var result = Set<CatalogoArticulos_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_CatalogoArticulos] @empresaID", empresaIDParameter, procResultParameter).ToList();
            procResult = (int)procResultParameter.Value;
            return result;
        }

        /// <summary>
        /// Async catalogue query that returns only the rows, without the return status.
        /// </summary>
        public async Task<List<CatalogoArticulos_Result>> GetCatalogoArticulosAsync(string empresaID)
        {
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) empresaID ?? DBNull.Value,
                Size = -1,
            };


            return await Set<CatalogoArticulos_Result>().FromSqlRaw("EXEC [dbo].[sp_CatalogoArticulos] @empresaID", empresaIDParameter).ToListAsync();
        }

        #endregion
        #region CIDBasesIVA

        /// <summary>
        /// Forwards to the out overload with a throwaway local for the return status.
        /// </summary>
        public List<CIDBasesIVA_Result> GetCIDBasesIVA(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, string turnos, string areadatosID, string empresaID)
        {
            int procResult = 0;
            return GetCIDBasesIVA(perini, perfin, bodegaID, claseDocs, turnos, areadatosID, empresaID, out procResult);
        }
        /// <summary>
        /// Runs sp_CIDBasesIVA over a date range with warehouse, document-class, shift, data-area
        /// and company filters, returning rows and the return status.
        /// </summary>
        public List<CIDBasesIVA_Result> GetCIDBasesIVA(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, string turnos, string areadatosID, string empresaID, out int procResult)
        {
            var periniParameter = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) perini ?? DBNull.Value,
            };
            var perfinParameter = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) perfin ?? DBNull.Value,
            };
            // Size 6 truncates a longer warehouse ID to its first 6 characters before sending; a
            // null value still goes as NULL.
            var bodegaIDParameter = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) bodegaID ?? DBNull.Value,
                Size = 6,
            };
            // Sent as a single nvarchar(max) string exactly as the caller passes it; the client
            // adds no splitting or validation.
            var claseDocsParameter = new SqlParameter
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) claseDocs ?? DBNull.Value,
                Size = -1,
            };
            var turnosParameter = new SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) turnos ?? DBNull.Value,
                Size = -1,
            };
            var areadatosIDParameter = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) areadatosID ?? DBNull.Value,
                Size = -1,
            };
            var empresaIDParameter = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object) empresaID ?? DBNull.Value,
                Size = -1,
            };

            var procResultParameter = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };

            // The EXEC assigns the return status to @procResult and passes seven positional
            // arguments in the order the procedure declares them. ToList buffers all rows so the
            // output value becomes available.
            var result = Set<CIDBasesIVA_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_CIDBasesIVA] @Perini, @Perfin, @bodegaID, @ClaseDocs, @turnos, @areadatosID, @empresaID", periniParameter, perfinParameter, bodegaIDParameter, claseDocsParameter, turnosParameter, areadatosIDParameter, empresaIDParameter, procResultParameter).ToList();
            // Read only after ToList; the procedure's integer return status is copied to the
            // caller's out argument.
            procResult = (int)procResultParameter.Value;
            return result;
        }

        #endregion


    }

}
