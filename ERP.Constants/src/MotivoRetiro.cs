/*
 * Defines three reasons for leaving: voluntary, contract termination and dismissal without just
 * cause, coded V, J and S. They are built once in the static constructor and added to Coleccion in
 * that order.
 */
namespace ERP.Constants
{
    public sealed class MotivoRetiro
    {
        public MotivoRetiro() {; }

        private static CodNomCollec _Coleccion;
        private static CodNom _Voluntario;
        private static CodNom _JustaCausa;
        private static CodNom _SinJustaCausa;
        static MotivoRetiro()
        {
            _Coleccion = new CodNomCollec();
            _Voluntario = new CodNom("V", "Retiro voluntario");
            // The property JustaCausa carries the label 'Terminación del contrato', not a label
            // that names just cause.
            _JustaCausa = new CodNom("J", "Terminación del contrato");
            _SinJustaCausa = new CodNom("S", "Despido sin justa causa");

            Coleccion.Add(Voluntario);
            Coleccion.Add(JustaCausa);
            Coleccion.Add(SinJustaCausa);
        }

        public static CodNomCollec Coleccion
        {
            get { return _Coleccion; }
        }
        public static CodNom Voluntario
        {
            get { return _Voluntario; }
        }
        public static CodNom JustaCausa
        {
            get { return _JustaCausa; }
        }
        public static CodNom SinJustaCausa
        {
            get { return _SinJustaCausa; }
        }
    }
} 
