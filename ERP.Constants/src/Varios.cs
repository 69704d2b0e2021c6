/*
 * Miscellaneous settings kept as CodNom pairs, where the code holds a key or value and the name
 * describes it: a key, a formula name, an account number, a number format, an identifier and a
 * sequence letter. The static constructor adds all six to Coleccion.
 */
namespace ERP.Constants
{
    public sealed class Varios
    {
        private static CodNomCollec _col = new CodNomCollec();

        private static CodNom _SMLV = new CodNom("SMLV", "Salario mínimo legal vigente");
        private static CodNom _FormulaVacacionesPorDefecto = new CodNom("VacacionesLiquidadas", "Fórmula vacaciones por defecto");
        /// <summary>
        /// The account and ID codes are digit strings, so they compare as text, not as numbers, and
        /// must keep every digit.
        /// </summary>
        private static CodNom _CuentaCarteraComercial = new CodNom("130505", "Cuenta cartera comercial");
        /// <summary>
        /// "N0" is a standard .NET numeric format string with group separators and no decimal
        /// places, so 1234.4 formats as "1,234" under an invariant or English culture.
        /// </summary>
        private static CodNom _FormatoNumerFormatPlainExcel = new CodNom("N0", "Formato por defecto para exportar archivos planos a Excel");
        private static CodNom _BancolombiaID = new CodNom("890903938", "Bancolombia ID");
        private static CodNom _SecuenciaA = new CodNom("A", "Secuencia A");

        static Varios()
        {
            Coleccion.Add(SMLV);
            Coleccion.Add(FormulaVacacionesPorDefecto);
            Coleccion.Add(CuentaCarteraComercial);
            Coleccion.Add(FormatoNumerFormatPlainExcel);
            Coleccion.Add(BancolombiaID);
            Coleccion.Add(SecuenciaA);
        }

        public static CodNomCollec Coleccion
        {
            get { return _col; }
        }

        public static CodNom SMLV
        {
            get { return _SMLV; }
        }
        public static CodNom FormulaVacacionesPorDefecto
        {
            get { return _FormulaVacacionesPorDefecto; }
        }
        public static CodNom CuentaCarteraComercial
        {
            get { return _CuentaCarteraComercial; }
        }
        public static CodNom FormatoNumerFormatPlainExcel
        {
            get { return _FormatoNumerFormatPlainExcel; }
        }
        public static CodNom BancolombiaID
        {
            get { return _BancolombiaID; }
        }

        public static CodNom SecuenciaA
        {
            get { return _SecuenciaA; }
        }
    }
}
