/*
 * Imports and exports payroll novelties (conceptonov rows) for one payroll period through Excel
 * workbooks. Import reads a sheet with IOExcelPayRollNovelty and drops loan-by-installment rows.
 * It updates stored novelties that match an imported row on every key field, checks the remaining
 * rows against the current period, concepts, work centers, companies, periods and contracts, and
 * adds the valid ones with a base salary in one bulk save. Export writes seven sheets, one per
 * group of payroll concepts, each listing the current contracts of the period. Nothing here
 * assigns ConceptosnomiDTO, so it must be filled before either call; ConceptosfijosDTO and
 * ContratosVigentesDTO are reloaded by both methods.
 */
using ERP.Core;
using ERP.DAL;
using ClosedXML.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fennetix.Common.DataIO;
using ERP.Constants;
using ERP.Entities;
using ERP.Entities.Results.Payroll;
using System.IO;
using ERP.DAL.Repositories;
using ERP.Entities.DTO.Payroll;
using Microsoft.EntityFrameworkCore;

namespace ERP.Core.IntegrationIO
{
    public class ConceptonovManager : EntityDataIntegration
    {
        /// <summary>
        /// Collects the stored novelties that matched an imported row and were updated in place; it
        /// is only added to here.
        /// </summary>
        private readonly List<conceptonov> ConceptonovNuevosExistentes;
        /// <summary>
        /// The target payroll period: Import rejects rows of any other period and Export stamps its
        /// id on every row.
        /// </summary>
        private readonly periodonomi PeriodoNomi;
        /// <summary>
        /// Payroll settings read by GetContratosVigentes when it queries the current contracts.
        /// </summary>
        private readonly PayRollSettings ParametrosNomina;

        /// <summary>
        /// Filled by GetContratosVigentes; used by the Excel reader, by ActualizarNovedad for the
        /// shift hours and by the base salary lookup.
        /// </summary>
        public List<ContratoDTO> ContratosVigentesDTO { get; set; }
        /// <summary>
        /// Never assigned in this class, yet Import, Export and the two filter methods read it, so
        /// it has to be set before they run.
        /// </summary>
        public List<ConceptonominaResult> ConceptosnomiDTO { get; set; }
        /// <summary>
        /// Reloaded at the start of Import and Export; its concept codes are excluded from every
        /// exported concept list except the notes list, and from the overtime concepts given to the
        /// reader.
        /// </summary>
        public List<ConceptoFijoDTO> ConceptosfijosDTO { get; set; }

        /// <summary>
        /// Rows that passed every check in Import and are added to the repository before the bulk
        /// save.
        /// </summary>
        private List<conceptonov> ConceptonovNuevosAImportar;
        public ConceptonovManager(UnitOfWorkEF UoW, Func<UnitOfWorkEF> createUoWEF, periodonomi periodoNomi)
    : base(UoW, createUoWEF)
        {
            this.ConceptonovNuevosAImportar = new List<conceptonov>();
            this.ConceptonovNuevosExistentes = new List<conceptonov>();
            this.PeriodoNomi = periodoNomi;
            // The settings object is built once per manager, so every GetContratosVigentes call
            // uses the same parameters.
            this.ParametrosNomina = new PayRollSettings(UoW, null, false);
        }

        public override async Task Import(Stream excelFileOpened)
        {
            ConceptosfijosDTO = UoW.ConceptoFijoRepo.GetConceptosFijosDTO();
            GetContratosVigentes();
            IOExcelPayRollNovelty<NovedadCFijoExcel> reader = new IOExcelPayRollNovelty<NovedadCFijoExcel>(excelFileOpened, null)
            { ContratosVigentesDTO = ContratosVigentesDTO };
            // The reader only gets overtime concepts that are not fixed concepts, as codes and
            // names.
            reader.Conceptos = ConceptosnomiDTO.Where(EsHoraExtraNoFija).Select(t => new ConceptoNominaExcel() { Codigo = t.codigo, Nombre = t.nombre }).ToList();

            // The company, contract and period ids are read once without tracking, so each row's
            // existence checks below run in memory.
            var listEmpresas = await OC.empresa.AsNoTracking().Select(g => new { id = g.id }).ToListAsync();

            var listContratos = await OC.contrato.AsNoTracking().Select(g => new { id = g.id }).ToListAsync();

            var listPeriodos = await OC.periodonomi.AsNoTracking().Select(g => new { id = g.id }).ToListAsync();

            // When the read fails, the reader's errors are copied to this manager and nothing is
            // queried or saved.
            var (lecturaValida, erroresLectura) = await reader.Read();
            reader.ErrorValidationsStr = erroresLectura;
            if (!lecturaValida)
            {
                ErrorValidationsStr.AddRange(reader.ErrorValidationsStr);
                return;
            }
            // Loan-by-installment rows are dropped before matching and validation, so they are
            // neither updated nor added.
            var novedadesAsignaciones = reader.DataImport.Where(NoEsPrestamoPorCuotas).ToList();

            var lista = novedadesAsignaciones.Select(con => new
            {
                contratoid = con.contratoID,
                nominaid = con.nominaID
            })
            .Distinct()
            .ToList();




            //obtener contrato dto
            GetContratosVigentes();

            //obtener terceros
            var listTerceros = await OC.tercero.Select(ter => ter.id).ToListAsync();

            //Centros de trabajo
            var listNominas = await OC.nomina.Select(nom => nom.codigo).ToListAsync();

            List<conceptonov> cnov = new List<conceptonov>();

            //obtener las novedades ya creadas
            bool valido = true;
            // Unlike the id lists above, this query has no AsNoTracking; ActualizarNovedad edits
            // these loaded entities in place.
            var novs = await OC.conceptonov.Where(cnov => cnov.periodonomiID == PeriodoNomi.id).ToListAsync();
            foreach (var cnovImport in novedadesAsignaciones)
            {
                // A stored row matches only when every listed field is equal, hours and note
                // included. For example, an imported row with horas 4 against a stored row with
                // horas 3 is no match, and it goes on to the checks as a new row.
                var s = novs.Where(t =>
                                    t.empresaID == cnovImport.empresaID
                                    && t.contratoID == cnovImport.contratoID
                                    && t.periodonomiID == cnovImport.periodonomiID
                                    && t.nominaID == cnovImport.nominaID
                                    && t.conceptonominaID == cnovImport.conceptonominaID
                                    && t.fechadesde == cnovImport.fechadesde
                                    && t.fechahasta == cnovImport.fechahasta
                                    && t.horas == cnovImport.horas
                                    && t.horasfiscal == cnovImport.horasfiscal
                                    && t.nota == cnovImport.nota
                                  ).ToList();

                // Looked up by contract id among the current contracts and handed to
                // ActualizarNovedad as found.
                ContratoDTO? item = ContratosVigentesDTO.Where(t => t.id == cnovImport.contratoID).FirstOrDefault();
                if (s != null && s.Count > 0)
                {
                    // Each match counts as one update, so a row stored twice raises
                    // CountRowsToUpdate by 2 and is updated twice.
                    foreach (var item2 in s)
                    {
                        cnov.Add(item2);
                        OnMessageInformationValidation($"La novedad esta creada {s.Count} veces para el: Contrato: {item2.contratoID}-Concepto: {item2.conceptonominaID}-Centro de trabajo: {item2.nominaID} ya existe en las novedades alimentadas para el periodo de nómina {item2.periodonomiID}");
                        ConceptonovNuevosExistentes.Add(item2);
                        CountRowsToUpdate++;
                        //Actualiza la novedad
                        ActualizarNovedad(item2, cnovImport, item);
                        // Keeps the imported row out of the new rows, since its data now lives in
                        // the stored row.
                        valido = false;
                    }
                }

                // Rows for any period other than PeriodoNomi are rejected, even if that period
                // exists.
                if (cnovImport.periodonomiID != PeriodoNomi.id)
                {
                    OnMessageErrorValidation($"No se pueden importar novedades del periodo de nómina {cnovImport.periodonomiID}, " +
                        $"pues no corresponde al periodo de nómina actual {PeriodoNomi.id}");
                    valido = false;
                }


                if (!ConceptosnomiDTO.Any(t => t.codigo == cnovImport.conceptonominaID))
                {
                    OnMessageErrorValidation($"El concepto de nómina {cnovImport.conceptonominaID} no existe en el sistema");
                    valido = false;
                }

                // A null work center passes; only a given code must exist among the nomina codes.
                if (cnovImport.nominaID != null && !listNominas.Any(nom => nom == cnovImport.nominaID))
                {
                    OnMessageErrorValidation($"El centro de trabajo {cnovImport.nominaID} no existe en el sistema");
                    valido = false;
                }


                if (!listEmpresas.Any(t => t.id == cnovImport.empresaID))
                {
                    OnMessageErrorValidation($"La empresa {cnovImport.empresaID} no existe en el sistema");
                    valido = false;
                }

                if (!listPeriodos!.Any(con => con.id == cnovImport.periodonomiID))
                {
                    OnMessageErrorValidation($"El periodo de nómina {cnovImport.periodonomiID} no existe en el sistema");
                    valido = false;
                }

                // A null contract passes; only a given id must be among the contract ids read
                // above.
                if (cnovImport.contratoID != null && !listContratos!.Any(con => con.id == cnovImport.contratoID))
                {
                    OnMessageErrorValidation($"El contrato de nómina {cnovImport.contratoID} no existe en el sistema");
                    valido = false;
                }
                
                // Only a row that matched nothing and passed every check is queued as new.
                if (valido)
                {
                    ConceptonovNuevosAImportar.Add(cnovImport);
                    CountRowsToAdd++;
                }

                // This check sits inside the loop, so once ErrorValidations holds an entry after a
                // row, the method returns before the bulk save and later rows are not checked.
                if (ErrorValidations.Count > 0)
                    return;

                // The totals are cumulative and reported after each row, so they grow as the loop
                // goes on.
                if (CountRowsToAdd > 0)
                    OnMessageInformationValidation($"Novedades nuevas a importar {CountRowsToAdd}");
                if (CountRowsToUpdate > 0)
                    OnMessageInformationValidation($"Novedades a actualizar {CountRowsToUpdate}");
                // Reset so that the next row starts as valid.
                valido = true;
            }

            foreach (var item in ConceptonovNuevosAImportar)
            {
                //Asignar salario basico
                item.@base = ContratosVigentesDTO.Where(t => t.id == item.contratoID).Select(t => t.SueldosbasicosAplican.FirstOrDefault() != null ?  t.SueldosbasicosAplican.FirstOrDefault().salariobasico : 0.0m).FirstOrDefault();
                this.UoW.ConceptoNovRepo.Add(item);
            }

            try
            {
                await UoW.BulkSaveChangesAsync(false);
            }
            catch (Exception e)
            {
                // The inner exception, when present, is raised so the caller sees the database error.
                if (e.InnerException == null)
                    throw;
                throw e.InnerException;
            }

            OnMessageInformationValidation("Proceso completado correctamente");
        }

        private void ActualizarNovedad(conceptonov item, conceptonov cnovImport, ContratoDTO contratoDTO)
        {
            item.liquidar = cnovImport.liquidar;
            item.tipo = TipoPeriodonomina.Nomina.Codigo;
            item.valor = cnovImport.valor;
            item.cada = cnovImport.cada;
            item.horas = cnovImport.horas;
            item.horasfiscal = cnovImport.horasfiscal;
            // Derived as horasfiscal times the contract's shift hours. For example, horasfiscal 2
            // with HorasTurnoLaboral 8 gives diasfiscal 16.
            item.diasfiscal = cnovImport.horasfiscal * contratoDTO.HorasTurnoLaboral;
            item.numero = cnovImport.numero;
        }

        public void GetContratosVigentes()
        {
            // The lower date is the first day of the current month one year back. Run in March, it
            // is the first of March of the previous year; the upper bound is the period's end
            // date.
            var fechaEspecial = new DateTime(DateTime.Now.Year - 1, DateTime.Now.Month, 1);
            ContratosVigentesDTO = UoW.ContratoRepo.GetContratosNomina(
                ParametrosNomina.MesesParaPromediarLiquidacionesPrimas.Value,
                ParametrosNomina.ValidarHorasMaximasxQuincenaOPeriodo.Value, null,
                fechaEspecial, PeriodoNomi.fechafin, null, null, null, null, null, false, null, null, null, false, false, PeriodoNomi);
        }
        /// <summary>
        /// Exporta novedad fija en un archivo de Excel
        /// </summary>
        /// <param name="excelFileCreate">Stream donde se escriben los datos</param>
        /// <param name="AsTemplate">Cuando se usa como plantilla solo se escriben los encabezados</param>
        /// <returns></returns>
        public override Task Export(Stream excelFileCreate, bool AsTemplate = false)
        {
            // Reloaded here because every concept filter below excludes the codes of the fixed
            // concepts.
            ConceptosfijosDTO = UoW.ConceptoFijoRepo.GetConceptosFijosDTO();
            // Overtime concepts marked for the novelty template. Nombre is cut to 20 characters
            // with spaces turned to underscores, so "Hora extra diurna festiva" becomes
            // "Hora_extra_diurna_fe".
            List<ConceptoNominaExcel> conceptosExtrasRecargos = ConceptosnomiDTO.Where(t => t.clase == ClaseConceptoNomina.HorasExtra.Codigo && t.exportplantillanovedades
                && !ConceptosfijosDTO.Select(t2 => t2.conceptofijo.conceptonomina.codigo).Contains(t.codigo)).Select(t => new ConceptoNominaExcel()
                {
                    Codigo = t.codigo,
                    Nombre = t.nombre.Substring(0, t.nombre.Length < 20 ? t.nombre.Length : 20).Replace(" ", "_"),
                    Comentario = t.nombre,
                    Orden = t.nombre.ToLower().Contains("recargo") ? 3 :
                    t.nombre.ToLower().Contains("diurna") || t.nombre.ToLower().Contains("diurno") ? t.nombre.ToLower().Contains("nocturna") || t.nombre.ToLower().Contains("nocturno") ? 0 : 1 : 2
                }).ToList();

            // Same shape as the list above, restricted to the class for vacations taken.
            List<ConceptoNominaExcel> vacacionesDisf = ConceptosnomiDTO.Where(t => t.clase == ClaseConceptoNomina.VacacionesLiquidadas.Codigo && t.exportplantillanovedades
                && !ConceptosfijosDTO.Select(t2 => t2.conceptofijo.conceptonomina.codigo).Contains(t.codigo)).Select(t => new ConceptoNominaExcel()
                {
                    Codigo = t.codigo,
                    Nombre = t.nombre.Substring(0, t.nombre.Length < 20 ? t.nombre.Length : 20).Replace(" ", "_"),
                    Comentario = t.nombre,
                    Orden = t.nombre.ToLower().Contains("recargo") ? 3 :
                    t.nombre.ToLower().Contains("diurna") || t.nombre.ToLower().Contains("diurno") ? t.nombre.ToLower().Contains("nocturna") || t.nombre.ToLower().Contains("nocturno") ? 0 : 1 : 2
                }).ToList();

            // Same shape, restricted to vacations paid in money.
            List<ConceptoNominaExcel> vacacionesComp = ConceptosnomiDTO.Where(t => t.clase == ClaseConceptoNomina.VacacionesLiquidadasPagadasEnDinero.Codigo && t.exportplantillanovedades
                && !ConceptosfijosDTO.Select(t2 => t2.conceptofijo.conceptonomina.codigo).Contains(t.codigo)).Select(t => new ConceptoNominaExcel()
                {
                    Codigo = t.codigo,
                    Nombre = t.nombre.Substring(0, t.nombre.Length < 20 ? t.nombre.Length : 20).Replace(" ", "_"),
                    Comentario = t.nombre,
                    Orden = t.nombre.ToLower().Contains("recargo") ? 3 :
                    t.nombre.ToLower().Contains("diurna") || t.nombre.ToLower().Contains("diurno") ? t.nombre.ToLower().Contains("nocturna") || t.nombre.ToLower().Contains("nocturno") ? 0 : 1 : 2
                }).ToList();


            // Incapacity concepts are chosen by the class set held by ConceptoNominaRepo rather
            // than by a single class code.
            List<ConceptoNominaExcel> incapacidades = ConceptosnomiDTO.Where(t => UoW.ConceptoNominaRepo.ConceptosIncapacidades.Contains(t.clase) && t.exportplantillanovedades
                && !ConceptosfijosDTO.Select(t2 => t2.conceptofijo.conceptonomina.codigo).Contains(t.codigo)).Select(t => new ConceptoNominaExcel()
                {
                    Codigo = t.codigo,
                    Nombre = t.nombre.Substring(0, t.nombre.Length < 20 ? t.nombre.Length : 20).Replace(" ", "_"),
                    Comentario = t.nombre,
                    Orden = t.nombre.ToLower().Contains("recargo") ? 3 :
                    t.nombre.ToLower().Contains("diurna") || t.nombre.ToLower().Contains("diurno") ? t.nombre.ToLower().Contains("nocturna") || t.nombre.ToLower().Contains("nocturno") ? 0 : 1 : 2
                }).ToList();

            // Earnings list: every Devengado concept that is not in the absence classes, not
            // overtime and not fixed. Unlike the lists above, it has no exportplantillanovedades
            // filter.
            List<ConceptoNominaExcel> conceptosIng = ConceptosnomiDTO.Where(t => t.tipo == TiposConceptoNomina.Devengado.Codigo
            && !UoW.ConceptoNominaRepo.ClasesConceptoNomiAusencias.Contains(t.clase) && t.clase != ClaseConceptoNomina.HorasExtra.Codigo
                && !ConceptosfijosDTO.Select(t2 => t2.conceptofijo.conceptonomina.codigo).Contains(t.codigo)).Select(t => new ConceptoNominaExcel()
                {
                    Codigo = t.codigo,
                    Nombre = t.nombre.Substring(0, t.nombre.Length < 20 ? t.nombre.Length : 20).Replace(" ", "_"),
                    Comentario = t.nombre,
                    Orden = t.nombre.ToLower().Contains("recargo") ? 3 :
                    t.nombre.ToLower().Contains("diurna") || t.nombre.ToLower().Contains("diurno") ? t.nombre.ToLower().Contains("nocturna") || t.nombre.ToLower().Contains("nocturno") ? 0 : 1 : 2
                }).ToList();
            // Deductions list: Deducido concepts other than loans by installment and absence
            // classes, with fixed concepts excluded.
            List<ConceptoNominaExcel> conceptosDesc = ConceptosnomiDTO.Where(t => t.tipo == TiposConceptoNomina.Deducido.Codigo
            && t.clase != ClaseConceptoNomina.PrestamosPorCuotas.Codigo && !UoW.ConceptoNominaRepo.ClasesConceptoNomiAusencias.Contains(t.clase)
                && !ConceptosfijosDTO.Select(t2 => t2.conceptofijo.conceptonomina.codigo).Contains(t.codigo)).Select(t => new ConceptoNominaExcel()
                {
                    Codigo = t.codigo,
                    Nombre = t.nombre.Substring(0, t.nombre.Length < 20 ? t.nombre.Length : 20).Replace(" ", "_"),
                    Comentario = t.nombre,
                    Orden = t.nombre.ToLower().Contains("recargo") ? 3 :
                    t.nombre.ToLower().Contains("diurna") || t.nombre.ToLower().Contains("diurno") ? t.nombre.ToLower().Contains("nocturna") || t.nombre.ToLower().Contains("nocturno") ? 0 : 1 : 2
                }).ToList();

            // Notes list: every concept of the Nota class, without the fixed concept or template
            // flag filters the other lists use.
            List<ConceptoNominaExcel> conceptosInfo = ConceptosnomiDTO.Where(t => t.clase == ClaseConceptoNomina.Nota.Codigo).Select(t => new ConceptoNominaExcel()
            {
                Codigo = t.codigo,
                Nombre = t.nombre.Substring(0, t.nombre.Length < 20 ? t.nombre.Length : 20).Replace(" ", "_"),
                Comentario = t.nombre,
                Orden = t.nombre.ToLower().Contains("recargo") ? 3 :
                    t.nombre.ToLower().Contains("diurna") || t.nombre.ToLower().Contains("diurno") ? t.nombre.ToLower().Contains("nocturna") || t.nombre.ToLower().Contains("nocturno") ? 0 : 1 : 2
            }).ToList();

            GetContratosVigentes();

            // One row per current contract, each stamped with the target period and its
            // periodicity name, or an empty name when the periodicity is missing.
            IEnumerable<NovedadCFijoExcel> novsExt = ContratosVigentesDTO.Select(con => new NovedadCFijoExcel
            {
                Id = 0,
                ContratoID = con.id,
                PeriodoNominaID = PeriodoNomi.id,
                TerceroID = con.TerceroID,
                NombreEmpleado = con.nomempleado,
                NominaID = con.NominaID,
                CentroTrabajoNombre = con.nomnomina,
                NombrePeriodicidad = PeriodoNomi.periocidadnomina != null ? PeriodoNomi.periocidadnomina.nombre : ""
            });

            // As a template, only the first two contracts are kept as sample rows.
            if (AsTemplate)
                novsExt = novsExt.Select(q => q).Take(2);

            XLWorkbook workbook = new XLWorkbook();
            //Hoja de trabajo Extras y recargos
            var worksheet = workbook.Worksheets.Add("NovedadesExtrasRecargos");
            //Para las hojas de trabajo se puede utilizar una nueva instancia de lista pues por aca pueden pasar las 2 listas al tiempo
            var novs = novsExt.Select(q => q).ToList();

            // Each sheet gets its own writer, but every writer shares the same stream and
            // workbook; only the concept list and the two flags differ between sheets.
            var writerExt = new IOExcelPayRollNovelty<NovedadCFijoExcel>(excelFileCreate, worksheet.Name);
            writerExt.Write(novs, conceptosExtrasRecargos, workbook, worksheet, true, false);

            //Hoja de trabajo vacaciones disfrutadas
            var worksheetDisf = workbook.Worksheets.Add("NovedadesVacacionesDisfrutadas");
            //Para las hojas de trabajo se puede utilizar una nueva instancia de lista pues por aca pueden pasar las 2 listas al tiempo
            IOExcelPayRollNovelty<NovedadCFijoExcel> writerDisfrutadas = new IOExcelPayRollNovelty<NovedadCFijoExcel>(excelFileCreate, worksheetDisf.Name);
            writerDisfrutadas.Write(novs, vacacionesDisf, workbook, worksheetDisf, true, true);

            //Hoja de trabajo vacaciones COMPENSADAS DINERO
            var worksheetComp = workbook.Worksheets.Add("NovedadesVacacionesCompensadas");
            //Para las hojas de trabajo se puede utilizar una nueva instancia de lista pues por aca pueden pasar las 2 listas al tiempo
            IOExcelPayRollNovelty<NovedadCFijoExcel> writerCompensadas = new IOExcelPayRollNovelty<NovedadCFijoExcel>(excelFileCreate, worksheetComp.Name);
            writerCompensadas.Write(novs, vacacionesComp, workbook, worksheetComp, false, true);

            //Hoja de trabajo incapacidades
            var worksheetIncap = workbook.Worksheets.Add("NovedadesIncapacidades");
            //Para las hojas de trabajo se puede utilizar una nueva instancia de lista pues por aca pueden pasar las 2 listas al tiempo
            IOExcelPayRollNovelty<NovedadCFijoExcel> writerIncapacidades = new IOExcelPayRollNovelty<NovedadCFijoExcel>(excelFileCreate, worksheetIncap.Name);
            writerIncapacidades.Write(novs, incapacidades, workbook, worksheetIncap, true, false);

            //Hoja de trabajo ingresos
            var worksheetIns = workbook.Worksheets.Add("NovedadesIngresos");
            //Para las hojas de trabajo se puede utilizar una nueva instancia de lista pues por aca pueden pasar las 2 listas al tiempo
            IOExcelPayRollNovelty<NovedadCFijoExcel> writerIngresos = new IOExcelPayRollNovelty<NovedadCFijoExcel>(excelFileCreate, worksheetIns.Name);
            writerIngresos.Write(novs, conceptosIng, workbook, worksheetIns, false, false);

            //Hoja de trabajo deducciones
            var worksheetDisd = workbook.Worksheets.Add("NovedadesDeducciones");
            //Para las hojas de trabajo se puede utilizar una nueva instancia de lista pues por aca pueden pasar las 2 listas al tiempo
            IOExcelPayRollNovelty<NovedadCFijoExcel> writerDeducciones = new IOExcelPayRollNovelty<NovedadCFijoExcel>(excelFileCreate, worksheetDisd.Name);
            writerDeducciones.Write(novs, conceptosDesc, workbook, worksheetDisd, false, false);

            //Hoja de trabajo notas
            var worksheetInf = workbook.Worksheets.Add("NovedadesNotas");
            //Para las hojas de trabajo se puede utilizar una nueva instancia de lista pues por aca pueden pasar las 2 listas al tiempo
            IOExcelPayRollNovelty<NovedadCFijoExcel> writerInf = new IOExcelPayRollNovelty<NovedadCFijoExcel>(excelFileCreate, worksheetInf.Name);
            writerInf.Write(novs, conceptosInfo, workbook, worksheetInf, false, false);

            // Export never saves the workbook itself; it disposes it after the last sheet is
            // written.
            workbook.Dispose();

            // All the work is synchronous, so a completed task is returned.
            return Task.CompletedTask;
        }

        /// <summary>
        /// True only for overtime concepts whose code is not the code of a fixed concept;
        /// ConceptosfijosDTO must be loaded first.
        /// </summary>
        private bool EsHoraExtraNoFija(ConceptonominaResult t)
        {
            if (t.clase == ClaseConceptoNomina.HorasExtra.Codigo)
            {
                return !ConceptosfijosDTO.Select(t2 => t2.conceptofijo.conceptonomina.codigo).Contains(t.codigo);
            }
            else
                return false;
        }

        private bool NoEsPrestamoPorCuotas(conceptonov t)
        {
            // Looks up the row's concept by code in ConceptosnomiDTO and keeps the row unless that
            // concept's class is loan by installment.
            return ConceptosnomiDTO.Where(t2 => t2.codigo == t.conceptonominaID).FirstOrDefault().clase
                != ClaseConceptoNomina.PrestamosPorCuotas.Codigo;
        }

    }
}
