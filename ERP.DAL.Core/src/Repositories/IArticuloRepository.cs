/*
 * Articulo repository contract that adds two calls, each taking an articulo and returning one.
 */
using ERP.Entities;

namespace ERP.DAL.Repositories
{
    public interface IArticuloRepository : IRepository<articulo>
    {
        articulo GetNewArticle(articulo art);
        articulo GetNewService(articulo serv);
    }
}
