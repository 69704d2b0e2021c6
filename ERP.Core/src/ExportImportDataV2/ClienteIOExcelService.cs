/*
 * Exports cliente records to an Excel workbook and imports them back. Export gathers three lookup
 * lists: the fixed cartera ratings, the zones and the price lists. It writes all three to the
 * hidden "tablas" sheet and writes one row per cliente to the "Clientes" sheet, with zone, price
 * list and rating names resolved. If there are no clientes, a sample row is written instead.
 * Import reads that sheet and, only when no problem was reported, upserts clientes by Id and saves
 * them in a single call.
 */
using AutoMapper;
using AutoMapper.Configuration;
using Fennetix.Common.Core;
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
using static ERP.Core.ExportImportDataV2.Templates.ClienteExcelTemplate;

namespace ERP.Core.ExportImportDataV2
{
    public class ClienteIOExcelService
    {
        #region Variables
        private UnitOfWorkEF _erpUnitOfWork;
        private IMapper _mapper;
        #endregion

        #region Constructor
        public ClienteIOExcelService(UnitOfWorkEF erpUnitOfWork)
        {
            _erpUnitOfWork = erpUnitOfWork;

            // Configured only for the template-to-cliente direction that Import uses; Export fills
            // its templates manually.
            _mapper = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<ClienteExcelTemplate, cliente>();
            }).CreateMapper();
        }
        #endregion


        #region Métodos
        public async Task<int> Export(string RutaArchivo)
        {
            // Ratings come from the in-memory CalificacionesCartera collection rather than the
            // database, ordered by code. This list both fills the lookup sheet and resolves rating
            // names below.
            var calificacionList = CalificacionesCartera.Coleccion
                .Select(itCalifica => new ClienteExcelTemplate.CalificacionClienteExcelTemplate()
                {
                    CalificaCodigo = itCalifica.Codigo,
                    Calificacion = itCalifica.Nombre,
                })
                .OrderBy(c => c.CalificaCodigo)
                .ToList();

            // Clientes are fully loaded with zona and listprecio before projecting, so the
            // projection below runs in memory rather than in SQL. That includes the rating lookup
            // against calificacionList.
            var cliente = await _erpUnitOfWork.clienteRepo.GetQuery()
                .Include(t => t.zona)
                .Include(t => t.listprecio)
                .ToListAsync();

            // Every non-blank califica must match a code in calificacionList, because First throws
            // when nothing matches and that aborts the whole export. A null or blank califica
            // leaves Calificacion null.
            List<ClienteExcelTemplate> clienteList = cliente
                .Select(c => new ClienteExcelTemplate()
                {
                    Id = c.id,
                    ZonaID = c.zonaID,
                    ZonaNombre = c.zona == null ? null : c.zona.nombre,
                    ListPrecioId = c.listprecioID,
                    ListPrecioNombre = c.listprecio == null ? null : c.listprecio.nombre,
                    Plazo = c.plazo,
                    Cupo = c.cupo,
                    Califica = c.califica,
                    Calificacion = string.IsNullOrWhiteSpace(c.califica)
                        ? null
                        : calificacionList.AsEnumerable().Where((x) => x.CalificaCodigo == c.califica).First().Calificacion,
                    Cupo2 = c.cupo2,
                    PuedeCambiarLPrecio = c.cambiaprecio,
                    ExpiraCupo = c.expiracupo,
                    FacturarCarteVencidaUnaVez = c.permcartvencidatmp,
                    DtoComercial = c.pdtoccial,
                    AplicaFactorDiferencialPrecio = c.aplicafactorprecio
                })
                .ToList();

            // Zones and price lists are sorted by name, so the sample row below picks the
            // alphabetically first of each.
            var zonasList = await _erpUnitOfWork.ZonaRepo.GetQuery()
                .Select(itZona => new ZonaClienteExcelTemplate()
                {
                    Codigo = itZona.codigo,
                    Nombre = itZona.nombre
                })
                .OrderBy(z => z.Nombre)
                .ToListAsync();

            var listPrecioList = await _erpUnitOfWork.ListPrecioRepo.GetQuery()
                .Select(itlistPrecio => new ListPrecioClienteExcelTemplate()
                {
                    Codigo = itlistPrecio.codigo,
                    Nombre = itlistPrecio.nombre
                })
                .OrderBy(l => l.Nombre)
                .ToListAsync();

            // This sample row is written only when there are no clientes. Missing zones or price
            // lists leave its fields null, but calificacionList.First() requires at least one
            // rating in the collection.
            ClienteExcelTemplate cliente_ = new ClienteExcelTemplate();

            #region Asignación de valores
            cliente_.Id = "123456789";
            cliente_.ZonaID = zonasList.FirstOrDefault()?.Codigo;
            cliente_.ZonaNombre = zonasList.FirstOrDefault()?.Nombre;
            cliente_.ListPrecioId = listPrecioList.FirstOrDefault()?.Codigo;
            cliente_.ListPrecioNombre = listPrecioList.FirstOrDefault()?.Nombre;
            cliente_.Plazo = 0;
            cliente_.Cupo = 0;
            cliente_.Califica = calificacionList.First().CalificaCodigo;
            cliente_.Calificacion = calificacionList.First().Calificacion;
            cliente_.Cupo2 = 0;
            cliente_.PuedeCambiarLPrecio = false;
            // DateTime.Now.Date gives today's date at midnight, local time.
            cliente_.ExpiraCupo = DateTime.Now.Date;
            cliente_.FacturarCarteVencidaUnaVez = true;
            cliente_.DtoComercial = 0;
            cliente_.AplicaFactorDiferencialPrecio = false;
            #endregion

            if (!clienteList.Any())
            {
                clienteList.Insert(0, cliente_);
            }

            // FileMode.Create overwrites any existing file. The returned count is taken after the
            // sample row may have been inserted, so an empty cliente table returns 1.
            using (var stream = new FileStream(RutaArchivo, FileMode.Create))
            {
                using (ExcelFileManager excelFile = new ExcelFileManager(stream, "Clientes"))
                {
                    excelFile.SheetsToHidden.Add("tablas");

                    excelFile.Write(zonasList, "tablas");
                    excelFile.Write(listPrecioList, "tablas");
                    excelFile.Write(calificacionList, "tablas");

                    excelFile.EndWrite(clienteList);
                }
            }

            return clienteList.Count;
        }

        public async Task<(Dictionary<string, string> problems, int recordsProcessed)> Import(string RutaArchivo, CancellationToken cancellationToken)
        {
            using var _excel = new ExcelFileManager(new FileStream(RutaArchivo, FileMode.Open), "Clientes");

            var problems = new Dictionary<string, string>();
            var clienteList = await _excel.Read<ClienteExcelTemplate>(problems);

            int recordsProcessed = 0;

            // A single reported problem blocks every insert and update, and recordsProcessed stays
            // 0.
            if (!problems.Any())
            {
                foreach (var clienteExcel in clienteList)
                {
                    // Id is the key: an existing cliente gets its mapped fields overwritten in
                    // place, and a missing one is added to the repository for insertion.
                    var cliente = await this._erpUnitOfWork.clienteRepo.GetByIdAsync(clienteExcel.Id);
                    if (cliente != null)
                    {
                        _mapper.Map(clienteExcel, cliente);
                    }
                    else
                    {
                        cliente = _mapper.Map<cliente>(clienteExcel);
                        this._erpUnitOfWork.clienteRepo.Add(cliente);
                    }
                }

                // All changes are committed in one SaveChanges. The return value counts entities
                // written, so existing clientes whose values did not change are not included.
                recordsProcessed = this._erpUnitOfWork.DC.SaveChanges();
            }

            return (problems, recordsProcessed);
        }
        #endregion
    }
}
