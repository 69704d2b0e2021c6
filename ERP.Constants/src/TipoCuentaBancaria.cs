/*
 * Defines the two bank account types as CodNom values: Ahorros with code A and Corriente with code
 * C. Each property returns the same static instance, and the static constructor adds both values
 * to the shared Coleccion the first time the type is used.
 */
using ERP;

namespace ERP.Constants
{
    public sealed class TipoCuentaBancaria
    {
        private static CodNomCollec _Coleccion = new CodNomCollec();

        public static CodNomCollec Coleccion
        {
            get
            {
                return TipoCuentaBancaria._Coleccion;
            }
        }

        private static CodNom _Ahorros = new CodNom("A", "Ahorros", null, null);

        public static CodNom Ahorros
        {
             get { return TipoCuentaBancaria._Ahorros; }
        }
        private static CodNom _Corriente = new CodNom("C", "Corriente", null, null);

        public static CodNom Corriente
        {
            get { return TipoCuentaBancaria._Corriente; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        static TipoCuentaBancaria()
        {
            TipoCuentaBancaria.Coleccion.Add(TipoCuentaBancaria.Ahorros);
            TipoCuentaBancaria.Coleccion.Add(TipoCuentaBancaria.Corriente);
        }

    }
}
