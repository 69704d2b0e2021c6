/*
 * Wraps two SQL Server stored procedures, sp_PedProv and sp_PreciosArticulo, as methods of the EF
 * Core context so callers get typed result lists. Each method turns every argument into a
 * SqlParameter and maps a missing value (a null string or an empty nullable) to DBNull.Value. It
 * then runs the procedure through FromSqlRaw and materializes the rows at once. The synchronous
 * methods also capture the procedure's integer return status through an output parameter and hand
 * it back as procResult after the rows are read; GetPedProvAsync does not request that status. The
 * shorter GetPreciosArticulo overload delegates to the full one and drops the status, and every
 * call builds its own parameter objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ERP.Entities;
using ERP.Entities.Results;

using Microsoft.EntityFrameworkCore;


namespace ERP.DAL.Core
{
    /// <summary>
    /// Data context
    /// </summary>
    public partial class ERPContext : DbContext, IERPContext
    {
        #region Procedures

        /// <summary>
        /// Runs sp_PedProv with fifteen input values and returns its rows as PedProv_Result
        /// objects, with the procedure's return status in procResult. The work follows a fixed
        /// order: build the parameters, execute and fully enumerate the query, then read the output
        /// parameter. A null argument reaches the procedure as SQL NULL, so what an omitted filter
        /// or date means is left to the procedure's own handling of NULL.
        /// </summary>
        public List<PedProv_Result> GetPedProv(DateTime? perini, DateTime? perfin, string proveedorID, string bodegaID, string bodegarotacionID, int? clasePed, int? diasMuestra, int? diasPedido, bool? restarSaldo, int? diasMinimos, int? diasMaximos, string articuloIds, DateTime? periodoSaldoArt, string areadatosID, string empresaID, out int procResult)
        {
            // Nullable arguments are first set with GetValueOrDefault and then overwritten below
            // when empty. Without that second step an absent perini would go out as
            // DateTime.MinValue (0001-01-01) rather than NULL; the same holds for 0 on the int
            // parameters and false on the bit ones. SqlDbType.Date sends only the date part, so
            // any time of day in perini is dropped.
            var perini_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            // Replacing the value with DBNull.Value is what makes the call send NULL; the same
            // pattern repeats for each nullable value-type argument in these methods.
            if (!perini.HasValue)
            {
                perini_parameter.Value = DBNull.Value;
            }

            var perfin_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                perfin_parameter.Value = DBNull.Value;
            }

            // String arguments are passed straight in; Size = -1 declares the parameter as
            // nvarchar(max), so a string of any length is sent whole without truncation.
            var proveedorID_paramemter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = proveedorID,
                Size = -1,
            };
            // ADO.NET does not send a C# null Value as SQL NULL: the parameter counts as not
            // supplied, and the call fails if the procedure gives it no default. Null strings are
            // therefore swapped for DBNull.Value here. An empty string is not null and is passed
            // as an empty nvarchar.
            if (proveedorID_paramemter.Value == null)
            {
                proveedorID_paramemter.Value = DBNull.Value;
            }

            var bodegaID_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID,
                Size = -1,
            };
            if (bodegaID_parameter.Value == null)
            {
                bodegaID_parameter.Value = DBNull.Value;
            }

            var bodegarotacionID_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@bodegarotacionID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegarotacionID,
                Size = -1,
            };
            if (bodegarotacionID_parameter.Value == null)
            {
                bodegarotacionID_parameter.Value = DBNull.Value;
            }

            // clasePed and the day counts (diasMuestra, diasPedido, diasMinimos, diasMaximos) are
            // sent as plain int with no range check. Negative values, or diasMinimos greater than
            // diasMaximos, reach the procedure unchanged.
            var clasePed_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ClasePed",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = clasePed.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!clasePed.HasValue)
            {
                clasePed_parameter.Value = DBNull.Value;
            }

            var diasMuestra_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@DiasMuestra",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diasMuestra.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!diasMuestra.HasValue)
            {
                diasMuestra_parameter.Value = DBNull.Value;
            }

            var diasPedido_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@DiasPedido",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diasPedido.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!diasPedido.HasValue)
            {
                diasPedido_parameter.Value = DBNull.Value;
            }

            // restarSaldo maps to a bit, giving the procedure three distinct states: true sends 1,
            // false sends 0 and null sends NULL.
            var restarSaldo_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@RestarSaldo",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = restarSaldo.GetValueOrDefault(),
            };
            if (!restarSaldo.HasValue)
            {
                restarSaldo_parameter.Value = DBNull.Value;
            }

            var diasMinimos_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@DiasMinimos",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diasMinimos.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!diasMinimos.HasValue)
            {
                diasMinimos_parameter.Value = DBNull.Value;
            }

            var diasMaximos_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@DiasMaximos",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diasMaximos.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!diasMaximos.HasValue)
            {
                diasMaximos_parameter.Value = DBNull.Value;
            }

            // articuloIds travels as one nvarchar(max) string rather than a table-valued
            // parameter, so any list of ids must already be encoded in the text by the caller.
            var articuloIds_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@articuloIds",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloIds,
                Size = -1,
            };
            if (articuloIds_parameter.Value == null)
            {
                articuloIds_parameter.Value = DBNull.Value;
            }

            // periodoSaldoArt is a separate date from perini and perfin; it can be NULL while the
            // range is set, and the reverse.
            var periodoSaldoArt_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@PeriodoSaldoArt",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = periodoSaldoArt.GetValueOrDefault(),
            };
            if (!periodoSaldoArt.HasValue)
            {
                periodoSaldoArt_parameter.Value = DBNull.Value;
            }

            var areadatosID_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            };
            if (areadatosID_parameter.Value == null)
            {
                areadatosID_parameter.Value = DBNull.Value;
            }

            var empresaID_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (empresaID_parameter.Value == null)
            {
                empresaID_parameter.Value = DBNull.Value;
            }

            // This output parameter has no initial value. It receives the integer stored by the
            // "@procResult =" assignment in the EXEC text, which is the procedure's return status
            // (0 when the procedure ends without an explicit RETURN value).
            var procResult_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };

            // The placeholders after the procedure name are positional, so they bind to
            // sp_PedProv's parameters by order, not by name. Reordering this list, or the
            // procedure's declared parameters, silently shifts values into the wrong slots. The
            // SqlParameter objects are matched to the @ placeholders by ParameterName, so their
            // order in the argument list does not matter. Because the SQL is an EXEC, no further
            // LINQ operators can be composed before ToList, since EF Core would try to wrap it in
            // a subquery. Rows map to PedProv_Result by column name.
            var result = this.Set<PedProv_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_PedProv] @Perini, @Perfin, @proveedorID, @bodegaID, @bodegarotacionID, @ClasePed, @DiasMuestra, @DiasPedido, @RestarSaldo, @DiasMinimos, @DiasMaximos, @articuloIds, @PeriodoSaldoArt, @areadatosID, @empresaID", perini_parameter, perfin_parameter, proveedorID_paramemter, bodegaID_parameter, bodegarotacionID_parameter, clasePed_parameter, diasMuestra_parameter, diasPedido_parameter, restarSaldo_parameter, diasMinimos_parameter, diasMaximos_parameter, articuloIds_parameter, periodoSaldoArt_parameter, areadatosID_parameter, empresaID_parameter, procResult_parameter).ToList();
            // This read comes only after ToList because SQL Server sends output values after the
            // result set. ADO.NET fills them once the data reader has been consumed and closed, so
            // reading earlier would yield null. The cast relies on the EXEC assignment always
            // providing an int.
            procResult = (int)procResult_parameter.Value;

            // An empty list means the procedure produced no rows; procResult is still set in that
            // case.
            return result;
        }
        public async Task<List<global::ERP.Entities.Results.PedProv_Result>> GetPedProvAsync(DateTime? perini, DateTime? perfin, string proveedorID, string bodegaID, string bodegarotacionID, int? clasePed, int? diasMuestra, int? diasPedido, bool? restarSaldo, int? diasMinimos, int? diasMaximos, string articuloIds, DateTime? periodoSaldoArt, string areadatosID, string empresaID)
        {
            // The parameters are built separately from those in GetPedProv, so a change to a name,
            // type or size in one method must be repeated in the other for both calls to send the
            // same values.
            var perini_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                perini_parameter.Value = DBNull.Value;
            }

            var perfin_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                perfin_parameter.Value = DBNull.Value;
            }

            var proveedorID_paramemter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = proveedorID,
                Size = -1,
            };
            if (proveedorID_paramemter.Value == null)
            {
                proveedorID_paramemter.Value = DBNull.Value;
            }

            var bodegaID_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID,
                Size = -1,
            };
            if (bodegaID_parameter.Value == null)
            {
                bodegaID_parameter.Value = DBNull.Value;
            }

            var bodegarotacionID_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@bodegarotacionID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegarotacionID,
                Size = -1,
            };
            if (bodegarotacionID_parameter.Value == null)
            {
                bodegarotacionID_parameter.Value = DBNull.Value;
            }

            var clasePed_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@ClasePed",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = clasePed.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!clasePed.HasValue)
            {
                clasePed_parameter.Value = DBNull.Value;
            }

            var diasMuestra_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@DiasMuestra",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diasMuestra.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!diasMuestra.HasValue)
            {
                diasMuestra_parameter.Value = DBNull.Value;
            }

            var diasPedido_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@DiasPedido",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diasPedido.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!diasPedido.HasValue)
            {
                diasPedido_parameter.Value = DBNull.Value;
            }

            var restarSaldo_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@RestarSaldo",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = restarSaldo.GetValueOrDefault(),
            };
            if (!restarSaldo.HasValue)
            {
                restarSaldo_parameter.Value = DBNull.Value;
            }

            var diasMinimos_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@DiasMinimos",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diasMinimos.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!diasMinimos.HasValue)
            {
                diasMinimos_parameter.Value = DBNull.Value;
            }

            var diasMaximos_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@DiasMaximos",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diasMaximos.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!diasMaximos.HasValue)
            {
                diasMaximos_parameter.Value = DBNull.Value;
            }

            var articuloIds_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@articuloIds",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = articuloIds,
                Size = -1,
            };
            if (articuloIds_parameter.Value == null)
            {
                articuloIds_parameter.Value = DBNull.Value;
            }

            var periodoSaldoArt_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@PeriodoSaldoArt",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = periodoSaldoArt.GetValueOrDefault(),
            };
            if (!periodoSaldoArt.HasValue)
            {
                periodoSaldoArt_parameter.Value = DBNull.Value;
            }

            var areadatosID_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            };
            if (areadatosID_parameter.Value == null)
            {
                areadatosID_parameter.Value = DBNull.Value;
            }

            var empresaID_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (empresaID_parameter.Value == null)
            {
                empresaID_parameter.Value = DBNull.Value;
            }

            // ToListAsync enumerates the whole result set asynchronously. The positional-order
            // rule described for GetPedProv applies to this EXEC text as well. No cancellation
            // token is passed, so the query runs until it completes or fails.
            var result = await this.Set<PedProv_Result>().FromSqlRaw("EXEC [dbo].[sp_PedProv] @Perini, @Perfin, @proveedorID, @bodegaID, @bodegarotacionID, @ClasePed, @DiasMuestra, @DiasPedido, @RestarSaldo, @DiasMinimos, @DiasMaximos, @articuloIds, @PeriodoSaldoArt, @areadatosID, @empresaID", perini_parameter, perfin_parameter, proveedorID_paramemter, bodegaID_parameter, bodegarotacionID_parameter, clasePed_parameter, diasMuestra_parameter, diasPedido_parameter, restarSaldo_parameter, diasMinimos_parameter, diasMaximos_parameter, articuloIds_parameter, periodoSaldoArt_parameter, areadatosID_parameter, empresaID_parameter).ToListAsync();
            return result;
        }
        /// <summary>
        /// Convenience overload for callers that do not need the return status; it forwards all
        /// fourteen arguments unchanged.
        /// </summary>
        public List<PreciosArticulo_Result> GetPreciosArticulo(DateTime? periodo, int? tipoCosto, string bodegaID, bool? esListprecioGeneral, string listprecioID, bool? esPrePos, string lineaID, string tarivaID, string grupoID, string marcaID, string proveedorID, string compras, string areadatosID, string empresaID)
        {
            // The discard "out _" lets the full overload still read the output parameter, whose
            // value is then dropped.
            return GetPreciosArticulo(periodo, tipoCosto, bodegaID, esListprecioGeneral, listprecioID, esPrePos, lineaID, tarivaID, grupoID, marcaID, proveedorID, compras, areadatosID, empresaID, out _);
        }
        /// <summary>
        /// Runs sp_PreciosArticulo with fourteen input values and returns PreciosArticulo_Result
        /// rows plus the return status. It follows the same order as GetPedProv: build, execute,
        /// then read the output. Unlike that method, several string parameters here carry fixed
        /// sizes instead of nvarchar(max).
        /// </summary>
        public List<PreciosArticulo_Result> GetPreciosArticulo(DateTime? periodo, int? tipoCosto, string bodegaID, bool? esListprecioGeneral, string listprecioID, bool? esPrePos, string lineaID, string tarivaID, string grupoID, string marcaID, string proveedorID, string compras, string areadatosID, string empresaID, out int procResult)
        {
            // periodo is sent as a date only, and an empty value becomes NULL, as with the other
            // nullable arguments.
            var periodo_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Periodo",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = periodo.GetValueOrDefault(),
            };
            if (!periodo.HasValue)
            {
                periodo_parameter.Value = DBNull.Value;
            }

            // tipoCosto is passed through unchecked as an int; which codes it accepts is up to the
            // procedure.
            var tipoCosto_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@TipoCosto",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipoCosto.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if (!tipoCosto.HasValue)
            {
                tipoCosto_parameter.Value = DBNull.Value;
            }

            // Size = 3 limits what is sent, because SqlParameter transmits at most Size characters
            // for a variable-length type. A longer bodegaID is therefore cut, so "B0012" goes out
            // as "B00". This differs from GetPedProv, where bodegaID has Size = -1.
            var bodegaID_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = bodegaID,
                Size = 3,
            };
            if (bodegaID_parameter.Value == null)
            {
                bodegaID_parameter.Value = DBNull.Value;
            }

            // esListprecioGeneral, like esPrePos below, is a three-state bit: true, false or NULL.
            var esListprecioGeneral_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@esListprecioGeneral",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = esListprecioGeneral.GetValueOrDefault(),
            };
            if (!esListprecioGeneral.HasValue)
            {
                esListprecioGeneral_parameter.Value = DBNull.Value;
            }

            var listprecioID_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@listprecioID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = listprecioID,
                Size = -1,
            };
            if (listprecioID_parameter.Value == null)
            {
                listprecioID_parameter.Value = DBNull.Value;
            }

            var esPrePos_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@EsPrePos",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = esPrePos.GetValueOrDefault(),
            };
            if (!esPrePos.HasValue)
            {
                esPrePos_parameter.Value = DBNull.Value;
            }

            // lineaID is limited to 7 characters, tarivaID to 3, grupoID and marcaID to 8 and
            // proveedorID to 12. Extra characters are dropped before the call, so widening a
            // column in the procedure also means changing the matching Size here.
            var lineaID_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@lineaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = lineaID,
                Size = 7,
            };
            if (lineaID_parameter.Value == null)
            {
                lineaID_parameter.Value = DBNull.Value;
            }

            var tarivaID_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@tarivaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tarivaID,
                Size = 3,
            };
            if (tarivaID_parameter.Value == null)
            {
                tarivaID_parameter.Value = DBNull.Value;
            }

            var grupoID_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = grupoID,
                Size = 8,
            };
            if (grupoID_parameter.Value == null)
            {
                grupoID_parameter.Value = DBNull.Value;
            }

            var marcaID_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = marcaID,
                Size = 8,
            };
            if (marcaID_parameter.Value == null)
            {
                marcaID_parameter.Value = DBNull.Value;
            }

            // proveedorID is capped at 12 characters here, whereas the same argument in GetPedProv
            // is nvarchar(max). A caller value longer than 12 characters therefore reaches the two
            // procedures differently.
            var proveedorID_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = proveedorID,
                Size = 12,
            };
            if (proveedorID_parameter.Value == null)
            {
                proveedorID_parameter.Value = DBNull.Value;
            }

            // compras, areadatosID and empresaID keep Size = -1 and are sent whole.
            var compras_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@Compras",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = compras,
                Size = -1,
            };
            if (compras_parameter.Value == null)
            {
                compras_parameter.Value = DBNull.Value;
            }

            var areadatosID_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = -1,
            };
            if (areadatosID_parameter.Value == null)
            {
                areadatosID_parameter.Value = DBNull.Value;
            }

            var empresaID_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (empresaID_parameter.Value == null)
            {
                empresaID_parameter.Value = DBNull.Value;
            }

            // Plays the same role as in GetPedProv: it captures sp_PreciosArticulo's return status
            // through the "@procResult =" in the EXEC text.
            var procResult_parameter = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };

            // The fourteen placeholders after the procedure name bind by position to
            // sp_PreciosArticulo's parameters, so their order must match the procedure's
            // declaration. The query runs immediately through ToList and cannot be composed with
            // further LINQ operators.
            var result = this.Set<PreciosArticulo_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_PreciosArticulo] @Periodo, @TipoCosto, @bodegaID, @esListprecioGeneral, @listprecioID, @EsPrePos, @lineaID, @tarivaID, @grupoID, @marcaID, @proveedorID, @Compras, @areadatosID, @empresaID", periodo_parameter, tipoCosto_parameter, bodegaID_parameter, esListprecioGeneral_parameter, listprecioID_parameter, esPrePos_parameter, lineaID_parameter, tarivaID_parameter, grupoID_parameter, marcaID_parameter, proveedorID_parameter, compras_parameter, areadatosID_parameter, empresaID_parameter, procResult_parameter).ToList();
            // The value is valid only after ToList has drained and closed the reader, which is why
            // this read follows the query.
            procResult = (int)procResult_parameter.Value;

            // Even an empty list comes back with a return status set in procResult.
            return result;
        }

        #endregion Procedures
    }
}
