/*
 * Holds one record of two strings and a non-nullable empresaID.
 */
namespace ERP.Entities.Results;

public class CierrePOSUsuarios_Result
{
    public string logusucreo { get; set; }

    public string logpcname { get; set; }

    public int empresaID { get; set; }
}
