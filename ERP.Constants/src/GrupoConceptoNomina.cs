/*
 * Declares an empty sealed class that has only a public parameterless constructor.
 */
namespace ERP.Constants
{
    public sealed class GrupoConceptoNomina
    {
        public GrupoConceptoNomina() {; }
    }
} 
