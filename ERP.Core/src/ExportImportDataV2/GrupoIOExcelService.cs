/*
 * Copies grupo rows to and from a sheet named "grupos" of an Excel file. Export writes code, name
 * and parent of every group, or one example row when the table is empty, and returns the number of
 * rows written. Import changes nothing unless the reader reported no problems. It then updates or
 * adds each row and saves them all at once, returning the problems with the number of rows the
 * save affected.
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
	public class GrupoIOExcelService
	{
		ERP.DAL.Repositories.UnitOfWorkEF _erpUnitOfWork;
		IMapper _mapper;

		public GrupoIOExcelService(ERP.DAL.Repositories.UnitOfWorkEF erpUnitOfWork)
		{
			_erpUnitOfWork = erpUnitOfWork;
			var mapperConfig = new MapperConfiguration(cfg =>
			{
				cfg.CreateMap<GrupoExcelTemplate, grupo>();
			});
			_mapper = mapperConfig.CreateMapper();
		}

		public async Task<int> Export(string RutaArchivo) //RETURN RECORDS COUNT
		{
			var records = await _erpUnitOfWork.GrupoRepo.GetQuery().Select(g =>
				new GrupoExcelTemplate
				{
					Codigo = g.codigo,
					Nombre = g.nombre,
					GrupoPadre = g.grupopadre
				}).ToListAsync();
			// Ensure there's an example row if no records exist
			var EXAMPLE = new GrupoExcelTemplate
			{
				Codigo = "00000001",
				Nombre = "Nombre grupo",
				GrupoPadre = "",
			};
			if (records.Count == 0) records.Insert(0, EXAMPLE);


			using (var fs = new FileStream(RutaArchivo, FileMode.Create))
			using (var efm = new ExcelFileManager(fs, "grupos", 1))
			{
				efm.BeginWrite();
				efm.EndWrite(records);
			}
			return records.Count;
		}

		public async Task<(Dictionary<string, string>, int)> Import(string RutaArchivo, CancellationToken cancellationToken)
		{
			using FileStream excelStream = new FileStream(RutaArchivo, FileMode.Open);
			using var ExcelFileManager = new ExcelFileManager(excelStream, "grupos", 1);
			var problems = new Dictionary<string, string>();
			//read records
			var results = await ExcelFileManager.Read<GrupoExcelTemplate>(problems);

			//Adding to database
			int res = 0;
			if (!problems.Any())
			{
				foreach (var item in results)
				{
					// Each row is looked up by its Codigo as key, one lookup per row; a found
					// group is overwritten through the mapper, otherwise a new one is added.
					var loaded = await _erpUnitOfWork.GrupoRepo.GetByIdAsync(item.Codigo);
					if (loaded != null)
					{
						_mapper.Map(item, loaded);
					}
					else
					{
						loaded = _mapper.Map<grupo>(item);
						_erpUnitOfWork.GrupoRepo.Add(loaded);
					}
				}
				// One save covers updates and inserts together, with no ordering of parent groups
				// before their children.
				res = _erpUnitOfWork.DC.SaveChanges();
			}
			return (problems, res);
		}

	}
}
