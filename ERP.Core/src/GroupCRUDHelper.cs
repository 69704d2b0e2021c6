/*
 * Reads, creates, updates and deletes product groups keyed by codigo, where grupopadre may name
 * the codigo of a parent group. Repository calls go through a unit of work built from the
 * ERPContext given to the constructor. The update parent check and the delete existence check
 * query that context's grupo set directly. CreateGroup validates data annotations first, then
 * rejects a duplicate codigo or an unknown parent. UpdateGrupo and DeleteGroup look rows up by
 * codigo and wrap their failures in ApplicationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using ERP.Entities.Integration;
using ERP.Core.Helpers;

using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using ERP.Constants;
using Fennetix.Common.Data.Core;
using System.Text.Json;
using System.Text.Json.Serialization;
using Fennetix.Common.Core;
using System.ComponentModel.DataAnnotations;
namespace ERP.Core
{
    public class GroupCRUDHelper
    {
        ERPContext OC;
        UnitOfWorkEF UoW;
        public GroupCRUDHelper(ERPContext OC)
        {
            this.OC = OC;
            UoW = UnitOfWorkEFFactory.Create(OC);
        }

        /// <summary>
        /// Calls without arguments resolve to the parameterless overload below, so this one runs
        /// only with an explicit codigo, null included.
        /// </summary>
        public async Task<ERP.Entities.grupo> Get(string codigo = null)
        {
            return await UoW.GrupoRepo.GetAsync(t => t.codigo == codigo);
        }

        public async Task<List<ERP.Entities.grupo>> Get() {
            return await UoW.GrupoRepo.GetQuery().ToListAsync();
        }

        public async Task<ERP.Entities.grupo> CreateGroup(ERP.Entities.Integration.Grupo gru)
        {
           var ValidationContext = new ValidationContext(gru);
            var errors = new List<ValidationResult>();
            // Every data-annotation attribute on gru is checked, and each failed one adds its
            // message as a line of the plain Exception thrown below.
            var isValid = Validator.TryValidateObject(gru, ValidationContext, errors, validateAllProperties: true);
            var rule = new StringBuilder();

            if (!isValid)
            {
                foreach (ValidationResult error in errors)
                {
                    rule.AppendLine($"{error.ErrorMessage}");
                }
            }

            if (!string.IsNullOrEmpty(rule.ToString()))
            {
                throw new Exception(rule.ToString());
            }

            if (await UoW.GrupoRepo.GetAsync(t => t.codigo == gru.codigo) != null)
            {
                throw new ApplicationException("No se puede crear un nuevo grupo " + gru.codigo + ", porque ya existe en la base de datos");
            }
        
            // The parent lookup runs only when grupopadre is set; a null parent makes the new
            // group a root.
            if(gru.grupopadre != null &&  await UoW.GrupoRepo.GetAsync(t => t.codigo == gru.grupopadre) == null)
            {
                throw new ApplicationException("El grupo padre " + gru.grupopadre + ", no existe en el sistema");
            }

            // Copies the five integration fields, including the nopermitedescuentos and
            // nodispventa flags, into a new entity.
            var NewGrupo = new ERP.Entities.grupo
            {
                codigo = gru.codigo,
                nombre = gru.nombre,
                nopermitedescuentos = gru.nopermitedescuentos,
                grupopadre = gru.grupopadre,
                nodispventa = gru.nodispventa
            };
            try
            {
                UoW.GrupoRepo.Add(NewGrupo);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error, no se pudo insertar el grupo " + ex.Message + " " + ex.InnerException?.Message, ex);
            }

            return NewGrupo;
        }

        public async Task<ERP.Entities.grupo> UpdateGrupo(ERP.Entities.grupo gru)
        {

            if (gru.codigo == null)
            {
                throw new ApplicationException("No se especificó un id de grupo válido");
            }

            // SingleOrDefaultAsync returns null when no row matches and throws if more than one
            // row shares the codigo.
            var grupoToUpdate = await UoW.GrupoRepo.GetQuery().SingleOrDefaultAsync(t => t.codigo == gru.codigo);

            // The parent is checked before the group's own existence, so if both are missing, the
            // parent message is the one thrown.
            if(gru.grupopadre != null){
            if(!(OC.grupo.Where(t => t.codigo == gru.grupopadre).Any()))
                {
                    throw new ApplicationException("El grupo padre " + gru.grupopadre + " no existe en el sistema ");
                }
            }
            
            if (grupoToUpdate == null)
            {
                throw new ApplicationException("El grupo " + gru.codigo  + " no existe en el sistema");
            }

            try
            {
                // All four non-key fields are overwritten, so a null grupopadre in the argument
                // detaches the group from its parent.
                grupoToUpdate.nombre = gru.nombre;
                grupoToUpdate.grupopadre = gru.grupopadre;
                grupoToUpdate.nodispventa = gru.nodispventa;
                grupoToUpdate.nopermitedescuentos = gru.nopermitedescuentos;
              }
            catch (System.Exception ex)
            {
                throw new ApplicationException($"Error, no se pudo actualizar el grupo {ex.Message} {ex.InnerException?.Message ?? ""} ", ex);
            }
            return grupoToUpdate;
        }

        public async Task DeleteGroup(string codigo)
        {
            try
            {
                if (codigo != null)
                {
                    // A null codigo skips this check but still reaches DeleteAsync, with a
                    // predicate that compares codigo to null.
                    if (!OC.grupo.Where(t => t.codigo == codigo).Any())
                    {
                        throw new ApplicationException("El grupo " + codigo  + ", que intenta eliminar no existe en el sistema");
                    }
                }
                await UoW.GrupoRepo.DeleteAsync(t => t.codigo == codigo);
            }
            catch (System.Exception ex)
            {
                // Wraps every failure, including the not-found exception above. The generic
                // message comes first and the original exception is kept as InnerException.
                throw new ApplicationException($"Error, no se pudo eliminar el grupo {ex.Message} {ex.InnerException?.Message ?? ""} ", ex);
            }
        }

    }
}
