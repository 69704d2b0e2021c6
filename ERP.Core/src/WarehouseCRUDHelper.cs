/*
 * Reads, creates, renames and deletes warehouses (`bodega`) by their code, through a unit of work
 * made over the given context. `Create` validates the input model's attributes, rejects a code
 * already stored, and adds a new active warehouse. `Update` copies only the name onto the stored
 * row. `DeleteWarehouse` checks that the code exists before deleting by it, and rethrows any
 * failure wrapped in an `ApplicationException`.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using ERP.Entities.Integration;
using Microsoft.EntityFrameworkCore;

namespace ERP.Core
{
    public class WarehouseCRUDHelper
    {
        private ERPContext OC;
        private UnitOfWorkEF UoW;
            
        public WarehouseCRUDHelper(ERPContext OC)
        {
            this.OC = OC;
            this.UoW = UnitOfWorkEFFactory.Create(OC);
        }

        /// <summary>
        /// Loads every warehouse with no filter.
        /// </summary>
        public async Task<List<bodega>> Get()
        {
            return await this.UoW.BodegaRepo.GetQuery().ToListAsync();
        }

        /// <summary>
        /// With the default null code, the filter compares `codigo` against null.
        /// </summary>
        public async Task<bodega> Get(string codigo = null)
        {
            return await this.UoW.BodegaRepo.GetAsync(t => t.codigo == codigo);
        }

        public async Task<bodega> Create(Bodega newBodega)
        {
            
            // Se realiza una validacion en caso de que no se consiga un modelo existente
            ValidationContext context = new ValidationContext(newBodega);
            List<ValidationResult> results = new List<ValidationResult>();
            bool isValid = Validator.TryValidateObject(newBodega, context, results, true /*runAllValidations*/);
            StringBuilder validations = new StringBuilder();

            if (!isValid)
            {
                foreach (ValidationResult validationResult in results)
                {
                    validations.AppendLine($"{validationResult.ErrorMessage}"); 
                }
            }

            // Any failed result makes the text non-empty, because `AppendLine` adds a line break
            // even when the message is null. Each message is on its own line of the thrown
            // exception.
            if (!string.IsNullOrEmpty(validations.ToString()))
            {
                throw new Exception(validations.ToString());
            }
            

            // Codigo del bodega no puede ya existir
            bodega bodegaValidate = await this.UoW.BodegaRepo.GetAsync(t => t.codigo == newBodega.codigo); // ya validó existencia de esta bodega, la cargó al contexto y no necesita recargarla

            // A match means the code is already used, so creation stops before a new entity is
            // built.
            if (!(bodegaValidate == null))
            {
                throw new ApplicationException("No se puede crear la bodega " + newBodega.codigo + ", porque ya existe en la base de datos");
            }

            // Creamos el modelo
            bodega newBodegaAddEF = new bodega
            {
                codigo = newBodega.codigo,
                nombre = newBodega.nombre,
                inactiva = false
            };

            try
            {
                this.UoW.BodegaRepo.Add(newBodegaAddEF); // ya lo agregó el repositorio al UoW. UoW.Confirm guarda por todos los repositorios usados
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error, no se pudo insertar la bodega, " + ex.Message + " \n" + ex.InnerException?.Message, ex);
            }

            return newBodegaAddEF;
        }

        public async Task<bodega> Update(bodega bodega)
        {

            // A null code is rejected before any lookup; an empty string still goes on to the
            // query.
            if (bodega.codigo == null)
            {
                throw new ApplicationException("No se especificó un código de bodega válido");
            }

            bodega bodegaFind = await this.UoW.BodegaRepo.GetAsync(c => c.codigo == bodega.codigo);

            if ( bodegaFind == null)
            {
                throw new ApplicationException("La bodega " + bodega.codigo + " no existe en el sistema");
            }

            try
            {
                // Only the name is copied onto the loaded entity. Other fields of the passed
                // object are ignored.
                bodegaFind.nombre = bodega.nombre;
            }
            catch (Exception ex)
            {
                throw new ApplicationException($"Error, no se pudo actualizar la bodega {ex.Message} \n{ex.InnerException?.Message ?? ""} ", ex);
            }

            return bodegaFind;
        }

        public async Task DeleteWarehouse(string codigo)
        {
            try {

                // A null code ends the call without an error and without touching the database.
                if (codigo == null)
                {
                    return;
                }

                // The existence check queries the context's `bodega` set directly, not the
                // repository.
                if (OC.bodega.Any(c => c.codigo == codigo) == false)
                {
                    throw new ApplicationException("La bodega " + codigo + ", que intenta eliminar no existe en el sistema");
                }

                await this.UoW.BodegaRepo.DeleteAsync(c => c.codigo == codigo);

            } catch (Exception ex) {
                // The not-found exception thrown above is also caught here, so its message reaches
                // the caller inside this wrapper's text.
                throw new ApplicationException($"Error, no se pudo eliminar la bodega {ex.Message} \n{ex.InnerException?.Message ?? ""} ", ex);
            }    
        }        
    }
}
