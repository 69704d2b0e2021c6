/*
 * Holds three FAQ approval states as static CodNom values, all added to Coleccion by the static
 * constructor.
 */
using System.Xml.Serialization;

namespace ERP.Constants.CRM
{
	public class EstadosFaq
	{
		private static CodNomCollec _ColeccionTipos;

		private static CodNom _Aprobada;
		private static CodNom _PendienteAproba;
		private static CodNom _Rechazada;


		static EstadosFaq()
		{
			_ColeccionTipos = new CodNomCollec();
			_Aprobada = new CodNom("Aprobada", "Aprobada");
			// The first argument, "PendiAprobacion", differs from the property name
			// PendienteAproba; renaming the property does not change this string.
			_PendienteAproba = new CodNom("PendiAprobacion", "Pendiente aprobación");
			_Rechazada = new CodNom("Rechazada", "Faq rechazada");

			Coleccion.Add(EstadosFaq.Aprobada);
			Coleccion.Add(EstadosFaq.PendienteAproba);
			Coleccion.Add(EstadosFaq.Rechazada);

		}

		public static CodNomCollec Coleccion
		{
			get
			{
				return _ColeccionTipos;
			}

		}

		public static CodNom Aprobada
		{
			get
			{
				return _Aprobada;
			}
		}

		public static CodNom PendienteAproba
		{
			get
			{
				return _PendienteAproba;
			}
		}

		public static CodNom Rechazada
		{
			get
			{
				return _Rechazada;
			}
		}

    }

}
