/*
 * Points card kinds whose codes equal their names: points, bonus and gift. The static constructor
 * adds them to Coleccion in that order.
 */
namespace ERP.Constants
{
    public sealed class TipoTarjetaPuntos
    {
        private static CodNomCollec _col = new CodNomCollec();

        private static CodNom _Puntos = new CodNom("Puntos", "Puntos");
        /// <summary>
        /// "Bono" is the code of this card kind, while the Bono entry in TiposArticulo uses "B", so
        /// the two catalogs code it differently.
        /// </summary>
        private static CodNom _Bono = new CodNom("Bono", "Bono");
        private static CodNom _Regalo = new CodNom("Regalo", "Regalo");


        static TipoTarjetaPuntos()
        {
            Coleccion.Add(Puntos);
            Coleccion.Add(Bono);
            Coleccion.Add(Regalo);

        }

        public static CodNomCollec Coleccion
        {
            get { return _col; }
        }
        public static CodNom Puntos
        {
            get { return _Puntos; }
        }
        public static CodNom Bono
        {
            get { return _Bono; }
        }
        public static CodNom Regalo
        {
            get { return _Regalo; }
        }
    }
}
