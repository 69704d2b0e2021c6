/*
 * Holds three activity priorities as static CodNom values and adds them to Coleccion from highest,
 * Alto, to lowest, Bajo, the reverse of the order PrioriIncidencia uses.
 */
using System.Xml.Serialization;

namespace ERP.Constants.CRM
{
	public class PrioridadActivi
	{
		private static CodNomCollec _ColeccionTipos;

		private static CodNom _Alto;
		private static CodNom _Medio;
		private static CodNom _Bajo;

		static PrioridadActivi()
		{
			// Created first because the Add calls below reach it through Coleccion.
			_ColeccionTipos = new CodNomCollec();
			_Alto = new CodNom("Alto", "Alto");
			_Medio = new CodNom("Medio", "Medio");
			_Bajo = new CodNom("Bajo", "Bajo");

			Coleccion.Add(PrioridadActivi.Alto);
			Coleccion.Add(PrioridadActivi.Medio);
			Coleccion.Add(PrioridadActivi.Bajo);

		}

		public static CodNomCollec Coleccion
		{
			get
			{
				return _ColeccionTipos;
			}

		}

		public static CodNom Alto
		{
			get
			{
				return _Alto;
			}
		}


		public static CodNom Medio
		{
			get
			{
				return _Medio;
			}
		}

		public static CodNom Bajo
		{
			get
			{
				return _Bajo;
			}
		} 
    }

}
