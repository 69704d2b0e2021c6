/*
 * Bundles two documento instances, one tipodoc, one tercero and two bodega instances into a single
 * composite row, with no logic of its own.
 */
namespace ERP.Entities.Results
{
    public class DocSoliciTrasladoInventResult
    {
        public documento d { get; set; }

        public documento drela { get; set; }

        public tipodoc td { get; set; }

        public tercero t { get; set; }

        public bodega bori { get; set; }

        public bodega bdest { get; set; }
    }
}
