/*
 * Copies linea rows, code and name only, to and from a sheet named "lineas" of an Excel file.
 * Export writes every row, or one example row with code "001" when the table is empty, and returns
 * the count written, which is then 1. Import changes the database only when the reader reported no
 * problems; it then updates or adds each row and saves once.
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
	public class LineaIOExcelService
	{
		ERP.DAL.Repositories.UnitOfWorkEF _erpUnitOfWork;
		IMapper _mapper;

		public LineaIOExcelService(ERP.DAL.Repositories.UnitOfWorkEF erpUnitOfWork)
		{
			_erpUnitOfWork = erpUnitOfWork;
			var mapperConfig = new MapperConfiguration(cfg =>
			{
				cfg.CreateMap<LineaExcelTemplate, linea>();
			});
			_mapper = mapperConfig.CreateMapper();
		}

		public async Task<int> Export(string RutaArchivo) //RETURN RECORDS COUNT
		{
			var records = await _erpUnitOfWork.LineaRepo.GetQuery().Select(w => new LineaExcelTemplate
			{
				codigo = w.codigo,
				nombre = w.nombre
			}).ToListAsync();
			// Ensure there's an example row if no records exist
			var EXAMPLE = new LineaExcelTemplate
			{
				codigo = "001",
				nombre = "Nombre linea",
			};
			if (records.Count == 0) records.Insert(0, EXAMPLE);


			using (var fs = new FileStream(RutaArchivo, FileMode.Create))
			using (var efm = new ExcelFileManager(fs, "lineas", 1))
			{
				efm.BeginWrite();
				efm.EndWrite(records);
			}
			return records.Count;
		}

		public async Task<(Dictionary<string, string>, int)> Import(string RutaArchivo, CancellationToken cancellationToken)
		{
			using FileStream excelStream = new FileStream(RutaArchivo, FileMode.Open);
			using var ExcelFileManager = new ExcelFileManager(excelStream, "lineas", 1);
			var problems = new Dictionary<string, string>();
			//read records
			var results = await ExcelFileManager.Read<LineaExcelTemplate>(problems);

			//Adding to database
			int res = 0;
			if (!problems.Any())
			{
				foreach (var item in results)
				{
					// Each row is fetched by its codigo as key; an existing line takes the sheet
					// values through the mapper, a missing one is created and added.
					var loaded = await _erpUnitOfWork.LineaRepo.GetByIdAsync(item.codigo);
					if (loaded != null)
					{
						_mapper.Map(item, loaded);
					}
					else
					{
						loaded = _mapper.Map<linea>(item);
						_erpUnitOfWork.LineaRepo.Add(loaded);
					}
				}
				// res is the number of rows this single save affected, and stays 0 when problems
				// were found.
				res = _erpUnitOfWork.DC.SaveChanges();
			}
			return (problems, res);
		}
	}
}
