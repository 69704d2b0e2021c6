/*
 * Plain row for an articulobase record keyed by a long id, with codigo, an empresaID, two int
 * classifiers and three extra strings.
 */
namespace ERP.Entities.Results.Article
{
    public class Articulobase_Result
    {
        public long id { get; set; }

        public int empresaID { get; set; }

        /// <summary>
        /// Nullable: rows without this reference hold null.
        /// </summary>
        public long? articulobasepadreID { get; set; }

        public string codigo { get; set; }

        public int relacioninstanciatipo { get; set; }

        public int tipoproducto { get; set; }

        //No de bd
        public string nombrebusqueda { get; set; }
        //No de bd
        public string nomarticulomaestro { get; set; }
        //No de bd
        public string nomarticulomaestroPadre { get; set; }

    }
}
