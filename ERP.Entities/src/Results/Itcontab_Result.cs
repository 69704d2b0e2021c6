namespace ERP.Entities.Results
{
    /// <summary>
    /// One accounting movement line; debit and credit are separate non-null decimals.
    /// </summary>
    public class Itcontab_Result
    {
        /// <summary>
        /// Cuentaa contable
        /// </summary>
        public string cuentaID { get; set; }
        /// <summary>
        /// Descripción del movimiento contable
        /// </summary>
        public string detalle { get; set; }
        /// <summary>
        /// Valor débito
        /// </summary>
        public decimal debito { get; set; }
        /// <summary>
        /// Valor crédito
        /// </summary>
        public decimal credito { get; set; }
        /// <summary>
        /// Nombre del Tercero
        /// </summary>
        public string nomtercero { get; set; }

        public string articuloID { get; set; }

        public string nomarticulo { get; set; }
        /// <summary>
        /// Presentación del artículo
        /// </summary>
        public string presentacion { get; set; }
        /// <summary>
        /// Cantidad del artículo
        /// </summary>
        public decimal cantidad { get; set; }

        public string nombodega { get; set; }

        public string nomccosto { get; set; }

        /// <summary>
        /// Kept as text, so callers must parse it themselves.
        /// </summary>
        public string cuotadocr { get; set; }

        /// <summary>
        /// Declared as string here, unlike the int document ids in other result types.
        /// </summary>
        public string docrelaID { get; set; }
        /// <summary>
        /// Valor base para cálculo de impuesto
        /// </summary>
        public decimal @base { get; set; }

        public decimal? base2 { get; set; }
        /// <summary>
        /// Indica si es movimiento automático
        /// </summary>
        public bool auto { get; set; }

        /// <summary>
        /// ref1 to ref3 are free reference fields with no logic attached.
        /// </summary>
        public string ref1 { get; set; }

        public string ref2 { get; set; }

        public string ref3 { get; set; }
        /// <summary>
        /// Id del area de datos
        /// </summary>
        public int areadatosID { get; set; }
        /// <summary>
        /// Nombre de area de datos
        /// </summary>
        public string nomareadatos { get; set; }
        /// <summary>
        /// Nombre de cuenta contable
        /// </summary>
        public string nomcuenta { get; set; }
        /// <summary>
        /// Valor débito extranjero
        /// </summary>
        public decimal? debitoex { get; set; }
        /// <summary>
        /// Valor crédito extranjero
        /// </summary>
        public decimal? creditoex { get; set; }
    }
}
