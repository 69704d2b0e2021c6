/*
 * Reads, creates, updates and deletes price rows (precio) through a unit of work built over the
 * given ERPContext. Create takes a Precio input and validates its data annotations. It then
 * rejects a duplicate for the same list, article and presentation, checks that the referenced
 * article, list and presentation exist, and stages a new precio. Update either loads the stored
 * row by id or edits the object it is given. Both recompute valormiva with PriceUtility from the
 * article's tax data and keep the caller's value only when it is within one unit of the computed
 * figure.
 */
using AutoMapper;
using ERP.DAL;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using ERP.Entities.Integration;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ERP.Core
{
    public class PriceCRUDHelper
    {
        /// <summary>
        /// The same context backs the unit of work created in the constructor, so direct queries on
        /// OC and repository calls act on one context.
        /// </summary>
        ERPContext OC;
        UnitOfWorkEF UoW;
        public PriceCRUDHelper(ERPContext OC)
        {
            this.OC = OC;
            UoW = UnitOfWorkEFFactory.Create(OC);
        }
        public async Task<List<precio>> Get()
        {
            return await UoW.PrecioRepo.GetQuery().ToListAsync();
        }
        public async Task<precio> Get(int id)
        {
            return await UoW.PrecioRepo.GetAsync(t => t.id == id);
        }
        public async Task<precio> Create(Precio pre)
        {
            // All properties are validated; the failures are joined one per line and thrown
            // together as a single Exception before any database lookup runs.
            var validationContext = new ValidationContext(pre);
            var validationResults = new List<ValidationResult>();
            bool isValid = Validator.TryValidateObject(pre, validationContext, validationResults, true);

            StringBuilder errors = new StringBuilder();
            if (!isValid)
            {
                foreach (var error in validationResults)
                {
                    errors.AppendLine($"{error.ErrorMessage}");
                }
            }
            if (!String.IsNullOrEmpty(errors.ToString()))
            {
                throw new Exception(errors.ToString());
            }

            // Zero means no presentation, so it becomes null. The duplicate check below then
            // matches rows whose presentacionID is null instead of comparing against zero.
            if (pre.presentacionID == 0)
            {
                pre.presentacionID = null;  
            }
            //Verificar que la lista de precio NO exista
            precio existe = await UoW.PrecioRepo.GetAsync(t => t.listprecioID == pre.listprecioID && t.articuloID == pre.articuloID && (pre.presentacionID == null ? t.presentacionID == null : t.presentacionID == pre.presentacionID));
            if (existe != null)
            {
                throw new System.ApplicationException($"No se puede crear un nuevo precio con el artículo: { pre.articuloID } lista de precios { pre.listprecioID } y presentación { pre.presentacionID }, porque ya existe en el sistema");
            }

            //Verificar que el artículo exista
            var articulo = OC.articulo.Where(ar => ar.codigo == pre.articuloID).Select(ar => new {
                ar.codigo,
                ar.tarivaID,
                ar.tariva.piva,
                ar.impoconsumo
            }).SingleOrDefault();
            // The projection also reads the article's piva and impoconsumo for the price
            // calculation below. SingleOrDefault throws if more than one article has the code.
            if (articulo == null)
            {
                throw new System.ApplicationException("El artículo asociado al precio no existe. Código: " + pre.articuloID);
            }

            //Verificar que la lista de precte exista
            if (pre.listprecioID != null)
            {
                if (OC.listprecio.Any(t => t.codigo == pre.listprecioID) == false)
                {
                    throw new System.ApplicationException("La lista de precios asociada al artículo no existe. Código: " + pre.listprecioID);
                }
            }

            if (pre.presentacionID != null)
            {
                if (OC.presentacion.Any(t => t.id == pre.presentacionID) == false)
                {
                    throw new System.ApplicationException($"Presentación de embalaje asociada al artículo no existe. Código: { pre.presentacionID }");
                }
            }

            if(pre.valor <= 0)
            {
                throw new System.ApplicationException($"El precio no puede ser menor o igual a cero. Código: { pre.id }. Artículo { pre.articuloID }");
            }


            // The company price settings are read again on each call.
            PriceUtility priceUtility = new PriceUtility(OC, UoW.EmpresaRepo.GetCompanyPriceSettingResult());
            var valorReal = priceUtility.CalculatePrice(pre.valor, articulo.piva, articulo.impoconsumo, pre.presentacionID, null, true, null, false);
            var res = new precio() {
                listprecioID = pre.listprecioID,
                articuloID = pre.articuloID,
                presentacionID = pre.presentacionID,
                valor = pre.valor,
                valormiva = pre.valormiva ?? 0
            };
            // Example: if valorReal is 1190, a supplied valormiva of 1189.5 or 1191 is kept, while
            // null, 0, 1188 or 1192 are replaced by 1190.
            if(pre.valormiva == null || pre.valormiva <= 0 || (pre.valormiva > valorReal + 1) || (pre.valormiva < valorReal - 1))
            {
                res.valormiva = valorReal;
            }
            
            // Add only stages the row, and the object returned is that same staged instance.
            UoW.PrecioRepo.Add(res);
            return res;
        }
        public async Task<precio> Update(precio pre, bool validarSiPrecioExiste = true)
        {
            if (pre.id == 0)
            {
                throw new System.ApplicationException($"No se especificó un id de precio válido");
            }
            
            if (pre.presentacionID == 0)
            {
                pre.presentacionID = null;  
            }

            // articuloId comes from the caller's object before any lookup, so the article and its
            // tax data always follow pre, even when existe is loaded from the store.
            var articuloId = pre.articuloID;
            var existe = pre;
            // When validarSiPrecioExiste is false, no lookup is made and existe is pre itself, so
            // the assignments below write back onto the caller's object. When it is true, only
            // valor and valormiva are copied onto the stored row.
            if(validarSiPrecioExiste == true)
            {
                existe = await UoW.PrecioRepo.GetQuery().SingleOrDefaultAsync(t => t.id == pre.id);
            }
            if (existe == null)
            {
                throw new System.ApplicationException($"El precio no existe en el sistema para el artículo: { pre.articuloID } lista de precios { pre.listprecioID } y presentación { pre.presentacionID }, porque ya existe en la base de datos");
            }

            //Verificar que el artículo exista
            var articulo = OC.articulo.Where(ar => ar.codigo == articuloId).Select(ar => new {
                ar.codigo,
                ar.tarivaID,
                ar.tariva.piva,
                ar.impoconsumo
            }).SingleOrDefault();
            if (articulo == null)
            {
                throw new System.ApplicationException("El artículo asociado a la lista de precios no existe. Código: " + pre.articuloID);
            }

            if (pre.valor <= 0)
            {
                throw new System.ApplicationException($"El precio no puede ser menor o igual a cero. Código: { pre.id }. Artículo { pre.articuloID }");
            }

            PriceUtility priceUtility = new PriceUtility(OC, UoW.EmpresaRepo.GetCompanyPriceSettingResult());
            var valorReal = priceUtility.CalculatePrice(pre.valor, articulo.piva, articulo.impoconsumo, pre.presentacionID, null, true, null, false);
            // This uses the same one-unit tolerance as Create: a valormiva of zero or less, or one
            // more than one unit away from valorReal, is replaced by valorReal.
            if ((pre.valormiva <= 0 || (pre.valormiva > valorReal + 1) || (pre.valormiva < valorReal - 1)))
            {
                pre.valormiva = valorReal;
            }
            existe.valor = pre.valor;
            existe.valormiva = pre.valormiva;

            return existe;
        }
        public async Task Delete(int id)
        {
            var precio = UoW.PrecioRepo.GetQuery().SingleOrDefault(t => t.id == id);

            // The row is removed through the repository's predicate-based delete on the id.
            await UoW.PrecioRepo.DeleteAsync(t => t.id == id);
        }
    }
}
