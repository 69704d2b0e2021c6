/*
 * Defines twenty-six CodNom values, one per letter from A to Z. Each value uses its letter as the
 * code and "Secuencia " followed by that letter as the name. Each value is built once in a private
 * static field initializer and is exposed through a read-only static property, so callers always
 * get the same instance. The static constructor then appends all twenty-six values to the shared
 * Coleccion in alphabetical order. C# runs the field initializers in declaration order before the
 * constructor body, and runs the whole type initializer before any static member is first used, so
 * a caller from outside the class finds Coleccion already filled.
 */
using ERP;

namespace ERP.Constants
{
    /// <summary>
    /// All members are static, so Coleccion and every letter value are single shared instances that
    /// every caller in the process works with.
    /// </summary>
    public sealed class SecuenciaLetras
    {
        /// <summary>
        /// Starts empty. Only the static constructor below adds entries to it, and it does so after
        /// every letter field has been initialized.
        /// </summary>
        private static CodNomCollec _col = new CodNomCollec();

        /// <summary>
        /// Returns the field itself, not a new collection, so every caller sees the same contents.
        /// </summary>
        public static CodNomCollec Coleccion { get { return SecuenciaLetras._col; } }

        /// <summary>
        /// The first argument is the single uppercase letter and the second is "Secuencia " plus
        /// that letter. The last two arguments are null here and in every other letter field of the
        /// class.
        /// </summary>
        private static CodNom _SecuenciaA = new CodNom("A", "Secuencia A", null, null);

        /// <summary>
        /// Like the other twenty-five letter properties, this one returns the field set at type
        /// initialization. The same reference is what the static constructor passes to
        /// Coleccion.Add.
        /// </summary>
        public static CodNom SecuenciaA { get { return SecuenciaLetras._SecuenciaA; } }

        private static CodNom _SecuenciaB = new CodNom("B", "Secuencia B", null, null);

        public static CodNom SecuenciaB { get { return SecuenciaLetras._SecuenciaB; } }

        private static CodNom _SecuenciaC = new CodNom("C", "Secuencia C", null, null);

        public static CodNom SecuenciaC { get { return SecuenciaLetras._SecuenciaC; } }

        private static CodNom _SecuenciaD = new CodNom("D", "Secuencia D", null, null);

        public static CodNom SecuenciaD { get { return SecuenciaLetras._SecuenciaD; } }

        private static CodNom _SecuenciaE = new CodNom("E", "Secuencia E", null, null);

        public static CodNom SecuenciaE { get { return SecuenciaLetras._SecuenciaE; } }

        private static CodNom _SecuenciaF = new CodNom("F", "Secuencia F", null, null);

        public static CodNom SecuenciaF { get { return SecuenciaLetras._SecuenciaF; } }

        private static CodNom _SecuenciaG = new CodNom("G", "Secuencia G", null, null);

        public static CodNom SecuenciaG { get { return SecuenciaLetras._SecuenciaG; } }

        private static CodNom _SecuenciaH = new CodNom("H", "Secuencia H", null, null);

        public static CodNom SecuenciaH { get { return SecuenciaLetras._SecuenciaH; } }

        private static CodNom _SecuenciaI = new CodNom("I", "Secuencia I", null, null);

        public static CodNom SecuenciaI { get { return SecuenciaLetras._SecuenciaI; } }

        private static CodNom _SecuenciaJ = new CodNom("J", "Secuencia J", null, null);

        public static CodNom SecuenciaJ { get { return SecuenciaLetras._SecuenciaJ; } }

        private static CodNom _SecuenciaK = new CodNom("K", "Secuencia K", null, null);

        public static CodNom SecuenciaK { get { return SecuenciaLetras._SecuenciaK; } }

        private static CodNom _SecuenciaL = new CodNom("L", "Secuencia L", null, null);

        public static CodNom SecuenciaL { get { return SecuenciaLetras._SecuenciaL; } }

        private static CodNom _SecuenciaM = new CodNom("M", "Secuencia M", null, null);

        public static CodNom SecuenciaM { get { return SecuenciaLetras._SecuenciaM; } }

        /// <summary>
        /// The letters run in plain alphabetical order with no gaps or repeats. Every code is
        /// distinct, and each is a single character.
        /// </summary>
        private static CodNom _SecuenciaN = new CodNom("N", "Secuencia N", null, null);

        public static CodNom SecuenciaN { get { return SecuenciaLetras._SecuenciaN; } }

        private static CodNom _SecuenciaO = new CodNom("O", "Secuencia O", null, null);

        public static CodNom SecuenciaO { get { return SecuenciaLetras._SecuenciaO; } }

        private static CodNom _SecuenciaP = new CodNom("P", "Secuencia P", null, null);

        public static CodNom SecuenciaP { get { return SecuenciaLetras._SecuenciaP; } }

        private static CodNom _SecuenciaQ = new CodNom("Q", "Secuencia Q", null, null);

        public static CodNom SecuenciaQ { get { return SecuenciaLetras._SecuenciaQ; } }

        private static CodNom _SecuenciaR = new CodNom("R", "Secuencia R", null, null);

        public static CodNom SecuenciaR { get { return SecuenciaLetras._SecuenciaR; } }

        private static CodNom _SecuenciaS = new CodNom("S", "Secuencia S", null, null);

        public static CodNom SecuenciaS { get { return SecuenciaLetras._SecuenciaS; } }

        private static CodNom _SecuenciaT = new CodNom("T", "Secuencia T", null, null);

        public static CodNom SecuenciaT { get { return SecuenciaLetras._SecuenciaT; } }

        private static CodNom _SecuenciaU = new CodNom("U", "Secuencia U", null, null);

        public static CodNom SecuenciaU { get { return SecuenciaLetras._SecuenciaU; } }

        private static CodNom _SecuenciaV = new CodNom("V", "Secuencia V", null, null);

        public static CodNom SecuenciaV { get { return SecuenciaLetras._SecuenciaV; } }

        private static CodNom _SecuenciaW = new CodNom("W", "Secuencia W", null, null);

        public static CodNom SecuenciaW { get { return SecuenciaLetras._SecuenciaW; } }

        private static CodNom _SecuenciaX = new CodNom("X", "Secuencia X", null, null);

        public static CodNom SecuenciaX { get { return SecuenciaLetras._SecuenciaX; } }

        private static CodNom _SecuenciaY = new CodNom("Y", "Secuencia Y", null, null);

        public static CodNom SecuenciaY { get { return SecuenciaLetras._SecuenciaY; } }

        /// <summary>
        /// Z closes the range. A new value needs a field, a property and its own Add line in the
        /// static constructor; without the Add line it is still reachable through its property but
        /// does not reach Coleccion.
        /// </summary>
        private static CodNom _SecuenciaZ = new CodNom("Z", "Secuencia Z", null, null);

        public static CodNom SecuenciaZ { get { return SecuenciaLetras._SecuenciaZ; } }


        /// <summary>
        /// Runs once, after every field initializer above and before any static member is first
        /// accessed, so each Add receives a value that already exists. The twenty-six calls go in
        /// order from A to Z.
        /// </summary>
        static SecuenciaLetras()
        {
            // Reads through the property rather than the field. Both yield the same instance,
            // because the field is already set when this body runs.
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaA);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaB);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaC);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaD);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaE);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaF);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaG);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaH);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaI);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaJ);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaK);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaL);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaM);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaN);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaO);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaP);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaQ);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaR);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaS);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaT);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaU);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaV);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaW);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaX);
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaY);
            // Last of the twenty-six Add calls. After it returns, Coleccion has been given every
            // letter from A to Z exactly once.
            SecuenciaLetras.Coleccion.Add(SecuenciaLetras.SecuenciaZ);
        }
    }
}
