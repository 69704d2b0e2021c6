/*
 * Holds six campaign types, from Conferencia to ProgramaDeReferidos, as static CodNom values and
 * adds all six to Coleccion. The static constructor creates each value once before adding it, so
 * the properties and the collection share the same objects.
 */
using System.Xml.Serialization;

namespace ERP.Constants.CRM
{
	public class TipoCampaña
	{
		private static CodNomCollec _ColeccionTipos;

		private static CodNom _Conferencia;
		private static CodNom _Feria;
		private static CodNom _Publicidad;
		private static CodNom _Telemarketing;
		private static CodNom _Emailing;
		private static CodNom _ProgramaDeReferidos;

		static TipoCampaña()
		{
			_ColeccionTipos = new CodNomCollec();
			_Conferencia = new CodNom("Conferencia", "Conferencia");
			_Feria = new CodNom("Feria", "Feria");
			_Publicidad = new CodNom("Publicidad", "Publicidad");
			_Telemarketing = new CodNom("Telemarketing", "Telemarketing");
			_Emailing = new CodNom("Emailing", "Emailing");
			// This is the only first argument made of several words, "ProgramaDeReferidos",
			// written without spaces while the second string has them.
			_ProgramaDeReferidos = new CodNom("ProgramaDeReferidos", "Programa de referidos");

			Coleccion.Add(TipoCampaña.Conferencia);
			Coleccion.Add(TipoCampaña.Feria);
			Coleccion.Add(TipoCampaña.Publicidad);
			Coleccion.Add(TipoCampaña.Telemarketing);
			Coleccion.Add(TipoCampaña.Emailing);
			Coleccion.Add(TipoCampaña.ProgramaDeReferidos);

		}

		/// <summary>
		/// Returns the shared collection; every caller gets the same instance.
		/// </summary>
		public static CodNomCollec Coleccion
		{
			get
			{
				return _ColeccionTipos;
			}

		}

		public static CodNom Conferencia
		{
			get
			{
				return _Conferencia;
			}
		}

		public static CodNom Feria
		{
			get
			{
				return _Feria;
			}
		}

		public static CodNom Publicidad
		{
			get
			{
				return _Publicidad;
			}
		}

		public static CodNom Telemarketing
		{
			get
			{
				return _Telemarketing;
			}
		}

		public static CodNom Emailing
		{
			get
			{
				return _Emailing;
			}
		}

		public static CodNom ProgramaDeReferidos
		{
			get
			{
				return _ProgramaDeReferidos;
			}
		}

    }

}
