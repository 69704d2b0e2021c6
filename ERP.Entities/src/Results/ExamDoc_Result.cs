/*
 * Holds one flat record of document data as public get/set auto-properties with no logic, so
 * whatever fills or reads it has to do any checking. Nothing here ties vrtotal to vrsubtotal,
 * vriva or the other amounts, so they agree only if the code that sets them makes them agree.
 */
using System;

namespace ERP.Entities.Results
{

	public class ExamDoc_Result
	{
		/// <summary>
		/// fecha and logfecreo are DateTime? and read null when unset, while the plain decimal
		/// amounts below read 0, so a missing date and a missing amount look different to callers.
		/// </summary>
		public Nullable<System.DateTime> fecha { get; set; }
		public Nullable<System.DateTime> logfecreo { get; set; }
		public string logusucreo { get; set; }
		/// <summary>
		/// anulado, revisado and costeado are bool?, so if (anulado == true) treats null like
		/// false, while anulado.Value throws InvalidOperationException when it is null.
		/// </summary>
		public Nullable<bool> anulado { get; set; }
		public string tipo { get; set; }
		public string numero { get; set; }
		public string clasedoc { get; set; }
		public string nomtipodoc { get; set; }
		public string terceroID { get; set; }
		public string nombrecompleto { get; set; }
		public string vendedorID { get; set; }
		public string nomvendedor { get; set; }
		public string cobradorID { get; set; }
		public string nomcobrador { get; set; }
		public Nullable<decimal> vrtotal { get; set; }
		public string DetalleDelDocumento { get; set; }
		public string logpcname { get; set; }
		public string tipoafecta { get; set; }
		public string numafecta { get; set; }
		public Nullable<bool> revisado { get; set; }
		public Nullable<int> numimpre { get; set; }
		public string numexterno { get; set; }
		public string bodegaID { get; set; }
		public string bodega2ID { get; set; }
		/// <summary>
		/// From vriva down, most amounts are plain decimal, so an unset value reads 0 and can't be
		/// told apart from a real 0. vrtotal and tasacambiof are decimal? and read null instead.
		/// </summary>
		public decimal vriva { get; set; }
		public decimal vrretef { get; set; }
		public decimal vrretei { get; set; }
		public decimal vrreteic { get; set; }
		public decimal vrfletes { get; set; }
		public decimal vripocon { get; set; }
		public decimal vrsubtotal { get; set; }
		public decimal vrexcento { get; set; }
		public decimal vrgravado { get; set; }
		public decimal vrdto { get; set; }
		public Nullable<bool> costeado { get; set; }
		public decimal vrretecree { get; set; }
		public int areadatosID { get; set; }
		public int empresaID { get; set; }
		public string tasacambioID { get; set; }
		public Nullable<decimal> tasacambiof { get; set; }
		public decimal vrtotalextranjero { get; set; }
		public string monedaext { get; set; }
		public int id { get; set; }
		public string nomciudadtercero { get; set; }
		public string ccostoID { get; set; }
		public string NombreCcosto { get; set; }
		public string NomEstado { get; set; }
	}
}
