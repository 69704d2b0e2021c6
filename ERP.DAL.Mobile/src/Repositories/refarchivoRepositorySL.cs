using ERP.DAL.Mobile.Repositories;
using Fennetix.Common.Core.Linq;
using ERP.Entities.Mobile;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.DAL.Mobile.Repositories
{
    /// <summary>
    /// Reads attached file records from the local database, filtered by the document they belong to
    /// or by status.
    /// </summary>
    public class refarchivoRepositorySL: RepositorySL<refarchivo>, IRefarchivoRepository
    {
        public refarchivoRepositorySL(UnitOfWorkSL uow)
            : base(uow)
        {
        }

        /// <summary>
        /// Obtiene los archivos asociados a un documento
        /// </summary>
        /// <param name="tipoDocumento"></param>
        /// <param name="numeroDocumento"></param>
        /// <param name="estado"></param>
        /// <returns></returns>
        public List<refarchivo> GetDocumentFiles(string tipoDocumento, string numeroDocumento, int estado)
        {
            // Matches type, number and status exactly; a document with no files in that status
            // yields an empty list, never null.
            return GetQuery(t => t.reladoctipo == tipoDocumento && t.reladocnumero == numeroDocumento && t.estado == estado).ToList();
        }

        /// <summary>
        /// Obtiene los archivos por medio de un arreglo de estados
        /// </summary>
        /// <param name="estados"></param>
        /// <returns></returns>
        public List<refarchivo> GetFilesByStatues(int[] estados)
        {
            // An empty status array matches nothing and returns an empty list; duplicate statuses
            // add no duplicate rows.
            return GetQuery(t => estados.Contains(t.estado)).ToList();
        }
    }
}
