/*
 * Defines eight report groups, such as inventory, financial, accounting, sales and purchases, each
 * with a two-letter code. The static constructor creates them once and adds all eight to Coleccion
 * in declaration order. Each static property returns its stored instance.
 */
namespace ERP.Constants
{
    public sealed class GrupoInforme
    {
        public GrupoInforme() {; }

        private static CodNomCollec _ColeccionTipos;
        private static CodNom _Inventarios;
        private static CodNom _Financieros;
        private static CodNom _Contables;
        private static CodNom _Ventas;
        private static CodNom _Compras;
        private static CodNom _Listados;
        private static CodNom _CuentasPorCobrar;
        private static CodNom _CuentasPorPagar;

        static GrupoInforme()
        {
            _ColeccionTipos = new CodNomCollec();

            // Codes are mostly the first two letters of the label. Compras uses CM rather than CO,
            // which Contables holds, so all eight codes stay distinct, and the receivable and
            // payable groups use CC and CP.
            _Inventarios = new CodNom("IN", "Inventarios");
            _Financieros = new CodNom("FI", "Financieros");
            _Contables = new CodNom("CO", "Contables");
            _Ventas = new CodNom("VE", "Ventas");
            _Compras = new CodNom("CM", "Compras");
            _Listados = new CodNom("LI", "Listados");
            _CuentasPorCobrar = new CodNom("CC", "Cuentas por cobrar");
            _CuentasPorPagar = new CodNom("CP", "Cuentas por pagar");




            // These calls read the fields through the properties, so they must follow the
            // assignments above.
            Coleccion.Add(Inventarios);
            Coleccion.Add(Financieros);
            Coleccion.Add(Contables);
            Coleccion.Add(Ventas);
            Coleccion.Add(Compras);
            Coleccion.Add(Listados);
            Coleccion.Add(CuentasPorCobrar);
            Coleccion.Add(CuentasPorPagar);
        }

        /// <summary>
        /// Returns the collection set at the start of the static constructor; no member reassigns
        /// it.
        /// </summary>
        public static CodNomCollec Coleccion
        {
            get { return _ColeccionTipos; }
        }

        public static CodNom Inventarios
        {
            get { return _Inventarios; }
        }

        public static CodNom Financieros
        {
            get { return _Financieros; }
        }

        public static CodNom Contables
        {
            get { return _Contables; }
        }

        public static CodNom Ventas
        {
            get { return _Ventas; }
        }

        public static CodNom Compras
        {
            get { return _Compras; }
        }

        public static CodNom Listados
        {
            get { return _Listados; }
        }
        public static CodNom CuentasPorCobrar
        {
            get { return _CuentasPorCobrar; }
        }
        public static CodNom CuentasPorPagar
        {
            get { return _CuentasPorPagar; }
        }
    }
} 
