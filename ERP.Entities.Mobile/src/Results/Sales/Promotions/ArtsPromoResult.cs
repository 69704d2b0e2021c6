using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Entities.Mobile.Results.Sales.Promotions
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
        public Entities.Mobile.Results.Sales.Prices.ListprecioResult ListprecioResult { get; set; }


        public int empresaID { get; set; }
        public long articulobasevarianteID { get; set; }
        public bool soloPresBase { get; set; }

        public int? presentacionID { get; set; }
        public List<string> nombrepres { get; set; }

        public bool debeReconstruirTodosArts = true;
        public bool _TodosLosArts = true;
        /// <summary>
        /// Returns true only when lineaID, grupoID, marcaID, articuloID, proveedorID, bodegaID and
        /// listprecioID are all null or empty and presentacionID is null. For example, a line with
        /// only marcaID set returns false. The value is computed on the first call and reused
        /// afterwards.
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
                {
                    _TodosLosArts = false;
                }
            }
            return _TodosLosArts;
        }

        public const string strTodos = "Todos";
        string strRepresentativa;
        bool debeRecontruirstr;
        bool EsNull(string str)
        {
            return string.IsNullOrEmpty(str);
        }


        /// <summary>
        /// Returns false at the first set filter that the article or item line fails, and true once
        /// every set filter passes.
        /// </summary>
        public bool Validar(articulo art, itart it, bool debeValidarCantidadEnItemVenta = false)
        {
            // An article filter matches only the same article code on the same base variant.
            if (!EsNull(this.articuloID) && art.codigo != this.articuloID)
            {
                return false;
            }
            if (!EsNull(this.articuloID) && this.articulobasevarianteID != it.articulobasevarianteID)
            {
                return false;
            }

            // A group matches directly or through one of the filter group's children. If the
            // article's group differs, GrupoResult must be non-null or the call throws.
            if (!EsNull(this.grupoID) && art.grupoID != this.grupoID && !GrupoResult.GetHijosIds().Contains(art.grupoID))
            {
                return false;
            }
            if (!EsNull(this.lineaID) && art.lineaID != this.lineaID)
            {
                return false;
            }
            if (!EsNull(this.marcaID) && art.marcaID != this.marcaID)
            {
                return false;
            }
            if (!EsNull(this.bodegaID) && this.bodegaID != it.bodegaID)
            {
                return false;
            }

            if (!EsNull(this.listprecioID) && this.listprecioID != it.listprecioID)
            {
                return false;
            }

            // With soloPresBase set, only lines whose presentation factor is exactly 1 pass.
            if (this.soloPresBase && it.factorpres != 1)
            {
                return false;
            }
            // Quantity is checked only on request. With cantidad 3, an item line of 2 fails and a
            // line of 3 passes.
            if (debeValidarCantidadEnItemVenta)
            {
                if (it.cantidad < this.cantidad)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
