/*
 * Works on a database file of its own instead of the shared fixture. It inserts a service order
 * header, one line and two attachments directly, then reads the order back with GetWithDetails.
 * The line should carry only the attachment whose reftabla is 287. The attachment with 99 points
 * at the same line id and must be left out. Dispose closes both connections and deletes the file.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;

namespace ERP.Sales.Mobile.Tests;

/// <summary>A service order read back from the device's own database with its lines and their attachments.</summary>
public sealed class ServiceOrderAttachmentTests : IDisposable
{
    /// <summary>
    /// A GUID in the file name gives each test instance a new database.
    /// </summary>
    private readonly string path = Path.Combine(Path.GetTempPath(), "serviceorders-" + Guid.NewGuid().ToString("N") + ".db");
    private readonly UnitOfWorkSL uow;

    public ServiceOrderAttachmentTests() => uow = new UnitOfWorkSL(path, false, true);

    [Fact]
    public void A_line_gets_only_the_attachments_of_service_order_lines()
    {
        var db = uow.DB.Connection;
        var header = new gspedidoservicio { numero = "1", clienteID = "C1", observacion = "Revisión" };
        db.Insert(header);
        // The line refers to header.id, read after the header is inserted.
        var line = new gsitpedidoservicio { pedidoservicioID = header.id, orden = 1, trabajadorID = "T1", estadolocal = "N" };
        db.Insert(line);
        db.Insert(new docuref { reftabla = 287, refid = line.id, nombre = "foto.jpg" });
        db.Insert(new docuref { reftabla = 99, refid = line.id, nombre = "otra.pdf" });

        var order = uow.gspedidoservicioRep.GetWithDetails(header.id, false);

        Assert.Equal("foto.jpg", Assert.Single(Assert.Single(order.gsitpedidoservicios).docusref).nombre);
    }

    public void Dispose()
    {
        uow.DB.Connection.Close();
        uow.DB.AsyncConnection.CloseAsync().Wait();
        // Both connections are closed before the delete; an IOException is ignored and leaves the
        // file behind.
        try { File.Delete(path); } catch (IOException) { }
    }
}
