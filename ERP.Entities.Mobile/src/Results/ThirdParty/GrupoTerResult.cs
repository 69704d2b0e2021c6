/*
 * Holds one codigo and nombre pair as plain strings.
 */
namespace ERP.Entities.Mobile.Results.ThirdParty
{
    public class GrupoTerResult
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
    }
}
