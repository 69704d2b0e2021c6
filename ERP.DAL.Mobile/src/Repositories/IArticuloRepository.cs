/*
 * Declares the data contract for articulo rows on top of IRepository<articulo>. It adds
 * asynchronous searches that return FindArticulo_Result lists, synchronous GetSalesPrice and
 * GetSaldo lookups that return decimals, variant and barcode lookups, and one asynchronous write,
 * UpdateCantidadSaldoArt.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.Results;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.DAL.Mobile.Repositories
{
    public interface IArticuloRepository : IRepository<articulo>
    {
        /// <summary>
        /// Only searchText is required; every flag defaults to false except
        /// lanzadoDesdePedidoOFactura, which defaults to true, and every id or list filter defaults
        /// to null.
        /// </summary>
        Task<List<FindArticulo_Result>> FindArticuloAsync(string searchText, bool? inactivo = false, bool buscaCodigoExacto = false, string bodegaID = null, string grupoID = null, string marcaID = null, bool soloArtsConSaldo = false, string listprecioID = null, bool lanzadoDesdePedidoOFactura = true, bool lanzadoDesdeUnDocumento = false, string orderByFields = null, string articuloRelacionadoID = null, bool SoloArticulosSinListPrecio = false, List<int> TagsId = null, bool buscarPorCodigoBarras = false);
        Task<List<FindArticulo_Result>> FindArticuloForServiceOrderAsync(string searchText, long? inventalmacenID = null, bool soloArtsConInventDisponible = false);
        /// <summary>
        /// The two overloads differ only in how presentacion is passed, as an arbitrary object or
        /// as a nullable int id; cantidad defaults to 0 in both.
        /// </summary>
        decimal GetSalesPrice(string articuloID, bool listaPos, string listaPrecioID, object presentacion, string vendedorID, decimal cantidad = 0, string articulomaestroID = null);
        decimal GetSalesPrice(string articuloID, bool listaPos, string listaPrecioID, int? presentacionID, string vendedorID, decimal cantidad = 0, string articulomaestroID = null);
        decimal GetCantEmbalaje(articulo art, decimal cantidad);
        /// <summary>
        /// GetSaldoLocal and GetSaldoBodegaPrincipal each take either an articulo instance or its
        /// id string, plus a bodega id.
        /// </summary>
        decimal GetSaldoLocal(articulo art, string bodegaID);
        decimal GetSaldoLocal(string articuloID, string bodegaID);
        List<SaldosArt_Result> GetSaldosArt(string articuloID = null, string bodegaID = null);
        decimal GetSaldoBodegaPrincipal(articulo art, string bodegaID);
        decimal GetSaldoBodegaPrincipal(string artID, string bodegaID);
        Task<bool> UpdateCantidadSaldoArt(decimal newBalance, string artID, string bodegaID);
        List<ERP.Entities.Mobile.Results.VariantsArticle_Result> GetVariantsArticle(string articuloID);
        Task<List<ERP.Entities.Mobile.Results.FindArticuloByCodbar_Result>> GetIdArtByCodbarAsync(string codbar);
    }

}
