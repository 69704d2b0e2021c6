using ERP.DAL.Core;
using ERP.Entities;

namespace ERP.DAL.Repositories
{
    public class PresentacionRepositoryEF : RepositoryEF<presentacion>
    {
        public PresentacionRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// Units per packaging; no packaging means the base unit, factor 1.
        /// </summary>
        public static int ObtenerFactorPresentacion(presentacion presenta) => presenta?.factor ?? 1;

        /// <summary>
        /// Name of the packaging a line is sold in: the packaging's own name, else the article's
        /// base unit name, else "(UNIDAD)".
        /// </summary>
        public static string ObtenerPresentacionItem(articulo art, presentacion presenta)
        {
            if (presenta != null)
                return presenta.nombrepres;
            return string.IsNullOrEmpty(art?.nombrepres) ? presentacion.ConsUnidad : art.nombrepres;
        }
    }
}
