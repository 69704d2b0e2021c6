/*
 * Checks that each catalog's Coleccion indexer returns the very same static instance for a stored
 * code, and for ClasesComprobante also for its enum value. Because of this, entries read back from
 * storage can be compared by reference.
 */
using ERP.Constants;

namespace ERP.Constants.Tests;

/// <summary>
/// Stored codes are resolved and listed through each catalog's collection.
/// </summary>
public class CatalogCollectionsTests
{
    [Fact]
    public void ServiceOrderIsFoundByCodeAndByEnumeration()
    {
        Assert.Same(ClasesComprobante.OrdenDeServicio, ClasesComprobante.Coleccion["OS"]);
        Assert.Same(ClasesComprobante.OrdenDeServicio, ClasesComprobante.Coleccion[ClaseComprobanteEnum.OrdenDeServicio]);
    }

    [Fact]
    public void StoredStateAndIdentityCodesAreFound()
    {
        Assert.Same(EstadosDocLocales.AdjuntosNoEnviados, EstadosDocLocales.Coleccion["AD"]);
        // EstadosFludoc is keyed by a whole word rather than a short code.
        Assert.Same(EstadosFludoc.Pendiente, EstadosFludoc.Coleccion["Pendiente"]);
        Assert.Same(TiposIdTercero.SalvoConductoPermanencia, TiposIdTercero.Coleccion["S"]);
        Assert.Same(ClaseNomiAplicaConcepto.General, ClaseNomiAplicaConcepto.Coleccion["G"]);
    }
}
