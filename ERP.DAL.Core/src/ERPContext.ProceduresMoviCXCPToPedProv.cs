/*
 * Runs three SQL Server stored procedures (sp_MoviCXCP, sp_NivelaCosto and sp_PCs) through Entity
 * Framework Core raw SQL and turns their rows into lists of result objects. GetPedProv appears
 * here only as a forwarding overload. Each procedure has a synchronous method that also returns
 * the procedure's integer return code through an out parameter, and an asynchronous method that
 * leaves that code out. Convenience overloads for sp_NivelaCosto, sp_PCs and GetPedProv drop the
 * code. Every method that runs SQL first builds one SqlParameter per argument, replacing a null
 * argument with DBNull.Value so the procedure receives SQL NULL. It then runs one EXEC statement
 * whose placeholders bind to those parameters by name.
 */
using Fennetix.Common;
using ERP.Constants;
using ERP.Entities;
using ERP.Entities.Mobile;
using ERP.Entities.Results;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Common;
using System.Threading.Tasks;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
		public List<MoviCXCP_Result> GetMoviCXCP(DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string terceros, string ccostos, string documentos, int? cxcp, bool? anticipos, bool? vercarterasuc, string areadatosID, string empresaID, bool? consolidado, out Int32 procResult)
		{
			// A Date parameter sends only the date part of the DateTime, so any time of day on
			// periniD is dropped before the procedure sees it.
			var periniDParam = new SqlParameter
			{
				ParameterName = "@PeriniD",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = periniD.GetValueOrDefault(),
			};
			// Value was first set from GetValueOrDefault, which gives DateTime.MinValue for a null
			// argument. Overwriting it with DBNull.Value makes the procedure receive NULL rather
			// than that minimum date.
			if (periniD == null)
			{
				periniDParam.Value = DBNull.Value;
			}
			var perfinDParam = new SqlParameter
			{
				ParameterName = "@PerfinD",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = perfinD.GetValueOrDefault(),
			};
			if (perfinD == null)
			{
				perfinDParam.Value = DBNull.Value;
			}
			// For a null historico, GetValueOrDefault yields false. The check below replaces that
			// with DBNull.Value, so the procedure can tell an absent flag (NULL) from an explicit
			// 0.
			var historicoParam = new SqlParameter
			{
				ParameterName = "@Historico",
				SqlDbType = System.Data.SqlDbType.Bit,
				Direction = System.Data.ParameterDirection.Input,
				Value = historico.GetValueOrDefault(),
			};
			if (historico == null)
			{
				historicoParam.Value = DBNull.Value;
			}
			// Size -1 declares the parameter as nvarchar(max), so a long cuentas string is sent
			// whole rather than cut to a fixed length.
			var cuentasParam = new SqlParameter
			{
				ParameterName = "@cuentas",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = cuentas,
                Size = -1,
            };
			// String arguments are stored in Value directly, so the null test is on the parameter
			// itself. SqlClient treats a null Value as a parameter that was not supplied, not as
			// NULL, so it must become DBNull.Value. An empty string is not null and is sent as an
			// empty string.
			if (cuentasParam.Value == null)
			{
				cuentasParam.Value = DBNull.Value;
			}
			var tercerosParam = new SqlParameter
			{
				ParameterName = "@terceros",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = terceros,
                Size = -1,
            };
			if (tercerosParam.Value == null)
			{
				tercerosParam.Value = DBNull.Value;
			}
			var ccostosParam = new SqlParameter
			{
				ParameterName = "@ccostos",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = ccostos,
                Size = -1,
            };
			if (ccostosParam.Value == null)
			{
				ccostosParam.Value = DBNull.Value;
			}
			var documentosParam = new SqlParameter
			{
				ParameterName = "@documentos",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = documentos,
                Size = -1,
            };
			if (documentosParam.Value == null)
			{
				documentosParam.Value = DBNull.Value;
			}
			// Precision 10 and Scale 0 describe a whole number of up to ten digits, which covers
			// the whole int range. A null cxcp would otherwise be sent as the default 0, and the
			// check below sends NULL instead.
			var cxcpParam = new SqlParameter
			{
				ParameterName = "@cxcp",
				SqlDbType = System.Data.SqlDbType.Int,
				Direction = System.Data.ParameterDirection.Input,
				Value = cxcp.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
			if (cxcp == null)
			{
				cxcpParam.Value = DBNull.Value;
			}
			// The two bit flags here follow the same pattern as historico. A null anticipos or
			// vercarterasuc reaches the procedure as NULL, while false reaches it as 0.
			var anticiposParam = new SqlParameter
			{
				ParameterName = "@anticipos",
				SqlDbType = System.Data.SqlDbType.Bit,
				Direction = System.Data.ParameterDirection.Input,
				Value = anticipos.GetValueOrDefault(),
			};
			if (anticipos == null)
			{
				anticiposParam.Value = DBNull.Value;
			}
			var vercarterasucParam = new SqlParameter
			{
				ParameterName = "@vercarterasuc",
				SqlDbType = System.Data.SqlDbType.Bit,
				Direction = System.Data.ParameterDirection.Input,
				Value = vercarterasuc.GetValueOrDefault(),
			};
			if (vercarterasuc == null)
			{
				vercarterasucParam.Value = DBNull.Value;
			}
			var areadatosIDParam = new SqlParameter
			{
				ParameterName = "@areadatosID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = areadatosID,
                Size = -1,
            };
			if (areadatosIDParam.Value == null)
			{
				areadatosIDParam.Value = DBNull.Value;
			}
			var empresaIDParam = new SqlParameter
			{
				ParameterName = "@empresaID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = empresaID,
                Size = -1,
            };
			if (empresaIDParam.Value == null)
			{
				empresaIDParam.Value = DBNull.Value;
			}
			// consolidado is the last input in the EXEC text, so it must stay the final positional
			// argument before the output parameter is added.
			var consolidadoParam = new SqlParameter
			{
				ParameterName = "@consolidado",
				SqlDbType = System.Data.SqlDbType.Bit,
				Direction = System.Data.ParameterDirection.Input,
				Value = consolidado.GetValueOrDefault(),
			};
			if (consolidado == null)
			{
				consolidadoParam.Value = DBNull.Value;
			}
			// This output-only parameter receives the procedure's RETURN value through the "EXEC
			// @procResult =" form of the statement. It carries no input value.
			var procResultParam = new SqlParameter
			{
				ParameterName = "@procResult",
				SqlDbType = System.Data.SqlDbType.Int,
				Direction = System.Data.ParameterDirection.Output,
			};
			// FromSqlRaw binds each @name placeholder to the SqlParameter with that name, but the
			// procedure receives the arguments by position. Reordering the placeholders would
			// therefore shift values into the wrong procedure arguments. The returned columns must
			// map onto MoviCXCP_Result. No LINQ operator sits before ToList because EF Core cannot
			// compose more query text over an EXEC statement.
			var cxc = Set<MoviCXCP_Result>()
				.FromSqlRaw("EXEC @procResult = [dbo].[sp_MoviCXCP] @PeriniD, @PerfinD, @Historico, @cuentas, @terceros, @ccostos, @documentos, @cxcp, @anticipos, @vercarterasuc, @areadatosID, @empresaID, @consolidado", periniDParam, perfinDParam, historicoParam, cuentasParam, tercerosParam, ccostosParam, documentosParam, cxcpParam, anticiposParam, vercarterasucParam, areadatosIDParam, empresaIDParam, consolidadoParam, procResultParam)
				.ToList();
				
			// This is read only after ToList has drained the reader, because SqlClient fills
			// output and return values when the result set is closed. Reading it earlier would
			// find no value yet.
			procResult = (Int32)procResultParam.Value;
			return cxc;
		}
		public async Task<List<MoviCXCP_Result>> GetMoviCXCPAsync(DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string terceros, string ccostos, string documentos, int? cxcp, bool? anticipos, bool? vercarterasuc, string areadatosID, string empresaID, bool? consolidado)
		{
			// These parameters duplicate the synchronous method's. A change to any name, type,
			// size or order has to be made in both methods, or the two calls will send the
			// procedure different arguments.
			var periniDParam = new SqlParameter
			{
				ParameterName = "@PeriniD",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = periniD.GetValueOrDefault(),
			};
			if (periniD == null)
			{
				periniDParam.Value = DBNull.Value;
			}
			var perfinDParam = new SqlParameter
			{
				ParameterName = "@PerfinD",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = perfinD.GetValueOrDefault(),
			};
			if (perfinD == null)
			{
				perfinDParam.Value = DBNull.Value;
			}
			var historicoParam = new SqlParameter
			{
				ParameterName = "@Historico",
				SqlDbType = System.Data.SqlDbType.Bit,
				Direction = System.Data.ParameterDirection.Input,
				Value = historico.GetValueOrDefault(),
			};
			if (historico == null)
			{
				historicoParam.Value = DBNull.Value;
			}
			var cuentasParam = new SqlParameter
			{
				ParameterName = "@cuentas",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = cuentas,
                Size = -1,
            };
			if (cuentasParam.Value == null)
			{
				cuentasParam.Value = DBNull.Value;
			}
			var tercerosParam = new SqlParameter
			{
				ParameterName = "@terceros",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = terceros,
                Size = -1,
            };
			if (tercerosParam.Value == null)
			{
				tercerosParam.Value = DBNull.Value;
			}
			var ccostosParam = new SqlParameter
			{
				ParameterName = "@ccostos",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = ccostos,
                Size = -1,
            };
			if (ccostosParam.Value == null)
			{
				ccostosParam.Value = DBNull.Value;
			}
			var documentosParam = new SqlParameter
			{
				ParameterName = "@documentos",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = documentos,
                Size = -1,
            };
			if (documentosParam.Value == null)
			{
				documentosParam.Value = DBNull.Value;
			}
			var cxcpParam = new SqlParameter
			{
				ParameterName = "@cxcp",
				SqlDbType = System.Data.SqlDbType.Int,
				Direction = System.Data.ParameterDirection.Input,
				Value = cxcp.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
			if (cxcp == null)
			{
				cxcpParam.Value = DBNull.Value;
			}
			var anticiposParam = new SqlParameter
			{
				ParameterName = "@anticipos",
				SqlDbType = System.Data.SqlDbType.Bit,
				Direction = System.Data.ParameterDirection.Input,
				Value = anticipos.GetValueOrDefault(),
			};
			if (anticipos == null)
			{
				anticiposParam.Value = DBNull.Value;
			}
			var vercarterasucParam = new SqlParameter
			{
				ParameterName = "@vercarterasuc",
				SqlDbType = System.Data.SqlDbType.Bit,
				Direction = System.Data.ParameterDirection.Input,
				Value = vercarterasuc.GetValueOrDefault(),
			};
			if (vercarterasuc == null)
			{
				vercarterasucParam.Value = DBNull.Value;
			}
			var areadatosIDParam = new SqlParameter
			{
				ParameterName = "@areadatosID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = areadatosID,
                Size = -1,
            };
			if (areadatosIDParam.Value == null)
			{
				areadatosIDParam.Value = DBNull.Value;
			}
			var empresaIDParam = new SqlParameter
			{
				ParameterName = "@empresaID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = empresaID,
                Size = -1,
            };
			if (empresaIDParam.Value == null)
			{
				empresaIDParam.Value = DBNull.Value;
			}
			var consolidadoParam = new SqlParameter
			{
				ParameterName = "@consolidado",
				SqlDbType = System.Data.SqlDbType.Bit,
				Direction = System.Data.ParameterDirection.Input,
				Value = consolidado.GetValueOrDefault(),
			};
			if (consolidado == null)
			{
				consolidadoParam.Value = DBNull.Value;
			}



			// Awaiting ToListAsync reads every row before the list is returned. The statement
			// lists the same thirteen placeholders as the synchronous call, minus the return-value
			// assignment.
			return await Set<MoviCXCP_Result>()
				.FromSqlRaw("EXEC [dbo].[sp_MoviCXCP] @PeriniD, @PerfinD, @Historico, @cuentas, @terceros, @ccostos, @documentos, @cxcp, @anticipos, @vercarterasuc, @areadatosID, @empresaID, @consolidado", periniDParam, perfinDParam, historicoParam, cuentasParam, tercerosParam, ccostosParam, documentosParam, cxcpParam, anticiposParam, vercarterasucParam, areadatosIDParam, empresaIDParam, consolidadoParam)
				.ToListAsync();
		}
		/// <summary>
		/// Convenience overload that forwards all eight arguments to the out-parameter version and
		/// returns only its rows. The local is set to 0 only so it can be passed as the out
		/// argument, and the call then overwrites it.
		/// </summary>
		public List<NivelaCosto_Result> GetNivelaCosto(DateTime? fechasaldo, DateTime? fechaparaproxcosto, string grupoctasID, string bodegaID, string grupoID, string areadatosID, string articuloID, string empresaID)
		{
			int procResult = 0;
			return GetNivelaCosto(fechasaldo, fechaparaproxcosto, grupoctasID, bodegaID, grupoID, areadatosID, articuloID, empresaID, out procResult);
		}

		/// <summary>
		/// Runs sp_NivelaCosto with two dates and six string filters. It returns the rows and the
		/// procedure's return value in the same way as GetMoviCXCP, with the return value read only
		/// after the rows are fully consumed.
		/// </summary>
		public List<NivelaCosto_Result> GetNivelaCosto(DateTime? fechasaldo, DateTime? fechaparaproxcosto, string grupoctasID, string bodegaID, string grupoID, string areadatosID, string articuloID, string empresaID, out Int32 procResult)
		{
			// Like the other Date parameters, fechasaldo loses any time of day. A null argument
			// becomes NULL by the check below instead of DateTime.MinValue.
			var fechasaldoParam = new SqlParameter
			{
				ParameterName = "@fechasaldo",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = fechasaldo.GetValueOrDefault(),
			};
			if (fechasaldo == null)
			{
				fechasaldoParam.Value = DBNull.Value;
			}
			var fechaparaproxcostoParam = new SqlParameter
			{
				ParameterName = "@Fechaparaproxcosto",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = fechaparaproxcosto.GetValueOrDefault(),
			};
			if (fechaparaproxcosto == null)
			{
				fechaparaproxcostoParam.Value = DBNull.Value;
			}
			// The string filters from here on are all nvarchar(max) and become NULL when their
			// argument is null. An empty string passes through unchanged and is not turned into
			// NULL.
			var grupoctasIDParam = new SqlParameter
			{
				ParameterName = "@grupoctasID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = grupoctasID,
                Size = -1,
            };
			if (grupoctasIDParam.Value == null)
			{
				grupoctasIDParam.Value = DBNull.Value;
			}
			var bodegaIDParam = new SqlParameter
			{
				ParameterName = "@bodegaID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = bodegaID,
                Size = -1,
            };
			if (bodegaIDParam.Value == null)
			{
				bodegaIDParam.Value = DBNull.Value;
			}
			var grupoIDParam = new SqlParameter
			{
				ParameterName = "@grupoID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = grupoID,
                Size = -1,
            };
			if (grupoIDParam.Value == null)
			{
				grupoIDParam.Value = DBNull.Value;
			}
			var areadatosIDParam = new SqlParameter
			{
				ParameterName = "@areadatosID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = areadatosID,
                Size = -1,
            };
			if (areadatosIDParam.Value == null)
			{
				areadatosIDParam.Value = DBNull.Value;
			}
			var articuloIDParam = new SqlParameter
			{
				ParameterName = "@articuloID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = articuloID,
                Size = -1,
            };
			if (articuloIDParam.Value == null)
			{
				articuloIDParam.Value = DBNull.Value;
			}
			var empresaIDParam = new SqlParameter
			{
				ParameterName = "@empresaID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = empresaID,
                Size = -1,
            };
			if (empresaIDParam.Value == null)
			{
				empresaIDParam.Value = DBNull.Value;
			}
			// Receives sp_NivelaCosto's RETURN value. It must be passed to FromSqlRaw along with
			// the inputs, or the @procResult placeholder in the statement has nothing to bind to.
			var procResultParam = new SqlParameter
			{
				ParameterName = "@procResult",
				SqlDbType = System.Data.SqlDbType.Int,
				Direction = System.Data.ParameterDirection.Output,
			};
			// The eight input placeholders must appear in the same order as sp_NivelaCosto's
			// declared parameters, since EXEC passes them by position. The result columns map onto
			// NivelaCosto_Result.
			var result = Set<NivelaCosto_Result>()
				.FromSqlRaw("EXEC @procResult = [dbo].[sp_NivelaCosto] @fechasaldo, @Fechaparaproxcosto, @grupoctasID, @bodegaID, @grupoID, @areadatosID, @articuloID, @empresaID", fechasaldoParam, fechaparaproxcostoParam, grupoctasIDParam, bodegaIDParam, grupoIDParam, areadatosIDParam, articuloIDParam, empresaIDParam, procResultParam)
				.ToList();
				
			// Safe to read only here, after ToList has closed the result set and SqlClient has
			// copied the return value into the output parameter.
			procResult = (Int32)procResultParam.Value;
			return result;
		}
		/// <summary>
		/// Asynchronous form of GetNivelaCosto with identical parameter handling. Because its EXEC
		/// text has no return-value assignment, no procedure status is exposed.
		/// </summary>
		public async Task<List<NivelaCosto_Result>> GetNivelaCostoAsync(DateTime? fechasaldo, DateTime? fechaparaproxcosto, string grupoctasID, string bodegaID, string grupoID, string areadatosID, string articuloID, string empresaID)
		{
			// This parameter list must stay in step with the synchronous overload, because both
			// methods call the same procedure with the same positional arguments.
			var fechasaldoParam = new SqlParameter
			{
				ParameterName = "@fechasaldo",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = fechasaldo.GetValueOrDefault(),
			};
			if (fechasaldo == null)
			{
				fechasaldoParam.Value = DBNull.Value;
			}
			var fechaparaproxcostoParam = new SqlParameter
			{
				ParameterName = "@Fechaparaproxcosto",
				SqlDbType = System.Data.SqlDbType.Date,
				Direction = System.Data.ParameterDirection.Input,
				Value = fechaparaproxcosto.GetValueOrDefault(),
			};
			if (fechaparaproxcosto == null)
			{
				fechaparaproxcostoParam.Value = DBNull.Value;
			}
			var grupoctasIDParam = new SqlParameter
			{
				ParameterName = "@grupoctasID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = grupoctasID,
                Size = -1,
            };
			if (grupoctasIDParam.Value == null)
			{
				grupoctasIDParam.Value = DBNull.Value;
			}
			var bodegaIDParam = new SqlParameter
			{
				ParameterName = "@bodegaID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = bodegaID,
                Size = -1,
            };
			if (bodegaIDParam.Value == null)
			{
				bodegaIDParam.Value = DBNull.Value;
			}
			var grupoIDParam = new SqlParameter
			{
				ParameterName = "@grupoID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = grupoID,
                Size = -1,
            };
			if (grupoIDParam.Value == null)
			{
				grupoIDParam.Value = DBNull.Value;
			}
			var areadatosIDParam = new SqlParameter
			{
				ParameterName = "@areadatosID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = areadatosID,
                Size = -1,
            };
			if (areadatosIDParam.Value == null)
			{
				areadatosIDParam.Value = DBNull.Value;
			}
			var articuloIDParam = new SqlParameter
			{
				ParameterName = "@articuloID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = articuloID,
                Size = -1,
            };
			if (articuloIDParam.Value == null)
			{
				articuloIDParam.Value = DBNull.Value;
			}
			var empresaIDParam = new SqlParameter
			{
				ParameterName = "@empresaID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = empresaID,
                Size = -1,
            };
			if (empresaIDParam.Value == null)
			{
				empresaIDParam.Value = DBNull.Value;
			}



			// All rows are read asynchronously into a list. As with the other raw EXEC calls, the
			// query is not composed further before materialization.
			return await Set<NivelaCosto_Result>()
				.FromSqlRaw("EXEC [dbo].[sp_NivelaCosto] @fechasaldo, @Fechaparaproxcosto, @grupoctasID, @bodegaID, @grupoID, @areadatosID, @articuloID, @empresaID", fechasaldoParam, fechaparaproxcostoParam, grupoctasIDParam, bodegaIDParam, grupoIDParam, areadatosIDParam, articuloIDParam, empresaIDParam)
				.ToListAsync();
		}
		/// <summary>
		/// Convenience overload that forwards empresaID to the out-parameter version and keeps only
		/// the returned rows, discarding the procedure's status code.
		/// </summary>
		public List<PCs_Result> GetPCs(string empresaID)
		{
			int procResult = 0;
			return GetPCs(empresaID, out procResult);
		}

		/// <summary>
		/// Runs sp_PCs with empresaID as its only input, returning the rows as PCs_Result objects
		/// and the procedure's return value through procResult.
		/// </summary>
		public List<PCs_Result> GetPCs(string empresaID, out Int32 procResult)
		{
			var empresaIDParam = new SqlParameter
			{
				ParameterName = "@empresaID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = empresaID,
                Size = -1,
            };
			// A null empresaID is sent as NULL instead of being treated as a missing parameter,
			// which would make the procedure call fail for lack of its argument.
			if (empresaIDParam.Value == null)
			{
				empresaIDParam.Value = DBNull.Value;
			}
			var procResultParam = new SqlParameter
			{
				ParameterName = "@procResult",
				SqlDbType = System.Data.SqlDbType.Int,
				Direction = System.Data.ParameterDirection.Output,
			};
			// The return value is captured by the "EXEC @procResult =" form, with the output
			// parameter passed alongside the single input.
			var result = Set<PCs_Result>()
				.FromSqlRaw("EXEC @procResult = [dbo].[sp_PCs] @empresaID", empresaIDParam, procResultParam)
				.ToList();
				
			// Assigned after ToList because the output value is available only once the result set
			// has been fully read and closed.
			procResult = (Int32)procResultParam.Value;
			return result;
		}
		/// <summary>
		/// Asynchronous form of GetPCs. It sends the same single nvarchar(max) parameter but does
		/// not capture the procedure's return code.
		/// </summary>
		public async Task<List<PCs_Result>> GetPCsAsync(string empresaID)
		{
			var empresaIDParam = new SqlParameter
			{
				ParameterName = "@empresaID",
				SqlDbType = System.Data.SqlDbType.NVarChar,
				Direction = System.Data.ParameterDirection.Input,
				Value = empresaID,
                Size = -1,
            };
			if (empresaIDParam.Value == null)
			{
				empresaIDParam.Value = DBNull.Value;
			}



			// Reads every sp_PCs row asynchronously into a list. The statement carries only the
			// input placeholder.
			return await Set<PCs_Result>()
				.FromSqlRaw("EXEC [dbo].[sp_PCs] @empresaID", empresaIDParam)
				.ToListAsync();
		}
		/// <summary>
		/// Forwards all fifteen arguments, in the same order, to the GetPedProv overload that also
		/// takes out procResult, then returns its rows and discards the status code it reports.
		/// </summary>
		public List<PedProv_Result> GetPedProv(DateTime? perini, DateTime? perfin, string proveedorID, string bodegaID, string bodegarotacionID, int? clasePed, int? diasMuestra, int? diasPedido, bool? restarSaldo, int? diasMinimos, int? diasMaximos, string articuloIds, DateTime? periodoSaldoArt, string areadatosID, string empresaID)
		{
			// Starts at 0 only so it can be passed as the out argument. The called overload
			// overwrites it, and the value is then ignored.
			int procResult = 0;
			return GetPedProv(perini, perfin, proveedorID, bodegaID, bodegarotacionID, clasePed, diasMuestra, diasPedido, restarSaldo, diasMinimos, diasMaximos, articuloIds, periodoSaldoArt, areadatosID, empresaID, out procResult);
		}
    }
}
