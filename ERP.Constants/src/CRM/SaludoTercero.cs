/*
 * Holds five forms of address for third parties as static CodNom values, each built from a short
 * string and the same text followed by a period.
 */
using System.Xml.Serialization;

namespace ERP.Constants.CRM
{
	/// <summary>
	/// Clase que contiene saludos de tercero (personas)
	/// </summary>
	public class SaludoTercero
	{
		private static CodNomCollec _ColeccionTipos;
        
		private static CodNom _Sr;
		private static CodNom _Sra;
		private static CodNom _Srta;
		private static CodNom _Dr;
		private static CodNom _Prof;


		static SaludoTercero()
		{
			_ColeccionTipos = new CodNomCollec();
			_Sr = new CodNom("Sr", "Sr.");
			_Sra = new CodNom("Sra", "Sra.");
			_Srta = new CodNom("Srta", "Srta.");
			_Dr = new CodNom("Dr", "Dr.");
			// Prof is built like the others but is not added to Coleccion, so it is reachable only
			// through the Prof property.
			_Prof = new CodNom("Prof", "Prof.");


			// Coleccion therefore ends up with four entries, Sr through Dr.
			Coleccion.Add(SaludoTercero.Sr);
			Coleccion.Add(SaludoTercero.Sra);
			Coleccion.Add(SaludoTercero.Srta);
			Coleccion.Add(SaludoTercero.Dr);

		}

		public static CodNomCollec Coleccion
		{
			get
			{
				return _ColeccionTipos;
			}

		}

		public static CodNom Sr
		{
			get
			{
				return _Sr;
			}
		}

		public static CodNom Sra
		{
			get
			{
				return _Sra;
			}
		}

		public static CodNom Srta
		{
			get
			{
				return _Srta;
			}
		}

		public static CodNom Dr
		{
			get
			{
				return _Dr;
			}
		}

		public static CodNom Prof
		{
			get
			{
				return _Prof;
			}
		}

    }

}
