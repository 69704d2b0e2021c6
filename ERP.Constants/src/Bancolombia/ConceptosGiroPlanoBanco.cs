/*
 * Holds the giro concepts for the Bancolombia payment file as nine static CodNom values, each
 * pairing a code string with a description, plus a CodNomCollec that the static constructor fills
 * with all nine. The properties only return the fields assigned in that constructor. The runtime
 * runs that constructor once, before any static member is first used, so Coleccion is already
 * populated when read.
 */
namespace ERP.Constants.Bancolombia
{
	/// <summary>
	/// Indica los conceptos de giro que se pueden incluir en el plano de pagos bancolombia
	/// </summary>
	public sealed class ConceptosGiroPlanoBanco
	{
		private static CodNomCollec _col;
		private static CodNom _PagoPrestadoresOrdinariosServiciosSalud;
		private static CodNom _PagoPrestadoresExtraOrdinariosServiciosSalud;
		private static CodNom _DevolucionAportes;
		private static CodNom _PrestacionesEconomicas;
		private static CodNom _GastosAdministrativosPropiosEPS;
		private static CodNom _CostosFinancieroConvenioBancario;
		private static CodNom _PagoAlOperadorDeInformacion;
		private static CodNom _PagoNomina;
		private static CodNom _Ninguno;

		/// <summary>
		/// Each field is assigned before the Add calls, because Add receives the property values
		/// and those properties read the fields. Swapping the two blocks would add nulls.
		/// </summary>
		static ConceptosGiroPlanoBanco()
		{

			// This is created first because Coleccion returns this field and every Add call below
			// goes through it.
			_col = new CodNomCollec();
			_PagoPrestadoresOrdinariosServiciosSalud = new CodNom("01", "Pago a Prestadores de Servicios de Salud, proveedores de insumos y/o suministros relacionados con la atención en salud");
			_PagoPrestadoresExtraOrdinariosServiciosSalud = new CodNom("02", "Pago a Prestadores de Servicios de Salud, proveedores de insumos y/o suministros relacionados con la atención en salud por servicios extraordinarios en salud");
			_DevolucionAportes = new CodNom("03", "Devolución aportes");
			_PrestacionesEconomicas = new CodNom("04", "Prestaciones económicas");
			_GastosAdministrativosPropiosEPS = new CodNom("05", "Gastos Administrativos propios de la EPS");
			_CostosFinancieroConvenioBancario = new CodNom("06", "Costo financiero convenio bancario de recaudo y pago");
			_PagoAlOperadorDeInformacion = new CodNom("07", "Pago al Operador de información");
			_PagoNomina = new CodNom("08", "Pago nomina");
			// Ninguno is the one entry whose code is an empty string rather than a two-digit code
			// from "01" to "08". It is still added to the collection.
			_Ninguno = new CodNom("", "Ninguno");

			// There are nine entries, added in declaration order, with Ninguno last.
			Coleccion.Add(PagoPrestadoresOrdinariosServiciosSalud);
			Coleccion.Add(PagoPrestadoresExtraOrdinariosServiciosSalud);
			Coleccion.Add(DevolucionAportes);
			Coleccion.Add(PrestacionesEconomicas);
			Coleccion.Add(GastosAdministrativosPropiosEPS);
			Coleccion.Add(CostosFinancieroConvenioBancario);
			Coleccion.Add(PagoAlOperadorDeInformacion);
			Coleccion.Add(PagoNomina);
			Coleccion.Add(Ninguno);

		}

		public static CodNomCollec Coleccion { get { return _col; } }

		public static CodNom PagoPrestadoresOrdinariosServiciosSalud { get { return _PagoPrestadoresOrdinariosServiciosSalud; } }

		public static CodNom PagoPrestadoresExtraOrdinariosServiciosSalud { get { return _PagoPrestadoresExtraOrdinariosServiciosSalud; } }

		public static CodNom DevolucionAportes { get { return _DevolucionAportes; } }

		public static CodNom PrestacionesEconomicas { get { return _PrestacionesEconomicas; } }

		public static CodNom GastosAdministrativosPropiosEPS { get { return _GastosAdministrativosPropiosEPS; } }

		public static CodNom CostosFinancieroConvenioBancario { get { return _CostosFinancieroConvenioBancario; } }

		public static CodNom PagoAlOperadorDeInformacion { get { return _PagoAlOperadorDeInformacion; } }

		public static CodNom PagoNomina { get { return _PagoNomina; } }

		public static CodNom Ninguno { get { return _Ninguno; } }
	}
}
