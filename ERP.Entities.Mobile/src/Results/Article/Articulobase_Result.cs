/*
 * Carries one base article record: its ID, company, optional parent base article, code, two type
 * values, search name, and the master names of the article and its parent.
 */
namespace ERP.Entities.Mobile.Results.Article
{
    public class Articulobase_Result
    {
        public long id { get; set; }
        public int empresaID { get; set; }
        public long? articulobasepadreID { get; set; }
        public string codigo { get; set; }
        public int relacioninstanciatipo { get; set; }
        public int tipoproducto { get; set; }
        public string nombrebusqueda { get; set; }
        public string nomarticulomaestro { get; set; }
        public string nomarticulomaestroPadre { get; set; }
    }
}
