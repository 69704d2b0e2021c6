using ERP.Entities.Mobile;
using System;
using System.Threading.Tasks;

namespace ERP.DAL.Mobile.Repositories
{
    public class ArticulobaseRepositorySL : RepositorySL<articulobase>, IArticulobaseRepository
    {
        public ArticulobaseRepositorySL(UnitOfWorkSL uow) : base(uow) { }

        public async Task<articulobase> GetWithRelationsByIdAsync(long id)
        {
            // Completes synchronously. The work below is not asynchronous.
            await Task.Delay(0); //Se pone esto para que no me reclame por no estar esperando. No es necesario porque no hay nada asincrono
            return GetWithRelationsById(id);
        }

        public articulobase GetWithRelationsById(long id)
        {

            // Throws if no row has the id, because the result is dereferenced next.
            var articulobase = GetById(id);

            // Only the direct parent is loaded. Further ancestors stay unloaded.
            if (articulobase.articulobasepadreID.HasValue)
                articulobase.articulobasepadre = GetById(articulobase.articulobasepadreID);

            return articulobase;
        }
    }
}
