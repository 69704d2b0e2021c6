namespace ERP.Entities.Results
{
    /// <summary>
    /// A sales goal versus its achievement; pcumplimiento is stored and not computed from
    /// vrobjetivo and vrcumplido.
    /// </summary>
    public class objvenresultado_Result
    {
        /// <summary>
        /// Id registro
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// Vendedor
        /// </summary>
        public string vendedorID { get; set; }
        /// <summary>
        /// % o $
        /// </summary>
        public string tipomedida { get; set; }
        /// <summary>
        /// Valor del objetivo de venta
        /// </summary>
        public decimal vrobjetivo { get; set; }
        /// <summary>
        /// Valor del objetivo cumplido
        /// </summary>
        public decimal vrcumplido { get; set; }
        /// <summary>
        /// Porcentaje de cumplimiento
        /// </summary>
        public decimal pcumplimiento { get; set; }
        /// <summary>
        /// Nombre objetivo
        /// </summary>
        public string nombreobjetivo { get; set; }
        /// <summary>
        /// Nombre cumplimiento
        /// </summary>
        public string nombrecumplido { get; set; }
    }
}
