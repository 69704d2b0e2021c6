/*
 * Holds four incident urgency levels as static CodNom values and adds all four to Coleccion, Menor
 * first and Critica last.
 */
using System.Xml.Serialization;

namespace ERP.Constants.CRM
{
	public class UrgenciaIncidencia
	{
		private static CodNomCollec _ColeccionTipos;
        
		private static CodNom _menor;
		private static CodNom _Mayor;
		private static CodNom _caracteristica;
		private static CodNom _critica;


		static UrgenciaIncidencia()
		{
			_ColeccionTipos = new CodNomCollec();
			_menor = new CodNom("Menor", "Menor");
			_Mayor = new CodNom("Mayor", "Mayor");
			// The first strings drop the accents the second ones carry: "Caracteristica" pairs
			// with "Característica", and "Critica" with "Crítica".
			_caracteristica = new CodNom("Caracteristica", "Característica");
			_critica = new CodNom("Critica", "Crítica");

			Coleccion.Add(UrgenciaIncidencia.Menor);
			Coleccion.Add(UrgenciaIncidencia.Mayor);
			Coleccion.Add(UrgenciaIncidencia.Caracteristica);
			Coleccion.Add(UrgenciaIncidencia.Critica);

		}

		/// <summary>
		/// Each call returns the same collection filled by the static constructor.
		/// </summary>
		public static CodNomCollec Coleccion
		{
			get
			{
				return _ColeccionTipos;
			}

		}

		public static CodNom Menor
		{
			get
			{
				return _menor;
			}
		}

		public static CodNom Mayor
		{
			get
			{
				return _Mayor;
			}
		}


		public static CodNom Caracteristica
		{
			get
			{
				return _caracteristica;
			}
		}

		public static CodNom Critica
		{
			get
			{
				return _critica;
			}
		}
    }

}
