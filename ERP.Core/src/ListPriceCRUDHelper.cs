/*
 * Reads, creates, updates and deletes price lists keyed by codigo, each with a nombre, an inactivo
 * flag and an areadatosID. The helper keeps the ERPContext it receives and a unit of work created
 * from it. ListPrecioRepo serves reads and writes, while Delete checks existence through the
 * context's listprecio set. Create validates data annotations and rejects a duplicate codigo
 * before adding the entity. Update copies the three non-key fields onto the stored row.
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
    public class ListPriceCRUDHelper
    {
        ERPContext OC;
        UnitOfWorkEF UoW;
        public ListPriceCRUDHelper(ERPContext OC)
        {
            this.OC = OC;
            UoW = UnitOfWorkEFFactory.Create(OC);
        }

        /// <summary>
        /// Calls without arguments resolve to the parameterless overload below, so this one runs
        /// only with an explicit codigo.
        /// </summary>
        public async Task<ERP.Entities.listprecio> Get(string codigo = null)
        {
            return await UoW.ListPrecioRepo.GetAsync(t => t.codigo == codigo);
        }

         public async Task<List<ERP.Entities.listprecio>> Get()
        {
            return await UoW.ListPrecioRepo.GetQuery().ToListAsync();
        }

        public async Task<ERP.Entities.listprecio> Create(ERP.Entities.Integration.ListaPrecio lp)
        {
            var ValidationContext = new ValidationContext(lp);
            var errors = new List<ValidationResult>();
            // Every data-annotation attribute on lp is checked; each failure becomes one line of
            // the plain Exception thrown below.
            var isValid = Validator.TryValidateObject(lp, ValidationContext, errors, validateAllProperties: true);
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

            // A codigo already stored stops creation with an ApplicationException; areadatosID is
            // not looked up and is copied as given.
            if (await UoW.ListPrecioRepo.GetAsync(t => t.codigo == lp.codigo) != null)
            {
                throw new ApplicationException("No se puede crear una nueva listprecio " + lp.codigo + ", porque ya existe en la base de datos");
            }

            // Copies codigo, nombre, inactivo and areadatosID into a new entity; other properties
            // keep their defaults.
            var newListaPrecio = new ERP.Entities.listprecio
            {
                codigo = lp.codigo,
                nombre = lp.nombre,
                inactivo = lp.inactivo,
                areadatosID = lp.areadatosID
            };
            try
            {
                UoW.ListPrecioRepo.Add(newListaPrecio);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error, no se pudo insertar la Lista de precios " + ex.Message + " " + ex.InnerException?.Message, ex);
            }

            return newListaPrecio;
        }

        public async Task<ERP.Entities.listprecio> Update(ERP.Entities.listprecio lp)
        {
            
            if (lp.codigo == null)
            {
                throw new ApplicationException("No se especificó un código de Lista de precios válido");
            }

            // SingleOrDefaultAsync gives null when no list matches and throws when more than one
            // shares the codigo.
            var listaPrecioToUpdate = await UoW.ListPrecioRepo.GetQuery().SingleOrDefaultAsync(t => t.codigo == lp.codigo);

            if (listaPrecioToUpdate == null)
            {
                throw new ApplicationException("La Lista de precios " + lp.codigo + " no existe en el sistema");
            }

            try
            {
                // All three fields are replaced, so an argument with inactivo false marks a stored
                // inactive list as active again.
                listaPrecioToUpdate.nombre = lp.nombre;
                listaPrecioToUpdate.inactivo = lp.inactivo;
                listaPrecioToUpdate.areadatosID = lp.areadatosID;
            }
            catch (System.Exception ex)
            {
                throw new ApplicationException($"Error, no se pudo actualizar la Lista de precios {ex.Message} {ex.InnerException?.Message ?? ""} ", ex);
            }
            return listaPrecioToUpdate;
        }

        public async Task Delete(string codigo)
        {
            try
            {
                // A null codigo skips the existence check but still reaches DeleteAsync, with a
                // predicate comparing codigo to null.
                if (codigo != null)
                {
                    if (!OC.listprecio.Where(t => t.codigo == codigo).Any())
                    {
                        throw new ApplicationException("La listprecio " + codigo + ", que intenta eliminar no existe en el sistema");
                    }
                }
                await UoW.ListPrecioRepo.DeleteAsync(t => t.codigo == codigo);
            }
            catch (System.Exception ex)
            {
                // Wraps every failure, including the not-found exception above, with the generic
                // message first and the original as InnerException.
                throw new ApplicationException($"Error, no se pudo eliminar la Lista de precios {ex.Message} {ex.InnerException?.Message ?? ""} ", ex);
            }
        }

    }
}
