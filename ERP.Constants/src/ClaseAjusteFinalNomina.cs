namespace ERP.Constants
{
    /// <summary>
    ///  Clase de ajuste final de contrato: 
    ///  PA - Prima liquidada, IL - Intereses a las cesantías liquidados, VL - Vacaciones liquidadas y CL - Cesantías liquidadas.
    /// </summary>
    public sealed class ClaseAjusteFinalNomina
    {
        /// <summary>
        /// Colección de clase ajuste final de nómina
        /// </summary>
        public static CodNomCollec Coleccion { get { return _ColeccionClases; } }
        /// <summary>
        /// PA - Prima liquidada.
        /// </summary>
        public static CodNom PrimaLiquidada
        {
            get { return _PrimaLiquidada; }
        }
        /// <summary>
        /// IL - Intereses a las cesantías liquidados.
        /// </summary>
        public static CodNom InteresesCesantiasLiquidados
        {
            get { return _InteresesCesantiasLiquidados; }
        }
        /// <summary>
        /// VL - Vacaciones liquidadas.
        /// </summary>
        public static CodNom VacacionesLiquidadas
        {
            get { return _VacacionesLiquidadas; }
        }
        /// <summary>
        /// CL - Cesantías liquidadas.
        /// </summary>
        public static CodNom CesantiasLiquidadas
        {
            get { return _CesantiasLiquidadas; }
        }

        /// <summary>
        ///  Clase de ajuste final de contrato: 
        ///  PA - Prima liquidada, IL - Intereses a las cesantías liquidados, VL - Vacaciones liquidadas y CL - Cesantías liquidadas.
        /// </summary>
        static ClaseAjusteFinalNomina()
        {
            // Codes are two uppercase letters. These are the stored values, so they must stay
            // unchanged.
            _ColeccionClases = new CodNomCollec();
            _PrimaLiquidada = new CodNom("PA", "Prima liquidada");
            _InteresesCesantiasLiquidados = new CodNom("IL", "Intereses a las cesantías liquidados");
            _VacacionesLiquidadas = new CodNom("VL", "Vacaciones liquidadas");
            _CesantiasLiquidadas = new CodNom("CL", "Cesantías liquidadas");

            // Coleccion is filled in alphabetical order of code: CL, IL, PA, VL. That order
            // differs from the order of declaration, and any list built from it shows this order.
            Coleccion.Add(CesantiasLiquidadas);
            Coleccion.Add(InteresesCesantiasLiquidados);
            Coleccion.Add(PrimaLiquidada);
            Coleccion.Add(VacacionesLiquidadas);
        }
        private static CodNomCollec _ColeccionClases;
        private static CodNom _PrimaLiquidada;
        private static CodNom _InteresesCesantiasLiquidados;
        private static CodNom _VacacionesLiquidadas;
        private static CodNom _CesantiasLiquidadas;
    }
}
