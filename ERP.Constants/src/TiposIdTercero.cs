/*
 * Lists the identity types a tercero can have as twenty-five static CodNom values, each a one- or
 * two-character code with a Spanish description, and gathers all of them in Coleccion. The static
 * constructor first assigns every field and only then adds the values, in a sequence of its own
 * that differs from the declaration order. Properties are get-only wrappers over the private
 * fields; two of them, TutorORepresentante and CodigoInterno, are named differently from their
 * fields. The runtime runs the static constructor once, before any static member is first read.
 */
namespace ERP.Constants
{
    /// <summary>
    /// Representa a la clase de tipos de identidad de un cliente (Natural ó Jurídica) 
    /// </summary>
    public sealed class TiposIdTercero
    {
        /// <summary>
        /// This is the backing field for Coleccion. It is assigned before any Add, since Coleccion
        /// returns it and calling Add on a null here would throw.
        /// </summary>
        private static CodNomCollec _ColeccionTipos;
        private static CodNom _Nit;
        private static CodNom _CedulaCiudadania;
        private static CodNom _CedulaExtranjeria;
        private static CodNom _TarjetaIdentidad;
        private static CodNom _TutorORespresentante;
        private static CodNom _Nuip;
        private static CodNom _Pasaporte;
        private static CodNom _RUT;
        private static CodNom _RUC;
        private static CodNom _DNI;
        private static CodNom _CodInterno;
        private static CodNom _ErrorIdentificacion;
        private static CodNom _CarneDiplomatico;
        private static CodNom _RegistroCivilNacimiento;
        private static CodNom _SalvoConductoPermanencia;
        private static CodNom _NitExtranjeria;
        private static CodNom _Soc1ExtranjeroSintNitEnColombia;
        private static CodNom _Fideicomiso;
        private static CodNom _NitNatural;
        private static CodNom _PermisoEspecial;
        private static CodNom _TarjetaExtranjeria;
        private static CodNom _DocumentoIdentificacionExtranjero;
        private static CodNom _NITDeOtroPais;
        private static CodNom _PermisoProteccionTemporal;
        private static CodNom _SinIdentificacionDelExtNiNacional;

        static TiposIdTercero()
        {
            _ColeccionTipos = new CodNomCollec();
            // The codes mix single letters, one digit and two-letter pairs. "N" (Nit) and "NI"
            // (Documento Identificación Extranjero), or "P" (Pasaporte) and "PE", are separate
            // entries, so comparing only the first character would confuse them.
            _Nit = new CodNom("N", "Nit - Número de identificación Tributaria");
            _CedulaCiudadania = new CodNom("C", "Cédula de ciudadanía");
            _CedulaExtranjeria = new CodNom("E", "Cédula de extranjería");
            _TarjetaIdentidad = new CodNom("T", "Tarjeta de identidad");
            _TutorORespresentante = new CodNom("R", "Tutor o representante");
            _Nuip = new CodNom("U", "Número único de identificación personal");
            _Pasaporte = new CodNom("P", "Pasaporte");
            _RUT = new CodNom("O", "Registro único tributario");
            _RUC = new CodNom("Y", "Registro único contribuyentes");
            _DNI = new CodNom("I", "DNI, Número único de identificación nacional");
            _CodInterno = new CodNom("X", "Código Interno");
            // This is the only code made of a digit; every other code here is one or two letters.
            _ErrorIdentificacion = new CodNom("9", "Error Número de Identificación");
            _CarneDiplomatico = new CodNom("D", "Carné diplomático");
            _RegistroCivilNacimiento = new CodNom("V", "Registro civil de nacimiento");
            _SalvoConductoPermanencia = new CodNom("S", "Salvoconducto de permanencia");
            _NitExtranjeria = new CodNom("W", "NIT Extranjería");
            _Soc1ExtranjeroSintNitEnColombia = new CodNom("Z", "Soc 1 Extranj. Sin Nit Colombia");
            _Fideicomiso = new CodNom("F", "Fideicomiso");
            _NitNatural = new CodNom("G", "Nit natural");
            // From here on the codes are two letters long. All twenty-five codes in this
            // constructor are distinct.
            _PermisoEspecial = new CodNom("PE", "Permiso especial de permanencia PEP");
            _TarjetaExtranjeria = new CodNom("TE", "Tarjeta de extranjería");
            _DocumentoIdentificacionExtranjero = new CodNom("NI", "Documento Identificación Extranjero");
            _NITDeOtroPais = new CodNom("NO", "NIT de otro país");
            _PermisoProteccionTemporal = new CodNom("PT", "Permiso de protección temporal");
            _SinIdentificacionDelExtNiNacional = new CodNom("SI", "sin identificación del exterior u uso definido por la autoridad fiscal");

            // These calls run only after every field above is set, so no property hands null to
            // Add. The sequence is not the declaration order: RUT is third, right after
            // CedulaCiudadania, and RegistroCivilNacimiento and SalvoConductoPermanencia, declared
            // in the middle, come just before the last entry. Each of the twenty-five fields is
            // added exactly once.
            Coleccion.Add(Nit);
            Coleccion.Add(CedulaCiudadania);
            Coleccion.Add(RUT);
            Coleccion.Add(Pasaporte);
            Coleccion.Add(CedulaExtranjeria);
            Coleccion.Add(TarjetaIdentidad);
            Coleccion.Add(TutorORepresentante);
            Coleccion.Add(Nuip);
            Coleccion.Add(CodigoInterno);
            Coleccion.Add(ErrorIdentificacion);
            Coleccion.Add(RUC);
            Coleccion.Add(DNI);
            Coleccion.Add(CarneDiplomatico);
            Coleccion.Add(NitExtranjeria);
            Coleccion.Add(Soc1ExtranjeroSintNitEnColombia);
            Coleccion.Add(Fideicomiso);
            Coleccion.Add(NitNatural);
            Coleccion.Add(PermisoEspecial);
            Coleccion.Add(TarjetaExtranjeria);
            Coleccion.Add(DocumentoIdentificacionExtranjero);
            Coleccion.Add(NITDeOtroPais);
            Coleccion.Add(PermisoProteccionTemporal);
            Coleccion.Add(RegistroCivilNacimiento);
            Coleccion.Add(SalvoConductoPermanencia);
            Coleccion.Add(SinIdentificacionDelExtNiNacional);
        }

        /// <summary>
        /// This property is get-only with a private backing field, so callers cannot swap the
        /// collection object itself.
        /// </summary>
        public static CodNomCollec Coleccion { get { return _ColeccionTipos; } }

        public static CodNom Nit { get { return _Nit; } }

        public static CodNom CedulaCiudadania { get { return _CedulaCiudadania; } }

        public static CodNom CedulaExtranjeria { get { return _CedulaExtranjeria; } }

        public static CodNom TarjetaIdentidad { get { return _TarjetaIdentidad; } }

        /// <summary>
        /// The property and field names differ here: TutorORepresentante against
        /// _TutorORespresentante. A search by the field name will not find this property.
        /// </summary>
        public static CodNom TutorORepresentante { get { return _TutorORespresentante; } }

        public static CodNom Nuip { get { return _Nuip; } }

        public static CodNom Pasaporte { get { return _Pasaporte; } }

        public static CodNom RUT { get { return _RUT; } }

        public static CodNom RUC { get { return _RUC; } }

        public static CodNom DNI { get { return _DNI; } }

        /// <summary>
        /// CodigoInterno returns _CodInterno, whose code is "X".
        /// </summary>
        public static CodNom CodigoInterno { get { return _CodInterno; } }

        public static CodNom ErrorIdentificacion { get { return _ErrorIdentificacion; } }

        public static CodNom CarneDiplomatico { get { return _CarneDiplomatico; } }

        public static CodNom RegistroCivilNacimiento { get { return _RegistroCivilNacimiento; } }

        public static CodNom SalvoConductoPermanencia { get { return _SalvoConductoPermanencia; } }

        public static CodNom NitExtranjeria { get { return _NitExtranjeria; } }

        public static CodNom Soc1ExtranjeroSintNitEnColombia { get { return _Soc1ExtranjeroSintNitEnColombia; } }

        public static CodNom Fideicomiso { get { return _Fideicomiso; } }

        public static CodNom NitNatural { get { return _NitNatural; } }

        public static CodNom PermisoEspecial { get { return _PermisoEspecial; } }

        public static CodNom TarjetaExtranjeria { get { return _TarjetaExtranjeria; } }

        public static CodNom DocumentoIdentificacionExtranjero { get { return _DocumentoIdentificacionExtranjero; } }

        public static CodNom NITDeOtroPais { get { return _NITDeOtroPais; } }

        public static CodNom PermisoProteccionTemporal { get { return _PermisoProteccionTemporal; } }

        public static CodNom SinIdentificacionDelExtNiNacional { get { return _SinIdentificacionDelExtNiNacional; } }

    }
}
