/*
 * Holds a fixed static catalogue of third-party classes as CodNom items, each built from a short
 * letter code and a readable name, and exposes each item and a CodNomCollec gathering all thirty.
 * Every item is created by a private static field initializer; these initializers all run before
 * the static constructor body, which then adds each item to the collection through its public
 * property. Because the class declares a static constructor, the first access to any of its static
 * members runs this setup, so Coleccion is already filled when it is first read. The items and the
 * collection are created once and returned on every later read.
 */
using ERP.Constants;

namespace ERP.Constants.Legacy
{
    public class ClasesTerceroXAntiguoBorreme
    {
        //*************************************************************************************************
        #region Atributos
        private static CodNomCollec _ColeccionClases = new CodNomCollec();
        /// <summary>
        /// The older classes use one-letter codes matching the letters in parentheses in
        /// ClasesTercero descriptions, e.g. "K" for Banco; the third and fourth constructor
        /// arguments are null for every item here.
        /// </summary>
        private static CodNom _Asociado = new CodNom("A", "Asociado", null, null);
        private static CodNom _Beneficiario = new CodNom("B", "Beneficiario", null, null);
        private static CodNom _Cliente = new CodNom("C", "Cliente", null, null);
        private static CodNom _Banco = new CodNom("K", "Banco", null, null);
        private static CodNom _Empleado = new CodNom("E", "Empleado", null, null);
        private static CodNom _FondoCesantias = new CodNom("F", "Fondo de cesantias", null, null);
        private static CodNom _IngresosOtrosTerceros = new CodNom("H", "Ingresos por otros terceros", null, null);
        private static CodNom _Patronal = new CodNom("I", "Patronal", null, null);
        private static CodNom _Caja = new CodNom("J", "Caja", null, null);
        private static CodNom _ProspectoCliente = new CodNom("L", "Prospecto", null, null);
        private static CodNom _AgenteComercial = new CodNom("M", "Agente comercial", null, null);
        private static CodNom _FondoPensiones = new CodNom("N", "Fondo de pensiones", null, null);
        private static CodNom _Cobrador = new CodNom("O", "Cobrador", null, null);
        private static CodNom _Proveedor = new CodNom("P", "Proveedor", null, null);
        private static CodNom _Aseguradora = new CodNom("G", "Aseguradora", null, null);
        private static CodNom _ARP = new CodNom("R", "ARP", null, null);
        private static CodNom _EPS = new CodNom("S", "EPS", null, null);
        private static CodNom _Transportador = new CodNom("T", "Transportador", null, null);
        private static CodNom _Desvinculado = new CodNom("D", "Desvinculado", null, null);
        private static CodNom _Vendedor = new CodNom("V", "Vendedor", null, null);
        private static CodNom _Otro = new CodNom("X", "Otro", null, null);
        /// <summary>
        /// From here codes have two letters, such as "RV"; a lookup by code must compare the whole
        /// string, since "S" for EPS and "SA" share a first letter, as do "R" and "RV".
        /// </summary>
        private static CodNom _RepVendedor = new CodNom("RV", "Representante de vendedor", null, null);
        private static CodNom _SuperVisorAlmacen = new CodNom("SA", "Supervisor almacén", null, null);
        private static CodNom _ChequeadorCajas = new CodNom("CC", "Chequeador cajas", null, null);
        private static CodNom _ChequeadorUnds = new CodNom("CU", "Chequeador unidades", null, null);
        private static CodNom _SeparadorCajas = new CodNom("SC", "Separador cajas", null, null);
        private static CodNom _SeparadorUnidades = new CodNom("SU", "Separador unidades", null, null);
        private static CodNom _AuxMovimi = new CodNom("AM", "Auxiliar de movimiento", null, null);
        private static CodNom _AuxSurtidor = new CodNom("AS", "Auxiliar surtidor", null, null);
        private static CodNom _AuxRecibo = new CodNom("AR", "Auxiliar recibo", null, null);
        #endregion
        //*************************************************************************************************
        #region Constructor de la clase
        static ClasesTerceroXAntiguoBorreme()
        {
            // Adds go through the public properties, which read fields already set by their
            // initializers; each of the thirty items is added once, in an order unlike the field
            // order, e.g. AgenteComercial is added first but is the eleventh field.
            Coleccion.Add(AgenteComercial);
            Coleccion.Add(ARP);
            Coleccion.Add(Aseguradora);
            Coleccion.Add(Asociado);
            Coleccion.Add(Banco);
            Coleccion.Add(Beneficiario);
            Coleccion.Add(Caja);
            Coleccion.Add(Cliente);
            Coleccion.Add(Cobrador);
            Coleccion.Add(Desvinculado);
            Coleccion.Add(Empleado);
            Coleccion.Add(EPS);
            Coleccion.Add(FondoCesantias);
            Coleccion.Add(FondoPensiones);
            Coleccion.Add(IngresosOtrosTerceros);
            Coleccion.Add(Patronal);
            Coleccion.Add(ProspectoCliente);
            Coleccion.Add(Proveedor);
            Coleccion.Add(Transportador);
            Coleccion.Add(Vendedor);
            // The twenty adds above run alphabetically by property name; RepresentanteVendedor and
            // Otro follow outside that order, then the two-letter classes.
            Coleccion.Add(RepresentanteVendedor);
            Coleccion.Add(Otro);
            Coleccion.Add(SuperVisorAlmacen);
            Coleccion.Add(ChequeadorCajas);
            Coleccion.Add(ChequeadorUnds);
            Coleccion.Add(SeparadorCajas);
            Coleccion.Add(SeparadorUnidades);
            Coleccion.Add(AuxMovimi);
            Coleccion.Add(AuxSurtidor);
            Coleccion.Add(AuxRecibo);
        }
        #endregion
        //*************************************************************************************************
        #region  Propiedades

        public static CodNomCollec Coleccion => _ColeccionClases;
        /// <summary>
        /// Each property has no setter and returns its field's object on every read.
        /// </summary>
        public static CodNom Asociado => _Asociado;
        public static CodNom Beneficiario => _Beneficiario;
        public static CodNom Cliente => _Cliente;
        public static CodNom Banco => _Banco;
        public static CodNom Empleado => _Empleado;
        public static CodNom FondoCesantias => _FondoCesantias;
        public static CodNom IngresosOtrosTerceros => _IngresosOtrosTerceros;
        public static CodNom Patronal => _Patronal;
        public static CodNom Caja => _Caja;
        public static CodNom ProspectoCliente => _ProspectoCliente;
        public static CodNom AgenteComercial => _AgenteComercial;
        public static CodNom FondoPensiones => _FondoPensiones;
        public static CodNom Cobrador => _Cobrador;
        public static CodNom Proveedor => _Proveedor;
        public static CodNom Aseguradora => _Aseguradora;
        public static CodNom ARP => _ARP;
        public static CodNom EPS => _EPS;
        public static CodNom Transportador => _Transportador;
        public static CodNom Desvinculado => _Desvinculado;
        public static CodNom Vendedor => _Vendedor;
        public static CodNom Otro => _Otro;
        /// <summary>
        /// This property's name differs from its field, _RepVendedor, as ChequeadorUnds and
        /// AuxMovimi keep shortened names for their own.
        /// </summary>
        public static CodNom RepresentanteVendedor => _RepVendedor;
        public static CodNom SuperVisorAlmacen => _SuperVisorAlmacen;
        public static CodNom ChequeadorCajas => _ChequeadorCajas;
        public static CodNom ChequeadorUnds => _ChequeadorUnds;
        public static CodNom SeparadorCajas => _SeparadorCajas;
        public static CodNom SeparadorUnidades => _SeparadorUnidades;
        public static CodNom AuxMovimi => _AuxMovimi;
        public static CodNom AuxSurtidor => _AuxSurtidor;
        public static CodNom AuxRecibo => _AuxRecibo;
        #endregion

    }
}
