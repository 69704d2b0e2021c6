using Fennetix.Common.Core;
using ERP.Entities.Results.Article;
using ERP.Entities.Results.Inventory;
using ERP.Entities.Results.SQL;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Entities.Results.Sales.Promotions
{
    /// <summary>
    /// Flat copy of ArtsPromoResult that carries display names for listing. It holds no loaded
    /// related objects and has no Validar.
    /// </summary>
    public class ArtsPromoSimpleResult
    {
        public int id { get; set; }

        public int promocionID { get; set; }

        public string articuloID { get; set; }
        public string nomarticulo { get; set; }

        public string grupoID { get; set; }
        public string nomgrupo { get; set; }

        public string lineaID { get; set; }
        public string nomlinea { get; set; }

        public string proveedorID { get; set; }

        public string marcaID { get; set; }
        public string nommarca { get; set; }

        public string bodegaID { get; set; }
        public string nombodega { get; set; }

        public bool excluir { get; set; }

        public decimal cantidad { get; set; }

        public string listprecioID { get; set; }
        public string nomlistprecio { get; set; }

        public int empresaID { get; set; }

        public long articulobasevarianteID { get; set; }

        public string nomarticulobase { get; set; }

        /// <summary>
        /// Text shown by ToString when no id is set, optionally prefixed with "Excluir: ".
        /// </summary>
        public const string strTodos = "Todos";
        string strRepresentativa;
        bool debeRecontruirstr;

        public bool debeReconstruirTodosArts = true;
        public bool _TodosLosArts = true;
        /// <summary>
        /// Same cached check as ArtsPromoResult except that it has no presentation filter. The
        /// cache is reset only through debeReconstruirTodosArts.
        /// </summary>
        public bool TodosLosArts()
        {
            if (debeReconstruirTodosArts)
            {
                debeReconstruirTodosArts = false;
                _TodosLosArts = true;
                // Any one of the seven ids being non-empty is enough to make the result false; the
                // name fields play no part.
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
            }
            return _TodosLosArts;
        }

        /// <summary>
        /// Null and empty strings are treated alike, so an id of "" counts as not set.
        /// </summary>
        bool EsNull(string str)
        {
            return string.IsNullOrEmpty(str);
        }

        public override string ToString()
        {
            if (!this.EsNull(strRepresentativa) && !debeRecontruirstr)
                return strRepresentativa;

            debeRecontruirstr = false;

            var cads = new List<string>();

            if (!EsNull(lineaID))
            {
                cads.Add($"Linea: '{nomlinea}'");
            }

            if (!EsNull(grupoID))
            {
                cads.Add($"Grupo: '{nomgrupo}'");
            }

            if (!EsNull(marcaID))
            {
                cads.Add($"Marca: '{nommarca}'");
            }

            if (!EsNull(articuloID))
            {
                // An article scope adds two parts, the article name and its variant name.
                cads.Add($"Articulo: '{nomarticulo}'");
                cads.Add($"Variante: '{nomarticulobase}'");
            }

            if (!EsNull(proveedorID))
            {
                // Shows the id because this class carries no supplier name.
                cads.Add($"Proveedor: '{proveedorID}'");
            }

            if (!EsNull(bodegaID))
            {
                cads.Add($"Bodega: '{nombodega}'");
            }

            if (!EsNull(listprecioID))
            {
                cads.Add($"Lista de precios: '{nomlistprecio}'");
            }

            if (cads.Any())
            {
                // Parts keep the order of the checks above and are joined with a comma and two
                // spaces, for example Linea: 'A',  Marca: 'B'; a null name prints as empty quotes.
                strRepresentativa = string.Join(",  ", cads);
            }
            else
            {
                strRepresentativa = strTodos;
            }

            if (excluir)
            {
                strRepresentativa = $"Excluir: " + strRepresentativa;
            }
            return strRepresentativa;
        }
    }
}
