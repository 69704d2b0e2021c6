/*
 * Reads, upserts and deletes department rows (dpto) and their integration form (StateRegion)
 * through one unit of work built from the given context in the constructor and shared by every
 * method until Dispose releases it. CreateOrUpdateFromIntegrationStateRegions checks the whole
 * batch before changing any entity, so one bad item throws and that call saves nothing. Existing
 * rows are updated by mapping onto the loaded instances, new ones are added, and a single
 * SaveChangesAsync commits both.
 */
using AutoMapper;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using System.ComponentModel.DataAnnotations;
using ERP.Integration.Dtos;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ERP.Core.CRUDHelpers
{
    public class StateRegionCRUDHelper : IDisposable
    {
        #region Atributos
        private ERPContext OC;
        private UnitOfWorkEF UoW = null;
        #endregion

        public StateRegionCRUDHelper(ERPContext OC)
        {
            this.OC = OC;
            // Every query, add, delete and save in this class goes through this one unit of work.
            UoW = UnitOfWorkEFFactory.Create(OC);
        }

        /// <summary>
        /// Retorna el departamento con el código indicado.
        /// </summary>
        /// <returns></returns>
        public async Task<dpto> GetDpto(string codigo = null)
        {
            return await UoW.DptoRepo.GetByIdAsync(codigo);
        }

        /// <summary>
        /// Retorna todos los departamentos.
        /// </summary>
        /// <returns></returns>  
        public async Task<List<dpto>> GetAllDptos()
        {
            return await UoW.DptoRepo.GetQuery().ToListAsync();
        }

        /// <summary>
        /// Retorna el departamento con el código indicado para integración.
        /// </summary>
        /// <returns></returns>
        public async Task<StateRegion> GetIntegrationStateRegion(string codigo = null)
        {
            return await UoW.DptoRepo.GetIntegrationStateRegion(codigo);
        }

        /// <summary>
        /// Retorna todos los departamentos para integración.
        /// </summary>
        /// <returns></returns>  
        public async Task<List<StateRegion>> GetIntegrationStateRegions()
        {
            return await UoW.DptoRepo.GetIntegrationStateRegions();
        }

        /// <summary>
        /// Crear o actualizar departamentos en la base de datos.
        /// </summary>
        /// <returns></returns>
        public async Task<List<StateRegion>> CreateOrUpdateFromIntegrationStateRegions(List<StateRegion> stateRegions)
        {
            // The mapper is rebuilt on each call; both directions are configured, but only
            // StateRegion to dpto is used here.
            IMapper _stateRegionMapper = new MapperConfiguration(cfg =>
            {
                // Solo mapear los campos requeridos para integración.
                cfg.CreateMap<StateRegion, dpto>()
                    .ReverseMap();

            }).CreateMapper();

            // Buscar los StateRegion existentes.
            var searchIds = stateRegions.Select(t => t.Codigo).ToList();
            // Only rows whose codigo appears in the batch are loaded. Updates are applied by
            // mapping onto these instances, with no separate update call.
            var existingEntities = await UoW.DptoRepo
                                          .GetQuery(a => searchIds.Contains(a.codigo))
                                          .ToListAsync();

            // Buscar nuevos StateRegion.
            var newStateRegions = stateRegions
                .Where(t => !existingEntities.Select(a => a.codigo).Contains(t.Codigo))
                .ToList(); 

            // paises ends up holding only the referenced country codes that exist in pais.
            // Example: a batch with PaisID "A" and "B" where only "A" exists gives paises = ["A"],
            // so the item with "B" adds an error line.
            var searchPaisIds = stateRegions.Select(t => t.PaisID).ToList();
            var paises = await UoW.PaisRepo
                                   .GetQuery(a => searchPaisIds.Contains(a.codigo))
                                   .Select(t => t.codigo)
                                   .ToListAsync();

            // Valdaciones
            StringBuilder errorBuilder = new StringBuilder();
            // Errors from all items are collected first, so the caller gets every problem in one
            // message rather than only the first.
            foreach (var stateRegion in stateRegions)
            {
                var validationContext = new ValidationContext(stateRegion);
                var validationResults = new List<ValidationResult>();

                // Validaciones por anotaciones.
                if (!Validator.TryValidateObject(stateRegion, validationContext, validationResults, true))
                {
                    foreach (var validationResult in validationResults)
                    {
                        errorBuilder.AppendLine($"{validationResult.ErrorMessage}");
                    }
                }

                // FKPais.
                if (!paises.Contains(stateRegion.PaisID))
                {
                    errorBuilder.AppendLine($"No existe en la tabla 'pais' el codigo: {stateRegion.PaisID} asociado al campo: {nameof(StateRegion.PaisID)}");
                }
            }

            string listErrors = errorBuilder.ToString();
            if (!string.IsNullOrEmpty(listErrors))
            {
                // Thrown before any mapping or Add, so nothing from this batch is saved; the
                // message has one line per error.
                throw new InvalidOperationException(listErrors);
            }

            // Actualizar los StateRegion existentes.
            foreach (var existingEntity in existingEntities)
            {
                // Single throws if two incoming items share the Codigo of an existing row.
                var entityToUpdate = stateRegions.Single(tt => tt.Codigo == existingEntity.codigo);
                _stateRegionMapper.Map(entityToUpdate, existingEntity);
            }
            
             // Insertar nuevos StateRegion.
            foreach (var newStateRegionT in newStateRegions)
            {
                var newStateRegion = _stateRegionMapper.Map<dpto>(newStateRegionT);
                UoW.DptoRepo.Add(newStateRegion);
            }
            
            // One save commits the updates and the inserts together.
            await UoW.DC.SaveChangesAsync();

            // Returns the input list as passed, not the stored entities.
            return stateRegions;
        }
        
         /// <summary>
        /// Elimina los departamentos con los códigos indicados.
        /// </summary>
        /// <returns></returns>
        public async Task DeleteStateRegions(List<string> ids)
        {
            // Rows are matched by code membership; an empty list matches nothing.
            await UoW.DptoRepo.DeleteAsync(t => ids.Contains(t.codigo));
        }

        /// <summary>
        /// Dispone los recursos usados por el StateRegionCRUDHelper.
        /// </summary>
        public void Dispose()
        {
            UoW?.Dispose();
        }
    }
}
