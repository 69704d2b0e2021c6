using System.Xml.Serialization;

namespace ERP.Constants.CRM
{
	/// <summary>
	/// Tabla con posibles estados de las incidencias
	/// </summary>
	public class EstadosIncidencia
	{
		private static CodNomCollec _ColeccionTipos;
        
		private static CodNom _Nueva;
		private static CodNom _NecesitaMasdatos;
		private static CodNom _Aceptada;
		private static CodNom _Asignada;
		private static CodNom _Resuelta;
		private static CodNom _Cerrada;
        /// <summary>
        /// The first arguments abbreviate the names, for example "PendReviCliente" for
        /// PendienteRevisionCliente.
        /// </summary>
        private static CodNom _PendienteRevisionCliente;
        private static CodNom _PendienteRevisionSoporte;
        private static CodNom _PendienteRevisionDesarrollo;


		static EstadosIncidencia()
		{
			_ColeccionTipos = new CodNomCollec();
			_Nueva = new CodNom("Nueva", "Nueva", "1");
			// The first argument "Necesita mas datos" contains spaces and no accent, while the
			// second differs in wording and carries one.
			_NecesitaMasdatos = new CodNom("Necesita mas datos", "Se necesitan más datos", "2");
			_Aceptada = new CodNom("Aceptada", "Aceptada", "3");
			_Asignada = new CodNom("Asignada", "Asignada", "4");
			_Resuelta = new CodNom("Resuelta", "Resuelta", "5");
			_Cerrada = new CodNom("Cerrada", "Cerrada", "6");
            _PendienteRevisionCliente = new CodNom("PendReviCliente", "Pendiente revisión cliente");
            _PendienteRevisionSoporte = new CodNom("PendReviSoporte", "Pendiente revisión soporte");
            _PendienteRevisionDesarrollo = new CodNom("PendReviDesarrollo", "Pendiente revisión desarrollo");


			Coleccion.Add(EstadosIncidencia.Nueva);
			Coleccion.Add(EstadosIncidencia.NecesitaMasdatos);
			Coleccion.Add(EstadosIncidencia.Aceptada);
			Coleccion.Add(EstadosIncidencia.Asignada);
			Coleccion.Add(EstadosIncidencia.Resuelta);
			Coleccion.Add(EstadosIncidencia.Cerrada);

		}

		/// <summary>
		/// Returns the shared collection filled by the static constructor; it has six entries, not
		/// nine.
		/// </summary>
		public static CodNomCollec Coleccion
		{
			get
			{
				return _ColeccionTipos;
			}

		}

		public static CodNom Nueva
		{
			get
			{
				return _Nueva;
			}
		}


		public static CodNom NecesitaMasdatos
		{
			get
			{
				return _NecesitaMasdatos;
			}
		}

		public static CodNom Aceptada
		{
			get
			{
				return _Aceptada;
			}
		}

		public static CodNom Asignada
		{
			get
			{
				return _Asignada;
			}
		}

		public static CodNom Resuelta
		{
			get
			{
				return _Resuelta;
			}
		}

		public static CodNom Cerrada
		{
			get
			{
				return _Cerrada;
			}
		}

        public static CodNom PendienteRevisionCliente
        {
            get
            {
                return _PendienteRevisionCliente;
            }
        }

        public static CodNom PendienteRevisionSoporte
        {
            get
            {
                return _PendienteRevisionSoporte;
            }
        }

        public static CodNom PendienteRevisionDesarrollo
        {
            get
            {
                return _PendienteRevisionDesarrollo;
            }
        }

    }

}
