namespace ERP.Constants.WMS
{
	/// <summary>
	/// Representa a los diferentes tipos de entradas que se acomodan en almacen
	/// </summary>
	public sealed class TiposEntradaAlmacen
	{
		/// <summary>
		/// Put-away entry types: "M" for dock and "D" for direct.
		/// </summary>
		private static CodNomCollec _Coleccion;
		private static CodNom _Muelle;
		private static CodNom _Directa;

		static TiposEntradaAlmacen()
		{
			_Coleccion = new CodNomCollec();
			// These single-letter codes are only unique within this catalogue. "D" here does not
			// mean the same as "D" for a checking account in TipoCuentaBancariaPlanoBanco.
			_Muelle = new CodNom("M", "Muelle");
			_Directa = new CodNom("D", "Directa");

			Coleccion.Add(Muelle);
			Coleccion.Add(Directa);
		}

		public static CodNomCollec Coleccion { get { return _Coleccion; } }

		public static CodNom Muelle { get { return _Muelle; } }

		public static CodNom Directa { get { return _Directa; } }


	}
}
