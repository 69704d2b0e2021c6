/*
 * Imports employee rows from an Excel stream into the empleado table, and exports that table back
 * to Excel. Import runs in stages. The file is read into flat rows, and any read errors become
 * validation exceptions that end the run. Otherwise, employees already in the database are loaded,
 * reported and left untouched, and the cities of the remaining rows are checked against the ciudad
 * codes. Only if no validation errors were recorded is each new id cloned into an empleado, queued
 * on the unit of work and saved in a single bulk call. Export projects every employee to the same
 * flat row type.
 */
using Fennetix.Common.DataIO;
using Fennetix.Common.DataIO.Excel;
using Fennetix.Common.Serialization;
using ERP.Core.Exceptions;
using ERP.DAL.Repositories;
using ERP.Entities;
using ERP.Integration.Dtos;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.IntegrationIO
{
    /// <summary>
    /// Import and Export both work with EmployeeExcelFlat rows, reading from and writing to the
    /// empleado set exposed by the base class as OC.
    /// </summary>
    public class EmployeeIntegrationManager : EntityDataIntegration
    {
        /// <summary>
        /// Filled in the second stage of Import and read again by the city check and the save loop,
        /// so it must be loaded before those stages run.
        /// </summary>
        private List<empleado> EmpleadosExistentes;
        private List<empleado> EmpleadodNuevosAImportar;
        public bool ActualizarCamposDeEmpleadoExistente = false;

        /// <summary>
        /// The unit of work and its factory are handed straight to the base class, whose UoW is
        /// where new employees are queued and saved.
        /// </summary>
        public EmployeeIntegrationManager(UnitOfWorkEF UoW, Func<UnitOfWorkEF> createUoWEF) : base(UoW, createUoWEF)
        {
            this.EmpleadodNuevosAImportar = new List<empleado>();
        }

        /// <summary>
        ///  Action import employees
        /// </summary>
        /// <param name="excelFileOpened"></param>
        /// <returns></returns>
        public override async Task Import(Stream excelFileOpened)
        {
            //--------
            // 1 - Read file, with errors validation
            //--------
            Dictionary<string, string> errorsValidationImport = new Dictionary<string, string>();
            // The stream is read by ExcelFileManager and is not opened or closed here.
            ExcelFileManager employedExcelFileIO = new ExcelFileManager(excelFileOpened);
            // Read collects problems into the dictionary instead of throwing, so an empty
            // dictionary is what allows the database stages to run.
            var listImport = await employedExcelFileIO.Read<EmployeeExcelFlat>(errorsValidationImport);
            if (errorsValidationImport.Any())
            {
                foreach (var kv in errorsValidationImport)
                {
                    // Each entry becomes one exception, with its key and value joined by a space,
                    // so three bad cells give three entries in ErrorValidations.
                    ERP.Core.Exceptions.ValidationException exceptionVal = new ERP.Core.Exceptions.ValidationException(kv.Key + " " + kv.Value);
                    base.ErrorValidations.Add(exceptionVal);
                    
                }
            }
            else
            {
                //--------
                // 2 - get existing data on de bd
                //--------
                //se cargan empleados existentes in memory con el objetivo de saber cuales fueron importados y cuales actualizados
                var idsEmpleadosAImportar = listImport.Select(t => t.id).Distinct().ToList();
                var ciudadNacimientoIDsEmpleadosAImportar = listImport.Where(t => !string.IsNullOrEmpty(t.ciudadnacimientoID)).Select(t => t.ciudadnacimientoID).Distinct().ToList();
                var expedicionCedulaIDsEmpleadosAImportar = listImport.Where(t => !string.IsNullOrEmpty(t.expedicioncedulaID)).Select(t => t.expedicioncedulaID).Distinct().ToList();
                //get existing empleados
                this.EmpleadosExistentes = await OC.empleado.Where(e => idsEmpleadosAImportar.Contains(e.id)).ToListAsync();
                var empleadosExistentesEnListImport = this.EmpleadosExistentes.Select(e => e.id).ToList();
                var empleadosNuevosAImportar = new List<empleado>();
                // Rows are grouped by id, and only the first row of each group is used later, so
                // repeated ids in the file collapse to one employee.
                var listImportGrouped = listImport.GroupBy(t => t.id).Select(Group => new { Group, Group.Key }).Select(a => new { id = a.Key, a.Group }).ToList();
                foreach (var empImportGroup in listImportGrouped)
                {
                    EmployeeExcelFlat employeeImported = empImportGroup.Group.First();
                    // An id already in the database is reported as information only; its data is
                    // neither updated nor re-inserted.
                    if (this.EmpleadosExistentes.SingleOrDefault(t => t.id == empImportGroup.id.Trim()) != null)
                    {
                        this.CountRowsToAdd++;
                        base.OnMessageInformationValidation("El empleado: " + employeeImported.id + " ya existe en la base de datos y no se realizará actualización de datos");
                        // Only the group's first row leaves listImport. Any further rows with the
                        // same id remain, which is why the later loops check EmpleadosExistentes
                        // again before acting.
                        listImport.Remove(employeeImported);
                        idsEmpleadosAImportar.Remove(employeeImported.id);
                    }
                    else
                    {
                        this.CountRowsToAdd++;
                    }
                }
                // validar ciudades
                var Ciudades = await OC.ciudad.Select(c => new { c.codigo, c.nombre }).ToListAsync();
                // The grouping is rebuilt from the trimmed listImport, so the city check and the
                // save loop share this one set of groups.
                var empleadosImportGrouped = listImport.GroupBy(t => t.id).Select(Group => new { Group, Group.Key }).Select(a => new { id = a.Key, a.Group }).ToList();
                foreach (var empGroup in empleadosImportGrouped)
                {
                    // Rows with an empty id are skipped here and again in the save loop, so they
                    // are never validated or inserted.
                    if (!string.IsNullOrEmpty(empGroup.id) && this.EmpleadosExistentes.SingleOrDefault(t => t.id == empGroup.id.Trim()) == null)
                    {
                        var empImport = empGroup.Group.First();

                        // The stored code and the imported value are both lowercased, so the
                        // comparison ignores case.
                        // A missing city ID never matches and is reported as an error.
                        if (!Ciudades.Any(t => t.codigo.ToLower() == empImport.ciudadnacimientoID?.ToLower()))
                        {
                            // A missing or unknown birth city is reported for that employee, and
                            // the check continues so that every bad row is listed in one run.
                            base.OnMessageErrorValidation($"la ciudad de nacimiento ciudadnacimientoID {empImport.ciudadnacimientoID} no existe para el empleado {empGroup.id}, ingrese la ciudad correcta y que exista en la base de datos del sistema");
                        }
                        if (!Ciudades.Any(t => t.codigo.ToLower() == empImport.expedicioncedulaID?.ToLower()))
                        {
                            base.OnMessageErrorValidation($"la ciudad de expedición de documento expedicioncedulaID {empImport.expedicioncedulaID} no existe para el empleado {empGroup.id}, ingrese la ciudad correcta y que exista en la base de datos del sistema");
                        }
                    }
                }
                //--------
                // 3 - insert/update in bd if there aren't errores validations
                //--------
                if (ErrorValidations.Count <= 0)
                {
                    // The message is skipped when the count is zero.
                    if (CountRowsToAdd > 0) { OnMessageInformationValidation($"Empleados nuevos a importar {CountRowsToAdd}"); };
                    var empleadosImportados = new List<empleado>();
                    //--------
                    // 3.1- La importación de empleados se realiza por medio de repositorios EF en vez de Bulk Insert SqlExpress  para no exceder el límite de 10 gb de capacidad de la base de datos
                    //--------
                        foreach (var empImportGroup in empleadosImportGrouped.ToList())
                        {
                            // As in validation, only the first flat row of the group supplies the
                            // values.
                            EmployeeExcelFlat empImportFirst = empImportGroup.Group.First();
                            if (!string.IsNullOrEmpty(empImportFirst.id))
                            {
                                //--------
                                // 3.4- Save new empleados
                                //--------
                                empleado empToAdd = this.EmpleadosExistentes.SingleOrDefault(t => t.id == empImportFirst.id);

                                if (empToAdd == null)
                                {

                                    empToAdd = new empleado() { id = empImportFirst.id };
                                    // The flat row's properties are copied onto a new empleado by
                                    // CloneHelper.CloneTo, and that copied entity is the one
                                    // queued for insert.
                                    empToAdd = CloneHelper.CloneTo<empleado>(empImportFirst, null, null, true);
                                    empleadosImportados.Add(empToAdd);
                                    // Adding to the repository only queues the entity; nothing
                                    // reaches the database until the bulk save below.
                                    UoW.EmpleadoRepo.Add(empToAdd);
                                }
                            }

                        }
                    try
                    {
                        // One call saves every queued employee, so ten new ids cause ten inserts
                        // in a single save instead of one save per row.
                        await UoW.BulkSaveChangesAsync();
                    }
                    catch (Exception ex)
                    {
                        throw ex;

                    }
                    // Reported only when the save did not throw.
                    OnMessageInformationValidation("Proceso completado correctamente");
                }

            }


        }





        /// <summary>
        ///  export template employees list
        /// </summary>
        /// <param name="excelFileCreate"></param>
        /// <param name="AsTemplate"></param>
        /// <returns></returns>
        public override async Task Export(Stream excelFileCreate, bool AsTemplate = false)
        {
            // The output stream is supplied and kept by the caller; this method only writes to it.
            var employedExcelFileIO = new ExcelFileManager(excelFileCreate);
            // The projection stays an IQueryable until it is listed below, so the column mapping
            // and any Take are sent to the database as part of the query.
            var listExportQueryable = OC.empleado.Select(e => new EmployeeExcelFlat()
            {
                id = e.id,
                civil = e.civil,
                sexo = e.sexo,
                expedicioncedulaID = e.expedicioncedulaID,
                libretamilitar = e.libretamilitar,
                distritomilitar = e.distritomilitar,
                gradomilitar = e.gradomilitar,
                pasadojudicial = e.pasadojudicial,
                fechaven_pasadojudicial = e.fechaven_pasadojudicial,
                numerohijos = e.numerohijos,
                estaturacm = e.estaturacm,
                pesokg = e.pesokg,
                ciudadnacimientoID = e.ciudadnacimientoID,
                tarjprofesional = e.tarjprofesional,
                licenciaconduccion = e.licenciaconduccion,
                asalarial = e.asalarial,
                trabajaactualmente = e.trabajaactualmente,
                usaanteojos = e.usaanteojos,
                tienevehiculo = e.tienevehiculo,
                trabajariaotraciudad = e.trabajariaotraciudad,
                tipocotizante = e.tipocotizante,
                subtipocotizante = e.subtipocotizante,
                tallacamisa = e.tallacamisa,
                tallapantalon = e.tallapantalon,
                tallacalzado = e.tallacalzado,
                estrato = e.estrato,
                nivelestudio = e.nivelestudio,
                comuna = e.comuna,
                cuentacesantias = e.cuentacesantias,
                fnacimiento = e.fnacimiento,
                liccondumoto = e.liccondumoto,
                fvencelicmoto = e.fvencelicmoto,
                fvenceliccarro = e.fvenceliccarro,
                categliccarroID = e.categliccarroID,
                categlicmotoID = e.categlicmotoID,
                gruposangre = e.gruposangre,
                factorrh = e.factorrh,
            });
            if (AsTemplate)
            {
                // For a template, only two employees are fetched, which gives example rows with
                // the same columns as a full export; with fewer employees, fewer rows come back.
                listExportQueryable = listExportQueryable.Select(q => q).Take(2);
            }
            var listExport = await listExportQueryable.Select(q => q).ToListAsync();
            // Write receives the materialized list, and the Excel columns follow the
            // EmployeeExcelFlat properties set above.
            employedExcelFileIO.Write(listExport);
        }

    }
}
