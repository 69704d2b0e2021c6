/*
 * Tax kinds with three-letter codes: IVA included as greater value ("IMV") and national
 * consumption tax ("INC"). The static constructor adds both to Coleccion.
 */
namespace ERP.Constants
{
    public sealed class TiposImpExogena
    {
        private static CodNomCollec _ColeccionTipos = new CodNomCollec();

        /// <summary>
        /// These codes are three letters long, unlike the one- and two-letter codes of most other
        /// catalogs here.
        /// </summary>
        private static CodNom _IvaMayorValor = new CodNom("IMV", "Iva incluido como mayor valor");
        private static CodNom _ImpNacConsumo = new CodNom("INC", "Impuesto nacional al consumo");


        static TiposImpExogena()
        {
            Coleccion.Add(IvaMayorValor);
            Coleccion.Add(ImpNacConsumo);
        }

        public static CodNomCollec Coleccion
        {
            get { return _ColeccionTipos; }
        }
        public static CodNom IvaMayorValor
        {
            get { return _IvaMayorValor; }
        }
        public static CodNom ImpNacConsumo
        {
            get { return _ImpNacConsumo; }
        }

    }
}
