/*
 * Reads, creates, updates and deletes product lines, which carry only a codigo key and a nombre.
 * The helper builds a unit of work from the ERPContext it receives and uses its LineaRepo for
 * queries and writes. DeleteLine checks existence against the context's linea set directly. Create
 * validates data annotations and then refuses a codigo already stored, while Update changes only
 * nombre.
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
    public class LineCRUDHelper
    {
        ERPContext OC;
        UnitOfWorkEF UoW;
        public LineCRUDHelper(ERPContext OC)
        {
            this.OC = OC;
            UoW = UnitOfWorkEFFactory.Create(OC);
        }
        public async Task<List<ERP.Entities.linea>> Get()
        {
            return await UoW.LineaRepo.GetQuery().ToListAsync();
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless Get above, so the null default
        /// applies only when null is passed explicitly.
        /// </summary>
        public async Task<ERP.Entities.linea> Get(string codigo = null)
        {
            return await UoW.LineaRepo.GetAsync(t => t.codigo == codigo);
        }

        public async Task<ERP.Entities.linea> Create(ERP.Entities.Integration.Linea lin)
        {
            var ValidationContext = new ValidationContext(lin);
            var errors = new List<ValidationResult>();
            // validateAllProperties: true makes every data-annotation attribute on lin count, and
            // each failure lands in errors.
            var isValid = Validator.TryValidateObject(lin, ValidationContext, errors, validateAllProperties: true);
            var rule = new StringBuilder();

            if (!isValid)
            {
                foreach (ValidationResult error in errors)
                {
                    rule.AppendLine($"{error.ErrorMessage}");
                }
            }

            // The builder is non-empty only when validation failed; for example, two failed
            // attributes give a two-line message in a plain Exception.
            if (!string.IsNullOrEmpty(rule.ToString()))
            {
                throw new Exception(rule.ToString());
            }

            if (await UoW.LineaRepo.GetAsync(t => t.codigo == lin.codigo) != null)
            {
                throw new ApplicationException("No se puede crear una nueva linea " + lin.codigo + ", porque ya existe en la base de datos");
            }

            // Only codigo and nombre are copied; lines have no parent, so no parent lookup is
            // needed.
            var newLinea = new ERP.Entities.linea
            {
                codigo = lin.codigo,
                nombre = lin.nombre
            };
            try
            {
                UoW.LineaRepo.Add(newLinea);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error, no se pudo insertar la linea " + ex.Message + " " + ex.InnerException?.Message, ex);
            }

            return newLinea;
        }

        public async Task<ERP.Entities.linea> Update(ERP.Entities.linea lin)
        {

            if (lin.codigo == null)
            {
                throw new ApplicationException("No se especificó un código de linea válido");
            }

            // SingleOrDefaultAsync gives null when no line matches and throws when more than one
            // shares the codigo.
            var lineaToUpdate = await UoW.LineaRepo.GetQuery().SingleOrDefaultAsync(t => t.codigo == lin.codigo);

            if (lineaToUpdate == null)
            {
                throw new ApplicationException("La linea " + lin.codigo + " no existe en el sistema");
            }

            try
            {
                // Only nombre changes; codigo stays as the lookup key.
                lineaToUpdate.nombre = lin.nombre;
            }
            catch (System.Exception ex)
            {
                throw new ApplicationException($"Error, no se pudo actualizar la linea {ex.Message} {ex.InnerException?.Message ?? ""} ", ex);
            }
            return lineaToUpdate;
        }
        public async Task DeleteLine(string codigo)
        {
            try
            {
                // A null codigo skips the existence check yet still reaches DeleteAsync, with a
                // predicate comparing codigo to null.
                if (codigo != null)
                {
                    if (!OC.linea.Where(t => t.codigo == codigo).Any())
                    {
                        throw new ApplicationException("La linea " + codigo + ", que intenta eliminar no existe en el sistema");
                    }
                }
                await UoW.LineaRepo.DeleteAsync(t => t.codigo == codigo);
            }
            catch (System.Exception ex)
            {
                // Wraps every failure, including the not-found exception above, and keeps the
                // original as InnerException.
                throw new ApplicationException($"Error, no se pudo eliminar la linea {ex.Message} {ex.InnerException?.Message ?? ""} ", ex);
            }
        }

    }
}
