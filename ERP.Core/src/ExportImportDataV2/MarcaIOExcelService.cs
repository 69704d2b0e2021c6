/*
 * Copies marca rows to and from a sheet named "marcas" of an Excel file. Export writes each
 * brand's code, name and marcapadreID. When the table is empty it writes one example row instead,
 * and it returns the number of rows written. Import leaves the database alone if the reader
 * reported any problem. Otherwise it updates brands whose code already exists, adds the rest, and
 * saves everything in one call. It returns the problems together with the number of affected rows.
 */
using AutoMapper;
using Fennetix.Common.DataIO.Excel;
using ERP.Core.ExportImportDataV2.Templates;
using ERP.DAL.Repositories;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using System.IO;

namespace ERP.Core.ExportImportDataV2
{
    public class MarcaIOExcelService
    {
        ERP.DAL.Repositories.UnitOfWorkEF _erpUnitOfWork;
        IMapper _mapper;

        public MarcaIOExcelService(ERP.DAL.Repositories.UnitOfWorkEF erpUnitOfWork)
        {
            _erpUnitOfWork = erpUnitOfWork;
            var mapperConfig = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<MarcaExcelTemplate, marca>();
            });
            _mapper = mapperConfig.CreateMapper();
        }

        public async Task<int> Export(string RutaArchivo) //RETURN RECORDS COUNT
        {
            var records = await _erpUnitOfWork.MarcaRepo.GetQuery().Select(g =>
                new MarcaExcelTemplate
                {
                    Codigo = g.codigo,
                    Nombre = g.nombre,
                    marcapadreID = g.marcapadreID
                }).ToListAsync();
            // Ensure there's an example row if no records exist
            var EXAMPLE = new MarcaExcelTemplate
            {
                Codigo = "00000001",
                Nombre = "Nombre marca",
                marcapadreID = "",
            };
            // The example row has an empty marcapadreID, and the returned count includes it.
            if (records.Count == 0) records.Insert(0, EXAMPLE);


            using (var fs = new FileStream(RutaArchivo, FileMode.Create))
            using (var efm = new ExcelFileManager(fs, "marcas", 1))
            {
                efm.BeginWrite();
                efm.EndWrite(records);
            }
            return records.Count;
        }

        public async Task<(Dictionary<string, string>, int)> Import(string RutaArchivo, CancellationToken cancellationToken)
        {
            using FileStream excelStream = new FileStream(RutaArchivo, FileMode.Open);
            using var ExcelFileManager = new ExcelFileManager(excelStream, "marcas", 1);
            var problems = new Dictionary<string, string>();
            //read records
            var results = await ExcelFileManager.Read<MarcaExcelTemplate>(problems);

            //Adding to database
            int res = 0;
            if (!problems.Any())
            {
                foreach (var item in results)
                {
                    // One key lookup per row by Codigo; a found brand is overwritten through the
                    // mapper, a missing one is created and added to the repository.
                    var loaded = await _erpUnitOfWork.MarcaRepo.GetByIdAsync(item.Codigo);
                    if (loaded != null)
                    {
                        _mapper.Map(item, loaded);
                    }
                    else
                    {
                        loaded = _mapper.Map<marca>(item);
                        _erpUnitOfWork.MarcaRepo.Add(loaded);
                    }
                }
                // All updates and inserts go out in this one save, with no ordering of parent
                // brands before their children; res is the count of affected rows.
                res = _erpUnitOfWork.DC.SaveChanges();
            }
            return (problems, res);
        }

    }
}
