using Fennetix.Common.Core;
using ERP.Entities.Results.SQL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Entities.Results.Sales.Promotions
{
    public class ArtsPromoResult
    {
        public int id { get; set; }

        public int promocionID { get; set; }

        public PromocionResult PromocionResult { get; set; }

        public string articuloID { get; set; }

        public string grupoID { get; set; }

        public Article.GrupoResult GrupoResult { get; set; }

        public string lineaID { get; set; }

        public Article.LineaResult LineaResult { get; set; }

        public string proveedorID { get; set; }

        public string marcaID { get; set; }

        public Article.MarcaResult MarcaResult { get; set; }

        public string bodegaID { get; set; }

        public Inventory.BodegaResult BodegaResult { get; set; }

        public bool excluir { get; set; }

        public decimal cantidad { get; set; }

        public string listprecioID { get; set; }

        public Prices.ListprecioResult ListprecioResult { get; set; }

        public int empresaID { get; set; }

        public long articulobasevarianteID { get; set; }
        public bool soloPresBase { get; set; }

        public int? presentacionID { get; set; }

        public List<string> nombrepres { get; set; }
        public const string strTodos = "Todos";
        string strRepresentativa;
        bool debeRecontruirstr;

        public bool debeReconstruirTodosArts = true;
        public bool _TodosLosArts = true;
        /// <summary>
        /// Returns true only when no filter field is set. For example, with only bodegaID set to
        /// "B1" the result is false. soloPresBase and cantidad play no part here, although Validar
        /// checks them.
        /// </summary>
        public bool TodosLosArts()
        {
            if (debeReconstruirTodosArts)
            {
                debeReconstruirTodosArts = false;
                _TodosLosArts = true;
                if (!EsNull(lineaID))
                {
                    _TodosLosArts = false;
                }
                if (!EsNull(grupoID))
                {
                    _TodosLosArts = false;
                }
                if (!EsNull(marcaID))
                {
                    _TodosLosArts = false;
                }
                if (!EsNull(articuloID))
                {
                    _TodosLosArts = false;
                }
                if (!EsNull(proveedorID))
                {
                    _TodosLosArts = false;
                }
                if (!EsNull(bodegaID))
                {
                    _TodosLosArts = false;
                }
                if (!EsNull(listprecioID))
                {
                    _TodosLosArts = false;
                }

                if (presentacionID != null)
                    _TodosLosArts = false;
            }
            return _TodosLosArts;
        }

        /// <summary>
        /// Treats both null and empty strings as an unset filter.
        /// </summary>
        bool EsNull(string str)
        {
            return string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// Returns true only if the article and the sale item pass every filter that is set. The
        /// order of the checks only decides which one rejects first. The minimum quantity applies
        /// only when debeValidarCantidadEnItemVenta is true: with cantidad 3, an item with cantidad
        /// 2 is rejected and one with cantidad 3 is accepted.
        /// </summary>
        public bool Validar(articulo art, itart it, bool debeValidarCantidadEnItemVenta = false)
        {
            // Los cambios en esta clase se deben replicar en la clase ArtsPromoSimpleResult

            if (!EsNull(articuloID))
            {
                if (art.codigo != articuloID)
                    return false;
            }

            // An article filter also pins the variant, so the item's articulobasevarianteID must
            // equal this row's; a matching code alone is not enough.
            if (!EsNull(articuloID))
            {
                if (articulobasevarianteID != it.articulobasevarianteID)
                    return false;
            }

            if (!EsNull(grupoID))
            {
                // Accepts the named group or any id from GrupoResult.GetHijosIds. That call runs
                // only when the direct match fails, and it needs GrupoResult to be loaded whenever
                // grupoID is set.
                if (art.grupoID != grupoID && !GrupoResult.GetHijosIds().Contains(art.grupoID))
                    return false;
            }

            if (!EsNull(lineaID))
            {
                if (art.lineaID != lineaID)
                    return false;
            }

            if (!EsNull(marcaID))
            {
                if (art.marcaID != marcaID)
                    return false;
            }

            // A supplier filter accepts the articles that supplier provides, by their provart rows.
            if (!EsNull(proveedorID))
            {
                if (!art.provarts.Any(x => x.proveedorID == proveedorID))
                    return false;
            }

            if (!EsNull(bodegaID))
            {
                // The warehouse and price list filters compare against the sale item, not the
                // article.
                if (bodegaID != it.bodegaID)
                    return false;
            }

            if (!EsNull(listprecioID))
            {
                if (listprecioID != it.listprecioID)
                    return false;
            }

            // A presentation filter accepts the item sold in one of the presentations named in
            // nombrepres, which needs nombrepres to be loaded whenever presentacionID is set.
            if (presentacionID != null)
            {
                if (!nombrepres.Contains(it.presentacion))
                    return false;
            }

            // With soloPresBase set, only an item whose presentation factor is exactly 1 passes;
            // for example, factorpres 12 is rejected.
            if (soloPresBase)
            {
                if (it.factorpres != 1)
                    return false;
            }

            if (debeValidarCantidadEnItemVenta)
            {
                if (it.cantidad < this.cantidad)
                    return false;
            }

            return true;
        }
    }
}
