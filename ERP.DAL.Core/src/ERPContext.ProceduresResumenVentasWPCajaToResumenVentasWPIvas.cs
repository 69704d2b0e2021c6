/*
 * Runs SQL Server stored procedures through Entity Framework Core and returns their rows as lists
 * of result types that the context's model maps. Every method builds the same seven input
 * parameters, two dates and five strings, turns C# nulls into SQL NULL, and passes them by
 * position in an EXEC statement through FromSqlRaw. The Contab, Dto and Ivas procedures each have
 * three methods: a short synchronous overload, a synchronous overload that also reports the
 * procedure's integer return status through an out argument, and an asynchronous variant that does
 * not capture that status. The Caja procedure has only the asynchronous form here. Calls share no
 * state beyond the context itself.
 */
using System;
using ERP.Entities;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;
using System.Data;

using ERP.Entities.Results;

using System.Collections.Generic;
using System.Linq;

namespace ERP.DAL.Core
{
  public partial class ERPContext : DbContext, IERPContext
  {

    #region Procedimientos almacenados para devolver tipos complejos



    /// <summary>
    /// Asynchronously runs spResumenVentasWPCaja with the seven filter values and returns every row
    /// it produces, or an empty list when it produces none. It requests no return status, so there
    /// is no output parameter and the EXEC text has no assignment.
    /// </summary>
    public async Task<List<ResumenVentasWPCaja_Result>> GetResumenVentasWPCajaAsync(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID)
    {
      // SqlDbType.Date sends only the calendar day, so a perini holding 18:30 reaches the
      // procedure as that day with no time. The cast to object is needed because ?? must join
      // DateTime? and DBNull, which share no type. The procedure gets SQL NULL only through
      // DBNull.Value, because a plain null Value is not sent as NULL.
      var PeriniParameter = new SqlParameter
      {
         ParameterName = "@Perini",
         SqlDbType = System.Data.SqlDbType.Date,
         Direction = System.Data.ParameterDirection.Input,
         Value = perini ?? (object)DBNull.Value
      };
      // Same Date handling as the start bound, so the time part of perfin is dropped too.
      var PerfinParameter = new SqlParameter
      {
         ParameterName = "@Perfin",
         SqlDbType = System.Data.SqlDbType.Date,
         Direction = System.Data.ParameterDirection.Input,
         Value = perfin ?? (object)DBNull.Value
      };
      // Size -1 declares nvarchar(max), so a string of any length is passed whole and not cut to a
      // fixed size.
      var terceroIDParameter = new SqlParameter
      {
         ParameterName = "@terceroID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = terceroID ?? (object)DBNull.Value
      };
      var tipodocsParameter = new SqlParameter
      {
         ParameterName = "@tipodocs",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = tipodocs ?? (object)DBNull.Value
      };
      var vendedoresParameter = new SqlParameter
      {
         ParameterName = "@vendedores",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = vendedores ?? (object)DBNull.Value
      };
      var areadatosIDParameter = new SqlParameter
      {
         ParameterName = "@areadatosID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = areadatosID ?? (object)DBNull.Value
      };
      // Every filter is optional on the C# side. Any of the seven can be null and reaches the
      // procedure as NULL, and how NULL is read is left to the procedure.
      var empresaIDParameter = new SqlParameter
      {
         ParameterName = "@empresaID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = empresaID ?? (object)DBNull.Value
      };

      // Set<T>() works only if ResumenVentasWPCaja_Result is part of the model, and result columns
      // are matched to its mapped properties. The @names bind to the SqlParameter objects by name,
      // but the procedure takes the values in the order they appear here, so this list must follow
      // the procedure's own parameter order. EF Core cannot compose LINQ over an EXEC, so the
      // query is materialized at once with no further operators.
      var result = await base.Set<ResumenVentasWPCaja_Result>()
        .FromSqlRaw("EXEC [dbo].[spResumenVentasWPCaja] @Perini, @Perfin, @terceroID, @tipodocs, @vendedores, @areadatosID, @empresaID", PeriniParameter, PerfinParameter, terceroIDParameter, tipodocsParameter, vendedoresParameter, areadatosIDParameter, empresaIDParameter)
        .ToListAsync();

      return result;
    }


    /// <summary>
    /// For callers that don't need the return status. It delegates to the out overload and discards
    /// procResult, so it runs the identical command, output parameter included.
    /// </summary>
    public List<ResumenVentasWPContab_Result> GetResumenVentasWPContab(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID)
    {
      int procResult;
      return GetResumenVentasWPContab(perini, perfin, terceroID, tipodocs, vendedores, areadatosID, empresaID, out procResult);
    }

    /// <summary>
    /// Synchronous Contab call that also hands back the procedure's return status. It blocks the
    /// calling thread until every row has been read.
    /// </summary>
    public List<ResumenVentasWPContab_Result> GetResumenVentasWPContab(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID, out int procResult)
    {
      var PeriniParameter = new SqlParameter
      {
         ParameterName = "@Perini",
         SqlDbType = System.Data.SqlDbType.Date,
         Direction = System.Data.ParameterDirection.Input,
         Value = perini ?? (object)DBNull.Value
      };
      var PerfinParameter = new SqlParameter
      {
         ParameterName = "@Perfin",
         SqlDbType = System.Data.SqlDbType.Date,
         Direction = System.Data.ParameterDirection.Input,
         Value = perfin ?? (object)DBNull.Value
      };
      var terceroIDParameter = new SqlParameter
      {
         ParameterName = "@terceroID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = terceroID ?? (object)DBNull.Value
      };
      var tipodocsParameter = new SqlParameter
      {
         ParameterName = "@tipodocs",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = tipodocs ?? (object)DBNull.Value
      };
      var vendedoresParameter = new SqlParameter
      {
         ParameterName = "@vendedores",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = vendedores ?? (object)DBNull.Value
      };
      var areadatosIDParameter = new SqlParameter
      {
         ParameterName = "@areadatosID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = areadatosID ?? (object)DBNull.Value
      };
      var empresaIDParameter = new SqlParameter
      {
         ParameterName = "@empresaID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = empresaID ?? (object)DBNull.Value
      };
      // Bound by "EXEC @procResult = ...", so it receives the integer from the procedure's RETURN
      // statement, not a declared OUTPUT parameter. The procedure still sees only the seven
      // inputs. No Value is set because the direction is Output.
      var procResultParameter = new SqlParameter
      {
         ParameterName = "@procResult",
         SqlDbType = System.Data.SqlDbType.Int,
         Direction = System.Data.ParameterDirection.Output
      };


      // ToList reads the whole result set and closes the reader. SqlClient fills return and output
      // values only after the results are consumed, so procResultParameter.Value must be read
      // after this line, not before.
      var result = base.Set<ResumenVentasWPContab_Result>()
        .FromSqlRaw("EXEC @procResult = [dbo].[spResumenVentasWPContab] @Perini, @Perfin, @terceroID, @tipodocs, @vendedores, @areadatosID, @empresaID", PeriniParameter, PerfinParameter, terceroIDParameter, tipodocsParameter, vendedoresParameter, areadatosIDParameter, empresaIDParameter, procResultParameter)
        .ToList();

      // Unboxes the status as an int, so a procedure ending in RETURN 0 gives procResult 0.
      procResult = (int) procResultParameter.Value;

      return result;
    }

    /// <summary>
    /// Async Contab call without the status. Async methods cannot have out parameters, so a caller
    /// who needs the return status must use the synchronous out overload.
    /// </summary>
    public async Task<List<ResumenVentasWPContab_Result>> GetResumenVentasWPContabAsync(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID)
    {
      var PeriniParameter = new SqlParameter
      {
         ParameterName = "@Perini",
         SqlDbType = System.Data.SqlDbType.Date,
         Direction = System.Data.ParameterDirection.Input,
         Value = perini ?? (object)DBNull.Value
      };
      var PerfinParameter = new SqlParameter
      {
         ParameterName = "@Perfin",
         SqlDbType = System.Data.SqlDbType.Date,
         Direction = System.Data.ParameterDirection.Input,
         Value = perfin ?? (object)DBNull.Value
      };
      var terceroIDParameter = new SqlParameter
      {
         ParameterName = "@terceroID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = terceroID ?? (object)DBNull.Value
      };
      var tipodocsParameter = new SqlParameter
      {
         ParameterName = "@tipodocs",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = tipodocs ?? (object)DBNull.Value
      };
      var vendedoresParameter = new SqlParameter
      {
         ParameterName = "@vendedores",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = vendedores ?? (object)DBNull.Value
      };
      var areadatosIDParameter = new SqlParameter
      {
         ParameterName = "@areadatosID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = areadatosID ?? (object)DBNull.Value
      };
      var empresaIDParameter = new SqlParameter
      {
         ParameterName = "@empresaID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = empresaID ?? (object)DBNull.Value
      };

      // Awaits the whole result set. The EXEC text has no @procResult assignment, so nothing is
      // read back afterwards.
      var result = await base.Set<ResumenVentasWPContab_Result>()
        .FromSqlRaw("EXEC [dbo].[spResumenVentasWPContab] @Perini, @Perfin, @terceroID, @tipodocs, @vendedores, @areadatosID, @empresaID", PeriniParameter, PerfinParameter, terceroIDParameter, tipodocsParameter, vendedoresParameter, areadatosIDParameter, empresaIDParameter)
        .ToListAsync();

      return result;
    }


    /// <summary>
    /// Dto counterpart of the discarding overload. It forwards to the out version and ignores the
    /// status.
    /// </summary>
    public List<ResumenVentasWPDto_Result> GetResumenVentasWPDto(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID)
    {
      int procResult;
      return GetResumenVentasWPDto(perini, perfin, terceroID, tipodocs, vendedores, areadatosID, empresaID, out procResult);
    }

    /// <summary>
    /// Runs spResumenVentasWPDto and maps its rows to ResumenVentasWPDto_Result. The seven input
    /// parameters are built the same way as in the Contab methods, so any change to the procedure's
    /// signature has to be repeated in each copy.
    /// </summary>
    public List<ResumenVentasWPDto_Result> GetResumenVentasWPDto(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID, out int procResult)
    {
      var PeriniParameter = new SqlParameter
      {
         ParameterName = "@Perini",
         SqlDbType = System.Data.SqlDbType.Date,
         Direction = System.Data.ParameterDirection.Input,
         Value = perini ?? (object)DBNull.Value
      };
      var PerfinParameter = new SqlParameter
      {
         ParameterName = "@Perfin",
         SqlDbType = System.Data.SqlDbType.Date,
         Direction = System.Data.ParameterDirection.Input,
         Value = perfin ?? (object)DBNull.Value
      };
      var terceroIDParameter = new SqlParameter
      {
         ParameterName = "@terceroID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = terceroID ?? (object)DBNull.Value
      };
      var tipodocsParameter = new SqlParameter
      {
         ParameterName = "@tipodocs",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = tipodocs ?? (object)DBNull.Value
      };
      var vendedoresParameter = new SqlParameter
      {
         ParameterName = "@vendedores",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = vendedores ?? (object)DBNull.Value
      };
      var areadatosIDParameter = new SqlParameter
      {
         ParameterName = "@areadatosID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = areadatosID ?? (object)DBNull.Value
      };
      var empresaIDParameter = new SqlParameter
      {
         ParameterName = "@empresaID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = empresaID ?? (object)DBNull.Value
      };
      // Output slot for the Dto procedure's return status. It is a separate object per call, so
      // concurrent calls on different contexts do not share it.
      var procResultParameter = new SqlParameter
      {
         ParameterName = "@procResult",
         SqlDbType = System.Data.SqlDbType.Int,
         Direction = System.Data.ParameterDirection.Output
      };


      // The status assignment is part of the EXEC text, and the output parameter is passed last
      // among the objects. Its place in the argument list does not matter because it is bound by
      // its @name.
      var result = base.Set<ResumenVentasWPDto_Result>()
        .FromSqlRaw("EXEC @procResult = [dbo].[spResumenVentasWPDto] @Perini, @Perfin, @terceroID, @tipodocs, @vendedores, @areadatosID, @empresaID", PeriniParameter, PerfinParameter, terceroIDParameter, tipodocsParameter, vendedoresParameter, areadatosIDParameter, empresaIDParameter, procResultParameter)
        .ToList();

      // Read only after ToList has drained the rows. Doing it earlier would find the output value
      // not yet filled.
      procResult = (int) procResultParameter.Value;

      return result;
    }

    /// <summary>
    /// Async Dto call. Like the other async methods, it has no output parameter and returns only
    /// the rows.
    /// </summary>
    public async Task<List<ResumenVentasWPDto_Result>> GetResumenVentasWPDtoAsync(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID)
    {
      var PeriniParameter = new SqlParameter
      {
         ParameterName = "@Perini",
         SqlDbType = System.Data.SqlDbType.Date,
         Direction = System.Data.ParameterDirection.Input,
         Value = perini ?? (object)DBNull.Value
      };
      var PerfinParameter = new SqlParameter
      {
         ParameterName = "@Perfin",
         SqlDbType = System.Data.SqlDbType.Date,
         Direction = System.Data.ParameterDirection.Input,
         Value = perfin ?? (object)DBNull.Value
      };
      var terceroIDParameter = new SqlParameter
      {
         ParameterName = "@terceroID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = terceroID ?? (object)DBNull.Value
      };
      var tipodocsParameter = new SqlParameter
      {
         ParameterName = "@tipodocs",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = tipodocs ?? (object)DBNull.Value
      };
      var vendedoresParameter = new SqlParameter
      {
         ParameterName = "@vendedores",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = vendedores ?? (object)DBNull.Value
      };
      var areadatosIDParameter = new SqlParameter
      {
         ParameterName = "@areadatosID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = areadatosID ?? (object)DBNull.Value
      };
      var empresaIDParameter = new SqlParameter
      {
         ParameterName = "@empresaID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = empresaID ?? (object)DBNull.Value
      };

      // ToListAsync sends the command and buffers every row before the task completes, so the
      // caller gets a complete list and no open reader.
      var result = await base.Set<ResumenVentasWPDto_Result>()
        .FromSqlRaw("EXEC [dbo].[spResumenVentasWPDto] @Perini, @Perfin, @terceroID, @tipodocs, @vendedores, @areadatosID, @empresaID", PeriniParameter, PerfinParameter, terceroIDParameter, tipodocsParameter, vendedoresParameter, areadatosIDParameter, empresaIDParameter)
        .ToListAsync();

      return result;
    }


    /// <summary>
    /// Ivas counterpart of the discarding overload. It delegates to the out version below.
    /// </summary>
    public List<ResumenVentasWPIvas_Result> GetResumenVentasWPIvas(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID)
    {
      int procResult;
      return GetResumenVentasWPIvas(perini, perfin, terceroID, tipodocs, vendedores, areadatosID, empresaID, out procResult);
    }

    /// <summary>
    /// Runs spResumenVentasWPIvas with the seven filters and also reports its return status. Apart
    /// from the procedure and result type, it is the same as the Contab and Dto out overloads.
    /// </summary>
    public List<ResumenVentasWPIvas_Result> GetResumenVentasWPIvas(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID, out int procResult)
    {
      var PeriniParameter = new SqlParameter
      {
         ParameterName = "@Perini",
         SqlDbType = System.Data.SqlDbType.Date,
         Direction = System.Data.ParameterDirection.Input,
         Value = perini ?? (object)DBNull.Value
      };
      var PerfinParameter = new SqlParameter
      {
         ParameterName = "@Perfin",
         SqlDbType = System.Data.SqlDbType.Date,
         Direction = System.Data.ParameterDirection.Input,
         Value = perfin ?? (object)DBNull.Value
      };
      var terceroIDParameter = new SqlParameter
      {
         ParameterName = "@terceroID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = terceroID ?? (object)DBNull.Value
      };
      var tipodocsParameter = new SqlParameter
      {
         ParameterName = "@tipodocs",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = tipodocs ?? (object)DBNull.Value
      };
      var vendedoresParameter = new SqlParameter
      {
         ParameterName = "@vendedores",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = vendedores ?? (object)DBNull.Value
      };
      var areadatosIDParameter = new SqlParameter
      {
         ParameterName = "@areadatosID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = areadatosID ?? (object)DBNull.Value
      };
      var empresaIDParameter = new SqlParameter
      {
         ParameterName = "@empresaID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = empresaID ?? (object)DBNull.Value
      };
      // Receives the Ivas procedure's RETURN value through the "EXEC @procResult =" assignment.
      var procResultParameter = new SqlParameter
      {
         ParameterName = "@procResult",
         SqlDbType = System.Data.SqlDbType.Int,
         Direction = System.Data.ParameterDirection.Output
      };


      // The result type ResumenVentasWPIvas_Result must be in the model for Set<T>() to work. The
      // parameter objects, including the output slot, are passed after the SQL text.
      var result = base.Set<ResumenVentasWPIvas_Result>()
        .FromSqlRaw("EXEC @procResult = [dbo].[spResumenVentasWPIvas] @Perini, @Perfin, @terceroID, @tipodocs, @vendedores, @areadatosID, @empresaID", PeriniParameter, PerfinParameter, terceroIDParameter, tipodocsParameter, vendedoresParameter, areadatosIDParameter, empresaIDParameter, procResultParameter)
        .ToList();

      // The reader was closed by ToList on the line above, so the return status is now available.
      procResult = (int) procResultParameter.Value;

      return result;
    }

    /// <summary>
    /// Async Ivas call. The EXEC text has no status assignment, so the seven inputs are its only
    /// parameters.
    /// </summary>
    public async Task<List<ResumenVentasWPIvas_Result>> GetResumenVentasWPIvasAsync(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID)
    {
      var PeriniParameter = new SqlParameter
      {
         ParameterName = "@Perini",
         SqlDbType = System.Data.SqlDbType.Date,
         Direction = System.Data.ParameterDirection.Input,
         Value = perini ?? (object)DBNull.Value
      };
      var PerfinParameter = new SqlParameter
      {
         ParameterName = "@Perfin",
         SqlDbType = System.Data.SqlDbType.Date,
         Direction = System.Data.ParameterDirection.Input,
         Value = perfin ?? (object)DBNull.Value
      };
      var terceroIDParameter = new SqlParameter
      {
         ParameterName = "@terceroID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = terceroID ?? (object)DBNull.Value
      };
      var tipodocsParameter = new SqlParameter
      {
         ParameterName = "@tipodocs",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = tipodocs ?? (object)DBNull.Value
      };
      var vendedoresParameter = new SqlParameter
      {
         ParameterName = "@vendedores",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = vendedores ?? (object)DBNull.Value
      };
      var areadatosIDParameter = new SqlParameter
      {
         ParameterName = "@areadatosID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = areadatosID ?? (object)DBNull.Value
      };
      var empresaIDParameter = new SqlParameter
      {
         ParameterName = "@empresaID",
         SqlDbType = System.Data.SqlDbType.NVarChar,
         Direction = System.Data.ParameterDirection.Input,
         Size = -1,
         Value = empresaID ?? (object)DBNull.Value
      };

      // Awaits all Ivas rows. A result with no rows gives an empty list.
      var result = await base.Set<ResumenVentasWPIvas_Result>()
        .FromSqlRaw("EXEC [dbo].[spResumenVentasWPIvas] @Perini, @Perfin, @terceroID, @tipodocs, @vendedores, @areadatosID, @empresaID", PeriniParameter, PerfinParameter, terceroIDParameter, tipodocsParameter, vendedoresParameter, areadatosIDParameter, empresaIDParameter)
        .ToListAsync();

      return result;
    }

    #endregion // Procedimientos almacenados

  }
}
