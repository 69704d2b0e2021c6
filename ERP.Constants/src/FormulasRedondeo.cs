namespace ERP.Constants
{
    /// <summary>
    /// Fórmulas de redondeo
    /// </summary>
    public sealed class FormulasRedondeo
    {
        /// <summary>
        /// Colección de formulas  redondeo.
        /// </summary>
        public static CodNomCollec Coleccion { get { return _ColeccionClases; } }

        /// <summary>
        /// Código redondeo mas
        /// </summary>
        public const string cons_redondmult_mas = "redondmult_mas";
        /// <summary>
        ///  Formula redondeo matematico mas
        /// </summary>
        public static CodNom Redondmult_mas
        {
            get { return _redondmult_mas; }
        }
        /// <summary>
        ///  Formula redondeo matematico menos
        /// </summary>
        public static CodNom Redondmult_menos
        {
            get { return _redondmult_menos; }
        }
        /// <summary>
        /// Formula redondeo matematico multiplo 
        /// </summary>
        public static CodNom Redondmult
        {
            get { return _redondmult; }
        }
        /// <summary>
        /// Formula redondear
        /// </summary>
        public static CodNom Redondear
        {
            get { return _redondear; }
        }
        /// <summary>
        /// Formula redondear mas
        /// </summary>
        public static CodNom Redondear_mas
        {
            get { return _redondear_mas; }
        }
        /// <summary>
        /// fórmula de redondeo menos
        /// </summary>
        public static CodNom Redondear_menos
        {
            get { return _redondear_menos; }
        }
        /// <summary>
        ///  Fórmula sin redondeo
        /// </summary>
        public static CodNom No_redondear
        {
            get { return _no_redondear; }
        }
        /// <summary>
        /// Heredado de empresa.
        /// </summary>
        public static CodNom HeredadoDeEmpresa
        {
            get { return _heredadoDeEmpresa; }
        }

        /// <summary>
        /// Fórmulas de redondeo.
        /// </summary>
        static FormulasRedondeo()
        {
            _ColeccionClases = new CodNomCollec();
            // The constant and the CodNom code share one string. Comparing a stored value against
            // either one gives the same result.
            _redondmult_mas = new CodNom(cons_redondmult_mas, "Redond.Mult mas");
            // The remaining codes are literals with no matching constant. Code that compares
            // against them must repeat the exact lowercase text, underscores included.
            _redondmult_menos = new CodNom("redondmult_menos", "Redond.Mult menos");
            _redondmult = new CodNom("redondmult", "Redond.Mult");
            _redondear = new CodNom("redondear", "Redondear");
            _redondear_mas = new CodNom("redondear_mas", "Redondear mas");
            _redondear_menos = new CodNom("redondear_menos", "Redondear menos");
            _no_redondear = new CodNom("no_redondear", "No redondear");
            // "heredado_empresa" is the one option that names no formula. It means the value is
            // taken from the company's setting, so whoever applies it has to resolve it to one of
            // the other codes.
            _heredadoDeEmpresa = new CodNom("heredado_empresa", "Heredado de empresa");

            // The Add calls follow declaration order, so any list built from Coleccion shows the
            // multiple-based variants first and the inherited option last.
            Coleccion.Add(Redondmult_mas);
            Coleccion.Add(Redondmult_menos);
            Coleccion.Add(Redondmult);
            Coleccion.Add(Redondear);
            Coleccion.Add(Redondear_mas);
            Coleccion.Add(Redondear_menos);
            Coleccion.Add(No_redondear);
            Coleccion.Add(HeredadoDeEmpresa);
        }
        private static CodNomCollec _ColeccionClases;
        private static CodNom _redondmult_mas;
        private static CodNom _redondmult_menos;
        private static CodNom _redondmult;
        private static CodNom _redondear;
        private static CodNom _redondear_mas;
        private static CodNom _redondear_menos;
        private static CodNom _no_redondear;
        private static CodNom _heredadoDeEmpresa;
    }
}
