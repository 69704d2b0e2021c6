/*
 * Runs SQL Server stored procedures through the EF Core context and maps their rows onto result
 * types obtained with Set<T>(). Each wrapper builds one typed SqlParameter per procedure argument,
 * turning an unset nullable date or bool, or a null string, into DBNull. It then passes them in an
 * EXEC text to FromSqlRaw and reads the rows with ToList or ToListAsync. Synchronous variants also
 * bind an output parameter to the procedure's return status and return it through an out argument
 * once the rows are read; overloads without that argument call them and discard it. Async variants
 * send the same inputs but leave the return status out.
 */
using ERP.DAL.Core.Mapping;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Entities.Results;

#nullable disable
namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        #region "Table-valued Functions"

        #region "GetItcontab2"

        /// <summary>
        /// Calls spItcontab2 with a date range, a tercero, a document type, an account range and an
        /// empresa, and returns its rows plus the procedure's return status in procResult. Unlike
        /// the GetItems, GetItprestacionsocialList and GetLibroAuxiliarCuentas groups, this one has
        /// no overload that drops procResult, so callers must supply an out variable.
        /// </summary>
        public List<Itcontab2_Result> GetItcontab2(DateTime? perini, DateTime? perfin, string terceroID, string tipodocID, string ctadesde, string ctahasta, string empresaID, out int procResult)
        {
            // SqlDbType.Date carries no time of day, so a perini holding an afternoon time reaches
            // the procedure as its bare date. GetValueOrDefault only fills in a placeholder that
            // the check below replaces when perini is unset.
            var paramPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            // An unset value has to become DBNull explicitly, because ADO.NET treats a parameter
            // whose Value is null as not supplied rather than as SQL NULL.
            if (!perini.HasValue)
            {
                paramPerini.Value = DBNull.Value;
            }
            // Handled like perini; nothing here checks that perfin falls on or after perini, so
            // the range is passed exactly as given.
            var paramPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                paramPerfin.Value = DBNull.Value;
            }
            // Size 12 caps the text sent for terceroID, so a 15-character ID reaches the procedure
            // as its first 12 characters.
            var paramterceroID = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceroID,
                Size = 12,
            };
            // Only null becomes DBNull; an empty string is not null and is sent as an empty
            // nvarchar value, not as NULL.
            if (paramterceroID.Value == null)
            {
                paramterceroID.Value = DBNull.Value;
            }
            // Size 4 limits tipodocID, so a six-character value is cut to its first four
            // characters before it is sent.
            var paramtipodocID = new SqlParameter
            {
                ParameterName = "@tipodocID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipodocID,
                Size = 4,
            };
            if (paramtipodocID.Value == null)
            {
                paramtipodocID.Value = DBNull.Value;
            }
            // Both ends of the account range share the 15-character limit; nothing here checks
            // that ctadesde sorts before ctahasta.
            var paramctadesde = new SqlParameter
            {
                ParameterName = "@ctadesde",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ctadesde,
                Size = 15,
            };
            if (paramctadesde.Value == null)
            {
                paramctadesde.Value = DBNull.Value;
            }
            var paramctahasta = new SqlParameter
            {
                ParameterName = "@ctahasta",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ctahasta,
                Size = 15,
            };
            if (paramctahasta.Value == null)
            {
                paramctahasta.Value = DBNull.Value;
            }
            // Size -1 maps to nvarchar(max), so empresaID is sent without a length cap.
            var paramempresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (paramempresaID.Value == null)
            {
                paramempresaID.Value = DBNull.Value;
            }

            // Output-only Int parameter with no input value; the EXEC text assigns the procedure's
            // return status to it.
            var paramProcResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // The procedure receives its arguments in the order they follow its name in this text,
            // so that order must match the procedure's declared argument order; each placeholder
            // must also match a SqlParameter name in the list. Set<Itcontab2_Result>() requires
            // that type to be part of the context's model. An EXEC text can't be composed with
            // further LINQ operators, so the rows are materialized directly with ToList.
            var _result = Set<Itcontab2_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spItcontab2] @Perini, @Perfin, @terceroID, @tipodocID, @ctadesde, @ctahasta, @empresaID", paramPerini, paramPerfin, paramterceroID, paramtipodocID, paramctadesde, paramctahasta, paramempresaID, paramProcResult).ToList();
            // Output parameter values are filled in only after all result rows have been read,
            // which ToList has done by this point, so this read has to stay after the
            // materialization.
            procResult = (int)paramProcResult.Value;
            return _result;
        }

        /// <summary>
        /// Async form of GetItcontab2 with the same inputs; an async method can't have out
        /// parameters, so the return status is neither bound nor returned.
        /// </summary>
        public async Task<List<Itcontab2_Result>> GetItcontab2Async(DateTime? perini, DateTime? perfin, string terceroID, string tipodocID, string ctadesde, string ctahasta, string empresaID)
        {
            var paramPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                paramPerini.Value = DBNull.Value;
            }
            var paramPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                paramPerfin.Value = DBNull.Value;
            }
            var paramterceroID = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceroID,
                Size = 12,
            };
            if (paramterceroID.Value == null)
            {
                paramterceroID.Value = DBNull.Value;
            }
            var paramtipodocID = new SqlParameter
            {
                ParameterName = "@tipodocID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipodocID,
                Size = 4,
            };
            if (paramtipodocID.Value == null)
            {
                paramtipodocID.Value = DBNull.Value;
            }
            var paramctadesde = new SqlParameter
            {
                ParameterName = "@ctadesde",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ctadesde,
                Size = 15,
            };
            if (paramctadesde.Value == null)
            {
                paramctadesde.Value = DBNull.Value;
            }
            var paramctahasta = new SqlParameter
            {
                ParameterName = "@ctahasta",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ctahasta,
                Size = 15,
            };
            if (paramctahasta.Value == null)
            {
                paramctahasta.Value = DBNull.Value;
            }
            var paramempresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (paramempresaID.Value == null)
            {
                paramempresaID.Value = DBNull.Value;
            }

            // Same EXEC text minus the @procResult assignment, with the same positional argument
            // order.
            return await Set<Itcontab2_Result>().FromSqlRaw("EXEC [dbo].[spItcontab2] @Perini, @Perfin, @terceroID, @tipodocID, @ctadesde, @ctahasta, @empresaID", paramPerini, paramPerfin, paramterceroID, paramtipodocID, paramctadesde, paramctahasta, paramempresaID).ToListAsync();
        }

        #endregion

        #region "GetItems"

        /// <summary>
        /// Runs spItems through the overload below and discards the return status in a local.
        /// </summary>
        public List<Items_Result> GetItems(DateTime? perini, DateTime? perfin, string terceroID, string tipodocID, string empresaID)
        {
            int procResult;
            return GetItems(perini, perfin, terceroID, tipodocID, empresaID, out procResult);
        }
        /// <summary>
        /// Calls spItems with a date range, a tercero, a document type and an empresa, and returns
        /// its rows plus the return status; the parameter handling matches GetItcontab2 without the
        /// account range.
        /// </summary>
        public List<Items_Result> GetItems(DateTime? perini, DateTime? perfin, string terceroID, string tipodocID, string empresaID, out int procResult)
        {
            var paramPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                paramPerini.Value = DBNull.Value;
            }
            var paramPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                paramPerfin.Value = DBNull.Value;
            }
            // terceroID is capped at 12 characters here, as in GetItcontab2, while
            // GetLibroAuxiliarCuentas allows 20.
            var paramterceroID = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceroID,
                Size = 12,
            };
            if (paramterceroID.Value == null)
            {
                paramterceroID.Value = DBNull.Value;
            }
            var paramtipodocID = new SqlParameter
            {
                ParameterName = "@tipodocID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipodocID,
                Size = 4,
            };
            if (paramtipodocID.Value == null)
            {
                paramtipodocID.Value = DBNull.Value;
            }
            var paramempresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (paramempresaID.Value == null)
            {
                paramempresaID.Value = DBNull.Value;
            }

            // Holds the procedure's return status, assigned by the EXEC text below.
            var paramProcResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // Five inputs follow the procedure name in declaration order; a new argument to
            // spItems needs both a SqlParameter in this list and a placeholder at the right
            // position in the text.
            var _result = Set<Items_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spItems] @Perini, @Perfin, @terceroID, @tipodocID, @empresaID", paramPerini, paramPerfin, paramterceroID, paramtipodocID, paramempresaID, paramProcResult).ToList();
            // Read only after ToList has consumed every row, since output values are not set
            // before then.
            procResult = (int)paramProcResult.Value;
            return _result;
        }

        /// <summary>
        /// Async form of GetItems; because async methods can't have out parameters, the return
        /// status is not requested.
        /// </summary>
        public async Task<List<Items_Result>> GetItemsAsync(DateTime? perini, DateTime? perfin, string terceroID, string tipodocID, string empresaID)
        {
            var paramPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                paramPerini.Value = DBNull.Value;
            }
            var paramPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                paramPerfin.Value = DBNull.Value;
            }
            var paramterceroID = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceroID,
                Size = 12,
            };
            if (paramterceroID.Value == null)
            {
                paramterceroID.Value = DBNull.Value;
            }
            var paramtipodocID = new SqlParameter
            {
                ParameterName = "@tipodocID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipodocID,
                Size = 4,
            };
            if (paramtipodocID.Value == null)
            {
                paramtipodocID.Value = DBNull.Value;
            }
            var paramempresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (paramempresaID.Value == null)
            {
                paramempresaID.Value = DBNull.Value;
            }

            // Same five placeholders in the same order as the synchronous call, without the
            // return-status assignment.
            return await Set<Items_Result>().FromSqlRaw("EXEC [dbo].[spItems] @Perini, @Perfin, @terceroID, @tipodocID, @empresaID", paramPerini, paramPerfin, paramterceroID, paramtipodocID, paramempresaID).ToListAsync();
        }

        #endregion

        #region "GetItprestacionsocialList"

        /// <summary>
        /// Runs spItprestacionsocialList through the overload below and discards the return status.
        /// </summary>
        public List<ItprestacionsocialList_Result> GetItprestacionsocialList(string contratos, DateTime? perini, DateTime? perfin)
        {
            int procResult;
            return GetItprestacionsocialList(contratos, perini, perfin, out procResult);
        }
        /// <summary>
        /// Calls spItprestacionsocialList with a contratos string and a date range, returning its
        /// rows and the procedure's return status.
        /// </summary>
        public List<ItprestacionsocialList_Result> GetItprestacionsocialList(string contratos, DateTime? perini, DateTime? perfin, out int procResult)
        {
            // contratos goes as one nvarchar value capped at 300 characters; its content is not
            // parsed here, and a 320-character value reaches the procedure as its first 300
            // characters.
            var paramContratos = new SqlParameter
            {
                ParameterName = "@Contratos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = contratos,
                Size = 300,
            };
            // A null contratos becomes SQL NULL; without this the parameter would count as not
            // supplied.
            if (paramContratos.Value == null)
            {
                paramContratos.Value = DBNull.Value;
            }
            var paramPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                paramPerini.Value = DBNull.Value;
            }
            var paramPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                paramPerfin.Value = DBNull.Value;
            }

            // Receives the return status set by the EXEC text below.
            var paramProcResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // Contratos comes first, before the dates, matching the argument order of
            // spItprestacionsocialList.
            var _result = Set<ItprestacionsocialList_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spItprestacionsocialList] @Contratos, @Perini, @Perfin", paramContratos, paramPerini, paramPerfin, paramProcResult).ToList();
            // Valid here because ToList has already read every row.
            procResult = (int)paramProcResult.Value;
            return _result;
        }

        /// <summary>
        /// Async form of GetItprestacionsocialList with the same inputs and no return status.
        /// </summary>
        public async Task<List<ItprestacionsocialList_Result>> GetItprestacionsocialListAsync(string contratos, DateTime? perini, DateTime? perfin)
        {
            var paramContratos = new SqlParameter
            {
                ParameterName = "@Contratos",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = contratos,
                Size = 300,
            };
            if (paramContratos.Value == null)
            {
                paramContratos.Value = DBNull.Value;
            }
            var paramPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                paramPerini.Value = DBNull.Value;
            }
            var paramPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                paramPerfin.Value = DBNull.Value;
            }

            // Same three placeholders in the same order as the synchronous call.
            return await Set<ItprestacionsocialList_Result>().FromSqlRaw("EXEC [dbo].[spItprestacionsocialList] @Contratos, @Perini, @Perfin", paramContratos, paramPerini, paramPerfin).ToListAsync();
        }

        #endregion

        #region "GetLibroAuxiliarCuentas"

        /// <summary>
        /// Runs spLibroAuxiliarCuentas through the overload below and discards the return status.
        /// </summary>
        public List<LibroAuxiliarCuentas_Result> GetLibroAuxiliarCuentas(DateTime? perini, DateTime? perfin, string terceroID, string ctadesdeID, string ctahastaID, string tipoctasexte, bool? periodoExcluirIds, string areadatosID, bool? consolidado, string empresaID)
        {
            int procResult;
            return GetLibroAuxiliarCuentas(perini, perfin, terceroID, ctadesdeID, ctahastaID, tipoctasexte, periodoExcluirIds, areadatosID, consolidado, empresaID, out procResult);
        }
        /// <summary>
        /// Calls spLibroAuxiliarCuentas with ten inputs (a date range, tercero, account range,
        /// tipoctasexte, two bit flags, an areadatos ID and an empresa) and returns its rows plus
        /// the return status in procResult.
        /// </summary>
        public List<LibroAuxiliarCuentas_Result> GetLibroAuxiliarCuentas(DateTime? perini, DateTime? perfin, string terceroID, string ctadesdeID, string ctahastaID, string tipoctasexte, bool? periodoExcluirIds, string areadatosID, bool? consolidado, string empresaID, out int procResult)
        {
            var paramPerini = new SqlParameter
            {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if (!perini.HasValue)
            {
                paramPerini.Value = DBNull.Value;
            }
            var paramPerfin = new SqlParameter
            {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if (!perfin.HasValue)
            {
                paramPerfin.Value = DBNull.Value;
            }
            // terceroID is capped at 20 characters here, against 12 in GetItcontab2 and GetItems;
            // a 15-character ID passes intact here but is cut to 12 there.
            var paramterceroID = new SqlParameter
            {
                ParameterName = "@terceroID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = terceroID,
                Size = 20,
            };
            if (paramterceroID.Value == null)
            {
                paramterceroID.Value = DBNull.Value;
            }
            // Names here are ctadesdeID and ctahastaID, unlike ctadesde and ctahasta in
            // GetItcontab2; each must match its placeholder in the EXEC text of this method.
            var paramctadesdeID = new SqlParameter
            {
                ParameterName = "@ctadesdeID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ctadesdeID,
                Size = 15,
            };
            if (paramctadesdeID.Value == null)
            {
                paramctadesdeID.Value = DBNull.Value;
            }
            var paramctahastaID = new SqlParameter
            {
                ParameterName = "@ctahastaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = ctahastaID,
                Size = 15,
            };
            if (paramctahastaID.Value == null)
            {
                paramctahastaID.Value = DBNull.Value;
            }
            // Sent as one text value of up to 200 characters; anything longer is cut to 200.
            var paramtipoctasexte = new SqlParameter
            {
                ParameterName = "@tipoctasexte",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = tipoctasexte,
                Size = 200,
            };
            if (paramtipoctasexte.Value == null)
            {
                paramtipoctasexte.Value = DBNull.Value;
            }
            // Bit sends true as 1 and false as 0. GetValueOrDefault supplies false only as a
            // placeholder that the check below turns into DBNull, so the procedure can tell an
            // unset flag apart from false.
            var paramperiodoExcluirIds = new SqlParameter
            {
                ParameterName = "@periodoExcluirIds",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = periodoExcluirIds.GetValueOrDefault(),
            };
            if (!periodoExcluirIds.HasValue)
            {
                paramperiodoExcluirIds.Value = DBNull.Value;
            }
            // areadatosID is limited to 100 characters.
            var paramareadatosID = new SqlParameter
            {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = areadatosID,
                Size = 100,
            };
            if (paramareadatosID.Value == null)
            {
                paramareadatosID.Value = DBNull.Value;
            }
            // Handled like periodoExcluirIds: true and false go as 1 and 0, while an unset value
            // goes as NULL instead of false.
            var paramconsolidado = new SqlParameter
            {
                ParameterName = "@consolidado",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = consolidado.GetValueOrDefault(),
            };
            if (!consolidado.HasValue)
            {
                paramconsolidado.Value = DBNull.Value;
            }
            var paramempresaID = new SqlParameter
            {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = empresaID,
                Size = -1,
            };
            if (paramempresaID.Value == null)
            {
                paramempresaID.Value = DBNull.Value;
            }

            // Receives the procedure's return status through the EXEC assignment below.
            var paramProcResult = new SqlParameter
            {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output
            };

            // Ten inputs follow the procedure name in the order spLibroAuxiliarCuentas declares
            // them; reordering the SqlParameter list alone changes nothing, but reordering
            // placeholders in the text changes which value lands in which argument.
            var _result = Set<LibroAuxiliarCuentas_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spLibroAuxiliarCuentas] @Perini, @Perfin, @terceroID, @ctadesdeID, @ctahastaID, @tipoctasexte, @periodoExcluirIds, @areadatosID, @consolidado, @empresaID", paramPerini, paramPerfin, paramterceroID, paramctadesdeID, paramctahastaID, paramtipoctasexte, paramperiodoExcluirIds, paramareadatosID, paramconsolidado, paramempresaID, paramProcResult).ToList();
            // Read after ToList has consumed the result rows, when SqlClient has filled in the
            // output value.
            procResult = (int)paramProcResult.Value;
            return _result;
        }

        #endregion

        #endregion

        #region "Stored Procedures"

        #endregion
    }
}
