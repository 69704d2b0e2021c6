/*
 * Documento repository contract that adds loading a single document by id, with boolean flags
 * choosing which related data comes with it.
 */
using ERP.Entities;

namespace ERP.DAL.Repositories
{
    public interface IDocumentoRepository : IRepository<documento>
    {
        /// <summary>
        /// Every include flag defaults to false, so a call with only an id loads just the
        /// documento. reloadData is the only flag that defaults to true.
        /// </summary>
        documento GetWithDetails(int id, bool includeItarts = false, bool includeArts = false, bool includeItfpagos = false, bool includeFpagos = false, bool includeCheques = false,
            bool includeItcontabs = false, bool includeItContabsAuto = false, bool includeItinvents = false, bool includeFlujodocs = false, bool includeItemsCambio = false, bool reloadData = true,
            bool includeArtsWithoutPreciosAndPresentaciones = false, bool includeItEstadofes = false, bool includeItartimptos = false);

        /// <summary>
        /// Takes the same flags with the same defaults as GetWithDetails, for awaiting from async
        /// code.
        /// </summary>
        Task<documento> GetWithDetailsAsync(int id, bool includeItarts = false, bool includeArts = false, bool includeItfpagos = false, bool includeFpagos = false, bool includeCheques = false,
            bool includeItcontabs = false, bool includeItContabsAuto = false, bool includeItinvents = false, bool includeFlujodocs = false, bool includeItemsCambio = false, bool reloadData = true,
            bool includeArtsWithoutPreciosAndPresentaciones = false, bool includeItEstadofes = false, bool includeItartimptos = false);
    }
}
