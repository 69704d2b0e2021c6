/*
 * Turns a cost into a sale price using company settings fixed at construction. It adds margin, and
 * for POS prices adds VAT and a per-unit consumption tax. It then rounds through
 * MatheUtility.RoundCustom.
 */
using System;
using ERP.DAL.Core;
using ERP.Entities.Results;

namespace ERP.Core
{
    public class PriceUtility
    {
        private CompanyPriceSettingResult infoPrecEmpre;
        private ERPContext OC;

        public PriceUtility(ERPContext OC, CompanyPriceSettingResult infoPrecEmpre)
        {
            if (OC == null)
                throw new ArgumentNullException("OC");
            if (infoPrecEmpre == null)
                throw new ArgumentNullException("infoPrecEmpre");

            this.OC = OC;
            this.infoPrecEmpre = infoPrecEmpre;
        }

        public decimal CalculatePrice(decimal Costo, decimal piva, decimal vrimpoconsumo, int? PresentacionID, decimal? pUti, bool EsPos, decimal? RedondearA, bool CalculeUtilidad = true)
        {

            PresentationUnitsUtility putit = new PresentationUnitsUtility(OC);
            int Factorpre = putit.GetFactorPresentation(PresentacionID);
            decimal vrPuti = pUti.GetValueOrDefault();
            if (CalculeUtilidad)
            {
                // Margin on price: cost 80 at 20% gives 80/0.8 = 100, whereas markup below gives
                // 96. The 99.99 cap keeps the divisor above zero.
                if (infoPrecEmpre.CalcPrecioConRentabilidad)
                {
                    if (vrPuti >= 100)
                        vrPuti = 99.99M;
                    Costo = Costo / (1 - (vrPuti / 100));
                }                
                else
                    Costo = Costo * (1 + (vrPuti / 100));
            }

            if (EsPos && piva != 0)
                Costo = decimal.Round(Costo * (1 + piva / 100));
            
            if ((EsPos) && vrimpoconsumo != 0)
                Costo = Costo + (vrimpoconsumo * Factorpre);

            if (!RedondearA.HasValue)            
                RedondearA = infoPrecEmpre.FactorRedondPrecio;
            // The cast drops any fractional part of the rounding factor.
            Costo = MatheUtility.RoundCustom(Costo,(int)RedondearA.Value, infoPrecEmpre.FormulaRedondPrecios);
            return Costo;
        }
    }
}
