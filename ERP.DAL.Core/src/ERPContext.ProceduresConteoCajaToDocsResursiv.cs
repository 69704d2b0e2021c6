/*
 * Runs a set of SQL Server stored procedures through Entity Framework Core and maps the rows they
 * return onto result entity types with FromSqlRaw. Each method builds one SqlParameter per
 * procedure argument, sends strings as nvarchar, and turns a null argument into DBNull.Value so
 * the procedure receives SQL NULL. Overloads with an out procResult capture the procedure's RETURN
 * value through an output parameter. Those without it either delegate and discard that value, or,
 * in the async forms, leave it out of the EXEC text entirely. The procedures share no state beyond
 * the context's connection, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using ERP.Entities;
using ERP.Entities.Results;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Core;

public partial class ERPContext : DbContext, IERPContext
{
    /// <summary>
    /// Passes seven text values to sp_ConteoCaja and returns its rows as ConteoCaja_Result, setting
    /// procResult to the procedure's integer return code. Callers that don't need that code can use
    /// GetConteoCajaAsync, which drops it.
    /// </summary>
    public List<ConteoCaja_Result> GetConteoCaja(string vrEfectivo, string vrTarjetas, string vrOtros, string tarjetas, string otros, string vrTotalConteo, string vrBase, out int procResult)
    {
        // Size -1 makes SqlClient send the value as nvarchar(max), so a value of any length
        // reaches the procedure whole. The amounts arrive as text, not as numeric types.
        SqlParameter parameterVrEfectivo = new SqlParameter
        {
            ParameterName = "@VrEfectivo",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = vrEfectivo ,Size = -1 
        };
        // A SqlParameter whose Value is null counts as not supplied, and the call then fails for a
        // parameter the procedure requires. Replacing null with DBNull.Value is what actually
        // sends SQL NULL.
        if (parameterVrEfectivo.Value == null)
        {
            parameterVrEfectivo.Value = DBNull.Value;
        }

        // Same nvarchar(max) and NULL mapping as @VrEfectivo. Declaration order here doesn't
        // matter; only the order of names in the EXEC text does.
        SqlParameter parameterVrTarjetas = new SqlParameter
        {
            ParameterName = "@VrTarjetas",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = vrTarjetas ,Size = -1 
        };
        if (parameterVrTarjetas.Value == null)
        {
            parameterVrTarjetas.Value = DBNull.Value;
        }

        SqlParameter parameterVrOtros = new SqlParameter
        {
            ParameterName = "@VrOtros",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = vrOtros ,Size = -1 
        };
        if (parameterVrOtros.Value == null)
        {
            parameterVrOtros.Value = DBNull.Value;
        }

        SqlParameter parameterTarjetas = new SqlParameter
        {
            ParameterName = "@Tarjetas",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = tarjetas ,Size = -1 
        };
        if (parameterTarjetas.Value == null)
        {
            parameterTarjetas.Value = DBNull.Value;
        }

        SqlParameter parameterOtros = new SqlParameter
        {
            ParameterName = "@Otros",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = otros ,Size = -1 
        };
        if (parameterOtros.Value == null)
        {
            parameterOtros.Value = DBNull.Value;
        }

        SqlParameter parameterVrTotalConteo = new SqlParameter
        {
            ParameterName = "@VrTotalConteo",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = vrTotalConteo ,Size = -1 
        };
        if (parameterVrTotalConteo.Value == null)
        {
            parameterVrTotalConteo.Value = DBNull.Value;
        }

        SqlParameter parameterVrBase = new SqlParameter
        {
            ParameterName = "@VrBase",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = vrBase ,Size = -1 
        };
        if (parameterVrBase.Value == null)
        {
            parameterVrBase.Value = DBNull.Value;
        }

        // An output parameter needs no initial Value; SqlClient fills it once the command has
        // finished. Because it sits left of the = in the EXEC text, it receives the procedure's
        // RETURN value rather than a column of the result set.
        SqlParameter parameterprocResult = new SqlParameter
        {
            ParameterName = "@procResult",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Output
        };

        // FromSqlRaw matches each @name in the SQL text to the SqlParameter with that
        // ParameterName. The procedure's own parameters are bound by position, so the EXEC list
        // must follow the procedure's declared order. An EXEC statement can't be composed with
        // further LINQ operators, so ToList runs it at once and any filtering must happen on the
        // returned list.
        var _Res =  this
            .Set<ConteoCaja_Result>()
            .FromSqlRaw("EXEC @procResult = [dbo].[sp_ConteoCaja] @VrEfectivo, @VrTarjetas, @VrOtros, @Tarjetas, @Otros, @VrTotalConteo, @VrBase", 
                    parameterVrEfectivo, parameterVrTarjetas, parameterVrOtros, parameterTarjetas, parameterOtros, parameterVrTotalConteo, parameterVrBase, parameterprocResult).ToList();

        // This read must come after ToList: the output value is set only after the command has run
        // and its rows have been consumed. The cast unboxes straight to int, so a DBNull value
        // here would throw InvalidCastException rather than give zero.
        procResult = (Int32) parameterprocResult.Value;

        return _Res;
    }

    public async Task<List<ConteoCaja_Result>> GetConteoCajaAsync(string vrEfectivo, string vrTarjetas, string vrOtros, string tarjetas, string otros, string vrTotalConteo, string vrBase)
    {
        SqlParameter parameterVrEfectivo = new SqlParameter
        {
            ParameterName = "@VrEfectivo",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = vrEfectivo ,Size = -1 
        };
        if (parameterVrEfectivo.Value == null)
        {
            parameterVrEfectivo.Value = DBNull.Value;
        }

        SqlParameter parameterVrTarjetas = new SqlParameter
        {
            ParameterName = "@VrTarjetas",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = vrTarjetas ,Size = -1 
        };
        if (parameterVrTarjetas.Value == null)
        {
            parameterVrTarjetas.Value = DBNull.Value;
        }

        SqlParameter parameterVrOtros = new SqlParameter
        {
            ParameterName = "@VrOtros",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = vrOtros ,Size = -1 
        };
        if (parameterVrOtros.Value == null)
        {
            parameterVrOtros.Value = DBNull.Value;
        }

        SqlParameter parameterTarjetas = new SqlParameter
        {
            ParameterName = "@Tarjetas",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = tarjetas ,Size = -1 
        };
        if (parameterTarjetas.Value == null)
        {
            parameterTarjetas.Value = DBNull.Value;
        }

        SqlParameter parameterOtros = new SqlParameter
        {
            ParameterName = "@Otros",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = otros ,Size = -1 
        };
        if (parameterOtros.Value == null)
        {
            parameterOtros.Value = DBNull.Value;
        }

        SqlParameter parameterVrTotalConteo = new SqlParameter
        {
            ParameterName = "@VrTotalConteo",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = vrTotalConteo ,Size = -1 
        };
        if (parameterVrTotalConteo.Value == null)
        {
            parameterVrTotalConteo.Value = DBNull.Value;
        }

        SqlParameter parameterVrBase = new SqlParameter
        {
            ParameterName = "@VrBase",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = vrBase ,Size = -1 
        };
        if (parameterVrBase.Value == null)
        {
            parameterVrBase.Value = DBNull.Value;
        }

        // ToListAsync executes the procedure and materializes every row before the task completes.
        // Nothing is streamed to the caller.
        return await this
             .Set<ConteoCaja_Result>()
             .FromSqlRaw("EXEC [dbo].[sp_ConteoCaja] @VrEfectivo, @VrTarjetas, @VrOtros, @Tarjetas, @Otros, @VrTotalConteo, @VrBase", 
                    parameterVrEfectivo, parameterVrTarjetas, parameterVrOtros, parameterTarjetas, parameterOtros, parameterVrTotalConteo, parameterVrBase).ToListAsync();
    }

    /// <summary>
    /// Delegates to the overload with procResult and throws the code away. The local exists only
    /// because an out argument needs a variable to write to.
    /// </summary>
    public List<ConteoInvFisico_Result> GetConteoInvFisico(string idConteo, string empresaID)
    {
        Int32 procResult;
        return GetConteoInvFisico(idConteo, empresaID, out procResult);
    }

    /// <summary>
    /// Sends a count identifier and empresaID, both as nvarchar(max), to sp_ConteoInvFisico.
    /// Returns its rows as ConteoInvFisico_Result and sets procResult from the procedure's RETURN
    /// value.
    /// </summary>
    public List<ConteoInvFisico_Result> GetConteoInvFisico(string idConteo, string empresaID, out int procResult)
    {
        SqlParameter parameterIdConteo = new SqlParameter
        {
            ParameterName = "@IdConteo",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = idConteo ,Size = -1 
        };
        if (parameterIdConteo.Value == null)
        {
            parameterIdConteo.Value = DBNull.Value;
        }

        SqlParameter parameterempresaID = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID ,Size = -1 
        };
        if (parameterempresaID.Value == null)
        {
            parameterempresaID.Value = DBNull.Value;
        }

        SqlParameter parameterprocResult = new SqlParameter
        {
            ParameterName = "@procResult",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Output
        };

        // parameterprocResult is last in the argument list but is matched by name in the SQL text.
        // Its position among the C# arguments has no effect on binding.
        var _Res =  this
            .Set<ConteoInvFisico_Result>()
            .FromSqlRaw("EXEC @procResult = [dbo].[sp_ConteoInvFisico] @IdConteo, @empresaID", 
                    parameterIdConteo, parameterempresaID, parameterprocResult).ToList();

        // Same rule as in GetConteoCaja: the value is only there after the rows are read, and a
        // DBNull here would make the unboxing cast throw.
        procResult = (Int32) parameterprocResult.Value;

        return _Res;
    }

    /// <summary>
    /// Same two inputs as the synchronous overload, but without the return code, since an async
    /// method can't hand it back through an out parameter.
    /// </summary>
    public async Task<List<ConteoInvFisico_Result>> GetConteoInvFisicoAsync(string idConteo, string empresaID)
    {
        SqlParameter parameterIdConteo = new SqlParameter
        {
            ParameterName = "@IdConteo",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = idConteo ,Size = -1 
        };
        if (parameterIdConteo.Value == null)
        {
            parameterIdConteo.Value = DBNull.Value;
        }

        SqlParameter parameterempresaID = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID ,Size = -1 
        };
        if (parameterempresaID.Value == null)
        {
            parameterempresaID.Value = DBNull.Value;
        }

        return await this
             .Set<ConteoInvFisico_Result>()
             .FromSqlRaw("EXEC [dbo].[sp_ConteoInvFisico] @IdConteo, @empresaID", 
                    parameterIdConteo, parameterempresaID).ToListAsync();
    }

    /// <summary>
    /// Forwards all four arguments to the overload that reports procResult, then discards the code.
    /// </summary>
    public List<CostoPromArt_Result> GetCostoPromArt(System.DateTime? perini, string articuloID, string areadatosID, string empresaID)
    {
        Int32 procResult;
        return GetCostoPromArt(perini, articuloID, areadatosID, empresaID, out procResult);
    }

    /// <summary>
    /// Calls sp_CostoPromArt with a starting date and three nvarchar(max) identifiers, returning
    /// CostoPromArt_Result rows and the procedure's return code.
    /// </summary>
    public List<CostoPromArt_Result> GetCostoPromArt(System.DateTime? perini, string articuloID, string areadatosID, string empresaID, out int procResult)
    {
        // SqlDbType.Date sends only the calendar date, so any time of day on perini is not passed
        // to the procedure.
        SqlParameter parameterPerini = new SqlParameter
        {
            ParameterName = "@Perini",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perini.GetValueOrDefault() 
        };
        // The check tests perini, not Value, because GetValueOrDefault has already turned a null
        // into DateTime.MinValue, so Value is never null here. With perini null, Value first holds
        // DateTime.MinValue and is then replaced by DBNull.Value, and the procedure receives NULL.
        if (perini == null)
        {
            parameterPerini.Value = DBNull.Value;
        }

        SqlParameter parameterarticuloID = new SqlParameter
        {
            ParameterName = "@articuloID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = articuloID ,Size = -1 
        };
        if (parameterarticuloID.Value == null)
        {
            parameterarticuloID.Value = DBNull.Value;
        }

        SqlParameter parameterareadatosID = new SqlParameter
        {
            ParameterName = "@areadatosID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = areadatosID ,Size = -1 
        };
        if (parameterareadatosID.Value == null)
        {
            parameterareadatosID.Value = DBNull.Value;
        }

        SqlParameter parameterempresaID = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID ,Size = -1 
        };
        if (parameterempresaID.Value == null)
        {
            parameterempresaID.Value = DBNull.Value;
        }

        SqlParameter parameterprocResult = new SqlParameter
        {
            ParameterName = "@procResult",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Output
        };

        var _Res =  this
            .Set<CostoPromArt_Result>()
            .FromSqlRaw("EXEC @procResult = [dbo].[sp_CostoPromArt] @Perini, @articuloID, @areadatosID, @empresaID", 
                    parameterPerini, parameterarticuloID, parameterareadatosID, parameterempresaID, parameterprocResult).ToList();

        // Read after ToList for the same reason as in the other synchronous methods; an unset
        // return value would make this cast throw.
        procResult = (Int32) parameterprocResult.Value;

        return _Res;
    }

    /// <summary>
    /// Builds the same four parameters as the synchronous version and omits the return code from
    /// the EXEC text.
    /// </summary>
    public async Task<List<CostoPromArt_Result>> GetCostoPromArtAsync(System.DateTime? perini, string articuloID, string areadatosID, string empresaID)
    {
        SqlParameter parameterPerini = new SqlParameter
        {
            ParameterName = "@Perini",
            SqlDbType = System.Data.SqlDbType.Date,
            Direction = System.Data.ParameterDirection.Input,
            Value = perini.GetValueOrDefault() 
        };
        // Same MinValue-to-NULL replacement as in the synchronous overload. Without it, a missing
        // date would be sent as the earliest representable date instead of NULL.
        if (perini == null)
        {
            parameterPerini.Value = DBNull.Value;
        }

        SqlParameter parameterarticuloID = new SqlParameter
        {
            ParameterName = "@articuloID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = articuloID ,Size = -1 
        };
        if (parameterarticuloID.Value == null)
        {
            parameterarticuloID.Value = DBNull.Value;
        }

        SqlParameter parameterareadatosID = new SqlParameter
        {
            ParameterName = "@areadatosID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = areadatosID ,Size = -1 
        };
        if (parameterareadatosID.Value == null)
        {
            parameterareadatosID.Value = DBNull.Value;
        }

        SqlParameter parameterempresaID = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID ,Size = -1 
        };
        if (parameterempresaID.Value == null)
        {
            parameterempresaID.Value = DBNull.Value;
        }

        return await this
             .Set<CostoPromArt_Result>()
             .FromSqlRaw("EXEC [dbo].[sp_CostoPromArt] @Perini, @articuloID, @areadatosID, @empresaID", 
                    parameterPerini, parameterarticuloID, parameterareadatosID, parameterempresaID).ToListAsync();
    }

    /// <summary>
    /// Forwards to the overload that reports procResult and discards the code.
    /// </summary>
    public List<CtasSeleccion_Result> GetCtasSeleccion(string tipocuentaEnum, int? longitud, string empresaID)
    {
        Int32 procResult;
        return GetCtasSeleccion(tipocuentaEnum, longitud, empresaID, out procResult);
    }

    /// <summary>
    /// Calls sp_CtasSeleccion with tipocuentaEnum, an optional integer longitud and empresaID,
    /// returning CtasSeleccion_Result rows and the procedure's return code.
    /// </summary>
    public List<CtasSeleccion_Result> GetCtasSeleccion(string tipocuentaEnum, int? longitud, string empresaID, out int procResult)
    {
        SqlParameter parametertipocuentaEnum = new SqlParameter
        {
            ParameterName = "@tipocuentaEnum",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = tipocuentaEnum ,Size = -1 
        };
        if (parametertipocuentaEnum.Value == null)
        {
            parametertipocuentaEnum.Value = DBNull.Value;
        }

        // longitud is sent as a SQL int. GetValueOrDefault leaves a real integer in Value even
        // when the argument is null, which the next check corrects.
        SqlParameter parameterlongitud = new SqlParameter
        {
            ParameterName = "@longitud",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Input,
            Value = longitud.GetValueOrDefault() , Precision = 10, Scale = 0 
        };
        // With longitud null, GetValueOrDefault yields 0, which the procedure could not tell apart
        // from an explicit 0. This check swaps it for DBNull.Value, so a null argument arrives as
        // NULL and a passed 0 arrives as 0.
        if (longitud == null)
        {
            parameterlongitud.Value = DBNull.Value;
        }

        SqlParameter parameterempresaID = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID ,Size = -1 
        };
        if (parameterempresaID.Value == null)
        {
            parameterempresaID.Value = DBNull.Value;
        }

        SqlParameter parameterprocResult = new SqlParameter
        {
            ParameterName = "@procResult",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Output
        };

        // The EXEC text lists @tipocuentaEnum, @longitud and @empresaID in that order, which must
        // match the procedure's parameter order.
        var _Res =  this
            .Set<CtasSeleccion_Result>()
            .FromSqlRaw("EXEC @procResult = [dbo].[sp_CtasSeleccion] @tipocuentaEnum, @longitud, @empresaID", 
                    parametertipocuentaEnum, parameterlongitud, parameterempresaID, parameterprocResult).ToList();

        procResult = (Int32) parameterprocResult.Value;

        return _Res;
    }

    /// <summary>
    /// Same three inputs and null handling as the synchronous overload, without the return code.
    /// </summary>
    public async Task<List<CtasSeleccion_Result>> GetCtasSeleccionAsync(string tipocuentaEnum, int? longitud, string empresaID)
    {
        SqlParameter parametertipocuentaEnum = new SqlParameter
        {
            ParameterName = "@tipocuentaEnum",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = tipocuentaEnum ,Size = -1 
        };
        if (parametertipocuentaEnum.Value == null)
        {
            parametertipocuentaEnum.Value = DBNull.Value;
        }

        SqlParameter parameterlongitud = new SqlParameter
        {
            ParameterName = "@longitud",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Input,
            Value = longitud.GetValueOrDefault() , Precision = 10, Scale = 0 
        };
        // Same reason as above: without this check a missing longitud would reach the procedure as
        // 0 rather than NULL.
        if (longitud == null)
        {
            parameterlongitud.Value = DBNull.Value;
        }

        SqlParameter parameterempresaID = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID ,Size = -1 
        };
        if (parameterempresaID.Value == null)
        {
            parameterempresaID.Value = DBNull.Value;
        }

        return await this
             .Set<CtasSeleccion_Result>()
             .FromSqlRaw("EXEC [dbo].[sp_CtasSeleccion] @tipocuentaEnum, @longitud, @empresaID", 
                    parametertipocuentaEnum, parameterlongitud, parameterempresaID).ToListAsync();
    }

    /// <summary>
    /// Forwards to the overload that reports procResult and discards the code.
    /// </summary>
    public List<CtasTipo_Result> GetCtasTipo(string tipocuentaEnum, string empresaID)
    {
        Int32 procResult;
        return GetCtasTipo(tipocuentaEnum, empresaID, out procResult);
    }

    /// <summary>
    /// Calls sp_CtasTipo with tipocuentaEnum and empresaID, returning CtasTipo_Result rows and the
    /// procedure's return code.
    /// </summary>
    public List<CtasTipo_Result> GetCtasTipo(string tipocuentaEnum, string empresaID, out int procResult)
    {
        // Unlike the other text inputs here, this parameter has a fixed Size of 40, so it goes as
        // nvarchar(40). SqlClient sends at most 40 characters, so a 45-character value arrives
        // with only its first 40.
        SqlParameter parametertipocuentaEnum = new SqlParameter
        {
            ParameterName = "@tipocuentaEnum",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = tipocuentaEnum ,Size = 40 
        };
        if (parametertipocuentaEnum.Value == null)
        {
            parametertipocuentaEnum.Value = DBNull.Value;
        }

        // empresaID keeps Size -1, so only tipocuentaEnum is limited in length in this method.
        SqlParameter parameterempresaID = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID ,Size = -1 
        };
        if (parameterempresaID.Value == null)
        {
            parameterempresaID.Value = DBNull.Value;
        }

        SqlParameter parameterprocResult = new SqlParameter
        {
            ParameterName = "@procResult",
            SqlDbType = System.Data.SqlDbType.Int,
            Direction = System.Data.ParameterDirection.Output
        };

        // The output parameter again receives the RETURN value; the rows come only from the
        // procedure's result set.
        var _Res =  this
            .Set<CtasTipo_Result>()
            .FromSqlRaw("EXEC @procResult = [dbo].[sp_CtasTipo] @tipocuentaEnum, @empresaID", 
                    parametertipocuentaEnum, parameterempresaID, parameterprocResult).ToList();

        procResult = (Int32) parameterprocResult.Value;

        return _Res;
    }

    public async Task<List<CtasTipo_Result>> GetCtasTipoAsync(string tipocuentaEnum, string empresaID)
    {
        // The async version keeps the same 40-character limit on tipocuentaEnum, so both overloads
        // send identical text for the same input.
        SqlParameter parametertipocuentaEnum = new SqlParameter
        {
            ParameterName = "@tipocuentaEnum",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = tipocuentaEnum ,Size = 40 
        };
        if (parametertipocuentaEnum.Value == null)
        {
            parametertipocuentaEnum.Value = DBNull.Value;
        }

        SqlParameter parameterempresaID = new SqlParameter
        {
            ParameterName = "@empresaID",
            SqlDbType = System.Data.SqlDbType.NVarChar,
            Direction = System.Data.ParameterDirection.Input,
            Value = empresaID ,Size = -1 
        };
        if (parameterempresaID.Value == null)
        {
            parameterempresaID.Value = DBNull.Value;
        }

        // Same procedure and arguments as GetCtasTipo, but without the RETURN capture.
        return await this
             .Set<CtasTipo_Result>()
             .FromSqlRaw("EXEC [dbo].[sp_CtasTipo] @tipocuentaEnum, @empresaID", 
                    parametertipocuentaEnum, parameterempresaID).ToListAsync();
    }

    /// <summary>
    /// Takes a date range, a third-party identifier, a document class, an optional sinCruzar flag,
    /// a type, a number and two scope identifiers. It forwards them in the same order to the
    /// overload that reports procResult and discards the code.
    /// </summary>
    public List<DocsResursiv_Result> GetDocsResursiv(System.DateTime? perini, System.DateTime? perfin, string terceroID, string clasedoc, bool? sinCruzar, string tipo, string numero, string areadatosID, string empresaID)
    {
        Int32 procResult;
        return GetDocsResursiv(perini, perfin, terceroID, clasedoc, sinCruzar, tipo, numero, areadatosID, empresaID, out procResult);
    }
}
