/*
 * Pairs a codigo with an informe, both as plain strings.
 */
namespace ERP.Entities.Reporting
{
    public class InfPersonalizados
    {
        public string codigo { get; set; }
        public string informe { get; set; }

    }
}
