/*
 * Defines eighteen activity types as static CodNom values and sorts them into two shared
 * collections: Coleccion, with Tarea, Llamada, Reunion and Email, and ColeccionEventos, with the
 * sixteen types other than Tarea and Email. Llamada and Reunion therefore appear in both. EsEvento
 * answers whether a string matches an entry of ColeccionEventos, so it depends on the static
 * constructor having filled that collection, which the runtime guarantees before EsEvento runs.
 */
using System.Xml.Serialization;
using System.Linq; 

namespace ERP.Constants.CRM
{
	/// <summary>
	/// Constantes 
	/// </summary>
	public class TipoActividad
	{
		/// <summary>
		/// Holds the types placed in the general list; EsEvento does not consult it.
		/// </summary>
		private static CodNomCollec _ColeccionTipos;
		/// <summary>
		/// Holds the types that EsEvento treats as events; adding or removing an entry here changes
		/// EsEvento's answer for that entry's Codigo.
		/// </summary>
		private static CodNomCollec _ColeccionEventos;

        private static CodNom _Llamada;
        private static CodNom _Reunion;
        private static CodNom _Tarea;
        private static CodNom _Email;
        private static CodNom _SoporteTelefonico;
        private static CodNom _SoporteChat;
        private static CodNom _CitaPresencial;
        private static CodNom _SeguimientoCaso;
        private static CodNom _ReunionLinea;
        private static CodNom _SoporteTeamViewer;
        private static CodNom _Permiso;
        private static CodNom _CitaMedica;
        private static CodNom _RegistroIngreso;
        private static CodNom _RegistroSalida;
        private static CodNom _Otro;
        private static CodNom _ActividadAdministrativa;
        private static CodNom _CobroCartera;
        private static CodNom _Capacitacion;


		static TipoActividad()
		{
			_ColeccionTipos = new CodNomCollec();
			_ColeccionEventos = new CodNomCollec();

			_Llamada = new CodNom("Llamada", "Llamada");
			_Reunion = new CodNom("Reunion", "Reunión");
			_Tarea = new CodNom("Tarea", "Tarea");
			_Email = new CodNom("Email", "Email");
			_SoporteTelefonico = new CodNom("SoporteTelefonico", "Soporte telefónico");
			_SoporteChat = new CodNom("SoporteChat", "Soporte chat");
			_CitaPresencial = new CodNom("CitaPresencial", "Cita presencial");
			_SeguimientoCaso = new CodNom("SeguimientoCaso", "Seguimiento caso");
			_ReunionLinea = new CodNom("ReunionLinea", "Reunión en línea");
			_SoporteTeamViewer = new CodNom("SoporteTeamViewer", "Soporte TeamViewer");
			_Permiso = new CodNom("Permiso", "Permiso");
			_CitaMedica = new CodNom("CitaMedica", "Cita médica");


			// These six are built the same way as the first twelve, and only ColeccionEventos
			// receives them.
			_RegistroIngreso = new CodNom("RegistroIngreso", "Registro horario de ingreso");
			_RegistroSalida = new CodNom("RegistroSalida", "Registro horario de salida");
			_Otro = new CodNom("Otro", "Otra tarea, evento o actividad");
			_ActividadAdministrativa = new CodNom("ActividadAdministrativa", "Actividad administrativa");
			_CobroCartera = new CodNom("CobroCartera", "Cobro cartera");
			_Capacitacion = new CodNom("Capacitacion", "Capacitación");

			// Coleccion is filled in a different order from the field declarations, with Tarea
			// first.
			Coleccion.Add(TipoActividad.Tarea);
			Coleccion.Add(TipoActividad.Llamada);
			Coleccion.Add(TipoActividad.Reunion);
			Coleccion.Add(TipoActividad.Email);

			// Entries are added in neither declaration nor alphabetical order, for example
			// RegistroSalida before RegistroIngreso; EsEvento only tests membership, so this order
			// does not affect its result.
			ColeccionEventos.Add(TipoActividad.ActividadAdministrativa);
			ColeccionEventos.Add(TipoActividad.CitaPresencial);
			ColeccionEventos.Add(TipoActividad.CitaMedica);
			ColeccionEventos.Add(TipoActividad.CobroCartera);
            ColeccionEventos.Add(TipoActividad.Llamada);
			ColeccionEventos.Add(TipoActividad.Otro);
			ColeccionEventos.Add(TipoActividad.Permiso);
			ColeccionEventos.Add(TipoActividad.Reunion);
			ColeccionEventos.Add(TipoActividad.ReunionLinea);
			ColeccionEventos.Add(TipoActividad.RegistroSalida);
			ColeccionEventos.Add(TipoActividad.RegistroIngreso);
			ColeccionEventos.Add(TipoActividad.SoporteTelefonico);
			ColeccionEventos.Add(TipoActividad.SoporteChat);
			ColeccionEventos.Add(TipoActividad.SeguimientoCaso);
			ColeccionEventos.Add(TipoActividad.SoporteTeamViewer);
			ColeccionEventos.Add(TipoActividad.Capacitacion);

		}

		public static CodNomCollec Coleccion
		{
			get
			{
				return _ColeccionTipos;
			}

		}

		/// <summary>
		/// Returns the same collection instance each time; EsEvento reads the field directly rather
		/// than through this property.
		/// </summary>
		public static CodNomCollec ColeccionEventos
		{
			get
			{
				return _ColeccionEventos;
			}

		}

		/// <summary>
		/// Returns true when some entry of ColeccionEventos has a Codigo equal to tipoactivi under
		/// ordinary string equality, which is case-sensitive and exact. Tarea and Email are the
		/// only types left out of ColeccionEventos, so a match can come only from the other sixteen
		/// entries.
		/// </summary>
		public static bool EsEvento(string tipoactivi)
		{
			// Any text matching no entry falls through to false.
			if (_ColeccionEventos.Any(ev => ev.Codigo == tipoactivi))
			{
				return true;
			}
			return false;
		}


		public static CodNom Llamada
		{
			get
			{
				return _Llamada;
			}
		}

		public static CodNom Reunion
		{
			get
			{
				return _Reunion;
			}
		}

		public static CodNom Tarea
		{
			get
			{
				return _Tarea;
			}
		}

		public static CodNom Email
		{
			get
			{
				return _Email;
			}
		}

		public static CodNom SoporteTelefonico
		{
			get
			{
				return _SoporteTelefonico;
			}
		}

		public static CodNom SoporteChat
		{
			get
			{
				return _SoporteChat;
			}
		}

		public static CodNom CitaPresencial
		{
			get
			{
				return _CitaPresencial;
			}
		}

		public static CodNom SeguimientoCaso
		{
			get
			{
				return _SeguimientoCaso;
			}
		}

		public static CodNom ReunionLinea
		{
			get
			{
				return _ReunionLinea;
			}
		}

        public static CodNom SoporteTeamViewer
        {
            get
            {
                return _SoporteTeamViewer;
            }
        }

        public static CodNom Permiso
		{
			get
			{
				return _Permiso;
			}
		}	

		public static CodNom CitaMedica
		{
			get
			{
				return _CitaMedica;
			}
		}   

        public static CodNom RegistroIngreso
		{
			get
			{
				return _RegistroIngreso;
			}
		}    

        public static CodNom RegistroSalida
		{
			get
			{
				return _RegistroSalida;
			}
		}  

        public static CodNom Otro
		{
			get
			{
				return _Otro;
			}
		}	

        public static CodNom ActividadAdministrativa
		{
			get
			{
				return _ActividadAdministrativa;
			}
		}	

		public static CodNom CobroCartera
		{
			get
			{
				return _CobroCartera;
			}
		}

		public static CodNom Capacitacion
		{
			get
			{
				return _Capacitacion;
			}
		}

	}



}
