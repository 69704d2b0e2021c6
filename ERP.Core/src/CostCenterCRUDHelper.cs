/*
 * Reads, creates, updates and deletes cost center rows keyed by codigo, where ccostopadre may name
 * another cost center's codigo as its parent. Each instance keeps the ERPContext it is given and a
 * unit of work created from it. Repository calls go through the unit of work, while the delete
 * checks query the context's ccosto set directly. Create and Update reject a parent codigo that
 * has no row, and the delete refuses a row that others name as parent. Failures surface as
 * exceptions with Spanish messages, and no call here saves changes.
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
    public class CostCenterCRUDHelper
    {
        /// <summary>
        /// Context passed in by the caller; the delete existence and child checks query it directly
        /// rather than through the repository.
        /// </summary>
        ERPContext OC;
        UnitOfWorkEF UoW;
        public CostCenterCRUDHelper(ERPContext OC)
        {
            this.OC = OC;
            UoW = UnitOfWorkEFFactory.Create(OC);
        }
        public async Task<List<ERP.Entities.ccosto>> Get()
        {
            return await UoW.CCostoRepo.GetQuery().ToListAsync();
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless Get, so the null default is used
        /// only when null is passed explicitly.
        /// </summary>
        public async Task<ERP.Entities.ccosto> Get(string codigo = null)
        {
            return await UoW.CCostoRepo.GetAsync(t => t.codigo == codigo);
        }

        public async Task<ERP.Entities.ccosto> Create(ERP.Entities.Integration.ccosto cCost)
        {
            var ValidationContext = new ValidationContext(cCost);
            var errors = new List<ValidationResult>();
            // validateAllProperties: true checks every data-annotation attribute, not only
            // Required, and adds each failure to errors.
            var isValid = Validator.TryValidateObject(cCost, ValidationContext, errors, validateAllProperties: true);
            var rule = new StringBuilder();

            if (!isValid)
            {
                foreach (ValidationResult error in errors)
                {
                    rule.AppendLine($"{error.ErrorMessage}");
                }
            }

            // Each failure message sits on its own line, so two failed attributes give a two-line
            // message. It is thrown as a plain Exception, unlike the ApplicationException used by
            // the later checks.
            if (!string.IsNullOrEmpty(rule.ToString()))
            {
                throw new Exception(rule.ToString());
            }

            if (await UoW.CCostoRepo.GetAsync(t => t.codigo == cCost.codigo) != null)
            {
                throw new ApplicationException("No se puede crear un nuevo centro de costos " + cCost.codigo + ", porque ya existe en la base de datos");
            }

            // The && short-circuits, so a null parent skips the lookup and the row is created as a
            // root.
            if(cCost.ccostopadre != null && await UoW.CCostoRepo.GetAsync(c => c.codigo == cCost.ccostopadre) == null)
            {
                throw new ApplicationException("El centro de costo padre " + cCost.ccostopadre + " no existe");
            }

            // Only codigo, nombre and ccostopadre are copied from the integration type; other
            // entity properties keep their defaults.
            var newCCost = new ERP.Entities.ccosto
            {
                codigo = cCost.codigo,
                nombre = cCost.nombre,
                ccostopadre = cCost.ccostopadre,
            };
            try
            {
                UoW.CCostoRepo.Add(newCCost);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error, no se pudo insertar el centro de costo, " + ex.Message + " \n" + ex.InnerException?.Message, ex);
            }

            return newCCost;
        }

        /// <summary>
        /// Uses codigo only as the lookup key. The stored row's nombre and ccostopadre are replaced
        /// by the argument's, and that row is returned.
        /// </summary>
        public async Task<ERP.Entities.ccosto> Update(ERP.Entities.ccosto cCost)
        {

            if (cCost.codigo == null)
            {
                throw new ApplicationException("No se especificó un código de centro de costos válido");
            }

            var cCostToUpdate = await UoW.CCostoRepo.GetAsync(c => c.codigo == cCost.codigo);

            if (cCostToUpdate == null)
            {
                throw new ApplicationException("El centro de costos " + cCost.codigo + " no existe en el sistema");
            }

            // Same parent rule as Create: a null ccostopadre clears the parent without any lookup.
            if(cCost.ccostopadre != null && (await UoW.CCostoRepo.GetAsync(c => c.codigo == cCost.ccostopadre)) == null)
            {
                throw new ApplicationException("El centro de costos padre " + cCost.ccostopadre + " no existe en el sistema");
            }

            try
            {
                cCostToUpdate.nombre = cCost.nombre; 
                cCostToUpdate.ccostopadre = cCost.ccostopadre;
            }
            catch (System.Exception ex)
            {
                throw new ApplicationException($"Error, no se pudo actualizar el centro de costos {ex.Message} \n{ex.InnerException?.Message ?? "" } ", ex);
            }
            return cCostToUpdate;
        }

        public async Task DeleteCostCenter(string codigo)
        {
            try
            {
                // A null codigo skips every check and the delete, so the call returns having done
                // nothing.
                if (codigo != null)
                {
                    if(!OC.ccosto.Any(c => c.codigo == codigo)){
                        throw new ApplicationException("El centro de costos " + codigo + ", que intenta eliminar no existe en el sistema");
                    }
                    
                    // Refuses the delete while any row names this codigo as its parent; for
                    // example, deleting A when B has ccostopadre A throws.
                    if(OC.ccosto.Any(c => c.ccostopadre == codigo))
                    {
                        throw new ApplicationException("El centro de costos " + codigo + ", que intenta eliminar tiene centros de costos hijas");
                    }
                    await UoW.CCostoRepo.DeleteAsync(c => c.codigo == codigo);
                }
            }
            catch (System.Exception ex)
            {
                // This catch also wraps the two ApplicationExceptions thrown above. Their text
                // follows the generic deletion message, and the original exception becomes
                // InnerException.
                throw new ApplicationException($"Error, no se pudo eliminar el centro de costos {ex.Message} \n{ex.InnerException?.Message ?? "" } ", ex);
            }
        }

    }
}
