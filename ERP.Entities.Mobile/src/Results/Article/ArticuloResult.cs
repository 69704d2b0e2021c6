/*
 * Carries an article as read for display. Related records are kept as id and name strings, and the
 * group and tax rate can also be attached as full GrupoResult and TarivaResult objects. Nothing
 * here keeps the ids, names and attached objects in step, so whoever fills one must fill the
 * matching others.
 */
using ERP.Entities.Mobile.Results.AccountsReceivable;
using ERP.Entities.Mobile.Results.Taxes;
using Fennetix.Common.Core;

namespace ERP.Entities.Mobile.Results.Article
{
    /// <summary>
    /// Derives from BindableBase, yet every property here is an auto-property, so setting one calls
    /// no base method.
    /// </summary>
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

        // campos que se obtienen de relaciones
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
        /// <summary>
        /// Both base-article ids are long? and stay null when unset, while entidadderivada is a
        /// plain int that defaults to 0.
        /// </summary>
        public long? articulobaseID { get; set; }
        public long? articulobasepadreID { get; set; }
        public int entidadderivada { get; set; }




        /// <summary>
        /// Returns codigo, two spaces, a hyphen, two spaces, then detalle, e.g. "A01  -  Tornillo".
        /// </summary>
        public override string ToString()
        {
            return codigo + "  -  " + detalle;
        }
    }
}
