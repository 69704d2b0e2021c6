/*
 * Builds product entities (`articulo`) and their linked base records (`articulobase`) through a
 * unit of work made over the given context. The `Articulo` overload of `CreateProduct` runs
 * attribute validation and two value checks first, and throws them together as one
 * `ValidationException`. It then rejects a code that already exists, clones the input into an
 * entity, attaches a new base record and the account group, and adds the entity to the article
 * repository. `UpdateProduct` checks the type code and can load the stored article by code. The
 * two `CreateBaseProduct` overloads and the string-based `CreateProduct` only build objects in
 * memory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Fennetix.Common.Core;
using Fennetix.Common.Serialization;
using ERP.Constants;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using ERP.Entities.Integration;
using ERP.Core.Exceptions;
using Microsoft.EntityFrameworkCore;

namespace ERP.Core
{
    public class ProductCRUDHelper
    {
        private ERPContext OC;
        private UnitOfWorkEF UoW;

        public ProductCRUDHelper(ERPContext OC)
        {
            this.OC = OC;
            // The helper keeps its own unit of work, so all lookups and additions here go through
            // its repositories.
            this.UoW = UnitOfWorkEFFactory.Create(OC);
        }

        /// <summary>
        /// Fills the base record with the product kind, the `articulo` table as the linked entity,
        /// the code, and a search name produced by `StringHelper.Left` with a length of 60.
        /// </summary>
        public articulobase CreateBaseProduct(TiposArticuloArticuloBase.TipoArticuloArticuloBase tipoartbase, string codigo, string nombre)
        {
            articulobase newArtBase = new articulobase {
                tipoproducto = (int)tipoartbase,
                relacioninstanciatipo = (int)TablasERP.TablaERP.articulo,
                codigo = codigo,
                nombrebusqueda = StringHelper.Left ( nombre, 60 ),
            };

            return newArtBase;
        }

        public async Task<articulo> CreateProduct(string tipo,  string codigo, string nombre)
        {
            articulo newArticulo = new articulo
            {
                tipo = tipo,
            };

            newArticulo.detalle = nombre;

            // The kind defaults to `Articulo`. Only a `tipo` equal to
            // `TiposArticulo.Servicio.Codigo` switches it to `Servicio`.
            TiposArticuloArticuloBase.TipoArticuloArticuloBase tipoartbase = TiposArticuloArticuloBase.TipoArticuloArticuloBase.Articulo;

            if (tipo == TiposArticulo.Servicio.Codigo)
            {
                tipoartbase = TiposArticuloArticuloBase.TipoArticuloArticuloBase.Servicio;
            }
      
            // The same `nombre` is used twice: it is the article's `detalle`, and it is passed on
            // to build the base record's search name.
            newArticulo.articulobase = this.CreateBaseProduct(tipoartbase, codigo, nombre);

            await Task.Delay(0);

            return newArticulo;
        }

        public async Task<articulo> CreateProduct(Articulo art)
        {
            ValidationContext context = new ValidationContext(art);
            List<ValidationResult> results = new List<ValidationResult>();

            // Passing true checks every validation attribute, not just required fields, so each
            // failing property adds its own result.
            bool isValid = Validator.TryValidateObject(art, context, results, true /*runAllValidations*/);
            List<string> validations = new List<string>();

            if (!isValid)
            {
                foreach (ValidationResult validationResult in results) {
                    // Error personalizado!
                    validations.Add($"{validationResult.ErrorMessage ?? ""}");
                }
            }

            // The type must match one of the codes in `TiposArticulo.Coleccion` exactly; this is a
            // plain string comparison.
            if (!TiposArticulo.Coleccion.Select(t => t.Codigo).Contains(art.tipo))
            {
                validations.Add("El campo tipo no contiene un dato válido");
            }

            // Only the `articulo` and `componente` table values pass. The value is cast to
            // `TablaERP` later and becomes the base record's `relacioninstanciatipo`.
            if (art.entidadderivada != (int)TablasERP.TablaERP.articulo && art.entidadderivada != (int)TablasERP.TablaERP.componente)
            {
                validations.Add($"El campo entidadderivada no contiene un dato válido. Dato actual: {art.entidadderivada}");
            }

            // Attribute errors and both value checks are reported together in one exception, so a
            // caller sees every problem at once instead of only the first.
            if (validations.Any())
            {
                throw new Exceptions.ValidationException("Error intentando crear un nuevo artículo.", validations);
            }

            // Codigo del articulo no puede ya existir
            articulo artt = await UoW.ArticuloRepo.GetAsync(t => t.codigo == art.codigo);
            // A found row means the code is taken, and the `else` branch throws with that code.
            // Only a missing row leads on to building the entity.
            if (artt == null)
            {
                artt = CloneHelper.CloneTo<articulo>(art);

                TablasERP.TablaERP tbase = (TablasERP.TablaERP)artt.entidadderivada;

                TiposArticuloArticuloBase.TipoArticuloArticuloBase tipoartbase = TiposArticuloArticuloBase.TipoArticuloArticuloBase.Articulo;

                if (art.tipo == TiposArticulo.Servicio.Codigo)
                {
                    tipoartbase = TiposArticuloArticuloBase.TipoArticuloArticuloBase.Servicio;
                }

                // todo esto es provicional, ANTES eran Productos y ahora serán Producto/Servicio
                articulobase artbase = new articulobase
                {
                    tipoproducto = (int)tipoartbase,
                    relacioninstanciatipo = (int)tbase,
                    codigo = art.codigo,
                    nombrebusqueda = StringHelper.Left(art.detalle, 60),
                };

                // importante, aqui es donde se relaciona
                artt.entidadderivada = artbase.relacioninstanciatipo;
                artt.articulobase = artbase;

                // The account group is loaded by `grupoctasID` so the navigation property is set
                // before the entity is added.
                artt.grupoctas = this.UoW.GrupoCtasRepo.GetById<string>(artt.grupoctasID);

                UoW.ArticuloRepo.Add(artt); // no se necesita mas porque todo esta rastreando ahora en articulobase
            }
            else
            {
                throw new ApplicationException("No se puede crear un nuevo artículo con el codigo: " + artt.codigo + ", porque ya existe en la base de datos");
            }

            return artt;

        }

        public async Task<articulo> UpdateProduct(articulo art, bool validarSiArticuloExiste = true)
        {
            if (!TiposArticulo.Coleccion.Select(t => t.Codigo).Contains(art.tipo))
                throw new InvalidOperationException("El campo tipo no contiene un dato válido");

            articulo articulo = art;

            // With `validarSiArticuloExiste` false, the passed instance is returned unchanged
            // after the type check. With it true, `SingleOrDefaultAsync` throws if more than one
            // row has the code.
            if (validarSiArticuloExiste)
                articulo = await UoW.ArticuloRepo.GetQuery().SingleOrDefaultAsync(t => t.codigo == art.codigo);

            if (articulo == null)
            {
                throw new ApplicationException("No existe el artículo con el codigo: " + art.codigo);
            }

            return articulo;
        }

        /// <summary>
        /// Returns a base record with no fields set.
        /// </summary>
        public articulobase CreateBaseProduct()
        {
            articulobase artbase = new articulobase();

            return artbase;
        }

    }
}
