/*
 * Runs four stock-balance stored procedures (sp_SaldosArt, sp_SaldosArtBod, sp_SaldosArtBodCuenta,
 * sp_SaldosArtKitProd) through EF Core's FromSqlRaw and maps their rows onto the result types
 * reached through Set<T>(). Every method follows the same path: it turns each argument into a
 * typed SqlParameter, replacing null with DBNull so the procedure receives SQL NULL, then lists
 * the parameters positionally in an EXEC string and materializes the rows. The synchronous
 * variants with an out int also bind an output parameter to the procedure's return value and read
 * it only after every row has been read. The overloads without an out parameter call those
 * variants and discard the code, while the async variants run the same procedures without
 * capturing it. No state is shared between calls, because parameters are built fresh on every
 * invocation.
 */
using ERP.Entities;
using ERP.Entities.Results;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        #region SP

        //Resultados sp_SaldosArt
        public List<SaldosArt_Result> GetSaldosArt(DateTime? perini, DateTime? perfin, bool? historico, string cuentas, string articulos, string bodegas
            , string lineaID, string grupoID, string marcaID, string tarivaID, string areadatosID, string empresaID
            , out int procResult)
        {

            #region Parameters
            // @Perini is sent as SQL date, so any time-of-day part of perini is dropped; a null
            // perini becomes DBNull and arrives as SQL NULL rather than being omitted, because the
            // placeholder is always present in the EXEC text.
            SqlParameter ParamPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? Convert.DBNull
            };
            // Same rule as @Perini: a perfin carrying a time of 17:45 reaches the procedure with
            // only its date, and null becomes SQL NULL.
            SqlParameter ParamPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? Convert.DBNull
            };
            // Bit parameter: true is sent as 1, false as 0 and a null historico as SQL NULL, so
            // the procedure receives three distinct states rather than two.
            SqlParameter ParamHistorico = new SqlParameter
            {
                ParameterName = "@Historico",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = historico ?? Convert.DBNull
            };
            // Size -1 declares the parameter as nvarchar(max), so the string is sent whole
            // whatever its length; every string filter in this method uses the same declaration.
            SqlParameter ParamCuentas = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas ?? Convert.DBNull,
                Size = -1
            };
            // Only null is replaced by DBNull, so an empty string is sent as an empty nvarchar,
            // not as NULL; the procedure may treat these two differently.
            SqlParameter ParamArticulos = new SqlParameter
            {
                ParameterName = "@articulos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articulos ?? Convert.DBNull,
                Size = -1
            };
            SqlParameter ParamBodegas = new SqlParameter
            {
                ParameterName = "@bodegas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegas ?? Convert.DBNull,
                Size = -1
            };
            SqlParameter ParamLineaID = new SqlParameter
            {
                ParameterName = "@lineaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = lineaID ?? Convert.DBNull,
                Size = -1
            };
            SqlParameter ParamGrupoID = new SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = grupoID ?? Convert.DBNull,
                Size = -1
            };
            SqlParameter ParamMarcaID = new SqlParameter
            {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = marcaID ?? Convert.DBNull,
                Size = -1
            };
            SqlParameter ParamTarivaID = new SqlParameter
            {
                ParameterName = "@tarivaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tarivaID ?? Convert.DBNull,
                Size = -1
            };

            SqlParameter ParamAreaDatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? Convert.DBNull,
                Size = -1
            };
            SqlParameter ParamEmpresaId = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? Convert.DBNull,
                Size = -1
            };
            #endregion

            #region return
            // Output parameter bound to the procedure's return code by the "EXEC @procResult ="
            // form below; it has no Value until the command has run, and it must be passed to
            // FromSqlRaw for the placeholder to resolve.
            SqlParameter ParamOut = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
            // Parameters are bound by position: the order of the placeholders in this EXEC text
            // must match the procedure's declared parameter order, because SQL Server assigns them
            // positionally and not by the names used here. SQL that starts with EXEC cannot be
            // composed, so adding a LINQ operator such as Where before ToList makes EF Core throw;
            // filtering has to happen after materialization or inside the procedure.
            var results = base.Set<SaldosArt_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_SaldosArt] @Perini, @Perfin, @Historico, @cuentas, @articulos, @bodegas, @lineaID, @grupoID, @marcaID, @tarivaID, @areadatosID, @empresaID"
                    , ParamPerini, ParamPerfin, ParamHistorico, ParamCuentas, ParamArticulos, ParamBodegas, ParamLineaID, ParamGrupoID, ParamMarcaID, ParamTarivaID, ParamAreaDatosID, ParamEmpresaId, ParamOut)
                 .ToList();
            // Read only after ToList, because SQL Server delivers output and return values after
            // the last row, so the value is filled in once the reader has consumed the whole
            // result set. A procedure that ends with RETURN 0 gives procResult 0.
            procResult = (int)ParamOut.Value;
            // ToList has fully materialized the rows, so an empty result set comes back as an
            // empty list, not null.
            return results;
            #endregion
        }

        /// <summary>
        /// Async counterpart of GetSaldosArt with the same parameter mapping but no output
        /// parameter, so the procedure's return code never reaches the caller.
        /// </summary>
        public async Task<List<SaldosArt_Result>> GetSaldosArtAsync(DateTime? perini, DateTime? perfin, bool? historico, string cuentas, string articulos, string bodegas
            , string lineaID, string grupoID, string marcaID, string tarivaID, string areadatosID, string empresaID)
        {

            #region Parameters
            // Parameters are rebuilt here instead of being shared with the synchronous method,
            // because a SqlParameter can belong to only one command's parameter collection at a
            // time.
            SqlParameter ParamPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? Convert.DBNull
            };
            SqlParameter ParamPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? Convert.DBNull
            };
            SqlParameter ParamHistorico = new SqlParameter
            {
                ParameterName = "@Historico",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = historico ?? Convert.DBNull
            };
            SqlParameter ParamCuentas = new SqlParameter
            {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentas ?? Convert.DBNull,
                Size = -1
            };
            SqlParameter ParamArticulos = new SqlParameter
            {
                ParameterName = "@articulos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articulos ?? Convert.DBNull,
                Size = -1
            };
            SqlParameter ParamBodegas = new SqlParameter
            {
                ParameterName = "@bodegas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegas ?? Convert.DBNull,
                Size = -1
            };
            SqlParameter ParamLineaID = new SqlParameter
            {
                ParameterName = "@lineaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = lineaID ?? Convert.DBNull,
                Size = -1
            };
            SqlParameter ParamGrupoID = new SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = grupoID ?? Convert.DBNull,
                Size = -1
            };
            SqlParameter ParamMarcaID = new SqlParameter
            {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = marcaID ?? Convert.DBNull,
                Size = -1
            };
            SqlParameter ParamTarivaID = new SqlParameter
            {
                ParameterName = "@tarivaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tarivaID ?? Convert.DBNull,
                Size = -1
            };

            SqlParameter ParamAreaDatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? Convert.DBNull,
                Size = -1
            };
            SqlParameter ParamEmpresaId = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? Convert.DBNull,
                Size = -1
            };
            #endregion

            // Without the "@procResult =" prefix, SQL Server discards the return value.
            // ToListAsync reads every row before the task completes, and an empty result gives an
            // empty list.
            return await base.Set<SaldosArt_Result>().FromSqlRaw("EXEC [dbo].[sp_SaldosArt] @Perini, @Perfin, @Historico, @cuentas, @articulos, @bodegas, @lineaID, @grupoID, @marcaID, @tarivaID, @areadatosID, @empresaID"
                    , ParamPerini, ParamPerfin, ParamHistorico, ParamCuentas, ParamArticulos, ParamBodegas, ParamLineaID, ParamGrupoID, ParamMarcaID, ParamTarivaID, ParamAreaDatosID, ParamEmpresaId)
                .ToListAsync();
        }


        /// <summary>
        /// Devuelve los stocks para un artículo determinado en una bodega y una fecha específica
        /// </summary>
        /// <param name="fecha">Fecha de los stocks</param>
        /// <param name="articuloID">Artículo (Columna PLUCOD en la tabla ARTIC)</param>
        /// <param name="bodegaID">Código de la bodega</param>
        /// <param name="areadatosID">Area de datos</param>
        /// <param name="empresaID">ID de la empresa (Columna EMPRESA en la tabla ARTIC)</param>
        /// <returns>Lista de stocks</returns>
        public List<SaldosArtBod_Result> GetSaldosArtBod(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, string empresaID)
        {
            // The out value is received into a local and dropped, so callers of this overload
            // cannot see a nonzero return code from sp_SaldosArtBod.
            int procResult;
            return GetSaldosArtBod(fecha, articuloID, bodegaID, areadatosID, empresaID, out procResult);
        }

        /// <summary>
        /// Devuelve los stocks para un artículo determinado en una bodega y una fecha específica
        /// </summary>
        /// <param name="fecha">Fecha de los stocks</param>
        /// <param name="articuloID">Artículo (Columna PLUCOD en la tabla ARTIC)</param>
        /// <param name="bodegaID">Código de la bodega</param>
        /// <param name="areadatosID">Area de datos</param>
        /// <param name="empresaID">ID de la empresa (Columna EMPRESA en la tabla ARTIC)</param>
        /// <returns>Lista de stocks</returns>
        public List<SaldosArtBod_Result> GetSaldosArtBod(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, string empresaID, out int procResult)
        {

            #region Parameters
            // @Fecha is date-only; a null fecha is passed as SQL NULL, and sp_SaldosArtBod decides
            // what an absent date means.
            SqlParameter ParamFecha = new SqlParameter
            {
                ParameterName = "@Fecha",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fecha ?? Convert.DBNull
            };
            // @articuloID is nvarchar(max), so unlike @bodegaID it is sent at full length.
            SqlParameter ParamArticuloID = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloID ?? Convert.DBNull,
                Size = -1
            };
            // Unlike the other strings, @bodegaID is declared with Size 6, so SqlClient sends at
            // most six characters: "ABCDEFG" reaches the procedure as "ABCDEF", with no error
            // raised.
            SqlParameter ParamBodegaID = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? Convert.DBNull,
                Size = 6
            };
            SqlParameter ParamAreaDatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? Convert.DBNull,
                Size = -1
            };
            SqlParameter ParamEmpresaId = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? Convert.DBNull,
                Size = -1
            };
            #endregion

            #region return
            // Same return-code capture as in GetSaldosArt; this parameter receives the value of
            // RETURN in sp_SaldosArtBod.
            SqlParameter ParamOut = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
            // Placeholders are passed in the procedure's positional order @Fecha, @articuloID,
            // @bodegaID, @areadatosID, @empresaID; swapping two nvarchar placeholders here would
            // hand values to the wrong procedure parameters without any type error.
            var results = base.Set<SaldosArtBod_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_SaldosArtBod] @Fecha, @articuloID, @bodegaID, @areadatosID, @empresaID"
                    , ParamFecha, ParamArticuloID, ParamBodegaID, ParamAreaDatosID, ParamEmpresaId, ParamOut)
                 .ToList();
            // Valid only because ToList above has already drained the reader; reading Value before
            // the query runs would find it unset and the int cast would fail.
            procResult = (int)ParamOut.Value;
            return results;
            #endregion
        }

        /// <summary>
        /// Devuelve los stocks para un artículo determinado en una bodega y una fecha específica
        /// </summary>
        /// <param name="fecha">Fecha de los stocks</param>
        /// <param name="articuloID">Artículo (Columna PLUCOD en la tabla ARTIC)</param>
        /// <param name="bodegaID">Código de la bodega</param>
        /// <param name="areadatosID">Area de datos</param>
        /// <param name="empresaID">ID de la empresa (Columna EMPRESA en la tabla ARTIC)</param>
        /// <returns>Lista de stocks</returns>
        public async Task<List<SaldosArtBod_Result>> GetSaldosArtBodAsync(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, string empresaID)
        {

            #region Parameters
            // The async path builds its own parameters with the same types and the same
            // six-character limit on @bodegaID, so both overloads send identical values for the
            // same input.
            var ParamFecha = new SqlParameter
            {
                ParameterName = "@Fecha",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fecha ?? Convert.DBNull
            };
            var ParamArticuloID = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloID ?? Convert.DBNull,
                Size = -1
            };
            var ParamBodegaID = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? Convert.DBNull,
                Size = 6
            };
            var ParamAreaDatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? Convert.DBNull,
                Size = -1
            };
            var ParamEmpresaId = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? Convert.DBNull,
                Size = -1
            };
            #endregion
            // The return code is not captured here. Errors raised by the procedure still reach the
            // caller as exceptions from the awaited task, but a nonzero RETURN value is lost.
            return await base.Set<SaldosArtBod_Result>().FromSqlRaw("EXEC [dbo].[sp_SaldosArtBod] @Fecha, @articuloID, @bodegaID, @areadatosID, @empresaID"
                    , ParamFecha, ParamArticuloID, ParamBodegaID, ParamAreaDatosID, ParamEmpresaId )
                .ToListAsync();
            
        }

        /// <summary>
        /// Devuelve los stocks para un artículo determinado en una bodega y una fecha específica
        /// </summary>
        /// <param name="fecha">Fecha de los stocks</param>
        /// <param name="articuloID">Artículo (Columna PLUCOD en la tabla ARTIC)</param>
        /// <param name="bodegaID">Código de la bodega</param>
        /// <param name="areadatosID">Area de datos</param>
        /// <param name="empresaID">ID de la empresa (Columna EMPRESA en la tabla ARTIC)</param>
        /// <returns>Lista de stocks</returns>
        public List<SaldosArtBodCuenta_Result> GetSaldosArtBodCuenta(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, string empresaID)
        {
            // Convenience overload: it delegates to the out-parameter version and discards the
            // return code of sp_SaldosArtBodCuenta.
            int procResult;
            return GetSaldosArtBodCuenta(fecha, articuloID, bodegaID, areadatosID, empresaID, out procResult);
        }

        /// <summary>
        /// Devuelve los stocks para un artículo determinado en una bodega y una fecha específica
        /// </summary>
        /// <param name="fecha">Fecha de los stocks</param>
        /// <param name="articuloID">Artículo (Columna PLUCOD en la tabla ARTIC)</param>
        /// <param name="bodegaID">Código de la bodega</param>
        /// <param name="areadatosID">Area de datos</param>
        /// <param name="empresaID">ID de la empresa (Columna EMPRESA en la tabla ARTIC)</param>
        /// <returns>Lista de stocks</returns>
        public List<SaldosArtBodCuenta_Result> GetSaldosArtBodCuenta(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, string empresaID, out int procResult)
        {

            #region Parameters
            // The parameter set and its null-to-DBNull mapping are identical to GetSaldosArtBod;
            // only the procedure and the result type differ.
            SqlParameter ParamFecha = new SqlParameter
            {
                ParameterName = "@Fecha",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fecha ?? Convert.DBNull
            };
            SqlParameter ParamArticuloID = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloID ?? Convert.DBNull,
                Size = -1
            };
            // The Size 6 limit applies here too, so longer codes are truncated by SqlClient before
            // reaching sp_SaldosArtBodCuenta.
            SqlParameter ParamBodegaID = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? Convert.DBNull,
                Size = 6
            };
            SqlParameter ParamAreaDatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? Convert.DBNull,
                Size = -1
            };
            SqlParameter ParamEmpresaId = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? Convert.DBNull,
                Size = -1
            };
            #endregion

            #region return
            // Receives the RETURN value of sp_SaldosArtBodCuenta through the "EXEC @procResult ="
            // prefix in the query below.
            SqlParameter ParamOut = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
            // EF Core maps rows onto SaldosArtBodCuenta_Result by column name, so if the
            // procedure's result set renames or drops a mapped column, materialization fails at
            // ToList.
            var results = base.Set<SaldosArtBodCuenta_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_SaldosArtBodCuenta] @Fecha, @articuloID, @bodegaID, @areadatosID, @empresaID"
                    , ParamFecha, ParamArticuloID, ParamBodegaID, ParamAreaDatosID, ParamEmpresaId, ParamOut)
                .ToList();
            // The out parameter is assigned only when the query succeeds, because an exception
            // from ToList propagates before this line runs.
            procResult = (int)ParamOut.Value;
            return results;
            #endregion
        }

        /// <summary>
        /// Devuelve los stocks para un artículo determinado en una bodega y una fecha específica
        /// </summary>
        /// <param name="fecha">Fecha de los stocks</param>
        /// <param name="articuloID">Artículo (Columna PLUCOD en la tabla ARTIC)</param>
        /// <param name="bodegaID">Código de la bodega</param>
        /// <param name="areadatosID">Area de datos</param>
        /// <param name="empresaID">ID de la empresa (Columna EMPRESA en la tabla ARTIC)</param>
        /// <returns>Lista de stocks</returns>
        public async Task<List<SaldosArtBodCuenta_Result>> GetSaldosArtBodCuentaAsync(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, string empresaID)
        {
            #region Parameters
            // Builds the same five parameters as the synchronous overload but passes no output
            // parameter.
            var ParamFecha = new SqlParameter
            {
                ParameterName = "@Fecha",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fecha ?? Convert.DBNull
            };
            var ParamArticuloID = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloID ?? Convert.DBNull,
                Size = -1
            };
            var ParamBodegaID = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? Convert.DBNull,
                Size = 6
            };
            var ParamAreaDatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? Convert.DBNull,
                Size = -1
            };
            var ParamEmpresaId = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? Convert.DBNull,
                Size = -1
            };
            #endregion
            // Returns the rows of sp_SaldosArtBodCuenta without its return code; the task
            // completes only after every row has been read into the list.
            return await base.Set<SaldosArtBodCuenta_Result>().FromSqlRaw("EXEC [dbo].[sp_SaldosArtBodCuenta] @Fecha, @articuloID, @bodegaID, @areadatosID, @empresaID"
                    , ParamFecha, ParamArticuloID, ParamBodegaID, ParamAreaDatosID, ParamEmpresaId)
                .ToListAsync();
        }

        /// <summary>
        /// Devuelve el stock de los productos de los kits en uso.
        /// </summary>  
        /// <param name="fecha">Fecha final hasta la cual se quieren ver los movimientos</param>
        /// <param name="articuloID">Artículo (Columna PLUCOD en la tabla ARTIC)</param>
        /// <param name="bodegaID">Código de la bodega</param>
        /// <param name="areadatosID">Area de datos</param>
        /// <param name="empresaID">ID de la empresa (Columna EMPRESA en la tabla ARTIC)</param>
        public List<SaldosArtKitProd_Result> GetSaldosArtKitProd(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, string empresaID)
        {
            // The return code of sp_SaldosArtKitProd is received into a local and dropped here.
            int procResult;
            return GetSaldosArtKitProd(fecha, articuloID, bodegaID, areadatosID, empresaID, out procResult);
        }

        /// <summary>
        /// Devuelve el stock de los productos de los kits en uso.
        /// </summary>  
        /// <param name="fecha">Fecha final hasta la cual se quieren ver los movimientos</param>
        /// <param name="articuloID">Artículo (Columna PLUCOD en la tabla ARTIC)</param>
        /// <param name="bodegaID">Código de la bodega</param>
        /// <param name="areadatosID">Area de datos</param>
        /// <param name="empresaID">ID de la empresa (Columna EMPRESA en la tabla ARTIC)</param>
        public List<SaldosArtKitProd_Result> GetSaldosArtKitProd(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, string empresaID, out int procResult)
        {

            #region Parameters
            // @Fecha is date-only here as well: any time part of fecha is removed before sending,
            // and null is sent as SQL NULL.
            SqlParameter ParamFecha = new SqlParameter
            {
                ParameterName = "@Fecha",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fecha ?? Convert.DBNull
            };
            SqlParameter ParamArticuloID = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloID ?? Convert.DBNull,
                Size = -1
            };
            // Same Size 6 truncation of @bodegaID as in GetSaldosArtBod and GetSaldosArtBodCuenta.
            SqlParameter ParamBodegaID = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? Convert.DBNull,
                Size = 6
            };
            SqlParameter ParamAreaDatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? Convert.DBNull,
                Size = -1
            };
            SqlParameter ParamEmpresaId = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? Convert.DBNull,
                Size = -1
            };
            #endregion

            #region return
            // Output parameter for the return code; its Value stays unset until the rows below
            // have been read.
            SqlParameter ParamOut = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };
            // Executes sp_SaldosArtKitProd and maps each row by column name onto
            // SaldosArtKitProd_Result; an empty result set gives an empty list.
            var results = base.Set<SaldosArtKitProd_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_SaldosArtKitProd] @Fecha, @articuloID, @bodegaID, @areadatosID, @empresaID"
                    , ParamFecha, ParamArticuloID, ParamBodegaID, ParamAreaDatosID, ParamEmpresaId, ParamOut)
                .ToList();
            // Assigned after the list is built; if execution or mapping throws, the exception
            // propagates and neither the out value nor the list is produced.
            procResult = (int)ParamOut.Value;
            return results;
            #endregion
        }

        #endregion
    }
}
