/*
 * Wraps several SQL Server stored procedures as EF Core raw-SQL queries on the context, mapping
 * each result set onto a list of result entities. A synchronous method captures the procedure's
 * return code into an out parameter, a convenience overload discards that code, and an async
 * method runs the same EXEC without capturing it. Arguments become typed SqlParameter objects,
 * with C# nulls turned into DBNull, and the EXEC text lists them positionally. Methods share no
 * state beyond the context's connection, and each query is fully materialized before any output
 * value is read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using ERP.Entities;
using ERP.Entities.Mobile;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Core
{
    public partial class ERPContext : IERPContext
    {
        /// <summary>
        /// Runs spNomiProvisiones with seven text filters and returns its rows together with the
        /// procedure's RETURN code. Every filter is sent as nvarchar(max), so the procedure
        /// receives the strings unchanged and any splitting or parsing of them happens on the
        /// server.
        /// </summary>
        public List<ERP.Entities.Results.NomiProvisiones_Result> GetNomiProvisiones(string comprobantes, string contratos, string nominas, string cuentas, string terceros, string fondos, string empresaID, out int procResult)
        {
            // Size -1 declares nvarchar(max), so long filter strings are never truncated by a
            // declared length.
            var @comprobantesParam = new SqlParameter { ParameterName = "@comprobantes", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Size = -1, Value = comprobantes };
            // SqlClient does not send a parameter whose Value is null, so the procedure would fall
            // back to its default or fail for a missing argument; DBNull sends an explicit SQL
            // NULL instead.
            if (@comprobantesParam.Value == null)
                @comprobantesParam.Value = DBNull.Value;

            var @contratosParam = new SqlParameter { ParameterName = "@contratos", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Size = -1, Value = contratos };
            if (@contratosParam.Value == null)
                @contratosParam.Value = DBNull.Value;

            var @nominasParam = new SqlParameter { ParameterName = "@nominas", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Size = -1, Value = nominas };
            if (@nominasParam.Value == null)
                @nominasParam.Value = DBNull.Value;

            var @cuentasParam = new SqlParameter { ParameterName = "@cuentas", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Size = -1, Value = cuentas };
            if (@cuentasParam.Value == null)
                @cuentasParam.Value = DBNull.Value;

            var @tercerosParam = new SqlParameter { ParameterName = "@terceros", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Size = -1, Value = terceros };
            if (@tercerosParam.Value == null)
                @tercerosParam.Value = DBNull.Value;

            var @fondosParam = new SqlParameter { ParameterName = "@fondos", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Size = -1, Value = fondos };
            if (@fondosParam.Value == null)
                @fondosParam.Value = DBNull.Value;

            var @empresaIDParam = new SqlParameter { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Size = -1, Value = empresaID };
            if (@empresaIDParam.Value == null)
                @empresaIDParam.Value = DBNull.Value;

            // Receives the procedure's RETURN value; it has no Value until the command's results
            // have been consumed.
            var @procResultParam = new SqlParameter { ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };

            // EXEC passes arguments by position, so the placeholder order here must match the
            // procedure's declared parameter order, not merely the names. EF Core cannot compose
            // LINQ over an EXEC statement, which is why ToList follows FromSqlRaw directly. The
            // result type must be mapped in the model for Set to resolve.
            var returnValue = this.Set<ERP.Entities.Results.NomiProvisiones_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spNomiProvisiones] @comprobantes, @contratos, @nominas, @cuentas, @terceros, @fondos, @empresaID", @comprobantesParam, @contratosParam, @nominasParam, @cuentasParam, @tercerosParam, @fondosParam, @empresaIDParam, @procResultParam).ToList();

            // Read only after ToList, because SQL Server sends output and return values after the
            // last result row. In SQL Server, EXEC with a return variable yields 0 when the
            // procedure ends without an explicit RETURN value.
            procResult = (int)@procResultParam.Value;

            return returnValue;
        }

        /// <summary>
        /// Same query as the synchronous version but without the return-code capture, so callers of
        /// this overload cannot see the procedure's status value.
        /// </summary>
        public async Task<List<ERP.Entities.Results.NomiProvisiones_Result>> GetNomiProvisionesAsync(string comprobantes, string contratos, string nominas, string cuentas, string terceros, string fondos, string empresaID)
        {
            var @comprobantesParam = new SqlParameter { ParameterName = "@comprobantes", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Size = -1, Value = comprobantes };
            if (@comprobantesParam.Value == null)
                @comprobantesParam.Value = DBNull.Value;

            var @contratosParam = new SqlParameter { ParameterName = "@contratos", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Size = -1, Value = contratos };
            if (@contratosParam.Value == null)
                @contratosParam.Value = DBNull.Value;

            var @nominasParam = new SqlParameter { ParameterName = "@nominas", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Size = -1, Value = nominas };
            if (@nominasParam.Value == null)
                @nominasParam.Value = DBNull.Value;

            var @cuentasParam = new SqlParameter { ParameterName = "@cuentas", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Size = -1, Value = cuentas };
            if (@cuentasParam.Value == null)
                @cuentasParam.Value = DBNull.Value;

            var @tercerosParam = new SqlParameter { ParameterName = "@terceros", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Size = -1, Value = terceros };
            if (@tercerosParam.Value == null)
                @tercerosParam.Value = DBNull.Value;

            var @fondosParam = new SqlParameter { ParameterName = "@fondos", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Size = -1, Value = fondos };
            if (@fondosParam.Value == null)
                @fondosParam.Value = DBNull.Value;

            var @empresaIDParam = new SqlParameter { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Size = -1, Value = empresaID };
            if (@empresaIDParam.Value == null)
                @empresaIDParam.Value = DBNull.Value;

            // The EXEC has no "@procResult =" assignment and no output parameter is passed, so the
            // return value is dropped by the server.
            var returnValue = await this.Set<ERP.Entities.Results.NomiProvisiones_Result>().FromSqlRaw("EXEC [dbo].[spNomiProvisiones] @comprobantes, @contratos, @nominas, @cuentas, @terceros, @fondos, @empresaID", @comprobantesParam, @contratosParam, @nominasParam, @cuentasParam, @tercerosParam, @fondosParam, @empresaIDParam).ToListAsync();

            return returnValue;
        }

        /// <summary>
        /// Convenience overload for callers that do not need the return code.
        /// </summary>
        public List<ERP.Entities.Results.NomiResuLiquidaNomina_Result> GetNomiResuLiquidaNomina()
        {
            return GetNomiResuLiquidaNomina(out _);
        }

        /// <summary>
        /// Runs the parameterless spNomiResuLiquidaNomina; the only parameter is the output slot
        /// for its RETURN value.
        /// </summary>
        public List<ERP.Entities.Results.NomiResuLiquidaNomina_Result> GetNomiResuLiquidaNomina(out int procResult)
        {
            var @procResultParam = new SqlParameter { ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };

            // With no input arguments, the output parameter is the only one bound to the EXEC
            // text.
            var returnValue = this.Set<ERP.Entities.Results.NomiResuLiquidaNomina_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spNomiResuLiquidaNomina]", @procResultParam).ToList();

            // Valid only after ToList has drained the results, as with the other procedures.
            procResult = (int)@procResultParam.Value;

            return returnValue;
        }

        /// <summary>
        /// Async variant with no parameters at all, so nothing is passed besides the SQL text.
        /// </summary>
        public async Task<List<ERP.Entities.Results.NomiResuLiquidaNomina_Result>> GetNomiResuLiquidaNominaAsync()
        {
            var returnValue = await this.Set<ERP.Entities.Results.NomiResuLiquidaNomina_Result>().FromSqlRaw("EXEC [dbo].[spNomiResuLiquidaNomina]").ToListAsync();

            return returnValue;
        }

        /// <summary>
        /// Forwards to the overload with the out code and discards it via the discard pattern.
        /// </summary>
        public List<ERP.Entities.Results.NomiSalarioBase_Result> GetNomiSalarioBase(Nullable<int> ano, Nullable<int> mes, Nullable<int> mesesPromediar, Nullable<int> contratofID, Nullable<int> periodonomiID, string empresaID, Nullable<bool> validarHorasMaximasxQuincenaOPeriodo)
        {
            return GetNomiSalarioBase(ano, mes, mesesPromediar, contratofID, periodonomiID, empresaID, validarHorasMaximasxQuincenaOPeriodo, out _);
        }

        /// <summary>
        /// Runs spNomiSalarioBase for a year, month, averaging window, contract and period. Every
        /// nullable argument maps to SQL NULL when absent, leaving the procedure to decide what a
        /// missing filter means.
        /// </summary>
        public List<ERP.Entities.Results.NomiSalarioBase_Result> GetNomiSalarioBase(Nullable<int> ano, Nullable<int> mes, Nullable<int> mesesPromediar, Nullable<int> contratofID, Nullable<int> periodonomiID, string empresaID, Nullable<bool> validarHorasMaximasxQuincenaOPeriodo, out int procResult)
        {
            // Nullable ints are converted with "?? (object)DBNull.Value"; the cast to object lets
            // the boxed int and DBNull share one expression type. Precision 10 and Scale 0
            // describe an int and do not change the sent value.
            var @anoParam = new SqlParameter { ParameterName = "@Ano", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Precision = 10, Scale = 0, Value = ano ?? (object)DBNull.Value };

            var @mesParam = new SqlParameter { ParameterName = "@Mes", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Precision = 10, Scale = 0, Value = mes ?? (object)DBNull.Value };

            var @mesesPromediarParam = new SqlParameter { ParameterName = "@MesesPromediar", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Precision = 10, Scale = 0, Value = mesesPromediar ?? (object)DBNull.Value };

            var @contratofIDParam = new SqlParameter { ParameterName = "@contratofID", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Precision = 10, Scale = 0, Value = contratofID ?? (object)DBNull.Value };

            var @periodonomiIDParam = new SqlParameter { ParameterName = "@periodonomiID", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Precision = 10, Scale = 0, Value = periodonomiID ?? (object)DBNull.Value };

            // The string company id needs the explicit null check because the nullable-value
            // pattern above applies only to value types.
            var @empresaIDParam = new SqlParameter { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Size = -1, Value = empresaID };
            if (@empresaIDParam.Value == null)
                @empresaIDParam.Value = DBNull.Value;

            // Sent as bit, so true and false become 1 and 0; null becomes SQL NULL.
            var @ValidarHorasMaximasxQuincenaOPeriodoParam = new SqlParameter { ParameterName = "@ValidarHorasMaximasxQuincenaOPeriodo", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = validarHorasMaximasxQuincenaOPeriodo ?? (object)DBNull.Value };

            // Output slot for the RETURN value assigned in the EXEC text below.
            var @procResultParam = new SqlParameter { ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };

            // The first placeholder receives the procedure's return code; the remaining seven
            // follow the procedure's positional order.
            var returnValue = this.Set<ERP.Entities.Results.NomiSalarioBase_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spNomiSalarioBase] @Ano, @Mes, @MesesPromediar, @contratofID, @periodonomiID, @empresaID, @ValidarHorasMaximasxQuincenaOPeriodo", @anoParam, @mesParam, @mesesPromediarParam, @contratofIDParam, @periodonomiIDParam, @empresaIDParam, @ValidarHorasMaximasxQuincenaOPeriodoParam, @procResultParam).ToList();

            // Read after ToList for the same reason as the other synchronous methods.
            procResult = (int)@procResultParam.Value;

            return returnValue;
        }

        /// <summary>
        /// Async counterpart with identical argument handling, minus the return-code parameter.
        /// </summary>
        public async Task<List<ERP.Entities.Results.NomiSalarioBase_Result>> GetNomiSalarioBaseAsync(Nullable<int> ano, Nullable<int> mes, Nullable<int> mesesPromediar, Nullable<int> contratofID, Nullable<int> periodonomiID, string empresaID, Nullable<bool> validarHorasMaximasxQuincenaOPeriodo)
        {
            var @anoParam = new SqlParameter { ParameterName = "@Ano", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Precision = 10, Scale = 0, Value = ano ?? (object)DBNull.Value };

            var @mesParam = new SqlParameter { ParameterName = "@Mes", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Precision = 10, Scale = 0, Value = mes ?? (object)DBNull.Value };

            var @mesesPromediarParam = new SqlParameter { ParameterName = "@MesesPromediar", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Precision = 10, Scale = 0, Value = mesesPromediar ?? (object)DBNull.Value };

            var @contratofIDParam = new SqlParameter { ParameterName = "@contratofID", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Precision = 10, Scale = 0, Value = contratofID ?? (object)DBNull.Value };

            var @periodonomiIDParam = new SqlParameter { ParameterName = "@periodonomiID", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Precision = 10, Scale = 0, Value = periodonomiID ?? (object)DBNull.Value };

            var @empresaIDParam = new SqlParameter { ParameterName = "@empresaID", SqlDbType = System.Data.SqlDbType.NVarChar, Direction = System.Data.ParameterDirection.Input, Size = -1, Value = empresaID };
            if (@empresaIDParam.Value == null)
                @empresaIDParam.Value = DBNull.Value;

            var @ValidarHorasMaximasxQuincenaOPeriodoParam = new SqlParameter { ParameterName = "@ValidarHorasMaximasxQuincenaOPeriodo", SqlDbType = System.Data.SqlDbType.Bit, Direction = System.Data.ParameterDirection.Input, Value = validarHorasMaximasxQuincenaOPeriodo ?? (object)DBNull.Value };

            // Without "@procResult =" the procedure's return code is discarded on the server.
            var returnValue = await this.Set<ERP.Entities.Results.NomiSalarioBase_Result>().FromSqlRaw("EXEC [dbo].[spNomiSalarioBase] @Ano, @Mes, @MesesPromediar, @contratofID, @periodonomiID, @empresaID, @ValidarHorasMaximasxQuincenaOPeriodo", @anoParam, @mesParam, @mesesPromediarParam, @contratofIDParam, @periodonomiIDParam, @empresaIDParam, @ValidarHorasMaximasxQuincenaOPeriodoParam).ToListAsync();

            return returnValue;
        }

        /// <summary>
        /// Convenience overload that ignores the procedure's return code.
        /// </summary>
        public List<ERP.Entities.Results.NomiSaldoPrestamosDCEmpleados_Result> GetNomiSaldoPrestamosDCEmpleados(Nullable<long> docID, Nullable<int> id, Nullable<int> contratoID, Nullable<DateTime> fechaCorte, Nullable<int> docrelaID)
        {
            return GetNomiSaldoPrestamosDCEmpleados(docID, id, contratoID, fechaCorte, docrelaID, out _);
        }

        /// <summary>
        /// Runs spNomiSaldoPrestamosDCEmpleados filtered by document, id, contract, cutoff date and
        /// related document, returning its rows and RETURN value.
        /// </summary>
        public List<ERP.Entities.Results.NomiSaldoPrestamosDCEmpleados_Result> GetNomiSaldoPrestamosDCEmpleados(Nullable<long> docID, Nullable<int> id, Nullable<int> contratoID, Nullable<DateTime> fechaCorte, Nullable<int> docrelaID, out int procResult)
        {
            // docID is a long, so it is sent as bigint; precision 19 covers the digits of a 64-bit
            // integer.
            var @docIDParam = new SqlParameter { ParameterName = "@docID", SqlDbType = System.Data.SqlDbType.BigInt, Direction = System.Data.ParameterDirection.Input, Precision = 19, Scale = 0, Value = docID ?? (object)DBNull.Value };

            var @idParam = new SqlParameter { ParameterName = "@id", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Precision = 10, Scale = 0, Value = id ?? (object)DBNull.Value };

            var @contratoIDParam = new SqlParameter { ParameterName = "@contratoID", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Precision = 10, Scale = 0, Value = contratoID ?? (object)DBNull.Value };

            // SqlDbType.Date sends only the date part, so any time of day in fechaCorte is dropped
            // before the procedure sees it.
            var @fechaCorteParam = new SqlParameter { ParameterName = "@FechaCorte", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = fechaCorte ?? (object)DBNull.Value };

            var @docrelaIDParam = new SqlParameter { ParameterName = "@docrelaID", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Precision = 10, Scale = 0, Value = docrelaID ?? (object)DBNull.Value };

            var @procResultParam = new SqlParameter { ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };

            // Five inputs are listed in the procedure's positional order, after the return-code
            // assignment.
            var returnValue = this.Set<ERP.Entities.Results.NomiSaldoPrestamosDCEmpleados_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spNomiSaldoPrestamosDCEmpleados] @docID, @id, @contratoID, @FechaCorte, @docrelaID", @docIDParam, @idParam, @contratoIDParam, @fechaCorteParam, @docrelaIDParam, @procResultParam).ToList();

            // Available only once the result rows have been fully read by ToList.
            procResult = (int)@procResultParam.Value;

            return returnValue;
        }

        /// <summary>
        /// Async form with the same five inputs and no return-code capture.
        /// </summary>
        public async Task<List<ERP.Entities.Results.NomiSaldoPrestamosDCEmpleados_Result>> GetNomiSaldoPrestamosDCEmpleadosAsync(Nullable<long> docID, Nullable<int> id, Nullable<int> contratoID, Nullable<DateTime> fechaCorte, Nullable<int> docrelaID)
        {
            var @docIDParam = new SqlParameter { ParameterName = "@docID", SqlDbType = System.Data.SqlDbType.BigInt, Direction = System.Data.ParameterDirection.Input, Precision = 19, Scale = 0, Value = docID ?? (object)DBNull.Value };

            var @idParam = new SqlParameter { ParameterName = "@id", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Precision = 10, Scale = 0, Value = id ?? (object)DBNull.Value };

            var @contratoIDParam = new SqlParameter { ParameterName = "@contratoID", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Precision = 10, Scale = 0, Value = contratoID ?? (object)DBNull.Value };

            var @fechaCorteParam = new SqlParameter { ParameterName = "@FechaCorte", SqlDbType = System.Data.SqlDbType.Date, Direction = System.Data.ParameterDirection.Input, Value = fechaCorte ?? (object)DBNull.Value };

            var @docrelaIDParam = new SqlParameter { ParameterName = "@docrelaID", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Input, Precision = 10, Scale = 0, Value = docrelaID ?? (object)DBNull.Value };

            // The procedure's RETURN value is not requested here, so only the rows reach the
            // caller.
            var returnValue = await this.Set<ERP.Entities.Results.NomiSaldoPrestamosDCEmpleados_Result>().FromSqlRaw("EXEC [dbo].[spNomiSaldoPrestamosDCEmpleados] @docID, @id, @contratoID, @FechaCorte, @docrelaID", @docIDParam, @idParam, @contratoIDParam, @fechaCorteParam, @docrelaIDParam).ToListAsync();

            return returnValue;
        }

        /// <summary>
        /// Convenience overload for spPedidoConAgotados callers that do not need the return code;
        /// all thirteen arguments pass through unchanged.
        /// </summary>
        public List<ERP.Entities.Results.PedidoConAgotados_Result> GetPedidoConAgotados(Nullable<DateTime> fechaIni, Nullable<DateTime> fechaFin, string articuloID, string bodegaID, string areadatosID, string lineaID, string grupoID, string marcaID, string tarivaID, string proveedorID, Nullable<bool> excluirNoAprobado, Nullable<bool> soloAgotados, string empresaID)
        {
            // Forwards every argument in the same order to the overload that reports procResult,
            // discarding that value.
            return GetPedidoConAgotados(fechaIni, fechaFin, articuloID, bodegaID, areadatosID, lineaID, grupoID, marcaID, tarivaID, proveedorID, excluirNoAprobado, soloAgotados, empresaID, out _);
        }
    }
}
