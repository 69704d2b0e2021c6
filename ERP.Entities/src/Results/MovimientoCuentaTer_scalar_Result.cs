/*
 * Wraps a single nullable decimal, vrMovimiento, in a settable record with no logic.
 */
namespace ERP.Entities.Results
{
    #region Class MovimientoCuentaTer_scalar_Result
    public class MovimientoCuentaTer_scalar_Result
    {
        #region Constructors
        /// <summary>
        /// Nothing is initialized here, so vrMovimiento stays null unless it is set.
        /// </summary>
        public MovimientoCuentaTer_scalar_Result()
        {
        }
        #endregion Constructors

        #region Properties

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> vrMovimiento { get; set; }

        #endregion Properties
    }
    #endregion Class MovimientoCuentaTer_scalar_Result
}
