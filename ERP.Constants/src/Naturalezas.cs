/*
 * Defines the two natures, debit with code D and credit with code C, created once when the class
 * is first used. Coleccion holds debit first, then credit, and each property returns its stored
 * instance.
 */
namespace ERP.Constants
{
    public sealed class Naturalezas
    {
        public Naturalezas() {; }

        private static CodNomCollec _col;

        private static CodNom _Debito;
        private static CodNom _Credito;




        static Naturalezas()
        {
            _col = new CodNomCollec();


            _Debito = new CodNom("D", "Débito");
            _Credito = new CodNom("C", "Crédito");


            Coleccion.Add(Debito);
            Coleccion.Add(Credito);
        }

        public static CodNomCollec Coleccion
        {
            get { return _col; }
        }

        public static CodNom Debito
        {
            get { return _Debito; }
        }


        public static CodNom Credito
        {
            get { return _Credito; }
        }

    }
} 
