/*
 * Data types for attributes, from decimal to date-time, each with its code equal to its name.
 */
using System;

namespace ERP.Constants
{
    public sealed class TipodatoAtributo
    {
        /// <summary>
        /// Everything is set here because get-only auto-properties can be assigned only in the
        /// static constructor. The collection must be created before the Add calls, and each entry
        /// before it is added; otherwise Add would run on a null collection or receive null.
        /// </summary>
        static TipodatoAtributo()
        {
            Coleccion = new CodNomCollec();
            DecimalTipo = new CodNom("Decimal", "Decimal");
            TextTipo = new CodNom("Text", "Text");
            IntegerTipo = new CodNom("Integer", "Integer");
            TrueFalseTipo = new CodNom("TrueFalse", "TrueFalse");
            DateTimeTipo = new CodNom("DateTime", "DateTime");

            Coleccion.Add(DecimalTipo);
            Coleccion.Add(TextTipo);
            Coleccion.Add(IntegerTipo);
            Coleccion.Add(TrueFalseTipo);
            Coleccion.Add(DateTimeTipo);
        }

        public static CodNomCollec Coleccion { get; }
        public static CodNom DecimalTipo { get; }
        public static CodNom TextTipo { get; }
        public static CodNom IntegerTipo { get; }
        public static CodNom TrueFalseTipo { get; }
        public static CodNom DateTimeTipo { get; }
    }
}
