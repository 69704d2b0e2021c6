/*
 * Holds the catalogue of contributor types as eighteen shared CodNom entries, each pairing a code
 * stored as text with a Spanish label. All of them are gathered into one static collection the
 * first time the type is used. The codes are not consecutive: after "4" they jump to "12", "15",
 * "16", "18" to "22", "30" to "34" and "40", so a skipped number is not a missing entry. Callers
 * either read a single entry through its property or walk Coleccion for all of them.
 */
namespace ERP.Constants
{
    /// <summary>
    /// Define los tipos de cotizante del colaborador
    /// </summary>
    public sealed class TipoCotizante
    {
        #region Variables privadas

        /// <summary>
        /// This is the backing store for Coleccion. Its initializer creates it before the static
        /// constructor runs, so the Add calls below always find it present.
        /// </summary>
        private static CodNomCollec _ColeccionTipos = new CodNomCollec();
        /// <summary>
        /// Codes are strings, so sorting them as text puts "12" before "2". Any comparison or sort
        /// that needs numeric order must parse them first.
        /// </summary>
        private static CodNom _Dependiente = new CodNom("1", "Dependiente");
        private static CodNom _ServicioDomestico = new CodNom("2", "Servicio doméstico");
        private static CodNom _Independiente = new CodNom("3", "Independiente");
        /// <summary>
        /// The field name is shortened, but the property that exposes it is MadreComunitaria, and
        /// code outside the class uses that name.
        /// </summary>
        private static CodNom _MadreComunit = new CodNom("4", "Madre comunitaria");
        /// <summary>
        /// Codes "5" to "11", "13", "14" and "17" have no entry in this class.
        /// </summary>
        private static CodNom _AprendSenaLectiva = new CodNom("12", "Aprendices del SENA en etapa lectiva");
        private static CodNom _DesempleSubCajaFamiliar = new CodNom("15", "Desempleado con subsidio de caja de compensación familiar");
        private static CodNom _IndependAgremiadoAsociado = new CodNom("16", "Independiente agremiado o asociado");
        private static CodNom _FuncioPublicoSinTopeMaxIBC = new CodNom("18", "Funcionarios públicos sin tope máximo en el IBC");
        private static CodNom _AprendiSenaProductiva = new CodNom("19", "Aprendices del SENA en etapa productiva");
        private static CodNom _EstudianteRegimEspecial = new CodNom("20", "Estudiantes (Regimen especial-ley789/2002)");
        private static CodNom _EstudiantePostgrEnSalud = new CodNom("21", "Estudiantes de postgrado en salud (Decreto 190 de 1996");
        private static CodNom _ProfesorEstablecParticular = new CodNom("22", "Profesor de establecimiento particular");
        private static CodNom _DependienteEntidadoUniversidPublicaRegEspSalud = new CodNom("30", "Dependiente entidades o universidades públicas reg.esp.salud");
        private static CodNom _CooperadoDeCooperativasDeTrabajoAsociado = new CodNom("31", "Cooperados de cooperativas de trabajo asociado");
        private static CodNom _CotizanteoconsularPaisExtranjero = new CodNom("32", "Cotizante o consular de un pais extranjero");
        /// <summary>
        /// This entry is exposed through the property BeneficiarioFsp, not under the field's
        /// shortened name.
        /// </summary>
        private static CodNom _BenefiFsp = new CodNom("33", "Beneficiarios de fsp");
        private static CodNom _ConcejalPolizaSalud = new CodNom("34", "Concejal con amparo de poliza de salud");
        /// <summary>
        /// Code "40" is the highest in this catalogue and the last one added to the collection.
        /// </summary>
        private static CodNom _BeneficiarioUPC = new CodNom("40", "Beneficiario UPC adicional");
        #endregion

        #region Constructor
        /// <summary>
        /// Inicializacion de los valores y agregar
        /// </summary>
        static TipoCotizante()
        {
            // Entries are added in the same sequence as the fields are declared, ascending by code
            // from "1" to "40". A new type needs both a field and a line here, because declaring
            // the field alone leaves it out of Coleccion.
            Coleccion.Add(TipoCotizante.Dependiente);
            Coleccion.Add(TipoCotizante.ServicioDomestico);
            Coleccion.Add(TipoCotizante.Independiente);
            Coleccion.Add(TipoCotizante.MadreComunitaria);
            Coleccion.Add(TipoCotizante.AprendSenaLectiva);
            Coleccion.Add(TipoCotizante.DesempleSubCajaFamiliar);
            Coleccion.Add(TipoCotizante.IndependAgremiadoAsociado);
            Coleccion.Add(TipoCotizante.FuncioPublicoSinTopeMaxIBC);
            Coleccion.Add(TipoCotizante.AprendiSenaProductiva);
            Coleccion.Add(TipoCotizante.EstudianteRegimEspecial);
            Coleccion.Add(TipoCotizante.EstudiantePostgrEnSalud);
            Coleccion.Add(TipoCotizante.ProfesorEstablecParticular);
            Coleccion.Add(TipoCotizante.DependienteEntidadoUniversidPublicaRegEspSalud);
            Coleccion.Add(TipoCotizante.CooperadoDeCooperativasDeTrabajoAsociado);
            Coleccion.Add(TipoCotizante.CotizanteoconsularPaisExtranjero);
            Coleccion.Add(TipoCotizante.BeneficiarioFsp);
            Coleccion.Add(TipoCotizante.ConcejalPolizaSalud);
            Coleccion.Add(TipoCotizante.BeneficiarioUPC);
        }

        #endregion


        #region Propiedades

        /// <summary>
        /// Propiedad Coleccion
        /// </summary>
        public static CodNomCollec Coleccion
        {
            // Returns the shared instance itself, not a copy, so anything done to it is seen by
            // every later caller.
            get { return _ColeccionTipos; }
        }

        /// <summary>
        /// Dependiente
        /// </summary>
        public static CodNom Dependiente
        {
            // Each property hands back the one instance built by its field initializer. Two reads
            // of Dependiente therefore give the same object, and reference comparison between them
            // holds.
            get { return _Dependiente; }
        }

        /// <summary>
        /// ServicioDomestico
        /// </summary>
        public static CodNom ServicioDomestico
        {
            get { return _ServicioDomestico; }
        }

        /// <summary>
        /// Independiente
        /// </summary>
        public static CodNom Independiente
        {
            get { return _Independiente; }
        }
        /// <summary>
        /// MadreComunitaria
        /// </summary>
        public static CodNom MadreComunitaria
        {
            get { return _MadreComunit; }
        }
        /// <summary>
        /// AprendSenaLectiva
        /// </summary>
        public static CodNom AprendSenaLectiva
        {
            get { return _AprendSenaLectiva; }
        }

        /// <summary>
        /// DesempleSubCajaFamiliar
        /// </summary>
        public static CodNom DesempleSubCajaFamiliar
        {
            get { return _DesempleSubCajaFamiliar; }
        }

        /// <summary>
        /// IndependAgremiadoAsociado
        /// </summary>
        public static CodNom IndependAgremiadoAsociado
        {
            get { return _IndependAgremiadoAsociado; }
        }

        /// <summary>
        /// FuncioPublicoSinTopeMaxIBC
        /// </summary>
        public static CodNom FuncioPublicoSinTopeMaxIBC
        {
            get { return _FuncioPublicoSinTopeMaxIBC; }
        }

        /// <summary>
        /// AprendiSenaProductiva
        /// </summary>
        public static CodNom AprendiSenaProductiva
        {
            get { return _AprendiSenaProductiva; }
        }

        /// <summary>
        /// EstudianteRegimEspecial
        /// </summary>
        public static CodNom EstudianteRegimEspecial
        {
            get { return _EstudianteRegimEspecial; }
        }

        /// <summary>
        /// EstudiantePostgrEnSalud
        /// </summary>
        public static CodNom EstudiantePostgrEnSalud
        {
            get { return _EstudiantePostgrEnSalud; }
        }

        /// <summary>
        /// ProfesorEstablecParticular
        /// </summary>
        public static CodNom ProfesorEstablecParticular
        {
            get { return _ProfesorEstablecParticular; }
        }

        /// <summary>
        /// DependienteEntidadoUniversidPublicaRegEspSalud
        /// </summary>
        public static CodNom DependienteEntidadoUniversidPublicaRegEspSalud
        {
            get { return _DependienteEntidadoUniversidPublicaRegEspSalud; }
        }

        /// <summary>
        /// CooperadoDeCooperativasDeTrabajoAsociado
        /// </summary>
        public static CodNom CooperadoDeCooperativasDeTrabajoAsociado
        {
            get { return _CooperadoDeCooperativasDeTrabajoAsociado; }
        }

        /// <summary>
        /// CotizanteoconsularPaisExtranjero
        /// </summary>
        public static CodNom CotizanteoconsularPaisExtranjero
        {
            get { return _CotizanteoconsularPaisExtranjero; }
        }

        /// <summary>
        /// BeneficiarioFsp
        /// </summary>
        public static CodNom BeneficiarioFsp
        {
            get { return _BenefiFsp; }
        }

        /// <summary>
        /// ConcejalPolizaSalud
        /// </summary>
        public static CodNom ConcejalPolizaSalud
        {
            get { return _ConcejalPolizaSalud; }
        }

        /// <summary>
        /// BeneficiarioUPC
        /// </summary>
        public static CodNom BeneficiarioUPC
        {
            get { return _BeneficiarioUPC; }
        }

        
        #endregion
    }
}
