using System.Linq;
using ERP.DAL.Repositories;

namespace ERP.Core
{
    /// <summary>
    /// The article rows the spreadsheet export writes, one per article ordered by code, in the
    /// columns the import reads back; supplier cost and price columns stay empty.
    /// </summary>
    public static class ArticuloRepositoryExtensions
    {
        public static IQueryable<ArticuloExcel> GetListOfArticles(this ArticuloRepositoryEF repository)
        {
            return repository.GetQuery().OrderBy(a => a.codigo).Select(a => new ArticuloExcel
            {
                codigo = a.codigo,
                detalle = a.detalle,
                presentacion = a.nombrepres,
                anexo2 = a.anexo2,
                refProveedor = a.refprovee,
                grupoCtasID = a.grupoctasID,
                lineaID = a.lineaID,
                marcaID = a.marcaID,
                grupoID = a.grupoID,
                tarivaID = a.tarivaID,
                ultimoCosto = a.ultcosto,
                peso = a.peso,
                profundidad = a.profundidad,
                alto = a.alto,
                ancho = a.ancho,
                esBonoValor = a.esbonovalor,
                altoCosto = a.altocosto
            });
        }
    }
}
