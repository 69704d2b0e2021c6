/*
 * Holds one flat row of codes, names, decimal values, the int classifiers dimensionmeta and
 * clasemeta, and an fdesde to fhasta DateTime range, with no logic. The numeric values are
 * independent, so nothing here derives the percentage properties from valormeta and valorcumplido.
 */
using System;

namespace ERP.Entities.Results
{

	public class InfMetas_Result
	{
		public string vendedorID { get; set; }
		public string NombreMeta { get; set; }
		public string ValorDimensionMeta { get; set; }
		public decimal valormeta { get; set; }
		public decimal valorcumplido { get; set; }
		/// <summary>
		/// porcencumplimiento is decimal? and reads null when unset, while
		/// porcencumplimientoAbsoluto is plain decimal and reads 0. A caller that derives them by
		/// dividing valorcumplido by valormeta must guard a valormeta of 0, since decimal division
		/// by zero throws DivideByZeroException.
		/// </summary>
		public Nullable<decimal> porcencumplimiento { get; set; }
		public decimal porcencumplimientoAbsoluto { get; set; }
		public Nullable<decimal> porcencumplimientoAbsolutoFaltante { get; set; }
		public Nullable<decimal> ValorMetaAcumuladaAHoy { get; set; }
		public Nullable<decimal> EstadoDiarioAcumuladoCumplimientoAHoy { get; set; }
		public int empresaID { get; set; }
		public string nomvendedor { get; set; }
		public string CodigoDimensionMeta { get; set; }
		public int dimensionmeta { get; set; }
		public int clasemeta { get; set; }
		public string NombreClaseMeta { get; set; }
		public string NombreDimensionMeta { get; set; }
		/// <summary>
		/// fdesde and fhasta are non-nullable, so unset values read DateTime.MinValue, and nothing
		/// checks that fdesde is not after fhasta.
		/// </summary>
		public System.DateTime fdesde { get; set; }
		public System.DateTime fhasta { get; set; }
		public string NomGrupoPadre { get; set; }
		public string NomSubGrupo { get; set; }
		public string NomMarca { get; set; }
		public string marcaID { get; set; }
		public string grupopadreID { get; set; }
		public string subgrupoID { get; set; }
		public string grupoID { get; set; }
		public string nombreGrupo { get; set; }
		public string articuloID { get; set; }
		public string NombreArticulo { get; set; }
		public string NombreLinea { get; set; }
	}
}
