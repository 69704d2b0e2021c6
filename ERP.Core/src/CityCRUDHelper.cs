using AutoMapper;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Integration.Dtos;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ERP.Core;

/// <summary>
/// Disposing releases the unit of work created from the context that was passed in.
/// </summary>
public class CityCRUDHelper : IDisposable
{
	private ERPContext OC;
	private UnitOfWorkEF UoW;

	public CityCRUDHelper(ERPContext OC)
	{
		this.OC = OC;
		UoW = UnitOfWorkEFFactory.Create(OC);
	}

	public async Task<Entities.ciudad> GetCiudad(string? codigo = null) => await UoW.CiudadRepo.GetByIdAsync(codigo);
	public async Task<List<Entities.ciudad>> GetAllCiudades() => await UoW.CiudadRepo.GetQuery().ToListAsync();
	/// <summary>
	/// Returns a city given a code
	/// </summary>
	/// <param name="codigo"></param>
	/// <returns></returns>
	public async Task<ERP.Integration.Dtos.City> GetIntegrationCity(string? codigo = null) => await UoW.CiudadRepo.GetIntegrationCity(codigo);
	/// <summary>
	/// Returns a list of cities
	/// </summary>
	/// <returns></returns>
	public async Task<List<ERP.Integration.Dtos.City>> GetIntegrationCities() => await UoW.CiudadRepo.GetIntegrationCities();

	/// <summary>
	/// Create cities using the ciudad entities class from a list of ERP.Integration.Dtos.City entities
	/// </summary>
	/// <param name="cities"></param>
	/// <returns></returns>
	public async Task<List<ERP.Integration.Dtos.City>> CreateOrUpdateFromIntegrationCities(List<ERP.Integration.Dtos.City> cities)
	{
		// Used to transform our DTOS to our entities
		var _cityMapper = new MapperConfiguration(cfg =>
		{
			cfg.CreateMap<City, Entities.ciudad>().ReverseMap();
			cfg.CreateMap<StateRegion, Entities.dpto>().ReverseMap();
		}).CreateMapper();

		var searchIds = cities.Select(t => t.Codigo).ToList();
		// One query loads the existing cities by code; cities whose codes are not found are
		// treated as new and inserted.
		var existingEntities = await UoW.CiudadRepo.GetQuery(t => searchIds.Contains(t.codigo)).ToListAsync();
		var newDtos = cities.Where(t => !existingEntities.Select(a => a.codigo).Contains(t.Codigo)).ToList();

		//Validations

		// Validación existencia dpto que se esta insertando desde otra fuente de datos

		var searchDptoIds = cities.Select(t => t.DptoID).ToList();
		// Only department codes are loaded, so each city's DptoID can be checked against this
		// in-memory list.
		var departments = await UoW.DptoRepo.GetQuery(t => searchDptoIds.Contains(t.codigo)).Select(t => t.codigo).ToListAsync();

		StringBuilder sb = new StringBuilder();

		foreach (var city in cities)
		{
			var ValidationContext = new ValidationContext(city);
			var results = new List<ValidationResult>();

			var ValidModel = Validator.TryValidateObject(city, ValidationContext, results, validateAllProperties: true);

			if (!ValidModel)
			{
				foreach (var item in results)
				{
					sb.AppendLine($"{item.ErrorMessage}");
				}
			}

			if (!departments.Contains(city.DptoID))
			{
				sb.AppendLine($"No existe en la tabla 'dpto' el codigo: {city.DptoID} asociado al campo: {nameof(city.DptoID)}");
			}
		}

		var sb2 = sb.ToString();
		if (!string.IsNullOrEmpty(sb2))
		{
			throw new InvalidOperationException(sb2);
		}

		// Perform mapping for Updates
		foreach (var entityToUpdate in existingEntities)
		{
            // A duplicate code in the input throws here, but only for codes that already exist;
            // duplicated new codes are all inserted.
            var cityDto = cities.First(t => t.Codigo == entityToUpdate.codigo);
            if (cities.Count(t => t.Codigo == cityDto.Codigo) > 1)
            {
                throw new InvalidOperationException("No se encontró el cityDto");
            }
            _cityMapper.Map(cityDto, entityToUpdate);
		}

		// Perform mapping for new Creations
		foreach (var newDto in newDtos)
		{
			var newEntity = _cityMapper.Map<Entities.ciudad>(newDto);
			UoW.CiudadRepo.Add(newEntity);
		}

		// Save changes using Unit of Work to commit changes to the database
		await UoW.DC.SaveChangesAsync();

		// The input DTOs are returned as they were given, not re-read from the database.
		return cities;
	}

	public async Task DeleteCities(List<string> ids) => await UoW.CiudadRepo.DeleteAsync(t => ids.Contains(t.codigo));

	public void Dispose()
	{
		UoW?.Dispose();
	}
}
