/*
 * Carries article data: codes, detalle, grouping IDs with their names, tax rate and account group,
 * and optional base and parent IDs. It holds both grupoID and a GrupoResult, and both tarivaID and
 * a TarivaResult, and nothing here keeps either pair in step.
 */
using Fennetix.Common.Core;
using ERP.Entities.Results.Taxes;

namespace ERP.Entities.Results.Article
{
    public class ArticuloResult : BindableBase
    {
        public string tipo { get; set; }
        public string codigo { get; set; }
        public string detalle { get; set; }
        public string nombrepres { get; set; }
        public bool inactivo { get; set; }
        public string codigo2 { get; set; }
        public string codigo3 { get; set; }
        public string refprovee { get; set; }
        public string grupoID { get; set; }
        public GrupoResult GrupoResult { get; set; }
        public string nomgrupo { get; set; }
        public string lineaID { get; set; }
        public string nomlinea { get; set; }
        public string marcaID { get; set; }
        public string nommarca { get; set; }
        public string ccostoID { get; set; }
        public string tarivaID { get; set; }
        public TarivaResult TarivaResult { get; set; }
        public string nomtariva { get; set; }
        public decimal piva { get; set; }
        public string grupoctasID { get; set; }
        public string nomgrupoctas { get; set; }
        public decimal impoconsumo { get; set; }
        public long? articulobaseID { get; set; }
        public long? articulobasepadreID { get; set; }
        public int entidadderivada { get; set; }
        /// <summary>
        /// Joins codigo and detalle with two spaces, a dash and two spaces; for example, codigo A1
        /// and detalle Tornillo give "A1  -  Tornillo", and a null part adds nothing.
        /// </summary>
        public override string ToString()
        {
            return codigo + "  -  " + detalle;
        }



    }
}
