/*
 * Moves third-party records ("tercero") between the database and an Excel workbook, in both
 * directions. Export loads every tercero with its related neighbourhood, city, tariff and economic
 * activity, pairs each code with a readable name, and writes the rows to a "Terceros" sheet plus
 * lookup lists to a "tablas" sheet. Import reads the same layout back, stopping if the reader
 * reports any problems. Otherwise it updates matching records or adds new ones through AutoMapper.
 * Parentless rows are saved before rows that carry a parent id.
 */
using AutoMapper;
using Fennetix.Common.DataIO.Excel;
using ERP.Constants;
using ERP.Core.ExportImportDataV2.Templates;
using ERP.DAL.Repositories;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ERP.Core.ExportImportDataV2
{
    /// <summary>
    /// Holds one unit of work and one mapper for its whole lifetime, so every Import and Export on
    /// an instance shares the same tracked EF context.
    /// </summary>
    public class TerceroIOExcelService
    {
        /// <summary>
        /// Supplies the repositories and the DbContext (DC). Import's SaveChanges calls commit
        /// whatever AgregarOEditarTercero has attached or modified on it.
        /// </summary>
        private UnitOfWorkEF _erpUnitOfWork;
        /// <summary>
        /// Configured only for TerceroExcelTemplate to tercero, which is the import direction;
        /// Export builds its templates by hand.
        /// </summary>
        private IMapper _mapper;

        public TerceroIOExcelService(UnitOfWorkEF erpUnitOfWork)
        {
            this._erpUnitOfWork = erpUnitOfWork;
            // The single map relies on AutoMapper's property-name matching between the template
            // and the entity; a template column with no matching entity property is not copied.
            var mapperConfig = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<TerceroExcelTemplate, tercero>();
            });
            _mapper = mapperConfig.CreateMapper();
        }

        /// <summary>
        /// Overwrites or creates the file at RutaArchivo and returns the number of data rows
        /// written. This is 1 when the table is empty, because a sample row is added.
        /// </summary>
        public async Task<int> Export(string RutaArchivo)
        {
            // Code/name pairs that fill ClaseIDNombre and are written to the lookup sheet. A
            // claseid not present here makes First throw and aborts the export.
            List<TerceroExcelTemplate.ClaseIDTerceroExcelTemplate> clasesIdentList = TiposIdTercero.Coleccion
                .Select(c => new TerceroExcelTemplate.ClaseIDTerceroExcelTemplate
                {
                    Nombre = c.Nombre,
                    Codigo = c.Codigo,
                })
                .ToList();

            // Two fixed entries turn every boolean flag into text: true becomes "SI" and false
            // becomes "NO". Their order matters below, because the sample row takes First(), i.e.
            // true/"SI".
            List<TerceroExcelTemplate.ValueBooleanExcelTemplate> booleanValuesList = new List<TerceroExcelTemplate.ValueBooleanExcelTemplate>()
            {
                new TerceroExcelTemplate.ValueBooleanExcelTemplate { Codigo = true, Nombre = "SI" },
                new TerceroExcelTemplate.ValueBooleanExcelTemplate { Codigo = false, Nombre = "NO" },
            };

            // Regimen codes; unlike the identity classes, an unknown regimen code yields a null
            // name instead of an exception (see RegimenNombre).
            List<TerceroExcelTemplate.RegimenTerceroExcelTemplate> regimenList = ClasesRegimen.Coleccion
                .Select(r => new TerceroExcelTemplate.RegimenTerceroExcelTemplate
                {
                    Nombre = r.Nombre,
                    Codigo = r.Codigo,
                })
                .ToList();

            // Account-type lookup. A non-blank tipoctabanco that is not listed here makes First
            // throw, just as with claseid.
            List<TerceroExcelTemplate.TipoCtaBancoTerceroExcelTemplate> tipoCtaBancoList = TipoCuentaBancaria.Coleccion
                .Select(t => new TerceroExcelTemplate.TipoCtaBancoTerceroExcelTemplate
                {
                    Nombre = t.Nombre,
                    Codigo = t.Codigo,
                })
                .ToList();

            // Includes are needed because the projection reads barrio.nombre, ciudad.nombre,
            // tarica.detalle and actiecon_actieconID.nombre after the query has run in memory.
            List<tercero> terceros = await _erpUnitOfWork.TerceroRepo.GetQuery()
                .Include(t => t.barrio)
                .Include(t => t.ciudad)
                .Include(t => t.tarica)
                .Include(t => t.actiecon_actieconID)
                .ToListAsync();

            // Each entity becomes one row, with every code beside its readable name. For example,
            // escliente = false finds the "NO" entry, and a city "A" in department "B" shows as
            // "A-B". Null navigations give null names. Commas in geocoordenadas are turned into
            // dots so the exported text uses a dot separator.
            List<TerceroExcelTemplate> tercerosList = terceros.Select(t => new TerceroExcelTemplate
            {
                Id = t.id,
                IdPadre = t.idpadre,
                ClaseID = t.claseid,
                ClaseIDNombre = String.IsNullOrWhiteSpace(t.claseid) ? null : clasesIdentList.First(c => c.Codigo == t.claseid).Nombre,
                Inactivo = t.inactivo,
                InactivoNombre = booleanValuesList.First(b => b.Codigo == t.inactivo).Nombre,
                DigVer = t.digver,
                PerJuridic = t.perjuridic,
                PerJuridicNombre = booleanValuesList.First(b => b.Codigo == t.perjuridic).Nombre,
                NombreC = t.nombrec,
                Nombre = t.nombre,
                Nombre2 = t.nombre2,
                Apellido1 = t.apellido1,
                Apellido2 = t.apellido2,
                Direccion = t.direccion,
                BarrioID = t.barrioID,
                BarrioNombre = t.barrio?.nombre,
                CiudadID = t.ciudadID,
                CiudadNombre = t.ciudad == null ? null : t.ciudad.nombre + "-" + t.ciudad.dpto.nombre,
                Telefono = t.telefono,
                Movil = t.movil,
                Email = t.email,
                Codigo = t.codigo,
                EsCliente = t.escliente,
                EsClienteNombre = booleanValuesList.First(b => b.Codigo == t.escliente).Nombre,
                EsProveedor = t.esproveedor,
                EsProveedorNombre = booleanValuesList.First(b => b.Codigo == t.esproveedor).Nombre,
                EsVendedor = t.esvendedor,
                EsVendedorNombre = booleanValuesList.First(b => b.Codigo == t.esvendedor).Nombre,
                EsEmpleado = t.esempleado,
                EsEmpleadoNombre = booleanValuesList.First(b => b.Codigo == t.esempleado).Nombre,
                EsBanco = t.esbanco,
                EsBancoNombre = booleanValuesList.First(b => b.Codigo == t.esbanco).Nombre,
                EsPCliente = t.espcliente,
                EsPClienteNombre = booleanValuesList.First(b => b.Codigo == t.espcliente).Nombre,
                EsCobrador = t.escobrador,
                EsCobradorNombre = booleanValuesList.First(b => b.Codigo == t.escobrador).Nombre,
                EsSalud = t.essalud,
                EsSaludNombre = booleanValuesList.First(b => b.Codigo == t.essalud).Nombre,
                EsPension = t.espension,
                EsPensionNombre = booleanValuesList.First(b => b.Codigo == t.espension).Nombre,
                EsRiesgo = t.esriesgo,
                EsRiesgoNombre = booleanValuesList.First(b => b.Codigo == t.esriesgo).Nombre,
                EsCaja = t.escaja,
                EsCajaNombre = booleanValuesList.First(b => b.Codigo == t.escaja).Nombre,
                EsCesantia = t.escesantia,
                EsCesantiaNombre = booleanValuesList.First(b => b.Codigo == t.escesantia).Nombre,
                EsTranspor = t.estranspor,
                EsTransporNombre = booleanValuesList.First(b => b.Codigo == t.estranspor).Nombre,
                Autorete = t.autorete,
                AutoreteNombre = booleanValuesList.First(b => b.Codigo == t.autorete).Nombre,
                ReteTodo = t.retetodo,
                ReteTodoNombre = booleanValuesList.First(b => b.Codigo == t.retetodo).Nombre,
                Regimen = t.regimen,
                RegimenNombre = string.IsNullOrWhiteSpace(t.regimen) || !regimenList.Any(r => r.Codigo == t.regimen)
                    ? null : regimenList.First(c => c.Codigo == t.regimen).Nombre,
                GranContr = t.grancontr,
                GranContrNombre = booleanValuesList.First(b => b.Codigo == t.grancontr).Nombre,
                NoIva = t.noiva,
                NoIvaNombre = booleanValuesList.First(b => b.Codigo == t.noiva).Nombre,
                TaricaID = t.taricaID,
                TaricaNombre = t.tarica?.detalle,
                ActiEconID = t.actieconID,
                ActiEconNombre = t.actiecon_actieconID?.nombre,
                EsRepVend = t.esrepvend,
                EsRepVendNombre = booleanValuesList.First(b => b.Codigo == t.esrepvend).Nombre,
                GeoCoordenadas = t.geocoordenadas == null ? t.geocoordenadas : t.geocoordenadas.Replace(',', '.'),
                BancoFID = t.bancofID,
                TipoCtaBanco = t.tipoctabanco,
                tipoCtaBancoNombre = string.IsNullOrWhiteSpace(t.tipoctabanco) ? null : tipoCtaBancoList.First(c => c.Codigo == t.tipoctabanco).Nombre,
                CtaBancaria = t.ctabancaria,
                Observacion = t.observa,
                NoDatacred = t.nodatacred,
                NoDatacredNombre = booleanValuesList.First(b => b.Codigo == t.nodatacred).Nombre,
                FechaCreacion = t.fechacreacion,
                FCreo = t.fcreo
            }).ToList();

            // The lookup lists from here on are only read for the workbook and the sample row, and
            // are sorted by name for display.
            List<TerceroExcelTemplate.BarrioTerceroExcelTemplate> barrioList = await _erpUnitOfWork.BarrioRepo.GetQuery()
                .Select(itBar => new TerceroExcelTemplate.BarrioTerceroExcelTemplate { Codigo = itBar.codigo, Nombre = itBar.nombre })
                .OrderBy(z => z.Nombre).ToListAsync();

            // Builds the same "city-department" text used for CiudadNombre, so a row's city name
            // matches an entry in this list.
            List<TerceroExcelTemplate.CiudadTerceroExcelTemplate> ciudadList = await _erpUnitOfWork.CiudadRepo.GetQuery()
                .Select(itCiu => new TerceroExcelTemplate.CiudadTerceroExcelTemplate { Codigo = itCiu.codigo, Nombre = itCiu.nombre + "-" + itCiu.dpto.nombre })
                .OrderBy(l => l.Nombre).ToListAsync();

            List<TerceroExcelTemplate.TaricaTerceroExcelTemplate> taricaList = await _erpUnitOfWork.TaricaRepo.GetQuery()
                .Select(itTarica => new TerceroExcelTemplate.TaricaTerceroExcelTemplate { Codigo = itTarica.codigo, Nombre = itTarica.detalle })
                .OrderBy(l => l.Nombre).ToListAsync();

            // Activity codes and names for the lookup sheet; the sample row below takes the first
            // one by name order.
            List<TerceroExcelTemplate.ActiEconTerceroExcelTemplate> actieconList = await _erpUnitOfWork.actieconRepoRepo.GetQuery()
                .Select(itActie => new TerceroExcelTemplate.ActiEconTerceroExcelTemplate { Codigo = itActie.codigo, Nombre = itActie.nombre })
                .OrderBy(l => l.Nombre).ToListAsync();

            // An empty table still produces a usable template: one illustrative row is added so
            // the sheet shows the expected format.
            if (!tercerosList.Any())
            {
                // Every flag takes the first boolean entry (true/"SI"), and every lookup takes its
                // first entry. Barrio uses FirstOrDefault and may stay null, while city, regimen,
                // activity and account type use First, which throws if their list is empty.
                tercerosList.Insert(0, new TerceroExcelTemplate
                {
                    Id = "123456789",
                    ClaseID = clasesIdentList.First().Codigo,
                    ClaseIDNombre = clasesIdentList.First().Nombre,
                    Inactivo = booleanValuesList.First().Codigo,
                    InactivoNombre = booleanValuesList.First().Nombre,
                    PerJuridic = booleanValuesList.First().Codigo,
                    PerJuridicNombre = booleanValuesList.First().Nombre,
                    NombreC = "Tercero de ejemplo SAS",
                    Nombre = "Tercero",
                    Apellido1 = "De ejemplo",
                    Direccion = "Carrera 1234 Calle 4321",
                    BarrioID = barrioList.FirstOrDefault()?.Codigo,
                    BarrioNombre = barrioList.FirstOrDefault()?.Nombre,
                    CiudadID = ciudadList.First().Codigo,
                    CiudadNombre = ciudadList.First().Nombre,
                    Telefono = "12345678",
                    Movil = "0123456789",
                    Email = "Tercero@ejemplo.com",
                    EsCliente = booleanValuesList.First().Codigo,
                    EsClienteNombre = booleanValuesList.First().Nombre,
                    EsProveedor = booleanValuesList.First().Codigo,
                    EsProveedorNombre = booleanValuesList.First().Nombre,
                    EsVendedor = booleanValuesList.First().Codigo,
                    EsVendedorNombre = booleanValuesList.First().Nombre,
                    EsEmpleado = booleanValuesList.First().Codigo,
                    EsEmpleadoNombre = booleanValuesList.First().Nombre,
                    EsBanco = booleanValuesList.First().Codigo,
                    EsBancoNombre = booleanValuesList.First().Nombre,
                    EsPCliente = booleanValuesList.First().Codigo,
                    EsPClienteNombre = booleanValuesList.First().Nombre,
                    EsCobrador = booleanValuesList.First().Codigo,
                    EsCobradorNombre = booleanValuesList.First().Nombre,
                    EsSalud = booleanValuesList.First().Codigo,
                    EsSaludNombre = booleanValuesList.First().Nombre,
                    EsPension = booleanValuesList.First().Codigo,
                    EsPensionNombre = booleanValuesList.First().Nombre,
                    EsRiesgo = booleanValuesList.First().Codigo,
                    EsRiesgoNombre = booleanValuesList.First().Nombre,
                    EsCaja = booleanValuesList.First().Codigo,
                    EsCajaNombre = booleanValuesList.First().Nombre,
                    EsCesantia = booleanValuesList.First().Codigo,
                    EsCesantiaNombre = booleanValuesList.First().Nombre,
                    EsTranspor = booleanValuesList.First().Codigo,
                    EsTransporNombre = booleanValuesList.First().Nombre,
                    Autorete = booleanValuesList.First().Codigo,
                    AutoreteNombre = booleanValuesList.First().Nombre,
                    ReteTodo = booleanValuesList.First().Codigo,
                    ReteTodoNombre = booleanValuesList.First().Nombre,
                    Regimen = regimenList.First().Codigo,
                    RegimenNombre = regimenList.First().Nombre,
                    GranContr = booleanValuesList.First().Codigo,
                    GranContrNombre = booleanValuesList.First().Nombre,
                    NoIva = booleanValuesList.First().Codigo,
                    NoIvaNombre = booleanValuesList.First().Nombre,
                    TaricaID = null,
                    TaricaNombre = null,
                    ActiEconID = actieconList.First().Codigo,
                    ActiEconNombre = actieconList.First().Nombre,
                    EsRepVend = booleanValuesList.First().Codigo,
                    EsRepVendNombre = booleanValuesList.First().Nombre,
                    TipoCtaBanco = tipoCtaBancoList.First().Codigo,
                    tipoCtaBancoNombre = tipoCtaBancoList.First().Nombre,
                    Observacion = "Este es un tercero de ejemplo, por lo cual no existe en el sistema",
                    NoDatacred = booleanValuesList.First().Codigo,
                    NoDatacredNombre = booleanValuesList.First().Nombre
                });
            }

            // FileMode.Create truncates an existing file, so a previous export at the same path is
            // replaced.
            using (FileStream ExcelStream = new FileStream(RutaArchivo, FileMode.Create))
            {
                using (ExcelFileManager excelManager = new ExcelFileManager(ExcelStream, "Terceros", 1))
                {
                    // All lookup lists go to one "tablas" sheet, which is registered in
                    // SheetsToHidden. The main rows go through EndWrite, which is called last,
                    // after every lookup list is written.
                    excelManager.SheetsToHidden.Add("tablas");
                    excelManager.Write(clasesIdentList, "tablas");
                    excelManager.Write(booleanValuesList, "tablas");
                    excelManager.Write(barrioList, "tablas");
                    excelManager.Write(ciudadList, "tablas");
                    excelManager.Write(regimenList, "tablas");
                    excelManager.Write(taricaList, "tablas");
                    excelManager.Write(actieconList, "tablas");
                    excelManager.Write(tipoCtaBancoList, "tablas");
                    // Writes the tercero rows as the final step, before the using blocks dispose
                    // the manager and the stream.
                    excelManager.EndWrite(tercerosList);
                }
            }

            // Counts template rows, not database records, so the sample row is included.
            return tercerosList.Count;
        }

        /// <summary>
        /// Returns the reader's problems keyed as the reader fills them, plus counts of added and
        /// edited terceros. When any problem is reported, nothing is written and both counts are 0.
        /// </summary>
        public async Task<(Dictionary<string, string>, int, int)> Import(string RutaArchivo, CancellationToken cancellationToken)
        {
            int cantAdd = 0;
            int cantEdit = 0;
            // FileMode.Open requires the file to exist; the stream is closed in the finally block
            // whatever the outcome.
            FileStream ExcelStream = new FileStream(RutaArchivo, FileMode.Open);
            ExcelFileManager excelManager = new ExcelFileManager(ExcelStream, "Terceros", 1);
            try
            {
                Dictionary<string, string> problems = new Dictionary<string, string>();
                // The reader fills problems instead of throwing for row-level issues, so the list
                // is only trusted once problems is empty.
                List<TerceroExcelTemplate> tercerosList = await excelManager.Read<TerceroExcelTemplate>(problems);

                // All-or-nothing gate: a single reported problem skips every add and edit.
                if (!problems.Any())
                {
                    // Both sequences are lazy filters over the same list, evaluated when each loop
                    // runs.
                    IEnumerable<TerceroExcelTemplate> tercerosSinPadre = tercerosList.Where(t => t.IdPadre == null);
                    IEnumerable<TerceroExcelTemplate> tercerosConPadre = tercerosList.Where(t => t.IdPadre != null);

                    foreach (TerceroExcelTemplate item in tercerosSinPadre)
                    {
                        var agregarOEditarTerceroResult = await AgregarOEditarTercero(item);
                        cantAdd += agregarOEditarTerceroResult.Item1;
                        cantEdit += agregarOEditarTerceroResult.Item2;
                    }

                    // Commits parentless terceros before the second pass, so rows that reference
                    // an IdPadre are added after the earlier rows are already stored.
                    _erpUnitOfWork.DC.SaveChanges();

                    foreach (TerceroExcelTemplate item in tercerosConPadre)
                    {
                        var agregarOEditarTerceroResult = await AgregarOEditarTercero(item);
                        cantAdd += agregarOEditarTerceroResult.Item1;
                        cantEdit += agregarOEditarTerceroResult.Item2;
                    }

                    // Second commit, covering the rows that have a parent. A failure here leaves
                    // the first batch already saved.
                    _erpUnitOfWork.DC.SaveChanges();
                }
                // problems is empty on this path unless the gate above was skipped, in which case
                // the counts are still 0.
                return new(problems, cantAdd, cantEdit);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and on failure, releasing the file handle even when a save
                // throws.
                ExcelStream.Close();
            }
        }

        /// <summary>
        /// Adds or updates one tercero on the context without saving; the caller's SaveChanges
        /// commits it. Returns (1, 0) for an addition and (0, 1) for an edit, which Import sums.
        /// </summary>
        private async Task<(int, int)> AgregarOEditarTercero(TerceroExcelTemplate terceroExcel)
        {
            int cantAdd = 0;
            int cantEdit = 0;

            // The spreadsheet Id is the lookup key, so a row whose Id already exists always
            // updates that record instead of creating a duplicate.
            tercero Tercero = await _erpUnitOfWork.TerceroRepo.GetByIdAsync(terceroExcel.Id);
            if (Tercero != null)
            {
                //Guardo ya que a la hora de mapear los campos me queda en blanco este dato.
                var fecha = Tercero.fechacreacion;
                var fcreo = Tercero.fcreo;

                // Maps onto the tracked instance, so EF records the changed properties for the
                // next SaveChanges.
                _mapper.Map<TerceroExcelTemplate, tercero>(terceroExcel, Tercero);

                Tercero.fechacreacion = fecha;
                Tercero.fcreo = fcreo;

                cantEdit++;
            }
            else
            {
                // Comma-to-dot normalisation is applied only to new records; edited records keep
                // the coordinates exactly as read.
                if (!string.IsNullOrEmpty(terceroExcel.GeoCoordenadas))
                {
                    terceroExcel.GeoCoordenadas = terceroExcel.GeoCoordenadas.Replace(',', '.');
                }

                Tercero = _mapper.Map<tercero>(terceroExcel);
                // Each new tercero gets a base record created through the helper on the same
                // DbContext, so both are saved together.
                ThirdCRUDHelper thirdHelper = new ThirdCRUDHelper(_erpUnitOfWork.DC);
                Tercero.tercerobase = thirdHelper.CreateBaseThird();
                // New records receive the current local time; edited records keep their stored
                // value because of the restore above.
                Tercero.fechacreacion = DateTime.Now;
                // Add only attaches the entity to the context; a later Excel row with the same Id
                // would not be found until SaveChanges runs.
                _erpUnitOfWork.TerceroRepo.Add(Tercero);

                cantAdd++;
            }

            return new(cantAdd, cantEdit);
        }
    }
}
