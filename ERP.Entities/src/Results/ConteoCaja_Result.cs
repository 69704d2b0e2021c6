/*
 * Holds one record pairing an optional orden with item and valor, both strings.
 */
namespace ERP.Entities.Results;

public class ConteoCaja_Result
{
    public int? orden { get; set; }

    public string item { get; set; }

    public string valor { get; set; }
}
