/*
 * Runs the SQL Server stored procedures sp_ListCompNI, sp_ListCompRC and sp_ListCompSCNI through
 * Set<T>().FromSqlRaw and returns their rows as lists of ListCompNI_Result, ListCompRC_Result and
 * ListCompSCNI_Result. Every method builds the same nine input SqlParameters from a date range,
 * several text identifiers and two nullable flags, and turns absent values into DBNull.Value so
 * the procedure receives SQL NULL. The synchronous overloads that take an out int also bind an
 * output parameter to the procedure's return code and read it once the rows have been
 * materialised. The shorter synchronous overloads call those and drop the code, and the async
 * methods send the same inputs but return only the rows.
 */
using ERP.Entities;
using ERP.Entities.Results;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
		/// <summary>
		/// Builds the nine inputs for sp_ListCompNI and executes it. It hands back both the rows
		/// and the procedure's integer return code, through procResult. The rows are fully read
		/// into a List before procResult is assigned.
		/// </summary>
		public List<ListCompNI_Result> GetListCompNI(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID, out int procResult)
		{
			// Initialised from GetValueOrDefault, so a null perini first yields DateTime.MinValue
			// (0001-01-01). The HasValue check below replaces that with DBNull.Value, so the
			// procedure never receives that placeholder date as a real bound.
			var parameterPerini = new SqlParameter
			{
				ParameterName = "@Perini",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = perini.GetValueOrDefault(),
			};
			if (!perini.HasValue)
			{
				parameterPerini.Value = DBNull.Value;
			}
			// Same nullable-to-NULL handling as @Perini. Both dates are sent as SqlDbType.Date,
			// which has no time part, so the time of day in perfin is not part of the value the
			// procedure sees.
			var parameterPerfin = new SqlParameter
			{
				ParameterName = "@Perfin",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = perfin.GetValueOrDefault(),
			};
			if (!perfin.HasValue)
			{
				parameterPerfin.Value = DBNull.Value;
			}
			// Size -1 declares the parameter as nvarchar(max), so the text is not limited to a
			// fixed length.
			var parametertipodocID = new SqlParameter
			{
				ParameterName = "@tipodocID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = tipodocID,
				Size = -1
			};
			// SqlClient treats a parameter whose Value is C# null as not supplied rather than as
			// SQL NULL, so null strings are swapped for DBNull.Value. An empty string is not null
			// and is sent as ''.
			if (parametertipodocID.Value == null)
			{
				parametertipodocID.Value = DBNull.Value;
			}
			var parameterclasedocs = new SqlParameter
			{
				ParameterName = "@clasedocs",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = clasedocs,
				Size = -1
			};
			if (parameterclasedocs.Value == null)
			{
				parameterclasedocs.Value = DBNull.Value;
			}
			// Unlike the other text inputs, @terceroID is declared with Size 12, that is
			// nvarchar(12).
			var parameterterceroID = new SqlParameter
			{
				ParameterName = "@terceroID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = terceroID,
				Size = 12
			};
			if (parameterterceroID.Value == null)
			{
				parameterterceroID.Value = DBNull.Value;
			}
			// A bit input. For detalle == null, GetValueOrDefault gives false, and the check below
			// turns that into NULL, so the procedure can tell "not given" apart from an explicit
			// false.
			var parameterDetalle = new SqlParameter
			{
				ParameterName = "@Detalle",
				SqlDbType = System.Data.SqlDbType.Bit,
				Direction = System.Data.ParameterDirection.Input,
				Value = detalle.GetValueOrDefault(),
			};
			if (!detalle.HasValue)
			{
				parameterDetalle.Value = DBNull.Value;
			}
			var parameterAnulados = new SqlParameter
			{
				ParameterName = "@Anulados",
				SqlDbType = System.Data.SqlDbType.Bit,
				Direction = System.Data.ParameterDirection.Input,
				Value = anulados.GetValueOrDefault(),
			};
			if (!anulados.HasValue)
			{
				parameterAnulados.Value = DBNull.Value;
			}
			// @areadatosID and @empresaID follow the same nvarchar(max) and null-to-DBNull rule as
			// @tipodocID.
			var parameterareadatosID = new SqlParameter
			{
				ParameterName = "@areadatosID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = areadatosID,
				Size = -1
			};
			if (parameterareadatosID.Value == null)
			{
				parameterareadatosID.Value = DBNull.Value;
			}
			var parameterempresaID = new SqlParameter
			{
				ParameterName = "@empresaID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = empresaID,
				Size = -1
			};
			if (parameterempresaID.Value == null)
			{
				parameterempresaID.Value = DBNull.Value;
			}
			// Output-only int that receives the procedure's return status. It has no Value because
			// the server fills it.
			var parameterprocResult = new SqlParameter
			{
				ParameterName = "@procResult",
				SqlDbType = System.Data.SqlDbType.Int,
				Direction = System.Data.ParameterDirection.Output
			};
			// The EXEC text passes arguments by position, so their order must match the parameter
			// order of sp_ListCompNI. Each @name in the text is bound to the SqlParameter with
			// that ParameterName. "EXEC @procResult = ..." stores the procedure's RETURN value in
			// the output parameter, and ToList runs the command and reads every row at once.
			var _returnValue = Set<ListCompNI_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_ListCompNI] @Perini, @Perfin, @tipodocID, @clasedocs, @terceroID, @Detalle, @Anulados, @areadatosID, @empresaID", parameterPerini, parameterPerfin, parametertipodocID, parameterclasedocs, parameterterceroID, parameterDetalle, parameterAnulados, parameterareadatosID, parameterempresaID, parameterprocResult).ToList();
			// Output parameters are filled only after the result rows have been read, which is why
			// this runs after ToList and not before. Value is boxed, hence the cast to int.
			procResult = (int) parameterprocResult.Value;
			return _returnValue;
		}
		
		public async Task<List<ListCompNI_Result>> GetListCompNIAsync(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID)
		{
			var parameterPerini = new SqlParameter
			{
				ParameterName = "@Perini",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = perini.GetValueOrDefault(),
			};
			if (!perini.HasValue)
			{
				parameterPerini.Value = DBNull.Value;
			}
			var parameterPerfin = new SqlParameter
			{
				ParameterName = "@Perfin",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = perfin.GetValueOrDefault(),
			};
			if (!perfin.HasValue)
			{
				parameterPerfin.Value = DBNull.Value;
			}
			var parametertipodocID = new SqlParameter
			{
				ParameterName = "@tipodocID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = tipodocID,
				Size = -1
			};
			if (parametertipodocID.Value == null)
			{
				parametertipodocID.Value = DBNull.Value;
			}
			var parameterclasedocs = new SqlParameter
			{
				ParameterName = "@clasedocs",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = clasedocs,
				Size = -1
			};
			if (parameterclasedocs.Value == null)
			{
				parameterclasedocs.Value = DBNull.Value;
			}
			var parameterterceroID = new SqlParameter
			{
				ParameterName = "@terceroID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = terceroID,
				Size = 12
			};
			if (parameterterceroID.Value == null)
			{
				parameterterceroID.Value = DBNull.Value;
			}
			var parameterDetalle = new SqlParameter
			{
				ParameterName = "@Detalle",
				SqlDbType = System.Data.SqlDbType.Bit,
				Direction = System.Data.ParameterDirection.Input,
				Value = detalle.GetValueOrDefault(),
			};
			if (!detalle.HasValue)
			{
				parameterDetalle.Value = DBNull.Value;
			}
			var parameterAnulados = new SqlParameter
			{
				ParameterName = "@Anulados",
				SqlDbType = System.Data.SqlDbType.Bit,
				Direction = System.Data.ParameterDirection.Input,
				Value = anulados.GetValueOrDefault(),
			};
			if (!anulados.HasValue)
			{
				parameterAnulados.Value = DBNull.Value;
			}
			var parameterareadatosID = new SqlParameter
			{
				ParameterName = "@areadatosID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = areadatosID,
				Size = -1
			};
			if (parameterareadatosID.Value == null)
			{
				parameterareadatosID.Value = DBNull.Value;
			}
			var parameterempresaID = new SqlParameter
			{
				ParameterName = "@empresaID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = empresaID,
				Size = -1
			};
			if (parameterempresaID.Value == null)
			{
				parameterempresaID.Value = DBNull.Value;
			}
			// The EXEC text has no "@procResult =" assignment, so only the rows come back, awaited
			// through ToListAsync.
			return await Set<ListCompNI_Result>().FromSqlRaw("EXEC [dbo].[sp_ListCompNI] @Perini, @Perfin, @tipodocID, @clasedocs, @terceroID, @Detalle, @Anulados, @areadatosID, @empresaID", parameterPerini, parameterPerfin, parametertipodocID, parameterclasedocs, parameterterceroID, parameterDetalle, parameterAnulados, parameterareadatosID, parameterempresaID).ToListAsync();
		}
		/// <summary>
		/// Overload for callers that do not need the return code. It forwards all nine arguments to
		/// the out overload and discards procResult.
		/// </summary>
		public List<ListCompRC_Result> GetListCompRC(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID)
		{
			int procResult;
			return GetListCompRC(perini, perfin, tipodocID, clasedocs, terceroID, detalle, anulados, areadatosID, empresaID, out procResult);
		}
		
		/// <summary>
		/// Same sequence as GetListCompNI, aimed at sp_ListCompRC and mapped to ListCompRC_Result.
		/// Only the procedure name and the result type differ.
		/// </summary>
		public List<ListCompRC_Result> GetListCompRC(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID, out int procResult)
		{
			var parameterPerini = new SqlParameter
			{
				ParameterName = "@Perini",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = perini.GetValueOrDefault(),
			};
			// Each nullable input is first given its default and then overwritten with
			// DBNull.Value when empty. Without the HasValue test, the default (false or
			// DateTime.MinValue) would be sent in place of NULL.
			if (!perini.HasValue)
			{
				parameterPerini.Value = DBNull.Value;
			}
			var parameterPerfin = new SqlParameter
			{
				ParameterName = "@Perfin",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = perfin.GetValueOrDefault(),
			};
			if (!perfin.HasValue)
			{
				parameterPerfin.Value = DBNull.Value;
			}
			var parametertipodocID = new SqlParameter
			{
				ParameterName = "@tipodocID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = tipodocID,
				Size = -1
			};
			if (parametertipodocID.Value == null)
			{
				parametertipodocID.Value = DBNull.Value;
			}
			var parameterclasedocs = new SqlParameter
			{
				ParameterName = "@clasedocs",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = clasedocs,
				Size = -1
			};
			if (parameterclasedocs.Value == null)
			{
				parameterclasedocs.Value = DBNull.Value;
			}
			// As in the other methods, @terceroID is the only text input with a fixed Size, 12.
			var parameterterceroID = new SqlParameter
			{
				ParameterName = "@terceroID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = terceroID,
				Size = 12
			};
			if (parameterterceroID.Value == null)
			{
				parameterterceroID.Value = DBNull.Value;
			}
			var parameterDetalle = new SqlParameter
			{
				ParameterName = "@Detalle",
				SqlDbType = System.Data.SqlDbType.Bit,
				Direction = System.Data.ParameterDirection.Input,
				Value = detalle.GetValueOrDefault(),
			};
			if (!detalle.HasValue)
			{
				parameterDetalle.Value = DBNull.Value;
			}
			var parameterAnulados = new SqlParameter
			{
				ParameterName = "@Anulados",
				SqlDbType = System.Data.SqlDbType.Bit,
				Direction = System.Data.ParameterDirection.Input,
				Value = anulados.GetValueOrDefault(),
			};
			if (!anulados.HasValue)
			{
				parameterAnulados.Value = DBNull.Value;
			}
			var parameterareadatosID = new SqlParameter
			{
				ParameterName = "@areadatosID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = areadatosID,
				Size = -1
			};
			if (parameterareadatosID.Value == null)
			{
				parameterareadatosID.Value = DBNull.Value;
			}
			var parameterempresaID = new SqlParameter
			{
				ParameterName = "@empresaID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = empresaID,
				Size = -1
			};
			if (parameterempresaID.Value == null)
			{
				parameterempresaID.Value = DBNull.Value;
			}
			// Receives the return status of sp_ListCompRC. Its Value is meaningful only once the
			// rows have been enumerated.
			var parameterprocResult = new SqlParameter
			{
				ParameterName = "@procResult",
				SqlDbType = System.Data.SqlDbType.Int,
				Direction = System.Data.ParameterDirection.Output
			};
			// The nine names appear in the same positional order as in the sp_ListCompNI call.
			// parameterprocResult, passed last among the arguments, is bound by name to the
			// assignment target in the text.
			var _returnValue = Set<ListCompRC_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_ListCompRC] @Perini, @Perfin, @tipodocID, @clasedocs, @terceroID, @Detalle, @Anulados, @areadatosID, @empresaID", parameterPerini, parameterPerfin, parametertipodocID, parameterclasedocs, parameterterceroID, parameterDetalle, parameterAnulados, parameterareadatosID, parameterempresaID, parameterprocResult).ToList();
			// Copies the return status into the out argument before the list is returned.
			procResult = (int) parameterprocResult.Value;
			return _returnValue;
		}
		
		/// <summary>
		/// Async form for sp_ListCompRC. It builds the parameters exactly as the synchronous one
		/// does, minus the output parameter, then awaits ToListAsync.
		/// </summary>
		public async Task<List<ListCompRC_Result>> GetListCompRCAsync(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID)
		{
			var parameterPerini = new SqlParameter
			{
				ParameterName = "@Perini",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = perini.GetValueOrDefault(),
			};
			if (!perini.HasValue)
			{
				parameterPerini.Value = DBNull.Value;
			}
			var parameterPerfin = new SqlParameter
			{
				ParameterName = "@Perfin",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = perfin.GetValueOrDefault(),
			};
			if (!perfin.HasValue)
			{
				parameterPerfin.Value = DBNull.Value;
			}
			var parametertipodocID = new SqlParameter
			{
				ParameterName = "@tipodocID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = tipodocID,
				Size = -1
			};
			if (parametertipodocID.Value == null)
			{
				parametertipodocID.Value = DBNull.Value;
			}
			var parameterclasedocs = new SqlParameter
			{
				ParameterName = "@clasedocs",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = clasedocs,
				Size = -1
			};
			if (parameterclasedocs.Value == null)
			{
				parameterclasedocs.Value = DBNull.Value;
			}
			var parameterterceroID = new SqlParameter
			{
				ParameterName = "@terceroID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = terceroID,
				Size = 12
			};
			if (parameterterceroID.Value == null)
			{
				parameterterceroID.Value = DBNull.Value;
			}
			var parameterDetalle = new SqlParameter
			{
				ParameterName = "@Detalle",
				SqlDbType = System.Data.SqlDbType.Bit,
				Direction = System.Data.ParameterDirection.Input,
				Value = detalle.GetValueOrDefault(),
			};
			if (!detalle.HasValue)
			{
				parameterDetalle.Value = DBNull.Value;
			}
			var parameterAnulados = new SqlParameter
			{
				ParameterName = "@Anulados",
				SqlDbType = System.Data.SqlDbType.Bit,
				Direction = System.Data.ParameterDirection.Input,
				Value = anulados.GetValueOrDefault(),
			};
			if (!anulados.HasValue)
			{
				parameterAnulados.Value = DBNull.Value;
			}
			var parameterareadatosID = new SqlParameter
			{
				ParameterName = "@areadatosID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = areadatosID,
				Size = -1
			};
			if (parameterareadatosID.Value == null)
			{
				parameterareadatosID.Value = DBNull.Value;
			}
			var parameterempresaID = new SqlParameter
			{
				ParameterName = "@empresaID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = empresaID,
				Size = -1
			};
			if (parameterempresaID.Value == null)
			{
				parameterempresaID.Value = DBNull.Value;
			}
			// Rows are read into a list asynchronously, and the return value of sp_ListCompRC is
			// not captured in this form.
			return await Set<ListCompRC_Result>().FromSqlRaw("EXEC [dbo].[sp_ListCompRC] @Perini, @Perfin, @tipodocID, @clasedocs, @terceroID, @Detalle, @Anulados, @areadatosID, @empresaID", parameterPerini, parameterPerfin, parametertipodocID, parameterclasedocs, parameterterceroID, parameterDetalle, parameterAnulados, parameterareadatosID, parameterempresaID).ToListAsync();
		}
		/// <summary>
		/// Discards the return code of sp_ListCompSCNI by passing a local as the out argument to
		/// the full overload.
		/// </summary>
		public List<ListCompSCNI_Result> GetListCompSCNI(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID)
		{
			int procResult;
			return GetListCompSCNI(perini, perfin, tipodocID, clasedocs, terceroID, detalle, anulados, areadatosID, empresaID, out procResult);
		}
		
		/// <summary>
		/// Synchronous call of sp_ListCompSCNI with return-code capture. Parameter building matches
		/// the NI and RC methods item for item, but each method builds its own parameters, so a
		/// change to one procedure's signature has to be applied in each method that calls it.
		/// </summary>
		public List<ListCompSCNI_Result> GetListCompSCNI(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID, out int procResult)
		{
			var parameterPerini = new SqlParameter
			{
				ParameterName = "@Perini",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = perini.GetValueOrDefault(),
			};
			if (!perini.HasValue)
			{
				parameterPerini.Value = DBNull.Value;
			}
			var parameterPerfin = new SqlParameter
			{
				ParameterName = "@Perfin",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = perfin.GetValueOrDefault(),
			};
			if (!perfin.HasValue)
			{
				parameterPerfin.Value = DBNull.Value;
			}
			var parametertipodocID = new SqlParameter
			{
				ParameterName = "@tipodocID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = tipodocID,
				Size = -1
			};
			if (parametertipodocID.Value == null)
			{
				parametertipodocID.Value = DBNull.Value;
			}
			var parameterclasedocs = new SqlParameter
			{
				ParameterName = "@clasedocs",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = clasedocs,
				Size = -1
			};
			if (parameterclasedocs.Value == null)
			{
				parameterclasedocs.Value = DBNull.Value;
			}
			var parameterterceroID = new SqlParameter
			{
				ParameterName = "@terceroID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = terceroID,
				Size = 12
			};
			if (parameterterceroID.Value == null)
			{
				parameterterceroID.Value = DBNull.Value;
			}
			// @Detalle and @Anulados are bit flags: true sends 1, false sends 0, and null sends
			// NULL.
			var parameterDetalle = new SqlParameter
			{
				ParameterName = "@Detalle",
				SqlDbType = System.Data.SqlDbType.Bit,
				Direction = System.Data.ParameterDirection.Input,
				Value = detalle.GetValueOrDefault(),
			};
			if (!detalle.HasValue)
			{
				parameterDetalle.Value = DBNull.Value;
			}
			var parameterAnulados = new SqlParameter
			{
				ParameterName = "@Anulados",
				SqlDbType = System.Data.SqlDbType.Bit,
				Direction = System.Data.ParameterDirection.Input,
				Value = anulados.GetValueOrDefault(),
			};
			if (!anulados.HasValue)
			{
				parameterAnulados.Value = DBNull.Value;
			}
			var parameterareadatosID = new SqlParameter
			{
				ParameterName = "@areadatosID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = areadatosID,
				Size = -1
			};
			if (parameterareadatosID.Value == null)
			{
				parameterareadatosID.Value = DBNull.Value;
			}
			var parameterempresaID = new SqlParameter
			{
				ParameterName = "@empresaID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = empresaID,
				Size = -1
			};
			if (parameterempresaID.Value == null)
			{
				parameterempresaID.Value = DBNull.Value;
			}
			var parameterprocResult = new SqlParameter
			{
				ParameterName = "@procResult",
				SqlDbType = System.Data.SqlDbType.Int,
				Direction = System.Data.ParameterDirection.Output
			};
			// Maps the rows of sp_ListCompSCNI onto ListCompSCNI_Result. EF Core cannot compose
			// further LINQ operators over an EXEC in FromSqlRaw, so any extra filtering has to
			// happen after ToList or inside the procedure.
			var _returnValue = Set<ListCompSCNI_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_ListCompSCNI] @Perini, @Perfin, @tipodocID, @clasedocs, @terceroID, @Detalle, @Anulados, @areadatosID, @empresaID", parameterPerini, parameterPerfin, parametertipodocID, parameterclasedocs, parameterterceroID, parameterDetalle, parameterAnulados, parameterareadatosID, parameterempresaID, parameterprocResult).ToList();
			// The returned list and procResult come from the same execution, so the status code
			// describes the rows in _returnValue.
			procResult = (int) parameterprocResult.Value;
			return _returnValue;
		}
	}
}
