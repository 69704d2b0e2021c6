/*
 * Configures parts of the EF Core model and runs four SQL Server stored procedures, mapping their
 * rows onto result types. Every wrapper builds a typed SqlParameter for each argument and sends
 * DBNull when the argument is null, so the procedures see SQL NULL. Most procedures get a pair of
 * synchronous overloads. The short overload calls the full one and drops the procedure's integer
 * return code. The full overload captures that code through an output parameter and reads it only
 * after the rows are fully read. The async wrappers send the same arguments but never capture the
 * return code, and sp_ArtUltCostoCompra has no async wrapper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ERP.Entities.Results;
using Microsoft.EntityFrameworkCore;
using SqlParameter = Microsoft.Data.SqlClient.SqlParameter;
using ERP.Entities;
using Fennetix.Common.Synchronization;

namespace ERP.DAL.Core
{ 
    public partial class ERPContext: DbContext, IERPContext
    {
        /// <summary>
        /// Model hook on the context, run in a fixed order: optional adapters first, then
        /// relationship and key tweaks, then the mobile-entity and result-type setup. Fluent calls
        /// made later generally override earlier ones for the same setting. Moving the adapters
        /// below the shared calls could let them undo those calls.
        /// </summary>
        partial void OnModelCreatingPartial(ModelBuilder modelBuilder)
        {
            // The AX and local POS flags are tested separately. If both are true, both adapters
            // run, the AX one first, so the POS adapter can overwrite anything they both
            // configure.
            if (ModelForAX)
                AdapterModelForAX(modelBuilder);
            if (ModelForLocalPOS)
                AdapterModelForIndependentPOS(modelBuilder);

            // The navigation is ignored on each of the two classes. Removing only one side would
            // leave a navigation that EF could still use to infer a relationship between the two
            // entities.
            modelBuilder.Entity<UserAccountResource>().Ignore(t => t.UserAccountResourceCompany);
            modelBuilder.Entity<UserAccountResourceCompany>().Ignore(t => t.UserAccountResource);
            // A keyless entity is read-only to EF. Its rows are never change-tracked, cannot be
            // saved through SaveChanges, and suit query or procedure results that have no primary
            // key.
            modelBuilder.Entity<RemoteChangeTableInfo>().HasNoKey();

            OnModelCreatingEntitiesMobile(modelBuilder);
            OnModelCreatingResults(modelBuilder);
        }


        
        /// <summary>
        /// Convenience overload for callers that do not need the procedure's return code. It passes
        /// the same arguments through to the full overload below.
        /// </summary>
        public List<InvensisvsInvenfis_Result> GetInvensisvsInvenfis(DateTime? fechaSaldo, string invenfisID, string lineaID, bool? ultcostocompra, bool? noVerAjustados, string empresaID)
        {
                        // Receives the out value so the call compiles. The value is dropped when
                        // this method returns.
                        int procResult;
            return GetInvensisvsInvenfis(fechaSaldo, invenfisID, lineaID, ultcostocompra, noVerAjustados, empresaID, out procResult);
        }
        
        /// <summary>
        /// Runs dbo.InvensisvsInvenfis and returns its rows together with the procedure's return
        /// code. The EXEC text names each parameter, so values bind by name and not by their
        /// position in the argument list. The call blocks until all rows are read.
        /// </summary>
        public List<InvensisvsInvenfis_Result> GetInvensisvsInvenfis(DateTime? fechaSaldo, string invenfisID, string lineaID, bool? ultcostocompra, bool? noVerAjustados, string empresaID, out int procResult)
        {
            // GetValueOrDefault yields DateTime.MinValue for a null date. The check below replaces
            // it with DBNull, so the procedure never sees that placeholder date.
            var fechaSaldoParam = new SqlParameter
            {
                ParameterName  = "@FechaSaldo",
                SqlDbType      = SqlDbType.Date,
                Direction      = ParameterDirection.Input,
                Value          = fechaSaldo.GetValueOrDefault(),
            };
            if (!fechaSaldo.HasValue)
            {
                fechaSaldoParam.Value = DBNull.Value;
            }

            // Size -1 sends the string as nvarchar(max), so long identifiers are not cut short. A
            // null string is sent as DBNull, not as an empty string.
            var invenfisIDParam = new SqlParameter
            {
                ParameterName  = "@invenfisID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) invenfisID ?? DBNull.Value,
                Size           = -1,
            };

            var lineaIDParam = new SqlParameter
            {
                ParameterName  = "@lineaID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) lineaID ?? DBNull.Value,
                Size           = -1,
            };

            // The nullable flag maps to bit. Null becomes DBNull rather than false, so the
            // procedure can tell an unset flag from false.
            var ultcostocompraParam = new SqlParameter
            {
                ParameterName  = "@ultcostocompra",
                SqlDbType      = SqlDbType.Bit,
                Direction      = ParameterDirection.Input,
                Value          = ultcostocompra.GetValueOrDefault(),
            };
            if (!ultcostocompra.HasValue)
            {
                ultcostocompraParam.Value = DBNull.Value;
            }

            var noVerAjustadosParam = new SqlParameter
            {
                ParameterName  = "@NoVerAjustados",
                SqlDbType      = SqlDbType.Bit,
                Direction      = ParameterDirection.Input,
                Value          = noVerAjustados.GetValueOrDefault(),
            };
            if (!noVerAjustados.HasValue)
            {
                noVerAjustadosParam.Value = DBNull.Value;
            }

            var empresaIDParam = new SqlParameter
            {
                ParameterName  = "@empresaID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) empresaID ?? DBNull.Value,
                Size           = -1,
            };

            
            // Output-only parameter. The "EXEC @procResult =" form below stores the procedure's
            // RETURN value in it.
            var procResultParam = new SqlParameter
            {
                ParameterName  = "@procResult",
                SqlDbType      = SqlDbType.Int,
                Direction      = ParameterDirection.Output,
            };

            // ToList reads every row before the next line runs. SqlClient fills output parameters
            // only after the result set is fully read, so the return code is available only at
            // that point.
            var result = Set<InvensisvsInvenfis_Result>().FromSqlRaw("EXEC @procResult = [dbo].[InvensisvsInvenfis] @FechaSaldo, @invenfisID, @lineaID, @ultcostocompra, @NoVerAjustados, @empresaID", 
                fechaSaldoParam, 
                invenfisIDParam, 
                lineaIDParam, 
                ultcostocompraParam, 
                noVerAjustadosParam, 
                empresaIDParam, 
                procResultParam)
                .ToList();
            
            // The value is unboxed with a direct cast, so it must be a non-null int when it is
            // read.
            procResult = (int) procResultParam.Value;
            return result;
        }

        public async Task<List<InvensisvsInvenfis_Result>> GetInvensisvsInvenfisAsync(DateTime? fechaSaldo, string invenfisID, string lineaID, bool? ultcostocompra, bool? noVerAjustados, string empresaID)
        {
            // Null handling matches the synchronous version. A missing date becomes DBNull after
            // briefly holding DateTime.MinValue.
            var fechaSaldoParam = new SqlParameter
            {
                ParameterName  = "@FechaSaldo",
                SqlDbType      = SqlDbType.Date,
                Direction      = ParameterDirection.Input,
                Value          = fechaSaldo.GetValueOrDefault(),
            };
            if (!fechaSaldo.HasValue)
            {
                fechaSaldoParam.Value = DBNull.Value;
            }

            var invenfisIDParam = new SqlParameter
            {
                ParameterName  = "@invenfisID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) invenfisID ?? DBNull.Value,
                Size           = -1,
            };

            var lineaIDParam = new SqlParameter
            {
                ParameterName  = "@lineaID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) lineaID ?? DBNull.Value,
                Size           = -1,
            };

            var ultcostocompraParam = new SqlParameter
            {
                ParameterName  = "@ultcostocompra",
                SqlDbType      = SqlDbType.Bit,
                Direction      = ParameterDirection.Input,
                Value          = ultcostocompra.GetValueOrDefault(),
            };
            if (!ultcostocompra.HasValue)
            {
                ultcostocompraParam.Value = DBNull.Value;
            }

            var noVerAjustadosParam = new SqlParameter
            {
                ParameterName  = "@NoVerAjustados",
                SqlDbType      = SqlDbType.Bit,
                Direction      = ParameterDirection.Input,
                Value          = noVerAjustados.GetValueOrDefault(),
            };
            if (!noVerAjustados.HasValue)
            {
                noVerAjustadosParam.Value = DBNull.Value;
            }

            var empresaIDParam = new SqlParameter
            {
                ParameterName  = "@empresaID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) empresaID ?? DBNull.Value,
                Size           = -1,
            };

            // Awaiting ToListAsync reads all rows into memory before returning. The EXEC text has
            // no return-value assignment.
            return await Set<InvensisvsInvenfis_Result>().FromSqlRaw("EXEC [dbo].[InvensisvsInvenfis] @FechaSaldo, @invenfisID, @lineaID, @ultcostocompra, @NoVerAjustados, @empresaID", 
                fechaSaldoParam, 
                invenfisIDParam, 
                lineaIDParam, 
                ultcostocompraParam, 
                noVerAjustadosParam, 
                empresaIDParam)
                .ToListAsync();
        }
        
        /// <summary>
        /// Convenience overload for sp_ArtSaldoCant that drops the return code and forwards all
        /// arguments unchanged.
        /// </summary>
        public List<ArtSaldoCant_Result> GetArtSaldoCant(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, bool? exclucosterror, string empresaID)
        {
                        // Holds the out value, which is dropped when this method returns.
                        int procResult;
            return GetArtSaldoCant(fecha, articuloID, bodegaID, areadatosID, exclucosterror, empresaID, out procResult);
        }
        
        /// <summary>
        /// Runs dbo.sp_ArtSaldoCant with a date, article, warehouse, data area, the exclucosterror
        /// flag and company, and returns its rows and return code. Nulls become SQL NULL. Which
        /// rows match is decided inside the procedure.
        /// </summary>
        public List<ArtSaldoCant_Result> GetArtSaldoCant(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, bool? exclucosterror, string empresaID, out int procResult)
        {
            // A null fecha first becomes DateTime.MinValue through GetValueOrDefault. The check
            // below then replaces it with DBNull.
            var fechaParam = new SqlParameter
            {
                ParameterName  = "@Fecha",
                SqlDbType      = SqlDbType.Date,
                Direction      = ParameterDirection.Input,
                Value          = fecha.GetValueOrDefault(),
            };
            if (!fecha.HasValue)
            {
                fechaParam.Value = DBNull.Value;
            }

            var articuloIDParam = new SqlParameter
            {
                ParameterName  = "@articuloID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) articuloID ?? DBNull.Value,
                Size           = -1,
            };

            // Unlike the other string parameters, which use -1, this one has a fixed Size of 6.
            // SqlClient truncates longer input values to that length, so "ABCDEFGH" would be sent
            // as "ABCDEF".
            var bodegaIDParam = new SqlParameter
            {
                ParameterName  = "@bodegaID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) bodegaID ?? DBNull.Value,
                Size           = 6,
            };

            var areadatosIDParam = new SqlParameter
            {
                ParameterName  = "@areadatosID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) areadatosID ?? DBNull.Value,
                Size           = -1,
            };

            // Null is sent as DBNull instead of false, keeping "not given" distinct from an
            // explicit false.
            var exclucosterrorParam = new SqlParameter
            {
                ParameterName  = "@exclucosterror",
                SqlDbType      = SqlDbType.Bit,
                Direction      = ParameterDirection.Input,
                Value          = exclucosterror.GetValueOrDefault(),
            };
            if (!exclucosterror.HasValue)
            {
                exclucosterrorParam.Value = DBNull.Value;
            }

            var empresaIDParam = new SqlParameter
            {
                ParameterName  = "@empresaID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) empresaID ?? DBNull.Value,
                Size           = -1,
            };

            
            // Receives the value of the procedure's RETURN statement through the "EXEC @procResult
            // =" assignment.
            var procResultParam = new SqlParameter
            {
                ParameterName  = "@procResult",
                SqlDbType      = SqlDbType.Int,
                Direction      = ParameterDirection.Output,
            };

            // The rows must be read to the end, here by ToList, before the output parameter is
            // filled in.
            var result = Set<ArtSaldoCant_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_ArtSaldoCant] @Fecha, @articuloID, @bodegaID, @areadatosID, @exclucosterror, @empresaID", 
                fechaParam, 
                articuloIDParam, 
                bodegaIDParam, 
                areadatosIDParam, 
                exclucosterrorParam, 
                empresaIDParam, 
                procResultParam)
                .ToList();
            
            // The direct int cast expects the output parameter to hold an integer at this point.
            procResult = (int) procResultParam.Value;
            return result;
        }

        /// <summary>
        /// Async version of GetArtSaldoCant without the return-code parameter. Warehouse truncation
        /// to 6 characters and DBNull for null arguments work the same way.
        /// </summary>
        public async Task<List<ArtSaldoCant_Result>> GetArtSaldoCantAsync(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, bool? exclucosterror, string empresaID)
        {
            var fechaParam = new SqlParameter
            {
                ParameterName  = "@Fecha",
                SqlDbType      = SqlDbType.Date,
                Direction      = ParameterDirection.Input,
                Value          = fecha.GetValueOrDefault(),
            };
            if (!fecha.HasValue)
            {
                fechaParam.Value = DBNull.Value;
            }

            var articuloIDParam = new SqlParameter
            {
                ParameterName  = "@articuloID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) articuloID ?? DBNull.Value,
                Size           = -1,
            };

            // The same fixed Size of 6 as the synchronous version, so both paths send identical
            // warehouse values.
            var bodegaIDParam = new SqlParameter
            {
                ParameterName  = "@bodegaID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) bodegaID ?? DBNull.Value,
                Size           = 6,
            };

            var areadatosIDParam = new SqlParameter
            {
                ParameterName  = "@areadatosID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) areadatosID ?? DBNull.Value,
                Size           = -1,
            };

            var exclucosterrorParam = new SqlParameter
            {
                ParameterName  = "@exclucosterror",
                SqlDbType      = SqlDbType.Bit,
                Direction      = ParameterDirection.Input,
                Value          = exclucosterror.GetValueOrDefault(),
            };
            if (!exclucosterror.HasValue)
            {
                exclucosterrorParam.Value = DBNull.Value;
            }

            var empresaIDParam = new SqlParameter
            {
                ParameterName  = "@empresaID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) empresaID ?? DBNull.Value,
                Size           = -1,
            };

            // The rows are read in full by the awaited ToListAsync, and the procedure's return
            // value is not captured.
            return await Set<ArtSaldoCant_Result>().FromSqlRaw("EXEC [dbo].[sp_ArtSaldoCant] @Fecha, @articuloID, @bodegaID, @areadatosID, @exclucosterror, @empresaID", 
                fechaParam, 
                articuloIDParam, 
                bodegaIDParam, 
                areadatosIDParam, 
                exclucosterrorParam, 
                empresaIDParam)
                .ToListAsync();
        }
        
        /// <summary>
        /// Convenience overload for sp_ArtSaldoCosto that drops the return code.
        /// </summary>
        public List<ArtSaldoCosto_Result> GetArtSaldoCosto(DateTime? fecha, string articuloID, string areadatosID, bool? exclucosterror, string empresaID)
        {
                        // The out value is dropped after the call.
                        int procResult;
            return GetArtSaldoCosto(fecha, articuloID, areadatosID, exclucosterror, empresaID, out procResult);
        }
        
        /// <summary>
        /// Runs dbo.sp_ArtSaldoCosto and returns its rows and return code. It takes the same
        /// arguments as sp_ArtSaldoCant except the warehouse, so there is no warehouse parameter
        /// and no 6-character limit.
        /// </summary>
        public List<ArtSaldoCosto_Result> GetArtSaldoCosto(DateTime? fecha, string articuloID, string areadatosID, bool? exclucosterror, string empresaID, out int procResult)
        {
            // A null date goes out as DBNull, and the interim DateTime.MinValue never reaches the
            // server.
            var fechaParam = new SqlParameter
            {
                ParameterName  = "@Fecha",
                SqlDbType      = SqlDbType.Date,
                Direction      = ParameterDirection.Input,
                Value          = fecha.GetValueOrDefault(),
            };
            if (!fecha.HasValue)
            {
                fechaParam.Value = DBNull.Value;
            }

            var articuloIDParam = new SqlParameter
            {
                ParameterName  = "@articuloID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) articuloID ?? DBNull.Value,
                Size           = -1,
            };

            var areadatosIDParam = new SqlParameter
            {
                ParameterName  = "@areadatosID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) areadatosID ?? DBNull.Value,
                Size           = -1,
            };

            // A null exclucosterror becomes DBNull, not bit 0.
            var exclucosterrorParam = new SqlParameter
            {
                ParameterName  = "@exclucosterror",
                SqlDbType      = SqlDbType.Bit,
                Direction      = ParameterDirection.Input,
                Value          = exclucosterror.GetValueOrDefault(),
            };
            if (!exclucosterror.HasValue)
            {
                exclucosterrorParam.Value = DBNull.Value;
            }

            var empresaIDParam = new SqlParameter
            {
                ParameterName  = "@empresaID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) empresaID ?? DBNull.Value,
                Size           = -1,
            };

            
            // Return-code output. It is populated only after the rows from the EXEC below have all
            // been read.
            var procResultParam = new SqlParameter
            {
                ParameterName  = "@procResult",
                SqlDbType      = SqlDbType.Int,
                Direction      = ParameterDirection.Output,
            };

            // The EXEC text names five input parameters, plus the return-value target.
            var result = Set<ArtSaldoCosto_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_ArtSaldoCosto] @Fecha, @articuloID, @areadatosID, @exclucosterror, @empresaID", 
                fechaParam, 
                articuloIDParam, 
                areadatosIDParam, 
                exclucosterrorParam, 
                empresaIDParam, 
                procResultParam)
                .ToList();
            
            // The return code is read after ToList has consumed the rows, and is unboxed directly
            // as int.
            procResult = (int) procResultParam.Value;
            return result;
        }

        /// <summary>
        /// Async version of GetArtSaldoCosto. It binds the same five inputs and does not expose the
        /// return code.
        /// </summary>
        public async Task<List<ArtSaldoCosto_Result>> GetArtSaldoCostoAsync(DateTime? fecha, string articuloID, string areadatosID, bool? exclucosterror, string empresaID)
        {
            var fechaParam = new SqlParameter
            {
                ParameterName  = "@Fecha",
                SqlDbType      = SqlDbType.Date,
                Direction      = ParameterDirection.Input,
                Value          = fecha.GetValueOrDefault(),
            };
            if (!fecha.HasValue)
            {
                fechaParam.Value = DBNull.Value;
            }

            var articuloIDParam = new SqlParameter
            {
                ParameterName  = "@articuloID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) articuloID ?? DBNull.Value,
                Size           = -1,
            };

            var areadatosIDParam = new SqlParameter
            {
                ParameterName  = "@areadatosID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) areadatosID ?? DBNull.Value,
                Size           = -1,
            };

            var exclucosterrorParam = new SqlParameter
            {
                ParameterName  = "@exclucosterror",
                SqlDbType      = SqlDbType.Bit,
                Direction      = ParameterDirection.Input,
                Value          = exclucosterror.GetValueOrDefault(),
            };
            if (!exclucosterror.HasValue)
            {
                exclucosterrorParam.Value = DBNull.Value;
            }

            var empresaIDParam = new SqlParameter
            {
                ParameterName  = "@empresaID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) empresaID ?? DBNull.Value,
                Size           = -1,
            };

            // The awaited ToListAsync loads all rows, and no return value is assigned in the EXEC
            // text.
            return await Set<ArtSaldoCosto_Result>().FromSqlRaw("EXEC [dbo].[sp_ArtSaldoCosto] @Fecha, @articuloID, @areadatosID, @exclucosterror, @empresaID", 
                fechaParam, 
                articuloIDParam, 
                areadatosIDParam, 
                exclucosterrorParam, 
                empresaIDParam)
                .ToListAsync();
        }
        
        /// <summary>
        /// Convenience overload for sp_ArtUltCostoCompra that drops the return code. No async
        /// counterpart of this procedure exists here.
        /// </summary>
        public List<ArtUltCostoCompra_Result> GetArtUltCostoCompra(string articuloID, string terceroID, int? tipo, string areadatosID, string empresaID)
        {
                        // The out value is dropped after the call.
                        int procResult;
            return GetArtUltCostoCompra(articuloID, terceroID, tipo, areadatosID, empresaID, out procResult);
        }
        
        /// <summary>
        /// Runs dbo.sp_ArtUltCostoCompra with an article, a third-party id, a nullable integer
        /// tipo, a data area and a company, and returns its rows and return code. Each null
        /// argument becomes SQL NULL.
        /// </summary>
        public List<ArtUltCostoCompra_Result> GetArtUltCostoCompra(string articuloID, string terceroID, int? tipo, string areadatosID, string empresaID, out int procResult)
        {
            var articuloIDParam = new SqlParameter
            {
                ParameterName  = "@articuloID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) articuloID ?? DBNull.Value,
                Size           = -1,
            };

            var terceroIDParam = new SqlParameter
            {
                ParameterName  = "@terceroID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) terceroID ?? DBNull.Value,
                Size           = -1,
            };

            // The nullable int tipo first holds 0 through GetValueOrDefault. The check below
            // changes that to DBNull when tipo is null, so null and 0 reach the procedure as
            // different values.
            var tipoParam = new SqlParameter
            {
                ParameterName  = "@Tipo",
                SqlDbType      = SqlDbType.Int,
                Direction      = ParameterDirection.Input,
                Value          = tipo.GetValueOrDefault(),
                Precision      = 10,
                Scale          = 0,
            };
            if (!tipo.HasValue)
            {
                tipoParam.Value = DBNull.Value;
            }

            var areadatosIDParam = new SqlParameter
            {
                ParameterName  = "@areadatosID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) areadatosID ?? DBNull.Value,
                Size           = -1,
            };

            var empresaIDParam = new SqlParameter
            {
                ParameterName  = "@empresaID",
                SqlDbType      = SqlDbType.NVarChar,
                Direction      = ParameterDirection.Input,
                Value          = (object) empresaID ?? DBNull.Value,
                Size           = -1,
            };

            
            // Output parameter that receives the procedure's RETURN value through the "EXEC
            // @procResult =" form below.
            var procResultParam = new SqlParameter
            {
                ParameterName  = "@procResult",
                SqlDbType      = SqlDbType.Int,
                Direction      = ParameterDirection.Output,
            };

            // ToList reads every row first. The output parameter holds its value only after that.
            var result = Set<ArtUltCostoCompra_Result>().FromSqlRaw("EXEC @procResult = [dbo].[sp_ArtUltCostoCompra] @articuloID, @terceroID, @Tipo, @areadatosID, @empresaID", 
                articuloIDParam, 
                terceroIDParam, 
                tipoParam, 
                areadatosIDParam, 
                empresaIDParam, 
                procResultParam)
                .ToList();
            
            // Unboxed as int after the rows have been read, and then handed back through the out
            // parameter.
            procResult = (int) procResultParam.Value;
            return result;
        }
    }
}
