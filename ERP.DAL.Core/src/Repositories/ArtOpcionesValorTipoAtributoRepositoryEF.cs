/*
 * Reads the option values of an article attribute type. The filter on tipoatributoID and the sort
 * by orden run in the database, with each value and its text loaded. AsEnumerable then moves the
 * wrapping into ArtOpcionesValorTipoAtributoResult into memory.
 */
using ERP.DAL.Core;
using ERP.Entities;
using ERP.Entities.Results.Article;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Repositories
{
    public class ArtOpcionesValorTipoAtributoRepositoryEF : RepositoryEF<artopcionesvalortipoatributo>
    {
        public ArtOpcionesValorTipoAtributoRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// The values an attribute type offers, with their text, in their order.
        /// </summary>
        public List<ArtOpcionesValorTipoAtributoResult> GetArtOpcionesValorTextoTipoatributoResults1(int tipoatributoID) =>
            Set.Include(o => o.artvalor).ThenInclude(v => v.artvalortexto)
                .Where(o => o.tipoatributoID == tipoatributoID)
                .OrderBy(o => o.orden)
                .AsEnumerable()
                .Select(o => new ArtOpcionesValorTipoAtributoResult(o))
                .ToList();
    }
}
