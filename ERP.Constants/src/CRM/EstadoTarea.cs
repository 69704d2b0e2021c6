/*
 * Holds six task states as static CodNom values and lists all of them in Coleccion. Every value is
 * built once in the static constructor, which the runtime runs before any member of the class is
 * first used. The fields are assigned before the Add calls, so the collection never receives null.
 */
using System.Xml.Serialization;

namespace ERP.Constants.CRM
{
	public class EstadoTarea
	{
		private static CodNomCollec _ColeccionTipos;

		private static CodNom _NoIniciada;
		private static CodNom _EnProgreso;
		private static CodNom _Completado;
        private static CodNom _PendienteDatos;
		private static CodNom _Retrasado;
		private static CodNom _Planeado;


		static EstadoTarea()
		{
			_ColeccionTipos = new CodNomCollec();
			// The first argument has no spaces while the second does, for example "EnProgreso"
			// against "En Progreso".
			_NoIniciada = new CodNom("NoIniciada", "No Iniciada");
            _EnProgreso = new CodNom("EnProgreso", "En Progreso");
			_Completado = new CodNom("Completado", "Completado");
            _PendienteDatos = new CodNom("PendienteDatos", "Pendiente de datos");
			_Retrasado = new CodNom("Retrasado", "Retrasado");
			_Planeado = new CodNom("Planeado", "Planeado");

			// Values are added in field order, NoIniciada first and Planeado last.
			Coleccion.Add(EstadoTarea.NoIniciada);
			Coleccion.Add(EstadoTarea.EnProgreso);
			Coleccion.Add(EstadoTarea.Completado);
            Coleccion.Add(EstadoTarea.PendienteDatos);
			Coleccion.Add(EstadoTarea.Retrasado);
			Coleccion.Add(EstadoTarea.Planeado);

		}

		public static CodNomCollec Coleccion
		{
			get
			{
				return _ColeccionTipos;
			}

		}

		public static CodNom NoIniciada
		{
			get
			{
				return _NoIniciada;
			}
		}

        public static CodNom EnProgreso
		{
			get
			{
				return _EnProgreso;
			}
		}

		public static CodNom Completado
		{
			get
			{
				return _Completado;
			}
		}

        public static CodNom PendienteDatos
		{
			get
			{
				return _PendienteDatos;
			}
		}

		public static CodNom Retrasado
		{
			get
			{
				return _Retrasado;
			}
		}

		public static CodNom Planeado
		{
			get
			{
				return _Planeado;
			}
		}

    }

}
