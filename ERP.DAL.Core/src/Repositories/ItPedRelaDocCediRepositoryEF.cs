using ERP.DAL.Core;
using ERP.Entities;

namespace ERP.DAL.Repositories
{
    public class ItPedRelaDocCediRepositoryEF : RepositoryEF<itpedreladoccedi>
    {
        public ItPedRelaDocCediRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// The documents a sales-order line went through (purchase order, purchase, remissions),
        /// or null when the line has none yet. A record added in this unit of work is found too.
        /// </summary>
        public async Task<itpedreladoccedi> GetItPedRelaDocCediAsync(int itpedID) =>
            Set.Local.FirstOrDefault(r => r.itpedID == itpedID) ?? await GetAsync(r => r.itpedID == itpedID);

        /// <summary>
        /// As GetItPedRelaDocCediAsync; a line without a record gets a new one, added to the unit of
        /// work.
        /// </summary>
        public async Task<itpedreladoccedi> GetOrCreateItPedRelaDocCediAsync(int itpedID)
        {
            var rela = await GetItPedRelaDocCediAsync(itpedID);
            if (rela == null)
            {
                rela = new itpedreladoccedi { itpedID = itpedID };
                Add(rela);
            }
            return rela;
        }
    }
}
