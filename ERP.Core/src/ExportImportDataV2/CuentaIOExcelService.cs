/*
 * Moves the chart of accounts between the cuenta table and a sheet named "cuentas" of an Excel
 * file. Export writes every stored account, or one example row when the table is empty, and
 * returns how many rows it wrote. Import reads the sheet and normalizes each codigo. It then
 * checks that each account's parent code is among the imported rows. Only when no problem was
 * found does it update existing accounts and insert new ones level by level, returning the
 * problems with the count from the last save.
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
    public class CuentaIOExcelService
    {
        ERP.DAL.Repositories.UnitOfWorkEF _erpUnitOfWork;
		AutoMapper.IMapper _mapper;

		public CuentaIOExcelService(ERP.DAL.Repositories.UnitOfWorkEF erpUnitOfWork)
		{
			_erpUnitOfWork = erpUnitOfWork;
			var mapperConfig = new MapperConfiguration(cfg =>
			{
				cfg.CreateMap<CuentaExcelTEmplate, cuenta>();
			});
			_mapper = mapperConfig.CreateMapper();
		}

		public async Task<int> Export(string RutaArchivo) //RETURN RECORDS COUNT
		{
			var records = await _erpUnitOfWork.CuentaRepo.GetQuery().Select(w => new CuentaExcelTEmplate
			{
				codigo = w.codigo,
				nombre = w.nombre,
				nat = w.nat,
				reqcco = w.reqcco,
				reqccoacum = w.reqccoacum,
				reqdoc = w.reqdoc,
				reqdocacum = w.reqdocacum,
				reqter = w.reqter,
				reqteracum = w.reqteracum
			}).ToListAsync();
			// Ensure there's an example row if no records exist
			var EXAMPLE = new CuentaExcelTEmplate
			{
				codigo = "110501",
				nombre = "Nombre Cuenta",
			};
			// An empty table still yields a file with one example row, and the returned count is
			// then 1.
			if (records.Count == 0) records.Insert(0, EXAMPLE);


			using (var fs = new FileStream(RutaArchivo, FileMode.Create))
			using (var efm = new ExcelFileManager(fs, "cuentas", 1))
			{
				efm.BeginWrite();
				efm.EndWrite(records);
			}
			return records.Count;
		}

		public async Task<(Dictionary<string, string>, int)> Import(string RutaArchivo, CancellationToken cancellationToken)
		{
			using FileStream excelStream = new FileStream(RutaArchivo, FileMode.Open);
			using var ExcelFileManager = new ExcelFileManager(excelStream, "cuentas", 1);
			var problems = new Dictionary<string, string>();
			//read records
			var results = await ExcelFileManager.Read<CuentaExcelTEmplate>(problems);
			// Just check if all accounts have a parent account
			// Considering just accounts levels with correct numbering of accounts
			foreach (var item in results)
			{
				// Separators go first, so "11-05.05" becomes "110505" before its length is used to
				// find the level.
				item.codigo = item.codigo.Replace("-", "");
				item.codigo = item.codigo.Replace(".", "");
				item.codigo = RepairAccountId(item.codigo); //For older excel templates

				int depthToEvaluate = 0;
				// The parent prefix follows level widths 1, 2, 2, 3, 3, 3: for example "110505001"
				// (9 characters) needs a row "110505"; codes of other lengths, including single
				// digits, are not checked.
				if (item.codigo.Length == 2) // "1X"
					depthToEvaluate = 1;
				if (item.codigo.Length == 4) // "1X02"
					depthToEvaluate = 2;
				if (item.codigo.Length == 6) // "1X020X"
					depthToEvaluate = 4;
				if (item.codigo.Length == 9) // "1X020X001"
					depthToEvaluate = 6;
				if (item.codigo.Length == 12) // "1X020X001XXX"
					depthToEvaluate = 9;
				if (item.codigo.Length == 15) // "1X020X001XXX999"
					depthToEvaluate = 12;
				// The parent is looked for only among the file's rows, not in the database; a
				// second unparented row with the same codigo repeats the key and Add throws.
				if (depthToEvaluate >= 1)
					if (!results.Any(t => t.codigo == item.codigo.Substring(0, depthToEvaluate)))
						problems.Add($"cuenta.codigo:{item.codigo} no tiene una cuenta padre", $"La cuenta:{item.codigo} no tiene una cuenta padre");
			}

			//Adding to database
			int res = 0;
			if (!problems.Any())
			{
				List<String> codigosToSearch = results.Select(t => t.codigo).ToList();
				// One query loads every stored account whose codigo is in the file;
				// SingleOrDefault below throws if a codigo matches more than one of them.
				List<cuenta> cuentasDB = await _erpUnitOfWork.CuentaRepo.GetQuery().Where(c => codigosToSearch.Contains(c.codigo)).ToListAsync();
				List<cuenta> cuentasToAdd = new();

				foreach (var cuentaExcelTemplate in results)
				{
					cuenta cuentaToUpdate = cuentasDB.SingleOrDefault(t => t.codigo == cuentaExcelTemplate.codigo);
					if (cuentaToUpdate != null)
					{
						_mapper.Map(cuentaExcelTemplate, cuentaToUpdate);
					}
					else
					{
						cuentaToUpdate = _mapper.Map<cuenta>(cuentaExcelTemplate);
						cuentasToAdd.Add(cuentaToUpdate);
					}
					if (cuentaToUpdate.nat != cuentaToUpdate.nat.ToUpper())
					{
						cuentaToUpdate.nat = cuentaToUpdate.nat.ToUpper();
					}
				}

				// New accounts are saved one level at a time, shortest codes first, so each level
				// exists before the codes that extend it; codes of other lengths are never added.
				// Pending updates go out with the first save, and res keeps only the last save's
				// count.
				var octalAccounts = cuentasToAdd.Where(t => t.codigo.Length == 1);
				if (octalAccounts.Any())
				{
					_erpUnitOfWork.CuentaRepo.Add(octalAccounts);
					res = await _erpUnitOfWork.DC.SaveChangesAsync();
				}

				var rank1Accounts = cuentasToAdd.Where(t => t.codigo.Length == 2);
				if (rank1Accounts.Any())
				{
					_erpUnitOfWork.CuentaRepo.Add(rank1Accounts);
					res = await _erpUnitOfWork.DC.SaveChangesAsync();
				}

				var rank2Accounts = cuentasToAdd.Where(t => t.codigo.Length == 4);
				if (rank2Accounts.Any())
				{
					_erpUnitOfWork.CuentaRepo.Add(rank2Accounts);
					res = await _erpUnitOfWork.DC.SaveChangesAsync();
				}
				var rank3Accounts = cuentasToAdd.Where(t => t.codigo.Length == 6);
				if (rank3Accounts.Any())
				{
					_erpUnitOfWork.CuentaRepo.Add(rank3Accounts);
					res = await _erpUnitOfWork.DC.SaveChangesAsync();
				}

				var rank4Accounts = cuentasToAdd.Where(t => t.codigo.Length == 9);
				if (rank4Accounts.Any())
				{
					_erpUnitOfWork.CuentaRepo.Add(rank4Accounts);
					res = await _erpUnitOfWork.DC.SaveChangesAsync();
				}

				var rank5Accounts = cuentasToAdd.Where(t => t.codigo.Length == 12);
				if (rank5Accounts.Any())
				{
					_erpUnitOfWork.CuentaRepo.Add(rank5Accounts);
					res = await _erpUnitOfWork.DC.SaveChangesAsync();
				}

				var rank6Accounts = cuentasToAdd.Where(t => t.codigo.Length == 15);
				if (rank6Accounts.Any())
				{
					_erpUnitOfWork.CuentaRepo.Add(rank6Accounts);
					res = await _erpUnitOfWork.DC.SaveChangesAsync();
				}

				// With nothing to add, this save writes the updates the mapper made.
				if (!cuentasToAdd.Any())
				{
					res = await _erpUnitOfWork.DC.SaveChangesAsync();
				}
			}
			return (problems, res);

		}

		/// <summary>
		/// Widens older codes: 8 characters gain a zero before the last two ("11050501" becomes
		/// "110505001"), 10 characters gain one before the last four and one before the last two
		/// ("1105050101" becomes "110505001001").
		/// </summary>
		private String RepairAccountId(String accountId)
		{

			if (String.IsNullOrEmpty(accountId)) return accountId;

			if (accountId.Length == 8)
				accountId = accountId.Insert(accountId.Length - 2, "0");

			if (accountId.Length == 10)
			{
				accountId = accountId.Insert(accountId.Length - 4, "0");
				accountId = accountId.Insert(accountId.Length - 2, "0");
			}
			return accountId;
		}
	}

}
