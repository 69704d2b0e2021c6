/*
 * Declares the documento repository contract. It loads one documento by int id with a chosen set
 * of related collections, deletes one or all documentos together with their details, and lists
 * DocumentoInfo_Result rows.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Entities.Mobile;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.DAL.Mobile.Repositories
{
    public interface IDocumentoRepository : IRepository<documento>
    {
        /// <summary>
        /// Every include flag defaults to false and reloadData defaults to true, so a call with
        /// just an id requests no related data. The async overload takes the same flags in the same
        /// order, some under slightly different names, so positional arguments carry over
        /// unchanged.
        /// </summary>
        documento GetWithDetails(int id, bool includeItarts = false, bool includeArts = false, bool includeItfpago = false, bool includeFpagos = false, bool includeCheque = false, bool includeItcontab = false, bool includeItContabsAuto = false, bool includeItinvents = false, bool includeFlujodocs = false, bool includeItemsCambio = false, bool reloadData = true, bool includeArtsWithoutPreciosAndPresentaciones = false, bool includeItEstadofes = false, bool includeItartimptos = false);
        Task<documento> GetWithDetailsAsync(int id, bool includeItarts = false, bool includeArts = false, bool includeItfpagos = false, bool includeFpagos = false, bool includeCheques = false, bool includeItcontabs = false, bool includeItContabsAuto = false, bool includeItinvents = false, bool includeFlujodocs = false, bool includeItemsCambio = false, bool reloadData = true, bool includeArtsWithoutPreciosAndPresentaciones = false, bool includeItEstadofes = false, bool includeItartimpos = false);
        Task<int> DeleteWithDetailsAsync(int id);
        Task<int> DeleteAllWithDetailsAsync();
        /// <summary>
        /// Both filters are optional and default to null.
        /// </summary>
        List<DocumentoInfo_Result> GetListResult(int? documentoID = null, string estadolocal = null);
    }
}
