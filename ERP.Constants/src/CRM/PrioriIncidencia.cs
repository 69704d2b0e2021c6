/*
 * Holds four incident priorities, Baja, Normal, Alta and Urgente, as static CodNom values whose
 * two strings are identical, and adds them to Coleccion from lowest to highest.
 */
using System.Xml.Serialization;

namespace ERP.Constants.CRM
{
	public class PrioriIncidencia
	{
		private static CodNomCollec _ColeccionTipos;
        
		private static CodNom _Baja;
		private static CodNom _Normal;
		private static CodNom _Alta;
		private static CodNom _Urgente;


		static PrioriIncidencia()
		{
			// The collection must exist before the Add calls below, which reach it through
			// Coleccion.
			_ColeccionTipos = new CodNomCollec();
			_Baja = new CodNom("Baja", "Baja");
			_Normal = new CodNom("Normal", "Normal");
			_Alta = new CodNom("Alta", "Alta");
			_Urgente = new CodNom("Urgente", "Urgente");

			Coleccion.Add(PrioriIncidencia.Baja);
			Coleccion.Add(PrioriIncidencia.Normal);
			Coleccion.Add(PrioriIncidencia.Alta);
			Coleccion.Add(PrioriIncidencia.Urgente);

		}

		/// <summary>
		/// Every call returns the same collection object.
		/// </summary>
		public static CodNomCollec Coleccion
		{
			get
			{
				return _ColeccionTipos;
			}

		}

		public static CodNom Baja
		{
			get
			{
				return _Baja;
			}
		}

		public static CodNom Normal
		{
			get
			{
				return _Normal;
			}
		}

		public static CodNom Alta
		{
			get
			{
				return _Alta;
			}
		}

		public static CodNom Urgente
		{
			get
			{
				return _Urgente;
			}
		}


    }

}
