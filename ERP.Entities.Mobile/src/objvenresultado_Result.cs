/*
 * Holds one objective result row and exposes pcumplimiento as a whole number through
 * pcumplimientoInt.
 */
using System;

namespace ERP.Entities.Mobile
{
    public class objvenresultado_Result
    {
        public int id { get; set; }
        public string vendedorID { get; set; }
        public string tipomedida { get; set; }
        public decimal vrobjetivo { get; set; }
        public decimal vrcumplido { get; set; }
        public decimal pcumplimiento { get; set; }
        /// <summary>
        /// Multiplies by 100 and truncates toward zero, e.g. 0.875 gives 87; a product outside the
        /// int range throws OverflowException.
        /// </summary>
        public int pcumplimientoInt
        {
            get { return Decimal.ToInt32(pcumplimiento * 100); }
        }
        public string nombreobjetivo { get; set; }
        public string nombrecumplido { get; set; }
    }
}
