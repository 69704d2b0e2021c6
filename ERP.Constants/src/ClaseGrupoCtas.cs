/*
 * Defines classes of account group, such as goods not made by the company, fixed assets, services
 * and payroll, each a one-character code with a Spanish label. A static constructor builds eleven
 * CodNom values and one collection, and static properties return them. Only eight of the eleven go
 * into Coleccion; the three with codes 5, 6 and Z are reachable only through their own properties.
 * Unlike the other classes in this document, this one is not sealed.
 */
namespace ERP.Constants
{
    public class ClaseGrupoCtas
    {
        public ClaseGrupoCtas() {; }

        private static CodNomCollec _ColeccionTipos;
        private static CodNom _MercanciasNoFabricadasEmpresa;
        private static CodNom _ActivosFijos;
        private static CodNom _ActivoFijoConsumo;
        private static CodNom _Servicio;
        private static CodNom _Nomina;
        private static CodNom _ArticuloNoinventariable;
        private static CodNom _MateriasPrimas;
        private static CodNom _ProductoManufacturado;
        private static CodNom _MaterialesRepuestosAccesorios;
        private static CodNom _EnvasesYEmpaques;
        private static CodNom _MercanciaEnConsignacion;

        /// <summary>
        /// Runs once before the class is first used. It fills every field before the Add calls,
        /// because the properties it passes to Add only read those fields.
        /// </summary>
        static ClaseGrupoCtas()
        {
            _ColeccionTipos = new CodNomCollec();

            _MercanciasNoFabricadasEmpresa = new CodNom("M", "Mercancias no fabricadas por la empresa");
            _ActivosFijos = new CodNom("A", "Activos fijos");
            _ActivoFijoConsumo = new CodNom("C", "Activo fijo de consumo");
            _Servicio = new CodNom("S", "Servicios");
            _Nomina = new CodNom("H", "Nómina");
            _ArticuloNoinventariable = new CodNom("Q", "Artículo no inventariable");
            _MateriasPrimas = new CodNom("R", "Materias primas");
            _ProductoManufacturado = new CodNom("P", "Productos manufacturados por la empresa");
            _MaterialesRepuestosAccesorios = new CodNom("5", "Materiales repuestos y accesorios");
            _EnvasesYEmpaques = new CodNom("6", "Envases y empaques");
            _MercanciaEnConsignacion = new CodNom("Z", "Mercancia en consignación");


            // Add order differs from declaration order: the manufactured-products value, code P,
            // is added second, right after M.
            Coleccion.Add(MercanciasNoFabricadasEmpresa);
            Coleccion.Add(ProductosManufacturadosEmpresa);
            Coleccion.Add(MateriasPrimas);
            Coleccion.Add(ArticuloNoinventariable);

            // Codes A, C, S and H follow M, P, R and Q. Codes 5, 6 and Z are never added, so a
            // caller reading Coleccion will not find them.
            Coleccion.Add(ActivosFijos);
            Coleccion.Add(ActivoFijoConsumo);
            Coleccion.Add(Servicio);
            Coleccion.Add(Nomina);
        }

        public static CodNomCollec Coleccion
        {
            get { return _ColeccionTipos; }
        }

        public static CodNom MercanciasNoFabricadasEmpresa
        {
            get { return _MercanciasNoFabricadasEmpresa; }
        }

        public static CodNom ActivosFijos
        {
            get { return _ActivosFijos; }
        }
        public static CodNom ActivoFijoConsumo
        {
            get { return _ActivoFijoConsumo; }
        }
        public static CodNom Servicio
        {
            get { return _Servicio; }
        }
        public static CodNom Nomina
        {
            get { return _Nomina; }
        }
        public static CodNom ArticuloNoinventariable
        {
            get { return _ArticuloNoinventariable; }
        }
        public static CodNom MateriasPrimas
        {
            get { return _MateriasPrimas; }
        }
        /// <summary>
        /// The property name ProductosManufacturadosEmpresa differs from its field
        /// _ProductoManufacturado; both refer to code P.
        /// </summary>
        public static CodNom ProductosManufacturadosEmpresa
        {
            get { return _ProductoManufacturado; }
        }

        /// <summary>
        /// This property and the two after it return values that Coleccion does not contain.
        /// </summary>
        public static CodNom MaterialesRepuestosAccesorios
        {
            get { return _MaterialesRepuestosAccesorios; }
        }
        public static CodNom EnvasesYEmpaques
        {
            get { return _EnvasesYEmpaques; }
        }
        public static CodNom MercanciaEnConsignacion
        {
            get { return _MercanciaEnConsignacion; }
        }
    }
} 
