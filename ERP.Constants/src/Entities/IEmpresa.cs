/*
 * Declares the shape of a company record as get/set properties, with no behaviour of its own. Its
 * tax settings pair string keys with objects: reteftedescontID with reteftedescon and
 * reteivadescontID with reteivadescon, both itarete, reteicadescontID with reteicadescon of type
 * itarica, and tarete_ivaID with tareteiva. Nothing in the interface ties a key to its object, so
 * an implementation decides how they stay in step.
 */
using System;

namespace ERP.Constants.Entities
{
    /// <summary>
    /// Every member carries an explicit public modifier, which interface members have anyway.
    /// </summary>
    public interface iempresa
    {
        public bool agenret { get; set; }
        public string autocreeID { get; set; }
        public bool autorete { get; set; }
        public string ccreplegal { get; set; }
        public string ciudadID { get; set; }
        public string ctadtofinancliID { get; set; }
        public string digver { get; set; }
        public string direccion { get; set; }
        public decimal FactorRedondPrecio { get; set; }
        public decimal FactorRedondVrTotalFacturacion { get; set; }
        public bool favmprecos { get; set; }
        public bool favmprecos2 { get; set; }
        public bool favnega { get; set; }
        public bool favnegab { get; set; }
        /// <summary>
        /// Nullable, so a company may have no fecha; read it with a null check.
        /// </summary>
        public DateTime? fecha { get; set; }
        public string FormatoTiquetePOS { get; set; }
        public bool grancontr { get; set; }
        public int id { get; set; }
        public bool ImpVrDtoTotalPOS { get; set; }
        public bool listpreciopos { get; set; }
        public bool modificarPrecioSugeridoFV { get; set; }
        public bool modificarVrtotalFV { get; set; }
        public bool modpiva { get; set; }
        public bool modpivav { get; set; }
        public string nit { get; set; }
        public string nombre { get; set; }
        public string nombrec { get; set; }
        public int NumDecimalesCant { get; set; }
        public bool perjuridica { get; set; }
        public int plazomaxcobrocgn { get; set; }
        public bool recaudarfactuconmasmora { get; set; }
        public bool RedondearIva { get; set; }
        public string regimen { get; set; }
        public string replegal { get; set; }
        public itarete reteftedescon { get; set; }
        public string reteftedescontID { get; set; }
        public bool reteica { get; set; }
        public itarica reteicadescon { get; set; }
        public string reteicadescontID { get; set; }
        public itarete reteivadescon { get; set; }
        public string reteivadescontID { get; set; }
        public string tarete_ivaID { get; set; }
        public itarete tareteiva { get; set; }
        /// <summary>
        /// taricaID stands alone with no itarica property beside it; only reteicadescon carries an
        /// itarica.
        /// </summary>
        public string taricaID { get; set; }
        public string telefono1 { get; set; }
        public string telefono2 { get; set; }
        public string telmovil { get; set; }
        public int tipocalcdtofin { get; set; }
        public string tipoempresa { get; set; }
        public bool UtilizaPreciosPOS { get; set; }
        public bool VerColumnDtoFP { get; set; }
    }
}
