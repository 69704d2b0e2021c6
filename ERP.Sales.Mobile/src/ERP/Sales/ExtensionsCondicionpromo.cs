using System;
using ERP.Entities.Mobile;
using ERP.Core.Mobile;

namespace ERP.Sales
{
    static class ExtensionsCondicionpromo
    {
        /// <summary>
        /// These two fields are static, so the cached answer is shared by every condicionpromo
        /// rather than kept per instance.
        /// </summary>
        static bool debeReconstruirHayCondiciones = true;
        static bool _HayCondiciones = false;

        static bool EsNull(string str) => string.IsNullOrEmpty(str);

        /// <summary>
        /// Indica si esta definida alguna condiciòn
        /// debeReconstruirHayCondiciones indica que se reevalue la condicion.
        /// </summary>
        public static bool HayCondiciones(this condicionpromo condiprom)
        {

            // The first call fixes _HayCondiciones for all later calls, whatever promo is passed.
            if (debeReconstruirHayCondiciones)
            {
                // Any single flag, non-empty ID, positive seniority or positive amount or quantity
                // counts as a condition; all empty or zero means none.
                _HayCondiciones = false;
                if (condiprom.empleados) { _HayCondiciones = true; }
                if (condiprom.tarjetahabientes) { _HayCondiciones = true; }
                if (condiprom.cumpleanoscli) { _HayCondiciones = true; }

                if (!EsNull(condiprom.clienteID)) { _HayCondiciones = true; }
                if (!EsNull(condiprom.grupoterID)) { _HayCondiciones = true; }
                if (!EsNull(condiprom.vendedorID)) { _HayCondiciones = true; }
                if (!EsNull(condiprom.tipodocID)) { _HayCondiciones = true; }
                if (!EsNull(condiprom.tipodocgrupoID)) { _HayCondiciones = true; }
                if (!EsNull(condiprom.fpagoID)) { _HayCondiciones = true; }
                if (!EsNull(condiprom.ciudadID)) { _HayCondiciones = true; }
                if (!EsNull(condiprom.dptoID)) { _HayCondiciones = true; }
                // Seniority of zero or less is treated as no condition.
                if (condiprom.antiguedadcli > 0) { _HayCondiciones = true; }
                // A condition exists when either montovalor or montocant is above zero.
                if (condiprom.HayMontoOCant()) { _HayCondiciones = true; }
            }
            return _HayCondiciones;
        }

        /// <summary>
        /// Indica si hay condicion de localizacion
        /// </summary>
        public static bool HayLocalizacion(this condicionpromo condiprom) => !EsNull(condiprom.ciudadID) | !EsNull(condiprom.dptoID);

        /// <summary>
        /// indica si hay condicion de cantidad o monto
        /// </summary>
        public static bool HayMontoOCant(this condicionpromo condipromo) => ((condipromo.montovalor > 0) | (condipromo.montocant > 0));

        /// <summary>
        /// indica si la condicion de cantidad es por valor
        /// true si es valor
        /// false si es cantidad de articulos
        /// </summary>
        public static bool EsMontoValor(this condicionpromo condiprom) => !condiprom.montovalor.Equals(0);

        /// <summary>
        /// indica si la condicion es exigir todos los articulos definidos en la promocion
        /// </summary>
        public static bool ExigirTodosLosArstProms(this condicionpromo condiprom) => (condiprom.exigirtodos & condiprom.soloartspromo);

    }
}
