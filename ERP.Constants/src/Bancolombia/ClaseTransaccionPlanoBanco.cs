/*
 * Publishes the transaction classes for the Bancolombia payment file as read-only static CodNom
 * values, plus one CodNomCollec that holds all twelve. The static constructor builds each value
 * from a three-digit code string and a Spanish description, then adds them to the collection. The
 * properties only return the stored fields, so every caller gets the values that constructor
 * created. The runtime runs the static constructor once, before the first use of any static
 * member, so Coleccion is already filled when it is first read.
 */
namespace ERP.Constants.Bancolombia
{
    /// <summary>
    /// Se refiere a la clase del texto a enviar en el plano de pagos del banco Bancolombia:
    /// Acerca de la Oficina Virtual – Transacciones Electrónicas.
    /// </summary>
    public sealed class ClaseTransaccionPlanoBanco
    {
        private static CodNomCollec _col;
        private static CodNom _PagoAproveedores;
        private static CodNom _PagoAproveedores2;
        private static CodNom _PagoNomina;
        private static CodNom _PagoNomina2;
        private static CodNom _PagoTerceros;
        private static CodNom _PagoPensiones;
        private static CodNom _PagoTesoreriaProveedores;
        private static CodNom _PagoTesoreriaNomina;
        private static CodNom _PagoTesoreriaTerceros;
        private static CodNom _PagoDATProveedores;
        private static CodNom _PagoDATNomina;
        private static CodNom _PagoDATTerceros;

        /// <summary>
        /// Order matters here: every field is assigned first and added afterwards. Each Add reads a
        /// property that returns its field, and a property read before its assignment would pass
        /// null to the collection.
        /// </summary>
        static ClaseTransaccionPlanoBanco()
        {
            _col = new CodNomCollec();
            _PagoAproveedores = new CodNom("220", "Pago a proveedores");
            _PagoAproveedores2 = new CodNom("221", "Pago a proveedores 2");
            _PagoNomina = new CodNom("225", "Pago de nómina");
            _PagoNomina2 = new CodNom("226", "Pago de nómina 2");
            _PagoTerceros = new CodNom("238", "Pago a terceros");
            _PagoPensiones = new CodNom("239", "Pago de pensiones");
            // Each tesorería code and each DAT code ends in the same two digits as a proveedores,
            // nómina or terceros code above: 220, 820 and 920; 225, 825 and 925; 238, 838 and 938.
            _PagoTesoreriaProveedores = new CodNom("820", "Pago tesorería proveedores");
            _PagoTesoreriaNomina = new CodNom("825", "Pago tesorería nómina");
            _PagoTesoreriaTerceros = new CodNom("838", "Pago tesorería terceros");
            _PagoDATProveedores = new CodNom("920", "Pago DAT proveedores");
            _PagoDATNomina = new CodNom("925", "Pago DAT nómina");
            _PagoDATTerceros = new CodNom("938", "Pago DAT terceros");

            // There are twelve Add calls, one per field, made in the same order as the fields are
            // declared and assigned.
            Coleccion.Add(PagoAproveedores);
            Coleccion.Add(PagoAproveedores2);
            Coleccion.Add(PagoNomina);
            Coleccion.Add(PagoNomina2);
            Coleccion.Add(PagoTerceros);
            Coleccion.Add(PagoPensiones);
            Coleccion.Add(PagoTesoreriaProveedores);
            Coleccion.Add(PagoTesoreriaNomina);
            Coleccion.Add(PagoTesoreriaTerceros);
            Coleccion.Add(PagoDATProveedores);
            Coleccion.Add(PagoDATNomina);
            Coleccion.Add(PagoDATTerceros);
        }

        public static CodNomCollec Coleccion { get { return _col; } }

        public static CodNom PagoAproveedores { get { return _PagoAproveedores; } }

        public static CodNom PagoAproveedores2 { get { return _PagoAproveedores2; } }

        public static CodNom PagoNomina { get { return _PagoNomina; } }

        public static CodNom PagoNomina2 { get { return _PagoNomina2; } }

        public static CodNom PagoTerceros { get { return _PagoTerceros; } }

        public static CodNom PagoPensiones { get { return _PagoPensiones; } }

        public static CodNom PagoTesoreriaProveedores { get { return _PagoTesoreriaProveedores; } }

        public static CodNom PagoTesoreriaNomina { get { return _PagoTesoreriaNomina; } }

        public static CodNom PagoTesoreriaTerceros { get { return _PagoTesoreriaTerceros; } }

        public static CodNom PagoDATProveedores { get { return _PagoDATProveedores; } }

        public static CodNom PagoDATNomina { get { return _PagoDATNomina; } }

        public static CodNom PagoDATTerceros { get { return _PagoDATTerceros; } }
    }
}
