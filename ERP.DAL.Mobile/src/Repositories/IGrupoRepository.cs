/*
 * Declares grupo hierarchy helpers over IRepository<grupo> that return id lists or grupo lists for
 * a single grupo or a list of them.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Entities.Mobile;
using System.Collections.Generic;

namespace ERP.DAL.Mobile.Repositories
{
    public interface IGrupoRepository : IRepository<grupo>
    {
        List<string> GetJerarqIds(grupo grupo);
        List<string> SetJerarqIds(List<grupo> grupos);
        List<grupo> GetJerarqGrupos(grupo grupo, List<grupo> gruposTodo = null);
        List<string> GetHijosIds(grupo grupo);
    }
}
