/*
 * Exposes the Bancolombia account types for the payment file as one-letter codes: S for Ahorros, D
 * for Corriente and C for Contable. Each is reachable through its own property, and all three are
 * listed in Coleccion.
 */
namespace ERP.Constants.Bancolombia
{
    /// <summary>
    /// Constantes de tipo de cuentas de Bancolombia disponibles para el plano de pagos
    /// </summary>
    public sealed class TipoCuentaBancariaPlanoBanco
    {
        private static CodNomCollec _Coleccion;
        private static CodNom _AhorrosBancolombia;
        private static CodNom _CorrienteBancolombia;
        private static CodNom _ContableBancolombia;

        static TipoCuentaBancariaPlanoBanco()
        {
            _Coleccion = new CodNomCollec();
            _AhorrosBancolombia = new CodNom("S", "Ahorros Bancolombia");
            _CorrienteBancolombia = new CodNom("D", "Corriente Bancolombia");
            _ContableBancolombia = new CodNom("C", "Contable Bancolombia");

            // The collection is filled only after all three fields are set, because Coleccion and
            // each property read their fields directly.
            Coleccion.Add(AhorrosBancolombia);
            Coleccion.Add(CorrienteBancolombia);
            Coleccion.Add(ContableBancolombia);
        }

        public static CodNomCollec Coleccion { get { return _Coleccion; } }

        public static CodNom AhorrosBancolombia { get { return _AhorrosBancolombia; } }

        public static CodNom CorrienteBancolombia { get { return _CorrienteBancolombia; } }

        public static CodNom ContableBancolombia { get { return _ContableBancolombia; } }
    }
}
