/*
 * Holds one record whose rutavenid may be null; clienteid and nombrecompleto start null via null!.
 */
namespace ERP.Entities.Results;

public class ClientesSinRuta_Result
{
    public int? rutavenid { get; set; }

    public string clienteid { get; set; } = null!;

    public string nombrecompleto { get; set; } = null!;

    public string vendedorid { get; set; }

    public int empresaID { get; set; }
}
