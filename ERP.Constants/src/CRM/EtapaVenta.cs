/*
 * Lists eight sales stages as static CodNom values, from Investigando through the two closed
 * outcomes, and adds all eight to Coleccion in that order. Each value pairs a short string with a
 * longer readable text and is created once by the static constructor, before the additions, so
 * every property and every collection entry refer to the same object.
 */
using System.Xml.Serialization;

namespace ERP.Constants.CRM
{
	/// <summary>
	/// Tabla con posibles etapas de venta
	/// </summary>
	public class EtapaVenta
	{
		private static CodNomCollec _ColeccionTipos;
        
		private static CodNom _Investigando;
		private static CodNom _Calificando;
		private static CodNom _NecesitaAnalisis;
		private static CodNom _PropuEvalua;
        private static CodNom _Analisis;
		private static CodNom _NegoRevisa;
		private static CodNom _CerradaExito;
		private static CodNom _CerradaPerdida;


		static EtapaVenta()
		{
			_ColeccionTipos = new CodNomCollec();
			_Investigando = new CodNom("Investigando", "Investigando");
			_Calificando = new CodNom("Calificando", "Calificando");
			_NecesitaAnalisis = new CodNom("NecesitaAnalisis", "Necesita análisis");
			// The first arguments here are abbreviations, for example "PropuEvalua" for "Propuesta
			// de evaluación" and "NegoRevisa" for "Negociando/Revisando", and they stay free of
			// spaces and accents.
			_PropuEvalua = new CodNom("PropuEvalua", "Propuesta de evaluación");
            _Analisis = new CodNom("Analisis", "Análisis");
			_NegoRevisa = new CodNom("NegoRevisa", "Negociando/Revisando");
			_CerradaExito = new CodNom("CerradaExito", "Cerrada-Éxito");
			_CerradaPerdida = new CodNom("CerradaPerdida", "Cerrada-Perdída");


			Coleccion.Add(EtapaVenta.Investigando);
			Coleccion.Add(EtapaVenta.Calificando);
			Coleccion.Add(EtapaVenta.NecesitaAnalisis);
			Coleccion.Add(EtapaVenta.PropuEvalua);
            // Analisis is added fifth, between PropuEvalua and NegoRevisa, and is a separate value
            // from NecesitaAnalisis with its own first argument.
            Coleccion.Add(EtapaVenta.Analisis);
			Coleccion.Add(EtapaVenta.NegoRevisa);
			Coleccion.Add(EtapaVenta.CerradaExito);
			Coleccion.Add(EtapaVenta.CerradaPerdida);

		}

		public static CodNomCollec Coleccion
		{
			get
			{
				return _ColeccionTipos;
			}

		}

		public static CodNom Investigando
		{
			get
			{
				return _Investigando;
			}
		}


		public static CodNom Calificando
		{
			get
			{
				return _Calificando;
			}
		}

		public static CodNom NecesitaAnalisis
		{
			get
			{
				return _NecesitaAnalisis;
			}
		}

		public static CodNom PropuEvalua
		{
			get
			{
				return _PropuEvalua;
			}
		}

        public static CodNom Analisis
        {
            get
            {
                return _Analisis;
            }
        }

		public static CodNom NegoRevisa
		{
			get
			{
				return _NegoRevisa;
			}
		}


		public static CodNom CerradaExito
		{
			get
			{
				return _CerradaExito;
			}
		}


		public static CodNom CerradaPerdida
		{
			get
			{
				return _CerradaPerdida;
			}
		}

    }

}
