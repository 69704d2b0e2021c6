/*
 * Exposes several SQL Server stored procedures as typed methods on the EF Core context. Each
 * method turns its .NET arguments into SqlParameter objects and reads the procedure's rows into a
 * list of a result type through Set<T>().FromSqlRaw. Every input follows the same rule: a null
 * argument is sent as DBNull.Value so the procedure sees SQL NULL, and strings go as NVarChar with
 * either unbounded or fixed sizes. The synchronous methods come in pairs, where the short overload
 * forwards to a full one whose out procResult carries the procedure's integer return status, read
 * from an output parameter only after all rows have been read. The asynchronous variants run the
 * same procedure text without the return-status assignment, so they report rows only.
 */
using ERP.Constants;
using ERP.DAL.Core;
using ERP.Entities;
using ERP.Entities.Mobile;
using ERP.Entities.Results;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        /// <summary>
        /// Runs sp_Items for one documentID and empresaID and awaits the rows as
        /// ExamDocItems_Result, with no return status captured. ExamDocItems_Result must be part of
        /// the context's model for Set&lt;T&gt;() to resolve, and the columns the procedure returns
        /// must match that type's mapped properties.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ERP.Entities.Results.ExamDocItems_Result>> GetItemscruzaAsync(System.Nullable<int> documentID, string empresaID)
        {
            // ADO.NET treats a parameter whose Value is plain null as having no value supplied, so
            // DBNull.Value is what makes SQL NULL reach the procedure. Precision 10 and Scale 0
            // describe a whole number of up to ten digits, which covers the int range up to
            // 2147483647.
            Microsoft.Data.SqlClient.SqlParameter documentIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@documentID",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = documentID ?? (object)System.DBNull.Value,
                Precision = (byte)10,
                Scale = (byte)0,
            };
            // Size -1 marks the parameter as nvarchar(max), so an empresaID of any length is
            // passed whole rather than cut to a fixed width.
            Microsoft.Data.SqlClient.SqlParameter empresaIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)System.DBNull.Value,
                Size = -1,
            };
            // FromSqlRaw binds the SqlParameter objects by the @ names written in the EXEC text,
            // so their order in the argument list does not matter, but their order inside the EXEC
            // list does: they are passed positionally to the procedure's declared parameters.
            // Because the text is an EXEC, it cannot be composed with further LINQ operators
            // before it is read, and ToListAsync runs it as written.
            return await this.Set<ERP.Entities.Results.ExamDocItems_Result>().FromSqlRaw("EXEC [dbo].[sp_Items] @documentID, @empresaID", documentIDParameter, empresaIDParameter).ToListAsync<ERP.Entities.Results.ExamDocItems_Result>();
        }

        /// <summary>
        /// This is the convenience overload for callers who need only the Kardex rows. It forwards
        /// every argument unchanged to the full overload and throws away the return status.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.Kardex_Result> GetKardex(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string cuentaID, string articuloID, string bodegaID, string areadatosID, string empresaID)
        {
            // procResult is declared only so the out argument can be satisfied, and its value is
            // discarded after the call.
            int procResult;
            return GetKardex(perini, perfin, cuentaID, articuloID, bodegaID, areadatosID, empresaID, out procResult);
        }

        /// <summary>
        /// Runs sp_Kardex with the period bounds perini and perfin and the string filters cuentaID,
        /// articuloID, bodegaID, areadatosID and empresaID. It returns the rows as Kardex_Result
        /// and hands back the procedure's return status through procResult.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.Kardex_Result> GetKardex(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string cuentaID, string articuloID, string bodegaID, string areadatosID, string empresaID, out int procResult)
        {
            // SqlDbType.Date carries only the calendar day. A perini holding 15:30 reaches the
            // procedure as that same day at midnight, so any time of day on either bound is
            // dropped before it is sent.
            Microsoft.Data.SqlClient.SqlParameter periniParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)System.DBNull.Value,
            };
            // perfin is sent the same way as perini. A null bound arrives as SQL NULL rather than
            // as a default date.
            Microsoft.Data.SqlClient.SqlParameter perfinParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)System.DBNull.Value,
            };
            // All five string filters in this method use Size -1 (nvarchar(max)), so none of them
            // is shortened on the way in. This differs from the fixed widths that
            // GetListadoArticulos applies to some of its filters.
            Microsoft.Data.SqlClient.SqlParameter cuentaIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@cuentaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentaID ?? (object)System.DBNull.Value,
                Size = -1,
            };
            Microsoft.Data.SqlClient.SqlParameter articuloIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloID ?? (object)System.DBNull.Value,
                Size = -1,
            };
            Microsoft.Data.SqlClient.SqlParameter bodegaIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? (object)System.DBNull.Value,
                Size = -1,
            };
            Microsoft.Data.SqlClient.SqlParameter areadatosIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)System.DBNull.Value,
                Size = -1,
            };
            Microsoft.Data.SqlClient.SqlParameter empresaIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)System.DBNull.Value,
                Size = -1,
            };
            // This output parameter receives the integer from "EXEC @procResult = ...". That is
            // the value of the procedure's RETURN statement, or 0 when the procedure ends without
            // one.
            Microsoft.Data.SqlClient.SqlParameter procResultParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
            // ToList reads the result set to the end and closes the reader, and SqlClient fills in
            // output parameter values only after that has happened. The procResult read below
            // therefore has to stay after this line. procResultParameter is passed last in the
            // array, but it is bound by its name, not by its position.
            System.Collections.Generic.List<ERP.Entities.Results.Kardex_Result> result = this.Set<ERP.Entities.Results.Kardex_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_Kardex] @Perini, @Perfin, @cuentaID, @articuloID, @bodegaID, @areadatosID, @empresaID", periniParameter, perfinParameter, cuentaIDParameter, articuloIDParameter, bodegaIDParameter, areadatosIDParameter, empresaIDParameter, procResultParameter).ToList<ERP.Entities.Results.Kardex_Result>();
            // Value comes back as a boxed object, and the cast unboxes it to the int that is
            // handed to the caller.
            procResult = (int)procResultParameter.Value;
            // The list is empty, not null, when the procedure returns no rows, because ToList
            // always builds a list.
            return result;
        }

        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ERP.Entities.Results.Kardex_Result>> GetKardexAsync(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string cuentaID, string articuloID, string bodegaID, string areadatosID, string empresaID)
        {
            // A new set of SqlParameter objects is built on every call. A SqlParameter can belong
            // to only one command's parameter collection at a time, so sharing instances across
            // calls or between the sync and async paths would throw.
            Microsoft.Data.SqlClient.SqlParameter periniParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)System.DBNull.Value,
            };
            Microsoft.Data.SqlClient.SqlParameter perfinParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)System.DBNull.Value,
            };
            Microsoft.Data.SqlClient.SqlParameter cuentaIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@cuentaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = cuentaID ?? (object)System.DBNull.Value,
                Size = -1,
            };
            Microsoft.Data.SqlClient.SqlParameter articuloIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloID ?? (object)System.DBNull.Value,
                Size = -1,
            };
            Microsoft.Data.SqlClient.SqlParameter bodegaIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? (object)System.DBNull.Value,
                Size = -1,
            };
            Microsoft.Data.SqlClient.SqlParameter areadatosIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)System.DBNull.Value,
                Size = -1,
            };
            Microsoft.Data.SqlClient.SqlParameter empresaIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)System.DBNull.Value,
                Size = -1,
            };
            // If this EXEC text is edited, each @ name must still match a ParameterName above.
            // Otherwise SQL Server reports an undeclared variable instead of binding the value.
            return await this.Set<ERP.Entities.Results.Kardex_Result>().FromSqlRaw("EXEC [dbo].[sp_Kardex] @Perini, @Perfin, @cuentaID, @articuloID, @bodegaID, @areadatosID, @empresaID", periniParameter, perfinParameter, cuentaIDParameter, articuloIDParameter, bodegaIDParameter, areadatosIDParameter, empresaIDParameter).ToListAsync<ERP.Entities.Results.Kardex_Result>();
        }

        /// <summary>
        /// This is the convenience overload of GetListadoArticulos. It forwards all twelve filters
        /// to the full overload and discards the return status.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.ListadoArticulos_Result> GetListadoArticulos(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, System.Nullable<bool> inactivos, string bodegaID, string articulos, string proveedorID, string lineaID, string grupoID, string marcaID, System.Nullable<bool> espos, string areadatosID, string empresaID)
        {
            // This local only receives the discarded return status.
            int procResult;
            return GetListadoArticulos(perini, perfin, inactivos, bodegaID, articulos, proveedorID, lineaID, grupoID, marcaID, espos, areadatosID, empresaID, out procResult);
        }

        /// <summary>
        /// Runs sp_ListadoArticulos with a date range, the two nullable flags inactivos and espos,
        /// and string filters, some of which have fixed lengths. The rows come back as
        /// ListadoArticulos_Result, and the return status is reported through procResult.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.ListadoArticulos_Result> GetListadoArticulos(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, System.Nullable<bool> inactivos, string bodegaID, string articulos, string proveedorID, string lineaID, string grupoID, string marcaID, System.Nullable<bool> espos, string areadatosID, string empresaID, out int procResult)
        {
            Microsoft.Data.SqlClient.SqlParameter periniParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)System.DBNull.Value,
            };
            Microsoft.Data.SqlClient.SqlParameter perfinParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)System.DBNull.Value,
            };
            // A nullable bool sent as Bit reaches the procedure in one of three states: true as 1,
            // false as 0, and null as NULL.
            Microsoft.Data.SqlClient.SqlParameter inactivosParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@inactivos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = inactivos ?? (object)System.DBNull.Value,
            };
            // Size 6 caps bodegaID at six characters. A longer string is cut to its first six
            // characters before sending instead of being rejected, so "ABCDEFGH" arrives as
            // "ABCDEF".
            Microsoft.Data.SqlClient.SqlParameter bodegaIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? (object)System.DBNull.Value,
                Size = 6,
            };
            // articulos is limited to 15 characters, so a 20-character value reaches the procedure
            // with only its first 15 characters.
            Microsoft.Data.SqlClient.SqlParameter articulosParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@articulos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articulos ?? (object)System.DBNull.Value,
                Size = 15,
            };
            // proveedorID, lineaID, grupoID and marcaID share a 12-character limit. Anything
            // beyond the twelfth character is dropped before the call, which can make two
            // different long inputs look identical to the procedure.
            Microsoft.Data.SqlClient.SqlParameter proveedorIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = proveedorID ?? (object)System.DBNull.Value,
                Size = 12,
            };
            Microsoft.Data.SqlClient.SqlParameter lineaIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@lineaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = lineaID ?? (object)System.DBNull.Value,
                Size = 12,
            };
            Microsoft.Data.SqlClient.SqlParameter grupoIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = grupoID ?? (object)System.DBNull.Value,
                Size = 12,
            };
            Microsoft.Data.SqlClient.SqlParameter marcaIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = marcaID ?? (object)System.DBNull.Value,
                Size = 12,
            };
            // espos follows the same three-state Bit rule as inactivos.
            Microsoft.Data.SqlClient.SqlParameter esposParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@espos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = espos ?? (object)System.DBNull.Value,
            };
            // areadatosID and empresaID are unbounded here (Size -1), unlike the other string
            // filters of this procedure.
            Microsoft.Data.SqlClient.SqlParameter areadatosIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)System.DBNull.Value,
                Size = -1,
            };
            Microsoft.Data.SqlClient.SqlParameter empresaIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)System.DBNull.Value,
                Size = -1,
            };
            // As in GetKardex, this output slot captures the procedure's RETURN value through the
            // assignment in the EXEC text.
            Microsoft.Data.SqlClient.SqlParameter procResultParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
            // Twelve inputs are listed in the EXEC text, and their order must follow the
            // procedure's declared parameter order. The thirteenth object is the return-status
            // slot, which appears only on the left of the assignment.
            System.Collections.Generic.List<ERP.Entities.Results.ListadoArticulos_Result> result = this.Set<ERP.Entities.Results.ListadoArticulos_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_ListadoArticulos] @Perini, @Perfin, @inactivos, @bodegaID, @articulos, @proveedorID, @lineaID, @grupoID, @marcaID, @espos, @areadatosID, @empresaID", periniParameter, perfinParameter, inactivosParameter, bodegaIDParameter, articulosParameter, proveedorIDParameter, lineaIDParameter, grupoIDParameter, marcaIDParameter, esposParameter, areadatosIDParameter, empresaIDParameter, procResultParameter).ToList<ERP.Entities.Results.ListadoArticulos_Result>();
            // This read has to follow the full materialization on the line above, or the output
            // value would not yet be filled in.
            procResult = (int)procResultParameter.Value;
            return result;
        }

        /// <summary>
        /// This is the asynchronous form of GetListadoArticulos. It sends the same twelve inputs
        /// and returns rows only, because the EXEC text has no return-status assignment.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ERP.Entities.Results.ListadoArticulos_Result>> GetListadoArticulosAsync(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, System.Nullable<bool> inactivos, string bodegaID, string articulos, string proveedorID, string lineaID, string grupoID, string marcaID, System.Nullable<bool> espos, string areadatosID, string empresaID)
        {
            Microsoft.Data.SqlClient.SqlParameter periniParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)System.DBNull.Value,
            };
            Microsoft.Data.SqlClient.SqlParameter perfinParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)System.DBNull.Value,
            };
            Microsoft.Data.SqlClient.SqlParameter inactivosParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@inactivos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = inactivos ?? (object)System.DBNull.Value,
            };
            // The sizes here repeat those of the synchronous method: 6 for bodegaID, 15 for
            // articulos and 12 for the other ID filters. If one path's size is changed and the
            // other's is not, the two paths will truncate the same input differently.
            Microsoft.Data.SqlClient.SqlParameter bodegaIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID ?? (object)System.DBNull.Value,
                Size = 6,
            };
            Microsoft.Data.SqlClient.SqlParameter articulosParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@articulos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articulos ?? (object)System.DBNull.Value,
                Size = 15,
            };
            Microsoft.Data.SqlClient.SqlParameter proveedorIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = proveedorID ?? (object)System.DBNull.Value,
                Size = 12,
            };
            Microsoft.Data.SqlClient.SqlParameter lineaIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@lineaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = lineaID ?? (object)System.DBNull.Value,
                Size = 12,
            };
            Microsoft.Data.SqlClient.SqlParameter grupoIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = grupoID ?? (object)System.DBNull.Value,
                Size = 12,
            };
            Microsoft.Data.SqlClient.SqlParameter marcaIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = marcaID ?? (object)System.DBNull.Value,
                Size = 12,
            };
            Microsoft.Data.SqlClient.SqlParameter esposParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@espos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = espos ?? (object)System.DBNull.Value,
            };
            Microsoft.Data.SqlClient.SqlParameter areadatosIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)System.DBNull.Value,
                Size = -1,
            };
            Microsoft.Data.SqlClient.SqlParameter empresaIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)System.DBNull.Value,
                Size = -1,
            };
            // The EXEC text matches the synchronous call except for the missing "@procResult =",
            // so the procedure receives identical arguments.
            return await this.Set<ERP.Entities.Results.ListadoArticulos_Result>().FromSqlRaw("EXEC [dbo].[sp_ListadoArticulos] @Perini, @Perfin, @inactivos, @bodegaID, @articulos, @proveedorID, @lineaID, @grupoID, @marcaID, @espos, @areadatosID, @empresaID", periniParameter, perfinParameter, inactivosParameter, bodegaIDParameter, articulosParameter, proveedorIDParameter, lineaIDParameter, grupoIDParameter, marcaIDParameter, esposParameter, areadatosIDParameter, empresaIDParameter).ToListAsync<ERP.Entities.Results.ListadoArticulos_Result>();
        }

        /// <summary>
        /// This is the convenience overload of GetListComp. It forwards all nine filters and
        /// discards the return status.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.ListComp_Result> GetListComp(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string tipodocID, string clasedocs, string terceroID, System.Nullable<bool> detalle, System.Nullable<bool> anulados, string areadatosID, string empresaID)
        {
            // Holds the return status that this overload throws away.
            int procResult;
            return GetListComp(perini, perfin, tipodocID, clasedocs, terceroID, detalle, anulados, areadatosID, empresaID, out procResult);
        }

        /// <summary>
        /// Runs sp_ListComp with a date range, tipodocID, clasedocs, terceroID, the flags detalle
        /// and anulados, areadatosID and empresaID. The rows come back as ListComp_Result, and the
        /// return status is reported through procResult.
        /// </summary>
        public System.Collections.Generic.List<ERP.Entities.Results.ListComp_Result> GetListComp(System.Nullable<System.DateTime> perini, System.Nullable<System.DateTime> perfin, string tipodocID, string clasedocs, string terceroID, System.Nullable<bool> detalle, System.Nullable<bool> anulados, string areadatosID, string empresaID, out int procResult)
        {
            Microsoft.Data.SqlClient.SqlParameter periniParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini ?? (object)System.DBNull.Value,
            };
            Microsoft.Data.SqlClient.SqlParameter perfinParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin ?? (object)System.DBNull.Value,
            };
            // tipodocID and clasedocs are unbounded (Size -1), so they can hold strings of any
            // length.
            Microsoft.Data.SqlClient.SqlParameter tipodocIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@tipodocID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipodocID ?? (object)System.DBNull.Value,
                Size = -1,
            };
            Microsoft.Data.SqlClient.SqlParameter clasedocsParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@clasedocs",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = clasedocs ?? (object)System.DBNull.Value,
                Size = -1,
            };
            // terceroID is limited to 12 characters, and a longer value is cut to its first twelve
            // characters before it is sent.
            Microsoft.Data.SqlClient.SqlParameter terceroIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceroID ?? (object)System.DBNull.Value,
                Size = 12,
            };
            // detalle and anulados are sent as three-state Bit values: true as 1, false as 0, and
            // null as NULL. Their ParameterName values, @Detalle and @Anulados, are the exact
            // names used in the EXEC text below.
            Microsoft.Data.SqlClient.SqlParameter detalleParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Detalle",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = detalle ?? (object)System.DBNull.Value,
            };
            Microsoft.Data.SqlClient.SqlParameter anuladosParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Anulados",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = anulados ?? (object)System.DBNull.Value,
            };
            Microsoft.Data.SqlClient.SqlParameter areadatosIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID ?? (object)System.DBNull.Value,
                Size = -1,
            };
            Microsoft.Data.SqlClient.SqlParameter empresaIDParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID ?? (object)System.DBNull.Value,
                Size = -1,
            };
            // This output parameter receives the integer that sp_Ligt... sp_ListComp passes to its
            // RETURN statement, through the assignment at the start of the EXEC text.
            Microsoft.Data.SqlClient.SqlParameter procResultParameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
            // ToList runs the procedure synchronously, so the calling thread waits until every row
            // has been read. As in the other methods, the EXEC argument order must match the
            // procedure's declared parameters.
            System.Collections.Generic.List<ERP.Entities.Results.ListComp_Result> result = this.Set<ERP.Entities.Results.ListComp_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_ListComp] @Perini, @Perfin, @tipodocID, @clasedocs, @terceroID, @Detalle, @Anulados, @areadatosID, @empresaID", periniParameter, perfinParameter, tipodocIDParameter, clasedocsParameter, terceroIDParameter, detalleParameter, anuladosParameter, areadatosIDParameter, empresaIDParameter, procResultParameter).ToList<ERP.Entities.Results.ListComp_Result>();
            // The return status is read only after the rows have been fully read, because
            // SqlClient fills output parameters once the reader is closed.
            procResult = (int)procResultParameter.Value;
            // procResult has been assigned on every path that reaches this return, as C# requires
            // for an out parameter, and the list may be empty when no rows match.
            return result;
        }
    }
}
