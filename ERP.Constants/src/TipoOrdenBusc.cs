/*
 * Sort orders for searches: by name ("N"), by code ("C") or by second code ("C2"). The static
 * constructor adds each one to Coleccion.
 */
using ERP.Constants;

namespace ERP.Constants
{
    public sealed class TipoOrdenBusc
    {
        private static CodNomCollec _col = new CodNomCollec();

        private static CodNom _Nombre = new CodNom("N", "Nombre");
        private static CodNom _Codigo = new CodNom("C", "Código");
        /// <summary>
        /// "C2" starts with "C", so a check on the first character alone would not tell it from
        /// Codigo; the whole code has to be compared.
        /// </summary>
        private static CodNom _Codigo2 = new CodNom("C2", "Codigo 2");
        static TipoOrdenBusc()
        {
            Coleccion.Add(Nombre);
            Coleccion.Add(Codigo);
            Coleccion.Add(Codigo2);
        }

        public static CodNomCollec Coleccion
        {
            get { return _col; }
        }

        public static CodNom Nombre
        {
            get { return _Nombre; }
        }
    	public static CodNom Codigo
    	{
            get { return _Codigo; }
    	}

        public static CodNom Codigo2
        {
            get { return _Codigo2; }
        }
    }
}
