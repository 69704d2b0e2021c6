using ERP.DAL.Mobile.Repositories;
using Fennetix.Common.Core.Linq;
using ERP.Entities.Mobile;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.DAL.Mobile.Repositories
{
    public class separacionmercanciaRepositorySL : RepositorySL<separacionmercancia>, ISeparacionMercanciaRepository
    {
        public separacionmercanciaRepositorySL(UnitOfWorkSL uow)
            : base(uow)
        {
        }

        /// <summary>
        /// Obtiene las separaciones de mercancias por medio de un arreglo de estados
        /// </summary>
        /// <param name="estados"></param>
        /// <returns></returns>
        public List<separacionmercancia> GetDocumentsByStatus(int[] estados)
        {
            // An empty status array returns an empty list.
            return GetQuery(t => estados.Contains(t.estado)).ToList();
        }
    }
}
