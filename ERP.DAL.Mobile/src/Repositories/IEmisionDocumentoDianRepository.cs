/*
 * Adds to IRepository<emisiondocumentodian> a query for the rows whose status is any of the given
 * int codes.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Entities.Mobile;
using System.Collections.Generic;

namespace ERP.DAL.Mobile.Repositories
{
    public interface IEmisionDocumentoDianRepository : IRepository<emisiondocumentodian>
    {
        List<emisiondocumentodian> GetDocumentsByStatus(int[] estados);
    }
}
