/*
 * Creates, reads, updates and deletes marca rows by codigo through a unit of work built from the
 * given context. Create and Update refuse a marcapadreID that matches no existing codigo. Create
 * also refuses a duplicate codigo and failed data annotations, and Delete refuses an unknown
 * non-null code. Every refusal surfaces as an exception.
 */
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core
{
	public class BrandCRUDHelper
	{
		ERPContext OC;
		UnitOfWorkEF UoW;

		public BrandCRUDHelper(ERPContext OC)
		{
			this.OC = OC;
			UoW = UnitOfWorkEFFactory.Create(OC);
		}

		/// <summary>
		/// A call with no argument binds to the parameterless overload below, so this one runs only
		/// when a code is passed.
		/// </summary>
		public async Task<marca> Get(string codigo = null) => await UoW.MarcaRepo.GetAsync(t => t.codigo == codigo);

		public async Task<List<marca>> Get() => await UoW.MarcaRepo.GetQuery().ToListAsync();

		public async Task<marca> Create(ERP.Entities.Integration.Marca mar)
		{
			var ValidationContext = new System.ComponentModel.DataAnnotations.ValidationContext(mar);
			var results = new List<System.ComponentModel.DataAnnotations.ValidationResult>();

			// Every data-annotation error is gathered, one per line, and thrown together as a
			// plain Exception before any database lookup.
			var ValidModel = System.ComponentModel.DataAnnotations.Validator.TryValidateObject(mar, ValidationContext, results, validateAllProperties: true);

			var sb = new System.Text.StringBuilder();
			if (!ValidModel)
			{
				foreach (var item in results)
				{
					sb.AppendLine($"{item.ErrorMessage}");
				}
			}

			if (!string.IsNullOrEmpty(sb.ToString()))
				throw new Exception(sb.ToString());

			// Verificamos si ya existe la marca en la base de datos
			var checkIfExistMarca = await UoW.MarcaRepo.GetAsync(t => t.codigo == mar.codigo);
			if (checkIfExistMarca != null)
			{
				throw new ApplicationException("No se puede crear una nueva marca " + mar.codigo + ", porque ya existe en la base de datos");
			}

			bool existMarcaPadre = true;
			if (mar.marcapadreID != null)
			{
				// The parent is found by codigo, so marcapadreID must hold the parent's code.
				existMarcaPadre = await UoW.MarcaRepo.GetAsync(t => t.codigo == mar.marcapadreID) != null ? true : false;
			}

			// Verificamos si existe en el sistema la marca padre
			if (!existMarcaPadre)
			{
				throw new ApplicationException("La marca padre " + mar.marcapadreID + ", no existe en el sistema");
			}

			// marcapadreID is checked above and copied to the new brand.
			marca marNew = new marca
			{
				codigo = mar.codigo,
				nombre = mar.nombre,
				marcapadreID = mar.marcapadreID,
				observacion = mar.observacion,
			};

			// Only the repository Add is wrapped; the new message adds the inner exception's
			// message when there is one.
			try
			{
				UoW.MarcaRepo.Add(marNew);
			}
			catch (Exception ex)
			{
				throw new ApplicationException($"Error, no se pudo insertar la marca " + ex.Message + " " + ex.InnerException?.Message, ex);
			}

			return marNew;
		}

		public async Task<marca> Update(marca mar)
		{
			if (mar.codigo is null)
			{
				throw new ApplicationException("No se especificó un código de marca válido");
			}

			// SingleOrDefaultAsync throws if more than one row shares the code.
			var searchMarca = await this.UoW.MarcaRepo.GetQuery().SingleOrDefaultAsync(t => t.codigo == mar.codigo);
			// The parent check runs whenever marcapadreID is set.
			if (mar.marcapadreID != null)
			{
				// This check runs before the null check on searchMarca, so an unknown brand with a
				// bad parent reports the parent first.
				if (!OC.marca.Where(t => t.codigo == mar.marcapadreID).Any())
				{
					throw new ApplicationException($"La marca padre {mar.marcapadreID} no existe en el sistema ");
				}
			}

			if (searchMarca is null)
			{
				throw new ApplicationException("La marca " + mar.codigo + " no existe en el sistema");
			}

			try
			{
				// codigo is never changed; a null marcapadreID clears the parent.
				searchMarca.nombre = mar.nombre;
				searchMarca.marcapadreID = mar.marcapadreID;
				searchMarca.observacion = mar.observacion;
			}
			catch (Exception ex)
			{
				throw new ApplicationException($"Error, no se pudo actualizar la marca {ex.Message} {ex.InnerException?.Message ?? ""} ", ex);
			}

			return searchMarca;
		}

		/// <summary>
		/// A null codigo skips the existence check and goes straight to DeleteAsync.
		/// </summary>
		public async Task Delete(string? codigo)
		{
			try
			{
				// Verificamos si realmente existe la marca
				if (codigo is not null)
					if (!OC.marca.Where(t => t.codigo == codigo).Any())
						throw new ApplicationException("La marca " + codigo + ", que intenta eliminar no existe en el sistema");

				// Eliminamos la marca
				await UoW.MarcaRepo.DeleteAsync(t => t.codigo == codigo);
			}
			catch (Exception ex)
			{
				// The not-found ApplicationException is caught here too, so callers receive it
				// wrapped, with its text repeated in the outer message.
				throw new ApplicationException($"Error, no se pudo eliminar la marca {ex.Message} {ex.InnerException?.Message ?? ""} ", ex);
			}

		}
	}
}
