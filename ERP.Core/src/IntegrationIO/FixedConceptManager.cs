/*
 * Imports fixed payroll concepts from an Excel sheet into the database and exports Excel templates
 * for filling them in. Import reads rows through IOExcelPayRollFixedConcept and matches each one
 * against all stored conceptofijo records. Matched records are updated in place; rows with no
 * match that pass the company, contract, work-centre and concept checks are queued as new and then
 * bulk saved. Export writes five sheets built from the flagged payroll concepts, the contracts
 * active in the current month and all work centres. ConceptosnomiDTO is never assigned here, so
 * the caller must set it before calling Import or Export.
 */
using ClosedXML.Excel;
using ERP.Constants;
using ERP.Core.Exceptions;
using ERP.DAL.Repositories;
using ERP.Entities;
using ERP.Entities.DTO.Payroll;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.IntegrationIO
{
    using ERP.Entities.Results.Payroll;


    /// <summary>
    /// Clase para importar los conceptos fijos de nómina en excel y guardar en la base de datos
    /// </summary>
    public class FixedConceptManager : EntityDataIntegration
    {
        /// <summary>
        /// Rows from the sheet that matched no stored record and passed every check; they are added
        /// to the repository only after the whole loop finishes without errors.
        /// </summary>
        private List<conceptofijo> ConceptofijoNuevosAImportar;

        /// <summary>
        /// Stored records matched by an imported row; these are the records that ActualizarNovedad
        /// edits.
        /// </summary>
        private readonly List<conceptofijo> ConceptofijoNuevosExistentes;

        /// <summary>
        /// Filled by GetContratosVigentes; Export turns each entry into one contract row of the
        /// template.
        /// </summary>
        public List<ContratoDTO> ContratosVigentesDTO { get; set; }

        /// <summary>
        /// Payroll concepts supplied by the caller; Import checks concept codes against the full
        /// list, while both methods filter on exportplantillaconcefijos to build Excel columns.
        /// </summary>
        public List<ConceptonominaResult> ConceptosnomiDTO { get; set; }

        public List<ConceptoFijoDTO> ConceptosfijosDTO { get; set; }

        private readonly periodonomi PeriodoNomi;
        /// <summary>
        /// Read in GetContratosVigentes through .Value, so both settings it uses must be non-null
        /// there.
        /// </summary>
        private readonly PayRollSettings ParametrosNomina;

        /// <summary>
        /// Constructor clase
        /// </summary>
        /// <param name="UoW"></param>
        /// <param name="createUoWEF"></param>
        public FixedConceptManager(UnitOfWorkEF UoW, Func<UnitOfWorkEF> createUoWEF)
            : base(UoW, createUoWEF)
        {
            ConceptofijoNuevosAImportar = new List<conceptofijo>();
            ConceptofijoNuevosExistentes = new List<conceptofijo>();
            // Built on the same unit of work the manager uses.
            ParametrosNomina = new PayRollSettings(UoW, null, false);
        }

        /// <summary>
        /// Funcion que obtiene del file de excel los conceptos fijos de nómina para importar
        /// </summary>
        /// <param name="excelFileOpened"></param>
        /// <returns></returns>
        public override async Task Import(Stream excelFileOpened)
        {
            ConceptosfijosDTO = UoW.ConceptoFijoRepo.GetConceptosFijosDTO();

            var importer = new IOExcelPayRollFixedConcept<object>(excelFileOpened, null);
            // The importer is given the template-flagged concepts as code and name pairs before
            // Read is called.
            importer.Conceptos = ConceptosnomiDTO.Where(t => t.exportplantillaconcefijos).Select(t => new ConceptoNominaExcel
                {
                    Codigo = t.codigo,
                    Nombre = t.nombre
                }).ToList();

            // Only ids are loaded, untracked, so the per-row existence checks below run in memory
            // instead of querying once per row.
            var empresasA = await OC.empresa.AsNoTracking().Select(g => new { g.id }).ToListAsync();
            var contratosA = await OC.contrato.AsNoTracking().Select(g => new { g.id }).ToListAsync();
            var periodosNominaA = await OC.periodonomi.AsNoTracking().Select(g => new { g.id }).ToListAsync();

            // On false, the importer's own errors are copied into ErrorValidations and nothing is
            // written.
            var isValid = await importer.Read();

            if (isValid)
            {
                var conceptosFijos = importer.DataImport.ToList();

                GetContratosVigentes();

                // Work-centre codes; a row's nominaID is compared against these codes, not against
                // ids.
                var centroTrabajoA = await OC.nomina.Select(nom => nom.codigo).ToListAsync();

                // Stays true while the current row still qualifies as new; a match or any failed
                // check sets it false, and it is reset at the end of each iteration.
                var firstrow = true;

                // Loaded without AsNoTracking, unlike the id lists, so the entities that
                // ActualizarNovedad edits are tracked by the context.
                var novedades = await OC.conceptofijo.Select(cnov => cnov).ToListAsync();

                foreach (var cnovImport in conceptosFijos)
                {
                    // An existing item matches if company, contract, work centre, concept, credit
                    // value, note and frequency are equal (the fields of the table's unique index);
                    // the fixed value is then updated from the row.
                    var cnov = novedades
                        .Where(t => t.empresaID == cnovImport.empresaID
                            && t.contratoID == cnovImport.contratoID
                            && t.nominaID == cnovImport.nominaID
                            && t.conceptonominaID == cnovImport.conceptonominaID

                            && t.valorcredito == cnovImport.valorcredito

                            && t.nota == cnovImport.nota
                            && t.cada == cnovImport.cada).ToList();

                    // ToList never returns null, so only the count matters. Each matched record is
                    // updated and counted, and the row is not added as new. For example, two
                    // matches raise CountRowsToUpdate by 2, and both messages say "2 veces".
                    if (cnov != null && cnov.Count > 0)
                    {
                        //Devolver validacion de concepto fijo que existe
                        foreach (var t in cnov)
                        {
                            ConceptofijoNuevosExistentes.Add(t);
                            OnMessageInformationValidation($"La novedad esta creada {cnov.Count} veces para el: Contrato: {t.contratoID}-Concepto: {t.conceptonominaID}-Centro de trabajo: {t.nominaID} ya existe en las novedades alimentadas para el periodo de nómina {t.periodonomiID}");
                            CountRowsToUpdate = CountRowsToUpdate + 1;
                            ActualizarNovedad(t, cnovImport);
                            firstrow = false;
                        }
                    }

                    // Checked against every concept in ConceptosnomiDTO, including those not
                    // flagged for the template.
                    if (!ConceptosnomiDTO.Any(t => t.codigo == cnovImport.conceptonominaID))
                    {
                        OnMessageErrorValidation($"El concepto de nómina {cnovImport.conceptonominaID} no existe en el sistema");
                        firstrow = false;
                    }

                    // Work centre and contract are optional: when they are empty their check is
                    // skipped, while the company is always checked.
                    if (cnovImport.nominaID != null)
                    {
                        if (!centroTrabajoA.Any(t => t == cnovImport.nominaID))
                        {
                            OnMessageErrorValidation($"El centro de trabajo {cnovImport.nominaID} no existe en el sistema");
                            firstrow = false;
                        }
                    }

                    //Validar si la empresa existe en el sistema
                    if (!empresasA.Any(t => t.id == cnovImport.empresaID))
                    {
                        OnMessageErrorValidation($"La empresa {cnovImport.empresaID} no existe en el sistema");
                        firstrow = false;
                    }

                    //Validar si el contrato existe en el sistema
                    if (cnovImport.contratoID.HasValue)
                    {
                        if (!contratosA.Any(t => t.id == cnovImport.contratoID))
                        {
                            OnMessageErrorValidation($"El contrato de nómina {cnovImport.contratoID} no existe en el sistema");
                            firstrow = false;
                        }
                    }

                    // Only a row with no stored match and no failed check reaches this point with
                    // firstrow still true.
                    if (firstrow)
                    {
                        ConceptofijoNuevosAImportar.Add(cnovImport);
                        CountRowsToAdd = CountRowsToAdd + 1;
                    }

                    // ErrorValidations keeps the errors from all rows, so the loop stops after the
                    // first row that produced one. Nothing is then added or saved by this call,
                    // although earlier matched entities were already modified in memory.
                    if (ErrorValidations.Count > 0)
                        return;

                    // These messages are sent inside the loop, so they report running totals after
                    // each row; three new rows give three messages with counts 1, 2 and 3.
                    if (CountRowsToAdd > 0)
                        OnMessageInformationValidation($"Novedades nuevas a importar {CountRowsToAdd}");

                    if (CountRowsToUpdate > 0)
                        OnMessageInformationValidation($"Novedades a actualizar {CountRowsToUpdate}");

                    firstrow = true;
                }

                // Runs only when every row passed validation, because any error returned earlier.
                foreach (var cnov in ConceptofijoNuevosAImportar)
                {
                    UoW.ConceptoFijoRepo.Add(cnov);
                }

                try
                {
                    await UoW.BulkSaveChangesAsync(false);
                }
                catch (Exception ex)
                {
                    // When an inner exception exists, it is thrown instead of the wrapper so the
                    // caller sees the underlying save error.
                    if (ex.InnerException == null)
                        throw;

                    throw ex.InnerException;
                }

                OnMessageInformationValidation("Proceso completado correctamente");
            }
            else
            {
                ErrorValidations.AddRange(importer.ErrorValidations);
            }
        }

        /// <summary>
        /// The match keys already require cada and valorcredito to be equal, so in effect only
        /// liquidar and valorfijo change, and tipo is forced to the Nomina period code. The note,
        /// company, contract, work centre and concept are left as they are.
        /// </summary>
        private void ActualizarNovedad(conceptofijo item, conceptofijo cnovImport)
        {
            item.liquidar = cnovImport.liquidar;
            item.tipo = TipoPeriodonomina.Nomina.Codigo;
            item.valorfijo = cnovImport.valorfijo;
            item.cada = cnovImport.cada;
            item.valorcredito = cnovImport.valorcredito;
        }



        /// <summary>
        /// Trae los contratos vigentes para el mes actual de liquidación
        /// </summary>
        public void GetContratosVigentes()
        {
            // Range from the system clock: in a 30-day month it runs from day 1 to day 30, both at
            // midnight.
            var fechaInicioLiquidacion = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            var fechafinalLiquidacion = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month));

            // Only the two payroll settings and the date range are passed; every other filter is
            // given as null or false.
            ContratosVigentesDTO = UoW.ContratoRepo.GetContratosNomina(
                ParametrosNomina.MesesParaPromediarLiquidacionesPrimas.Value,
                ParametrosNomina.ValidarHorasMaximasxQuincenaOPeriodo.Value,
                null,
                fechaInicioLiquidacion,
                fechafinalLiquidacion,
                null,
                null,
                null,
                null,
                null,
                false,
                null,
                null,
                null,
                false,
                false,
                null);
        }

        /// <summary>
        /// Exportar plantillas tipo excel de conceptos fijos
        /// </summary>
        /// <param name="excelFileCreate"></param>
        /// <param name="AsTemplate"></param>
        /// <returns></returns>
        public override Task Export(Stream excelFileCreate, bool AsTemplate = false)
        {
            ConceptosfijosDTO = UoW.ConceptoFijoRepo.GetConceptosFijosDTO();
            var ConceptosNomina_ = new List<ConceptoNominaExcel>();
            foreach (var t in ConceptosnomiDTO.Where(t => t.exportplantillaconcefijos).Select(t => new
            {
                t.codigo,
                t.nombre
            }).ToList())
            {
                // Nombre is cut to at most 20 characters with spaces turned into underscores,
                // while Comentario keeps the full name. Orden: a name containing "salud" gets 3;
                // one with "pension" and "caja" gets 0; "pension" alone gets 1; anything else gets
                // 2. For example, "Aporte Pension" is lowercased, contains "pension" but not
                // "caja", so it gets 1.
                var cf = new ConceptoNominaExcel
                {
                    Codigo = t.codigo,
                    Nombre = t.nombre.Substring(0, t.nombre.Length < 20 ? t.nombre.Length : 20).Replace(" ", "_"),
                    Comentario = t.nombre,
                    Orden = t.nombre.ToLower().Contains("salud") ? 3 : t.nombre.ToLower().Contains("pension") ? t.nombre.ToLower().Contains("caja") ? 0 : 1 : 2
                };

                ConceptosNomina_.Add(cf);

            }


            // Loan concepts are those of class PrestamosPorCuotas that are also flagged, mapped
            // the same way as the general concepts.
            var ConceptosNominaPrestamos_ = new List<ConceptoNominaExcel>();
            foreach (var t in ConceptosnomiDTO.Where(t => t.clase == ClaseConceptoNomina.PrestamosPorCuotas.Codigo && t.exportplantillaconcefijos).Select(t => new
            {
                t.codigo,
                t.nombre
            }).ToList())
            {
                var cf = new ConceptoNominaExcel
                {
                    Codigo = t.codigo,
                    Nombre = t.nombre.Substring(0, t.nombre.Length < 20 ? t.nombre.Length : 20).Replace(" ", "_"),
                    Comentario = t.nombre,
                    Orden = t.nombre.ToLower().Contains("salud") ? 3 : t.nombre.ToLower().Contains("pension") ? t.nombre.ToLower().Contains("caja") ? 0 : 1 : 2
                };

                ConceptosNominaPrestamos_.Add(cf);

            }


            // Note concepts always get Orden 1, so the name-based ordering does not apply to them.
            var ConceptosNota_ = new List<ConceptoNominaExcel>();
            foreach (var t in ConceptosnomiDTO.Where(t => t.clase == ClaseConceptoNomina.Nota.Codigo && t.exportplantillaconcefijos).Select(t => new
            {
                t.codigo,
                t.nombre
            }).ToList())
            {
                var cf = new ConceptoNominaExcel
                {
                    Codigo = t.codigo,
                    Nombre = t.nombre.Substring(0, t.nombre.Length < 20 ? t.nombre.Length : 20).Replace(" ", "_"),
                    Comentario = t.nombre,
                    Orden = 1
                };

                ConceptosNota_.Add(cf);

            }

            GetContratosVigentes();

            // Deferred projection giving one template row per active contract, with employee and
            // work-centre names filled in.
            var Novedades_1 = ContratosVigentesDTO.Select(con => new NovedadCFijoExcel
            {
                Id = 0,
                ContratoID = con.id,
                TerceroID = con.TerceroID,
                NombreEmpleado = con.nomempleado,
                NominaID = con.NominaID,
                CentroTrabajoNombre = con.nomnomina
            });

            // Query over the work-centre table; it runs only when materialized below, giving one
            // row per work centre with its periodicity name.
            var Novedades_2 = (from cf in UoW.DC.nomina
                               select new NovedadCFijoExcel
                               {
                                   Id = 0,
                                   NominaID = cf.codigo,
                                   CentroTrabajoNombre = cf.nombre,
                                   NombrePeriodicidad = cf.periocidadnomina.nombre,
                               });

            if (AsTemplate)
            {
                // A template keeps only the first two contract rows, while the work-centre rows
                // are not limited.
                Novedades_1 = Novedades_1.Select(q => q).Take(2);
            }

            var workbook = new XLWorkbook();

            //Novedades por centro de trabajo
            var list1 = Novedades_1.Select(q => q).ToList();
            // Runs the work-centre query against the database.
            var list2 = Novedades_2.Select(q => q).ToList();

            //Novedades por centro de trabajo
            var worksheet1 = workbook.Worksheets.Add("PorCentrosDeTrabajo");

            // Sheets 1 and 5 use work-centre rows; sheets 2 to 4 use contract rows.
            var IO_PayRollConcepts = new IOExcelPayRollFixedConcept<NovedadCFijoExcel>(excelFileCreate, worksheet1.Name);

            // All five sheets are written into the same workbook and the same output stream; the
            // note sheets are written without the fixed-value column.
            IO_PayRollConcepts.Write(list2, ConceptosNomina_, workbook, worksheet1, WithFixedValue: true);

            //Novedades por contrato
            var worksheet2 = workbook.Worksheets.Add("PorContrato");

            var IO_PayRollConcepts_1 = new IOExcelPayRollFixedConcept<NovedadCFijoExcel>(excelFileCreate, worksheet2.Name);

            IO_PayRollConcepts_1.Write(list1, ConceptosNomina_, workbook, worksheet2, WithFixedValue: true);

            //Novedades por prestamos
            var worksheet3 = workbook.Worksheets.Add("PorPrestamos");

            var IO_PayRollConcepts_2 = new IOExcelPayRollFixedConcept<NovedadCFijoExcel>(excelFileCreate, worksheet3.Name);

            // The loan sheet is the only one written with the loan-value column.
            IO_PayRollConcepts_2.Write(list1, ConceptosNominaPrestamos_, workbook, worksheet3, WithFixedValue: true, WithLoanValue: true);

            //Notas por contrato
            var worksheet4 = workbook.Worksheets.Add("NotasPorContrato");

            var IO_PayRollConcepts_3 = new IOExcelPayRollFixedConcept<NovedadCFijoExcel>(excelFileCreate, worksheet4.Name);

            IO_PayRollConcepts_3.Write(list1, ConceptosNota_, workbook, worksheet4, WithNote: true);

            //Notas por centro de trabajo
            var worksheet5 = workbook.Worksheets.Add("NotasPorCentro");

            var IO_PayRollConcepts_4 = new IOExcelPayRollFixedConcept<NovedadCFijoExcel>(excelFileCreate, worksheet5.Name);

            IO_PayRollConcepts_4.Write(list2, ConceptosNota_, workbook, worksheet5, WithNote: true);

            // All the work is synchronous, so an already completed task is returned.
            return Task.CompletedTask;
        }
    }
}
