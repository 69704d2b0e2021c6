/*
 * Exposes the Bancolombia transaction types used when sending payments: eleven two-digit codes,
 * each paired with a description, plus Coleccion holding all of them. The static constructor
 * creates the collection, assigns every field, then adds the eleven values in ascending code order
 * from "10" to "99". The properties only return the fields, so the values are fixed once that
 * constructor has run. The runtime runs it a single time, before the first access to any static
 * member.
 */
namespace ERP.Constants.Bancolombia
{
    /// <summary>
    /// Constantes de tipos de transaccion de Bancolombia para el envio de pagos
    /// </summary>
    public sealed class TipoTransaccionPlanoBanco
    {
        /// <summary>
        /// Coleccion returns this field. It is private and set only in the static constructor, so
        /// callers can read it but cannot replace it.
        /// </summary>
        private static CodNomCollec _col;
        private static CodNom _NotificacionNovedadeSupervivencia;
        private static CodNom _PrenotificacionCtaCte;
        private static CodNom _PagoPorVentanilla;
        private static CodNom _ChequeDeGerencia;
        private static CodNom _AbonoCuentaCorriente;
        private static CodNom _InscripcionCuentaCorriente;
        private static CodNom _PrenotificacionCuentaAhorros;
        private static CodNom _ChequeGerenciaEntregaIndividual;
        private static CodNom _AbonoAcuentaAhorros;
        private static CodNom _EfectivoSeguro;
        private static CodNom _AnulacionPago;

        /// <summary>
        /// The two blocks must stay in this order. Each Add passes a property value, and that
        /// property reads a field that is only non-null after its assignment above.
        /// </summary>
        static TipoTransaccionPlanoBanco()
        {
            _col = new CodNomCollec();
            // The codes are strings, not numbers, and they are not consecutive: nothing lies
            // between "10" and "23", or between "40" and "99".
            _NotificacionNovedadeSupervivencia = new CodNom("10", "Notificación de novedades de supervivencia");
            _PrenotificacionCtaCte = new CodNom("23", "Prenotificación cuenta corriente");
            _PagoPorVentanilla = new CodNom("25", "Pago por ventanilla");
            _ChequeDeGerencia = new CodNom("26", "Cheque de gerencia");
            _AbonoCuentaCorriente = new CodNom("27", "Abono cuenta corriente");
            _InscripcionCuentaCorriente = new CodNom("28", "Inscripción cuenta corriente");
            _PrenotificacionCuentaAhorros = new CodNom("33", "Prenotificación cuenta de ahorros");
            _ChequeGerenciaEntregaIndividual = new CodNom("36", "Cheque gerencia entrega individual");
            _AbonoAcuentaAhorros = new CodNom("37", "Abono a cuenta de ahorros");
            _EfectivoSeguro = new CodNom("40", "Efectivo seguro");
            _AnulacionPago = new CodNom("99", "Anulación pago");

            // One entry is added per field, eleven in all, in the same order as the assignments.
            Coleccion.Add(NotificacionNovedadeSupervivencia);
            Coleccion.Add(PrenotificacionCtaCte);
            Coleccion.Add(PagoPorVentanilla);
            Coleccion.Add(ChequeDeGerencia);
            Coleccion.Add(AbonoCuentaCorriente);
            Coleccion.Add(InscripcionCuentaCorriente);
            Coleccion.Add(PrenotificacionCuentaAhorros);
            Coleccion.Add(ChequeGerenciaEntregaIndividual);
            Coleccion.Add(AbonoAcuentaAhorros);
            Coleccion.Add(EfectivoSeguro);
            Coleccion.Add(AnulacionPago);
        }

        public static CodNomCollec Coleccion { get { return _col; } }

        public static CodNom NotificacionNovedadeSupervivencia { get { return _NotificacionNovedadeSupervivencia; } }

        public static CodNom PrenotificacionCtaCte { get { return _PrenotificacionCtaCte; } }

        public static CodNom PagoPorVentanilla { get { return _PagoPorVentanilla; } }

        public static CodNom ChequeDeGerencia { get { return _ChequeDeGerencia; } }

        public static CodNom AbonoCuentaCorriente { get { return _AbonoCuentaCorriente; } }

        public static CodNom InscripcionCuentaCorriente { get { return _InscripcionCuentaCorriente; } }

        public static CodNom PrenotificacionCuentaAhorros { get { return _PrenotificacionCuentaAhorros; } }

        public static CodNom ChequeGerenciaEntregaIndividual { get { return _ChequeGerenciaEntregaIndividual; } }

        public static CodNom AbonoAcuentaAhorros { get { return _AbonoAcuentaAhorros; } }

        public static CodNom EfectivoSeguro { get { return _EfectivoSeguro; } }

        public static CodNom AnulacionPago { get { return _AnulacionPago; } }
    }
}
