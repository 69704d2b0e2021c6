/*
 * Carries two string values, articuloID and ctainventID, as a plain settable record with no
 * behavior or validation of its own.
 */
namespace ERP.Entities.Results
{
    #region Class MovArticuloFecha_Result
    public class MovArticuloFecha_Result
    {
        #region Constructors
        /// <summary>
        /// The constructor does nothing, so both properties stay null until a caller assigns them.
        /// </summary>
        public MovArticuloFecha_Result()
        {
        }
        #endregion Constructors

        #region Properties

        /// <value>
        /// The articulo identifier.
        /// </value>
        public string articuloID { get; set; }

        /// <value>
        /// The ctainvent identifier.
        /// </value>
        public string ctainventID { get; set; }

        #endregion Properties
    }
    #endregion Class MovArticuloFecha_Result
}
