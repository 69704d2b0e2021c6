/*
 * Lists nine kinds of CRM record, such as Prospecto, Cliente and Incidencia, as static CodNom
 * values whose two strings are the same word, and adds all nine to Coleccion. The static
 * constructor assigns every field before any Add call, because the properties read those fields
 * directly and would otherwise hand null to the collection.
 */
using System.Xml.Serialization;

namespace ERP.Constants.CRM
{
	public class TipoCrmEntidad
	{
		private static CodNomCollec _ColeccionTipos;
        
		/// <summary>
		/// Some backing fields start lower-case and others upper-case; each property maps to
		/// exactly one of them, for example Prospecto to _prospecto.
		/// </summary>
		private static CodNom _prospecto;
		private static CodNom _cliente;
		private static CodNom _actividad;
		private static CodNom _Oportunidad;
		private static CodNom _Campaña;
		private static CodNom _incidencia;
		private static CodNom _Contacto;
		private static CodNom _Faq;
		private static CodNom _Proveedor;


		static TipoCrmEntidad()
		{
			_ColeccionTipos = new CodNomCollec();
			_prospecto = new CodNom("Prospecto", "Prospecto");
			_cliente = new CodNom("Cliente", "Cliente");
			_actividad = new CodNom("Actividad", "Actividad");
			_Oportunidad = new CodNom("Oportunidad", "Oportunidad");
			_Campaña = new CodNom("Campaña", "Campaña");
			_incidencia = new CodNom("Incidencia", "Incidencia");
			_Contacto = new CodNom("Contacto", "Contacto");
			_Faq = new CodNom("Faq", "Faq");
			_Proveedor = new CodNom("Proveedor", "Proveedor");

			// Contacto is added third, after Cliente, although it is declared after Incidencia, so
			// the collection order is set here and not by the field order.
			Coleccion.Add(TipoCrmEntidad.Prospecto);
			Coleccion.Add(TipoCrmEntidad.Cliente);
			Coleccion.Add(TipoCrmEntidad.Contacto);
			Coleccion.Add(TipoCrmEntidad.Actividad);
			Coleccion.Add(TipoCrmEntidad.Oportunidad);
			Coleccion.Add(TipoCrmEntidad.Campaña);
			Coleccion.Add(TipoCrmEntidad.Incidencia);
			Coleccion.Add(TipoCrmEntidad.Faq);
			Coleccion.Add(TipoCrmEntidad.Proveedor);
		}

		public static CodNomCollec Coleccion
		{
			get
			{
				return _ColeccionTipos;
			}

		}

		public static CodNom Prospecto
		{
			get
			{
				return _prospecto;
			}
		}
		public static CodNom Cliente
		{
			get
			{
				return _cliente;
			}
		}

		public static CodNom Actividad
		{
			get
			{
				return _actividad;
			}
		}
		public static CodNom Oportunidad
		{
			get
			{
				return _Oportunidad;
			}
		}

		public static CodNom Campaña
		{
			get
			{
				return _Campaña;
			}
		}

		public static CodNom Incidencia
		{
			get
			{
				return _incidencia;
			}
		}

		public static CodNom Contacto
		{
			get
			{
				return _Contacto;
			}
		}

		public static CodNom Faq
		{
			get
			{
				return _Faq;
			}
		}

		public static CodNom Proveedor
		{
			get
			{
				return _Proveedor;
			}
		}

    }

}
