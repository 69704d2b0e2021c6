/*
 * Defines twelve fixed document states, each a CodNom pairing a short code such as "E" or "AD"
 * with a label, and publishes them through Coleccion. Every property is get-only, so the static
 * constructor is the only place they can be assigned. It runs once, before any member is first
 * used, creating each state and then adding all twelve to Coleccion.
 */
namespace ERP.Constants
{
    public sealed class EstadosDocLocales
    {
        /// <summary>
        /// Filled once by the static constructor; its enumeration order follows the Add calls, not
        /// the order the properties are declared in.
        /// </summary>
        public static CodNomCollec Coleccion { get; }

        public static CodNom Enviado { get; }

        public static CodNom NoEnviado { get; }

        public static CodNom AprobacionCompletada { get; }

        public static CodNom AdjuntosNoEnviados { get; }

        public static CodNom NoReenviado { get; }

        public static CodNom Temporal { get; }

        public static CodNom Bloqueado { get; }

        public static CodNom ProblemasNumeracion { get; }

        public static CodNom PeriodoCerrado { get; }

        public static CodNom ErrorDeComunicacion { get; }

        public static CodNom NoEmitidoElectronicamente { get; }

        public static CodNom NoProcesadoEnServidor { get; }

        static EstadosDocLocales()
        {
            // The Add calls further down go through this property, so it has to be assigned before
            // them.
            Coleccion = new CodNomCollec();
            Enviado = new CodNom("E", "enviado");
            NoEnviado = new CodNom("N", "no enviado");
            AprobacionCompletada = new CodNom("A", "aprobación completada");
            AdjuntosNoEnviados = new CodNom("AD", "adjuntos no enviados");
            NoReenviado = new CodNom("R", "no reenviado");
            Temporal = new CodNom("T", "Temporal");
            Bloqueado = new CodNom("B", "bloqueado");
            ProblemasNumeracion = new CodNom("P", "problemas numeración");
            PeriodoCerrado = new CodNom("C", "fecha de periodo cerrado");
            ErrorDeComunicacion = new CodNom("W", "error de comunicación");
            NoEmitidoElectronicamente = new CodNom("X", "no emitido electronicamente");
            NoProcesadoEnServidor = new CodNom("Z", "no procesado en servidor");
            // Enumeration order is E, N, R, T, B, C, P, W, Z, X, A, AD, so AprobacionCompletada
            // and AdjuntosNoEnviados come last.
            Coleccion.Add(Enviado);
            Coleccion.Add(NoEnviado);
            Coleccion.Add(NoReenviado);
            Coleccion.Add(Temporal);
            Coleccion.Add(Bloqueado);
            Coleccion.Add(PeriodoCerrado);
            Coleccion.Add(ProblemasNumeracion);
            Coleccion.Add(ErrorDeComunicacion);
            Coleccion.Add(NoProcesadoEnServidor);
            Coleccion.Add(NoEmitidoElectronicamente);
            Coleccion.Add(AprobacionCompletada);
            Coleccion.Add(AdjuntosNoEnviados);
        }
    }
}
