/*
 * Account transfer types with two-letter codes: general, postdated-cheque receipt, and four kinds
 * of deposit (cash, cheque, postdated cheque and returned cheque). The static constructor adds all
 * six to Coleccion in that order, after the field initializers have built the collection and
 * entries.
 */
namespace ERP.Constants
{
    public sealed class TiposTraslcuenta
    {
        private static CodNomCollec _ColeccionTipos = new CodNomCollec();

        /// <summary>
        /// Field names are shortened while the properties use longer names. For example,
        /// _ConsignaEnChF ("CF") is exposed as ConsignaChequePosfechado.
        /// </summary>
        private static CodNom _General = new CodNom("GE", "General");
        private static CodNom _ReciboChequePosf = new CodNom("RF", "Recibo cheque posfechado");
        private static CodNom _ConsignaEfect = new CodNom("CE", "Consignación en efectivo");
        /// <summary>
        /// "CH" is a cheque deposit and "CF" a postdated one, while "RF" is a postdated-cheque
        /// receipt and not a deposit.
        /// </summary>
        private static CodNom _ConsignaEnCh = new CodNom("CH", "Consignación en cheque");
        private static CodNom _ConsignaEnChF = new CodNom("CF", "Consignación cheque posfechado");
        private static CodNom _ConsignaCheDevuelto = new CodNom("CD", "Consignación cheque devuelto");


        static TiposTraslcuenta()
        {
            Coleccion.Add(General);
            Coleccion.Add(ReciboChequePosfecha);
            Coleccion.Add(ConsignaEfectivo);
            Coleccion.Add(ConsignaEnCheque);
            Coleccion.Add(ConsignaChequePosfechado);
            Coleccion.Add(ConsignaChequeDevuelto);

        }

        public static CodNomCollec Coleccion
        {
            get { return _ColeccionTipos; }
        }
        public static CodNom General
        {
            get { return _General; }
        }
        public static CodNom ReciboChequePosfecha
        {
            get { return _ReciboChequePosf; }
        }
        public static CodNom ConsignaEfectivo
        {
            get { return _ConsignaEfect; }
        }
        public static CodNom ConsignaEnCheque
        {
            get { return _ConsignaEnCh; }
        }
        public static CodNom ConsignaChequePosfechado
        {
            get { return _ConsignaEnChF; }
        }
        public static CodNom ConsignaChequeDevuelto
        {
            get { return _ConsignaCheDevuelto; }
        }
    }
}
