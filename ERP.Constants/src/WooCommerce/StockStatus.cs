namespace ERP.Constants.WooCommerce
{
	/// <summary>
	/// Representa a la clase de stock de un producto respecto a los decritos en la API de WooCommerce
	/// </summary>
	public sealed class StockStatus
	{
		/// <summary>
		/// Collection of the three stock states, in the order they are added below.
		/// </summary>
		private static CodNomCollec _ColeccionClases;

		static StockStatus()
		{
			_ColeccionClases = new CodNomCollec();
			// The codes are the lowercase literals used by the WooCommerce API, so they must stay
			// exactly as written. The getter-only properties can be assigned only here, in the
			// static constructor.
			OnBackOrder = new CodNom("onbackorder", "Reservado para pedido");
			OutOfStock = new CodNom("outofstock", "Fuera de stock");
			InStock = new CodNom("instock", "En stock ó existe inventario");
			Coleccion.Add(OnBackOrder);
			Coleccion.Add(OutOfStock);
			Coleccion.Add(InStock);
		}

		public static CodNomCollec Coleccion { get { return _ColeccionClases; } }

		public static CodNom OnBackOrder { get; }

		public static CodNom OutOfStock { get; }

		public static CodNom InStock { get; }
	}
}
