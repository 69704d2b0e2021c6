using ERP.DAL.Core;
using ERP.Entities;
using ERP.Integration.Dtos;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Repositories
{
    public class CiudadRepositoryEF : RepositoryEF<ciudad>
    {
        public CiudadRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// The city with the code, as integrations see it; null when there is none.
        /// </summary>
        public Task<City> GetIntegrationCity(string codigo) => ToCity(Set.Where(c => c.codigo == codigo)).FirstOrDefaultAsync();

        /// <summary>
        /// Every city, as integrations see it, by code.
        /// </summary>
        public Task<List<City>> GetIntegrationCities() => ToCity(Set.OrderBy(c => c.codigo)).ToListAsync();

        private static IQueryable<City> ToCity(IQueryable<ciudad> ciudades) =>
            ciudades.Select(c => new City { Codigo = c.codigo, Nombre = c.nombre, DptoID = c.dptoID });
    }
}
