/*
 * Converts sales-route spreadsheets into route-detail records and writes route data back out to
 * spreadsheets. The import reads RutaVenDetFlatFile rows from an Excel stream, checks the
 * referenced sellers, clients and route headers against OC, and applies per-row scheduling rules.
 * Only when no validation error is pending does it build rutavendet entities, numbered per route,
 * and return them without adding them to OC. The two exports go the other way. One fills
 * RutaVenClientesFlatFile rows from client terceros for a given route. The other maps existing
 * route-detail results into the RutaVenDetFlatFile shape that the import reads.
 */
using AutoMapper;
using Fennetix.Common.Core;
using Fennetix.Common.DataIO.Excel;
using ERP.Constants;
using ERP.Core.Exceptions;
using ERP.DAL.Repositories;
using ERP.Entities;
using ERP.Integration.Dtos;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ERP.Core.IntegrationIO
{
    public class SalesRouteIntegrationManager : EntityDataIntegration
    {
        /// <summary>
        /// Passes the unit of work and the factory for new ones straight to the base class. This
        /// class keeps no state of its own.
        /// </summary>
        public SalesRouteIntegrationManager(UnitOfWorkEF UoW, Func<UnitOfWorkEF> createUoWEF)
             : base(UoW, createUoWEF)
        {
        }
        
        /// <summary>
        /// Validates in three passes: sheet read errors, then existence of the referenced ids, then
        /// per-row rules. It returns the still-empty list when the read reports errors, or when
        /// ErrorValidations is non-empty after the checks. Otherwise it converts every row, so
        /// callers get either all rows or none.
        /// </summary>
        public async Task<List<rutavendet>> ImportAsRutaVenDet(Stream excelFileStream)
        {
            List<rutavendet> data = new List<rutavendet>();
           
            ExcelFileManager excelFileManager = new ExcelFileManager(excelFileStream);

            var Errors = new Dictionary<string, string>();
            // Read collects cell and column problems in Errors instead of throwing. Each key and
            // its value are joined with a space into one ValidationException.
            var FlatFile = await excelFileManager.Read<RutaVenDetFlatFile>(Errors);                       

            if (Errors.Any())
            {
                foreach (var error in Errors)
                {
                    var ex = new ValidationException(error.Key + " " + error.Value);
                    ErrorValidations.Add(ex);
                }

                // Returning here keeps a malformed sheet from reaching any database query.
                return data;
            }

            // Distinct id lists let each lookup below run as one query per table rather than one
            // per row.
            var vendedoresParaValidarIds = FlatFile.Select(t => t.VendedorID).Distinct().ToList();
            var clientesParaValidarIds = FlatFile.Select(t => t.ClienteID).Distinct().ToList();
            var rutavenIdParaValidarIds = FlatFile.Select(t => t.RutaVenID).Distinct().ToList();

            // Only id and name are projected. The in-memory comparison below lowercases both
            // sides, so "V01" in the sheet matches "v01" in the database.
            var Vendedores = await OC.tercero.Where(t => vendedoresParaValidarIds.Contains(t.id)).Select(t => new { t.id, t.nombrecompleto }).ToListAsync();
            var Clientes = await OC.tercero.Where(t => clientesParaValidarIds.Contains(t.id)).Select(t => new { t.id, t.nombrecompleto }).ToListAsync();
            var Rutavens = await OC.rutaven.Where(t => rutavenIdParaValidarIds.Contains(t.id)).Select(t => new { t.id, t.nombre }).ToListAsync();
            // Loaded without tracking, because these stored details are only read by the duplicate
            // check at the end of the row loop.
            var Rutavendets = await OC.rutavendet.AsNoTracking().Where(t => rutavenIdParaValidarIds.Contains(t.rutavenID)).ToListAsync();

            foreach (var idPk in vendedoresParaValidarIds)
            {
                // Null or empty ids are skipped here; the row loop reports them with their row
                // number instead.
                if (!string.IsNullOrEmpty(idPk) && !Vendedores.Any(t => t.id.ToLower() == idPk.ToLower()))
                {
                    OnMessageErrorValidation("VendedorID " + idPk + " no existe en la base de datos");
                }
            }

            foreach (var idPk in clientesParaValidarIds)
            {
                if (!string.IsNullOrEmpty(idPk) && !Clientes.Any(t => t.id.ToLower() == idPk.ToLower()))
                {
                    OnMessageErrorValidation("ClienteID " + idPk + " no existe en la base de datos");
                }
            }

            foreach (var idPk in rutavenIdParaValidarIds)
            {
                // Route ids are compared exactly, unlike seller and client ids. An unknown route
                // is reported again for each of its rows further down.
                if (!Rutavens.Any(t => t.id == idPk))
                {
                    OnMessageErrorValidation($"El encabezado de ruta RutaVenID {idPk} no existe en la base de datos");
                }
            }

            foreach (var datImport in FlatFile)
            {
                // This flag only gates the weekly-day check and the duplicate check at the end of
                // the loop. Several checks record an error without clearing it.
                bool continuarRegistro = true;
                // Turns the zero-based list index into the sheet's row number, so the first data
                // row is reported as Fila 2.
                var fila = FlatFile.IndexOf(datImport) + 2;

                if (string.IsNullOrEmpty(datImport.VendedorID))
                {
                    OnMessageErrorValidation($"La ruta no puede tener el campo {nameof(datImport.VendedorID)} vacío. Fila: {fila}");
                    continuarRegistro = false;
                }

                if (string.IsNullOrEmpty(datImport.ClienteID))
                {
                    OnMessageErrorValidation($"La ruta no puede tener el campo {nameof(datImport.ClienteID)} vacío. Fila: {fila}");
                    continuarRegistro = false;
                }                

                // TipoProgramacion and Frecuencia must each match a Codigo in their Coleccion. An
                // unmatched code also makes the equality checks below fall through.
                if (!TipoProgramacionVisita.Coleccion.Any(t => t.Codigo == datImport.TipoProgramacion))
                {
                    OnMessageErrorValidation($"El campo {nameof(datImport.TipoProgramacion)} tiene un dato no válido en la fila: {fila}");
                    continuarRegistro = false;
                }

                if (!FrecuenciaVisita.Coleccion.Any(t => t.Codigo == datImport.Frecuencia))
                {
                    OnMessageErrorValidation($"El campo {nameof(datImport.Frecuencia)} tiene un dato no válido en la fila: {fila}");
                    continuarRegistro = false;
                }
                
                // Cada must be at least 1.
                if (datImport.Cada <= 0)
                {
                    OnMessageErrorValidation($"El campo {nameof(datImport.Cada)} no puede ser menor o igual a cero. Fila: {fila}");
                    continuarRegistro = false;
                }

                // Monthly rows need both Semana and DiaSemana set. Only a zero Semana clears
                // continuarRegistro.
                if (datImport.Frecuencia == FrecuenciaVisita.Mensual.Codigo)
                {
                    if (datImport.DiaSemana == 0)
                    {
                        OnMessageErrorValidation($"El campo {nameof(datImport.DiaSemana)} debe tener una asignación diferente a cero, para la frecuencia {datImport.Frecuencia}, fila {fila} ");
                    }

                    if (datImport.Semana == 0)
                    {
                        OnMessageErrorValidation($"El campo {nameof(datImport.Semana)} debe tener una asignación diferente a cero, para la frecuencia {datImport.Frecuencia}, fila {fila} ");
                        continuarRegistro = false;
                    }
                }

                // A one-time frequency cannot be paired with periodic scheduling.
                if (datImport.Frecuencia == FrecuenciaVisita.UnaVez.Codigo)
                {
                    if(datImport.TipoProgramacion == TipoProgramacionVisita.Periodica.Codigo)
                    {
                        OnMessageErrorValidation($"La Fila {fila} tiene una frecuencia de {datImport.Frecuencia}, pero el tipo de programación es {datImport.TipoProgramacion}, cambie dicho tipo de programación a {TipoProgramacionVisita.UnaVez.Codigo} ");
                        continuarRegistro = false;
                    }
                }

                // One-time rows must have identical start and end values. The comparison uses the
                // full DateTime, so two times on the same day still fail, even though the message
                // prints only .Date.
                if (datImport.Frecuencia == FrecuenciaVisita.UnaVez.Codigo && datImport.FechaInicio != datImport.FechaFin)
                {
                    OnMessageErrorValidation($"La Fila {fila} tiene una frecuencia de {datImport.Frecuencia} y por lo tanto las fechas inicial {datImport.FechaInicio.Date} y final {datImport.FechaFin.Date} deben ser las mismas");
                    continuarRegistro = false;
                }

                // Periodic rows need a real range. Equal dates are rejected here and a start after
                // the end is rejected below, so FechaInicio must be strictly earlier than
                // FechaFin.
                if(datImport.TipoProgramacion == TipoProgramacionVisita.Periodica.Codigo && datImport.FechaInicio == datImport.FechaFin)
                {
                    OnMessageErrorValidation($"La Fila {fila} tiene tipo de programación {datImport.TipoProgramacion} y por lo tanto las fechas inicial {datImport.FechaInicio.Date} debe ser menor a la fecha final actual {datImport.FechaFin.Date}");
                    continuarRegistro = false;
                }                

                if(datImport.FechaInicio > datImport.FechaFin)
                {
                    OnMessageErrorValidation($"La Fila {fila} tiene fecha inicial {datImport.FechaInicio.Date} superior a la actual {datImport.FechaFin.Date}, la fecha inicial no puede ser superior a la fecha final");
                    continuarRegistro = false;
                }
                
                // Day flags are only allowed with weekly frequency. For any other frequency, each
                // flag set to true is reported separately; for example, Lun and Vie both true give
                // two messages.
                if (datImport.Frecuencia != FrecuenciaVisita.Semanal.Codigo)
                {
                    if (datImport.Lun)
                    {
                        OnMessageErrorValidation($"El día {nameof(datImport.Lun)} se asignó como VERDADERO pero la frecuencia es {datImport.Frecuencia}. El campo debe estar en FALSO, porque la Frecuencia no es Semanal, fila {fila} ");
                    }

                    if (datImport.Mar)
                    {
                        OnMessageErrorValidation($"El día {nameof(datImport.Mar)} se asignó como VERDADERO pero la frecuencia es {datImport.Frecuencia}. El campo debe estar en FALSO, porque la Frecuencia no es Semanal, fila {fila}");
                    }

                    if (datImport.Mie)
                    {
                        OnMessageErrorValidation($"El día {nameof(datImport.Mie)} se asignó como VERDADERO pero la frecuencia es {datImport.Frecuencia}. El campo debe estar en FALSO, porque la Frecuencia no es Semanal, fila {fila} ");
                    }

                    if (datImport.Jue)
                    {
                        OnMessageErrorValidation($"El día {nameof(datImport.Jue)} se asignó como VERDADERO pero la frecuencia es {datImport.Frecuencia}. El campo debe estar en FALSO, porque la Frecuencia no es Semanal, fila {fila} ");
                    }

                    if (datImport.Vie)
                    {
                        OnMessageErrorValidation($"El día {nameof(datImport.Vie)} se asignó como VERDADERO pero la frecuencia es {datImport.Frecuencia}. El campo debe estar en FALSO, porque la Frecuencia no es Semanal, fila {fila} ");
                    }

                    if (datImport.Sab)
                    {
                        OnMessageErrorValidation($"El día {nameof(datImport.Sab)} se asignó como VERDADERO pero la frecuencia es {datImport.Frecuencia}. El campo debe estar en FALSO, porque la Frecuencia no es Semanal, fila {fila} ");
                    }

                    if (datImport.Dom)
                    {
                        OnMessageErrorValidation($"El día {nameof(datImport.Dom)} se asignó como VERDADERO pero la frecuencia es {datImport.Frecuencia}. El campo debe estar en FALSO, porque la Frecuencia no es Semanal, fila {fila} ");
                    }
                }

                // Null when the row's route header was not found among the loaded routes.
                var rutavenExist = Rutavens.Where(t => t.id == datImport.RutaVenID).SingleOrDefault();

                if (rutavenExist == null)
                {
                    OnMessageErrorValidation($"No se encontró la rutaven {datImport.RutaVenID} en la base de datos");
                    continuarRegistro = false;
                }    

                // Weekly rows need at least one day flag. This check is skipped when the row
                // already failed a gating check.
                if (continuarRegistro && datImport.Frecuencia == FrecuenciaVisita.Semanal.Codigo && !datImport.Lun && !datImport.Mar && !datImport.Mie && !datImport.Jue && !datImport.Vie && !datImport.Sab && !datImport.Dom)
                {
                    OnMessageErrorValidation($"La frecuencia es {datImport.Frecuencia} y debe asignar como verdadero al menos 1 dia de la semana. Fila: {fila}");
                    continuarRegistro = false;
                }

                // A row counts as existing when a stored detail has the same route, client,
                // scheduling type and frequency, and its fechafin equals either DateToMaximum or
                // this row's FechaFin. Rows repeated within the sheet itself are not compared with
                // each other.
                if (continuarRegistro && Rutavendets.Any(t => t.rutavenID == datImport.RutaVenID && t.clienteID == datImport.ClienteID && t.tipoprogramacion == datImport.TipoProgramacion && t.frecuencia == datImport.Frecuencia && (t.fechafin == Fennetix.Common.Core.FormatStrings.DateTimeFormats.DateToMaximum || t.fechafin == datImport.FechaFin)))
                {
                    OnMessageErrorValidation($"El registro de la fila: {fila} ya existe en la base de datos");
                    continuarRegistro = false;
                }                
            }

            // Any accumulated validation message stops the import before a single entity is built.
            if (ErrorValidations.Count > 0)
            {
                return data;
            }

            // Set to the sheet's full row count, and only once validation has passed.
            CountRowsToAdd = FlatFile.Count;

            // GroupBy keeps the order in which route ids first appear and the file order within
            // each group, and that order decides orden.
            foreach (var rutaven in FlatFile.GroupBy(t => t.RutaVenID).Select(Group => new { Group, Group.Key }).Select(a => new { a.Key, a.Group }).ToList())
            {
                var rutas = rutaven.Group.ToList();

                foreach (var datImport in rutas)
                {
                    // orden is the 1-based position within the route's group. For sheet rows for
                    // routes A, B, A, route A gets orders 1 and 2 and route B gets order 1. Any
                    // Orden value read from the sheet is not used.
                    var orden = rutas.IndexOf(datImport) + 1;

                    // For one-time scheduling, FechaInicio is stored as fechafin. Semana and
                    // DiaSemana are narrowed to short.
                    var nuevoRecord = new rutavendet()
                    {
                        rutavenID = datImport.RutaVenID,
                        clienteID = datImport.ClienteID,
                        orden = orden,
                        fechainicio = datImport.FechaInicio,
                        fechafin = datImport.TipoProgramacion == TipoProgramacionVisita.UnaVez.Codigo ? datImport.FechaInicio : datImport.FechaFin,
                        tipoprogramacion = datImport.TipoProgramacion,
                        frecuencia = datImport.Frecuencia,
                        cada = datImport.Cada,
                        lun = datImport.Lun,
                        mar = datImport.Mar,
                        mie = datImport.Mie,
                        jue = datImport.Jue,
                        vie = datImport.Vie,
                        sab = datImport.Sab,
                        dom = datImport.Dom,
                        semana = (short)datImport.Semana,
                        diasemana = (short)datImport.DiaSemana
                    };

                    data.Add(nuevoRecord);
                }
            }

            return data;
        }

        /// <summary>
        /// Builds a client sheet for one route. With ConTodosLosClientes false, the list stays
        /// empty and Write receives no rows.
        /// </summary>
        public void ExportFromRutaVenClientesResultsAsTemplate(Stream excelFileStream, ERP.Entities.Results.Sales.Route.RutaVenResult rutaVenResult, bool ConTodosLosClientes = false)
        {
            List<RutaVenClientesFlatFile> list = null;

            ExcelFileManager excelFileManager = new ExcelFileManager(excelFileStream);
            list = new List<RutaVenClientesFlatFile>();

            if (ConTodosLosClientes)
            {
                // Every tercero flagged as a client becomes a row that carries the given route's
                // id, name and seller. The query runs synchronously. Commas in geocoordenadas
                // become periods, and a null value stays null.
                list = OC.tercero.Where(t => t.escliente == true).Select(t => new RutaVenClientesFlatFile()
                {
                    ClienteID = t.id,
                    NombreCliente = t.nombrecompleto,
                    Direccion = t.direccion,
                    Telefono = t.telefono,
                    Telefono2 = t.telefono2,
                    Movil = t.movil,
                    Email = t.email,
                    GeoCoordenadas = t.geocoordenadas == null ? t.geocoordenadas : t.geocoordenadas.Replace(',', '.'),
                    NombreRuta = rutaVenResult.nombre,
                    RutaVenID = rutaVenResult.id,
                    VendedorID = rutaVenResult.vendedorID
                }).ToList();
            }

            excelFileManager.Write(list);
        }

        /// <summary>
        /// Maps each detail result into a RutaVenDetFlatFile, the same row type ImportAsRutaVenDet
        /// reads. An exported file therefore has the import's columns, plus Orden and the two names
        /// that the import never uses.
        /// </summary>
        public void ExportFromRutaVenDetResults(Stream excelFileStream, List<ERP.Entities.Results.Sales.Route.RutaVenDetResult> rutavenDetResults)
        {
            List<RutaVenDetFlatFile> list = null;

            ExcelFileManager excelFileManager = new ExcelFileManager(excelFileStream);
            
            // Select runs over the whole list. Field values are copied as they are, with no
            // checks, so a detail that breaks the import rules is still exported.
            list = rutavenDetResults.Select(t => new RutaVenDetFlatFile()
            {
                RutaVenID = t.rutavenID,
                NombreRuta = t.NombreRutaven,
                VendedorID = t.vendedorID,
                Orden = t.orden,
                ClienteID = t.clienteID,
                NombreCliente = t.nomcliente,
                TipoProgramacion = t.tipoprogramacion,
                Frecuencia = t.frecuencia,
                FechaInicio = t.fechainicio,
                FechaFin = t.fechafin,
                Cada = t.cada,
                Lun = t.lun,
                Mar = t.mar,
                Mie = t.mie,
                Jue = t.jue,
                Vie = t.vie,
                Sab = t.sab,
                Dom = t.dom,
                Semana = t.semana,
                DiaSemana = t.diasemana,
            }
            ).ToList();

            // Writes the mapped rows to the caller's stream. An empty rutavenDetResults gives an
            // empty list.
            excelFileManager.Write(list);
        }
        
    }
}
