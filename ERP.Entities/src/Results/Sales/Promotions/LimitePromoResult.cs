/*
 * Per-seller quantity limit of a promotion, plus the quantity already consumed, which
 * PromocionResult.VerificarLimites reads and advances.
 */
using System;

namespace ERP.Entities.Results.Sales.Promotions
{
    public class LimitePromoResult
    {
        
        public int id { get; set; }
        public limitepromo limitepromo { get; set; }
        public bool activo { get; set; }
        public string vendedorID { get; set; }
        public string nomvendedor { get; set; }
        public string articuloID { get; set; }
        public long articulobasevarianteID { get; set; }
        public string nomarticulo { get; set; }
        public string nomarticulobasevariante { get; set; }
        private decimal _cantidadlimite;

        /// <summary>
        /// When a limitepromo is attached, the limit lives in its cantidad and the setter writes
        /// there only if the value differs. Otherwise the private field holds it. A value stored
        /// before limitepromo is attached stays in the field but is no longer returned.
        /// </summary>
        public decimal cantidadlimite
        {
            get { return limitepromo != null ? limitepromo.cantidad : _cantidadlimite; }
            set
            {
                if (limitepromo == null)
                {
                    _cantidadlimite = value;
                }
                else if (limitepromo.cantidad != value)
                {
                    limitepromo.cantidad = value;
                }
            }
        }
        public decimal cantidadconsumida { get; set; }
        public DateTime fechahora { get; set; }
        public int? promocionID { get; set; }
    }
}
