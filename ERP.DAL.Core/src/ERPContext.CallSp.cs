/*
 * Runs two inventory stored procedures through EF Core's FromSqlRaw and maps each result set to a
 * result entity type. Each method builds one SqlParameter per argument and turns a null argument
 * into DBNull.Value, so the procedure gets SQL NULL. The parameters are passed in the same order
 * as the placeholders in the EXEC text. The balances query is asynchronous and returns rows only.
 * The SalinvX5V3 pair is synchronous: the short overload calls the full one and drops the
 * procedure's return status, while the full one reads that status through an output parameter
 * after the rows have been read.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {

        /// <summary>
        /// Builds eleven input parameters and executes the procedure once, buffering every row into
        /// a list through ToListAsync. Set&lt;T&gt; only works if
        /// SaldosInventariosParaCancelacionTotal_Result is part of the context's model; its
        /// properties must match the columns the procedure returns, or materialization fails at run
        /// time.
        /// </summary>
        public async Task<List<ERP.Entities.Results.SaldosInventariosParaCancelacionTotal_Result>> GetSaldosInventariosParaCancelacionTotalAsync(DateTime? fecha, string bodegaID, string cuentaID, string grupoID, string lineaID, string proveedorID, string marcaID, string areadatosID, bool? cantnegativas, bool? cantcerocosto, string empresaID)
        {
            // Typed as Date rather than DateTime, so the time of day in fecha is not kept once the
            // value reaches the procedure. For example, 2:30 PM on a given day arrives as that day
            // alone. A null fecha is sent as DBNull.Value, because a plain null Value would leave
            // the parameter without a value instead of passing NULL.
            var fechaParam = new SqlParameter
            {
                ParameterName = "@fecha",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fecha != null ? fecha : DBNull.Value,
            };

            // Size -1 declares nvarchar(max), so SqlClient sends the whole string without cutting
            // it. A null bodegaID is sent as SQL NULL, and the procedure decides what NULL means
            // for this filter.
            var bodegaIDParam = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = bodegaID == null ? DBNull.Value: bodegaID,
            };

            // Built the same way as bodegaIDParam: unbounded nvarchar, with null sent as NULL. The
            // remaining string filters in this method follow the same pattern.
            var cuentaIDParam = new SqlParameter
            {
                ParameterName = "@cuentaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = cuentaID == null ? DBNull.Value : cuentaID,
            };

            var grupoIDParam = new SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = grupoID == null ? DBNull.Value : grupoID,
            };

            var lineaIDParam = new SqlParameter
            {
                ParameterName = "@lineaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = lineaID == null ? DBNull.Value : lineaID,
            };

            var proveedorIDParam = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = proveedorID == null ? DBNull.Value : proveedorID,
            };

            var marcaIDParam = new SqlParameter
            {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = marcaID == null ? DBNull.Value : marcaID,
            };

            var areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = areadatosID == null ? DBNull.Value : areadatosID,
            };

            // Bit parameter: true is sent as 1 and false as 0. A null argument is sent as NULL
            // rather than being treated as false, so the procedure can tell "not given" from
            // "off".
            var cantnegativasParam = new SqlParameter
            {
                ParameterName = "@cantnegativas",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = cantnegativas != null ? cantnegativas : DBNull.Value,
            };

            var cantcerocostoParam = new SqlParameter
            {
                ParameterName = "@cantcerocosto",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = cantcerocosto != null ? cantcerocosto : DBNull.Value,
            };

            // empresaID is also sent as unbounded nvarchar. It is the last positional argument in
            // the EXEC text below, so it must stay in that position.
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = empresaID == null ? DBNull.Value : empresaID,
            };

            // The EXEC text passes the values by position, so the order of the placeholders must
            // match the order in which the procedure declares its parameters; reordering them
            // silently feeds values into the wrong inputs. EF Core cannot build further SQL around
            // an EXEC statement, so no LINQ operator may sit between FromSqlRaw and ToListAsync.
            // The caller gets a fully loaded list that no longer needs the connection.
            return await this.Set<ERP.Entities.Results.SaldosInventariosParaCancelacionTotal_Result>().FromSqlRaw("EXEC [dbo].[spSaldosInventariosParaCancelacionTotal] @fecha, @bodegaID, @cuentaID, @grupoID, @lineaID, @proveedorID, @marcaID, @areadatosID, @cantnegativas, @cantcerocosto, @empresaID", fechaParam, bodegaIDParam, cuentaIDParam, grupoIDParam, lineaIDParam, proveedorIDParam, marcaIDParam, areadatosIDParam, cantnegativasParam, cantcerocostoParam, empresaIDParam).ToListAsync();
        }

        /// <summary>
        /// Convenience overload for callers that do not need the procedure's return status. It
        /// forwards every argument unchanged to the overload that has the out parameter.
        /// </summary>
        public List<ERP.Entities.Results.SalinvX5V3_Result> GetSalinvX5V3(DateTime? perini, DateTime? perfin, DateTime? periniV, DateTime? perfinV, string campo1, string campo2, string ordenar, string bodegaID, string tarivaID, string lineaID, string articuloID, string marcaID, string grupoID, string proveedorID, string refprovee, string listprecioID, bool? saldosCero, string valorinve, bool? exsincant, bool? verrefprov, bool? ocusaldo, bool? ocucosto, bool? vermarca, bool? solocantnega, bool? solocostonega, bool? incluirinactivos, bool? vercodbar, bool? sumimpocon, bool? porcerenta, bool? costopromedio, bool? espos, bool? verpresentaciones, bool? versoloinactivos, string areadatosID, string empresaID, bool? consolidado, int? valorizacionInventario, string ubica)
        {
            // Receives the return status only to satisfy the out argument. The value is thrown
            // away when this method returns.
            int error_log;
            return GetSalinvX5V3(perini, perfin, periniV, perfinV, campo1, campo2, ordenar, bodegaID, tarivaID, lineaID, articuloID, marcaID, grupoID, proveedorID, refprovee, listprecioID, saldosCero, valorinve, exsincant, verrefprov, ocusaldo, ocucosto, vermarca, solocantnega, solocostonega, incluirinactivos, vercodbar, sumimpocon, porcerenta, costopromedio, espos, verpresentaciones, versoloinactivos, areadatosID, empresaID, consolidado, valorizacionInventario, ubica, out error_log);
        }

        /// <summary>
        /// Builds thirty-eight input parameters and one output parameter, and runs spSalinvX5V3
        /// synchronously. It returns the rows and reports the procedure's return status through
        /// procResult. If the query throws, procResult is never assigned and the exception reaches
        /// the caller.
        /// </summary>
        public List<ERP.Entities.Results.SalinvX5V3_Result> GetSalinvX5V3(DateTime? perini, DateTime? perfin, DateTime? periniV, DateTime? perfinV, string campo1, string campo2, string ordenar, string bodegaID, string tarivaID, string lineaID, string articuloID, string marcaID, string grupoID, string proveedorID, string refprovee, string listprecioID, bool? saldosCero, string valorinve, bool? exsincant, bool? verrefprov, bool? ocusaldo, bool? ocucosto, bool? vermarca, bool? solocantnega, bool? solocostonega, bool? incluirinactivos, bool? vercodbar, bool? sumimpocon, bool? porcerenta, bool? costopromedio, bool? espos, bool? verpresentaciones, bool? versoloinactivos, string areadatosID, string empresaID, bool? consolidado, int? valorizacionInventario, string ubica, out int procResult)
        {
            // The four date bounds are sent as Date, so their time parts are dropped. Each null
            // bound becomes SQL NULL.
            var periniParam = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini != null ? perini : DBNull.Value,
            };
            // Same Date conversion and null handling as @Perini.
            var perfinParam = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin != null ? perfin : DBNull.Value,
            };
            var periniVParam = new SqlParameter
            {
                ParameterName = "@PeriniV",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = periniV != null ? periniV : DBNull.Value,
            };
            var perfinVParam = new SqlParameter
            {
                ParameterName = "@PerfinV",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfinV != null ? perfinV : DBNull.Value,
            };
            // campo1 and campo2 are unbounded nvarchar strings, sent as given. A null for either
            // becomes NULL.
            var campo1Param = new SqlParameter
            {
                ParameterName = "@campo1",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = campo1 == null ? DBNull.Value : campo1,
            };
            var campo2Param = new SqlParameter
            {
                ParameterName = "@campo2",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = campo2 == null ? DBNull.Value : campo2,
            };
            // ordenar is passed to the procedure as an ordinary string value. Its meaning is left
            // to the procedure.
            var ordenarParam = new SqlParameter
            {
                ParameterName = "@ordenar",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = ordenar == null ? DBNull.Value : ordenar,
            };
            // Unbounded like the other bodegaID parameter above. This contrasts with the fixed
            // sizes used for the next few filters.
            var bodegaIDParam = new SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = bodegaID == null ? DBNull.Value : bodegaID,
            };
            // With an explicit Size, SqlClient sends at most that many characters of an input
            // string. A tarivaID of "ABCD" therefore reaches the procedure as "ABC", so longer
            // codes are cut off silently rather than rejected.
            var tarivaIDParam = new SqlParameter
            {
                ParameterName = "@tarivaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 3,
                Value = tarivaID == null ? DBNull.Value : tarivaID,
            };
            // Capped at 7 characters: an 8-character lineaID loses its last character before it is
            // sent. The balances method above sends lineaID without a cap.
            var lineaIDParam = new SqlParameter
            {
                ParameterName = "@lineaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 7,
                Value = lineaID == null ? DBNull.Value : lineaID,
            };
            // Capped at 35 characters, so a longer articuloID is cut to its first 35 characters
            // before execution.
            var articuloIDParam = new SqlParameter
            {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 35,
                Value = articuloID == null ? DBNull.Value : articuloID,
            };
            var marcaIDParam = new SqlParameter
            {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = marcaID == null ? DBNull.Value : marcaID,
            };
            // Capped at 8 characters, unlike the unbounded grupoID in the balances method. A
            // 10-character value arrives as its first 8 characters.
            var grupoIDParam = new SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = 8,
                Value = grupoID == null ? DBNull.Value : grupoID,
            };
            var proveedorIDParam = new SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = proveedorID == null ? DBNull.Value : proveedorID,
            };
            var refproveeParam = new SqlParameter
            {
                ParameterName = "@refprovee",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = refprovee == null ? DBNull.Value : refprovee,
            };
            var listprecioIDParam = new SqlParameter
            {
                ParameterName = "@listprecioID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = listprecioID == null ? DBNull.Value : listprecioID,
            };
            // The placeholder @SaldosCero in the EXEC text uses the same spelling as this
            // ParameterName, which is how SqlClient links the value to its placeholder.
            var saldosCeroParam = new SqlParameter
            {
                ParameterName = "@SaldosCero",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = saldosCero != null ? saldosCero : DBNull.Value,
            };
            // valorinve is a free-form string, while valorizacionInventario below is an integer.
            // Both are passed through without checks.
            var valorinveParam = new SqlParameter
            {
                ParameterName = "@valorinve",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = valorinve == null ? DBNull.Value : valorinve,
            };
            // Every Bit flag from here to @versoloinactivos follows the same rule: true becomes 1,
            // false becomes 0, and null becomes NULL.
            var exsincantParam = new SqlParameter
            {
                ParameterName = "@exsincant",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = exsincant != null ? exsincant : DBNull.Value,
            };
            var verrefprovParam = new SqlParameter
            {
                ParameterName = "@verrefprov",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = verrefprov != null ? verrefprov : DBNull.Value,
            };
            var ocusaldoParam = new SqlParameter
            {
                ParameterName = "@ocusaldo",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = ocusaldo != null ? ocusaldo : DBNull.Value,
            };
            var ocucostoParam = new SqlParameter
            {
                ParameterName = "@ocucosto",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = ocucosto != null ? ocucosto : DBNull.Value,
            };
            var vermarcaParam = new SqlParameter
            {
                ParameterName = "@vermarca",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vermarca != null ? vermarca : DBNull.Value,
            };
            var solocantnegaParam = new SqlParameter
            {
                ParameterName = "@solocantnega",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = solocantnega != null ? solocantnega : DBNull.Value,
            };
            var solocostonegaParam = new SqlParameter
            {
                ParameterName = "@solocostonega",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = solocostonega != null ? solocostonega : DBNull.Value,
            };
            // incluirinactivos and versoloinactivos are sent independently. Nothing on the client
            // side stops both being true at once; the procedure decides how they combine.
            var incluirinactivosParam = new SqlParameter
            {
                ParameterName = "@incluirinactivos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = incluirinactivos != null ? incluirinactivos : DBNull.Value,
            };
            var vercodbarParam = new SqlParameter
            {
                ParameterName = "@vercodbar",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vercodbar != null ? vercodbar : DBNull.Value,
            };
            var sumimpoconParam = new SqlParameter
            {
                ParameterName = "@sumimpocon",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = sumimpocon != null ? sumimpocon : DBNull.Value,
            };
            var porcerentaParam = new SqlParameter
            {
                ParameterName = "@porcerenta",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = porcerenta != null ? porcerenta : DBNull.Value,
            };
            var costopromedioParam = new SqlParameter
            {
                ParameterName = "@costopromedio",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = costopromedio != null ? costopromedio : DBNull.Value,
            };
            var esposParam = new SqlParameter
            {
                ParameterName = "@espos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = espos != null ? espos : DBNull.Value,
            };
            var verpresentacionesParam = new SqlParameter
            {
                ParameterName = "@verpresentaciones",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = verpresentaciones != null ? verpresentaciones : DBNull.Value,
            };
            var versoloinactivosParam = new SqlParameter
            {
                ParameterName = "@versoloinactivos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = versoloinactivos != null ? versoloinactivos : DBNull.Value,
            };
            var areadatosIDParam = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = areadatosID == null ? DBNull.Value : areadatosID,
            };
            var empresaIDParam = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = empresaID == null ? DBNull.Value : empresaID,
            };
            // consolidado is another nullable Bit flag, placed between @empresaID and
            // @ValorizacionInventario in the positional order.
            var consolidadoParam = new SqlParameter
            {
                ParameterName = "@consolidado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = consolidado != null ? consolidado : DBNull.Value,
            };
            // Sent as a 32-bit Int. Precision and Scale apply to decimal types, so for this
            // parameter only the integer value and its null handling matter.
            var ValorizacionInventarioParam = new SqlParameter
            {
                ParameterName = "@ValorizacionInventario",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = valorizacionInventario != null ? valorizacionInventario : DBNull.Value,
                Precision = 10,
                Scale = 0,
            };
            // ubica is the last positional input, and @procResult does not appear in the argument
            // list after it. Any new input parameter must be added both here and at the matching
            // position in the EXEC text.
            var ubicaParam = new SqlParameter
            {
                ParameterName = "@ubica",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Size = -1,
                Value = ubica == null ? DBNull.Value : ubica,
            };

            // Output-only parameter with no Value set. It is filled by the "EXEC @procResult =
            // ..." assignment, which captures the procedure's RETURN status rather than a declared
            // output parameter.
            var procResultParam = new SqlParameter { ParameterName = "@procResult", SqlDbType = System.Data.SqlDbType.Int, Direction = System.Data.ParameterDirection.Output };

            // ToList runs the command and reads every row at once. Output and return values only
            // arrive after the data reader has been read to the end, which is why this must
            // complete before procResultParam is read. Adding LINQ operators before ToList would
            // make EF Core try to build SQL around the EXEC, and SQL Server rejects that.
            var result = this.Set<ERP.Entities.Results.SalinvX5V3_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spSalinvX5V3] @Perini, @Perfin, @PeriniV, @PerfinV, @campo1, @campo2, @ordenar, @bodegaID, @tarivaID, @lineaID, @articuloID, @marcaID, @grupoID, @proveedorID, @refprovee, @listprecioID, @SaldosCero, @valorinve, @exsincant, @verrefprov, @ocusaldo, @ocucosto, @vermarca, @solocantnega, @solocostonega, @incluirinactivos, @vercodbar, @sumimpocon, @porcerenta, @costopromedio, @espos, @verpresentaciones, @versoloinactivos, @areadatosID, @empresaID, @consolidado, @ValorizacionInventario, @ubica", periniParam, perfinParam, periniVParam, perfinVParam, campo1Param, campo2Param, ordenarParam, bodegaIDParam, tarivaIDParam, lineaIDParam, articuloIDParam, marcaIDParam, grupoIDParam, proveedorIDParam, refproveeParam, listprecioIDParam, saldosCeroParam, valorinveParam, exsincantParam, verrefprovParam, ocusaldoParam, ocucostoParam, vermarcaParam, solocantnegaParam, solocostonegaParam, incluirinactivosParam, vercodbarParam, sumimpoconParam, porcerentaParam, costopromedioParam, esposParam, verpresentacionesParam, versoloinactivosParam, areadatosIDParam, empresaIDParam, consolidadoParam, ValorizacionInventarioParam, ubicaParam, procResultParam).ToList();

            // A SQL Server procedure's return status is always an integer, 0 when RETURN has no
            // value, so after a successful execution the unboxing cast receives an int. This
            // assignment is also what satisfies the out contract on the success path.
            procResult = (int)procResultParam.Value;

            // The list is already fully loaded, so the caller can use it after the context's
            // connection has closed.
            return result;
        }

    }
}
