/*
 * Grupo repository that adds nothing to RepositoryEF except being typed as IGrupoRepository.
 */
using ERP.DAL.Core;
using ERP.Entities;

namespace ERP.DAL.Repositories
{
    public class GrupoRepositoryEF : RepositoryEF<grupo>, IGrupoRepository
    {
        public GrupoRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }
    }
}
