using ERP.Constants;
using ERP.DAL.Core;
using ERP.Entities;

namespace ERP.DAL.Repositories
{
    public class ArticuloRepositoryEF : RepositoryEF<articulo>, IArticuloRepository
    {
        public ArticuloRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// Prepares a new article: type Articulo unless one is set, and its base product record
        /// (code and the first 60 characters of the name as search name) when it has none.
        /// </summary>
        public articulo GetNewArticle(articulo art) => PrepareNew(art, TiposArticulo.Articulo.Codigo, TiposArticuloArticuloBase.TipoArticuloArticuloBase.Articulo);

        /// <summary>
        /// As GetNewArticle, for a service: type Servicio and a service base product record.
        /// </summary>
        public articulo GetNewService(articulo serv) => PrepareNew(serv, TiposArticulo.Servicio.Codigo, TiposArticuloArticuloBase.TipoArticuloArticuloBase.Servicio);

        private static articulo PrepareNew(articulo art, string tipo, TiposArticuloArticuloBase.TipoArticuloArticuloBase tipoBase)
        {
            art.tipo ??= tipo;
            if (art.articulobase == null && art.articulobaseID == null)
            {
                var nombre = art.detalle ?? string.Empty;
                art.articulobase = new articulobase
                {
                    tipoproducto = (int)tipoBase,
                    relacioninstanciatipo = (int)TablasERP.TablaERP.articulo,
                    codigo = art.codigo,
                    nombrebusqueda = nombre.Length > 60 ? nombre.Substring(0, 60) : nombre,
                };
            }
            return art;
        }
    }
}
