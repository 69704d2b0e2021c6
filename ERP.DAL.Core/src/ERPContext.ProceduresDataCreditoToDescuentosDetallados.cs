/*
 * Runs three SQL Server stored procedures through the Entity Framework Core context and maps their
 * rows onto result types using Set<T>().FromSqlRaw. Each method turns its arguments into typed
 * SqlParameter objects. A nullable or null argument is sent as DBNull.Value, so the procedure sees
 * SQL NULL rather than a default value. The EXEC text passes these parameters to the procedure by
 * position, so their order in that text must match the order the procedure declares them. The
 * synchronous overload with an out parameter also reads the procedure's integer return status
 * through an output parameter named @procResult. The other overloads either discard that status or
 * cannot get it.
 */
using ERP.Constants;
using ERP.Entities.Results;
using ERP.Entities;
using Microsoft.EntityFrameworkCore; //To handle the Db connections and table reference
using System;
using System.Collections.Generic;
using System.Data; //To handle Store procedure results and types
using Microsoft.Data.SqlClient; //To handle sql parameters
using System.Threading.Tasks;
using System.Linq;

namespace ERP.DAL.Core {
    /// <summary>
    /// DAL core class that provides access to the underlying database
    /// </summary>
    public partial class ERPContext {
        /// <summary>
        /// Builds sixteen input parameters and awaits spDataCredito, returning every row it
        /// produces as a list; an empty result set gives an empty list, not null. The procedure's
        /// return status is not captured here. The date, bit and int arguments are nullable, and
        /// the two list-like arguments (cuentas and areadatosID) are plain strings, so any
        /// combination of them can be left out as NULL.
        /// </summary>
        public async Task<List<DataCredito_Result>> GetDataCreditoAsync(DateTime? perini, DateTime? perfin, string cuentas, DateTime? per1, DateTime? per2, DateTime? fechaedad, bool? vencida, bool? nvencida, int? diasp, int? diash, int? riesgoID, int? milaje, bool? incluirCodeudor, string areadatosID, string empresaID, bool? verantici) {
            // Value is first set from GetValueOrDefault and then replaced by DBNull.Value when the
            // argument is null. For example, a null perini briefly holds DateTime.MinValue
            // (0001-01-01), but DBNull.Value is what is sent. SqlDbType.Date carries only the
            // calendar date, so any time of day on the DateTime is dropped.
            var _Perini = new SqlParameter {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if(!perini.HasValue) {
                _Perini.Value = DBNull.Value;
            }
            var _Perfin = new SqlParameter {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if(!perfin.HasValue) {
                _Perfin.Value = DBNull.Value;
            }
            // The cast to object is needed because ?? needs a common type for a string and DBNull.
            // Size -1 sends the value as nvarchar(max), so long lists of accounts are not cut
            // short. An empty string is passed through as-is and is not turned into NULL.
            var _cuentas = new SqlParameter {
                ParameterName = "@cuentas",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)cuentas ?? DBNull.Value,
                Size = -1,
            };
            var _Per1 = new SqlParameter {
                ParameterName = "@Per1",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = per1.GetValueOrDefault(),
            };
            if(!per1.HasValue) {
                _Per1.Value = DBNull.Value;
            }
            var _Per2 = new SqlParameter {
                ParameterName = "@Per2",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = per2.GetValueOrDefault(),
            };
            if(!per2.HasValue) {
                _Per2.Value = DBNull.Value;
            }
            var _fechaedad = new SqlParameter {
                ParameterName = "@fechaedad",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = fechaedad.GetValueOrDefault(),
            };
            if(!fechaedad.HasValue) {
                _fechaedad.Value = DBNull.Value;
            }
            // For bit flags, false and null reach the procedure as different values: false sends
            // 0, while a missing value sends NULL. A caller who wants to leave a flag unset must
            // pass null, not false.
            var _vencida = new SqlParameter {
                ParameterName = "@vencida",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = vencida.GetValueOrDefault(),
            };
            if(!vencida.HasValue) {
                _vencida.Value = DBNull.Value;
            }
            var _nvencida = new SqlParameter {
                ParameterName = "@nvencida",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = nvencida.GetValueOrDefault(),
            };
            if(!nvencida.HasValue) {
                _nvencida.Value = DBNull.Value;
            }
            // Precision 10 and Scale 0 describe a whole number of up to ten digits, matching the
            // int range. The NULL-versus-zero distinction holds here too: diasp of 0 sends 0, and
            // null sends NULL.
            var _diasp = new SqlParameter {
                ParameterName = "@diasp",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diasp.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if(!diasp.HasValue) {
                _diasp.Value = DBNull.Value;
            }
            var _diash = new SqlParameter {
                ParameterName = "@diash",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = diash.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if(!diash.HasValue) {
                _diash.Value = DBNull.Value;
            }
            var _riesgoID = new SqlParameter {
                ParameterName = "@riesgoID",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = riesgoID.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if(!riesgoID.HasValue) {
                _riesgoID.Value = DBNull.Value;
            }
            // Same int pattern as diasp, diash and riesgoID: a null milaje becomes NULL rather
            // than 0.
            var _milaje = new SqlParameter {
                ParameterName = "@milaje",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = milaje.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if(!milaje.HasValue) {
                _milaje.Value = DBNull.Value;
            }
            // Uses the same bit pattern as vencida, so a null incluirCodeudor and false are sent
            // as different values.
            var _IncluirCodeudor = new SqlParameter {
                ParameterName = "@IncluirCodeudor",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = incluirCodeudor.GetValueOrDefault(),
            };
            if(!incluirCodeudor.HasValue) {
                _IncluirCodeudor.Value = DBNull.Value;
            }
            // areadatosID and empresaID use the same nvarchar(max) pattern as cuentas. Null
            // becomes NULL, and no length limit is applied on the client.
            var _areadatosID = new SqlParameter {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? DBNull.Value,
                Size = -1,
            };
            var _empresaID = new SqlParameter {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? DBNull.Value,
                Size = -1,
            };
            // verantici is the last positional argument. When adding a new procedure argument, the
            // parameter object, its name in the EXEC text and its place in the argument list all
            // have to be changed together.
            var _verantici = new SqlParameter {
                ParameterName = "@verantici",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = verantici.GetValueOrDefault(),
            };
            if(!verantici.HasValue) {
                _verantici.Value = DBNull.Value;
            }
            // The SQL is run only when ToListAsync enumerates the query; FromSqlRaw itself only
            // builds it. Each @name in the text must match the ParameterName of one SqlParameter
            // supplied after it. If one is missing, SQL Server reports an undeclared variable when
            // the command runs.
            return await this.Set<DataCredito_Result>().FromSqlRaw("EXEC [dbo].[spDataCredito] @Perini, @Perfin, @cuentas, @Per1, @Per2, @fechaedad, @vencida, @nvencida, @diasp, @diash, @riesgoID, @milaje, @IncluirCodeudor, @areadatosID, @empresaID, @verantici", _Perini, _Perfin, _cuentas, _Per1, _Per2, _fechaedad, _vencida, _nvencida, _diasp, _diash, _riesgoID, _milaje, _IncluirCodeudor, _areadatosID, _empresaID, _verantici).ToListAsync();
        }

        /// <summary>
        /// Convenience overload that calls the out-parameter version and discards the return
        /// status. Callers get the same rows and the same NULL handling for every argument.
        /// </summary>
        public List<DepreciacionActivosFijos_Result> GetDepreciacionActivosFijos(string areadatosID, string activoID, int? grupoActivoID, int? ubicacionID) {
            int procResult;
            return GetDepreciacionActivosFijos(areadatosID, activoID, grupoActivoID, ubicacionID, out procResult);
        }

        /// <summary>
        /// Returns the rows of spDepreciacionActivosFijos and, through procResult, the integer the
        /// procedure returns. The two string filters and the two int filters may each be null, and
        /// they are then sent as NULL.
        /// </summary>
        public List<DepreciacionActivosFijos_Result> GetDepreciacionActivosFijos(string areadatosID, string activoID, int? grupoActivoID, int? ubicacionID, out int procResult) {
            // Size -1 sends areadatosID as nvarchar(max); null becomes NULL.
            var _areadatosID = new SqlParameter {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? DBNull.Value,
                Size = -1,
            };
            var _activoID = new SqlParameter {
                ParameterName = "@activoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)activoID ?? DBNull.Value,
                Size = -1,
            };
            // GetValueOrDefault gives 0 for a null group; the check below replaces it with DBNull
            // so that 0 is never sent by mistake.
            var _GrupoActivoID = new SqlParameter {
                ParameterName = "@GrupoActivoID",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = grupoActivoID.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if(!grupoActivoID.HasValue) {
                _GrupoActivoID.Value = DBNull.Value;
            }
            var _ubicacionID = new SqlParameter {
                ParameterName = "@ubicacionID",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = ubicacionID.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if(!ubicacionID.HasValue) {
                _ubicacionID.Value = DBNull.Value;
            }
            // This output parameter has no Value. It is filled from "EXEC @procResult = ..." with
            // the status the procedure returns, and it is not one of the procedure's own
            // arguments.
            var _procResult = new SqlParameter {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
            // ToList runs the command synchronously and reads every row. SqlClient fills output
            // parameters only after the result rows have been read and the reader closed. Because
            // of this, _procResult can only be read after this line.
            List<DepreciacionActivosFijos_Result> result = this.Set<DepreciacionActivosFijos_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spDepreciacionActivosFijos] @areadatosID, @activoID, @GrupoActivoID, @ubicacionID", _areadatosID, _activoID, _GrupoActivoID, _ubicacionID, _procResult).ToList();
            // A stored procedure's return status from EXEC @var = proc is always an integer. When
            // the procedure has no explicit RETURN it is 0, so the unboxing cast reads a plain
            // int.
            procResult = (int)_procResult.Value;
            return result;
        }

        public async Task<List<DepreciacionActivosFijos_Result>> GetDepreciacionActivosFijosAsync(string areadatosID, string activoID, int? grupoActivoID, int? ubicacionID) {
            var _areadatosID = new SqlParameter {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? DBNull.Value,
                Size = -1,
            };
            var _activoID = new SqlParameter {
                ParameterName = "@activoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)activoID ?? DBNull.Value,
                Size = -1,
            };
            // Same nullable int pattern as the synchronous version: a null group or location is
            // sent as NULL, never 0.
            var _GrupoActivoID = new SqlParameter {
                ParameterName = "@GrupoActivoID",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = grupoActivoID.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if(!grupoActivoID.HasValue) {
                _GrupoActivoID.Value = DBNull.Value;
            }
            var _ubicacionID = new SqlParameter {
                ParameterName = "@ubicacionID",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Input,
                Value = ubicacionID.GetValueOrDefault(),
                Precision = 10,
                Scale = 0,
            };
            if(!ubicacionID.HasValue) {
                _ubicacionID.Value = DBNull.Value;
            }
            // Same procedure and argument order as the synchronous version; the rows are read
            // asynchronously into a list, and no rows gives an empty list.
            return await this.Set<DepreciacionActivosFijos_Result>().FromSqlRaw("EXEC [dbo].[spDepreciacionActivosFijos] @areadatosID, @activoID, @GrupoActivoID, @ubicacionID", _areadatosID, _activoID, _GrupoActivoID, _ubicacionID).ToListAsync();
        }

        /// <summary>
        /// Convenience overload that calls the out-parameter version with all twenty filters and
        /// throws away the return status.
        /// </summary>
        public List<DescuentosDetallados_Result> GetDescuentosDetallados(DateTime? perini, DateTime? perfin, string zonaID, string ciudadID, string articuloID, string areadatosID, string bodegaID, string refprovee, string clienteID, string vendedorID, string cobradorID, string gruposter, string ccostoID, string grupoID, string lineaID, string marcaID, string proveedorID, decimal? piva, bool? resumido, string empresaID) {
            int procResult;
            return GetDescuentosDetallados(perini, perfin, zonaID, ciudadID, articuloID, areadatosID, bodegaID, refprovee, clienteID, vendedorID, cobradorID, gruposter, ccostoID, grupoID, lineaID, marcaID, proveedorID, piva, resumido, empresaID, out procResult);
        }

        /// <summary>
        /// Builds twenty input parameters plus the output status for spDescuentosDetallados. Most
        /// filters are strings sent as nvarchar(max), the two dates are date-only, piva is a
        /// decimal and resumido is a bit. A null in any position becomes NULL.
        /// </summary>
        public List<DescuentosDetallados_Result> GetDescuentosDetallados(DateTime? perini, DateTime? perfin, string zonaID, string ciudadID, string articuloID, string areadatosID, string bodegaID, string refprovee, string clienteID, string vendedorID, string cobradorID, string gruposter, string ccostoID, string grupoID, string lineaID, string marcaID, string proveedorID, decimal? piva, bool? resumido, string empresaID, out int procResult) {
            // Same date pattern as in GetDataCreditoAsync: the default date is replaced by DBNull
            // when perini has no value.
            var _Perini = new SqlParameter {
                ParameterName = "@Perini",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perini.GetValueOrDefault(),
            };
            if(!perini.HasValue) {
                _Perini.Value = DBNull.Value;
            }
            var _Perfin = new SqlParameter {
                ParameterName = "@Perfin",
                SqlDbType = System.Data.SqlDbType.Date,
                Direction = System.Data.ParameterDirection.Input,
                Value = perfin.GetValueOrDefault(),
            };
            if(!perfin.HasValue) {
                _Perfin.Value = DBNull.Value;
            }
            // zonaID and the string filters that follow all send null as NULL and an empty string
            // as an empty string, with no length limit.
            var _zonaID = new SqlParameter {
                ParameterName = "@zonaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)zonaID ?? DBNull.Value,
                Size = -1,
            };
            var _ciudadID = new SqlParameter {
                ParameterName = "@ciudadID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)ciudadID ?? DBNull.Value,
                Size = -1,
            };
            var _articuloID = new SqlParameter {
                ParameterName = "@articuloID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)articuloID ?? DBNull.Value,
                Size = -1,
            };
            var _areadatosID = new SqlParameter {
                ParameterName = "@areadatosID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)areadatosID ?? DBNull.Value,
                Size = -1,
            };
            var _bodegaID = new SqlParameter {
                ParameterName = "@bodegaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)bodegaID ?? DBNull.Value,
                Size = -1,
            };
            var _refprovee = new SqlParameter {
                ParameterName = "@refprovee",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)refprovee ?? DBNull.Value,
                Size = -1,
            };
            var _clienteID = new SqlParameter {
                ParameterName = "@clienteID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)clienteID ?? DBNull.Value,
                Size = -1,
            };
            var _vendedorID = new SqlParameter {
                ParameterName = "@vendedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)vendedorID ?? DBNull.Value,
                Size = -1,
            };
            var _cobradorID = new SqlParameter {
                ParameterName = "@cobradorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)cobradorID ?? DBNull.Value,
                Size = -1,
            };
            var _gruposter = new SqlParameter {
                ParameterName = "@gruposter",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)gruposter ?? DBNull.Value,
                Size = -1,
            };
            // Unlike the other strings, ccostoID is limited to eight characters. SqlClient sends
            // at most Size characters for a variable-length input, so "ABCDEFGHIJ" would reach the
            // procedure as "ABCDEFGH".
            var _ccostoID = new SqlParameter {
                ParameterName = "@ccostoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)ccostoID ?? DBNull.Value,
                Size = 8,
            };
            var _grupoID = new SqlParameter {
                ParameterName = "@grupoID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)grupoID ?? DBNull.Value,
                Size = -1,
            };
            var _lineaID = new SqlParameter {
                ParameterName = "@lineaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)lineaID ?? DBNull.Value,
                Size = -1,
            };
            var _marcaID = new SqlParameter {
                ParameterName = "@marcaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)marcaID ?? DBNull.Value,
                Size = -1,
            };
            var _proveedorID = new SqlParameter {
                ParameterName = "@proveedorID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)proveedorID ?? DBNull.Value,
                Size = -1,
            };
            // Precision 8 with Scale 2 allows up to six digits before the decimal point and two
            // after, so the largest value is 999999.99. For example, 19 is described to the server
            // as 19.00.
            var _piva = new SqlParameter {
                ParameterName = "@piva",
                SqlDbType = System.Data.SqlDbType.Decimal,
                Direction = System.Data.ParameterDirection.Input,
                Value = piva.GetValueOrDefault(),
                Precision = 8,
                Scale = 2,
            };
            if(!piva.HasValue) {
                _piva.Value = DBNull.Value;
            }
            // Bit flag: a null resumido is sent as NULL, which is different from false (0).
            var _Resumido = new SqlParameter {
                ParameterName = "@Resumido",
                SqlDbType = System.Data.SqlDbType.Bit,
                Direction = System.Data.ParameterDirection.Input,
                Value = resumido.GetValueOrDefault(),
            };
            if(!resumido.HasValue) {
                _Resumido.Value = DBNull.Value;
            }
            // empresaID is the last positional argument of the procedure, and it comes just before
            // the output status in the parameter list.
            var _empresaID = new SqlParameter {
                ParameterName = "@empresaID",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Direction = System.Data.ParameterDirection.Input,
                Value = (object)empresaID ?? DBNull.Value,
                Size = -1,
            };
            // Receives the status set by "EXEC @procResult = ..."; it is not passed to the
            // procedure as an argument.
            var _procResult = new SqlParameter {
                ParameterName = "@procResult",
                SqlDbType = System.Data.SqlDbType.Int,
                Direction = System.Data.ParameterDirection.Output,
            };
            // The EXEC text lists the twenty procedure arguments in the order they are declared.
            // The SqlParameter array must contain each name used in that text, including
            // @procResult. ToList reads every row before the output value becomes available.
            List<DescuentosDetallados_Result> result = this.Set<DescuentosDetallados_Result>().FromSqlRaw("EXEC @procResult = [dbo].[spDescuentosDetallados] @Perini, @Perfin, @zonaID, @ciudadID, @articuloID, @areadatosID, @bodegaID, @refprovee, @clienteID, @vendedorID, @cobradorID, @gruposter, @ccostoID, @grupoID, @lineaID, @marcaID, @proveedorID, @piva, @Resumido, @empresaID", _Perini, _Perfin, _zonaID, _ciudadID, _articuloID, _areadatosID, _bodegaID, _refprovee, _clienteID, _vendedorID, _cobradorID, _gruposter, _ccostoID, _grupoID, _lineaID, _marcaID, _proveedorID, _piva, _Resumido, _empresaID, _procResult).ToList();
            // Read only after ToList has finished, because SqlClient sets the output parameter
            // only once the result rows have been fully read.
            procResult = (int)_procResult.Value;
            return result;
        }
    }
}
