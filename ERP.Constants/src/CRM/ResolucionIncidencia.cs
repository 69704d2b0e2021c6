/*
 * Defines nine incident resolutions as static CodNom values and adds all nine to Coleccion in
 * declaration order. The static constructor assigns every field before the first Add, so the
 * collection never receives an unassigned value. Several first arguments are whole phrases with
 * spaces, so a property name such as NoReproducible does not equal its string "No reproducible".
 */
using System.Xml.Serialization;

namespace ERP.Constants.CRM
{
	public class ResolucionIncidencia
	{
		private static CodNomCollec _ColeccionTipos;
        
		private static CodNom _Abierta;
		private static CodNom _Corregida;
		private static CodNom _Reabierta;
		private static CodNom _NoReproducible;
		private static CodNom _NoCorregible;
        private static CodNom _Duplicada;
		private static CodNom _Noincidencia;
		private static CodNom _Aplazada;
		private static CodNom _NoArreglara;


		static ResolucionIncidencia()
		{
			_ColeccionTipos = new CodNomCollec();
			// Abierta and Reabierta are separate entries with distinct first arguments.
			_Abierta = new CodNom("Abierta", "Abierta");
			_Corregida = new CodNom("Corregida", "Corregida");
			_Reabierta = new CodNom("Reabierta", "Reabierta");
			// The two strings differ for some entries: Noincidencia has "No es incidencia" against
			// "No es una incidencia", and NoArreglara's first string lacks the accent its second
			// carries.
			_NoReproducible = new CodNom("No reproducible", "No reproducible");
			_NoCorregible = new CodNom("No es corregible", "No es corregible");
			_Duplicada = new CodNom("Duplicada", "Duplicada");
			_Noincidencia = new CodNom("No es incidencia", "No es una incidencia");
			_Aplazada = new CodNom("Aplazada", "Aplazada");
			_NoArreglara = new CodNom("No se arreglara", "No se arreglará");

			Coleccion.Add(ResolucionIncidencia.Abierta);
			Coleccion.Add(ResolucionIncidencia.Corregida);
			Coleccion.Add(ResolucionIncidencia.Reabierta);
			Coleccion.Add(ResolucionIncidencia.NoReproducible);
			Coleccion.Add(ResolucionIncidencia.NoCorregible);
			Coleccion.Add(ResolucionIncidencia.Duplicada);
			Coleccion.Add(ResolucionIncidencia.Noincidencia);
			Coleccion.Add(ResolucionIncidencia.Aplazada);
			Coleccion.Add(ResolucionIncidencia.NoArreglara);

		}

		/// <summary>
		/// Returns the single shared collection holding all nine values.
		/// </summary>
		public static CodNomCollec Coleccion
		{
			get
			{
				return _ColeccionTipos;
			}

		}

		public static CodNom Abierta
		{
			get
			{
				return _Abierta;
			}
		}

		public static CodNom Corregida
		{
			get
			{
				return _Corregida;
			}
		}

		public static CodNom Reabierta
		{
			get
			{
				return _Reabierta;
			}
		}

		public static CodNom NoReproducible
		{
			get
			{
				return _NoReproducible;
			}
		}

		public static CodNom NoCorregible
		{
			get
			{
				return _NoCorregible;
			}
		}

		public static CodNom Duplicada
		{
			get
			{
				return _Duplicada;
			}
		}

		public static CodNom Noincidencia
		{
			get
			{
				return _Noincidencia;
			}
		}

		public static CodNom Aplazada
		{
			get
			{
				return _Aplazada;
			}
		}

		public static CodNom NoArreglara
		{
			get
			{
				return _NoArreglara;
			}
		}

    }

}
