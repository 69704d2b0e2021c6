/*
 * Tercero repository contract that adds an async call returning a list of geoclienteDTO.
 */
using ERP.Entities;
using ERP.Entities.DTO;

namespace ERP.DAL.Repositories
{
    public interface ITerceroRepository : IRepository<tercero>
    {
        Task<List<geoclienteDTO>> GetClientesWithGeolocationAsync();
    }
}
