/*
 * Two risk report sources held in Coleccion. The static constructor adds them after the field
 * initializers have built the collection and both entries.
 */
using ERP.Constants;

namespace ERP.Constants
{
    public class TipoInformeDeRiesgos
    {

        /// <summary>
        /// Unlike the other catalogs, these backing fields are public and can be reached without
        /// the properties.
        /// </summary>
        public static CodNomCollec _Col = new CodNomCollec();
        public static CodNom _DataCredito = new CodNom("DataCredito", "Data Crédito");
        /// <summary>
        /// The code is "CFIN", which differs from the property name CIFIN.
        /// </summary>
        public static CodNom _CIFIN = new CodNom("CFIN", "Central Financiera");
        static TipoInformeDeRiesgos()
        {
            Coleccion.Add(DataCredito);
            Coleccion.Add(CIFIN);
        }

        public static CodNomCollec Coleccion
        {
            get { return TipoInformeDeRiesgos._Col; }
        }

        public static CodNom DataCredito
        {
            get { return TipoInformeDeRiesgos._DataCredito; }
        }

        public static CodNom CIFIN
        {
            get { return TipoInformeDeRiesgos._CIFIN; }
        }
    }
}
