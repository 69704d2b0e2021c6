namespace ERP.Entities.Results
{
    #region Class NomiSaldoPrestamosDCEmpleados_Result
    /// <summary>
    /// Loan or fixed deduction balance row per contract and payroll concept. valorcredito and
    /// valorfijo always hold a value, while valor is nullable and reads null rather than zero when
    /// the report gives none.
    /// </summary>
    public class NomiSaldoPrestamosDCEmpleados_Result
    {
        #region Constructors
        /// <summary>
        /// Parameterless for result mapping.
        /// </summary>
        public NomiSaldoPrestamosDCEmpleados_Result()
        {
        }
        #endregion Constructors

        #region Properties

        /// <value>
        /// An Int32 value.
        /// </value>
        public int id { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> contratoID { get; set; }

        /// <value>
        /// The conceptonomina identifier.
        /// </value>
        public string conceptonominaID { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public decimal valorcredito { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public decimal valorfijo { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valor { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> conceptofijoID { get; set; }

        #endregion Properties
    }
    #endregion Class NomiSaldoPrestamosDCEmpleados_Result
}
