/*
 * Exports customer-salesperson assignments to a spreadsheet and imports new ones from it. Export
 * projects the assignments, customers and salespeople into row lists. It writes the two lookup
 * lists to a hidden "tablas" sheet and the assignments to the "Asesores" sheet. Import reads that
 * sheet back, checks each row against the database and the other rows, stages the rows that pass
 * and saves them in one call. The mapper built in the constructor only turns sheet rows into
 * tervend entities.
 */
using AutoMapper;
using Fennetix.Common.DataIO.Excel;
using ERP.Core.ExportImportDataV2.Templates;
using ERP.DAL.Core;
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
    public class TerVendIOExcelService
    {
        /// <summary>
        /// Shared by Export and Import; Import stages new entities on it and saves through its DC
        /// context.
        /// </summary>
        private UnitOfWorkEF _erpUnitOfWork;
        private IMapper _mapper;

        public TerVendIOExcelService(UnitOfWorkEF erpUnitOfWork)
        {
            _erpUnitOfWork = erpUnitOfWork;
            // Only the row-to-entity direction is configured, because Export builds its rows by
            // query projection instead.
            _mapper = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<TerVendExcelTemplate, tervend>();
            }).CreateMapper();
        }

        public async Task<int> Export(string RutaArchivo)
        {
            // Projects straight from the query so only the listed columns are read; rows are
            // sorted by customer name.
            var terVendList = await _erpUnitOfWork.TerVendRepo.GetQuery()
                    .Select(itTerVend => new TerVendExcelTemplate
                    {
                        ClienteId = itTerVend.clienteID,
                        ClienteNombre = itTerVend.cliente.nombrecompleto,
                        VendedorID = itTerVend.vendedorID,
                        VendedorNombre = itTerVend.vendedor.nombrecompleto,
                        Predet = itTerVend.predet
                    })
                    .OrderBy(t => t.ClienteNombre)
                    .ToListAsync();

            var clienteList = await _erpUnitOfWork.TerceroRepo.GetQuery().Where(itCliente => itCliente.escliente)
                    .Select(itCliente => new TerVendExcelTemplate.ClienteTerVendExcelTemplate
                    {
                        Id = itCliente.id,
                        Nombre = itCliente.nombrecompleto
                    })
                    .OrderBy(z => z.Nombre)
                    .ToListAsync();

            var vendedorList = await _erpUnitOfWork.TerceroRepo.GetQuery().Where(itVendedor => itVendedor.esvendedor)
                    .Select(itVendedor => new TerVendExcelTemplate.VendedorTerVendExcelTemplate
                    {
                        Id = itVendedor.id,
                        Nombre = itVendedor.nombrecompleto
                    })
                    .OrderBy(l => l.Nombre)
                    .ToListAsync();

            // Sample row used only when no assignments exist, so the sheet still shows its layout.
            // It is left out when there are no customers or no salespeople.
            if (terVendList.Any() == false && clienteList.Any() && vendedorList.Any())
            {
                var template = new TerVendExcelTemplate
                {
                    ClienteId = clienteList.First().Id,
                    ClienteNombre = clienteList.First().Nombre,
                    VendedorID = vendedorList.First().Id,
                    VendedorNombre = vendedorList.First().Nombre,
                    Predet = true
                };
                terVendList.Insert(0, template);
            }
            // FileMode.Create overwrites any existing file at this path.
            using (var fileStream = new FileStream(RutaArchivo, mode: FileMode.Create))
            {
                using (var exFileMang = new ExcelFileManager(fileStream, "Asesores", 1))
                {
                    exFileMang.SheetsToHidden.Add("tablas");
                    // Lookup lists are written to the hidden sheet first, customers then
                    // salespeople, and EndWrite receives the main rows last.
                    exFileMang.Write(clienteList, sheetName: "tablas");
                    exFileMang.Write(vendedorList, sheetName: "tablas");
                    exFileMang.EndWrite(terVendList);
                }
            }

            // The count includes the sample row: with no assignments, 3 customers and 2
            // salespeople, this returns 1.
            return terVendList.Count();
        }

        public async Task<(Dictionary<string, string> Errores, int NumImportados)> Import(string RutaArchivo, CancellationToken cancellationToken)
        {
            using var ExcelStream = new FileStream(RutaArchivo, FileMode.Open);
            var exFileMang = new ExcelFileManager(ExcelStream, "Asesores", 1);

            var problems = new Dictionary<string, string>();
            // Read fills problems with any reading errors; if it reports any, no row is checked or
            // saved and the count stays 0.
            var resultsTerVend = await exFileMang.Read<TerVendExcelTemplate>(problems);
            int res = 0;
            if (!problems.Any())
            {
                // Holds the VendedorID-ClienteId keys staged so far in this loop.
                var addedPairs = new HashSet<string>();
                foreach (TerVendExcelTemplate terVendExcel in resultsTerVend)
                {
                    var terceroPre = await _erpUnitOfWork.TerceroRepo.GetByIdAsync(terVendExcel.ClienteId);
                    // A missing customer is keyed by its ID, so several rows for the same missing
                    // customer leave one message.
                    if (terceroPre == null) problems[terVendExcel.ClienteId] = $"El cliente con ID '{terVendExcel.ClienteId}' no existe en la base de datos.";
                    else
                    {
                        // Pairs already saved in the database are caught here; a pair repeated
                        // in the same file is added only once.
                        var tervendPre = await _erpUnitOfWork.TerVendRepo.GetTerVendByClienteVendedorAsync(terceroPre.id, terVendExcel.VendedorID);
                        // The checks run in order and a row stops at the first that fails. The
                        // default-salesperson check counts every row in the file for this
                        // customer. With two Predet rows for one customer, both rows are rejected
                        // under the single key Predet-ClienteId.
                        if (tervendPre != null) problems[$"{terVendExcel.VendedorID}-{terVendExcel.ClienteId}"] = $"La relación entre vendedor '{terVendExcel.VendedorNombre} - {terVendExcel.VendedorID}' y cliente '{terVendExcel.ClienteNombre} - {terVendExcel.ClienteId}' ya existe.";
                        else if (terVendExcel.Predet && resultsTerVend.Where(x => x.ClienteId == terVendExcel.ClienteId && x.Predet).Count() > 1)
                            problems["Predet-" + terVendExcel.ClienteId] = $"El cliente '{terVendExcel.ClienteNombre}' tiene más de un vendedor predeterminado.";
                        else if (!addedPairs.Add($"{terVendExcel.VendedorID}-{terVendExcel.ClienteId}"))
                            problems[$"{terVendExcel.VendedorID}-{terVendExcel.ClienteId}"] = $"La relación entre vendedor '{terVendExcel.VendedorNombre} - {terVendExcel.VendedorID}' y cliente '{terVendExcel.ClienteNombre} - {terVendExcel.ClienteId}' ya existe.";
                        else
                        {
                            // Only rows that pass every check reach the mapper and are added; res
                            // counts them.
                            var terVend = _mapper.Map<tervend>(terVendExcel);

                            _erpUnitOfWork.TerVendRepo.Add(terVend);
                            res++;
                        }
                    }
                }
                // Runs once after the loop even when rows added problems, so rows that passed are
                // saved while failing rows are only reported.
                await _erpUnitOfWork.DC.SaveChangesAsync();
            }

            // At most 50 problems are returned, while res stays the full count of added
            // assignments.
            return (problems.Take(50).ToDictionary(p => p.Key, p => p.Value), res);
        }
    }
}
