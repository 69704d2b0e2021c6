using Fennetix.Common.Core;

namespace ERP.Entities.Results.Sales.Prices
{
    /// <summary>
    /// Rule of a pricing model: which articles it applies to and the factors to use.
    /// </summary>
    public class ArtsModeloPreResult : BindableBase
    {
        private bool debeReconstruirTodosArts = true;
        private bool _TodosLosArts = true;
        public int id { get; set; }
        public int modelopreID { get; set; }
        public decimal factor { get; set; }
        public decimal factor2 { get; set; }
        public string caracteristicas { get; set; }
        public string articuloID { get; set; }
        public string nomarticulo { get; set; }
        public string grupoID { get; set; }
        public string nomgrupo { get; set; }
        public string lineaID { get; set; }
        public string nomlinea { get; set; }
        public string marcaID { get; set; }
        public string nommarca { get; set; }
        public string listprecioID { get; set; }
        public string nomlistprecio { get; set; }
        public bool excluir { get; set; }
        public int? areadatosID { get; set; }
        public bool tomarputilidadprecio { get; set; }

        /// <summary>
        /// True when no line, group, brand or article filter is set, meaning the rule covers every
        /// article. The list price ID does not count. The IDs are evaluated on every call.
        /// </summary>
        public bool TodosLosArts()
        {
            if (debeReconstruirTodosArts)
            {
                // Auto-properties raise no change event, so the flag stays set and the IDs are
                // evaluated on every call.
                _TodosLosArts = true;

                if (!string.IsNullOrEmpty(lineaID))
                {
                    _TodosLosArts = false;
                }

                if (!string.IsNullOrEmpty(grupoID))
                {
                    _TodosLosArts = false;
                }

                if (!string.IsNullOrEmpty(marcaID))
                {
                    _TodosLosArts = false;
                }

                if (!string.IsNullOrEmpty(articuloID))
                {
                    _TodosLosArts = false;
                }
            }

            return _TodosLosArts;
        }
    }
}
