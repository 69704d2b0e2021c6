/*
 * Declares tercero queries over IRepository<tercero>. It provides a vendedor price factor, a
 * cartera total and cartera detail for a client with document exclusions, a text search returning
 * terceroDTO objects, and a combined CarteraInfoResult.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.DTO;
using ERP.Entities.Mobile.Results.AccountsReceivable;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.DAL.Mobile.Repositories
{
    public interface ITerceroRepository : IRepository<tercero>
    {
        decimal GetFactorPrecioPorcenVendedorParaVenta(string vendedorID);
        decimal GetTotalCartera(string clienteid, string TipExcluye, string NumExcluye, int areadatosID, string clasedoc);
        /// <summary>
        /// Takes the same parameters as GetTotalCartera, plus onlyCreditNotes, which defaults to
        /// false.
        /// </summary>
        List<SaldosCXCPTer_Result> GetCarteraCliente(string clienteid, string TipExcluye, string NumExcluye, int areadatosID, string clasedoc, bool onlyCreditNotes = false);
        Task<List<terceroDTO>> SimpleSearchAsync(string searchText);
        /// <summary>
        /// Unlike the two methods above, the exclusion, area and clasedoc filters are optional
        /// here, and moraMayorA adds a nullable int.
        /// </summary>
        CarteraInfoResult GetCarteraInfo(string terceroID, decimal CreditFactActual, decimal ValorCreditoGuardado, string TipExcluye = null, string NumExcluye = null, int? areadatosID = null, string clasedoc = null, int? moraMayorA = null);
    }
}
