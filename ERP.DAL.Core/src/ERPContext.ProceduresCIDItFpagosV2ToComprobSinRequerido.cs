/*
 * Wraps SQL Server stored procedures as methods on the EF Core context. Each method turns its
 * arguments into typed SqlParameter objects, mapping null to DBNull, and runs an EXEC statement
 * whose argument list follows the procedure's parameter order. Procedures that return rows are
 * read through Set<T>().FromSqlRaw into a list of the matching result type; GetCierreAnual instead
 * runs through Database.ExecuteSqlRaw and returns only the status. Sync query methods come in
 * pairs: the overload without an out argument forwards to the one that captures the procedure's
 * integer return status. The async versions return rows only and never read that status.
 */
using ERP.Entities;
using ERP.Entities.Mobile;
using ERP.Entities.Results;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;



namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        /// Builds eleven input parameters and reads the procedure's rows into CIDItFpagosV2_Result
        /// objects. There is no synchronous or status-returning counterpart in this file, so the
        /// procedure's return code is not available to callers.
        /// </summary>
        public async Task<List<CIDItFpagosV2_Result>> GetCIDItFpagosV2Async(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID, string campo1)
        {
            // SqlDbType.Date sends only the date part, so any time of day on perini is dropped
            // before the procedure sees it. A null argument becomes DBNull so the procedure
            // receives SQL NULL. A null Value would instead leave the parameter unsent and the
            // call would fail for a missing argument.
            var perini1 = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)DBNull.Value
            };
            var perfin1 = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };
            // Size -1 declares nvarchar(max), so list-style strings of any length pass without
            // truncation. Every other text filter in this method uses the same setting except
            // @Campo1.
            var bodegaID2 = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = bodegaID ?? (object)DBNull.Value
            };
            var claseDocs3 = new SqlParameter
            {
                ParameterName = "@ClaseDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = claseDocs ?? (object)DBNull.Value
            };

            var tipoDocs4 = new SqlParameter
            {
                ParameterName = "@TipoDocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = tipoDocs ?? (object)DBNull.Value
            };
            var pcs5 = new SqlParameter
            {
                ParameterName = "@PCs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = pCs ?? (object)DBNull.Value
            };
            var usuarios6 = new SqlParameter
            {
                ParameterName = "@Usuarios",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = usuarios ?? (object)DBNull.Value
            };
            var turnos7 = new SqlParameter
            {
                ParameterName = "@turnos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = turnos ?? (object)DBNull.Value
            };
            var areadatosID8 = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = areadatosID ?? (object)DBNull.Value
            };
            var empresaID9 = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = empresaID ?? (object)DBNull.Value
            };

            // Unlike the other text filters, this one is capped at 20 characters. SqlClient
            // truncates a longer input to that size, so a 25-character campo1 reaches the
            // procedure as its first 20 characters.
            var campo10 = new SqlParameter
            {
                ParameterName = "@Campo1",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 20,
                Value = campo1 ?? (object)DBNull.Value
            };

            // The @ names in the EXEC text find their SqlParameter objects by name, but the
            // procedure receives them by position. Reordering either the EXEC list or the
            // procedure's signature therefore shifts values into the wrong arguments. An EXEC
            // statement cannot be composed, so no LINQ operator may sit between FromSqlRaw and
            // ToListAsync: EF Core would try to wrap the EXEC in a subquery and fail.
            var r = await this.Set<CIDItFpagosV2_Result>()
                .FromSqlRaw("EXEC [dbo].[spCIDItFpagosV2] @Perini, @Perfin, @bodegaID, @ClaseDocs, @TipoDocs, @PCs, @Usuarios, @turnos, @areadatosID, @empresaID, @Campo1", perini1, perfin1, bodegaID2, claseDocs3, tipoDocs4, pcs5, usuarios6, turnos7, areadatosID8, empresaID9, campo10)
                .ToListAsync();

            return r;
        }
        /// <summary>
        /// Runs the procedure as a plain command with no row mapping and returns its RETURN status.
        /// It has neither an async form nor a paired overload in this file.
        /// </summary>
        public int GetCierreAnual(DateTime? perfin, string iDCancela, string cuentas, bool? canTer, bool? canCuenResul, int? documentID, string ctaUtilidad, string ctaPerdida, string areadatosID, string empresaID)
        {
            var perfin1 = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)DBNull.Value
            };
            // @iDCancela is limited to 20 characters, and @ctaUtilidad and @ctaPerdida below to
            // 15. SqlClient cuts longer values to those lengths before the call.
            var iDCancela2 = new SqlParameter
            {
                ParameterName = "@iDCancela",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 20,
                Value = iDCancela ?? (object)DBNull.Value
            };

            var cuentas3 = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = cuentas ?? (object)DBNull.Value
            };
            // Nullable bools map to bit: true is sent as 1, false as 0, and null as SQL NULL. A
            // missing choice therefore stays distinct from false.
            var canTer4 = new SqlParameter
            {
                ParameterName = "@CanTer",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = canTer ?? (object)DBNull.Value
            };

            var canCuenResul5 = new SqlParameter
            {
                ParameterName = "@CanCuenResul",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = canCuenResul ?? (object)DBNull.Value
            };
            // documentID travels as int. Precision 10 with Scale 0 describes a whole number of up
            // to ten digits, which covers every Int32 value.
            var documentID6 = new SqlParameter
            {
                ParameterName = "@documentID",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Precision = 10,
                Scale = 0,
                Value = documentID ?? (object)DBNull.Value
            };
            var ctaUtilidad7 = new SqlParameter
            {
                ParameterName = "@ctaUtilidad",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 15,
                Value = ctaUtilidad ?? (object)DBNull.Value
            };
            var ctaPerdida8 = new SqlParameter
            {
                ParameterName = "@ctaPerdida",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 15,
                Value = ctaPerdida ?? (object)DBNull.Value
            };
            var areadatosID9 = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = areadatosID ?? (object)DBNull.Value
            };
            var empresaID10 = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = empresaID ?? (object)DBNull.Value
            };

            // Receives the procedure's RETURN value through the "EXEC @procResult =" form. It
            // needs no Value because SQL Server fills it when the statement completes.
            var procResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // The rows-affected count that ExecuteSqlRaw returns is discarded; only the status
            // assigned to @procResult is used. The call is synchronous and has finished before the
            // next line reads the output parameter.
            Database.ExecuteSqlRaw("EXEC @procResult = [dbo].[spCierreAnual] @Perfin, @iDCancela, @cuentas, @CanTer, @CanCuenResul, @documentID, @ctaUtilidad, @ctaPerdida, @areadatosID, @empresaID", perfin1, iDCancela2, cuentas3, canTer4, canCuenResul5, documentID6, ctaUtilidad7, ctaPerdida8, areadatosID9, empresaID10, procResult);
            // The cast unboxes the int that SQL Server assigned. A procedure that ends without an
            // explicit RETURN still yields 0, so a value is present whenever execution completes
            // without an exception.
            return (int) procResult.Value;
        }
        /// <summary>
        /// Rows-only overload: it forwards to the out overload and drops the status code.
        /// </summary>
        public List<ClientesSinRuta_Result> GetClientesSinRuta(string vendedorID, string empresaID)
        {
            int procResult;
            return GetClientesSinRuta(vendedorID, empresaID, out procResult);
        }

        /// <summary>
        /// Synchronous form that also reports the procedure's return status through procResult.
        /// </summary>
        public List<ClientesSinRuta_Result> GetClientesSinRuta(string vendedorID, string empresaID, out int procResult)
        {
            // vendedorID is capped at 12 characters, so a 15-character value reaches the procedure
            // as its first 12.
            var vendedorID1 = new SqlParameter
            {
                ParameterName = "@vendedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 12,
                Value = vendedorID ?? (object)DBNull.Value
            };
            var empresaID2 = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = empresaID ?? (object)DBNull.Value
            };
            // Same output-parameter pattern as in GetCierreAnual, here combined with a
            // row-returning query.
            var procResult3 = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // ToList must finish first. SqlClient fills output parameters only after the result
            // set has been fully read and the reader closed, so reading procResult3 before the
            // rows are materialized would find no value yet.
            var r = this.Set<ClientesSinRuta_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spClientesSinRuta] @vendedorID, @empresaID", vendedorID1, empresaID2, procResult3).ToList();
            // Copies the status into the out argument. When the procedure returns no rows, the
            // list is empty but the status is still set.
            procResult = (int) procResult3.Value;
            return r;
        }

        public async Task<List<ClientesSinRuta_Result>> GetClientesSinRutaAsync(string vendedorID, string empresaID)
        {
            var vendedorID1 = new SqlParameter
            {
                ParameterName = "@vendedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 12,
                Value = vendedorID ?? (object)DBNull.Value
            };
            var empresaID2 = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = empresaID ?? (object)DBNull.Value
            };

            // The parameter sizes match the sync overload, so both forms truncate a long
            // vendedorID the same way.
            var r = await this.Set<ClientesSinRuta_Result>()
                .FromSqlRaw("EXEC [dbo].[spClientesSinRuta] @vendedorID, @empresaID", vendedorID1, empresaID2)
                .ToListAsync();

            return r;
        }
        /// <summary>
        /// Same forwarding pattern as GetClientesSinRuta: the status from the out overload is
        /// thrown away.
        /// </summary>
        public List<Comprobante_Result> GetComprobante(string documentos, int? ncopias, string empresaID)
        {
            int procResult;
            return GetComprobante(documentos, ncopias, empresaID, out procResult);
        }

        /// <summary>
        /// Synchronous spComprobante call that returns the rows plus the procedure's return status.
        /// </summary>
        public List<Comprobante_Result> GetComprobante(string documentos, int? ncopias, string empresaID, out int procResult)
        {
            // @documentos uses nvarchar(max), so a long list of documents is sent whole.
            var documentos1 = new SqlParameter
            {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = documentos ?? (object)DBNull.Value
            };
            // ncopias is optional on the C# side. Null reaches the procedure as SQL NULL, not as
            // zero.
            var ncopias2 = new SqlParameter
            {
                ParameterName = "@ncopias",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Precision = 10,
                Scale = 0,
                Value = ncopias ?? (object)DBNull.Value
            };
            var empresaID3 = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = empresaID ?? (object)DBNull.Value
            };
            // Output slot for the return status; only this overload declares it.
            var procResult4 = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // Rows are materialized with ToList before the output parameter is read, for the
            // reason given in GetClientesSinRuta.
            var r = this.Set<Comprobante_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spComprobante] @documentos, @ncopias, @empresaID", documentos1, ncopias2, empresaID3, procResult4).ToList();
            // Unboxes the status after the reader has closed and hands it to the caller.
            procResult = (int) procResult4.Value;
            return r;
        }

        /// <summary>
        /// Async form without the status. Its parameters are built identically to the sync
        /// overload, so both send the same values to spComprobante.
        /// </summary>
        public async Task<List<Comprobante_Result>> GetComprobanteAsync(string documentos, int? ncopias, string empresaID)
        {
            var documentos1 = new SqlParameter
            {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = documentos ?? (object)DBNull.Value
            };
            var ncopias2 = new SqlParameter
            {
                ParameterName = "@ncopias",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Precision = 10,
                Scale = 0,
                Value = ncopias ?? (object)DBNull.Value
            };
            var empresaID3 = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = empresaID ?? (object)DBNull.Value
            };

            // Positional order here must stay documentos, ncopias, empresaID to line up with the
            // procedure's signature.
            var r = await this.Set<Comprobante_Result>()
                .FromSqlRaw("EXEC [dbo].[spComprobante] @documentos, @ncopias, @empresaID", documentos1, ncopias2, empresaID3)
                .ToListAsync();

            return r;
        }
        /// <summary>
        /// Rows-only wrapper that forwards to the status-returning overload below and discards
        /// procResult.
        /// </summary>
        public List<ComprobanteLento_Result> GetComprobanteLento(string documentos, int? ncopias, string empresaID, string tipo, string numero, string numero2)
        {
            int procResult;
            return GetComprobanteLento(documentos, ncopias, empresaID, tipo, numero, numero2, out procResult);
        }

        /// <summary>
        /// Like GetComprobante, with three extra filters: tipo, numero and numero2.
        /// </summary>
        public List<ComprobanteLento_Result> GetComprobanteLento(string documentos, int? ncopias, string empresaID, string tipo, string numero, string numero2, out int procResult)
        {
            var documentos1 = new SqlParameter
            {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = documentos ?? (object)DBNull.Value
            };
            var ncopias2 = new SqlParameter
            {
                ParameterName = "@ncopias",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Precision = 10,
                Scale = 0,
                Value = ncopias ?? (object)DBNull.Value
            };
            var empresaID3 = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = empresaID ?? (object)DBNull.Value
            };
            // @tipo is limited to 4 characters and both number arguments to 10. For example, an
            // 11-character numero arrives with its last character cut off.
            var tipo4 = new SqlParameter
            {
                ParameterName = "@tipo",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 4,
                Value = tipo ?? (object)DBNull.Value
            };
            var numero5 = new SqlParameter
            {
                ParameterName = "@numero",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 10,
                Value = numero ?? (object)DBNull.Value
            };
            var numero26 = new SqlParameter
            {
                ParameterName = "@numero2",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 10,
                Value = numero2 ?? (object)DBNull.Value
            };
            // Declared last but bound by name, so its place in the argument array does not affect
            // which value it receives.
            var procResult7 = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // Seven parameters go in, and the sixth input, @numero2, must follow @numero in the
            // EXEC text to keep positions aligned with the procedure.
            var r = this.Set<ComprobanteLento_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spComprobanteLento] @documentos, @ncopias, @empresaID, @tipo, @numero, @numero2", documentos1, ncopias2, empresaID3, tipo4, numero5, numero26, procResult7).ToList();
            // Read only after ToList has consumed the rows, as the output value is set once the
            // reader closes.
            procResult = (int) procResult7.Value;
            return r;
        }

        /// <summary>
        /// Async variant of GetComprobanteLento; it applies the same size caps but never asks for
        /// the return status.
        /// </summary>
        public async Task<List<ComprobanteLento_Result>> GetComprobanteLentoAsync(string documentos, int? ncopias, string empresaID, string tipo, string numero, string numero2)
        {
            var documentos1 = new SqlParameter
            {
                ParameterName = "@documentos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = documentos ?? (object)DBNull.Value
            };
            var ncopias2 = new SqlParameter
            {
                ParameterName = "@ncopias",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Precision = 10,
                Scale = 0,
                Value = ncopias ?? (object)DBNull.Value
            };
            var empresaID3 = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = empresaID ?? (object)DBNull.Value
            };
            var tipo4 = new SqlParameter
            {
                ParameterName = "@tipo",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 4,
                Value = tipo ?? (object)DBNull.Value
            };
            var numero5 = new SqlParameter
            {
                ParameterName = "@numero",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 10,
                Value = numero ?? (object)DBNull.Value
            };
            var numero26 = new SqlParameter
            {
                ParameterName = "@numero2",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 10,
                Value = numero2 ?? (object)DBNull.Value
            };

            // The EXEC text omits "@procResult =", which is the only difference from the
            // synchronous query besides awaiting ToListAsync.
            var r = await this.Set<ComprobanteLento_Result>()
                .FromSqlRaw("EXEC [dbo].[spComprobanteLento] @documentos, @ncopias, @empresaID, @tipo, @numero, @numero2", documentos1, ncopias2, empresaID3, tipo4, numero5, numero26)
                .ToListAsync();

            return r;
        }
        /// <summary>
        /// Rows-only wrapper: it passes every filter to the overload with an out argument and drops
        /// the status it receives.
        /// </summary>
        public List<ComprobSinRequerido_Result> GetComprobSinRequerido(DateTime? perini, DateTime? perfin, bool? reqter, bool? reqart, bool? reqcco, string areadatosID, string empresaID)
        {
            int procResult;
            return GetComprobSinRequerido(perini, perfin, reqter, reqart, reqcco, areadatosID, empresaID, out procResult);
        }
    }
}
