/*
 * Groups a company's price settings as public fields rather than properties; unassigned fields
 * stay false, zero or null.
 */
namespace ERP.Entities.Results
{
   public class CompanyPriceSettingResult
    {
        public bool CalcPrecioConRentabilidad;
        public bool RedondeoPrecioAuto;
        public decimal FactorRedondPrecio;
        public string FormulaRedondPrecios;
        public bool PredetPreciosPOS;
    }
}
