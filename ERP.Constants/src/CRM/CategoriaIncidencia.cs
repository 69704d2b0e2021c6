/*
 * Defines three incident categories as static CodNom values, each built from an identifier-style
 * string and a readable text. The static constructor creates every value and then fills Coleccion
 * with all three, so the properties and the collection hand out the same instances.
 */
using System.Xml.Serialization;

namespace ERP.Constants.CRM
{
	public class CategoriaIncidencia
	{
		private static CodNomCollec _ColeccionTipos;
        
		private static CodNom _GranProblema;
		private static CodNom _ProblemaPequeño;
		private static CodNom _OtroProblema;


		static CategoriaIncidencia()
		{
			_ColeccionTipos = new CodNomCollec();
			_GranProblema = new CodNom("GranProblema", "Gran problema");
			_ProblemaPequeño = new CodNom("ProblemaPequeño", "Pequeño problema");
			_OtroProblema = new CodNom("OtroProblema", "Otro problema");

			// The fields are assigned above, so these getters return the built objects rather than
			// null.
			Coleccion.Add(CategoriaIncidencia.GranProblema);
			Coleccion.Add(CategoriaIncidencia.ProblemaPequeño);
			Coleccion.Add(CategoriaIncidencia.OtroProblema);

		}

		public static CodNomCollec Coleccion
		{
			get
			{
				return _ColeccionTipos;
			}

		}

		public static CodNom GranProblema
		{
			get
			{
				return _GranProblema;
			}
		}


		public static CodNom ProblemaPequeño
		{
			get
			{
				return _ProblemaPequeño;
			}
		}

		public static CodNom OtroProblema
		{
			get
			{
				return _OtroProblema;
			}
		}

    }

}
