namespace ERP.Entities.Results
{
    #region Class NomiSalarioBase_Result
    /// <summary>
    /// Row of the salary base for a contract and payroll period: period days and dates (pn) beside
    /// the salary history range (hs). horas is a nullable double while every money value is
    /// decimal, so combining hours with amounts needs an explicit conversion.
    /// </summary>
    public class NomiSalarioBase_Result
    {
        #region Constructors
        /// <summary>
        /// Parameterless for result mapping.
        /// </summary>
        public NomiSalarioBase_Result()
        {
        }
        #endregion Constructors

        #region Properties

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> contratoID { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> periocidadnominaID { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> periodonomiID { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> diasapagarpn { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechainiciopn { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechafinpn { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechadesdehs { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechahastahs { get; set; }

        /// <value>
        /// A Double value.
        /// </value>
        public System.Nullable<double> horas { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valor { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> salariobasico { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> salfacprest { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> salariovariable { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> auxtrans { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> histosalarioID { get; set; }

        #endregion Properties
    }
    #endregion Class NomiSalarioBase_Result
}
