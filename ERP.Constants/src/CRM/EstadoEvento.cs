/*
 * Holds three event states, Planeada, Realizada and Pendiente, as static CodNom values whose two
 * strings are identical, and the static constructor adds all three to Coleccion.
 */
using System.Xml.Serialization;

namespace ERP.Constants.CRM
{
	public class EstadoEvento
	{
		private static CodNomCollec _ColeccionTipos;

		private static CodNom _Planeada;
		private static CodNom _Realizada;
		private static CodNom _Pendiente;


		static EstadoEvento()
		{
			_ColeccionTipos = new CodNomCollec();
			_Planeada = new CodNom("Planeada", "Planeada");
			_Realizada = new CodNom("Realizada", "Realizada");
			_Pendiente = new CodNom("Pendiente", "Pendiente");

			Coleccion.Add(EstadoEvento.Planeada);
			Coleccion.Add(EstadoEvento.Realizada);
			Coleccion.Add(EstadoEvento.Pendiente);

		}

		/// <summary>
		/// Returns the one shared collection, so anything added through it is seen by every caller.
		/// </summary>
		public static CodNomCollec Coleccion
		{
			get
			{
				return _ColeccionTipos;
			}

		}

		public static CodNom Planeada
		{
			get
			{
				return _Planeada;
			}
		}

		public static CodNom Realizada
		{
			get
			{
				return _Realizada;
			}
		}

		public static CodNom Pendiente
		{
			get
			{
				return _Pendiente;
			}
		}

    }

}
