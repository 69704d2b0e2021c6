namespace ERP.Entities.Results
{
    #region Class NomiPromediosDetalle_Result
    public class NomiPromediosDetalle_Result
    {
        #region Constructors
        /// <summary>
        /// Parameterless for result mapping.
        /// </summary>
        public NomiPromediosDetalle_Result()
        {
        }
        #endregion Constructors

        #region Properties

        /// <value>
        /// The tercero identifier.
        /// </value>
        public string terceroID { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> contratoID { get; set; }

        /// <value>
        /// The name of the nom ter.
        /// </value>
        public string nomter { get; set; }

        /// <value>
        /// A Int32 value.
        /// </value>
        public System.Nullable<int> año { get; set; }

        /// <value>
        /// A Int32 value.
        /// </value>
        public System.Nullable<int> mes { get; set; }

        /// <value>
        /// A String containing any additional remarks.
        /// </value>
        public string Detalle { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fecha { get; set; }

        /// <value>
        /// The type of the document.
        /// </value>
        public string TipoDocumento { get; set; }

        /// <value>
        /// A Int64 value.
        /// </value>
        public System.Nullable<long> numero { get; set; }

        /// <value>
        /// A Int32 value.
        /// </value>
        public System.Nullable<int> documentID { get; set; }

        /// <value>
        /// The type of the concepto.
        /// </value>
        public string tipoConcepto { get; set; }

        /// <value>
        /// A Int32 value.
        /// </value>
        public System.Nullable<int> orden { get; set; }

        /// <value>
        /// The clase.
        /// </value>
        public string clase { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> FechaIniContrato { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> FechaFinContrato { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> FechaInicioParaCalculoDiasOPromedioCesantiasContrato { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> FechaFinParaCalculoDiasOpromedioCesantiasContrato { get; set; }

        /// <value>
        /// A Int32 value.
        /// </value>
        public System.Nullable<int> DiasCesantias { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> FechaInicioDiasPrima { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> FechaFinDiasPrima { get; set; }

        /// <value>
        /// A Int32 value.
        /// </value>
        public System.Nullable<int> DiasPrima { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> FechaInicioParaPromediarPrima { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> FechaFinParaPromediarPrima { get; set; }

        /// <value>
        /// A Int32 value.
        /// </value>
        public System.Nullable<int> diasContrato { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> FechaInicioPromedioVacaciones { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> FechaFinPromedioVacaciones { get; set; }

        /// <value>
        /// A Int32 value.
        /// </value>
        public System.Nullable<int> diasVacacionesTotalesContrato { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> diasVacacionesTotalesContratoDisfrutadas { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> diasVacacionesPendientes { get; set; }

        /// <value>
        /// The concepto identifier.
        /// </value>
        public string conceptoID { get; set; }

        /// <value>
        /// The conceptonominombre.
        /// </value>
        public string conceptonominombre { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> @base { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valor { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> porcen { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> dias { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> horas { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> canthoraslab { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> cantdiaslab { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> diasfiscal { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> horasfiscal { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> Sumatoria { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> ValorPromedio { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> FechaDesdeSueldo { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> FechaHastaSueldo { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> salariobasico { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> auxtrans { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> salfacprest { get; set; }

        /// <value>
        /// The nomina identifier.
        /// </value>
        public string nominaID { get; set; }

        /// <value>
        /// The name of the nom nomina.
        /// </value>
        public string nomnomina { get; set; }

        #endregion Properties
    }
    #endregion Class NomiPromediosDetalle_Result
}
