/*
 * Extends IRepository<refarchivo> with two list queries: rows for one document type, number and
 * status, and rows whose status is among several codes.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Entities.Mobile;
using System.Collections.Generic;

namespace ERP.DAL.Mobile.Repositories
{
    public interface IRefarchivoRepository : IRepository<refarchivo>
    {
        List<refarchivo> GetDocumentFiles(string tipoDocumento, string numeroDocumento, int estado);
        List<refarchivo> GetFilesByStatues(int[] estados);
    }
}
