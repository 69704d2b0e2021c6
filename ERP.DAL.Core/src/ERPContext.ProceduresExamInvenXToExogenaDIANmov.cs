/*
 * Runs the spExamInvenX stored procedure through Entity Framework Core raw SQL and turns its rows
 * into ExamInvenX_Result objects. There is a blocking form that also reports the procedure's
 * return code and an asynchronous form that does not. Both forms turn each nullable argument into
 * a typed input SqlParameter, and they replace a missing value with DBNull.Value so the procedure
 * gets SQL NULL instead of a placeholder default. The parameters are bound by name to placeholders
 * in an EXEC text, and the order of that text decides which procedure argument each one fills.
 * GetExogenaDIANmov passes its arguments to the overload that takes an out return code, then drops
 * that code.
 */
using Microsoft.EntityFrameworkCore;
using ERP.Entities;
using ERP.Entities.Mobile.Results;
using ERP.Entities.Results;
using Microsoft.Data.SqlClient;
using System.Data;

namespace ERP.DAL.Core;

public partial class ERPContext : DbContext, IERPContext
{

    #region Otros

    /// <summary>
    /// Builds 23 input parameters and one output parameter, runs the procedure, reads every row
    /// into a list, and only then copies the procedure's return value into procResult. A nullable
    /// value argument becomes NULL when HasValue is false, and a string argument becomes NULL when
    /// it is null. An empty string is sent as an empty nvarchar, not as NULL, so the procedure can
    /// tell "" and null apart.
    /// </summary>
    public List<ExamInvenX_Result> GetExamInvenX(DateTime? perini, DateTime? perfin, string lineaID, string grupoID, string grupoterID, string articuloID, string proveedorID, string bodegaID, string marcaID, string tarivaID, bool? inactivos, string listprecioID, bool? espos, bool? porBodega, bool? impoconsimple, bool? porcerenta, bool? saldosCero, bool? precioPromedio, bool? costopromedio, int? presentacion, string tipodocID, string areadatosID, string empresaID, out int procResult)
    {
        // For a missing date, GetValueOrDefault yields DateTime.MinValue (0001-01-01). The check
        // below overwrites it, so a missing start date reaches the procedure as NULL and not as
        // the earliest possible date. With SqlDbType.Date only the calendar date is sent, so any
        // time of day on perini is dropped.
        var periniParam = new SqlParameter
        {
            ParameterName = "@Perini",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perini.GetValueOrDefault(),

        };
        // This must come after the initializer, because the initializer always stores a DateTime.
        // Without it, perini = null and perini = 0001-01-01 would reach the procedure as the same
        // value.
        if (!perini.HasValue)
        {
            periniParam.Value = System.DBNull.Value;
        }

        var perfinParam = new SqlParameter
        {
            ParameterName = "@Perfin",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perfin.GetValueOrDefault(),

        };
        // Same rule as the start date: a null end date goes out as NULL and not as 0001-01-01. If
        // it did go out as that date, the procedure would see a range that ends before almost any
        // start date.
        if (!perfin.HasValue)
        {
            perfinParam.Value = System.DBNull.Value;
        }

        // Size -1 declares nvarchar(max). The filter text is then not cut to a declared length,
        // and the parameter type stays the same whatever the string length.
        var lineaIDParam = new SqlParameter
        {
            ParameterName = "@lineaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = lineaID,
            Size = -1
        };
        // SqlClient does not send a SqlParameter whose Value is null as SQL NULL; it treats the
        // parameter as not supplied, so the null is replaced with DBNull.Value. Testing Value here
        // is the same as testing lineaID, since Value was just assigned from it.
        if (lineaIDParam.Value == null)
        {
            lineaIDParam.Value = System.DBNull.Value;
        }

        var grupoIDParam = new SqlParameter
        {
            ParameterName = "@grupoID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = grupoID,
            Size = -1
        };
        if (grupoIDParam.Value == null)
        {
            grupoIDParam.Value = System.DBNull.Value;
        }

        var grupoterIDParam = new SqlParameter
        {
            ParameterName = "@grupoterID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = grupoterID,
            Size = -1
        };
        if (grupoterIDParam.Value == null)
        {
            grupoterIDParam.Value = System.DBNull.Value;
        }

        var articuloIDParam = new SqlParameter
        {
            ParameterName = "@articuloID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = articuloID,
            Size = -1
        };
        if (articuloIDParam.Value == null)
        {
            articuloIDParam.Value = System.DBNull.Value;
        }

        var proveedorIDParam = new SqlParameter
        {
            ParameterName = "@proveedorID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = proveedorID,
            Size = -1
        };
        if (proveedorIDParam.Value == null)
        {
            proveedorIDParam.Value = System.DBNull.Value;
        }

        var bodegaIDParam = new SqlParameter
        {
            ParameterName = "@bodegaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = bodegaID,
            Size = -1
        };
        if (bodegaIDParam.Value == null)
        {
            bodegaIDParam.Value = System.DBNull.Value;
        }

        var marcaIDParam = new SqlParameter
        {
            ParameterName = "@marcaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = marcaID,
            Size = -1
        };
        if (marcaIDParam.Value == null)
        {
            marcaIDParam.Value = System.DBNull.Value;
        }

        var tarivaIDParam = new SqlParameter
        {
            ParameterName = "@tarivaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = tarivaID,
            Size = -1
        };
        if (tarivaIDParam.Value == null)
        {
            tarivaIDParam.Value = System.DBNull.Value;
        }

        // For bit flags, GetValueOrDefault gives false as the placeholder. Because of the HasValue
        // check, null, false and true reach the procedure as three different values: NULL, 0 and
        // 1.
        var inactivosParam = new SqlParameter
        {
            ParameterName = "@inactivos",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = inactivos.GetValueOrDefault(),

        };
        if (!inactivos.HasValue)
        {
            inactivosParam.Value = System.DBNull.Value;
        }

        // listprecioID sits between two bit flags in the argument order. Its place here and in the
        // EXEC text must match the procedure's declared order, since the call passes arguments by
        // position.
        var listprecioIDParam = new SqlParameter
        {
            ParameterName = "@listprecioID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = listprecioID,
            Size = -1
        };
        if (listprecioIDParam.Value == null)
        {
            listprecioIDParam.Value = System.DBNull.Value;
        }

        var esposParam = new SqlParameter
        {
            ParameterName = "@espos",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = espos.GetValueOrDefault(),

        };
        if (!espos.HasValue)
        {
            esposParam.Value = System.DBNull.Value;
        }

        var porBodegaParam = new SqlParameter
        {
            ParameterName = "@porBodega",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = porBodega.GetValueOrDefault(),

        };
        if (!porBodega.HasValue)
        {
            porBodegaParam.Value = System.DBNull.Value;
        }

        var impoconsimpleParam = new SqlParameter
        {
            ParameterName = "@impoconsimple",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = impoconsimple.GetValueOrDefault(),

        };
        if (!impoconsimple.HasValue)
        {
            impoconsimpleParam.Value = System.DBNull.Value;
        }

        var porcerentaParam = new SqlParameter
        {
            ParameterName = "@porcerenta",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = porcerenta.GetValueOrDefault(),

        };
        if (!porcerenta.HasValue)
        {
            porcerentaParam.Value = System.DBNull.Value;
        }

        // The parameter name is written @SaldosCero, exactly as its placeholder appears in the
        // EXEC text. Each ParameterName here must match a placeholder spelled the same way for
        // binding to find it.
        var saldosCeroParam = new SqlParameter
        {
            ParameterName = "@SaldosCero",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = saldosCero.GetValueOrDefault(),

        };
        if (!saldosCero.HasValue)
        {
            saldosCeroParam.Value = System.DBNull.Value;
        }

        var precioPromedioParam = new SqlParameter
        {
            ParameterName = "@PrecioPromedio",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = precioPromedio.GetValueOrDefault(),

        };
        if (!precioPromedio.HasValue)
        {
            precioPromedioParam.Value = System.DBNull.Value;
        }

        var costopromedioParam = new SqlParameter
        {
            ParameterName = "@costopromedio",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = costopromedio.GetValueOrDefault(),

        };
        if (!costopromedio.HasValue)
        {
            costopromedioParam.Value = System.DBNull.Value;
        }

        // presentacion is the only integer argument. A missing value would otherwise be sent as 0,
        // because GetValueOrDefault gives 0 for int?. For example, presentacion = null gives 0
        // first and is then replaced below with NULL, so the procedure can still tell "not given"
        // from an explicit 0.
        var presentacionParam = new SqlParameter
        {
            ParameterName = "@presentacion",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Input,
            Value = presentacion.GetValueOrDefault(),
            Precision = 10,
            Scale = 0
        };
        if (!presentacion.HasValue)
        {
            presentacionParam.Value = System.DBNull.Value;
        }

        var tipodocIDParam = new SqlParameter
        {
            ParameterName = "@tipodocID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = tipodocID,
            Size = -1
        };
        if (tipodocIDParam.Value == null)
        {
            tipodocIDParam.Value = System.DBNull.Value;
        }

        var areadatosIDParam = new SqlParameter
        {
            ParameterName = "@areadatosID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = areadatosID,
            Size = -1
        };
        if (areadatosIDParam.Value == null)
        {
            areadatosIDParam.Value = System.DBNull.Value;
        }

        // empresaID is the last of the 23 inputs and fills the final positional slot of the
        // procedure call.
        var empresaIDParam = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID,
            Size = -1
        };
        if (empresaIDParam.Value == null)
        {
            empresaIDParam.Value = System.DBNull.Value;
        }

        // The output parameter receives the procedure's RETURN value through the "EXEC @procResult
        // =" form. It is not one of the positional arguments, so the procedure itself still gets
        // exactly 23 arguments.
        var procResultParam = new SqlParameter("@procResult", SqlDbType.Int) { Direction = ParameterDirection.Output };
        // The placeholders are positional procedure arguments. Their order in this text, not the
        // order of the SqlParameter objects after it, decides which argument gets which value. To
        // add a filter, insert its placeholder at the matching position and also pass its
        // parameter. Set<ExamInvenX_Result> needs that type to be part of the context's model.
        // AsEnumerable stops later operators from being composed into SQL around the EXEC, and
        // ToList reads every row.
        var result = this.Set<ExamInvenX_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spExamInvenX] @Perini, @Perfin, @lineaID, @grupoID, @grupoterID, @articuloID, @proveedorID, @bodegaID, @marcaID, @tarivaID, @inactivos, @listprecioID, @espos, @porBodega, @impoconsimple, @porcerenta, @SaldosCero, @PrecioPromedio, @costopromedio, @presentacion, @tipodocID, @areadatosID, @empresaID", periniParam, perfinParam, lineaIDParam, grupoIDParam, grupoterIDParam, articuloIDParam, proveedorIDParam, bodegaIDParam, marcaIDParam, tarivaIDParam, inactivosParam, listprecioIDParam, esposParam, porBodegaParam, impoconsimpleParam, porcerentaParam, saldosCeroParam, precioPromedioParam, costopromedioParam, presentacionParam, tipodocIDParam, areadatosIDParam, empresaIDParam, procResultParam).AsEnumerable().ToList();
        // SQL Server sends output and return values after the result rows. procResultParam.Value
        // is therefore only filled once ToList has used up the whole result, which is why this
        // line must stay after the query and not before it.
        procResult = (int)procResultParam.Value;
        // When no rows match, the caller gets an empty list, never null, and procResult still
        // holds the return code.
        return result;

    }

    public async Task<List<ExamInvenX_Result>> GetExamInvenXAsync(DateTime? perini, DateTime? perfin, string lineaID, string grupoID, string grupoterID, string articuloID, string proveedorID, string bodegaID, string marcaID, string tarivaID, bool? inactivos, string listprecioID, bool? espos, bool? porBodega, bool? impoconsimple, bool? porcerenta, bool? saldosCero, bool? precioPromedio, bool? costopromedio, int? presentacion, string tipodocID, string areadatosID, string empresaID)
    {
        // Same date handling as the blocking form: a missing perini is first 0001-01-01 and then
        // replaced with NULL below, and only the date part is sent.
        var periniParam = new SqlParameter
        {
            ParameterName = "@Perini",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perini.GetValueOrDefault(),

        };
        if (!perini.HasValue)
        {
            periniParam.Value = System.DBNull.Value;
        }

        var perfinParam = new SqlParameter
        {
            ParameterName = "@Perfin",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perfin.GetValueOrDefault(),

        };
        if (!perfin.HasValue)
        {
            perfinParam.Value = System.DBNull.Value;
        }

        // Each string filter is nvarchar(max). Only a null filter becomes NULL, so an empty string
        // still goes to the procedure as an empty value.
        var lineaIDParam = new SqlParameter
        {
            ParameterName = "@lineaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = lineaID,
            Size = -1
        };
        if (lineaIDParam.Value == null)
        {
            lineaIDParam.Value = System.DBNull.Value;
        }

        var grupoIDParam = new SqlParameter
        {
            ParameterName = "@grupoID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = grupoID,
            Size = -1
        };
        if (grupoIDParam.Value == null)
        {
            grupoIDParam.Value = System.DBNull.Value;
        }

        var grupoterIDParam = new SqlParameter
        {
            ParameterName = "@grupoterID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = grupoterID,
            Size = -1
        };
        if (grupoterIDParam.Value == null)
        {
            grupoterIDParam.Value = System.DBNull.Value;
        }

        var articuloIDParam = new SqlParameter
        {
            ParameterName = "@articuloID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = articuloID,
            Size = -1
        };
        if (articuloIDParam.Value == null)
        {
            articuloIDParam.Value = System.DBNull.Value;
        }

        var proveedorIDParam = new SqlParameter
        {
            ParameterName = "@proveedorID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = proveedorID,
            Size = -1
        };
        if (proveedorIDParam.Value == null)
        {
            proveedorIDParam.Value = System.DBNull.Value;
        }

        var bodegaIDParam = new SqlParameter
        {
            ParameterName = "@bodegaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = bodegaID,
            Size = -1
        };
        if (bodegaIDParam.Value == null)
        {
            bodegaIDParam.Value = System.DBNull.Value;
        }

        var marcaIDParam = new SqlParameter
        {
            ParameterName = "@marcaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = marcaID,
            Size = -1
        };
        if (marcaIDParam.Value == null)
        {
            marcaIDParam.Value = System.DBNull.Value;
        }

        var tarivaIDParam = new SqlParameter
        {
            ParameterName = "@tarivaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = tarivaID,
            Size = -1
        };
        if (tarivaIDParam.Value == null)
        {
            tarivaIDParam.Value = System.DBNull.Value;
        }

        // The bit flags from here to costopromedio follow the three-state rule. null, false and
        // true map to NULL, 0 and 1.
        var inactivosParam = new SqlParameter
        {
            ParameterName = "@inactivos",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = inactivos.GetValueOrDefault(),

        };
        if (!inactivos.HasValue)
        {
            inactivosParam.Value = System.DBNull.Value;
        }

        var listprecioIDParam = new SqlParameter
        {
            ParameterName = "@listprecioID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = listprecioID,
            Size = -1
        };
        if (listprecioIDParam.Value == null)
        {
            listprecioIDParam.Value = System.DBNull.Value;
        }

        var esposParam = new SqlParameter
        {
            ParameterName = "@espos",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = espos.GetValueOrDefault(),

        };
        if (!espos.HasValue)
        {
            esposParam.Value = System.DBNull.Value;
        }

        var porBodegaParam = new SqlParameter
        {
            ParameterName = "@porBodega",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = porBodega.GetValueOrDefault(),

        };
        if (!porBodega.HasValue)
        {
            porBodegaParam.Value = System.DBNull.Value;
        }

        var impoconsimpleParam = new SqlParameter
        {
            ParameterName = "@impoconsimple",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = impoconsimple.GetValueOrDefault(),

        };
        if (!impoconsimple.HasValue)
        {
            impoconsimpleParam.Value = System.DBNull.Value;
        }

        var porcerentaParam = new SqlParameter
        {
            ParameterName = "@porcerenta",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = porcerenta.GetValueOrDefault(),

        };
        if (!porcerenta.HasValue)
        {
            porcerentaParam.Value = System.DBNull.Value;
        }

        var saldosCeroParam = new SqlParameter
        {
            ParameterName = "@SaldosCero",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = saldosCero.GetValueOrDefault(),

        };
        if (!saldosCero.HasValue)
        {
            saldosCeroParam.Value = System.DBNull.Value;
        }

        var precioPromedioParam = new SqlParameter
        {
            ParameterName = "@PrecioPromedio",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = precioPromedio.GetValueOrDefault(),

        };
        if (!precioPromedio.HasValue)
        {
            precioPromedioParam.Value = System.DBNull.Value;
        }

        var costopromedioParam = new SqlParameter
        {
            ParameterName = "@costopromedio",
            SqlDbType = System.Data.SqlDbType.Bit,
            Direction = System.Data.ParameterDirection.Input,
            Value = costopromedio.GetValueOrDefault(),

        };
        if (!costopromedio.HasValue)
        {
            costopromedioParam.Value = System.DBNull.Value;
        }

        // A missing presentacion is sent as NULL and not as the 0 that GetValueOrDefault produced,
        // the same as in the blocking form.
        var presentacionParam = new SqlParameter
        {
            ParameterName = "@presentacion",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Input,
            Value = presentacion.GetValueOrDefault(),
            Precision = 10,
            Scale = 0
        };
        if (!presentacion.HasValue)
        {
            presentacionParam.Value = System.DBNull.Value;
        }

        var tipodocIDParam = new SqlParameter
        {
            ParameterName = "@tipodocID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = tipodocID,
            Size = -1
        };
        if (tipodocIDParam.Value == null)
        {
            tipodocIDParam.Value = System.DBNull.Value;
        }

        var areadatosIDParam = new SqlParameter
        {
            ParameterName = "@areadatosID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = areadatosID,
            Size = -1
        };
        if (areadatosIDParam.Value == null)
        {
            areadatosIDParam.Value = System.DBNull.Value;
        }

        // The last positional input. The parameter list passed to FromSqlRaw below ends with it
        // and contains no output parameter.
        var empresaIDParam = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID,
            Size = -1
        };
        if (empresaIDParam.Value == null)
        {
            empresaIDParam.Value = System.DBNull.Value;
        }

        // The EXEC text leaves out "@procResult =", so no return value is bound at all. The
        // placeholder order is the same as in the blocking form and must be kept in line with it
        // when the procedure's arguments change. The context cannot run another query until this
        // task finishes, because a DbContext does not support parallel operations. An empty result
        // gives an empty list.
        return await this.Set<ExamInvenX_Result>().FromSqlRaw("EXEC [dbo].[spExamInvenX] @Perini, @Perfin, @lineaID, @grupoID, @grupoterID, @articuloID, @proveedorID, @bodegaID, @marcaID, @tarivaID, @inactivos, @listprecioID, @espos, @porBodega, @impoconsimple, @porcerenta, @SaldosCero, @PrecioPromedio, @costopromedio, @presentacion, @tipodocID, @areadatosID, @empresaID", periniParam, perfinParam, lineaIDParam, grupoIDParam, grupoterIDParam, articuloIDParam, proveedorIDParam, bodegaIDParam, marcaIDParam, tarivaIDParam, inactivosParam, listprecioIDParam, esposParam, porBodegaParam, impoconsimpleParam, porcerentaParam, saldosCeroParam, precioPromedioParam, costopromedioParam, presentacionParam, tipodocIDParam, areadatosIDParam, empresaIDParam).ToListAsync();

    }

    /// <summary>
    /// A convenience overload that takes the same 16 arguments. It passes them in the same order to
    /// the overload with an out return code and returns only the rows, so the return code is lost.
    /// </summary>
    public List<ExogenaDIANmov_Result> GetExogenaDIANmov(DateTime? perini, DateTime? perfin, string tipodocs, string documentos, string cuentas, bool? noDian, string nitDIAN, bool? excluirTipoDocs, bool? excluirDocumentos, decimal? cuantiasMenores, string formato, string terceroID, bool? resumenCuentas, string areadatosID, string empresaID, bool? verTipoYClasedoc)
    {
        // This local is assigned by the callee through out and is never read afterward. It exists
        // only because the called overload requires an out argument.
        int procResult;
        return GetExogenaDIANmov(perini, perfin, tipodocs, documentos, cuentas, noDian, nitDIAN, excluirTipoDocs, excluirDocumentos, cuantiasMenores, formato, terceroID, resumenCuentas, areadatosID, empresaID, verTipoYClasedoc, out procResult);

    }

    #endregion //Otros
}
